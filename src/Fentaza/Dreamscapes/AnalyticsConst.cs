/*
 * Collects the string constants, lookup tables and enums that the analytics code uses to name
 * tutorials, screens and event values. TutorialID holds the tutorial strings, and TranslateString
 * maps environment keys and menu states to those strings and to click-log enums. Most enums carry
 * no attributes, so their ToString text is simply the member name. TutorialResult, ClickLogPageId
 * and ClickLogSource add StringValue attributes that repeat those names.
 */
using System.Collections.Generic;
using CodeBureau.MainMenu;
using CodeBureau;
using Fentaza.Dreamscapes.UI;

namespace Fentaza.Dreamscapes {
	public class AnalyticsConst {
		
		/// <summary>
		/// The string values do not always match the member names: for example, _07_CLOWN is
		/// "RAINBOW" and _15_PANCAKE is "FLOWER". Code using these constants sees only the value.
		/// </summary>
		public class TutorialID {

			public const string _01_BASIC_GAMEPLAY = "BASIC"; // match
			public const string _02_FIRST_QUEST = "FIRST_QUEST"; // entrance to QM
			public const string _03_WIZARD = "WIZARD"; // buy wizard
			public const string _04_MUSICIAN = "MUSICIAN"; // buy musician
			public const string _05_EDIT_DECORATION = "EDIT_DECORATION"; // change decoration > level loadout 
			public const string _06_MARBLE_TILE = "MARBLE_TILE"; // marble ENVIRONMENT_TILE_MARBLE
			public const string _07_CLOWN = "RAINBOW"; // clown
			public const string _08_ARCHER = "ARCHER"; // archer
			public const string _09_BOMB_COMBO = "BOMB_COMBO"; // bomb combo
			public const string _10_FREE_MOVE = "FREE_CONTINUE"; // ENVIRONMENT_FREE_ADD_MOVE
			public const string _11_BLOCKERS = "BLOCKERS_DIRT"; // dirt ENVIRONMENT_TILE_DIRT
			public const string _12_SHOVEL = "SHOVEL"; // shovel
			public const string _13_COMPLETE_DAY = "COMPLETE_DAY"; // ENVIRONMENT_COMPLETE_DAY
			public const string _14_WIZARD_MUSICIAN = "BOOSTER_WIZARD_MUSICIAN"; // ENVIRONMENT_BOOSTER_STRIPE_AREA
			public const string _15_PANCAKE = "FLOWER"; // pancake ENVIRONMENT_TILE_FLOWER
			public const string _16_CLOWN = "BOOSTER_CLOWN"; // ENVIRONMENT_BOOSTER_RAINBOW
			public const string _17_SKIP_QUEST_TIME = "FREE_QUEST_SKIP"; // ENVIRONMENT_FREE_SKIP_QUEST_TIME
			public const string _18_DOUBLE_ARCHER = "BOOSTER_DOUBLE_ARCHER"; // ENVIRONMENT_BOOSTER_DOUBLE_FLYING
		}

		public static class TranslateString {

			/// <summary>
			/// Holds five environment keys. Reading an unlisted key, such as
			/// ENVIRONMENT_TILE_MARBLE, with the indexer throws KeyNotFoundException, so lookups of
			/// arbitrary keys need TryGetValue or ContainsKey.
			/// </summary>
			public static readonly Dictionary<string, string> EnvironmentTutorialDictionary = new Dictionary<string, string> { 
				{ "ENVIRONMENT_BOOSTER_STRIPE_AREA", TutorialID._14_WIZARD_MUSICIAN },
				{ "ENVIRONMENT_BOOSTER_RAINBOW", TutorialID._16_CLOWN },
				{ "ENVIRONMENT_BOOSTER_DOUBLE_FLYING", TutorialID._18_DOUBLE_ARCHER },
				{ "ENVIRONMENT_DECORATE_1", TutorialID._02_FIRST_QUEST },
				{ "ENVIRONMENT_REDECORATE_1", TutorialID._05_EDIT_DECORATION }
			};

			/// <summary>
			/// Only four states have a page id; no state maps to GO_PERIODIC_CHALLANGE here.
			/// </summary>
			public static readonly Dictionary<EnumState, ClickLogPageId> ClickLogPageIdMap = new Dictionary<EnumState, ClickLogPageId> {
				{ EnumState.Encyclopedia_Quest, ClickLogPageId.QUEST_MENU },
				{ EnumState.Generic_Loadout, ClickLogPageId.LEVEL_SELECT },
				{ EnumState.IAP_Shop, ClickLogPageId.COIN_SHOP },
				{ EnumState.Lives, ClickLogPageId.MORE_LIVES }
			};

			/// <summary>
			/// Maps only MainMenu, to the single ClickLogSource member.
			/// </summary>
			public static readonly Dictionary<EnumState, ClickLogSource> ClickLogSourceMap = new Dictionary<EnumState, ClickLogSource> {
				{ EnumState.MainMenu, ClickLogSource.TOP_BAR },
			};
		}

		/// <summary>
		/// Members take implicit values starting at 0, so BOOSTER is the default value.
		/// </summary>
		public enum BombSource {
			BOOSTER,
			MATCH_PIECE,
			MATCH_CASCADE,
			CLOWN_WIZARD,
			CLOWN_MUSICIAN,
			CLOWN_ARCHER,
			CLOWN_CLOWN,
			BOARD_INITIAL,
			BONUS_RULE,
			PLAYER_KEEP,
		}

		/// <summary>
		/// NONE is the last member, with value 14, so default(BombType) is WIZARD (0), not NONE.
		/// </summary>
		public enum BombType {
			WIZARD,
			ARCHER,
			MUSICIAN,
			CLOWN,
			WIZARD_WIZARD,
			MUSICIAN_WIZARD,
			MUSICIAN_MUSICIAN,
			ARCHER_WIZARD,
			ARCHER_MUSICIAN,
			ARCHER_ARCHER,
			CLOWN_WIZARD,
			CLOWN_MUSICIAN,
			CLOWN_ARCHER,
			CLOWN_CLOWN,
			NONE,
		}

		public enum BoosterValueType {
			CLOWN,
			MUSICIAN_WIZARD,
			DOUBLE_ARCHER,
			SHOVEL,
		}

		/// <summary>
		/// END_QUIT_NO_MOVE is a separate member with value 4, not an alias of END_QUIT.
		/// </summary>
		public enum EndResult {
			END_WIN,
			END_LOSE,
			END_LOSE_RETRY,
			END_QUIT,
			END_QUIT_NO_MOVE,
		}

		public enum IAPDataSource {
			REMOTE,
			LOCAL,
		}

		public enum IAPOfferType {
			OFFER_VIEW,
			OFFER_TAKEN,
			OFFER_IGNORED,
			OFFER_REJECTED,
			SYSTEM,
		}

		public enum AdviceOfferType {
			OFFER_VIEW,
			OFFER_TAKEN_BUY,
			OFFER_TAKEN_DIRECT,
			OFFER_IGNORED,
		}

		public enum PlayMode {
			LIMITED_MOVE, 
			LIMITED_TIME,
		}

		// New IAP Feature

		public enum IAPSource {
			TOP_BAR, 
			MAIN_MENU,
			MUSICIAN_WIZARD,
			CLOWN,
			DOUBLE_ARCHER,
			SHOVEL,
			REPLENISH_LIFE,
			CHANGE_DECORATION,
			SKIP_QUEST_TIME,
			ADD_MOVE,
			OFFER,
		}

		public enum IncentAdsSource {
			COIN_WIDGET,
			LIFE_WIDGET,
			LOADOUT_BOOSTER,
		}

		public enum CoinSource {
			IAP,
			COMPLETE_LEVEL,
			COMPLETE_DAY,
			COMPLETE_SPECIAL_CHAPTER,
			COMPLETE_SPECIAL_TASK,
			INCENTIVE_VIDEO,
			COMPLETE_MILESTONE,
		}

		/// <summary>
		/// Shares member names with IAPSource, but the two are separate types with different
		/// numbering: CLOWN is 1 here and 3 in IAPSource.
		/// </summary>
		public enum CoinUsageGoal {
			MUSICIAN_WIZARD,
			CLOWN,
			DOUBLE_ARCHER,
			SHOVEL,
			REPLENISH_LIFE,
			CHANGE_DECORATION,
			SKIP_QUEST_TIME,
			ADD_MOVE,
			COIN_DEAL,
			REPLENISH_PERIODIC_LIFE
		}

		// New Tutorial

		public enum TutorialResult {
			/// <summary>
			/// Each StringValue here holds the same text as its member name.
			/// </summary>
			[StringValue("NONE")]
			NONE,
			[StringValue("YES")]
			YES,
			[StringValue("NO")]
			NO,
			[StringValue("QUIT")]
			QUIT,
		}

		// Click Log

		public enum ClickLogPageId {
			[StringValue("QUEST_MENU")]
			QUEST_MENU,
			[StringValue("LEVEL_SELECT")]
			LEVEL_SELECT,
			[StringValue("COIN_SHOP")]
			COIN_SHOP,
			[StringValue("MORE_LIVES")]
			MORE_LIVES,
			[StringValue("GO_PERIODIC_CHALLANGE")]
			GO_PERIODIC_CHALLANGE,
		}

		public enum ClickLogSource {
			[StringValue("TOP_BAR")]
			TOP_BAR,
		}

		// Save indicator and social events

		public enum SaveLoadType {
			SAVE,
			LOAD,
		}

		public enum SocialEventType {
			ASK_LIFE,
			SEND_LIFE,
		}

		// Level updates and periodic challenge

		public enum LevelUpdateCondition {
			SUCCESS,
			FAIL,
		}

		public enum PeriodicLevelCheckSource {
			PCBANNER,
		}

		public enum PeriodicLevelCheckResult {
			SUCCESS,
			NO_UPDATE,
			ERROR,
		}

		// Boosters and rewarded ads

		public enum BoosterFrom {
			PERIODIC_MILESTONE,
		}

		public enum AddBonusMoveSource {
			LOADOUT_ADS,
			BLOOM_THE_FLOWER,
		}

		public enum BoosterRvRewardType {
			ADD_MOVES,
		}
		
	}

}
