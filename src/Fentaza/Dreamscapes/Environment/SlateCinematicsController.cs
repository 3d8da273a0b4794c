/*
 * Keeps a flag saying whether a Slate cutscene is running. Initialize subscribes to Slate's static
 * start and stop events, which set and clear the flag, and Dispose removes those subscriptions.
 */
using System;
using Slate;
using Zenject;

namespace Fentaza.Dreamscapes.Environment
{
    /// <summary>
    /// Tells whether a Slate cutscene is playing, from its start until it stops.
    /// </summary>
    public class SlateCinematicsController : IInitializable, IDisposable
    {
        public bool IsActiveAndPlaying { get; private set; }

        public void Initialize()
        {
            Cutscene.OnCutsceneStarted += OnCutsceneStarted;
            Cutscene.OnCutsceneStopped += OnCutsceneStopped;
        }

        public void Dispose()
        {
            Cutscene.OnCutsceneStarted -= OnCutsceneStarted;
            Cutscene.OnCutsceneStopped -= OnCutsceneStopped;
        }

        /// <summary>
        /// One flag covers every cutscene, so a stop event clears it whichever cutscene started it.
        /// </summary>
        void OnCutsceneStarted(Cutscene cutscene)
        {
            IsActiveAndPlaying = true;
        }

        void OnCutsceneStopped(Cutscene cutscene)
        {
            IsActiveAndPlaying = false;
        }
    }
}
