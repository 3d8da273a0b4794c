/*
 * Three cinematic updatables driven by the player's global clock, each first shifting times by its
 * group start so its own times are group-relative. DecorationSignalUpdatable triggers a decoration
 * change once local time reaches its play time. ParticleUpdatable plays a particle once, only if
 * its play time falls within the interval the last frame covered. GameObjectUpdatable inserts a
 * pivot transform between the target and its sprite container and evaluates an animation
 * collection against the target each frame. It undoes the pivot on Finish.
 */
namespace Fentaza.Dreamscapes.Environment.Cinematic
{
    using Slate;
    using Fentaza.Dreamscape.Environment.Particle;
    using UnityEngine;

    internal class DecorationSignalUpdatable : IUpdatable
    {
        private string id;
        private float playTime;
        private float groupStartTime;
        private bool isPlayed;

        public DecorationSignalUpdatable(string id, float playTime, float groupStartTime)
        {
            this.id = id;
            this.playTime = playTime;
            this.groupStartTime = groupStartTime;
            this.isPlayed = false;
        }

        public void Finish()
        { }

        public void Update(float currentTime, float previousTime)
        {
            if (!this.isPlayed)
            {
                // Global times become group-relative: with group start 3 and playTime 1, the
                // change fires once global time reaches 4.
                currentTime -= groupStartTime;
                previousTime -= groupStartTime;

                // Only a lower bound is checked, so a playTime already passed still fires on the
                // next update; isPlayed limits it to a single call.
                if (playTime <= currentTime)
                {
                    CinematicDecorationChange.ChangeDecoration(id);
                    this.isPlayed = true;
                }
            }
        }
    }

    internal class GameObjectUpdatable : IUpdatable
    {
        private AnimationDataCollection animation;
        private float groupStartTime;
        private float startTime;
        private Transform parent;
        private Transform pivot;
        private bool pivotadded;
        private Vector3 initialScale;
        private Quaternion initialRotation;
        private Transform sprite;

        /// <summary>
        /// The pivot is inserted before the animation is bound to the target and SetSnapshot is
        /// called, so both see the new hierarchy.
        /// </summary>
        public GameObjectUpdatable(AnimationDataCollection animation, GameObject targetGameObject, float startTime, float groupStartTime)
        {
            this.animation = animation;
            this.AddPivot(targetGameObject);

            animation.SetAnimatedParameterTargetObject(targetGameObject);
            animation.SetSnapshot();

            this.groupStartTime = groupStartTime;
        }

        /// <summary>
        /// Places a new "Pivot" transform between the target and its "SpriteContainer" child, first
        /// creating that container with a SpriteRenderer if the target has none.
        /// </summary>
        private void AddPivot(GameObject gameObject)
        {
            if (!this.pivotadded)
            {
                parent = gameObject.transform;
                pivot = new GameObject("Pivot").transform;

                sprite = parent.Find("SpriteContainer");
                if (sprite == null)
                {
                    sprite = new GameObject("SpriteContainer").transform;
                    sprite.SetParent(parent);
                    sprite.gameObject.AddComponent<SpriteRenderer>();
                    // This sets world position, so a newly created container starts at the world
                    // origin, whatever offset that gives from the target.
                    sprite.position = Vector3.zero;
                }

                // The local offset is captured before reparenting and reassigned after it, so the
                // sprite keeps its offset from the target while the pivot sits at the target's
                // origin.
                Vector3 localPos = sprite.transform.localPosition;

                pivot.SetParent(parent);
                pivot.transform.localPosition = Vector3.zero;

                // SetParent keeps the world position by default, which is why localPosition is set
                // again on the next line.
                sprite.transform.SetParent(pivot);                
                sprite.localPosition = localPos;
            }
        }

        /// <summary>
        /// Resets the pivot's local transform, moves its first child (the sprite container) back
        /// under the target and destroys the pivot.
        /// </summary>
        public void Finish()
        {
            this.pivot.localPosition = Vector3.zero;
            this.pivot.localScale = Vector3.one;
            this.pivot.localRotation = Quaternion.identity;

            // Revert Pivot
            this.pivot.GetChild(0).SetParent(parent);            
            // Unity defers Destroy to the end of the frame, and the child has already been moved
            // out, so only the pivot object is removed.
            GameObject.Destroy(this.pivot.gameObject);
        }

        public void Update(float currentTime, float previousTime)
        {
            currentTime -= groupStartTime;
            previousTime -= groupStartTime;

            // The animation is evaluated in group-relative time, like the other updatables.
            animation.Evaluate(currentTime, previousTime);
        }
    }

    public class ParticleUpdatable : IUpdatable
    {
        private float playTime;
        private string id;
        private Vector3 position;
        private float groupStartTime;
        private bool isPlayed;

        public ParticleUpdatable(float playTime, string id, Vector3 position, float groupStartTime)
        {
            this.playTime = playTime;
            this.id = id;
            this.position = position;
            this.groupStartTime = groupStartTime;
            this.isPlayed = false;
        }

        public void Finish()
        {}   
        
        public void Update(float currentTime, float previousTime)
        {
            if (!this.isPlayed)
            {
                currentTime -= groupStartTime;
                previousTime -= groupStartTime;

                // Fires only when playTime lies within [previousTime, currentTime]: with group
                // start 2 and playTime 0.5, global frames at 2.4 then 2.6 become 0.4 and 0.6, so
                // it fires on the second.
                if (playTime <= currentTime && playTime >= previousTime)
                {
                    ParticleEvent.PlayDefaultParticle(id, position);
                    this.isPlayed = true;
                }
            }
        }
    }

}
