/*
 * Opens the customise screen on press and, once per save, may show a tutorial overlay beside it.
 * At start, the overlay is scheduled only if three things hold: the saved "has_seen_ftue" flag is
 * false, the player's level has reached the configured threshold, and ProjectCriteria agrees. The
 * flag is saved right away, so the overlay is not offered again. The overlay is instantiated 0.1
 * seconds later under the screen canvas and is destroyed when the button is pressed.
 */
using Core;
using Core.Utils;
using Core.XP;
using LanneVik;
using Evrario;
using UnityEngine;
using Core.Audio;
using UI;

public class CustomiseButton : BaseBehaviour
{
    [SerializeField] GameObject m_ftue;
    [SerializeField] string m_customiseScreenName;

    const string AUDIO_MENU_SELECT = "MENU_SELECT";

    GameObject m_ftueObject;

    protected override void Start()
    {
        TryShow();
    }

    protected void TryShow()
    {
		bool ftueHasBeenSeen = SaveDataManager.GetBool("has_seen_ftue", false);

		if (m_ftue != null && !ftueHasBeenSeen)
        {
			GameSettings settings = GameSettingsManager.Instance.GetGameSettings();
			GameSettings.XPSystemSettings xpSystemSettings = settings.xpSystemSettings;
			if (XPManager.Instance.GetLevel() >= xpSystemSettings.forceFTUEAfterXLevels && !ftueHasBeenSeen && ProjectCriteria())
			{
				ShowFTUE();
				SaveDataManager.SetBool("has_seen_ftue", true);
			}
		}
    }

    /// <summary>
    /// Extra gate for showing the tutorial; subclasses can override it, and the base always allows
    /// it.
    /// </summary>
    protected virtual bool ProjectCriteria()
    {
        return true;
    }

    public void OnCustomisePressed()
    {
        AudioManager.Instance.PlayOneShot(AUDIO_MENU_SELECT);
        Core.Analytics.Dispatcher.SendEvent("cosmetics_pressed");

        if (m_ftueObject != null)
        {
            Destroy(m_ftueObject);
        }

        ScreenManager.Instance.PushScreen(m_customiseScreenName);
    }

    private void ShowFTUE()
    {
        Invoke(ShowFTUEPart2, 0.1f);
    }

    private void ShowFTUEPart2()
    {
        Canvas canvas = ScreenManager.Instance.GetCanvas();
        Transform parent = canvas.transform;
        m_ftueObject = Instantiate(m_ftue, parent);

        CustomiseFTUE customiseFTUE = m_ftueObject.GetComponent<CustomiseFTUE>();
        customiseFTUE.Init(gameObject, m_ftueObject);
    }

    public void SetFTUEObject(GameObject ftue)
    {
        m_ftueObject = ftue;
    }

    public bool FTUEIsPlaying()
    {
        return m_ftueObject != null;
    }
}
