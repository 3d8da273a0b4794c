/*
 * Abstract manager contract: assign and finish sequences by id, trigger a step with optional
 * success and fail callbacks, query completion, and expose a flag that only subclasses set.
 */
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes
{
	public abstract class TutorialManager : MonoBehaviour
	{
		public bool IsAnyTutorialPlaying { get; protected set; }


		public abstract void AssignSequence (string id, bool isImmediate = true);

		public abstract void FinishSequence(string id);

		public abstract void TriggerStep (string id, System.Action onSuccess = null, System.Action onFail = null);

		public abstract bool IsTutorialDone (string key);
	}
}
