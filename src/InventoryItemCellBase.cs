/*
 * Drives one inventory item cell. Config looks up the item's display data, sets the title and
 * image, derives the cell's state and hooks a notification badge to the item. Pressing an unlocked
 * cell equips the item, first through a rewarded video when three things hold: the cell was
 * configured for it, no-ads was not bought, and the device is online. Equipping records the choice
 * with the theme manager and raises UIEvents.ItemEquipped, which CustomiseScreen uses to refresh
 * its categories. Subclasses can change each state's visuals and the equip step through the
 * virtual methods.
 */
using Core;
using Core.Utils;
using LanneVik;
using Evrario;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Core.Audio;
using Core.XP;
using Evrario.Market;
using Core.Localisation;
using Core.Ads;
using Core.Notifications;

public class InventoryItemCellBase : BaseBehaviour
{
	private const string INVENTORY = "inventory";
	private const string CUSTOMISE_SCREEN_EQUIP_REWARD_AD = "customise_screen_equip";

	public enum CellState
	{
		LOCKED,
		UNLOCKED,
		EQUIPPED,
		REWARD,
		NUM
	}

	[SerializeField] GameObject m_unlockedOverlay;
	[SerializeField] GameObject m_equippedOverlay;
	[SerializeField] protected GameObject m_titleLockedImage;
	[SerializeField] GameObject m_equipButtonVideoIcon;
	[SerializeField] protected GameObject m_equipButton;
	[SerializeField] protected Text m_title;
	[SerializeField] protected Image m_image;

    /// <summary>
    /// Starts as LOCKED, the enum's first value, until the private SetState derives it; when the
    /// item has no display information it is never derived.
    /// </summary>
    private CellState m_state;
    protected InventoryItem m_item;
    protected InventoryItemAccessor m_itemInfo;
	private bool m_watchVideoToEquip;

    public virtual void Config(InventoryItem item, bool watchVideoToEquip = false)
    {
        m_item = item;
	    m_watchVideoToEquip = watchVideoToEquip;

		if (item != null)
		{
			m_itemInfo = InventoryItemThemeManager.Instance.GetItemInformation(item); 
			if (m_itemInfo != null)
			{
				m_title.text = TextManager.Get(m_itemInfo.localisationKey);
				m_image.sprite = m_itemInfo.displayImage;
			}
		}

        SetState();
        SetNotificationWidget();
    }

    protected override void Start()
    {
        base.Start();
    }

    private void SetNotificationWidget()
    {
        NotificationWidget widget = GetComponentInChildren<NotificationWidget>();
        if (widget != null && m_item != null)
        {
            // The badge is keyed by the item's client ID under the inventory category.
            widget.Configure(new Notification[] { new Notification(m_item.clientID, INVENTORY) }, false);
        }
    }

    private bool IsItemUnlocked(InventoryItem item)
    {
        return InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(item);
    }

    //*** public ***//
    public void OnCellPressed()
    {
        switch (m_state)
        {
            // Only an UNLOCKED cell reacts; locked, equipped and REWARD cells ignore presses.
            case CellState.LOCKED:
                break;
            case CellState.UNLOCKED:
			CheckRewardVideoToEquip();
                break;
            case CellState.EQUIPPED:
                break;
            default:
                break;
        }
    }
	
	private void CheckRewardVideoToEquip()
	{
		bool hasPurchasedNoAds = ProductManager.Instance.HasPurchasedNoAds();
		bool hasInternet = Application.internetReachability != NetworkReachability.NotReachable;
		
		// If the cell asks for a video but no ad can be shown right now, the item is equipped
		// anyway, just as when no video is needed.
		if (m_watchVideoToEquip && !hasPurchasedNoAds && hasInternet)
		{
			if (AdsManager.Instance.CanShowUserRequestedAd(CUSTOMISE_SCREEN_EQUIP_REWARD_AD))
			{				
				AdsManager.Instance.ShowUserRequestedAd(OnVideoToEquipAdFinished, CUSTOMISE_SCREEN_EQUIP_REWARD_AD);
			}
			else
			{
				EquipItem();
			}
		}
		else
		{
			EquipItem();
		}
	}

	private void OnVideoToEquipAdFinished(AdsManager.VideoResult result)
	{
		switch (result)
		{
		case AdsManager.VideoResult.Finished:
			EquipItem();
			break;
		// Only a skipped video withholds the item; a finished video and every other result,
		// failures included, equip it.
		case AdsManager.VideoResult.Skipped:
			break;
		default:
			EquipItem();			
			break;
		}
	}
	
	protected virtual void EquipItem()
	{
		InventoryItemThemeManager.Instance.EquipItem(m_item);
		// This overload only records the state; overlays and buttons are redrawn only by the
		// private SetState, reached through Config or Refresh.
		SetState(CellState.EQUIPPED);
		UIEvents.SendItemEquipped(m_itemInfo);
	}

    //*** protected ***//
    protected virtual void SetLocked()
    {
        SetState(CellState.LOCKED);

        // In the locked state the m_unlockedOverlay object is the one shown, and the image is
        // dimmed to 30% alpha while its colour is kept.
        m_unlockedOverlay.SetActive(true);
        m_equippedOverlay.SetActive(false);
        m_titleLockedImage.SetActive(true);
        m_title.gameObject.SetActive(false);
        if (m_equipButton != null)
        {
            m_equipButton.SetActive(false);
        }

        m_image.color = new Color(m_image.color.r, m_image.color.g, m_image.color.b, 0.3f);
    }

    protected virtual void SetUnlocked()
    {
        SetState(CellState.UNLOCKED);

        m_unlockedOverlay.SetActive(false);
        m_equippedOverlay.SetActive(false);
        m_titleLockedImage.SetActive(false);
        m_title.gameObject.SetActive(true);
        if (m_equipButton != null)
        {
            m_equipButton.SetActive(true);
        }
        m_image.color = new Color(m_image.color.r, m_image.color.g, m_image.color.b, 1f);

		bool hasPurchasedNoAds = false;
		hasPurchasedNoAds = ProductManager.Instance.HasPurchasedNoAds();

		// The video icon depends only on the cell's flag and the no-ads purchase; internet access
		// is checked only when the cell is pressed.
		if (m_watchVideoToEquip && !hasPurchasedNoAds)
		{
			if (m_equipButtonVideoIcon != null)
			{
				m_equipButtonVideoIcon.SetActive(true);
			}
		}
		else if (m_equipButtonVideoIcon != null)
		{
			m_equipButtonVideoIcon.SetActive(false);
		}
	}

    protected virtual void SetEquipped()
    {
        SetState(CellState.EQUIPPED);

        m_unlockedOverlay.SetActive(false);
        m_equippedOverlay.SetActive(true);
        m_titleLockedImage.SetActive(false);
        m_title.gameObject.SetActive(true);
        if (m_equipButton != null)
        {
            m_equipButton.SetActive(false);
        }
        m_image.color = new Color(m_image.color.r, m_image.color.g, m_image.color.b, 1f);
    }

    protected virtual void SetRewardScreen()
    {
        // Unlike the other states, this one leaves the image alpha as it was.
        SetState(CellState.REWARD);

        m_unlockedOverlay.SetActive(false);
        m_equippedOverlay.SetActive(false);
        m_titleLockedImage.SetActive(false);
        m_title.gameObject.SetActive(true);
        if (m_equipButton != null)
        {
            m_equipButton.SetActive(false);
        }
    }

    public CellState GetState()
    {
        return m_state;
    }

    public void SetState(CellState state)
    {
        m_state = state;
    }

    /// <summary>
    /// Re-reads ownership and equipment so the cell follows changes made elsewhere, such as another
    /// cell equipping an item.
    /// </summary>
    public void Refresh()
    {
        SetState();
    }

    private void SetState()
    {
        if (m_itemInfo != null)
        {
            bool isInventoryItemTheDefault = m_itemInfo.isDefault;

            // A non-default item is LOCKED if the player does not own it; otherwise it is EQUIPPED
            // or UNLOCKED depending on whether it is equipped.
            if (!isInventoryItemTheDefault)
            {
                bool itemIsUnlocked = false;
                itemIsUnlocked = IsItemUnlocked(m_item);

                if (itemIsUnlocked)
                {
                    bool itemIsEquipped = InventoryItemThemeManager.Instance.IsItemEquipped(m_item);
                    if (itemIsEquipped)
                    {
                        SetEquipped();
                    }
                    else
                    {
                        SetUnlocked();
                    }
                }
                else
                {
                    SetLocked();
                }
            }
            else
            {
                bool itemIsEquipped = InventoryItemThemeManager.Instance.IsItemEquipped(m_item);

                if (itemIsEquipped)
                {
                    SetEquipped();
                }
                else
                {
                    // A default item that is not equipped is shown as EQUIPPED when
                    // IsDataForCategory reports false for it, and as UNLOCKED, so it can be
                    // chosen, when it reports true.
                    bool isItemAData = InventoryItemThemeManager.Instance.IsDataForCategory(m_item);

                    if (!isItemAData)
                    {
                        SetEquipped();
                    }
                    else
                    {
                        SetUnlocked();
                    }
                }
            }
        }
    }
}
