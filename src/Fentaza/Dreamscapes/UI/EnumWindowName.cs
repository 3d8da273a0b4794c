/*
 * Identifiers for each window the UI can open, loosely grouped by prefixes such as MatchThree_ and
 * MainMenu_. Values are positional, so inserting a member shifts every later number, and anything
 * that stores these as integers would change meaning.
 */
namespace Fentaza.Dreamscapes.UI
{
	public enum EnumWindowName {
		FooterUI,
		HeaderUI,
		CoreLoop,
		DayComplete,
		AreaRestored,
		ComingSoon,
		Conversation,
		Encyclopedia,
		NotEnoughDust,
		Loadout,
		WaitingTask,
		Shop,
		Settings,
		Lives,
		StarterPack,
		MoreHammer,
        Modal,
		Decorate,
		MatchThree_Advice,
		MatchThree_Result,
		MatchThree_OutOfMoves,
		MatchThree_Quit,
		MatchThree_HowToPlay,
		MatchThree_InGame,
		MainMenu_NewDay,
		MainMenu_RateUs,
		MainMenu_Credits,
		Lives_AskSendLives,
		IAP_SpecialOffer,
		MainMenu_Announcement,
		MainMenu_FacebookOffer,
		MainMenu_MailFromNPC,
		MainMenu_Reward,
		Transition_BlockerModal,
		Cloud_Save_Confirm_Load,
		Cloud_Save_Synchronization,
		Widget,
		WatchAds,
		ChangeLanguage,
	}
}
