/*
 * Builds the customise screen with one category row per configured customisation group. Each row
 * holds that group's inventory items and a localised title, and the row container is sized to fit
 * them all. Equipping an item raises an event that refreshes every row and marks the session as
 * changed. The system back event and OnBackButtonPressed both lead to a single exit animation,
 * after which the screen is popped and the optional close callback runs. Subscriptions made in
 * Start are removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using LanneVik;
using Evrario;
using System.Collections.Generic;
using Core.Utils;
using System;
using UI;
using Core.XP;
using Core.Audio;
using Core;
using Core.Notifications;
using Core.Localisation;
using Core.Events;

public class CustomiseScreen : XPBarScreen
{
    const string ANIM_CUSTOMISESCREENENTRY = "CustomiseScreenEntry";
    const string ANIM_CUSTOMISESCREENEXIT = "CustomiseScreenExit";

    const string AUDIO_BACK = "AUDIO_XP_AUDIO_BACK";
    const string AUDIO_ITEM_EQUIPPED= "AUDIO_XP_CUSTOMIZE_ITEM_EQUIPPED";

    [SerializeField] GameObject m_catagoryGO;
    [SerializeField] GridLayoutGroup m_horzontalScrollTransform;
    [SerializeField] ScrollRect m_scrollview;
    [SerializeField] float m_scrollviewOffset;

    List<Category> m_catagoryCells;

    Action m_closeCallback;

    private bool m_hasUserChangedItems;
	/// <summary>
	/// Makes back handling run once, so a second press while the exit animation plays cannot replay
	/// the sound, resend analytics or pop a second screen; nothing shown resets it.
	/// </summary>
	private bool m_handledBackPressed;

    protected override void Start()
    {
        base.Start();

        HideXPBar(true);
        UIEvents.ItemEquipped += ItemEquipped;

        GeneralEvents.SystemBackPressed += OnBackButtonPressed;

        m_catagoryCells = new List<Category>();

        var gameSettings = GameSettingsManager.Instance.GetGameSettings();
        var xPSystemSettings = gameSettings.xpSystemSettings;

        float totalHeight = 0f;

        if (xPSystemSettings.customiseSettings != null)
        {
            for (int i = 0; i < xPSystemSettings.customiseSettings.Length; i++)
            {
                var items = XPManager.Instance.GetAllInventoryItemsForCustomisation(xPSystemSettings.customiseSettings[i].customiseCategories);
                string title = TextManager.Get(xPSystemSettings.customiseSettings[i].customiseCategoriesLocalisationName);
                SpawnCatagory(items, title);
                // Each row adds one cell height plus one spacing, and the final spacing is removed
                // after the loop; 3 rows of height 200 with spacing 20 give 3 × 220 − 20 = 640.
                totalHeight += m_horzontalScrollTransform.cellSize.y + m_horzontalScrollTransform.spacing.y;
            }

            totalHeight -= m_horzontalScrollTransform.spacing.y;
        }

        ResizeRectTransform(0, totalHeight);
        ResetScrollView();
        SaveDataManager.SetBool("has_seen_ftue", true); //makes sure the ftue stops if the player went to customise screen normally
    }

    private void ItemEquipped(InventoryItemAccessor itemInfo)
    {
        // Recorded so the back handler can report that cosmetics were changed.
        m_hasUserChangedItems = true;
        RefreshCategoryList();
        AudioManager.Instance.PlayOneShot(AUDIO_ITEM_EQUIPPED);
    }

    public void Config(Action closeCalback)
    {
        m_closeCallback = closeCalback;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        UIEvents.ItemEquipped -= ItemEquipped;
        GeneralEvents.SystemBackPressed -= OnBackButtonPressed;
    }

    private void SpawnCatagory(List<InventoryItem> items, string title)
    {
        var gameObj = Instantiate(m_catagoryGO, m_horzontalScrollTransform.transform);
        Category catagory = gameObj.GetComponent<Category>();
        catagory.Config(items, title, m_scrollview);
        m_catagoryCells.Add(catagory);
    }

    private void ResizeRectTransform(float x, float y)
    {
        RectTransform rectT = m_horzontalScrollTransform.GetComponent<RectTransform>();
        float offsetY = y + m_scrollviewOffset;
        rectT.sizeDelta = new Vector2(x, offsetY);
    }

    private void RefreshCategoryList()
    {
		for (int i = 0; i < m_catagoryCells.Count; i++)
        {
            m_catagoryCells[i].Refresh();
        }
    }

    private void ResetScrollView()
    {
        // A normalised vertical position of 1 is the top of a ScrollRect, so the list opens on the
        // first category.
        m_scrollview.verticalNormalizedPosition = 1;
    }

	public void OnBackButtonPressed()
	{
		if (!m_handledBackPressed)
		{
			m_handledBackPressed = true;
			AudioManager.Instance.PlayOneShot(AUDIO_BACK);
			if(m_hasUserChangedItems)
			{
                Core.Analytics.Dispatcher.SendEvent("costmetics_changed", "location", "menu");
			}
			m_uiAnimator.PlayAnimation(ANIM_CUSTOMISESCREENEXIT, OnExitAnimFinished, 0f, false);
		}
	}

    private void OnExitAnimFinished()
    {
        // The screen is popped before the callback runs, so the callback sees the screen stack
        // without this screen.
        ScreenManager.Instance.PopScreen();

        if (m_closeCallback != null)
        {
            m_closeCallback();
        }
    }
}
