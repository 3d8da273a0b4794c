/*
 * Delays sprite creation for an area's decorations until the main camera first sees them, using
 * one Unity CullingGroup with a bounding sphere per decoration. The decoration, child transform
 * and sprite lists are index-aligned, so the sphere index in a culling event selects all three. On
 * first visibility the processor creates a SpriteContainer child and restores its transform. It
 * then either lets the decoration build its view from its selected index, or fills the sprite from
 * the surrogate and darkens it when the area is unrevealed. Dispose releases the culling group.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fentaza.Dreamscapes.Environment
{
    public class DecorationCullingEventProcessor
    {
        private CullingGroup localCullingGroup;
        private BoundingSphere[] cullingPoints;
        private List<DecorationObjectRuntime> decorationObjectList;
        private List<UnityTransformSurrogate> childTransform;
        private List<UnitySpriteRendererSurrogate> spriteList;
        private UnityTransformProcessor transformFormatter;
        private SpriteSerializationProcessor spriteFormatter;
        private Area area;
        private Color darkenColor = new Color(.5f, .5f, .5f, 1);

        public DecorationCullingEventProcessor(Area area, List<DecorationObjectRuntime> decorations,
            List<UnityTransformSurrogate> childTransform, List<UnitySpriteRendererSurrogate> spriteDataList,
            SpriteSerializationProcessor spriteFormatter)
        {
            // Sphere positions are captured once here, so a decoration moved later keeps its old
            // culling position.
            cullingPoints = new BoundingSphere[decorations.Count];

            decorationObjectList = decorations;
            this.childTransform = childTransform;
            this.spriteList = spriteDataList;
            this.spriteFormatter = spriteFormatter;
            this.area = area;

            transformFormatter = new UnityTransformProcessor();

            localCullingGroup = new CullingGroup();

            int superCount = decorationObjectList.Count;
            for (var i = 0; i < superCount; i++)
            {
                cullingPoints[i].position = decorationObjectList[i].transform.position;
                // Every decoration uses the same fixed radius of 4 world units.
                cullingPoints[i].radius = 4;
            }

            localCullingGroup.onStateChanged = CullingEvent;
            localCullingGroup.SetBoundingSpheres(cullingPoints);
            localCullingGroup.targetCamera = Camera.main;
            // The count tells the culling group how many array entries to test, here every
            // decoration.
            localCullingGroup.SetBoundingSphereCount(cullingPoints.Length);
        }

        public void Dispose()
        {
            localCullingGroup.Dispose();
            localCullingGroup = null;
        }

        private void CullingEvent(CullingGroupEvent sphere)
        {
            var obj = decorationObjectList[sphere.index];

            // Only a change to visible on an uninitialized decoration builds anything. Leaving
            // view and coming back does nothing once IsSpriteInitialized is true.
            if (sphere.hasBecomeVisible && !decorationObjectList[sphere.index].IsSpriteInitialized)
            {
                GameObject spriteObject = new GameObject("SpriteContainer");
                spriteObject.transform.SetParent(obj.gameObject.transform);
                var spriteRenderer = spriteObject.AddComponent<SpriteRenderer>();

                transformFormatter.ConvertFromSurrogateObject(childTransform[sphere.index], spriteObject.transform);

                // Decorations given an index without a view take only their sort order from the
                // surrogate. OnVisibleByCamera then loads the sprite from the quest decoration
                // model and sets IsSpriteInitialized.
                if (obj.IsSetWithoutView)
                {
                    spriteRenderer.sortingOrder = spriteList[sphere.index].Order;
                    obj.OnVisibleByCamera();
                }
                else
                {
                    spriteFormatter.ConvertFromSurrogateObject(spriteList[sphere.index], spriteRenderer);

                    obj.IsSpriteInitialized = true;
                    
                    var color = Color.white;

                    // Unrevealed areas tint the sprite to half grey. obj.SpriteRenderer finds and
                    // caches the renderer through GetComponentInChildren.
                    if (!area.IsRevealed)
                    {
                        color = darkenColor;
                    }
                        
                    obj.SpriteRenderer.color = color;
                }

            }
        }
    }
}
