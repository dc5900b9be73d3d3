/*
 * Subclasses load the range and start value in SetValues and draw the number in SetText. The base
 * class, subscribed to XPGiven from Awake to OnDestroy, advances the value each frame while XP is
 * pending, plays a looped sound, and reloads everything after a level up.
 */
using Core.Utils;
using UnityEngine;

namespace Core.XP
{
    // Fills toward the XP given over frames (the bar animation's normalized time is the fill), then reports
    // XPBarFinishedFilling, or LevelUpEvent when the bar fills up on a level up.
    public abstract class XPBar : BaseBehaviour
    {
        private const string ANIM_LEVELFILL = "LevelFill";

        [SerializeField] protected Animator m_barAnim;
        [SerializeField] protected AudioSource m_audioSource;
        [SerializeField] protected ParticleSystem m_rewardBalls;
        [SerializeField] private float m_secondsPerBar = 1.5f;

        protected int m_barMax;
        protected int m_barValue;
        /// <summary>
        /// The value shown while filling, in m_barMax units; it feeds both SetText and the clip
        /// position.
        /// </summary>
        protected float m_floatTempBarValue;
        protected float m_xpBarSFXVolume;

        private int m_level;
        /// <summary>
        /// XP that has been given but not yet shown. XPGiven adds to it even in the middle of a
        /// fill.
        /// </summary>
        private float m_xpToFill;
        private bool m_filling;

        protected override void Awake()
        {
            base.Awake();
            XPSystemEvents.XPGiven += HandleXPUpdated;
            Refresh();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            XPSystemEvents.XPGiven -= HandleXPUpdated;
        }

        public abstract void SetValues();

        protected abstract void SetText(float textValue);

        private void Refresh()
        {
            m_level = XPManager.Instance.GetLevel();
            SetValues();
            ShowBar();
        }

        private void ShowBar()
        {
            // Normalized time is value / max, clamped to 0..1. For example, 30 of 120 pins the
            // clip at 0.25. A zero max shows the bar full.
            m_barAnim.Play(ANIM_LEVELFILL, 0, m_barMax > 0 ? Mathf.Clamp01(m_floatTempBarValue / m_barMax) : 1f);
        }

        protected void SetInitBar()
        {
            m_filling = false;
            m_xpToFill = 0f;
        }

        protected virtual void HandleXPUpdated(int xp)
        {
            m_xpToFill += xp;
            if (m_filling)
            {
                return;
            }
            m_filling = true;
            // Runs the clip at 1 / m_secondsPerBar speed while filling; StopFilling sets the speed
            // back to 0.
            m_barAnim.speed = 1f / m_secondsPerBar;
            if (m_audioSource != null)
            {
                m_audioSource.volume = m_xpBarSFXVolume;
                m_audioSource.loop = true;
                m_audioSource.Play();
            }
        }

        protected override void Update()
        {
            base.Update();
            if (!m_filling)
            {
                return;
            }
            // Example: with m_barMax 100 and m_secondsPerBar 1.5, a 0.03 s frame moves the value
            // by at most 2, and never past what is pending.
            float step = Mathf.Min(m_xpToFill, m_barMax * Time.deltaTime / m_secondsPerBar);
            m_floatTempBarValue += step;
            m_xpToFill -= step;
            if (m_xpToFill <= 0f)
            {
                // whole XP given: end on a whole value, not a rounding error short of a level
                m_floatTempBarValue = Mathf.RoundToInt(m_floatTempBarValue);
            }
            SetText(m_floatTempBarValue);
            bool full = m_floatTempBarValue >= m_barMax;
            // A level up needs both a full bar and a saved level above the one shown. A full bar
            // without a level change ends as a normal finish.
            if (full && XPManager.Instance.GetLevel() > m_level)
            {
                StopFilling();
                LevelUpEvent();
                // StopFilling has already dropped any pending XP. Refresh reloads m_level and the
                // subclass values for the new level, then redraws the bar.
                Refresh();
            }
            else if (full || m_xpToFill <= 0f)
            {
                StopFilling();
                XPSystemEvents.SendXPBarFinishedFilling(false);
            }
        }

        private void StopFilling()
        {
            m_filling = false;
            m_xpToFill = 0f;
            m_barAnim.speed = 0f;
            m_floatTempBarValue = Mathf.Min(m_floatTempBarValue, m_barMax);
            ShowBar();
            StopLoopingXPSound();
        }

        protected virtual void StopLoopingXPSound()
        {
            if (m_audioSource != null)
            {
                m_audioSource.Stop();
            }
        }

        protected virtual void LevelUpEvent()
        {
            ShowLevelUpDisplay();
        }

        protected virtual void ShowLevelUpDisplay()
        {
        }
    }
}
