/*
 * Tutorial step that waits for the player either to start a match-three game or to back out of the
 * loadout window. In each case it records a result in BookKeepingTutorialData, then triggers the
 * step. Start and every Trigger call run CheckValid, and a failed check destroys the component. A
 * successful trigger logs the ids and fires the step signal with DestroyThis as both callbacks, so
 * the component removes itself whichever way the step ends.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes.UI;

namespace Fentaza.Dreamscapes.Tutorial
{
	public class PlayMatchThreeTriggerTutorialStep : MonoBehaviour
	{
		[SerializeField]
		protected EnvironmentTutorialSequenceData tutorialSequence = null;
		[SerializeField]
		protected TutorialData tutorialStep = null;
		/// <summary>
		/// Optional. When null, starting a game records no result before triggering.
		/// </summary>
		[SerializeField]
		protected BoosterData expectedBoosterData = null;

		[Inject]
		protected PlayerTutorialDataMutator tutorialDataMutator = null;
		[InjectOptional]
		EnvironmentTutorialSignals.SignalOnTriggerStep signalOnTriggerStep = null;
		[InjectOptional]
		GlobalSignal.PlayerPlayMatchThreeSignal playerPlayMatchThreeSignal = null;
		[Inject]
		ChangeWindowSignal changeWindowSignal = null;
		[Inject]
		BookKeepingTutorialData bookKeepingTutorialData = null;

		public virtual void Trigger()
		{
			if (!CheckValid())
			{
				Destroy(this);
				return;
			}

			var stringBuilder = new StringBuilder();
			stringBuilder.AppendLine("Trigger Tutorial Step");
			stringBuilder.AppendLine("Sequence: " + this.tutorialSequence.Id);
			stringBuilder.AppendLine("Step: " + this.tutorialStep.Id);
			Debug.Log(stringBuilder.ToString());

			if (this.signalOnTriggerStep == null) return;
			this.signalOnTriggerStep.Fire(this.tutorialSequence.Id, this.tutorialStep.Id, this.DestroyThis, this.DestroyThis);
		}

		protected void DestroyThis()
		{
			Destroy(this);
		}

		#region Monobehaviour
		protected virtual void OnEnable()
		{
			// The play signal is optional and null-checked; the window signal is required.
			if (this.playerPlayMatchThreeSignal != null)
				this.playerPlayMatchThreeSignal.Listen(HandlePlayerPlayMatchThree);
			this.changeWindowSignal.Listen (HandleChangeWindow);
		}

		protected virtual void OnDisable()
		{
			if (this.playerPlayMatchThreeSignal != null)
				this.playerPlayMatchThreeSignal.Unlisten(HandlePlayerPlayMatchThree);
			this.changeWindowSignal.Unlisten (HandleChangeWindow);
		}

		protected virtual void Start()
		{
			if (!CheckValid())
			{
				Destroy(this);
			}
		}

		private void HandlePlayerPlayMatchThree(LevelContentData levelContent, List<BoosterData> chosenBooster, string stateId)
		{
			if (this.expectedBoosterData != null)
			{
				// YES if the expected booster is among those chosen for the game, otherwise NO.
				if (chosenBooster.Contains(this.expectedBoosterData))
				{
					bookKeepingTutorialData.Tutorial_SetTutorialResult (AnalyticsConst.TutorialResult.YES);
				}
				else
				{
					bookKeepingTutorialData.Tutorial_SetTutorialResult (AnalyticsConst.TutorialResult.NO);
				}
			}

			Trigger ();
		}

		/// <summary>
		/// Only leaving the Generic_Loadout state through PopState counts. That case records QUIT
		/// and triggers the step; any other window change is ignored.
		/// </summary>
		private void HandleChangeWindow (UIState prevState, EnumButtonBehavior enumButtonBehavior)
		{
			if (prevState.Name != EnumState.Generic_Loadout)
				return;
			if (enumButtonBehavior != EnumButtonBehavior.PopState)
				return;

			bookKeepingTutorialData.Tutorial_SetTutorialResult (AnalyticsConst.TutorialResult.QUIT);
			Trigger ();
		}
		#endregion

		private bool CheckValid()
		{
			if (string.IsNullOrEmpty(this.tutorialSequence.Id))
			{
				Debug.Log("Sequence id is empty or null");
				return false;
			}

			return !this.tutorialDataMutator.IsTutorialDone(this.tutorialSequence.Id);
		}
	}
}
