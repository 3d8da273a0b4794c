/*
 * Drives a returning player through the garden's quest flow by clicking UI paths and stepping the
 * engine, then checks both the environment state and what ES2 holds under its save keys. Returning
 * writes the save keys before Start.Game loads the ENVIRONMENT scene, so each test's stars,
 * finished and active quests, decoration picks and purchases come from that prepared save. The
 * helpers read the quest window, the decorate window's variant prices and a scene object's sprite
 * name, and CloseDialogue reads and dismisses a dialogue. The tests follow the quests in order:
 * bench, fountain fix, then the day's end, which reveals the next area.
 */
using System.Collections.Generic;
using System.Linq;
using Fentaza.Dreamscapes.Environment;
using Fentaza.Dreamscapes.Environment.UI;
using Fentaza.Dreamscapes.UI;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using Prod = SOLLERIOConstants.Scenes.Productions;

namespace Game.Tests
{
    /// <summary>J11-J15: the garden's quests from the quest list (a returning player in 04-Environment): decorate,
    /// re-edit, fix with the area restored, and the end of the day.</summary>
    public class QuestTests
    {
        const string Menu = "UI/MainMenu/";
        const string Decorate = Menu + "DecorateWindow(Clone)/";

        /// <summary>A returning player (level 2) with these stars and quests, saved before the start.</summary>
        static void Returning(int stars, string[] finished = null, string active = null, Dictionary<string, int> decorations = null, List<string> purchased = null) =>
            Start.Game(Prod.ENVIRONMENT, 5f, () =>
            {
                // GameLevel 2 is saved in every case; each quest key is written only when its
                // argument is given, so a null argument leaves that key out of the save.
                ES2.Save(2, "GameLevel");
                ES2.Save(stars, "PlayerGameStar");
                if (finished != null)
                {
                    ES2.Save(new List<string>(finished), "PlayerGameQuestFinished");
                    // The previous-quest key takes the last finished id, so a non-null finished
                    // must hold at least one id; an empty array would index -1 and throw.
                    ES2.Save(finished[finished.Length - 1], "PlayerGameQuestPreviousQuest");
                }
                if (active != null) ES2.Save(new List<string> { active }, "PlayerGameQuestActive");
                if (decorations != null) ES2.Save(decorations, "DecorationsIndexes");
                if (purchased != null) ES2.Save(purchased, "PurchasedDecorations");
            });

        /// <summary>
        /// Read again on each access, so it gives the state handler of whatever scene is loaded at
        /// that moment.
        /// </summary>
        static EnvironmentStates State => Start.Scene<EnvironmentStateHandler>().CurrentStateEnum;

        /// <summary>
        /// Finishes whichever quest is active, not only the first; the 3 s wait lets the state that
        /// the quest leads into start.
        /// </summary>
        static void FinishFirstQuest()
        {
            Start.Click(Menu + "FooterWindow(Clone)/questButton", 1f);
            Start.Click(Menu + "QuestWindow(Clone)/buttonFinishQuest", 3f);
        }

        /// <summary>Reads the dialogue on screen once it has typed, then taps it away.</summary>
        static string CloseDialogue()
        {
            // The 2 s wait lets the line finish typing before it is read; called when no dialogue
            // is up, the lookups fail.
            Engine.Run(2f);
            string line = Start.Text(Menu + "DialogWindow(Clone)/textDialogue");
            Start.Click(Menu + "DialogWindow(Clone)/buttonHitArea", 1f);
            return line;
        }

        /// <summary>The decorate window's i-th variant.</summary>
        static string Item(int i) => Decorate + "items/DecorationItem(Clone)[" + i + "]";

        /// <summary>
        /// GetChild is zero-based, and the tests pass the same i to Item and Price for the same
        /// variant; the first Text under that child holds its price.
        /// </summary>
        static string Price(int i) => Engine.Find(Decorate + "items").transform.GetChild(i).GetComponentInChildren<Text>().text;

        /// <summary>
        /// Compares by sprite name, so a decoration change shows up as a different name on the same
        /// object.
        /// </summary>
        static string Sprite(string path) => Engine.Find(path).GetComponent<SpriteRenderer>().sprite.name;

        [Fact]
        public void FinishingTheFirstQuestDecoratesTheBenchWithThePickedVariantForItsStars()
        {
            Returning(10);
            Start.Click(Menu + "FooterWindow(Clone)/questButton", 1f);
            Assert.Equal("Choose a bench for the garden 1", Start.Text(Menu + "QuestWindow(Clone)/labelQuests"));
            Start.Click(Menu + "QuestWindow(Clone)/buttonFinishQuest", 3f);

            // The quest's decorate window: both variants free, the saved (first) one on; picking the second previews it.
            Assert.Equal(EnvironmentStates.Decorate, State);
            Assert.Equal("0", Price(1));
            Start.Click(Item(1), 0.5f);
            Assert.Equal("Bench_2", Sprite("Environment/Areas/Garden(Clone)/Bench/Sprite"));
            Start.Click(Decorate + "buttonConfirm", 2f);

            Assert.Equal("Lovely! A perfect spot to rest.", CloseDialogue());
            Assert.Equal("The fountain is dry. Can we fix it?", CloseDialogue());
            Assert.Equal(EnvironmentStates.Default, State);
            // Index 1 is the second variant, the one picked before confirming.
            Assert.Equal(1, ES2.LoadDictionary<string, int>("DecorationsIndexes")["A01-D01-01"]);
            // Ten stars saved and nine left, so this quest costs one star.
            Assert.Equal(9, ES2.Load<int>("PlayerGameStar"));
            Assert.Equal(new List<string> { "A01-D01-01" }, ES2.LoadList<string>("PlayerGameQuestFinished"));
            Assert.Equal(new List<string> { "A01-D01-02" }, ES2.LoadList<string>("PlayerGameQuestActive"));
            // Coins stay at 1000 because the picked variant cost nothing.
            Assert.Equal(1000, ES2.Load<int>("PlayerGameCoin"));
        }

        /// <summary>A save whose active quests hold an id the quest data lacks: the garden leaves it out and the quest
        /// window shows the known quest.</summary>
        [Fact]
        public void AnActiveQuestMissingFromTheQuestDataIsLeftOutOfTheQuestWindow()
        {
            Start.Game(Prod.ENVIRONMENT, 5f, () =>
            {
                ES2.Save(2, "GameLevel");
                // A09-D09-99 is an id that the quest data does not hold.
                ES2.Save(new List<string> { "A01-D01-01", "A09-D09-99" }, "PlayerGameQuestActive");
            });
            Start.Click(Menu + "FooterWindow(Clone)/questButton", 1f);
            Assert.Equal("Choose a bench for the garden 1", Start.Text(Menu + "QuestWindow(Clone)/labelQuests"));
        }

        [Fact]
        public void StarsShortOfTheQuestsCostOpenTheNotEnoughStarsWindowAndTheQuestStays()
        {
            // Zero stars cannot cover the bench quest's one-star cost.
            Returning(0);
            FinishFirstQuest();
            Assert.Equal(EnumState.Encyclopedia_NotEnoughDust, Start.UiState);
            Assert.Equal(EnvironmentStates.Default, State);
            Start.Click(Menu + "NotEnoughStarsWindow(Clone)/buttonClose", 1f);
            Assert.Equal(EnumState.Encyclopedia_Quest, Start.UiState);
            // The header still shows 0, since nothing was spent.
            Assert.Equal("0", Start.Text(Menu + "HeaderWindow(Clone)/labelStar"));
            Assert.Equal(new List<string> { "A01-D01-01" }, ES2.LoadList<string>("PlayerGameQuestActive"));
        }

        [Fact]
        public void EditModeRedecoratesAFinishedQuestChargingCoinsOnlyForAVariantNotOwned()
        {
            // Three quests of the first area are finished, the next area's first quest is active,
            // the bench is on variant 1, and only that variant is owned; purchases are keyed as
            // quest id, a dash, then the variant index.
            Returning(0, new[] { "A01-D01-01", "A01-D01-02", "A01-D01-03" }, "A02-D02-01", new Dictionary<string, int> { { "A01-D01-01", 1 } }, new List<string> { "A01-D01-01-1" });
            Start.Click(Menu + "FooterWindow(Clone)/editButton", 1f);
            Assert.Equal(EnvironmentStates.DecorateEditMode, State);
            // The day's fix and end-of-day quests decorate nothing: only the bench has an edit button.
            Assert.Equal(new[] { "A01-D01-01" }, Engine.Find("DecorateEditButtons(Clone)").GetComponentsInChildren<DecorateEditButton>().Select(b => b.name));
            Start.Click("DecorateEditButtons(Clone)/A01-D01-01/button", 2f);

            Assert.Equal(EnvironmentStates.Decorate, State);
            // Variant 0 is not owned, so it costs 50; the owned variant 1 shows 0.
            Assert.Equal("50", Price(0));
            Assert.Equal("0", Price(1));
            Start.Click(Item(0), 0.5f);
            Start.Click(Decorate + "buttonConfirm", 1f);
            // 1000 - 50 = 950.
            Assert.Equal(950, ES2.Load<int>("PlayerGameCoin"));
            Assert.Equal(0, ES2.LoadDictionary<string, int>("DecorationsIndexes")["A01-D01-01"]);
            // Once recorded, variant 0 is owned, so picking it again would be free.
            Assert.Contains("A01-D01-01-0", ES2.LoadList<string>("PurchasedDecorations"));
            Assert.Equal("Bench_1", Sprite("Environment/Areas/Garden(Clone)/Bench/Sprite"));

            // Back to the owned variant: free.
            Start.Click(Menu + "EditModeWindow(Clone)/backButton", 1f);
            Assert.Equal(EnumState.MainMenu, Start.UiState);
            Start.Click(Menu + "FooterWindow(Clone)/editButton", 1f);
            Start.Click("DecorateEditButtons(Clone)/A01-D01-01/button", 2f);
            Start.Click(Item(1), 0.5f);
            Start.Click(Decorate + "buttonConfirm", 1f);
            // Still 950, since both variants are now owned.
            Assert.Equal(950, ES2.Load<int>("PlayerGameCoin"));
            Assert.Equal(1, ES2.LoadDictionary<string, int>("DecorationsIndexes")["A01-D01-01"]);
        }

        [Fact]
        public void FixingTheFountainShowsTheAreaRestoredThenTheNextQuest()
        {
            // Five stars, the bench quest done and the fountain quest active.
            Returning(5, new[] { "A01-D01-01" }, "A01-D01-02");
            FinishFirstQuest();
            Assert.Equal(EnvironmentStates.Fix, State);
            // Fountain_1 is the restored look shown during the fix.
            Assert.Equal("Fountain_1", Sprite("Environment/Areas/Garden(Clone)/Fountain/Sprite"));
            Assert.Equal("Listen to that water!", CloseDialogue());

            Assert.Equal(EnumState.MainMenu_AreaRestored, Start.UiState);
            Assert.Equal("Area restored!", Start.Text(Menu + "AreaRestoredWindow(Clone)/labelTitle"));
            Start.Click(Menu + "AreaRestoredWindow(Clone)/buttonContinue", 1f);
            Assert.Equal("What a day. Time to rest.", CloseDialogue());

            Assert.Equal(EnvironmentStates.Default, State);
            // Five stars saved and three left, so the fix cost two.
            Assert.Equal(3, ES2.Load<int>("PlayerGameStar"));
            // A fix quest also stores a decoration index, here 0.
            Assert.Equal(0, ES2.LoadDictionary<string, int>("DecorationsIndexes")["A01-D01-02"]);
            Assert.Equal(new List<string> { "A01-D01-03" }, ES2.LoadList<string>("PlayerGameQuestActive"));
        }

        [Fact]
        public void EndingTheDayGrantsItsRewardsAfterTheNewDayAndUnlocksTheNextArea()
        {
            // Both earlier quests are finished, so FinishFirstQuest here finishes the end-of-day
            // quest.
            Returning(5, new[] { "A01-D01-01", "A01-D01-02" }, "A01-D01-03");
            FinishFirstQuest();
            Assert.Equal(EnvironmentStates.EndDay, State);
            CloseDialogue();
            // The extra wait lets the day-complete window open after the dialogue.
            Engine.Run(2f);

            // The day's rewards are shown, not yet granted.
            Assert.Equal(EnumState.MainMenu_DayComplete, Start.UiState);
            Assert.Equal("250", Start.Text(Menu + "DayCompleteWindow(Clone)/rewardParent/RewardElement(Clone)/textRewardAmount"));
            // Still 1000: the rewards are granted only after the new-day window.
            Assert.Equal(1000, ES2.Load<int>("PlayerGameCoin"));
            Start.Click(Menu + "DayCompleteWindow(Clone)/buttonClaim", 1f);
            Assert.Equal(EnumState.MainMenu_NewDay, Start.UiState);
            Start.Click(Menu + "NewDayWindow(Clone)/buttonContinue", 3f);

            // 1000 + 250 from the day's reward.
            Assert.Equal(1250, ES2.Load<int>("PlayerGameCoin"));
            // Index 1 is the second area, zero-based, as Areas[1] below is.
            Assert.Equal(1, ES2.Load<int>("AreaProgressIndex"));
            Assert.True(Start.Scene<AreasManager>().Areas[1].IsRevealed);
            // The next area's first quest becomes active.
            Assert.Equal(new List<string> { "A02-D02-01" }, ES2.LoadList<string>("PlayerGameQuestActive"));
            Assert.Equal("The orchard arch needs some love.", CloseDialogue());
            Assert.Equal(EnvironmentStates.Default, State);
            Assert.Equal(EnumState.MainMenu, Start.UiState);
        }
    }
}
