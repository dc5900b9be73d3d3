/*
 * XP bar for the results screen. It sets its values the same way as the home bar, with text
 * suppressed, but also reports back to its ResultsScreen. When the fill-finished event arrives, or
 * a level-up display is due, it tells the results screen the fill is done and hides the lock-out
 * object. The level-up path also warns the results screen before opening the level-up reward
 * popup.
 */
using Core.Events;
using Core.Utils;
using Core.XP;
using UnityEngine;

public class DrawItXPBarResultsScreen : XPBar
{
    #region Constants
    private const string ANIM_LEVELFILL = "LevelFill";
    private const string ANIM_LEVELDEFAULT = "LevelDefault";
    #endregion
    #region Editor Variables
    [Header("ChildOptions")]
    [SerializeField] private GameObject m_lockOut;
    [SerializeField] private ResultsScreen m_resultsScreen;
    #endregion
    #region Instance Variables

    private bool m_xpBarFillDone;
    #endregion

    #region UnityLifecycle
    //-------------------------------------------------------------------------
    protected override void Awake()
    {
        base.Awake();

        // Level Up Event Subs
        XPSystemEvents.XPBarFinishedFilling += HandleXPBarFinishedFilling;

        gameObject.SetActive(true);
    }

    //-------------------------------------------------------------------------
    protected override void OnDestroy()
    {
        base.OnDestroy();

        XPSystemEvents.XPBarFinishedFilling -= HandleXPBarFinishedFilling;
    }

    #endregion

    #region CoreMethods
    //-------------------------------------------------------------------------
    override public void SetValues()
    {
        m_barAnim.speed = 0;

        int xp = XPManager.Instance.GetXP();
        SetText(xp);

        SetInitBar();

        // XP at or past the threshold gives a bar value of 0, otherwise the raw XP; e.g. threshold
        // 500 and XP 480 give 480.
        m_barMax = XPManager.Instance.GetNextLevelXPForLevel();
        // if current xp is past the next level, show a full bar
        if (xp >= m_barMax)
        {
            m_barValue = 0;
        }
        // otherwise continue as normal
        else
        {
            m_barValue = XPManager.Instance.GetXP();
        }


        m_floatTempBarValue = m_barValue;

        if (m_audioSource != null)
        {
            m_xpBarSFXVolume = m_audioSource.volume;
        }

        if (m_rewardBalls != null)
        {
            m_rewardBalls.Stop();
        }
    }

    //-------------------------------------------------------------------------
    protected override void SetText(float textValue)
    {
    }

    //-------------------------------------------------------------------------
    protected override void HandleXPUpdated(int xp)
    {
        base.HandleXPUpdated(xp);
    }
    //-------------------------------------------------------------------------
    protected override void StopLoopingXPSound()
    {
        base.StopLoopingXPSound();
    }

    /// <summary>
    /// The goingToResults flag is not consulted; both cases notify the results screen and hide the
    /// lock-out.
    /// </summary>
    private void HandleXPBarFinishedFilling(bool goingToResults)
    {
        m_resultsScreen.XPBarFillFinishedFill();
        m_lockOut.SetActive(false);
    }

    /// <summary>
    /// WillShowLevelUpPopup runs before the popup opens, so the results screen already knows a
    /// popup is coming when it appears.
    /// </summary>
    protected override void ShowLevelUpDisplay()
    {
        m_resultsScreen.XPBarFillFinishedFill();
        m_lockOut.SetActive(false);
        m_resultsScreen.WillShowLevelUpPopup();
        PopupBase.ShowPopup<PopupLevelUpReward>("Prefabs/Popups/PopupLevelUpReward");
    }

    #endregion
}
