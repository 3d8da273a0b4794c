namespace Fentaza.Dreamscapes
{
    public class BookKeepingUiData
    {
        public string currentChosenLanguageCode;

        private bool isBackButtonEnabled = true;
        /// <summary>
        /// Reads false while IsInteractable is false, whatever was set. The stored flag takes
        /// effect again once interaction is re-enabled.
        /// </summary>
        public bool IsBackButtonEnabled
        {
            get
            {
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
