// Stand-in for spine-unity's Timeline module (Spine.Unity.Playables): the clip behaviour and the mixers that set animations and flips on the bound skeleton.
using System;
using UnityEngine;
using UnityEngine.Playables;

namespace Spine.Unity.Playables
{
    [Serializable]
    public class SpineAnimationStateBehaviour : PlayableBehaviour
    {
        [SpineAnimation] public string animationName;
        public bool loop;
    }

    /// <summary>When a clip becomes active, plays its animation on track 0 of the bound SkeletonAnimation.</summary>
    public class SpineAnimationStateMixerBehaviour : PlayableBehaviour
    {
        bool[] active;

        public override void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
            var spineComponent = playerData as SkeletonAnimation;
            if (spineComponent == null) return;
            var state = spineComponent.AnimationState;
            int inputCount = playable.GetInputCount();
            if (active == null || active.Length != inputCount) active = new bool[inputCount];
            for (int i = 0; i < inputCount; i++)
            {
                bool on = playable.GetInputWeight(i) > 0;
                var input = playable.GetInput(i);
                if (on && !active[i] && !input.IsNull())
                {
                    var clip = ((ScriptPlayable<SpineAnimationStateBehaviour>)input).GetBehaviour();
                    if (string.IsNullOrEmpty(clip.animationName)) state.ClearTrack(0);
                    else state.SetAnimation(0, clip.animationName, clip.loop);
                }
                active[i] = on;
            }
        }
    }

    /// <summary>The heaviest active flip clip sets the bound handle's skeleton flips; with none active the flips in place at start come back.</summary>
    public class SpineSkeletonFlipMixerBehaviour : PlayableBehaviour
    {
        bool defaultFlipX, defaultFlipY, assigned;
        Skeleton skeleton;

        public override void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
            // The binding is the game's SpinePlayableHandleBase, the clips its SpineSkeletonFlipBehaviour: read by name.
            skeleton = playerData == null ? null : Member(playerData, "Skeleton") as Skeleton;
            if (skeleton == null) return;
            if (!assigned) { defaultFlipX = skeleton.FlipX; defaultFlipY = skeleton.FlipY; assigned = true; }
            float greatest = 0;
            for (int i = 0; i < playable.GetInputCount(); i++)
            {
                float weight = playable.GetInputWeight(i);
                var clip = playable.GetInput(i).node?.behaviour;
                if (clip == null || weight <= greatest) continue;
                skeleton.FlipX = (bool)Member(clip, "flipX");
                skeleton.FlipY = (bool)Member(clip, "flipY");
                greatest = weight;
            }
            if (greatest == 0) { skeleton.FlipX = defaultFlipX; skeleton.FlipY = defaultFlipY; }
        }

        public override void OnGraphStop(Playable playable)
        {
            if (!assigned || skeleton == null) return;
            skeleton.FlipX = defaultFlipX;
            skeleton.FlipY = defaultFlipY;
        }

        static object Member(object target, string name)
        {
            var type = target.GetType();
            var p = type.GetProperty(name);
            if (p != null) return p.GetValue(target);
            var f = type.GetField(name);
            return f == null ? null : f.GetValue(target);
        }
    }
}
