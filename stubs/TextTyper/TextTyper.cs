// Stand-in for RedBlueGames TextTyper: reveals a UI Text one character at a time over the player loop's virtual time.
using UnityEngine;
using UnityEngine.UI;

namespace RedBlueGames.Tools.TextTyper
{
    [RequireComponent(typeof(Text))]
    public class TextTyper : MonoBehaviour
    {
        private const float DefaultPrintDelay = 0.02f;
        private const float PunctuationDelayMultiplier = 8f;
        private const string Punctuation = ".,!?;:";

        private string fullText = string.Empty;
        private int printed;
        private float printDelay;
        private float waited;

        public bool IsTyping { get; private set; }

        /// <summary>Starts typing the text; a delay of 0 or less uses the default (0.02 s a character).</summary>
        public void TypeText(string text, float printDelay = -1f)
        {
            fullText = text ?? string.Empty;
            this.printDelay = printDelay > 0f ? printDelay : DefaultPrintDelay;
            printed = 0;
            waited = 0f;
            IsTyping = fullText.Length > 0;
            PrintNext();
        }

        /// <summary>Shows the whole text at once.</summary>
        public void Skip()
        {
            if (!IsTyping) return;
            printed = fullText.Length;
            IsTyping = false;
            Show();
        }

        public bool IsSkippable() { return IsTyping; }

        private void Update()
        {
            if (!IsTyping) return;
            waited += Time.deltaTime;
            // Each character is followed by its delay (longer after punctuation); typing ends after the last one's.
            while (IsTyping && waited >= CurrentDelay())
            {
                waited -= CurrentDelay();
                if (printed >= fullText.Length) IsTyping = false;
                else PrintNext();
            }
        }

        private float CurrentDelay()
        {
            return Punctuation.IndexOf(fullText[printed - 1]) >= 0 ? printDelay * PunctuationDelayMultiplier : printDelay;
        }

        /// <summary>Prints the next visible character, with any rich-text tags before it.</summary>
        private void PrintNext()
        {
            while (printed < fullText.Length && fullText[printed] == '<' && fullText.IndexOf('>', printed) > 0)
                printed = fullText.IndexOf('>', printed) + 1;
            if (printed < fullText.Length) printed++;
            Show();
        }

        private void Show()
        {
            Text text = GetComponent<Text>();
            if (text != null) text.text = fullText.Substring(0, printed);
        }
    }
}
