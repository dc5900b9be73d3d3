/*
 * Declares a tree of serializable settings objects filled from server data, with
 * DrawItGameSettings as the root. Each root field is a nested section for gameplay, AI,
 * characters, gacha, tutorial, level-complete or level-up results, or the separate
 * DrawItSubscriptionSettings. Every class overrides AddMappings, pairing a string key with a
 * lambda that names one of its fields. The section types are themselves ServerObjectBase
 * subclasses with their own mappings, so a root key leads into that section's keys. Most fields
 * start at zero, false or null, and the exceptions are noted where they are declared.
 */
using System;
using System.Linq.Expressions;
using UnityEngine;
namespace DrawItServerObject {
[System.Serializable]
public class DrawItGameSettings : LanneVik.GameSettings {
	public string noAdsClientID = null; 
	public DrawItGameSettings.GameplaySettings gameplay = null; 
	/// <summary>
	/// The only root section created up front, so before any mapping runs it already holds the
	/// tutorial defaults of 2 guesses and a 20000 limit instead of being null.
	/// </summary>
	public DrawItGameSettings.TutorialSettings tutorialSettings = new DrawItGameSettings.TutorialSettings();
	public DrawItGameSettings.LevelCompleteSettings levelCompleteSettings = null; 
	public DrawItGameSettings.GatchaSettings gatchaSettings = null; 
	public DrawItGameSettings.AISettings aiSettings = null; 
	public DrawItGameSettings.CharacterSettings characterSettings = null; 
	public DrawItSubscriptionSettings drawItSubscriptionSettings = null; 
	public DrawItGameSettings.LevelUpResultsSettings levelUpResultsSettings = null; 
	/// <summary>
	/// Runs the GameSettings base mappings first, then adds one key per field of this class, each
	/// key spelled the same as its field.
	/// </summary>
	protected override void AddMappings() {
		base.AddMappings();
		AddMapping<string>("noAdsClientID", () => noAdsClientID);
		AddMapping<DrawItGameSettings.GameplaySettings>("gameplay", () => gameplay);
		AddMapping<DrawItGameSettings.LevelCompleteSettings>("levelCompleteSettings", () => levelCompleteSettings);
		AddMapping<DrawItGameSettings.GatchaSettings>("gatchaSettings", () => gatchaSettings);
		AddMapping<DrawItGameSettings.AISettings>("aiSettings", () => aiSettings);
		AddMapping<DrawItGameSettings.CharacterSettings>("characterSettings", () => characterSettings);
		AddMapping<DrawItSubscriptionSettings>("drawItSubscriptionSettings", () => drawItSubscriptionSettings);
		AddMapping<DrawItGameSettings.LevelUpResultsSettings>("levelUpResultsSettings", () => levelUpResultsSettings);
		AddMapping<DrawItGameSettings.TutorialSettings>("tutorialSettings", () => tutorialSettings);
	}
	[System.Serializable]
	public class AISettings : Evrario.ServerObjectBase {
		/// <summary>
		/// defaultScoreQueue and scoreQueueLength are independent keys; nothing in this class ties
		/// the array's length to scoreQueueLength.
		/// </summary>
		public int[] defaultScoreQueue = null; 
		public int minScoreForQueue = 0; 
		public int maxScoreForQueue = 0; 
		public int minSpreadForAI = 0; 
		public int maxSpreadForAI = 0; 
		public int scoreQueueLength = 0; 
		public DrawItGameSettings.AISettings.AIControl[] aIControls = null; 
		public DrawItGameSettings.AISettings.AIRandomChanceSettings aiRandomChance = null; 
		/// <summary>
		/// The nested sections, unlike the two GameSettings classes, do not call base.AddMappings
		/// before listing their keys.
		/// </summary>
		protected override void AddMappings() {
			AddMapping<int[]>("defaultScoreQueue", () => defaultScoreQueue);
			AddMapping<int>("minScoreForQueue", () => minScoreForQueue);
			AddMapping<int>("maxScoreForQueue", () => maxScoreForQueue);
			AddMapping<int>("minSpreadForAI", () => minSpreadForAI);
			AddMapping<int>("maxSpreadForAI", () => maxSpreadForAI);
			AddMapping<int>("maxSpreadForAI", () => maxSpreadForAI);
			AddMapping<int>("scoreQueueLength", () => scoreQueueLength);
			AddMapping<DrawItGameSettings.AISettings.AIControl[]>("aIControls", () => aIControls);
			AddMapping<DrawItGameSettings.AISettings.AIRandomChanceSettings>("aiRandomChance", () => aiRandomChance);
		}
		[System.Serializable]
		public class AIControl : Evrario.ServerObjectBase {
			public float timeMultiplier = 0; 
			public float startDelay = 0; 
			public float endDelay = 0; 
			public float skipDelay = 0; 
			public float strokeDelay = 0; 
			public float decisionMinPercent = 0; 
			public float decisionMaxPercent = 0; 
			public float percentageToSkip = 0; 
			public float percentageToClear = 0; 
			protected override void AddMappings() {
				AddMapping<float>("timeMultiplier", () => timeMultiplier);
				AddMapping<float>("startDelay", () => startDelay);
				AddMapping<float>("endDelay", () => endDelay);
				AddMapping<float>("skipDelay", () => skipDelay);
				AddMapping<float>("strokeDelay", () => strokeDelay);
				AddMapping<float>("decisionMinPercent", () => decisionMinPercent);
				AddMapping<float>("decisionMaxPercent", () => decisionMaxPercent);
				AddMapping<float>("percentageToSkip", () => percentageToSkip);
				AddMapping<float>("percentageToClear", () => percentageToClear);
			}
		}
		[System.Serializable]
		public class AIRandomChanceSettings : Evrario.ServerObjectBase {
			public int minNumberOfGames = 0; 
			public int chanceOfWorseAI = 0; 
			public int chanceOfBetterAI = 0; 
			protected override void AddMappings() {
				AddMapping<int>("minNumberOfGames", () => minNumberOfGames);
				AddMapping<int>("chanceOfWorseAI", () => chanceOfWorseAI);
				AddMapping<int>("chanceOfBetterAI", () => chanceOfBetterAI);
			}
		}
	}
	[System.Serializable]
	public class CharacterSettings : Evrario.ServerObjectBase {
		public bool showPencilInGame = false; 
		public bool kingPencilColorBlack = false; 
		public bool aiDrawInColor = false; 
		protected override void AddMappings() {
			AddMapping<bool>("showPencilInGame", () => showPencilInGame);
			AddMapping<bool>("kingPencilColorBlack", () => kingPencilColorBlack);
			AddMapping<bool>("aiDrawInColor", () => aiDrawInColor);
		}
	}
	[System.Serializable]
	public class GameplaySettings : Evrario.ServerObjectBase {
		public bool useRounds = false; 
		public bool singleWordOption = false; 
		public bool showAIScores = false; 
		public long gameDuration = 0; 
		public long findingPlayersScreenDuration = 0; 
		public bool allowVideoRewardForSkip = false; 
		public string[] findingPlayersTips = null; 
		public long skipFlashTimer = 0; 
		public bool highClearSkipButtons = false; 
		protected override void AddMappings() {
			AddMapping<bool>("useRounds", () => useRounds);
			AddMapping<bool>("singleWordOption", () => singleWordOption);
			AddMapping<long>("gameDuration", () => gameDuration);
			AddMapping<long>("findingPlayersScreenDuration", () => findingPlayersScreenDuration);
			AddMapping<bool>("showAIScores", () => showAIScores);
			AddMapping<bool>("allowVideoRewardForSkip", () => allowVideoRewardForSkip);
			AddMapping<string[]>("findingPlayersTips", () => findingPlayersTips);
			AddMapping<long>("skipFlashTimer", () => skipFlashTimer);
			AddMapping<bool>("highClearSkipButtons", () => highClearSkipButtons);
		}
	}
	[System.Serializable]
	public class GatchaSettings : Evrario.ServerObjectBase {
		public int[] costs = null; 
		public int showFTUEEveryXCanAfford = 0; 
		public int videoForCoins = 0; 
		protected override void AddMappings() {
			AddMapping<int[]>("costs", () => costs);
			AddMapping<int>("showFTUEEveryXCanAfford", () => showFTUEEveryXCanAfford);
			AddMapping<int>("videoForCoins", () => videoForCoins);
		}
	}
	[System.Serializable]
	public class TutorialSettings : Evrario.ServerObjectBase {
		public int numGuesses = 2; 
		/// <summary>
		/// Casting 20 to long makes 20 * 1000 = 20000 a long multiplication; this value and
		/// numGuesses 2 are what the instance created by the root holds by default.
		/// </summary>
		public long timeLimit = ((long)(20) * 1000); 
		protected override void AddMappings() {
			AddMapping<int>("numGuesses", () => numGuesses);
			AddMapping<long>("timeLimit", () => timeLimit);
		}
	}
	[System.Serializable]
	public class LevelUpResultsSettings : Evrario.ServerObjectBase {
		public float continueButtonDelay = 0; 
		public bool autoEquipCharacter = false; 
		protected override void AddMappings() {
			AddMapping<float>("continueButtonDelay", () => continueButtonDelay);
			AddMapping<bool>("autoEquipCharacter", () => autoEquipCharacter);
		}
	}
	[System.Serializable]
	public class LevelCompleteSettings : Evrario.ServerObjectBase {
		public int showSkipsOfferThreshold = 0; 
		public int skipsReward = 0; 
		public int skipRewardAfterYNotPressed = 0; 
		public int skipOfferIncreaseCount = 0; 
		public float continueButtonDelay = 0; 
		public long continueButtonDelayMilliseconds = 0; 
		public int initialScore = 0; 
		public int[] positionScore = null; 
		public float scoreModifier = 0; 
		/// <summary>
		/// scoreScalar and xpScalar default to 1 rather than 0, the only non-zero numeric defaults
		/// in this section.
		/// </summary>
		public float scoreScalar = 1f; 
		public float xpScalar = 1f; 
		public int playerPositionInTieMode = 0; 
		/// <summary>
		/// Keys are registered in a different order from the fields, and each of the twelve fields
		/// is mapped once.
		/// </summary>
		protected override void AddMappings() {
			AddMapping<int>("showSkipsOfferThreshold", () => showSkipsOfferThreshold);
			AddMapping<int>("skipsReward", () => skipsReward);
			AddMapping<int>("skipRewardAfterYNotPressed", () => skipRewardAfterYNotPressed);
			AddMapping<int>("initialScore", () => initialScore);
			AddMapping<float>("scoreModifier", () => scoreModifier);
			AddMapping<int[]>("positionScore", () => positionScore);
			AddMapping<int>("skipOfferIncreaseCount", () => skipOfferIncreaseCount);
			AddMapping<float>("scoreScalar", () => scoreScalar);
			AddMapping<float>("xpScalar", () => xpScalar);
			AddMapping<int>("playerPositionInTieMode", () => playerPositionInTieMode);
			AddMapping<long>("continueButtonDelayMilliseconds", () => continueButtonDelayMilliseconds);
			AddMapping<float>("continueButtonDelay", () => continueButtonDelay);
		}
	}
}

[System.Serializable]
public class DrawItSubscriptionSettings : LanneVik.GameSettings {
	public int showOnceAfterXWins = 0; 
	public int showAfterYWins = 0; 
	public int loopYFor = 0; 
	/// <summary>
	/// The one field in this class with a non-zero default.
	/// </summary>
	public int subscriptionLengthMonthly = 1;
	public string productIDMonthly = null; 
	public bool shouldDoubleButtonShowOnDailyFreeCoins = false; 
	public float dailyCoinReward = 0; 
	public string vipInvItemClientID = null; 
	protected override void AddMappings() {
		base.AddMappings();
		AddMapping<int>("showOnceAfterXWins", () => showOnceAfterXWins);
		AddMapping<int>("showAfterYWins", () => showAfterYWins);
		AddMapping<int>("loopYFor", () => loopYFor);
		AddMapping<int>("subscriptionLengthMonthly", () => subscriptionLengthMonthly);
		AddMapping<string>("productIDMonthly", () => productIDMonthly);
		AddMapping<bool>("shouldDoubleButtonShowOnDailyFreeCoins", () => shouldDoubleButtonShowOnDailyFreeCoins);
		AddMapping<float>("dailyCoinReward", () => dailyCoinReward);
		AddMapping<string>("vipInvItemClientID", () => vipInvItemClientID);
	}
}
}
