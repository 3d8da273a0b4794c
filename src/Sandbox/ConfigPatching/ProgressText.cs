/*
 * Writes each config stream progress update, as percent and message, to the attached UI Text.
 */
using static InitialLoadSignal.PatchSystemSignal;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Sandbox.ConfigPatching
{
    public class ProgressText : MonoBehaviour
    {
        [Inject] ConfigStream_Progress_Signal configStream_Progress_Signal;
        Text uiText;

        private void Awake()
        {
            uiText = GetComponent<Text>();
        }

        void OnEnable()
        {
            // Subscribing here and removing in OnDisable means updates arrive only while the
            // object is active, and Awake has already cached the Text by then.
            configStream_Progress_Signal.Listen(OnConfigProgress);
        }

        void OnDisable()
        {
            configStream_Progress_Signal.Unlisten(OnConfigProgress);
        }

        private void OnConfigProgress(ProgressNotifier progress)
        {
            uiText.text = string.Format("{0} - {1}", progress.CurrentPercent, progress.CurrentMessage);
        }
    }


}
