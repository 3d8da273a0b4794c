using System.Linq;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using Host;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.MatchThreeTests;
using Prod = SOLLERIOConstants.Scenes.Productions;

namespace Game.Tests
{
    /// <summary>The live events the splash downloads as announcements (stubs/server/dev/announcement): J37 the hub's
    /// announcement pop-ups and their actions, J39 the win streak, J40 the win-level milestones.</summary>
    public class LiveEventsTests
    {
        const string Menu = "UI/MainMenu/";

        /// <summary>A returning player at that level (from 3 the served config opens the announcements and events), through
        /// the disclaimer and the splash's load (save: what else the save holds).</summary>
        static void Splash(int level = 3, System.Action save = null)
        {
            Start.Splash(() =>
            {
                ES2.Save(level, "GameLevel");
                Start.PastGardenTutorials();
                save?.Invoke();
            });
        }

        /// <summary>The splash's Play, the hub's pop-ups closed (the two announcements, then the spring offer), the garden's Play
        /// and the loadout's Play: the player's level.</summary>
        static void PlayFromTheGarden()
        {
            Start.Click("UI/Splash/MainMenuWindow(Clone)/playButton", 8f);
            foreach (string window in new[] { "AnnouncementWindow(Clone)", "AnnouncementWindow(Clone)", "SpecialOfferWindow(Clone)" })
                Start.Click(Menu + window + "/buttonClose", 0.5f);
            Start.PlayFromGarden();
        }

        static bool Shown(string window) => Engine.Find(window).GetComponent<UIWindowBehaviour>().IsShown;

        [Fact]
        public void TheHubShowsTheAnnouncementsInTurnAndRunsTheirActions()
        {
            Splash();
            var load = Start.Project<BookKeepingLoadData>();
            // The events hold their data and are no pop-ups.
            Assert.Equal(new[] { "garden-news", "welcome-reward" }, load.announcementData.Select(a => a.GetId()).OrderBy(id => id));
            Assert.True(load.IsWinStreakExists && load.IsWinLevelRewardExists);
            var state = Start.Project<PlayerStateData>();
            int coins = state.coin.Value, day = Start.Project<BookKeepingAnalyticsData>().GetDayCount(System.DateTime.UtcNow);

            Program.Run("click UI/Splash/MainMenuWindow(Clone)/playButton");
            Engine.Run(8f);
            // The served win streak and win-level events end with the next day: over a day left at any hour, none far off.
            Assert.All(new[] { load.bloomTheFlowerWinStreakData.expiryDate, load.gownEventData.expiryDate },
                end => Assert.InRange((end.ToUniversalTime() - System.DateTime.UtcNow).TotalDays, 0, 2));
            const string window = Menu + "AnnouncementWindow(Clone)/";
            string first = load.currentAnnouncement.Value.GetId();
            Program.Run("click " + window + "buttonAction");
            Engine.Run(0.5f);
            if (first == "garden-news")
                Program.Run("click " + window + "buttonAction");
            else
                Program.Run("click " + Menu + "RewardWindow(Clone)/buttonClaim");
            Engine.Run(0.5f);
            // The second announcement showed in the same window; the reward was claimed once, its widget gone.
            Assert.Equal(coins + 100, (int)state.coin.Value);
            Assert.Equal(new[] { "welcome-reward" }, ES2.LoadList<string>("PlayerClaimReward"));
            Assert.DoesNotContain(load.widgetList, w => w.ID == "welcome-reward");
            if (first == "welcome-reward")
            {
                Assert.Equal("Garden news", Start.Text(window + "textTitle"));
                Program.Run("click " + window + "buttonAction");
                Engine.Run(0.5f);
            }
            Assert.False(Shown(Menu + "AnnouncementWindow(Clone)"));
            Assert.Null(load.currentAnnouncement.Value);

            // Seen today: both stay out of the next load of the day (the day they showed, the next one if the run crossed midnight).
            int today = Start.Project<BookKeepingAnalyticsData>().GetDayCount(System.DateTime.UtcNow);
            foreach (string id in new[] { "welcome-reward", "garden-news" })
                Assert.False(Start.Project<PlayerDataManager>().Announcement_ShouldShownToday(id, day) && Start.Project<PlayerDataManager>().Announcement_ShouldShownToday(id, today));
        }

        [Fact]
        public void TheHighestStreakTierReachedGivesMovesAndBoostersAndSurrenderingAsksFirst()
        {
            // A streak of 4 in the served event with tiers 1, 2, 3: tier 3 (+5 moves, a stripe and a rainbow), at level 5 (20
            // moves, 60 reds and 60 blues), whose swap tutorial the player met in an earlier try.
            Splash(5, () =>
            {
                ES2.Save(4, "PlayerWinStreakResetableCount");
                ES2.Save("win-streak", "PlayerWinStreakLastEventId");
                ES2.Save(true, "TutorClearLevel 5");
            });
            PlayFromTheGarden();
            Assert.Equal(20f + 5, Start.Scene<GameRule>().currentProgress);
            int explosives = 0, stripes = 0;
            Start.Scene<MatchThreeBoard>().ExecuteActionOnAllTile(t =>
            {
                if (t.IsExplosive) explosives++;
                if (t is StripeExplosiveTile) stripes++;
            });
            Assert.Equal((2, 1), (explosives, stripes));

            // Out of moves (spent on other colours), giving up (back) first asks to confirm, alone: keep playing goes back, close
            // surrenders.
            for (int turn = 0; turn < 25 && State == GameState.ON_PLAYER_CHOOSE; turn++)
                SwipeOffTheGoals();
            Engine.Run(2f);
            Assert.Equal(EnumState.MatchThree_OutOfMoves, Start.UiState);
            const string confirm = "UI/WinStreakLoseConfirmWindow(Clone)";
            Program.Run("key Escape");
            Assert.True(Shown(confirm));
            Assert.False(Shown("UI/MatchThree/ModalWindow(Clone)"));
            Program.Run("click " + confirm + "/buttonKeepPlaying");
            Assert.False(Shown(confirm));
            Assert.Equal(EnumState.MatchThree_OutOfMoves, Start.UiState);
            // The tier at stake: the streak the level started with (the first move set the saved one to 0 until a win).
            Assert.Equal("+5", Start.Text(confirm + "/WinStreakTier/layoutElementContainer/WinStreakBonus(Clone)/textRewardAmount"));

            Program.Run("click UI/MatchThree/OutOfMovesWindow(Clone)/buttonClose");
            Program.Run("click " + confirm + "/buttonClose");
            Engine.Run(1f);
            Assert.False(Shown(confirm));
            Assert.NotEqual(EnumState.MatchThree_OutOfMoves, Start.UiState);
            Assert.Equal(0, (int)Start.Project<PlayerStateData>().playerWinStreakResetableCount.Value);
        }

        [Fact]
        public void AWinReachesTheFirstMilestoneItsRewardShowsOverTheResultWhichThenLeavesAndARestartKeepsTheCounts()
        {
            Splash();
            var state = Start.Project<PlayerStateData>();
            PlayFromTheGarden();
            for (int turn = 0; turn < 25 && State == GameState.ON_PLAYER_CHOOSE; turn++)
                Swipe();
            Engine.Run(60f);
            Assert.Equal(GameState.ON_WIN, State);
            Assert.Equal(1, (int)state.playerGownWinLevelCount.Value);
            Assert.Equal(1, (int)state.playerWinStreakResetableCount.Value);
            // The bar over the result has moved to the new count.
            Assert.True(Shown("UI/MatchThree/WinLevelProgressBar(Clone)"));
            Assert.Equal(1f, Engine.Find("UI/MatchThree/WinLevelProgressBar(Clone)/progressSlider").GetComponent<Slider>().value);
            int coins = state.coin.Value;

            // The result's button first shows the milestone's reward (already granted at the win), then leaves.
            Program.Run("click UI/MatchThree/ResultWindow(Clone)/buttonBackToEnvironment");
            Engine.Run(2f);
            Assert.True(Shown("UI/MatchThree/RewardWindow(Clone)"));
            Assert.Equal("50", Start.Text("UI/MatchThree/RewardWindow(Clone)/rewardElementParent/RewardElement(Clone)/textRewardAmount"));
            Assert.Equal(coins, (int)state.coin.Value);
            // Claimed, it closes back to the result, whose button now leaves for the garden.
            Program.Run("click UI/MatchThree/RewardWindow(Clone)/buttonClaim");
            Assert.True(Shown("UI/MatchThree/ResultWindow(Clone)"));
            Start.Click("UI/MatchThree/ResultWindow(Clone)/buttonBackToEnvironment", 6f);
            Assert.True(Start.IsLoaded(Prod.ENVIRONMENT));

            // Restarted on that save, the same events keep the streak and the win count: milestone 1 is behind.
            Start.Game(Prod.DISCLAIMER, 1f, newDataFolder: false);
            Start.Click("Canvas/disclaimerWindow/okButton", 6f);
            state = Start.Project<PlayerStateData>();
            Assert.Equal(1, (int)state.playerGownWinLevelCount.Value);
            Assert.Equal(1, (int)state.playerWinStreakResetableCount.Value);
        }
    }
}
