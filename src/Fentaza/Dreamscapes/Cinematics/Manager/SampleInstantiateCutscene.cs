using UnityEngine;

namespace Fentaza.Dreamscapes.Cinematics.Manager
{
    /// <summary>
    /// Sample script to load the pre decorate cutscene upon pressing space key
    /// </summary>
    public class SampleInstantiateCutscene : MonoBehaviour
    {
        /// <summary>
        /// Passed as the quest id for the pre-decorate cutscene.
        /// </summary>
        [SerializeField] private string cutsceneID;

        public void LoadCutscene()
        {
            DecorateCinematicManager.CallPreCutscene(cutsceneID);
        }

        void Update()
        {
            // Debug trigger: each Space press fires another load event.
            if (Input.GetKeyDown(KeyCode.Space))
            {
                LoadCutscene();
            }
        }
    }
}
