/*
 * Plays a cinematic by driving a list of updatables on Unity's frame loop. Play evaluates time
 * zero at once, then subscribes to every frame update while isPlaying stays true. Each frame it
 * adds Time.deltaTime to currentTime and passes the current and previous times to every updatable,
 * in list order. Once time passes the length, every updatable is finished, playback stops and the
 * caller's callback runs.
 */
namespace Fentaza.Dreamscapes.Environment.Cinematic
{
    using System.Collections.Generic;
    using UniRx;
    using UnityEngine;
    using System;

    public class EnvironmentCinematicPlayer
    {
        /// <summary>
        /// Seconds accumulated from Time.deltaTime since Play; previousTime keeps the prior frame's
        /// value so updatables can tell which instants the last frame crossed.
        /// </summary>
        private float currentTime;
        private float previousTime;
        private bool isPlaying;
        private List<IUpdatable> updatables;
        private float length;

        public EnvironmentCinematicPlayer(List<IUpdatable> updatables, float length)
        {
            this.length = length;
            this.currentTime = 0;
            this.previousTime = 0;
            this.isPlaying = false;
            this.updatables = updatables;
        }

        public void Play(Action onFinished)
        {
            this.isPlaying = true;
            // TakeWhile is checked on each frame, so once isPlaying turns false the stream
            // completes on the next update and the subscription ends.
            IObservable<long> observable = Observable.EveryUpdate().TakeWhile(x =>
            {
                return isPlaying;
            });

            // Evaluating at zero before the first frame puts the updatables into their start state
            // immediately.
            UpdateCutscene(0, 0);

            observable.Subscribe(tick =>
            {
                currentTime += Time.deltaTime;

                UpdateCutscene(currentTime, previousTime);

                previousTime = currentTime;

                // Strict comparison: with length 2 and 0.5s frames, times 0.5 through 2.0 update
                // normally, and the update at 2.5 is followed by finishing.
                if (currentTime > length)
                {
                    // Finish runs before onFinished, so all updatables have been finished before
                    // the caller continues.
                    Finish();
                    isPlaying = false;

                    if (onFinished != null)
                    {
                        onFinished();
                    }
                }
            });
        }

        private void Finish()
        {
            for (int i = 0; i < updatables.Count; i++)
            {
                updatables[i].Finish();
            }
        }

        private void UpdateCutscene(float currentTime, float previousTime)
        {
            for (int i = 0; i < updatables.Count; i++)
            {
                updatables[i].Update(currentTime, previousTime);
            }
        }
    }
}
