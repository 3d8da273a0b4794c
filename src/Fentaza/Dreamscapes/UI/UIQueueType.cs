/*
 * Categories a queued item belongs to: UI, environment, or other.
 */
namespace Fentaza.Dreamscapes.UI
{
	public enum UIQueueType
	{
		UI,
		ENVIRONMENT,
		OTHER
	}
}
