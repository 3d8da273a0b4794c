/*
 * Tutorial step that waits for a decoration-finished signal, records a YES or NO result in
 * BookKeepingTutorialData, then triggers the step. Triggering logs the sequence and step ids and
 * fires the step signal with DestroyThis as both callbacks, so the component removes itself
 * however the step ends. Start and Trigger both run CheckValid, and a failed check destroys the
 * component. A check fails when the sequence id is empty or the sequence is already marked done.
 */
using System;
using System.Text;
using UnityEngine;
using Zenject;
using UnityEngine.UI;
using Fentaza.Dreamscapes.UI;

namespace Fentaza.Dreamscapes.Tutorial
{
	public class DecorateFinishTriggerTutorialStep : MonoBehaviour
	{
		[SerializeField]
		protected EnvironmentTutorialSequenceData tutorialSequence = null;
		[SerializeField]
		protected TutorialData tutorialStep = null;

		[Inject]
		protected PlayerTutorialDataMutator tutorialDataMutator = null;
		[InjectOptional]
		EnvironmentTutorialSignals.SignalOnTriggerStep signalOnTriggerStep = null;
		[InjectOptional]
		EnvironmentSignal.DecorateFinishSignal decorateFinishSignal = null;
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

			// With no step signal bound, the component only logs and stays alive.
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
			// Subscribing in OnEnable and unsubscribing in OnDisable means a disabled component
			// ignores decoration events.
			this.decorateFinishSignal.Listen(HandleDecorationFinish);
		}

		protected virtual void OnDisable()
		{
			this.decorateFinishSignal.Unlisten(HandleDecorationFinish);
		}

		protected virtual void Start()
		{
			if (!CheckValid())
			{	
				Destroy(this);
			}
		}

		/// <summary>
		/// Result rules: not confirmed gives NO; confirmed with the same name as the current
		/// context item gives NO; confirmed with a different name gives YES. Trigger runs in every
		/// case.
		/// </summary>
		void HandleDecorationFinish (string decorationItemName, bool confirmed)
		{
			Debug.LogFormat ("{0} X {1} : {2} => {3}",bookKeepingTutorialData.currentItemContextName,decorationItemName, 
				bookKeepingTutorialData.currentItemContextName.Equals(decorationItemName), confirmed);
			if (!confirmed){
				bookKeepingTutorialData.Tutorial_SetTutorialResult (AnalyticsConst.TutorialResult.NO);
			}else if (bookKeepingTutorialData.currentItemContextName.Equals (decorationItemName)) {
				bookKeepingTutorialData.Tutorial_SetTutorialResult (AnalyticsConst.TutorialResult.NO);
			}else {
				bookKeepingTutorialData.Tutorial_SetTutorialResult (AnalyticsConst.TutorialResult.YES);
			}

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
