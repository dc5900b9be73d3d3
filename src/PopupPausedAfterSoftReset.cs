/*
 * Popup that freezes game time while it exists. Awake saves the time scale and sets it to zero,
 * and OnDestroy restores the saved value.
 */
using Core.Utils;
using UnityEngine;

public class PopupPausedAfterSoftReset : PopupBase
{
    public const string PREFAB_NAME = "Prefabs/PopUps/PopupPausedAfterSoftReset";

    private static PopupPausedAfterSoftReset s_instance;
    private float m_timeScale;

    public static void TryToShow()
    {
        // Unity's bool check treats a destroyed popup as absent, so after closing it can be shown
        // again, while a second call during its lifetime does nothing.
        if (!s_instance)
        {
            s_instance = ShowPopup<PopupPausedAfterSoftReset>(PREFAB_NAME);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        m_timeScale = Time.timeScale;
        Time.timeScale = 0f;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Time.timeScale = m_timeScale;
    }

    public void OnClosePressed()
    {
        Close();
    }
}
