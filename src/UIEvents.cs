/// <summary>
/// Acts as a static event hub: UI code calls a Send method to raise the matching static event, and
/// subscribers added with += run synchronously in the order they were added. Each Send method
/// checks for a null delegate first, so sending with no subscribers does nothing. Because the
/// events are static, handlers stay subscribed until removed with -=.
/// </summary>
public class UIEvents
{
    public delegate void GameEvent();
    public delegate void ItemEquipEvent( InventoryItemAccessor itemInfo );

    public delegate void XPRewardEquipEvent( string category );

    //  item equiped
    public static event ItemEquipEvent ItemEquipped;

    /// <summary>
    /// itemInfo defaults to null, so handlers must accept a null item.
    /// </summary>
    public static void SendItemEquipped( InventoryItemAccessor itemInfo = null )
    {
        if (ItemEquipped != null)
        {
            // If a handler throws, later handlers do not run and the exception reaches the caller
            // of SendItemEquipped.
            ItemEquipped( itemInfo );
        }
    }

    //  item un equiped
    public static event ItemEquipEvent ItemUnEquipped;

    /// <summary>
    /// Also called with no argument, which sends null to every handler.
    /// </summary>
    public static void SendItemUnEquipped( InventoryItemAccessor itemInfo = null )
    {
        if (ItemUnEquipped != null)
        {
            ItemUnEquipped( itemInfo );
        }
    }

    // On xp reward closed
    public static event GameEvent XPRewardClosed;

    public static void SendXPRewardClosed()
    {
        if (XPRewardClosed != null)
        {
            XPRewardClosed( );
        }
    }

    // On xp reward equip
    public static event XPRewardEquipEvent XPRewardEquip;

    /// <summary>
    /// The category string goes unchanged to every subscriber, including null or empty values.
    /// </summary>
    public static void SendXPRewardEquip( string category )
    {
        if (XPRewardEquip != null)
        {
            XPRewardEquip( category );
        }
    }

    // On xp reward opened
    public static event GameEvent XPRewardOpened;

    public static void SendXPRewardOpened()
    {
        if (XPRewardOpened != null)
        {
            XPRewardOpened( );
        }
    }

    //  GDPR popup displayed
    public static event GameEvent GDPRPopupDisplayed;

    public static void SendGDPRPopupDisplayed()
    {
        if (GDPRPopupDisplayed != null)
        {
            GDPRPopupDisplayed( );
        }
    }

    //  GDPR popup closed
    public static event GameEvent GDPRPopupClosed;

    public static void SendGDPRPopupClosed()
    {
        if (GDPRPopupClosed != null)
        {
            GDPRPopupClosed( );
        }
    }

    // Mission widget created event
    public static event GameEvent MissionWidgetCreated;

    public static void SendMissionWidgetCreatedEvent()
    {
        if (MissionWidgetCreated != null)
        {
            MissionWidgetCreated( );
        }
    }

	// Pop up screen opening
	public static event GameEvent PopUpOpening;
	/// <summary>
	/// Raises PopUpOpening only when at least one handler is subscribed.
	/// </summary>
	public static void SendPopUpOpening()
	{
		if (PopUpOpening != null)
		{
			PopUpOpening( );
		}
	}
		
	// Subscription screen opened
	public static event GameEvent SubscriptionOpened;
	public static void SendSubscriptionOpened()
	{
		if (SubscriptionOpened != null)
		{
			SubscriptionOpened( );
		}
	}
		
	// Subscription screen closed
	public static event GameEvent SubscriptionClosed;	
	/// <summary>
	/// Follows the same pattern as the other Send methods, so a subscriber's exception also
	/// propagates here.
	/// </summary>
	public static void SendSubscriptionClosed()
	{
		if (SubscriptionClosed != null)
		{
			SubscriptionClosed( );
		}
	}
}
