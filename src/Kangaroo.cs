/*
 * Shows the equipped character's talking sprite, plays the skipped animation on request and
 * broadcasts the skip-word start through GameEvents.
 */
using DrawIt;
using UnityEngine;
using UnityEngine.UI;
using Core.Utils;
using UI;

public class Kangaroo : BaseBehaviour
{
    const string ANIM_SKIPPED = "Skipped";
    const string ANIM_DEFAULT = "Default";

    [SerializeField] private UIAnimator m_uiAnimator;
    [SerializeField] Image m_image = null;

    protected override void Awake()
    {
        base.Awake();
        CharacterThemeAccessor characterTheme = MonoSingleton<DrawItThemeUtils>.Instance.GetCurrentlyEquippedCharacter();
        // Without an equipped character theme, the sprite set on the Image stays unchanged.
        if (characterTheme != null)
        {
            m_image.sprite = characterTheme.m_characterTalk;
            // Resizes the Image to the new sprite's own pixel size.
            m_image.SetNativeSize();
        }
    }

    public void PlayIn()
    {
        m_uiAnimator.PlayAnimation(ANIM_SKIPPED);
    }

    public void AnimEventTriggerSkip()
    {
        GameEvents.SendTriggerSkipWordStarted();
    }
}
