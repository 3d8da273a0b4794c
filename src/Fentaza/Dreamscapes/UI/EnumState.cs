namespace Fentaza.Dreamscapes.UI
{
	/// <summary>
	/// Not index-aligned with EnumWindowName: Settings is 13 here but 12 there, and
	/// MatchThree_Advice is 20 versus 18. Map between them by name, never by cast, and append new
	/// states at the end.
	/// </summary>
	public enum EnumState {
		None,
		MainMenu,
		MainMenu_CoreLoop,
		MainMenu_DayComplete,
		MainMenu_AreaRestored,
		MainMenu_ComingSoon,
		MainMenu_Dialog,
		Encyclopedia_Quest,
		Encyclopedia_NotEnoughDust,
		Generic_Loadout,
		Generic_Waiting,
		IAP_Shop,
		IAP_VIP,
		Settings,
		Lives,
        Transitions_Loading,
		Modal,
		Empty,
		IAP_StarterPack,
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
		MoreHammer,
		WatchAds,
		ChangeLanguage,
	}
}
