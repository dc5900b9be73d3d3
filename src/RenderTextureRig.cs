/*
 * Renders a copy of a given object through a dedicated camera into an offscreen texture and reads
 * it back as a Texture2D. Init must be called before Render, because it creates the render texture
 * and sets the size.
 */
using UnityEngine;

public class RenderTextureRig : Core.Utils.BaseBehaviour
{
	[SerializeField] private Camera m_camera;

	private int m_resWidth;
	private int m_resHeight;
	private RenderTexture m_currentRT;
	private RenderTexture m_renderTexture;
	
	public void Init(GameObject gOb, int resWidth, int resHeight){
		m_resWidth = resWidth;
		m_resHeight = resHeight;

		GameObject copyGob = GameObject.Instantiate (gOb, m_camera.transform);
		// Places the copy 1000 units along the camera's local forward axis, since it is parented
		// under the camera transform.
		copyGob.transform.localPosition = new Vector3 (0f, 0f, 1000f);

		// Destroys the texture from an earlier Init before making a new one, so calling Init again
		// replaces the texture instead of keeping both.
		Destroy (m_renderTexture);
		m_renderTexture = new RenderTexture (m_resWidth, m_resHeight, 24);
		m_camera.targetTexture = m_renderTexture;
	}

	public Texture2D Render(){
		// ReadPixels reads from RenderTexture.active, so the active target is switched for the
		// read and the previous one is put back afterwards.
		m_currentRT = RenderTexture.active;

		RenderTexture.active = m_renderTexture;

		Texture2D screenshotTexture = new Texture2D(m_resWidth, m_resHeight, TextureFormat.RGBA32, false);
		m_camera.Render();
		screenshotTexture.ReadPixels(new Rect(0, 0, m_resWidth, m_resHeight), 0, 0);
		screenshotTexture.Apply();
		RenderTexture.active = m_currentRT;
		return screenshotTexture;
	}

	protected override void OnDestroy(){
		base.OnDestroy();
		Destroy (m_renderTexture);
	}

}
