/*
 * Holds the sub-cutscene names of the audio track and the global particle as shared string
 * constants.
 */
using Slate;
using UnityEngine;
using UnityEngine.Events;
using AdvancedInspector;
using Slate.Actions.Cameras;

public class CinematicEditorConfig
{
        public const string AudioSubCutsceneName = "AudioTrack";
        public const string GlobalParticleSubCutsceneName = "Global particle";
}
