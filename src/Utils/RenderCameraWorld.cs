using System.Collections;
using UnityEngine;

namespace Utils
{
    // A singleton camera which will render at render texture based on the camera
    // Settings.
    public class RenderCameraWorld : Core.Utils.MonoSingleton<RenderCameraWorld>
    {
        // The camera settings for the rendertexture capture
        [SerializeField]
        private Camera m_CameraRenderer;
        private RenderTexture m_renderTexture;
        private int m_outputWidth;// The texture width to render to
        private int m_outputHeight; // The texture height to render to
        
        protected override void Init()
        {
            m_CameraRenderer.enabled = false;
        }

        // Setup capture takes the width and height desired for the final texture to 
        // be used It then sets up the render capture from the camera. For adjusting for the 
        // different render pipelines and resolution sizes, the camera is zoomed in or out based
        // on the desired texture size.
        public IEnumerator SetupCapture(int width, int height)
        {
            m_renderTexture = new RenderTexture(width, height, 24);
            float orthFactor = 1f * m_CameraRenderer.pixelHeight / height;
            m_outputWidth = width;
            m_outputHeight = height;
            m_CameraRenderer.targetTexture = m_renderTexture;
            m_CameraRenderer.orthographicSize = m_CameraRenderer.orthographicSize / orthFactor;
            yield return new WaitForEndOfFrame();
        }

        // The render texture function renders the render texture from the camera area
        // and returns that texture to the requestor
        public Texture2D RetrieveTexture()
        {
            m_CameraRenderer.Render();
            RenderTexture.active = m_renderTexture;
            
            Texture2D renderedTexture = new Texture2D(m_outputWidth, m_outputHeight, TextureFormat.ARGB32, false);

            // Copy the active render texture into the new texture
            renderedTexture.ReadPixels(new Rect(0, 0, m_outputWidth, m_outputHeight), 0 ,0);
            renderedTexture.Apply();

            // Reset the active RenderTexture
            RenderTexture.active = null;
            Destroy(m_renderTexture);
            m_renderTexture = null;
            m_CameraRenderer.targetTexture = null;
            m_CameraRenderer.enabled = false;
            m_CameraRenderer.orthographicSize = Camera.main.orthographicSize;
            return renderedTexture;
        }

    }
}
