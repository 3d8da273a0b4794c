using System.Collections.Generic;
using UnityEngine;
using Slate;
using Slate.ActionClips;
using Fentaza.Dreamscapes.Environment.Cinematic;
using System.Linq;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using System;

namespace Fentaza.Dreamscapes.Environment.Editor {
    /// <summary>
    /// Turns Slate cutscenes into Slate*Data records. Fresh ones are built from a quest's default
    /// cutscenes, and edited ones are read back from a Slate Cutscene. Times are in seconds,
    /// measured from the start of the containing cutscene or sub cutscene.
    /// </summary>
    public static class CinematicSerializer {
        #region SELECTION FOR NULLED CUTSCENE TRACKS
        // Serializes the cutscene
        public static SlateDirectorCutscene SerializeCutscene(string questID,CinematicQuestData selectedCinematic, List<GameObject> animatedGameObject) {

            // Generate all actor within all sub scene
            List<SlateSubCutsceneData> subcutsceneList = new List<SlateSubCutsceneData>();
            // To determine the length of the cutscene
            float length = 0;
            // Generate subcutscene per storyteller or storyclip
            foreach (QuestGroupDefaultCutscenePair pair in selectedCinematic.GroupWithDefaultCutscenes) {
                SlateSubCutsceneData subcutscene = GenerateSubCutscene(questID, pair, animatedGameObject);
                // Every generated sub cutscene starts at 0, so the longest one sets the length of
                // the whole cutscene.
                length = subcutscene.Length > length ? subcutscene.Length : length;
                subcutsceneList.Add(subcutscene);
            }
            // Generate the cutscene particles
            List<SlateGlobalParticleData> globalParticleList = new List<SlateGlobalParticleData>();
            foreach (CinematicParticleOffset particle in selectedCinematic.GlobalParticle) {
                globalParticleList.Add(new SlateGlobalParticleData(particle.ParticleId, particle.PositionOffset, particle.TimeOffset)) ;
            }
            // Global particles get a fixed window from 0 to 5. RegenerateGlobalParticle uses the
            // same window, and the two should stay in step.
            SlateGlobalParticleSubCutscene globalParticleData = new SlateGlobalParticleSubCutscene (0, 5, globalParticleList.ToArray());
            
            // Generate the audio track
            SlateAudioSubCutscene audioData = new SlateAudioSubCutscene (null, 0, 1);

            // Director cutscene class
            SlateDirectorCutscene cutscene = new SlateDirectorCutscene(subcutsceneList.ToArray(), globalParticleData, audioData, 0, length); 
            return cutscene;
        }
        #region SERIALIZE MODIFIED CUTSCENE
        public static SlateDirectorCutscene SerializedModifiedCutscene (Cutscene modifiedCutscene) {

            // Generate all actor within all sub scene
            List<SlateSubCutsceneData> subcutsceneList = new List<SlateSubCutsceneData>();

            // Generate the cutscene particles
            List<SlateGlobalParticleData> globalParticleList = new List<SlateGlobalParticleData>();
            List<SlateAudioData> audiodata = new List<SlateAudioData>();
            SlateGlobalParticleSubCutscene globalParticleData = null;

            // Empty audio data by default
            SlateAudioSubCutscene audioCutscene = new SlateAudioSubCutscene (null, 0,1);

            // Generate subcutscene per storyteller or storyclip
            foreach (CutsceneTrack directorActionTrack in modifiedCutscene.directorGroup.tracks) {
                Cutscene subCutscene = null;
                string groupKey = string.Empty;



                List<SlateEnvironmentParticleData> cinematicParticle = new List<SlateEnvironmentParticleData>();
                List<SlateActorGroupData> animatedObject = new List<SlateActorGroupData>();
                if (isTrackSubCutscene (directorActionTrack)) {
                    // This expects the first clip on the track to be the SubCutscene, even though
                    // the check above accepts a SubCutscene anywhere on the track.
                    subCutscene = (directorActionTrack.clips[0] as SubCutscene).subCutscene;
                    bool isGlobalParticleCutscene = false;
                    bool isAudioTrackCutscene = false;
                    // These names are matched exactly. Any other sub cutscene is treated as a
                    // decoration group whose name holds an underscore before the group key.
                    if (subCutscene.gameObject.name == "AudioTrack") {
                        SerializeAudioTrack(audiodata, ref audioCutscene, directorActionTrack, subCutscene, ref isAudioTrackCutscene);
                        // We do not need to deal with the objects, therefore we skip the remaining process
                        continue;
                    } else if (subCutscene.gameObject.name == "Global particle") {
                        // Its a global particle track
                        SeriaizeGlobalParticleTrack(globalParticleList, ref globalParticleData, directorActionTrack, subCutscene, ref isGlobalParticleCutscene);

                        // We do not need to deal with the objects, therefore we skip the remaining process
                        continue;
                    }

                    Debug.Log(subCutscene.gameObject.name);
                    // extract groupkey - the part of the name after the first underscore
                    groupKey = subCutscene.gameObject.name.Split(new char[] { '_' }, 2)[1];
                    List<ActorGroup> objectTracks = subCutscene.groups.Where (cutsceneGroup => cutsceneGroup is ActorGroup).Cast<ActorGroup> ().ToList();
                    // Scan through each actor in an sub cutscene
                    foreach (ActorGroup actorGroup in objectTracks) {
                        // Generate actor ID
                        string DecorationID = string.Empty;
                        AnimationDataCollection animationData = null;
                        // Guard clause
                        if (actorGroup.actor == null) {
                            Debug.LogError("Not Gameobject assigned", actorGroup.gameObject);
                            break;
                        }
                        DecorationObject decoration = actorGroup.actor.GetComponent<DecorationObject> ();
                        if (decoration != null) {
                            // Used to determine the start time of the decoration change animation
                            float groupStartTime = 0;
                            // Obtain the decorationID which will be used to identify the corresponding instance of gameObject in the scene
                            DecorationID = decoration.ID;
                            // Only the first ActorPropertiesTrack of the actor supplies animation
                            // data. If there is none, the data stays null.
                            ActorPropertiesTrack decorationAnimationTrack = actorGroup.tracks.Where<CutsceneTrack> (x => x is ActorPropertiesTrack).FirstOrDefault () as ActorPropertiesTrack;
                            if (decorationAnimationTrack != null) {
                                // Do an array copy of animation data of the original animation collection so that there is no passing of reference and maintaining the persistence of animation
                                animationData = DeepCopy (decorationAnimationTrack.animationData);
                            }
                            // Get all clips in all action tracks of an actor group. Play particle, start change and etc
                            foreach (CutsceneTrack track in actorGroup.tracks.Where (x => x is ActorActionTrack)) {
                                // Scan through each track
                                foreach (ActionClip clip in track.clips) {
                                    // Capture extra particle played in each subscene and create the data to speed block the subscene
                                    if (clip is PlayDefaultParticle) {
                                        PlayDefaultParticle particleAction = (clip as PlayDefaultParticle);
                                        SlateEnvironmentParticleData particle = new SlateEnvironmentParticleData (decoration.ID, particleAction.ParticleId, particleAction.Position, clip.startTime);
                                        // Save the particle particle into a custom cinematic data class with specified position of emission
                                        // This position does not indicate position in accordance to the world. Instead it is relative to the selected actor
                                        cinematicParticle.Add (particle);
                                    }
                                    // Capture start time of decoration
                                    if (clip is ChangeDecorationSignal) {
                                        // If several change signals exist, the last one visited
                                        // wins. If there are none, the start time stays 0.
                                        groupStartTime = clip.startTime;
                                    }
                                }
                            }
                            // Create an custom data to contain basic information of the cutscene situated at the specified orgin
                            animatedObject.Add (new SlateActorGroupData (DecorationID, animationData, 0, groupStartTime));
                        }
                    }
                    // The start time is the SubCutscene clip's position on the director track, so
                    // edited sub cutscenes keep their offsets.
                    subcutsceneList.Add (new SlateSubCutsceneData (directorActionTrack.clips[0].startTime, animatedObject.ToArray (), cinematicParticle.ToArray (), groupKey, subCutscene.length));
                }
            }
            // playTimeMin and length are taken from the edited cutscene, not recomputed from the
            // sub cutscenes.
            SlateDirectorCutscene cutscene = new SlateDirectorCutscene(subcutsceneList.ToArray (), globalParticleData, audioCutscene, modifiedCutscene.playTimeMin, modifiedCutscene.length);
            return cutscene;
        }

        private static void SeriaizeGlobalParticleTrack(List<SlateGlobalParticleData> globalParticleList, ref SlateGlobalParticleSubCutscene globalParticleData, CutsceneTrack directorActionTrack, Cutscene subCutscene, ref bool isGlobalParticleCutscene) {
            // Do not break out of loop. Since, they might be another track behind it.
            foreach (CutsceneTrack track in subCutscene.directorGroup.tracks.Where (track => track is DirectorActionTrack)) {
                foreach (ActionClip clip in track.clips) {
                    if (clip is PlayCustomParticle) {
                        PlayCustomParticle particleAction = (clip as PlayCustomParticle);
                        SlateGlobalParticleData particle = new SlateGlobalParticleData (particleAction.ParticleId, particleAction.Position, clip.startTime);
                        // Save the particle particle into a custom cinematic data class with specified position of emission
                        globalParticleList.Add (particle);
                        // The flag is set only when at least one PlayCustomParticle is found, and
                        // it stays true once set.
                        isGlobalParticleCutscene = true;
                    }
                }
            }
            // The list is shared across calls, so a second global particle track adds to it, and
            // the window is then rebuilt from that track.
            if (isGlobalParticleCutscene) {
                // Scan through the entire particle track
                // Get the timing of the start point of the directoractiontrack the particle track is in
                // Get the length of the cutscene
                float startTime = directorActionTrack.clips[0].startTime;
                // The end is the sub cutscene length, not the start plus the length.
                float endTime = subCutscene.length;
                globalParticleData = new SlateGlobalParticleSubCutscene (startTime, endTime, globalParticleList.ToArray ());
            } else {
                // With no custom particle the window is 0 to 0 and the particle array is null.
                globalParticleData = new SlateGlobalParticleSubCutscene (0, 0, null);
            }
        }

        /// <summary>
        /// If no PlayEnvironmentAudio clip is found, audioCutscene keeps the value it had on entry.
        /// </summary>
        private static void SerializeAudioTrack(List<SlateAudioData> audiodata, ref SlateAudioSubCutscene audioCutscene, CutsceneTrack directorActionTrack, Cutscene subCutscene, ref bool isAudioTrackCutscene) {
            // Do not break out of loop. Since, they might be another track behind it.
            foreach (CutsceneTrack track in subCutscene.directorGroup.tracks.Where (track => track is DirectorActionTrack)) {
                foreach (ActionClip clip in track.clips) {
                    if (clip is PlayEnvironmentAudio) {
                        PlayEnvironmentAudio audioAction = (clip as PlayEnvironmentAudio);
                        SlateAudioData audio = new SlateAudioData (audioAction.audio.audioId, clip.startTime);
                        // Save the audio into a custom cinematic data class with its start time
                        audiodata.Add (audio);
                        isAudioTrackCutscene = true;
                    }
                }
            }
            // Scan through the entire audio track
            // Get the timing of the start point of the directoractiontrack the audio track is in
            // Get the length of the cutscene
            if (isAudioTrackCutscene) {
                float startTime = directorActionTrack.clips[0].startTime;
                float endTime = subCutscene.length;
                audioCutscene = new SlateAudioSubCutscene (audiodata.ToArray (), startTime, endTime);
            }
        }
        #endregion
        private static SlateSubCutsceneData GenerateSubCutscene(string questID, QuestGroupDefaultCutscenePair QuestCutscenePair, List<GameObject> animatedGameObject) {
            List<SlateActorGroupData> animatedObject = new List<SlateActorGroupData>();
            List<SlateEnvironmentParticleData> cinematicParticle = new List<SlateEnvironmentParticleData>();
            // Sanitize the gameobject list
            animatedGameObject = animatedGameObject.Select (x => x.GetComponent<DecorationObject> ()).Where (x => x.QuestStates.FirstOrDefault (y => y.QuestId == questID && y.Group == QuestCutscenePair.GroupKey) != null).Select (x => x.gameObject).ToList ();
            // Sort the object according to sorting direction
            animatedGameObject = SortGameObject (animatedGameObject, QuestCutscenePair.SortingDirection, QuestCutscenePair.FocusPoint);

            // Delay variable to add on to overall timing of the decoration object change animation and other animation
            float delay = 0;
            // used to gather the maximum key frame to determine
            float length = 0;
            foreach (GameObject go in animatedGameObject) {
                // Used to determine when the corresponding package support particles ends
                // We determine the endtime of package support animation by finding the lowest keyframe
                // Lowest keyframe is represented by mindKeyFrame
                float minKeyFrame = Mathf.Infinity;
                string DecorationID = go.GetComponent<DecorationObject> ().ID;
                AnimationDataCollection animManager = ExtractAnimationData (QuestCutscenePair.DefaultCutscene) as AnimationDataCollection;
                if (animManager != null) {
                    // obtain and parse animation data
                    AnimationDataCollection newAnimData = new AnimationDataCollection ();
                    newAnimData.animatedParameters = new List<AnimatedParameter> ();
                    foreach (AnimatedParameter anim in animManager.animatedParameters) {

                        // Copies the parameter with every keyframe shifted by delay, so each
                        // decoration plays the same default animation later than the one before
                        // it.
                        InsertNewAnimatedParamToCollection(delay, newAnimData, anim);

                        // Both values are taken over all parameters added so far, so after the
                        // loop they hold the earliest and latest shifted keys of this decoration.
                        var minKeyFrameTemp = GetMinKeyFrameFromCurves (newAnimData.GetCurves());
                        var maxKeyFrameTemp = GetMaxKeyframeFromCurves (newAnimData.GetCurves ());

                        minKeyFrame = minKeyFrameTemp < minKeyFrame ? minKeyFrameTemp : minKeyFrame;
                        length = maxKeyFrameTemp > length ? maxKeyFrameTemp : length;
                    }
                    // The change start is the earliest shifted keyframe plus the pair's change
                    // time. For example, with delay 0.6, a first key at 0.2 and a change time of
                    // 1, the start is 0.6 + 0.2 + 1 = 1.8.
                    animatedObject.Add (new SlateActorGroupData (DecorationID, newAnimData, delay, minKeyFrame + QuestCutscenePair.DecorationObjectChangeTime));
                } else {
                    // Without animation data the particles are timed from the delay itself, and
                    // the change start stays 0.
                    minKeyFrame = delay;
                    animatedObject.Add (new SlateActorGroupData (DecorationID, null, delay, 0));
                }
                // Add particles to each cutscene
                for (int j = 0; j < QuestCutscenePair.CinematicParticleOffsetList.Count; j++) {
                    CinematicParticleOffset cinematicParticleOffset = QuestCutscenePair.CinematicParticleOffsetList[j];
                    // Unlike the edited-cutscene path, this position is in world space: the offset
                    // plus the decoration's transform position. The time is relative to the
                    // decoration's earliest key.
                    SlateEnvironmentParticleData particle = new SlateEnvironmentParticleData (DecorationID, cinematicParticleOffset.ParticleId, cinematicParticleOffset.PositionOffset + go.transform.position, minKeyFrame + cinematicParticleOffset.TimeOffset);
                    cinematicParticle.Add (particle);
                    // Length grows to the last particle start only. The particle's own duration is
                    // not counted.
                    length = (minKeyFrame + cinematicParticleOffset.TimeOffset) > length ? (minKeyFrame + cinematicParticleOffset.TimeOffset) : length;
                }
                // The delay is added after each object, so the sorted order becomes the play
                // order. For example, DelayPerIndex 0.3 gives delays of 0, 0.3 and 0.6 for the
                // first three objects.
                delay += QuestCutscenePair.DelayPerIndex;
            }
            Debug.Log ("Length = " + length);
            Debug.Log (QuestCutscenePair.GroupKey);
            return new SlateSubCutsceneData (0, animatedObject.ToArray (), cinematicParticle.ToArray (), QuestCutscenePair.GroupKey, length);
        }

        /// <summary>
        /// Entries whose group name equals the pair's group key are replaced with a freshly
        /// generated sub cutscene. All other entries stay as they are.
        /// </summary>
        public static void RegenerateSubCutscene(string questID, int prevSelectedQuestIndex, SerializedCinematicData serializedCinematic, int i, QuestGroupDefaultCutscenePair pair, List<GameObject> animatedGameObject) {

            SlateSubCutsceneData[] cutscene = serializedCinematic.Cinematic.SubCutscenesData;
            // Remove cutscene related to the previously selected cutscene
            // Re-assign the positions
            for (var j = 0; j < cutscene.Length; j++) {
                if (cutscene[j].GroupName == pair.GroupKey) {
                    // Rewrite the cutscene data
                    cutscene[j] = GenerateSubCutscene(questID, pair, animatedGameObject);
                }
            }
        }

        /// <summary>
        /// Overwrites the stored global particles with the quest's current list, using the same 0
        /// to 5 window as SerializeCutscene.
        /// </summary>
        public static void RegenerateGlobalParticle (SerializedCinematicData data, CinematicQuestData questData) {
            var particles = new List<SlateGlobalParticleData> ();
            foreach (var particle in questData.GlobalParticle) {
                particles.Add (new SlateGlobalParticleData (particle.ParticleId, particle.PositionOffset, particle.TimeOffset));
            }
            SlateGlobalParticleSubCutscene globalParticleData = new SlateGlobalParticleSubCutscene (0, 5, particles.ToArray ());
            data.Cinematic.GlobalParticle = globalParticleData;
        }
        #endregion
        #region HELPER FUNCTIONS

        /// <summary>
        /// Reads only the first ActorGroup and its first ActorPropertiesTrack. It returns the
        /// stored reference, so callers copy it before changing anything.
        /// </summary>
        private static AnimationDataCollection ExtractAnimationData(Cutscene cutscene) {
            List<ActorGroup> objectTracks = cutscene.groups.Where (cutsceneGroup => cutsceneGroup is ActorGroup).Cast<ActorGroup> ().ToList ();
            AnimationDataCollection animManager = null;
            var animTrack = objectTracks.FirstOrDefault ().tracks.FirstOrDefault (track => track is ActorPropertiesTrack) as ActorPropertiesTrack;
            if (animTrack != null) {
                //Directly store the reference to animation manager to the serialized cinematic as object
                animManager = animTrack.animationData;
            }

            return animManager;
        }

        private static void InsertNewAnimatedParamToCollection (float delay, AnimationDataCollection newAnim, AnimatedParameter anim) {
            // The copy goes through JsonUtility, so only fields Unity can serialize survive. The
            // curves are replaced straight after.
            AnimatedParameter newParam = DeepCopy<AnimatedParameter>(anim);
            newAnim.animatedParameters.Add (newParam);
            List<AnimationCurve> newCurves = new List<AnimationCurve> ();
            foreach (AnimationCurve curve in anim.curves) {
                var newCurve = new AnimationCurve (GetNewKeyFrames (curve, delay).ToArray ());
                newCurves.Add (newCurve);
            }
            newParam.curves = newCurves.ToArray ();

        }

        private static List<Keyframe> GetNewKeyFrames (AnimationCurve curve, float startTime) {
            List<Keyframe> newKeyframe = new List<Keyframe> ();
            for (int i = 0; i < curve.keys.Length; i++) {
                var keyframe = curve.keys[i];
                // Only time, value and the in and out tangents are carried over to the shifted
                // key.
                newKeyframe.Add (new Keyframe (keyframe.time + startTime, keyframe.value, keyframe.inTangent, keyframe.outTangent));
            }
            return newKeyframe;
        }

        private static bool isTrackSubCutscene(CutsceneTrack actionTrack) {
            foreach (ActionClip clip in actionTrack.clips) {
                if (clip is SubCutscene) {
                    return true;
                }
            }
            return false;
        }
        private static float GetMaxKeyframeFromCurves(AnimationCurve[] curves) {
            // Starting at 0 means an empty set of curves gives 0, and negative times never lower
            // the result.
            float maxKeyFrame = 0;

            foreach (AnimationCurve curve in curves) {
                foreach (Keyframe frame in curve.keys) {
                    maxKeyFrame = frame.time > maxKeyFrame ? frame.time : maxKeyFrame;
                }
            }
            return maxKeyFrame;
        }

        private static float GetMinKeyFrameFromCurves(AnimationCurve[] curves) {
            // An empty set of curves gives Infinity, which would then spread into the change and
            // particle times.
            float minKeyFrame = Mathf.Infinity;
            foreach (AnimationCurve curve in curves) {
                foreach (Keyframe frame in curve.keys) {
                    minKeyFrame = frame.time < minKeyFrame ? frame.time : minKeyFrame;
                }
            }
            return minKeyFrame;
        }

        /// <summary>
        /// The circular cases measure distance on the Unity transform's x and z. All other cases
        /// use IsoTransform positions. None and unknown values keep the input order.
        /// </summary>
        private static List<GameObject> SortGameObject(List<GameObject> objectsToSort, SortDirection direction, Transform focusPoint) {
            var center = Vector2.zero;
            switch (direction) {
                case SortDirection.None:
                default:
                return objectsToSort;
                case SortDirection.CircularOut:
                if (focusPoint == null) {
                    Debug.LogError ("Focus point of circular animation not defined.");
                    return objectsToSort;
                }
                center = new Vector2 (focusPoint.position.x, focusPoint.position.z);
                Debug.Log ("Sort target = " + focusPoint.name);
                // Use iso distance because the object only have size to reference in the x and y direction
                return SortByDistance (center, objectsToSort);
                case SortDirection.CircularIn:
                //JANKY CODE - See case SortDirection.CircularOut
                if (focusPoint == null) {
                    Debug.LogError ("Focus point of circular animation not defined.");
                    return objectsToSort;
                }
                center = new Vector2 (focusPoint.position.x, focusPoint.position.z);
                Debug.Log ("Sort target = " + focusPoint.name);
                // Farthest first, so objects move in toward the focus point.
                return SortByDistanceDescending (center, objectsToSort);
                case SortDirection.NorthToSouth:
                var maxX1 = objectsToSort.Max (x => x.GetComponent<IsoTransform> ().Position.x);
                var maxZ1 = objectsToSort.Max (x => x.GetComponent<IsoTransform>().Position.z);
                // The corner with the largest x and z is the reference point. Because OrderBy is
                // stable, the earlier sort by x breaks ties between equal distances.
                return SortByIsoDistance (new Vector2 (maxX1, maxZ1), objectsToSort.OrderBy (OrderByX()).ToList ());
                case SortDirection.SouthToNorth:
                var maxX2 = objectsToSort.Max (x => x.GetComponent<IsoTransform>().Position.x);
                var maxZ2 = objectsToSort.Max (x => x.GetComponent<IsoTransform>().Position.z);
                return SortByIsoDistanceDescending (new Vector2 (maxX2, maxZ2), objectsToSort.OrderBy (OrderByX ()).ToList ());
                case SortDirection.EastToWest:
                // The object with the smallest x is the reference, and the others are sorted by
                // their distance from it.
                var ItemEast = objectsToSort.Aggregate((x1, x2) => x1.GetComponent<IsoTransform>().Position.x < x2.GetComponent<IsoTransform>().Position.x ? x1 : x2);
                var eastX = ItemEast.GetComponent<IsoTransform>().Position.x;
                var eastZ = ItemEast.GetComponent<IsoTransform>().Position.z;
                return SortByIsoDistance(new Vector2(eastX, eastZ), objectsToSort.OrderBy(OrderByX()).ToList());
                case SortDirection.WestToEast:
                // The object with the largest x is the reference, sorted nearest first, just like
                // the case above.
                var ItemWest = objectsToSort.Aggregate((x1, x2) => x1.GetComponent<IsoTransform>().Position.x > x2.GetComponent<IsoTransform>().Position.x ? x1 : x2);
                var westX = ItemWest.GetComponent<IsoTransform>().Position.x;
                var westZ = ItemWest.GetComponent<IsoTransform>().Position.z;
                return SortByIsoDistance(new Vector2(westX, westZ), objectsToSort.OrderBy(OrderByX()).ToList());
                case SortDirection.NorthEastToSouthWest:
                // A second OrderBy sorts the whole list again. The earlier ordering survives only
                // as a tie-break, so here x descending decides and z only breaks ties.
                return objectsToSort.OrderBy (OrderByZ()).OrderByDescending (OrderByX()).ToList ();
                case SortDirection.NorthWestToSouthEast:
                // Orderby z is Orderbyy in this case.
                return objectsToSort.OrderByDescending (OrderByZ()).ToList ();
                case SortDirection.SouthEastToNorthWest:
                // Z decides the order, and x only breaks ties between equal z values.
                return objectsToSort.OrderBy (OrderByX()).OrderBy (OrderByZ()).ToList ();
                case SortDirection.SouthWestToNorthEast:
                // X decides the order, and descending z only breaks ties.
                return objectsToSort.OrderByDescending (OrderByZ()).OrderBy (OrderByX()).ToList ();
                case SortDirection.Random:
                // A new time-seeded Random is made on every call, so the order changes each time
                // the cutscene is generated.
                var rand = new System.Random ();
                return objectsToSort.OrderBy (x => rand.Next ()).ToList ();
            }
        }

        private static List<GameObject> SortByIsoDistance(Vector2 center, List<GameObject> goList) {
            return goList.OrderBy (x => {
                var isoTransform = x.GetComponent<IsoTransform>();
                var vec = new Vector2 (isoTransform.Position.x, isoTransform.Position.z);
                return (vec - center).sqrMagnitude;
            }).ToList ();
        }
        private static List<GameObject> SortByIsoDistanceDescending(Vector2 center, List<GameObject> goList) {
            return goList.OrderByDescending(x => {
                var isoTransform = x.GetComponent<IsoTransform>();
                var vec = new Vector2(isoTransform.Position.x, isoTransform.Position.z);
                return (vec - center).sqrMagnitude;
            }).ToList();
        }
        private static List<GameObject> SortByDistance(Vector2 center, List<GameObject> goList) {
            return goList.OrderBy (x => {
                var transform = x.GetComponent<Transform>();
                var vec = new Vector2 (transform.position.x, transform.position.z);
                return (vec - center).sqrMagnitude;
            }).ToList ();
        }
        private static List<GameObject> SortByDistanceDescending(Vector2 center, List<GameObject> goList) {
            return goList.OrderByDescending(x => {
                var transform = x.GetComponent<Transform>();
                var vec = new Vector2(transform.position.x, transform.position.z);
                return (vec - center).sqrMagnitude;
            }).ToList();
        }

        private static Func<GameObject, float> OrderByZ() {
            return x => x.GetComponent<IsoTransform>().Position.z;
        }

        private static Func<GameObject, float> OrderByX() {
            return x => x.GetComponent<IsoTransform>().Position.x;
        }

        /// <summary>
        /// This is a JSON round trip through JsonUtility. T must be a type Unity can serialize, and
        /// any field it can't serialize comes back at its default.
        /// </summary>
        public static T DeepCopy<T>(T other) {
            string jsonData = JsonUtility.ToJson(other, true);
            return JsonUtility.FromJson<T>(jsonData);
        }

        #endregion
    }
}
