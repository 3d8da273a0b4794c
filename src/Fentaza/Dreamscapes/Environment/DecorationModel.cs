/*
 * Holds the authoring data for one decoration variant as a Unity asset: catalog fields, a prefab
 * whose child SpriteRenderer supplies the sprite to show, an optional pooled one-shot particle
 * prefab, and optional looping particles with their own local offset. DecorationObject reads these
 * fields when a variant is selected: it copies the sprite and pose, looks up collider points by
 * FileName, and spawns the particles.
 */
using System;
using AdvancedInspector;
using CodeBureau;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Fentaza.Dreamscapes.Environment
{
    [CreateAssetMenu(fileName="DecorationData", menuName="Dreamscapes/Environment/Data/Decoration Data")]
    public class DecorationModel : ScriptableObject
    {
        /// <summary>
        /// A Category of exactly "EMPTY" is what DecorationObject checks to clear its sprite and
        /// collapse its collider.
        /// </summary>
        public string Category;
        public string SubCategory;
        public string Part;
        public int Variation;
        public string FileName;
        
        [Descriptor(Name = "Direction")]
        public Direction ObjectDirection;

        public GameObject DecorationObject;
        
        /// <summary>
        /// Values saved under the old field name still load into this field.
        /// </summary>
        [UnityEngine.Serialization.FormerlySerializedAs("ParticleObject")]
        public DynamicPoolObject OneShotParticles;
        
        [Group("Looping Particles"), SerializeField]
        private bool hasLoopingParticles;
        
        [Inspect("HasLoopingParticles"), Group("Looping Particles"), SerializeField]
        private GameObject loopingParticles;
        
        [Inspect("HasLoopingParticles"), Group("Looping Particles"), SerializeField]
        private Vector3 loopingParticlesLocalPosition;

        /// <summary>
        /// Not serialized, so the cached icon starts empty after every load and is filled on first
        /// read.
        /// </summary>
        private Sprite previewIcon;
        
        [PreviewSprite, Inspect(1)]
        public Sprite PreviewIcon
        {
            get
            {
                // The icon is taken lazily from the first SpriteRenderer found in the prefab. If
                // there is no prefab or no renderer it stays null, and the lookup runs again on
                // the next read.
                if (previewIcon == null && DecorationObject != null)
                {
                    var spriteRenderer = DecorationObject.GetComponentInChildren<SpriteRenderer>();
                    if (spriteRenderer != null)
                    {
                        previewIcon = spriteRenderer.sprite;
                    }
                }

                return previewIcon;
            }
        }
        
        public GameObject LoopingParticles { get { return loopingParticles; } }
        public Vector3 LoopingParticlesLocalPosition { get { return loopingParticlesLocalPosition; } }
        
        public bool HasLoopingParticles()
        {
            return hasLoopingParticles;
        }
        
        /// <summary>
        /// Each direction is paired with a short code string through its StringValue attribute.
        /// </summary>
        public enum Direction
        {
            [StringValue("EMPTY")] Empty,
            [StringValue("NoDir")] None,
            [StringValue("N")] North,
            [StringValue("W")] West,
            [StringValue("S")] South,
            [StringValue("E")] East,
            [StringValue("NW")] NorthWest,
            [StringValue("NE")] NorthEast,
            [StringValue("SW")] SouthWest,
            [StringValue("SE")] SouthEast
        }
    }
}
