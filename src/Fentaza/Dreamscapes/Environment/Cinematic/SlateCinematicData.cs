/*
 * Defines serializable cinematic data and turns it into lists of updatables. The data is a
 * director cutscene made of timed sub-cutscenes (actor groups and environment particles), global
 * particles and audio cues. DeserializeToUpdatables walks that tree in a fixed order and looks up
 * each actor's decoration object by ID. It emits animation, decoration-signal, particle and sound
 * updatables, each carrying its own time plus its container's start time. DeserialzeToCutscene
 * wraps a coroutine in a UniRx observable and hands each value it emits to an optional callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Slate;
using UnityEngine;
using UniRx;

namespace Fentaza.Dreamscapes.Environment.Cinematic
{

    /// <summary>
    /// Unity's serializer stores the public fields of these [Serializable] classes; each
    /// constructor only copies its arguments.
    /// </summary>
    [Serializable]
    public class SlateDirectorCutscene
    {
        /// <summary>
        /// DeserializeToUpdatables walks this array with foreach, so it must not be null there, and
        /// neither may any entry's GroupData or ParticleData arrays.
        /// </summary>
        public SlateSubCutsceneData[] SubCutscenesData;
        /// <summary>
        /// May be null, or hold a null ParticleData array; DeserializeToUpdatables then adds no
        /// global particles.
        /// </summary>
        public SlateGlobalParticleSubCutscene GlobalParticle;
        /// <summary>
        /// DeserializeToUpdatables reads this without a null check; only a null Audios array inside
        /// it is tolerated, and it adds no sounds.
        /// </summary>
        public SlateAudioSubCutscene AudioData;

        public float StartTime;
        public float Length;

        public SlateDirectorCutscene(SlateSubCutsceneData[] subCutscenesData, SlateGlobalParticleSubCutscene globalParticle, SlateAudioSubCutscene audioData, float startTime, float length)
        {
            this.SubCutscenesData = subCutscenesData;
            this.GlobalParticle = globalParticle;
            this.AudioData = audioData;

            StartTime = startTime;
            Length = length;
        }
    }

    [Serializable]
    public class SlateSubCutsceneData
    {
        /// <summary>
        /// Passed as the base time to every actor and particle updatable built from this
        /// sub-cutscene.
        /// </summary>
        public float StartTime;
        /// <summary>
        /// Each entry yields two updatables when its decoration object is found and none otherwise.
        /// </summary>
        public SlateActorGroupData[] GroupData;
        public SlateEnvironmentParticleData[] ParticleData;

        public string GroupName;
        public float Length;

        public SlateSubCutsceneData(float startTime, SlateActorGroupData[] groupData, SlateEnvironmentParticleData[] particleData, string groupName, float length)
        {
            StartTime = startTime;
            GroupData = groupData;
            ParticleData = particleData;
            GroupName = groupName;
            Length = length;
        }
    }

    [Serializable]
    public class SlateActorGroupData
    {
        public string DecorationObjectId;
        public Slate.AnimationDataCollection AnimationData;
        /// <summary>
        /// StartTime goes to the animation updatable and DecorationChangeTime to the decoration
        /// signal updatable; both are paired with the sub-cutscene's StartTime.
        /// </summary>
        public float StartTime;
        public float DecorationChangeTime;

        public SlateActorGroupData(string decorationObjectId, AnimationDataCollection animationData, float startTime, float decorationChangeTime)
        {
            DecorationObjectId = decorationObjectId;
            AnimationData = animationData;
            StartTime = startTime;
            DecorationChangeTime = decorationChangeTime;
        }
    }

    [Serializable]
    public class SlateEnvironmentParticleData
    {
        public string DecorationObjectId;
        /// <summary>
        /// These particles are built from ParticleId, Position and StartTime with no decoration
        /// lookup, so a missing object does not skip them.
        /// </summary>
        public string ParticleId;
        public Vector3 Position;
        public float StartTime;

        public SlateEnvironmentParticleData(string decorationObjectId, string particleId, Vector3 position, float startTime)
        {
            DecorationObjectId = decorationObjectId;
            ParticleId = particleId;
            Position = position;
            StartTime = startTime;
        }
    }

    [Serializable]
    public class SlateAudioSubCutscene
    {
        public SlateAudioData[] Audios;
        /// <summary>
        /// Every SFXUpdatable gets this as its base time, with the clip's own PlayTime beside it.
        /// </summary>
        public float StartTime;
        public float Length;

        public SlateAudioSubCutscene(SlateAudioData[] audios, float startTime, float length)
        {
            Audios = audios;
            StartTime = startTime;
            Length = length;
        }
    }

    [Serializable]
    public class SlateAudioData
    {
        public string AudioId;
        public float PlayTime;

        public SlateAudioData(string audioId, float playTime)
        {
            AudioId = audioId;
            PlayTime = playTime;
        }
    }

    [Serializable]
    public class SlateGlobalParticleSubCutscene
    {
        public float StartTime;
        public float Length;

        public SlateGlobalParticleData[] ParticleData;

        public SlateGlobalParticleSubCutscene(float startTime, float length, SlateGlobalParticleData[] particleData)
        {
            StartTime = startTime;
            Length = length;
            ParticleData = particleData;
        }
    }

    [Serializable]
    public class SlateGlobalParticleData
    {
        public string ParticleId;
        public Vector3 Position;
        public float StartTime;

        public SlateGlobalParticleData(string particleId, Vector3 position, float startTime)
        {
            ParticleId = particleId;
            Position = position;
            StartTime = startTime;
        }
    }

    public class CinematicDeserializer : MonoBehaviour
    {
        private const int trackAddedPerFrame = 6;

        /// <summary>
        /// Waits until the end of the current frame, then pushes one value to the observer and
        /// completes it, which ends the UniRx stream.
        /// </summary>
        private static IEnumerator DeserializeCutSceneCoroutine(string questID, SerializedCinematicData cinematicData, IDecorationObjectFinder finder, int trackGeneratedPerFrameLimit, IObserver<Cutscene> observer, bool flattenParticleClips)
        {
            Cutscene rootCutscene = null;
            yield return new WaitForEndOfFrame();

            observer.OnNext(rootCutscene);
            observer.OnCompleted();
        }

        private static void DeserializeGlobalParticle(SerializedCinematicData cinematicData, Cutscene rootCutscene)
        {

        }

        /// <summary>
        /// Starts at once: Subscribe makes UniRx run the coroutine, and oncompletedCallback
        /// receives each value pushed to the observer. With a null callback the coroutine still
        /// runs and its result is dropped.
        /// </summary>
        public static void DeserialzeToCutscene(string questID, SerializedCinematicData cinematicData, IDecorationObjectFinder finder, System.Action<Cutscene> oncompletedCallback = null, int trackGeneratedPerFrameLimit = 0, bool flattenParticleClips = false)
        {
            Observable
                .FromCoroutine<Cutscene>((observer) => DeserializeCutSceneCoroutine(questID, cinematicData, finder, trackGeneratedPerFrameLimit, observer, flattenParticleClips))
                .Subscribe((obj) =>
                {
                    if (oncompletedCallback != null)
                    {
                        oncompletedCallback(obj);
                    }
                });
        }

        /// <summary>
        /// Output order: for each sub-cutscene, an animation and a decoration-signal updatable per
        /// found actor, then that sub-cutscene's particles; after all of them, the global
        /// particles, then the sounds. Example: one sub-cutscene with two actors (one unfound) and
        /// three particles, plus two sounds, gives 2 + 3 + 2 = 7 entries.
        /// </summary>
        public static List<IUpdatable> DeserializeToUpdatables(SerializedCinematicData data, IDecorationObject[] objectList)
        {
            var result = new List<IUpdatable>();

            foreach (var groupData in data.Cinematic.SubCutscenesData)
            {
                foreach (var actorGroupData in groupData.GroupData)
                {
                    // Array.Find returns the first object whose ID matches, or null when none
                    // does.
                    IDecorationObject decorationObject = Array.Find(objectList, x => actorGroupData.DecorationObjectId == x.ID);

                    // Unity's == also treats a destroyed GameObject as null, so destroyed objects
                    // are logged and skipped like missing ones while the rest of the group still
                    // runs.
                    if (decorationObject == null || decorationObject.gameObject == null)
                    {
                        Debug.LogError("null error of object with id : " + actorGroupData.DecorationObjectId);
                        continue;
                    }


                    GameObject go = decorationObject.gameObject;

                    result.Add(new GameObjectUpdatable(
                        actorGroupData.AnimationData,
                        go,
                        actorGroupData.StartTime,
                        groupData.StartTime));

                    // Uses the same sub-cutscene start time as the animation above, so both
                    // updatables share one base time.
                    DecorationSignalUpdatable a = new DecorationSignalUpdatable(actorGroupData.DecorationObjectId, actorGroupData.DecorationChangeTime, groupData.StartTime);
                    result.Add(a);
                }

                foreach (var particleData in groupData.ParticleData)
                {
                    ParticleUpdatable updatable = new ParticleUpdatable(
                        particleData.StartTime,
                        particleData.ParticleId,
                        particleData.Position,
                        groupData.StartTime);
                    result.Add(updatable);
                }
            }

            // Both checks are needed because either the container or its array may be absent.
            if (data.Cinematic.GlobalParticle != null && data.Cinematic.GlobalParticle.ParticleData != null)
            {
                foreach (var globalParticleData in data.Cinematic.GlobalParticle.ParticleData)
                {
                    ParticleUpdatable updatable = new ParticleUpdatable(
                        globalParticleData.StartTime,
                        globalParticleData.ParticleId,
                        globalParticleData.Position,
                        data.Cinematic.GlobalParticle.StartTime);
                    result.Add(updatable);
                }
            }

            if (data.Cinematic.AudioData.Audios != null)
            {
                foreach (var audioData in data.Cinematic.AudioData.Audios)
                {
                    // The argument order differs from ParticleUpdatable: the id, then the base
                    // start time, then the clip's own PlayTime.
                    SFXUpdatable updatable = new SFXUpdatable(
                        audioData.AudioId,
                        data.Cinematic.AudioData.StartTime,
                        audioData.PlayTime);
                    result.Add(updatable);
                }
            }

            return result;
        }
    }
}
