/*
 * Starts a tutorial sequence by firing the sequence signal with its id. triggerMethod sets when
 * that happens: OnStart calls Trigger from Start, Button and Toggle hook UI events on the same
 * GameObject in OnEnable and unhook them in OnDisable, and None waits for an outside call to
 * Trigger. Trigger runs CheckValid first, and a failed check destroys the component without
 * firing.
 */
using System;
using UnityEngine;
using Zenject;
using UnityEngine.UI;

namespace Fentaza.Dreamscapes.Tutorial
{
	public class TriggerTutorialSequence : MonoBehaviour
	{
		[SerializeField]
		protected EnvironmentTutorialSequenceData tutorialSequenceData = null;
		[SerializeField]
		protected TriggerMethod triggerMethod = TriggerMethod.None;

		[InjectOptional]
		protected EnvironmentTutorialSignals.SignalOnTriggerSequence signalOnTriggerSequence = null;
		[Inject]
		protected PlayerTutorialDataMutator tutorialDataMutator = null;

		public String SequenceId
		{
			get { return this.tutorialSequenceData.Id; }
		}

		#region Trigger
		public virtual void Trigger()
		{
			if (!CheckValid())
			{
				Destroy(this);
				return;
			}

			if (signalOnTriggerSequence != null)
				signalOnTriggerSequence.Fire(this.SequenceId);
		}
		#endregion

		#region Monobehaviour
		protected virtual void OnEnable()
		{
			switch (this.triggerMethod)
			{
			// Button and Toggle modes expect that component on the same GameObject.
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

		/// <summary>
		/// Toggles report both on and off changes; only turning on triggers.
		/// </summary>
		protected virtual void TriggerDelegate(bool isOn)
		{
			if (isOn)
				this.Trigger();
		}

		protected virtual void Start()
		{
			if (this.triggerMethod == TriggerMethod.OnStart)
			{
				Trigger();
			}
		}
		#endregion

		/// <summary>
		/// Virtual so subclasses can add conditions on top. An empty id fails; otherwise the check
		/// passes only while the sequence is not marked done.
		/// </summary>
		protected virtual bool CheckValid()
		{
			if (string.IsNullOrEmpty(this.SequenceId))
			{
				Debug.Log("Sequence id is empty or null");
				return false;
			}

			return !this.tutorialDataMutator.IsTutorialDone(this.SequenceId);
		}

		public enum TriggerMethod
		{
			None,
			OnStart,
			Button,
			Toggle
		}

		public TriggerMethod GetTriggerMethod()
		{
			return this.triggerMethod;
		}

	}
}
