namespace Slate
{
	///<summary>For custom decorators to fetch the target property</summary>
	public interface IDecorator {
		/// <summary>
		/// Object the decorator reads and writes; settable so the host can assign the target
		/// property before use.
		/// </summary>
		object Target {get;set;}
	}

}
