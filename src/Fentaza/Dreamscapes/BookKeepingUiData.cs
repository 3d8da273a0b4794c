/*
 * Holds UI-wide state: the chosen language code, the observable win-streak data and progress-max
 * reason, and two flags that gate input.
 */
using UniRx;

namespace Fentaza.Dreamscapes
{
    public class BookKeepingUiData
    {
        public string currentChosenLanguageCode;

        /// <summary>
        /// The win-streak event the win-streak window shows, and why the progress window shows its
        /// maximum.
        /// </summary>
        public ReactiveProperty<WinStreakRewardActionData> currentWinStreakActionData = new ReactiveProperty<WinStreakRewardActionData>();
        /// <summary>
        /// Starts at NONE, so a new subscriber gets a value at once.
        /// </summary>
        public ReactiveProperty<ProgressMaxReason> progressMaxReason = new ReactiveProperty<ProgressMaxReason>(ProgressMaxReason.NONE);

        private bool isBackButtonEnabled = true;
        public bool IsBackButtonEnabled
        {
            get
            {
                // Reads false while IsInteractable is false, whatever was set, so reading back
                // after setting true can still give false; the stored flag shows again once
                // interaction is re-enabled.
                return IsInteractable && isBackButtonEnabled;
            }
            set
            {
                isBackButtonEnabled = value;
            }
        }

        private bool isInteractable = true;
        public bool IsInteractable
        {
            get
            {
                return isInteractable;
            }
            set
            {
                isInteractable = value;
            }
        }

        public BookKeepingUiData()
        {
        }
    }
}
