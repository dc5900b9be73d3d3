/*
 * A full-screen subscription popup. When it wakes, it reports a shown event and stores the current
 * epoch time in milliseconds under a subscription bucket key. Each of its two button handlers
 * sends one button-pressed event and then hands off to the base class's subscribe or close
 * behaviour.
 */
using Core.Analytics;
using System.Collections.Generic;
using Core.Utils;

public class PopUpSubscriptionFullScreen : PopUpSubscription
{
    public const string PREFAB_NAME = "Prefabs/PopUps/PopUpSubscriptionFullScreen";

    protected override void Awake()
    {
        base.Awake();
        Dispatcher.SendEvent("vip_boot_shown");
        SaveDataManager.SetLong(BucketSubscriptions.FULL_SCREEN_LAST_SHOWN_TIME, Date.GetEpochTimeMills());
    }

    public void OnStartSubPressed()
    {
        SendCloseAnalytic(true);
        OnSubscribePressed();
    }

    public void OnCloseButtonPressed()
    {
        SendCloseAnalytic(false);
        OnClosePressed();
    }

    private void SendCloseAnalytic(bool startPressed)
    {
        List<Dispatcher.Param> parms = new List<Dispatcher.Param>();
        // The two flags always complement each other: start gives start_pressed 1 and
        // close_pressed 0, and close gives 0 and 1.
        parms.Add(new Dispatcher.Param("start_pressed", startPressed ? 1 : 0));
        parms.Add(new Dispatcher.Param("close_pressed", startPressed ? 0 : 1));
        Dispatcher.SendEvent("vip_boot_button_pressed", parms.ToArray());
    }
}
