namespace Slate
{
	///<summary>Use on custom MonoBehaviours that one could Invoke when used as an Event</summary>
	public interface IEvent {
		/// <summary>
		/// Lower-case name matches the UnityEngine.Object member, so a MonoBehaviour satisfies this
		/// without extra code.
		/// </summary>
		string name {get;}
		void Invoke();
	}
}
