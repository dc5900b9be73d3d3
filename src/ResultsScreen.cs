/*
 * Builds the end-of-round results table from the player's score and three AI scores, ranks the
 * four entries and turns each rank and score into coins. It also decides whether to offer an ad
 * for extra skips or an ad for doubled coins. Awake does all of the setup: it sorts by the tie
 * mode from game settings, fills the four rows, stores the player's coins and points in fields
 * that later handlers read, sends analytics and bumps saved counters. Leaving the screen goes
 * through TransitionToHomeScreen from the continue handler or either ad callback, and coins reach
 * the bank only through AwardCoins.
 */
using Core.Ads;
using Core.Analytics;
using Core.Audio;
using Core.Localisation;
using Core.Utils;
using Core.XP;
using Evrario;
using Evrario.Market;
using System.Collections;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;


public class ResultsScreen : UI.Screen
{
    /// <summary>
    /// One ranked row. The player always gets id 1 and the AIs get ids 2 to 4; the sort comparers
    /// treat equal ids as the same entry.
    /// </summary>
    public struct ScoreCont
    {
        public int score;
        public string nameOf;
        public bool isPlayer;
        public int id;

        public ScoreCont(int _score, string _name, bool _isPlayer, int _id)
        {
            score = _score;
            nameOf = _name;
            isPlayer = _isPlayer;
            id = _id;
        }
    }

    /// <summary>
    /// Placement keys passed to AdsManager to check for and show the matching rewarded ad.
    /// </summary>
    const string DOUBLE_COINS = "DOUBLE_COINS_RESULTS";
    const string EXTRA_SKIPS = "EXTRA_SKIPS";

    [Header("First Place References")]
    public Text		m_firstPlaceName;
    public Text		m_firstPlacePoints;
    public Text		m_firstPlaceCoins;
    public Text		m_firstPlaceBonus;
    public Image	m_firstPlaceBG;

    [Header("Second Place References")]
    public Text     m_secondPlaceName;
    public Text     m_secondPlacePoints;
    public Text     m_secondPlaceCoins;
    public Text     m_secondPlaceBonus;
    public Image    m_secondPlaceBG;

    [Header("Third Place References")]
    public Text     m_thirdPlaceName;
    public Text     m_thirdPlacePoints;
    public Text     m_thirdPlaceCoins;
    public Text     m_thirdPlaceBonus;
    public Image    m_thirdPlaceBG;

    [Header("Forth Place References")]
    public Text     m_forthPlaceName;
    public Text     m_forthPlacePoints;
    public Text     m_forthPlaceCoins;
    public Text     m_forthPlaceBonus;
    public Image    m_forthPlaceBG;

    [Header("Trophy References")]
    public Animator m_firstTrophy;
    public Animator m_secondTrophy;
    public Animator m_thirdTrophy;
    public Animator m_forthTrophy;

    [Header("Offer Buttons")]
    public GameObject m_skipsOfferButtonObject;
    public GameObject m_doubleOfferButtonObject;

    [Header("Continue Button Text")]
    public Text		m_continueButtonText;

    [Header("Player Earning Text")]
    public Text		m_playerEarnings;

    [Header("Skip Reward Text")]
    public Text		m_skipRewardText;

    [Header("COLOUR")]
    public Color 	m_playerColour;
    public Color 	m_aiColour;

    [Header("SFX reference")]
    public GameObject m_fanfareObject;


    /// <summary>
    /// m_skipOffered is true only when Awake showed the skip button. m_skipsPressed is set once the
    /// skip ad callback runs; together they decide whether TransitionToHomeScreen counts a declined
    /// offer.
    /// </summary>
    bool            m_skipsPressed = false;
    bool			m_skipOffered = false;
    int             m_skipsOffered = 0;

    /// <summary>
    /// Sorted results, best first, as ranked in Awake.
    /// </summary>
    List<ScoreCont> m_score;

    /// <summary>
    /// Filled from whichever row holds the player. They are reused by AwardCoins, the XP award,
    /// analytics and the balance_before values.
    /// </summary>
    int             m_playerCoinsEarned = 0;
    int             m_playerPointsToAward = 0;

    const string ANIM_RESULTSSCREENINTRO = "ResultsScreenIntro";
    const string ANIM_LEVELUPCURTAINSIN = "LevelUpCurtainsIn";
    const string ANIM_XPIN = "XPIn";
    const string ANIM_XPOUT = "XPOut";

    /// <summary>
    /// Coins for a finishing position (1 to 4) and a raw score, computed as (position bonus +
    /// initialScore + points * scoreModifier) * scoreScalar, rounded. For example, bonus 20,
    /// initialScore 10, 5 points, modifier 2 and scalar 1.5 gives (20 + 10 + 10) * 1.5 = 60.
    /// </summary>
    public static int GetScore(int pos, int points)
    {
        DrawItServerObject.DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();

        float positionScore = GetPosBonus(pos) + gameSettings.levelCompleteSettings.initialScore + (points * gameSettings.levelCompleteSettings.scoreModifier);

        positionScore *= gameSettings.levelCompleteSettings.scoreScalar;

        return Mathf.RoundToInt(positionScore);
    }

    public static int GetPosBonus(int pos)
    {
        // Positions are 1-based, but positionScore is indexed from 0, so position 1 reads element
        // 0; position 0 would index -1.
        pos--;
        DrawItServerObject.DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();

        float positionScore = gameSettings.levelCompleteSettings.positionScore[pos];

        return Mathf.RoundToInt(positionScore);
    }

    /// <summary>
    /// XP is points * xpModifier * xpScalar, rounded once at the end. SendGameOverStats repeats
    /// this formula for its xp_awarded value, so a change here needs to be mirrored there.
    /// </summary>
    private void AwardXP(int points)
    {
        DrawItServerObject.DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();

        float awardXP = points * gameSettings.xpSystemSettings.xpModifier;

        awardXP *= gameSettings.levelCompleteSettings.xpScalar;

        int xpAmt = Mathf.RoundToInt(awardXP);

        XPManager.Instance.GiveXP(xpAmt);
    }

    /// <summary>
    /// XP is granted only after the XPIn animation completes, through StartXPFillCallback.
    /// </summary>
    public void AnimEventAwardXP()
    {
        m_uiAnimator.PlayAnimation(ANIM_XPIN, StartXPFillCallback);
    }

    private void StartXPFillCallback()
    {
        AwardXP(m_playerPointsToAward);
    }

	/// <summary>
	/// Plays the XP panel's exit animation once the bar has finished filling.
	/// </summary>
	public void XPBarFillFinishedFill()
	{
		m_uiAnimator.PlayAnimation(ANIM_XPOUT, null);
	}

    /// <summary>
    /// The order here matters. m_playerCoinsEarned and m_playerPointsToAward must be set before
    /// SendGameOverStats reads them, and before any button or ad callback can award them.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        DrawItServerObject.DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();

        List<ScoreCont> scoreList = new List<ScoreCont>();
        scoreList.Add(new ScoreCont(GameScores.playerScore, SaveDataManager.GetString("PLAYER_NAME", string.Empty), true, 1));
        scoreList.Add(new ScoreCont(GameScores.ai1Score, GameScores.ai1Name, false, 2));
        scoreList.Add(new ScoreCont(GameScores.ai2Score, GameScores.ai2Name, false, 3));
        scoreList.Add(new ScoreCont(GameScores.ai3Score, GameScores.ai3Name, false, 4));

        // Tie mode 0 places the player below tied AIs, mode 1 places the player above them, and
        // any other value decides each player tie at random. Ties between two AIs return 0, and
        // List.Sort is not stable, so their relative order is not guaranteed.
        if (gameSettings.levelCompleteSettings.playerPositionInTieMode == 0)
        {
            scoreList.Sort(SortByScoreLoseTie);
        }
        else if (gameSettings.levelCompleteSettings.playerPositionInTieMode == 1)
        {
            scoreList.Sort(SortByScoreWinTie);
        }
        else
        {
            scoreList.Sort(SortByScoreRandomTie);
        }

        m_score = scoreList;

        m_firstPlaceName.text = scoreList[0].nameOf;
        m_firstPlacePoints.text = scoreList[0].score.ToString();
        m_firstPlaceCoins.text = GetScore(1, scoreList[0].score).ToString();

        m_firstPlaceBonus.text = "+" + GetPosBonus(1).ToString();

        // Ends up holding the player's 1-based position. Because the player entry is always in the
        // list, exactly one of the four branches below sets it.
        int place = 0;

        // Only the player's row gets a trophy animator and the player colour. The fanfare plays
        // only for a first place.
        if (scoreList[0].isPlayer)
        {
            m_firstTrophy.enabled = true;
            m_playerCoinsEarned = GetScore(1, scoreList[0].score);
            m_firstPlaceBG.color = m_playerColour;
            m_playerPointsToAward = scoreList[0].score;
            m_fanfareObject.SetActive(true);

            MonoSingleton<AudioManager>.Instance.PlayOneShot(AudioClips.FANFARE);

            place = 1;
        }
        else
        {
            m_firstPlaceBG.color = m_aiColour;
        }

		m_secondPlaceName.text = scoreList[1].nameOf;
		m_secondPlacePoints.text = scoreList[1].score.ToString ();
        m_secondPlaceCoins.text = GetScore(2, scoreList[1].score).ToString();

        m_secondPlaceBonus.text = "+" + GetPosBonus(2).ToString();

        if (scoreList[1].isPlayer)
        {
            m_playerCoinsEarned = GetScore(2, scoreList[1].score);
        m_secondTrophy.enabled = true;
        m_secondPlaceBG.color = m_playerColour;
            m_playerPointsToAward = scoreList[1].score;
            place = 2;
    }
        else
        {
            m_secondPlaceBG.color = m_aiColour;
        }

        m_thirdPlaceName.text = scoreList[2].nameOf;
        m_thirdPlacePoints.text = scoreList[2].score.ToString ();
        m_thirdPlaceCoins.text = GetScore(3, scoreList[2].score).ToString();

        m_thirdPlaceBonus.text = "+" + GetPosBonus(3).ToString();

        if (scoreList[2].isPlayer)
        {
            m_thirdTrophy.enabled = true;
            m_playerCoinsEarned = GetScore(3, scoreList[2].score);
            m_thirdPlaceBG.color = m_playerColour;
            m_playerPointsToAward = scoreList[2].score;
            place = 3;
        }
        else
        {
            m_thirdPlaceBG.color = m_aiColour;
        }

        m_forthPlaceName.text = scoreList[3].nameOf;
        m_forthPlacePoints.text = scoreList[3].score.ToString ();
        m_forthPlaceCoins.text = GetScore(4, scoreList[3].score).ToString();

        m_forthPlaceBonus.text = "+" + GetPosBonus(4).ToString();

        if (scoreList[3].isPlayer)
        {
            m_playerCoinsEarned = GetScore(4, scoreList[3].score);
        m_forthTrophy.enabled = true;
        m_forthPlaceBG.color = m_playerColour;
            m_playerPointsToAward = scoreList[3].score;
            place = 4;
        }
        else
        {
            m_forthPlaceBG.color = m_aiColour;
    }

        // Shows the coins of the player's own row, not the sum of all rows.
        m_playerEarnings.text = m_playerCoinsEarned.ToString ();

        int skips = BankManager.Instance.GetCurrencyBalance("skip");

        // At or below the skip threshold, the skip ad replaces the double-coins ad; the two
        // buttons are never shown together.
        if(skips <= gameSettings.levelCompleteSettings.showSkipsOfferThreshold)
        {
            m_skipsOfferButtonObject.SetActive(true);
            m_doubleOfferButtonObject.SetActive(false);

            // SKIPS_PASSED counts results screens on which skips were offered but not taken. Once
            // it reaches skipOfferIncreaseCount, it is reset and the larger
            // skipRewardAfterYNotPressed amount is offered on this screen instead of skipsReward.
            int skipsPassed = SaveDataManager.GetInt("SKIPS_PASSED", 0);

            if (skipsPassed >= gameSettings.levelCompleteSettings.skipOfferIncreaseCount)
            {
                SaveDataManager.SetInt("SKIPS_PASSED", 0);
                m_skipsOffered = gameSettings.levelCompleteSettings.skipRewardAfterYNotPressed;
            }
            else
            {
                m_skipsOffered = gameSettings.levelCompleteSettings.skipsReward;
            }

            // The localised string's {0} placeholder receives the number of skips offered.
            m_skipRewardText.text = string.Format(TextManager.Get("ResultsScreen.SkipButton"), m_skipsOffered);
            m_skipOffered = true;
        }
        else
        {
            m_skipsOfferButtonObject.SetActive(false);
            m_doubleOfferButtonObject.SetActive(true);
        }

        SendGameOverStats(place);

        IncreaseGamesPlayed();
        SetChallengeComplete();

        // The continue text stays hidden until ShowContinueButton's delay ends or
        // WillShowLevelUpPopup enables it earlier.
        m_continueButtonText.enabled = false;

        StartCoroutine(ShowContinueButton());

        MonoSingleton<AudioManager>.Instance.Stop(3);
    }

    /// <summary>
    /// Reveals the continue text at once, without waiting for the timed delay.
    /// </summary>
    public void WillShowLevelUpPopup()
    {
        m_continueButtonText.enabled = true;
    }

    private IEnumerator ShowContinueButton()
    {
        DrawItServerObject.DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();
        // The setting is in milliseconds and is converted to seconds, so 1500 waits 1.5 s.
        yield return new WaitForSeconds(gameSettings.levelCompleteSettings.continueButtonDelayMilliseconds / 1000.0f);

        m_continueButtonText.enabled = true;
    }

    private void IncreaseGamesPlayed()
    {
        int gamesPlayed = SaveDataManager.GetInt("GAMES_PLAYED", 0);
        gamesPlayed ++;
        SaveDataManager.SetInt("GAMES_PLAYED", gamesPlayed);
    }

    /// <summary>
    /// Awards the coins exactly once, then leaves the screen.
    /// </summary>
    public void OnContinuePressed()
    {
        AwardCoins();
        TransitionToHomeScreen();

        MonoSingleton<AudioManager>.Instance.PlayOneShot(AudioClips.AUDIO_SFX_CONFIRM);
    }

    /// <summary>
    /// When offline, shows the no-connection popup. When online but no ad is available, shows the
    /// same popup with a no-ad message. Only an available ad leads on to
    /// WatchVideoForSkipsCallback, and in the popup cases nothing is awarded.
    /// </summary>
    public void OnExtraSkipsPressed()
    {
        bool isOnline = (Application.internetReachability == NetworkReachability.NotReachable ? false : true);

        if (isOnline)
        {
            if (AdsManager.Instance.CanShowUserRequestedAd(EXTRA_SKIPS))
            {
                AdsManager.Instance.ShowUserRequestedAd(WatchVideoForSkipsCallback, EXTRA_SKIPS);
            }
            else
            {
                PopupBase.ShowPopup<PopupNoConnection>("Prefabs/PopUps/PopUpNoConnection", null).Init("PopupNoConnection.NoAdToShow");
            }
        }
        else
        {
            PopupBase.ShowPopup<PopupNoConnection>("Prefabs/PopUps/PopUpNoConnection", null);
        }

        MonoSingleton<AudioManager>.Instance.PlayOneShot(AudioClips.AUDIO_SFX_CONFIRM);
    }

    /// <summary>
    /// Coins are awarded before the ad is shown, and again in WatchVideoForDoubleCallback if the ad
    /// finishes. A finished ad therefore gives twice the earnings, and a skipped or failed one
    /// still gives the single amount.
    /// </summary>
    public void OnExtraCoinsPressed()
    {
        bool isOnline = (Application.internetReachability == NetworkReachability.NotReachable ? false : true);

        if (isOnline)
        {
            if (AdsManager.Instance.CanShowUserRequestedAd(DOUBLE_COINS))
            {
                AwardCoins();
                AdsManager.Instance.ShowUserRequestedAd(WatchVideoForDoubleCallback, DOUBLE_COINS);
            }
            else
            {
                PopupBase.ShowPopup<PopupNoConnection>("Prefabs/PopUps/PopUpNoConnection", null).Init("PopupNoConnection.NoAdToShow");
            }
        }
        else
        {
            PopupBase.ShowPopup<PopupNoConnection>("Prefabs/PopUps/PopUpNoConnection", null);
        }

        MonoSingleton<AudioManager>.Instance.PlayOneShot(AudioClips.AUDIO_SFX_CONFIRM);
    }

    /// <summary>
    /// Increments SKIPS_PASSED only when skips were offered and the skip ad path was not taken,
    /// which drives the larger offer in Awake.
    /// </summary>
    void TransitionToHomeScreen()
    {
        SaveDataManager.Instance.Save();

        if (!m_skipsPressed && m_skipOffered)
        {
			int skipsPassed = SaveDataManager.GetInt("SKIPS_PASSED", 0);
			skipsPassed++;
			SaveDataManager.SetInt("SKIPS_PASSED", skipsPassed);
        }

        TryShowInterstitial("after_results");
        DrawItScreenManager.ReplaceAllScreens(DrawItScreenManager.Screen.START_SCREEN);
    }

    /// <summary>
    /// The coins were already awarded once in OnExtraCoinsPressed, so after the second award the
    /// balance before both awards is the current balance minus twice the earnings. For example, 300
    /// coins after earning 50 gives a balance_before of 200.
    /// </summary>
    public void WatchVideoForDoubleCallback(AdsManager.VideoResult result)
    {
        if (result == AdsManager.VideoResult.Finished)
        {
            AwardCoins();

            int coins = BankManager.Instance.GetCurrencyBalance("coin");

            List<Dispatcher.Param> customParams = new List<Dispatcher.Param>();
            customParams.Add(new Dispatcher.Param("balance", coins));
            customParams.Add(new Dispatcher.Param("balance_before", coins - (m_playerCoinsEarned * 2)));

            Dispatcher.SendEvent("video_for_coins", customParams.ToArray());
        }

        TransitionToHomeScreen();
    }

    /// <summary>
    /// Coins are awarded whatever the ad result, because choosing the skip ad replaces the continue
    /// button's award. Skips are added only for a finished ad.
    /// </summary>
    public void WatchVideoForSkipsCallback(AdsManager.VideoResult result)
    {
        AwardCoins();

        if (result == AdsManager.VideoResult.Finished)
        {
            AwardSkips();

            int skips = BankManager.Instance.GetCurrencyBalance("skip");

            List<Dispatcher.Param> customParams = new List<Dispatcher.Param>();
            customParams.Add(new Dispatcher.Param("balance", skips));
            customParams.Add(new Dispatcher.Param("balance_before", skips - m_skipsOffered));

            Dispatcher.SendEvent("vid_for_skips", customParams.ToArray());
        }

        // Set before the transition so that using the skip offer does not count as passing it.
        m_skipsPressed = true;

        TransitionToHomeScreen();
    }

    /// <summary>
    /// Bank changes go through MutationHistoryManager with a source tag instead of going to
    /// BankManager directly.
    /// </summary>
    private void AwardCoins()
    {
        MonoSingleton<MutationHistoryManager>.Instance.DoBankTransaction("coin", m_playerCoinsEarned, "results_coins");
    }

    private void AwardSkips()
    {
        MonoSingleton<MutationHistoryManager>.Instance.DoBankTransaction("skip", m_skipsOffered, "results_skips");
    }

    void TryShowInterstitial(string loc)
    {
        MonoSingleton<AdsManager>.Instance.TryToShowInterstitial(loc);
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();

        StartCoroutine(PlayBackgroundMusic());
    }

    /// <summary>
    /// Starts the menu music two seconds after Start.
    /// </summary>
    IEnumerator PlayBackgroundMusic()
    {
        yield return new WaitForSeconds(2.0f);
        MonoSingleton<AudioManager>.Instance.Play(AudioClips.MENU_MUSIC);
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// Orders by score, highest first. On equal scores the player sorts ahead of the AI, and two
    /// tied AIs compare as equal.
    /// </summary>
    public static int SortByScoreWinTie(ScoreCont p1, ScoreCont p2)
    {
        if (p1.id == p2.id)
        {
            return 0;
        }

        if (p1.score > p2.score)
        {
            return -1;
        }
        if (p1.score < p2.score)
        {
            return 1;
        }
        if (p1.isPlayer)
        {
            return -1;
        }
        if (p2.isPlayer)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Same ordering as SortByScoreWinTie, except that on equal scores the player sorts after the
    /// AI.
    /// </summary>
    public static int SortByScoreLoseTie(ScoreCont p1, ScoreCont p2)
    {
        if (p1.id == p2.id)
        {
            return 0;
        }

        if (p1.score > p2.score)
        {
            return -1;
        }
        if (p1.score < p2.score)
        {
            return 1;
        }
        if (p1.isPlayer)
        {
            return 1;
        }
        if (p2.isPlayer)
        {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// Same score ordering, but a player tie is decided by a new coin flip on every comparison, so
    /// the player's place among tied AIs is random.
    /// </summary>
    public static int SortByScoreRandomTie(ScoreCont p1, ScoreCont p2)
    {
        if (p1.id == p2.id)
        {
            return 0;
        }

        if (p1.score > p2.score)
        {
            return -1;
        }
        if (p1.score < p2.score)
        {
            return 1;
        }

        // Drawn on each call, so repeated comparisons of the same pair can disagree.
        bool randomBool = Random.value < 0.5f;

        if (p1.isPlayer)
        {
            return (randomBool ? -1 : 1);
        }
        if (p2.isPlayer)
        {
            return (randomBool ? 1 : -1);
        }
        return 0;
    }

    /// <summary>
    /// Reports one game-over analytics event, using the player's position, which is 1 to 4, and the
    /// earnings that Awake has already computed.
    /// </summary>
    private void SendGameOverStats(int playerPosition)
    {
        DrawItServerObject.DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();

        List<Dispatcher.Param> customParams = new List<Dispatcher.Param>();

        // gameDuration is in milliseconds; the int cast truncates it to whole seconds, so 90500 is
        // sent as 90.
        double trueGameDuration = gameSettings.gameplay.gameDuration / 1000.0;

        customParams.Add(new Dispatcher.Param("time", (int)trueGameDuration));
        // A value of 1 means single-word mode and 2 means word-pair mode.
        customParams.Add(new Dispatcher.Param("word_choice", (gameSettings.gameplay.singleWordOption == true ? 1 : 2)));
        customParams.Add(new Dispatcher.Param("score", GameScores.playerScore));
        customParams.Add(new Dispatcher.Param("skips_used", GameScreen.ANALYTICS_SKIPS_USED));
        customParams.Add(new Dispatcher.Param("clears_used", GameScreen.ANALYTICS_CLEARS_USED));
        customParams.Add(new Dispatcher.Param("coins_earned", m_playerCoinsEarned));
        customParams.Add(new Dispatcher.Param("coin_balance", BankManager.Instance.GetCurrencyBalance("coin")));
        customParams.Add(new Dispatcher.Param("xp_level", XPManager.Instance.GetLevel()));
        customParams.Add(new Dispatcher.Param("position", playerPosition));

        int xp = Mathf.RoundToInt(m_playerPointsToAward * gameSettings.xpSystemSettings.xpModifier * gameSettings.levelCompleteSettings.xpScalar);
        
        customParams.Add(new Dispatcher.Param("xp_awarded", xp));

        int wordPacksOwned = 0;
        int wordPacksTotal = 0;

        WordPacksScreen.GetWordPacksOwnedAndTotal(ref wordPacksOwned, ref wordPacksTotal);

        customParams.Add(new Dispatcher.Param("packs_collected", wordPacksOwned));

        Dispatcher.SendEvent("drawit_game_over_stats", customParams.ToArray());
	}

    /// <summary>
    /// Counts completed rounds in CHALLENGES_COMPLETED and passes the new total to the menu
    /// trigger.
    /// </summary>
    private void SetChallengeComplete()
    {
        int timesPlayed = SaveDataManager.GetInt("CHALLENGES_COMPLETED", 0);
	    timesPlayed ++;
        SaveDataManager.SetInt("CHALLENGES_COMPLETED", timesPlayed);

        MonoSingleton<MenuObserver>.Instance.FireTrigger(MenuObserver.Triggers.COMPLETED_CHALLENGE, timesPlayed);
    }
}
