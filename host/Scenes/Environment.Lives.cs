// 04's lives, rewarded ads and friends' lives: the lives window UI/MainMenu/LivesWindow(Clone) (lifeCountdownLabel, buyButton
// refilling the lives for coins, buttonAskLives and buttonSendLives opening the ask/send window in its ask or send mode,
// buttonClose), the rewarded-ad window
// WatchAdsWindow(Clone) (buttonOK, buttonCancel, buttonClose) that the widget area's WidgetAds(Clone)/buttonWidgetAds opens,
// the loadout's offer LoadoutWindow(Clone)/buttonRewardedVideo and its window WatchAdsBoosterWindow(Clone) (buttonOK), the
// inbox widget LivesWidgetWindow(Clone)/widgetLives/buttonWidgetLives (indicator: requests waiting), the inbox
// LivesInboxWindow(Clone) (a LivesInboxRow(Clone) per group under inboxListParent: sendLifeButton answers asks,
// receiveLifeButton claims lives) and the ask/send window AskSendLivesWindow(Clone) (a FriendSelect(Clone)/selectButton per
// friend under friendListLayoutGroup, selectAllFriendsButton, askSendLifeButton).
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Host.Scenes
{
    static partial class EnvironmentScene
    {
        /// <summary>The lives window: the countdown and refill (LivesEventViewController, on the player's own lives when
        /// no challenge is current), the ask-friends and send-friends buttons and close.</summary>
        static void LivesWindow(Component controller)
        {
            AskSendLivesButton(controller, "buttonAskLives", BookKeepingSocialData.AskLifeWindowState.ASK_LIFE);
            AskSendLivesButton(controller, "buttonSendLives", BookKeepingSocialData.AskLifeWindowState.SEND_LIFE);
            CloseButton(controller);
        }

        /// <summary>A button that opens the ask/send window in a mode: its persistent call sets the mode, then it pushes the
        /// window.</summary>
        static void AskSendLivesButton(Component controller, string name, BookKeepingSocialData.AskLifeWindowState state)
        {
            GameObject button = StateButton(controller.transform, name, EnumButtonBehavior.PushState, EnumState.Lives_AskSendLives);
            var setter = button.AddComponent<AskLifeWindowStateSetter>();
            setter.state = state;
            Inspector.Wire(button.GetComponent<Button>().onClick, setter, nameof(AskLifeWindowStateSetter.Apply));
        }

        static void WatchAdsWindow(Component controller) => Build.Fill(controller.GetComponent<WatchAdsWindowView>(), 0);

        /// <summary>The loadout offer's window: the bonus moves it offers (a win-streak bonus element), OK, cancel, close.</summary>
        static void WatchAdsBoosterWindow(Component controller)
        {
            var view = controller.GetComponent<WatchAdsBoosterWindowView>();
            view.boosterRvBonusPrefab = Build.Prefab<WinStreakBonusLayoutElementViewController>("WinStreakBonus");
            Build.Fill(view, 0);
        }

        /// <summary>The loadout's rewarded-ad offer: its button shows when the loadout opens and the offer is available.</summary>
        static void LoadoutRewardedVideo(CanvasGUILoadoutBooster loadout)
        {
            var button = Button(loadout.transform, "buttonRewardedVideo").AddComponent<GUILoadoutRewardedVideoButton>();
            button.loadoutRewardedVideo = loadout.gameObject.AddComponent<GUILoadoutRewardedVideo>();
            Inspector.Wire(loadout.GetComponent<UIWindowBehaviour>().onWindowActive, button, nameof(GUILoadoutRewardedVideoButton.Refresh));
        }

        static void LivesWidget(Component window) => Build.Object<WidgetLivesLayoutElementViewController>("widgetLives", window.transform);

        /// <summary>The inbox: a row per group of requests, its answer (send) or claim (receive) button inside the panel
        /// the row shows for that kind, the senders' photos.</summary>
        static void LivesInboxWindow(Component controller) =>
            ((LivesInboxViewController)controller).livesInboxLayoutElementPrefab = Build.Prefab<LivesInboxLayoutElementViewController>("LivesInboxRow", r =>
            {
                r.playerPhotoPrefab = Build.Prefab<PlayerPhotoLayoutElementViewController>("PlayerPhoto").GetComponent<PlayerPhotoLayoutElementViewController>();
                r.sendLivesParent = Build.Child(r.transform, "sendLivesParent");
                r.sendLifeButton = Button(r.sendLivesParent, "sendLifeButton").GetComponent<Button>();
                r.receiveLivesParent = Build.Child(r.transform, "receiveLivesParent");
                r.receiveLifeButton = Button(r.receiveLivesParent, "receiveLifeButton").GetComponent<Button>();
            }).GetComponent<LivesInboxLayoutElementViewController>();

        static void AskSendLivesWindow(Component controller) =>
            ((AskSendLivesViewController)controller).friendSelectButtonPrefab =
                Build.Prefab<FriendSelectLayoutElementViewController>("FriendSelect").GetComponent<FriendSelectLayoutElementViewController>();
    }
}
