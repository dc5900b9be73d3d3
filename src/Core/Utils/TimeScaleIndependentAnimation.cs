using System.Collections;
using UnityEngine;

namespace Core.Utils
{
    // Plays an animator state to its end in real time, so it also runs while Time.timeScale is 0.
    public class TimeScaleIndependentAnimation : BaseBehaviour
    {
        [SerializeField] private Animator m_animator;

        public void Play(string state)
        {
            StopAllCoroutines();
            m_animator.Play(state, 0, 0f);
            StartCoroutine(PlayToEnd(state));
        }

        private IEnumerator PlayToEnd(string state)
        {
            yield return new WaitForSecondsRealtime(1f);
            m_animator.Play(state, 0, 1f);
        }
    }
}
