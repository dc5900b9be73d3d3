/*
 * One cell in a theme customisation grid. Config stores the product data, derives the cell's
 * locked, unlocked or equipped state from DrawItThemeUtils, sets the visuals and attaches a single
 * notification. A press marks that notification read, then equips an unlocked item, starts a
 * rewarded video for a video-locked item or opens the subscription popup for a VIP item. Watched
 * videos are counted per item in save data; when the count reaches the product's requirement the
 * item is granted and equipped.
 */
using UnityEngine;
using UnityEngine.UI;
using UI;
using Core.Utils;
using Core.Localisation;
using Core.Ads;
using Evrario.Market;
using LanneVik;
using Core.Notifications;

public class DrawItCustomiseCell : BaseBehaviour
{
	public const string INVENTORY = "inventory";
	private const string REWARD_FOR_THEME = "CUSTOMISE_REWARD_FOR_THEME";

	public enum CellState
	{
		LOCKED = 0x0,
		UNLOCKED = 0x1,
		EQUIPPED = 0x2,
	}

	public enum UnlockType
	{
		LEVEL = 0x0,
		VIDEO = 0x1,
		VIP = 0x2,
	}

	private const string ANIM_LOCKEDVIDEOREQUIREMENT = "LockedVideoRequirement";
	private const string ANIM_SELECTED = "Selected";
	private const string ANIM_UNLOCKED = "Unlocked";
	private const string ANIM_LOCKEDLEVELREQUIREMENT = "LockedLevelRequirement";
	private const string ANIM_LOCKEDVIP = "LockedVIP";

	[SerializeField] Image m_displayImage;
	[SerializeField] UIAnimator m_anim;
	[SerializeField] Text m_statusText;
	[SerializeField] Text m_unlockAtLevel;
	[SerializeField] Text m_videosRemainingText;
	[SerializeField] private Animator m_unicornAnimator;

	private System.Action m_pressedCallback;

	public class CellData
	{
		public LanneVik.Product product;
		public CharacterThemeAccessor itemAccessor;

		public CellData(LanneVik.Product prod, CharacterThemeAccessor accessor)
		{
			product = prod;
			itemAccessor = accessor;
		}
	}

	private CellData m_cellData;
	private CellState m_cellState;

	private UnlockType m_unlockType;

	/// <summary>
	/// Holds one notification for this product, marked read when the cell is pressed.
	/// </summary>
	private Notification[] m_notifications;
	private NotificationWidget m_notificationWidget;

    public void Config(System.Action pressedCallback, CellData data)
	{
		m_cellData = data;
		m_pressedCallback = pressedCallback;

		Refresh ();

		SetNotificationWidget ();
	}

	private void SetNotificationWidget()
	{
		m_notificationWidget = GetComponentInChildren<NotificationWidget>();
		if (m_notificationWidget != null)
		{
			m_notifications = new Notification[1];
			// The notification is keyed by the product's clientID under the inventory category.
			m_notifications[0] = new Notification(m_cellData. product.clientID, INVENTORY);
			m_notificationWidget.Configure(m_notifications, false);
		}
	}

	public void Refresh()
	{
		ConfigState ();
		ConfigVisuals ();
	}

	public bool IsCellUnlocked()
	{
		// Both UNLOCKED and EQUIPPED count as unlocked.
		return !(m_cellState == CellState.LOCKED);
	}

	public CellData GetCellData()
	{
		return m_cellData;
	}

	public bool HasNotification()
	{
		return m_notificationWidget.IsShowingNotification ();
	}

	public bool IsCellEquipped()
	{
		return m_cellState == CellState.EQUIPPED;
	}

	private void ConfigState()
	{
		bool isUnlocked = MonoSingleton<DrawItThemeUtils>.Instance.IsItemUnlocked (m_cellData.itemAccessor);
		bool isEquipped = MonoSingleton<DrawItThemeUtils>.Instance.IsItemEquipped(m_cellData.itemAccessor);

		if (isUnlocked) 
		{
			m_cellState = isEquipped == true ? CellState.EQUIPPED : CellState.UNLOCKED;
		} 
		else
		{
			m_cellState = CellState.LOCKED;
		}

		// Precedence is video, then level, then store receipt; e.g. a video requirement of 2 with
		// a level requirement of 5 gives VIDEO. If none applies, m_unlockType keeps its earlier
		// value, LEVEL on a new cell.
		if (m_cellData.product.extraData.rewardVideoRequirement >= 1) {
			m_unlockType = UnlockType.VIDEO;
		} else if (m_cellData.product.extraData.levelUnlockRequirement >= 1) {
			m_unlockType = UnlockType.LEVEL;
		} else if (m_cellData.product.requiresStoreReceipt) {
			m_unlockType = UnlockType.VIP;
		}
	}

	public void ConfigVisuals()
	{
		m_displayImage.sprite = m_cellData.itemAccessor.m_characterPortrait;

		if (m_unlockType == UnlockType.VIP) {
			// Enabled for VIP cells whatever their state, and not turned off here.
			m_unicornAnimator.enabled = true;
		}
		

		switch (m_cellState) {
		case CellState.LOCKED:
			if (m_unlockType == UnlockType.LEVEL) {
				m_anim.PlayAnimation (ANIM_LOCKEDLEVELREQUIREMENT);
				m_unlockAtLevel.text = string.Format (TextManager.Get ("CustomiseCell.GetToLevel"), m_cellData.product.extraData.levelUnlockRequirement);
			} else if (m_unlockType == UnlockType.VIDEO) {
				m_anim.PlayAnimation (ANIM_LOCKEDVIDEOREQUIREMENT);

				// Remaining videos is the requirement minus the saved count, e.g. 3 required and 1
				// watched shows 2.
				int numViewed = SaveDataManager.GetInt ("VIDEO_REWARD_KEY_", m_cellData.itemAccessor.clientID);
				int remaining = m_cellData.product.extraData.rewardVideoRequirement - numViewed;

				m_videosRemainingText.text = string.Format (TextManager.Get ("CustomiseCell.WatchXVideos"), remaining);
			} else {
				// Any locked cell that is neither LEVEL nor VIDEO gets the VIP look.
				m_anim.PlayAnimation (ANIM_LOCKEDVIP);
				m_statusText.text = TextManager.Get ("CustomiseCell.VIP");
			}
			break;

		case CellState.UNLOCKED:
			m_anim.PlayAnimation (ANIM_UNLOCKED);
			m_statusText.text = TextManager.Get ("CustomiseCell.Unlocked");
			break;

		case CellState.EQUIPPED:
			m_anim.PlayAnimation (ANIM_SELECTED);
			break;
		}
	}

    /// <summary>
    /// Level-locked and equipped cells only get the notification cleanup and the confirm sound.
    /// </summary>
    public void OnCellPressed()
	{
		MonoSingleton<NotificationRefresher>.Instance.SetNotificationsRead(m_notifications);
		if (m_notificationWidget != null)
		{
			Destroy(m_notificationWidget.gameObject);
			m_notificationWidget = null;
		}

		if (m_cellState == CellState.UNLOCKED) 
		{
			MonoSingleton<DrawItThemeUtils>.Instance.EquipItem (m_cellData.itemAccessor);
		} 
		else if (m_cellState == CellState.LOCKED) 
		{
			if (m_unlockType == UnlockType.VIDEO) 
			{
				WatchVideoForCarButtonPressed ();
			} 
			else if (m_unlockType == UnlockType.VIP) 
			{
				PopupBase.ShowPopup<PopUpSubscription> ("Prefabs/PopUps/PopUpSubscription", null);
			}
		}

		MonoSingleton<Core.Audio.AudioManager>.Instance.Play(AudioClips.AUDIO_SFX_CONFIRM, (int)Core.Audio.AudioChannel.VOICE, 0, true, false);
	}

	void WatchVideoForCarButtonPressed()
	{
		// Offline shows the plain no-connection popup; online with no ad available adds the "no
		// ad" text.
		bool connected = !(Application.internetReachability == NetworkReachability.NotReachable);
		if (connected) 
		{
			// Do they have an ad that we can show?
			bool isAvailable = MonoSingleton<AdsManager>.Instance.CanShowUserRequestedAd(REWARD_FOR_THEME);
			if (isAvailable)
			{
				MonoSingleton<AdsManager>.Instance.ShowUserRequestedAd(WatchVideoForCarCallback, REWARD_FOR_THEME);
			} 
			else 
			{
				PopupBase.ShowPopup<PopupNoConnection>("Prefabs/PopUps/PopUpNoConnection").Init("PopupNoConnection.NoAdToShow");
			}
		}
		else
		{
			PopupBase.ShowPopup<PopupNoConnection>("Prefabs/PopUps/PopUpNoConnection");
		}
	}

	public void WatchVideoForCarCallback(AdsManager.VideoResult result)
	{
		// Only a finished video counts toward the unlock.
		switch (result)
		{

		// Watched whole video - give reward

		case AdsManager.VideoResult.Finished:
			{
				// Give player the reward
				TryRewardTheme();
			}
			break;
		}
	}

	/// <summary>
	/// The incremented count is saved before the check, so progress survives even when the unlock
	/// is not reached. E.g. requirement 3 with 2 saved: the count becomes 3, one inventory item is
	/// granted and the theme equipped; with 1 saved it becomes 2 and only the visuals refresh.
	/// </summary>
	private void TryRewardTheme()
	{
		int numViewed = 0;
		numViewed = SaveDataManager.GetInt ("VIDEO_REWARD_KEY_", m_cellData.itemAccessor.clientID);
		numViewed++;

		SaveDataManager.SetInt("VIDEO_REWARD_KEY_", m_cellData.itemAccessor.clientID, numViewed);

		if (numViewed >= m_cellData.product.extraData.rewardVideoRequirement)
		{
			// This should unlock the theme

			// Give the player the theme they just completed
			InventoryItem item = MonoSingleton<InventoryItemManager>.Instance.GetInventoryItemWithClientID(m_cellData.itemAccessor.clientID);
			MonoSingleton<Evrario.MutationHistoryManager>.Instance.DoInventoryTransaction(item.code, 1);

			// equip theme
			MonoSingleton<DrawItThemeUtils>.Instance.EquipItem(m_cellData.itemAccessor);
		}
		else
		{
			ConfigVisuals ();
		}
	}
}
