// 04's tutorials (EnvironmentTutorialController): the sequences under src/Resources/ScriptableObject/Environment Tutorial
// Data, their steps' hints (prefabs Tutorial/<step id>, shown in EnvironmentTutorialView) and the triggers on the hub's
// buttons that each step waits for. The first quest (level 3): the footer's quest button, the quest window's finish
// button, a decoration picked; editing a decoration (level 5): the decorate state opening, a decoration picked; a
// booster at the loadout (the stripe-and-area at level 4, the rainbow at 12, the double flying at 14, each unlocked from its
// tutorial's level on): its toggle, then Play. The level's hammer (its shovels) unlocks at level 10, from the shovel's
// unlock data (ScriptableObject/Booster Unlock Data/SHOVEL: no steps, so out of the tutorials' list).
using System.Collections.Generic;
using System.Linq;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.Environment;
using Fentaza.Dreamscapes.Tutorial;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Host.Scenes
{
    static partial class EnvironmentScene
    {
        const string TutorialData = "ScriptableObject/Environment Tutorial Data", TutorialSteps = "ScriptableObject/Environment Tutorial Steps/";
        const string FirstQuest = "ENVIRONMENT_DECORATE_1", EditDecoration = "ENVIRONMENT_REDECORATE_1", BoosterStripeArea = "ENVIRONMENT_BOOSTER_STRIPE_AREA",
            BoosterRainbow = "ENVIRONMENT_BOOSTER_RAINBOW", BoosterDoubleFlying = "ENVIRONMENT_BOOSTER_DOUBLE_FLYING";

        static readonly Dictionary<string, string> Hints = new Dictionary<string, string>
        {
            { FirstQuest + "A", "Tap the book to see your tasks." },
            { FirstQuest + "B", "Spend a star to finish the task." },
            { FirstQuest + "C", "Pick a look and confirm it." },
            { EditDecoration + "A", "Tap the pencil, then a decoration, to change it." },
            { EditDecoration + "B", "Pick a new look and confirm it." },
            { BoosterStripeArea + "_1A", "Boosters help you win: pick this one." },
            { BoosterStripeArea + "_1B", "Now play the level!" },
            { BoosterRainbow + "_1A", "A new booster: pick the rainbow." },
            { BoosterRainbow + "_1B", "Now play the level!" },
            { BoosterDoubleFlying + "_1A", "A new booster: pick the double flying." },
            { BoosterDoubleFlying + "_1B", "Now play the level!" },
        };

        static void Tutorials(EnvironmentInstaller installer)
        {
            foreach (var hint in Hints)
                Engine.RegisterPrefab("Tutorial/" + hint.Key, () =>
                {
                    var go = new GameObject(hint.Key);
                    go.AddComponent<Text>().text = hint.Value;
                    return go;
                });
            Set(installer.tutorialDataSettings, "resourcesPath", TutorialData);
            var sequences = Resources.LoadAll<EnvironmentTutorialSequenceData>(TutorialData).ToList();
            Set(installer.tutorialDataSettings, "tutorialSequenceDatas", sequences);
            var view = Build.Object<EnvironmentTutorialView>("EnvironmentTutorialView");
            view.gameObject.SetActive(false);
            Set(installer.tutorialSceneSettings, "view", view);
            installer.boosterTutorialSceneSettings.environmentBoosterTutorialSequenceDatas = sequences.Where(s => s.name.StartsWith("ENVIRONMENT_BOOSTER")).ToArray();
        }

        /// <summary>A tutorial trigger on the object: the sequence and the step it reports.</summary>
        static T Step<T>(GameObject go, string sequence, string step) where T : Component
        {
            T trigger = go.AddComponent<T>();
            Set(trigger, "tutorialSequence", Resources.Load<EnvironmentTutorialSequenceData>(TutorialData + "/" + sequence));
            Set(trigger, "tutorialStep", Resources.Load<TutorialData>(TutorialSteps + step));
            return trigger;
        }

        static void ClickStep(GameObject go, string sequence, string step, TriggerTutorialStep.TriggerMethod method = TriggerTutorialStep.TriggerMethod.Button) =>
            Set(Step<TriggerTutorialStep>(go, sequence, step), "triggerMethod", method);

        /// <summary>The quest window: its finish button (buttonFinishQuest) is the first quest's second step.</summary>
        static void QuestWindowTutorial(Component window)
        {
            GameObject finish = Button(window.transform, "buttonFinishQuest");
            Set(window, "buttonFinishQuest", finish.GetComponent<Button>());
            ClickStep(finish, FirstQuest, FirstQuest + "B");
        }

        /// <summary>The decorate window: a confirmed (or cancelled) choice ends the first quest's and the editing's
        /// sequence.</summary>
        static void DecorateWindowTutorial(Component window)
        {
            Step<DecorateFinishTriggerTutorialStep>(window.gameObject, FirstQuest, FirstQuest + "C");
            Step<DecorateFinishTriggerTutorialStep>(window.gameObject, EditDecoration, EditDecoration + "B");
        }

        /// <summary>The loadout: a booster's toggle (its booster unlocked from its tutorial's level on), then Play with that
        /// booster picked; the shovel's unlock on the window.</summary>
        static void LoadoutTutorial(Component window)
        {
            foreach (var (toggleName, booster, sequence) in new[] { ("boosterStripeArea", "Stripe Area", BoosterStripeArea),
                ("boosterRainbow", "Rainbow", BoosterRainbow), ("boosterDoubleFlying", "Double Flying", BoosterDoubleFlying) })
            {
                GameObject toggle = window.transform.Find(toggleName).gameObject;
                Unlock(toggle, TutorialData + "/" + sequence, booster);
                ClickStep(toggle, sequence, sequence + "_1A", TriggerTutorialStep.TriggerMethod.Toggle);
                Set(Step<PlayMatchThreeTriggerTutorialStep>(window.gameObject, sequence, sequence + "_1B"),
                    "expectedBoosterData", MatchThreeScene.Booster(booster));
            }
            Unlock(window.gameObject, "ScriptableObject/Booster Unlock Data/SHOVEL", "Shovel");
        }

        static void Unlock(GameObject go, string sequence, string booster)
        {
            UnlockBoosterAtEnvironmentTutorial unlock = go.AddComponent<UnlockBoosterAtEnvironmentTutorial>();
            unlock.environmentTutorial = Resources.Load<EnvironmentTutorialSequenceData>(sequence);
            unlock.boosterData = MatchThreeScene.Booster(booster);
        }
    }
}
