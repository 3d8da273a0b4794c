/*
 * Named expressions an actor can show; None is the zero default.
 */
namespace Fentaza.Dreamscapes {
	public enum ActorExpression
	{
		None,
		Annoyed,
		Concerned,
		Happy,
		Hyped,
		Idle,
		Sad,
		Shocked,
		Thinking
	}
}
