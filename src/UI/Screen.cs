/*
 * Base class for UI screens. It holds the screen's ID and an optional animator, and it pops the
 * screen stack on back and background clicks. Intro and outro transitions go through the animator.
 * Without one, they finish at once by invoking the callback, so the caller's completion logic
 * still runs. It also loads widget prefabs as children and reports the current screen to a menu
 * observer.
 */
using UnityEngine;
using Core.Utils;
using Core.Audio;

namespace UI
{
    public class Screen : RequestBaseBehaviour
    {
        private const float BANNER_AD_HEIGHT = 200;
        private const float SCREEN_HEIGHT = 2208;

        [SerializeField]
        private ScreenID m_screenID;
        [SerializeField]
        protected UIAnimator m_uiAnimator;

        public ScreenID GetScreenID()
        {
            return m_screenID;
        }

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public void PlayAudioClip(string name)
        {
            AudioManager.Instance.PlayOneShot(name, 2, 1);
        }

        public virtual void OnBackPressed()
        {
            ScreenManager.Instance.PopScreen();
        }


        public virtual void TransitionedIn()
        {
        }

        public virtual void TransitionedOut()
        {
        }

        public virtual void OnBlackClicked()
        {
            ScreenManager.Instance.PopScreen();  
        }

        public void StartTransitionOut(ScreenID targetScreenID, System.Action finishedCallback = null)
        {
            if (m_uiAnimator != null)
            {
                // For an outro the ID passed is the screen being moved to, while the intro below
                // passes the screen being left.
                m_uiAnimator.TransitionToScreen(targetScreenID, UIAnimator.ScreenTransitionType.OUTRO, finishedCallback);
            }
            else if (finishedCallback != null)
            {
                finishedCallback();
            }
        }

        public void StartTransitionIn(ScreenID previousScreenID, System.Action finishedCallback = null)
        {
            if (m_uiAnimator != null)
            {
                m_uiAnimator.TransitionToScreen(previousScreenID, UIAnimator.ScreenTransitionType.INTRO, finishedCallback);
            }
            else if (finishedCallback != null)
            {
                finishedCallback();
            }
        }

        public T LoadWidgetFromResources<T>(string prefabName) where T : BaseBehaviour
        {
            // The name is appended to the widget folder path, so "Timer" loads
            // Prefabs/Widgets/Timer. The instance becomes a child of this screen and keeps its
            // local transform values.
            GameObject widgetPrefab = Resources.Load("Prefabs/Widgets/" + prefabName) as GameObject;
            GameObject widgetInstance = Instantiate(widgetPrefab, this.transform, false);
            return widgetInstance.GetComponent<T>();
        }

        public virtual void SendScreenEvent()
        {
            // Records this screen's serialized ID as the current screen for analytics or menu
            // tracking.
            MenuObserver.Instance.SetCurrentScreen(GetScreenID());
        }
    }
}
