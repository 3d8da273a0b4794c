/*
 * Wires the Button on this object so that a click raises the shared skip event for the cutscene
 * that owns the button. That cutscene is found once in Awake, exactly three parents up, so the
 * button must sit at that depth under the Cutscene.
 */
using Fentaza.Dreamscapes.Cinematics.Manager;
using Zenject;
using UnityEngine;
using UnityEngine.UI;
using Slate;
using UnityEngine.Purchasing;

namespace Fentaza.Dreamscapes.Cinematics.Manager
{
    public class SkipCutsceneButtonHandler : MonoBehaviour
    {
        Cutscene thisCutscene;
        private Button skipButton;

        private void Awake()
        {
            skipButton = gameObject.GetComponent<Button>();

            thisCutscene = transform.parent.parent.parent.GetComponent<Cutscene>();
        }

        private void OnEnable()
        {
            // Adding the listener on enable and removing it on disable keeps re-enabling from
            // registering it twice.
            skipButton.onClick.AddListener(SkipCurrentCutscene);
        }

        private void OnDisable()
        {
            skipButton.onClick.RemoveListener(SkipCurrentCutscene);
        }

        void SkipCurrentCutscene()
        {
            if(thisCutscene != null)
            {
                SlateCutsceneEvent.Fire_OnSkipCutscene(thisCutscene);
            }
            else
            {
                // Reached when the object three levels up has no Cutscene component.
                Debug.LogError("Cutscene not found!");
            }
        }
    }
}
