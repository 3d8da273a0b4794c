/*
 * Holds one dialogue line. The actor and expression ids are fixed at construction, while
 * localizedLine stays writable so Dialogue.SetLocalization can replace it on every language
 * change.
 */
namespace Dreamscapes.Dialogue
{
    public class DialogueItem
    {
        public DialogueItem(string actorId, string expressionId, string localizedLine)
        {
            this.actorId = actorId;
            this.expressionId = expressionId;
            this.localizedLine = localizedLine;
        }

        public DialogueItem(string actorId, string expressionId)
        {
            this.actorId = actorId;
            this.expressionId = expressionId;
            // The text starts empty until translations are applied.
            this.localizedLine = string.Empty;
        }

        public string actorId { get; private set; }
        public string expressionId { get; private set; }
        public string localizedLine { get; set; }
    }
}
