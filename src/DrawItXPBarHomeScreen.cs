/*
 * XP bar variant for the home screen that keeps the bar animator paused, shows no XP text and
 * ignores level-up events, so it only reflects current progress.
 */
using Core.Events;
using Core.Utils;
using Core.XP;
using UnityEngine;

public class DrawItXPBarHomeScreen : XPBar
{
    #region UnityLifecycle
    //-------------------------------------------------------------------------
    protected override void Awake()
    {
        base.Awake();
        gameObject.SetActive(true);
    }
    #endregion

    #region CoreMethods
    //-------------------------------------------------------------------------
    override public void SetValues()
    {
        // Speed 0 pauses the bar animator, so the values below are shown without playing the fill.
        m_barAnim.speed = 0;

        int xp = XPManager.Instance.GetXP();
        SetText(xp);

        SetInitBar();

        // With a threshold of 500, XP 300 gives a bar value of 300 and XP 520 gives 0.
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

        // Volume is read, and reward particles stopped, only when those references are assigned.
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

    protected override void LevelUpEvent()
    {
        // do nothing on level up events
    }

    #endregion
}
