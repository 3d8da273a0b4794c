/*
 * Step-level counterpart of TriggerTutorialSequence with the same triggerMethod hooks. When a
 * valid trigger happens, it logs the sequence and step, then fires the step signal with both ids
 * and DestroyThis as both callbacks. CheckValid fails on an empty sequence id or a sequence
 * already marked done, and a failure destroys the component.
 */
using System.Text;
using UnityEngine;
using Zenject;
using UnityEngine.UI;

namespace Fentaza.Dreamscapes.Tutorial
{
	public class TriggerTutorialStep : MonoBehaviour
	{
		[SerializeField]
		protected EnvironmentTutorialSequenceData tutorialSequence = null;
		[SerializeField]
		protected TutorialData tutorialStep = null;
		[SerializeField]
		protected TriggerMethod triggerMethod = TriggerMethod.None;

		[Inject]
		protected PlayerTutorialDataMutator tutorialDataMutator = null;
		[InjectOptional]
		EnvironmentTutorialSignals.SignalOnTriggerStep signalOnTriggerStep = null;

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
			// Logs the step object itself, while the signal below receives its Id.
			stringBuilder.AppendLine("Step: " + this.tutorialStep);
			Debug.Log(stringBuilder.ToString());

			// With no step signal bound, the component stays alive after logging.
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
			switch (this.triggerMethod)
			{
			case TriggerMethod.Button: GetComponent<Button>().onClick.AddListener(Trigger); break;
			case TriggerMethod.Toggle: GetComponent<Toggle>().onValueChanged.AddListener(TriggerDelegate); break;
			}
		}

		protected virtual void OnDisable()
		{
			switch (this.triggerMethod)
			{
			case TriggerMethod.Button: GetComponent<Button>().onClick.RemoveListener(Trigger); break;
			case TriggerMethod.Toggle: GetComponent<Toggle>().onValueChanged.RemoveListener(TriggerDelegate); break;
			}
		}

		protected virtual void TriggerDelegate(bool isOn)
		{
			if (isOn)
				this.Trigger();
		}

		/// <summary>
		/// Destroy is deferred to the end of the frame, so the OnStart branch below still runs;
		/// Trigger re-checks validity on its own.
		/// </summary>
		protected virtual void Start()
		{
			if (!CheckValid())
			{
				Destroy(this);
			}

			if (this.triggerMethod == TriggerMethod.OnStart)
			{
				Trigger();
			}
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

		/// <summary>
		/// Separate nested enum with the same members as TriggerTutorialSequence.TriggerMethod; the
		/// two are not interchangeable types.
		/// </summary>
		public enum TriggerMethod
		{
			None,
			OnStart,
			Button,
			Toggle
		}
	}
}
