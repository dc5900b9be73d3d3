/*
 * Plays named Animator states on the first layer and calls back once a state reaches its end.
 * PlayAnimation stores the callback, and Update fires it when normalized time reaches 1. Screen
 * transitions map intro and outro to the Intro and Outro states.
 */
using System;
using UnityEngine;

namespace UI
{
    public class UIAnimator : MonoBehaviour
    {
        public enum ScreenTransitionType
        {
            INTRO,
            OUTRO
        }

        private const string ANIM_INTRO = "Intro";
        private const string ANIM_OUTRO = "Outro";

        private Animator m_animator;
        private string m_state;
        private Action m_callback;

        /// <summary>
        /// Adds an Animator when the object has none, so callers never get null.
        /// </summary>
        private Animator GetAnimator()
        {
            if (!m_animator)
            {
                m_animator = GetComponent<Animator>();
                if (!m_animator)
                {
                    m_animator = gameObject.AddComponent<Animator>();
                }
            }
            return m_animator;
        }

        public void PlayAnimation(string name, Action callback = null, float normalizedTime = 0f, bool restart = true)
        {
            m_callback = callback;
            // With restart false, asking for the state already playing keeps its progress but
            // still replaces the callback.
            if (restart || name != m_state)
            {
                m_state = name;
                GetAnimator().Play(name, 0, normalizedTime);
            }
        }

        public void SetAnimatorSpeed(float speed)
        {
            GetAnimator().speed = speed;
        }

        public void TransitionToScreen(ScreenID screenID, ScreenTransitionType type, Action callback)
        {
            PlayAnimation(type == ScreenTransitionType.INTRO ? ANIM_INTRO : ANIM_OUTRO, callback);
        }

        private void Update()
        {
            // A looping state also reaches 1 at the end of its first cycle, which fires the
            // callback there.
            if (m_callback != null && GetAnimator().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
            {
                // The callback is cleared before it runs, so if it starts another animation, that
                // animation's new callback is kept.
                Action callback = m_callback;
                m_callback = null;
                callback();
            }
        }
    }
}
