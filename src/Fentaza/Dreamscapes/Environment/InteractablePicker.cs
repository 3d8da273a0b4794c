/*
 * Base tap target for interactable scene objects. A simple tap plays the bounce of a
 * DecorationTweener found on the object or its children, and a long tap does nothing unless a
 * subclass overrides it. Inspector buttons put the object on the "Interactable" layer and rebuild
 * a trigger PolygonCollider2D, each shown according to the predicate named in its Inspect
 * attribute.
 */
using UnityEngine;
using System;
using AdvancedInspector;
using Vellaro.Extension;
using Vellaro;
using HedgehogTeam.EasyTouch;

namespace Fentaza.Dreamscapes.Environment
{
    public class InteractablePicker : MonoBehaviour, ISimpleTapHandler, ILongTapStartHandler
    {
        private DecorationTweener decorationTweener;

        public virtual void OnSimpleTap(Gesture gesture)
        {
            AnimateScale();
        }

        public virtual void OnLongTapStart(Gesture gesture)
        {

        }

        [Inspect("IsNotInteractable")]
        public void SetAsInteractable()
        {
            this.gameObject.layer = LayerMask.NameToLayer("Interactable");
        }

        [Inspect("HasNoCollider")]
        public void UpdateCollider()
        {
            // Any existing PolygonCollider2D is removed first, and then a new trigger collider is
            // added in its place.
            var collider = this.GetComponent<PolygonCollider2D>();
            if (collider != null)
            {
                this.gameObject.RemoveComponent<PolygonCollider2D>(false);
            }

            collider = this.gameObject.AddComponent<PolygonCollider2D>();
            collider.isTrigger = true;
        }

        public void AnimateScale()
        {
            // If Awake found no tweener, taps play no animation.
            if (decorationTweener != null)
            {
                decorationTweener.TweenScale();
            }
        }

        /// <summary>
        /// Subclasses that override Awake must call this base version, or decorationTweener stays
        /// null and AnimateScale does nothing.
        /// </summary>
        protected virtual void Awake()
        {
            decorationTweener = GetComponentInChildren<DecorationTweener>();
        }

        bool IsNotInteractable()
        {
            return !this.gameObject.layer.Equals(LayerMask.NameToLayer("Interactable"));
        }

        bool HasNoCollider()
        {
            return !this.gameObject.HasComponent<Collider2D>();
        }
    }
}
