/*
 * Drives the garden hub's story features by clicking UI paths, advancing engine time, and then
 * checking text, camera targets, logged sounds and saved data. Each test starts a new game in the
 * environment scene. The quest and tutorial tests first call Returning, which saves a level and
 * stars before the start.
 */
using System.Collections.Generic;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using Dreamscapes.UI;
using Fentaza.Dreamscapes;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using Prod = SOLLERIOConstants.Scenes.Productions;

namespace Game.Tests
{
    /// <summary>J16-J18 in 04-Environment: the dialogue window, the quests' cutscenes and the garden tutorials.</summary>
    public class GardenStoryTests
    {
        const string Menu = "UI/MainMenu/";
        /// <summary>
        /// This container holds the running cutscenes, so a child count of 0 means none is playing.
        /// </summary>
        const string Cutscenes = "SlateCutsceneManager/CutsceneContainer/";

        /// <summary>A returning player at this level with 10 stars, saved before the start.</summary>
        static void Returning(int level) =>
            Start.Game(Prod.ENVIRONMENT, 5f, () => { ES2.Save(level, "GameLevel"); ES2.Save(10, "PlayerGameStar"); });

        /// <summary>
        /// Engine.Find gives null once the tutorial view is gone, so call this only while a hint is
        /// showing.
        /// </summary>
        static string Hint() => Engine.Find("EnvironmentTutorialView").GetComponentInChildren<Text>().text;

        [Fact]
        public void DialogueTapsFinishTheTypingShowTheNextLineWithItsPortraitAndTheLastOneClosesTheDialogue()
        {
            Start.Game(Prod.ENVIRONMENT, 5f);
            var closed = new List<string>();
            // Records each closed dialogue's id in order and ignores the skipped flag.
            Start.Scene<CloseDialogueSignal>().Listen((id, skipped) => closed.Add(id));
            var dialogue = Start.Scene<DialogueUIController>();
            Assert.Equal("Amelia_Portrait", dialogue.actorPortrait.skeletonDataAsset.name);
            Assert.Equal("happy", dialogue.actorPortrait.AnimationState.GetCurrent(0).Animation.Name);

            // The opening line is already typed, so this tap brings the next line, which is still
            // typing 0.2 s later; the next tap completes it.
            Start.Click(Menu + "DialogWindow(Clone)/buttonHitArea", 0.2f);
            Assert.StartsWith("Let", Start.Text(Menu + "DialogWindow(Clone)/textDialogue"));
            Assert.NotEqual("Let's bring it back to life, one day at a time.", Start.Text(Menu + "DialogWindow(Clone)/textDialogue"));
            Start.Click(Menu + "DialogWindow(Clone)/buttonHitArea", 1f);
            Assert.Equal("Let's bring it back to life, one day at a time.", Start.Text(Menu + "DialogWindow(Clone)/textDialogue"));
            Assert.Empty(closed);
            // A tap on the fully typed last line closes the dialogue, which fires the signal once,
            // and the next dialogue id becomes current.
            Start.Click(Menu + "DialogWindow(Clone)/buttonHitArea", 1f);
            Assert.Equal(new[] { "A00-D00-00-0" }, closed);
            Assert.Equal("A01-D01-01-0", dialogue.CurrentDialogueId);
        }

        [Fact]
        public void DecoratingAQuestPlaysItsCutsceneBeforeAndAfterMovingTheCameraAndSkipEndsIt()
        {
            Returning(2);
            Start.Click(Menu + "FooterWindow(Clone)/questButton", 1f);
            // The log is cleared just before the quest is finished, so Played.First() below is the
            // cutscene's first sound.
            SoundLog.Clear();
            Start.Click(Menu + "QuestWindow(Clone)/buttonFinishQuest", 0.5f);
            var camera = Object.FindObjectOfType<ProCamera2D>();
            Assert.NotNull(Engine.Find(Cutscenes + "Cutscene_A01-D01-01-0"));
            Assert.Contains(camera.CameraTargets, t => t.TargetTransform.name == "Amelia(Clone)");
            // The cutscene moves the camera from Amelia to the bench within 1 s, and it ends 1.5 s
            // later.
            Engine.Run(1f);
            Assert.Contains(camera.CameraTargets, t => t.TargetTransform.name == "Bench");
            Engine.Run(1.5f);
            Assert.Equal(0, Engine.Find("SlateCutsceneManager/CutsceneContainer").transform.childCount);
            Assert.Equal("Cutscene_NewTask", SoundLog.Played.First());

            // Confirming the decoration starts the quest's second cutscene (suffix -1), whose skip
            // button empties the container within 0.2 s.
            Start.Click(Menu + "DecorateWindow(Clone)/buttonConfirm", 0.3f);
            Assert.Contains("Cutscene_Decorated", SoundLog.Played);
            Start.Click(Cutscenes + "Cutscene_A01-D01-01-1/ConversationCinematic-Window/Tweenable/buttonSkip", 0.2f);
            Assert.Equal(0, Engine.Find("SlateCutsceneManager/CutsceneContainer").transform.childCount);
        }

        [Fact]
        public void FirstQuestTutorialHintsEachStepAsThePlayerTakesItAndIsSavedDone()
        {
            Returning(3);
            // Each hint is checked after the click that reaches its step, and the last click
            // removes the tutorial view.
            Assert.Equal("Tap the book to see your tasks.", Hint());
            Start.Click(Menu + "FooterWindow(Clone)/questButton", 1f);
            Assert.Equal("Spend a star to finish the task.", Hint());
            Start.Click(Menu + "QuestWindow(Clone)/buttonFinishQuest", 3f);
            Assert.Equal("Pick a look and confirm it.", Hint());
            Start.Click(Menu + "DecorateWindow(Clone)/buttonConfirm", 1f);
            Assert.Null(Engine.Find("EnvironmentTutorialView"));
            Assert.Equal(new List<string> { "ENVIRONMENT_DECORATE_1" }, ES2.LoadList<string>("TutorialsDone"));
        }
    }
}
