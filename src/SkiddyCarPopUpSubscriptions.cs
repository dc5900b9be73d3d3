/*
 * Decides whether to show the subscription popup from the number of challenges completed. The
 * first showing waits for a win threshold, and later ones repeat every Y wins up to a loop limit.
 * Nothing shows while s_shownThisSession is set, while subscriptions are disabled, or after a
 * subscription purchase.
 */
using Core.Utils;
using DrawItServerObject;
using Evrario.Market;

public class SkiddyCarPopUpSubscriptions : PopUpSubscription
{
    public static bool CheckSkiddyCarShowPopUp()
    {
        DrawItSubscriptionSettings settings = DrawItGameSettingsManager.Instance.GetGameSettings().drawItSubscriptionSettings;
        int wins = SaveDataManager.GetInt(BucketProgress.CHALLENGES_COMPLETED, 0);
        int lastShownWins = SaveDataManager.GetInt(BucketSubscriptions.SKIDDY_CAR_LAST_SHOWN_WINS, -1);
        int loopsShown = SaveDataManager.GetInt(BucketSubscriptions.SKIDDY_CAR_LOOPS_SHOWN, 0);

        // With showOnceAfterXWins 3, showAfterYWins 5 and loopYFor 2, it shows at 3 wins, then at
        // 8 and 13, then never again. A showAfterYWins of 0 turns repeats off.
        bool due = lastShownWins < 0
            ? wins >= settings.showOnceAfterXWins
            : settings.showAfterYWins > 0 && loopsShown < settings.loopYFor && wins - lastShownWins >= settings.showAfterYWins;

        if (!due || s_shownThisSession || !SubscriptionManager.Instance.GetSubscriptionEnabled() || ProductManager.Instance.HasPurchasedSubscription())
        {
            return false;
        }

        // Only repeat showings count toward the loop limit; the first one doesn't.
        if (lastShownWins >= 0)
        {
            SaveDataManager.SetInt(BucketSubscriptions.SKIDDY_CAR_LOOPS_SHOWN, loopsShown + 1);
        }
        SaveDataManager.SetInt(BucketSubscriptions.SKIDDY_CAR_LAST_SHOWN_WINS, wins);
        ShowSubPopup();
        return true;
    }
}
