/*
 * Three Slate timeline clips that, on entering, forward their serialized settings to static
 * environment helpers. The two particle clips make the same ParticleEvent.PlayDefaultParticle call
 * with an id and a position. They differ only in base class, director clip or actor clip. The
 * audio clip passes its audio id to EnvironmentSFXPlayer.PlayAudio.
 */
using Slate;
using Slate.ActionClips;
using Fentaza.Dreamscape.Environment.Particle;
using Fentaza.Dreamscapes.Environment.Cinematic;
using UnityEngine;

namespace Slate.ActionClips
{
    [Category("Dreamscapes")]
    [Description("Play custom particle")]
    public class PlayCustomParticle : DirectorActionClip
    {
        public string ParticleId;
        public Vector3 Position;

        protected override void OnEnter()
        {
            // Calls PlayDefaultParticle, the same call the actor clip below makes.
            ParticleEvent.PlayDefaultParticle(ParticleId, Position);
        }
    }
}

namespace Slate.ActionClips
{
    [Category("Dreamscapes")]
    [Description("Play decoration object's assigned particle")]
    public class PlayDefaultParticle : ActorActionClip
    {
        public string ParticleId;
        public Vector3 Position;

        protected override void OnEnter()
        {
            ParticleEvent.PlayDefaultParticle(ParticleId, Position);
        }
    }
}

namespace Slate.ActionClips
{
    [Category("Dreamscapes")]
    [Description("Play a registered audio clip")]
    public class PlayEnvironmentAudio : DirectorActionClip
    {
        /// <summary>
        /// Created at declaration so audio.audioId can be read in OnEnter even for a new clip. The
        /// id defaults to an empty string.
        /// </summary>
        public AudioIdHolder audio = new AudioIdHolder();

        protected override void OnEnter()
        {
            EnvironmentSFXPlayer.PlayAudio(audio.audioId);
        }
    }
}
