using Fentaza.Dreamscapes.Environment;
using UnityEngine;
using UnityEngine.UI;

namespace Fentaza.Dreamscapes.UI
{
    /// <summary>
    /// The landmark decorate window: confirm keeps what the landmark shows, cancel puts back its
    /// kept level. A quest's decorate has no cancel.
    /// </summary>
    public class DecorateWindow : Vellaro.UI.UIWindow
    {
        [SerializeField] private Button buttonConfirm;
        [SerializeField] private Button buttonCancel;

        private LandmarkBehaviour landmark;

        public Button ButtonConfirm { get { return buttonConfirm; } }
        public Button ButtonCancel { get { return buttonCancel; } }

        public void SetPreview(LandmarkBehaviour landmark, string landmarkId, bool isQuestMode = false)
        {
            this.landmark = landmark;
            buttonCancel.gameObject.SetActive(!isQuestMode);
        }

        private void Awake()
        {
            buttonConfirm.onClick.AddListener(Hide);
            buttonCancel.onClick.AddListener(() =>
            {
                landmark.SetLevel(landmark.Level, false, false);
                Hide();
            });
        }
    }
}
