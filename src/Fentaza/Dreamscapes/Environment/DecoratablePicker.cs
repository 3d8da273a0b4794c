/*
 * Inspector helpers and an empty long-tap hook for a decoratable scene object. One button puts the
 * object on the "Interactable" layer and the other gives it a trigger PolygonCollider2D. Each
 * Inspect attribute names the private predicate that governs that button.
 */
using Vellaro.Extension;
using UnityEngine;
using AdvancedInspector;
using HedgehogTeam.EasyTouch;

namespace Fentaza.Dreamscapes.Environment
{
    public class DecoratablePicker : MonoBehaviour, ILongTapStartHandler
    {
        [Inspect("IsNotInteractable")]
        public void SetAsInteractable()
        {
            this.gameObject.layer = LayerMask.NameToLayer("Interactable");
        }

        [Inspect("HasNoCollider")]
        public void AddCollider()
        {
            var collider = this.GetOrAddComponent<PolygonCollider2D>();
            collider.isTrigger = true;
        }

        /// <summary>
        /// Does nothing here. Because it is virtual, subclasses can supply long-tap behaviour.
        /// </summary>
        public virtual void OnLongTapStart(Gesture gesture)
        {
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
