/*
 * Moves a pencil object to follow the pointer while a stroke is drawn. Stroke start and finish
 * events from GameEvents show and hide the visuals. Update repositions the object only while the
 * visuals are active and the primary button is held.
 */
using UnityEngine;

public class DrawingPencil : MonoBehaviour
{
    public GameObject m_visuals;
    private const float PENCIL_SCREEN_OFFSET_X = 0f;
	private const float PENCIL_SCREEN_OFFSET_Y = 0f;
	private bool m_showPencil;

	private void Awake()
	{
		// Static events keep handlers alive, so these subscriptions are removed again in
		// OnDestroy.
		GameEvents.StartedStroke += GameEventsStartedStroke;
		GameEvents.FinishedStroke += GameEventsFinishedStroke;
		m_visuals.SetActive(false);
	}

	private void OnDestroy()
	{
		GameEvents.StartedStroke -= GameEventsStartedStroke;
		GameEvents.FinishedStroke -= GameEventsFinishedStroke;
	}

	private void GameEventsStartedStroke()
	{
		m_visuals.SetActive(true);
	}

	private void GameEventsFinishedStroke()
	{
		m_visuals.SetActive(false);
	}

    public void CorrectGuessHidePencil()
    {
        m_visuals.SetActive(false);
    }

    private void Update()
	{
		if (m_visuals.activeSelf && Input.GetMouseButton(0))
		{
			Vector3 pencilPosition = Input.mousePosition;
			// The offsets are fractions of the screen size; both are 0, so the pencil sits exactly
			// on the pointer, while 0.05 on a 1080 pixel wide screen would shift it 54 pixels.
			pencilPosition.x += Screen.width * PENCIL_SCREEN_OFFSET_X;
			pencilPosition.y += Screen.height * PENCIL_SCREEN_OFFSET_Y;

			Vector3 pos = Camera.main.ScreenToWorldPoint(pencilPosition);
			// The screen point carries no depth, so z is forced to 0 to keep the pencil on the z =
			// 0 plane.
			pos.z = 0;
			transform.position = pos;
		}
	}

   
}
