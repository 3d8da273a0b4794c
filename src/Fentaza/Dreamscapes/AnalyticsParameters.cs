/*
 * Defines the parameter key strings used in analytics event payloads. Several differently named
 * constants share one string value, so they can name parameters of different events. However, only
 * one constant from each shared group can be a key in the same Dictionary.
 */
namespace Fentaza.Dreamscapes {
	public class AnalyticsParameters {

		public const string UTC = "UTC";
		public const string logTime = "logTime";
		public const string eventCount = "eventCount";
		public const string dayCount = "dayCount";
		public const string sessionCount = "sessionCount";

		/// <summary>
		/// Some values are shortened from the constant name: currentCoin is "currCoin" and
		/// currentLives is "currLives". The value, not the constant name, is the key.
		/// </summary>
		public const string currentCoin = "currCoin";
		public const string currentDust = "currDust";
		public const string playID = "playID";
		public const string iapID = "iapID";
		public const string questID = "questID";
		public const string analyticsVersion = "analyticsVersion";

		public const string currentLives = "currLives";

		public const string levelID = "levelID";

		public const string shovel = "shovel";
		public const string musicianWizard = "musicianWizard";
		public const string clown = "clown";
		public const string doubleArcher = "doubleArcher";
		public const string limitUsed = "limitUsed";

		public const string endResult = "endResult"; // END_WIN, END_LOSE, END_LOSE_RETRY, END_QUIT_NO_MOVE(END_QUIT), 
		public const string durationPlay = "durationPlay"; // seconds
		public const string limitLeft = "limitLeft"; // moveLeft or timeLeft
		public const string playMode = "playMode"; // Limited Move / Limited Time
		public const string coinGet = "coinGet";
		public const string addMove = "addMove";

		public const string rushDuration = "rushDuration";
		public const string reshuffleCountPerPlay = "reshuffleCountPerPlay";
		public const string goalLeft = "goalLeft";
		public const string goalRemaining = "goalRemaining";
		public const string noPlayOnDuration = "noPlayOnDuration";

		public const string bombID = "bombID";
		/// <summary>
		/// Shares the key "source" with iapSource, incentAdsSource and clickLogSource; calling
		/// Dictionary.Add with a second one of these throws ArgumentException.
		/// </summary>
		public const string bombSource = "source"; // BOOSTER, MATCHING, CLOWN

		public const string area = "area";
		public const string day = "day";
		public const string questNumber = "questNumber";
		public const string questName = "questName";

		public const string decoration = "decoration";
		public const string starDust = "starDust";

		public const string waitingTime = "waitingTime";

		public const string step = "step";

		public const string coinUsed= "coinUsed";
		public const string coinFor= "coinFor";

		public const string coinFrom = "coinFrom"; // IAP, complete quest, login ...

		public const string bundleID = "bundleID";
		public const string iapScheduleId = "iapScheduleId";
		public const string iapSource = "source";
		public const string iapDataSource = "dataSource";
		public const string tutorialID = "tutorialID";
		
		/// <summary>
		/// Shares the key "coinGet" with coinGet and rewardDayCoinGet, and rewardDayClown likewise
		/// repeats the key "clown".
		/// </summary>
		public const string incentAdsCoinGet = "coinGet";
		public const string incentAdsSource = "source";

		public const string rewardDayCoinGet = "coinGet";
		public const string rewardDayClown = "clown";

		public const string isSkipped = "isSkipped";
		public const string liveAdd = "liveAdd";

		/// <summary>
		/// Stored as the bare key "type"; likewise, clickLogPageId is "pageId", iapRemainingTime is
		/// "remainingTime" and iapDataSource is "dataSource".
		/// </summary>
		public const string iapOfferType = "type";
		public const string clickLogPageId = "pageId";
		public const string clickLogSource = "source";
		public const string announcementId = "announcementId";
		/// <summary>
		/// Shares the key "result" with adviceResult.
		/// </summary>
		public const string tutorialResult = "result";
		public const string dialogueId = "dialogueId";
		public const string iapRemainingTime = "remainingTime";
		public const string rewardId = "rewardId";
		public const string adviceResult = "result";
		public const string adviceBoosterId = "boosterId";
	}

}
