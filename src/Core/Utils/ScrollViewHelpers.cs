/*
 * Scrolls a vertical ScrollRect to a child index, with index 0 at the top and the last index at
 * the bottom. It moves either at once or eased over the time set by Config, then calls the
 * finished callback.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Core.Utils
{
    public class ScrollViewHelpers : BaseBehaviour
    {
        [SerializeField] private ScrollRect m_scrollRect;

        private Action m_scrollFinished;
        private float m_scrollTime;

        public void Config(Action scrollFinished, float scrollTime)
        {
            m_scrollFinished = scrollFinished;
            m_scrollTime = scrollTime;
        }

        public void SnapToSiblingIndex(int index, int count)
        {
            // Sets the position directly without a coroutine, so m_scrollFinished is not called.
            m_scrollRect.verticalNormalizedPosition = GetPosition(index, count, 0f);
        }

        // Scrolls only when the cell is further than threshold from the current position.
        public void ScrollToSiblingIndex(int index, int count, float offset, bool animate, float threshold)
        {
            float target = GetPosition(index, count, offset);
            if (Mathf.Abs(target - m_scrollRect.verticalNormalizedPosition) < threshold)
            {
                return;
            }
            // A new scroll replaces any running one. This also cancels any pending
            // BaseBehaviour.Invoke on this component.
            StopAllCoroutines();
            StartCoroutine(Scroll(target, animate ? m_scrollTime : 0f));
        }

        private static float GetPosition(int index, int count, float offset)
        {
            // Example: index 2 of 5 gives 1 - 2/4 = 0.5, plus offset, clamped to 0..1. With zero
            // or one item the result is 1, the top.
            return count <= 1 ? 1f : Mathf.Clamp01(1f - (float)index / (count - 1) + offset);
        }

        private IEnumerator Scroll(float target, float time)
        {
            float start = m_scrollRect.verticalNormalizedPosition;
            for (float t = 0f; t < time; t += Time.deltaTime)
            {
                m_scrollRect.verticalNormalizedPosition = Mathf.Lerp(start, target, t / time);
                yield return null;
            }
            m_scrollRect.verticalNormalizedPosition = target;
            if (m_scrollFinished != null)
            {
                m_scrollFinished();
            }
        }
    }
}
