using System;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Fentaza.Dreamscapes.Environment
{
    /// <summary>
    /// Reports the isometric tile under a tap on pathable ground. A tap over UI is ignored, and a
    /// disabled controller reports nothing.
    /// </summary>
    public class TapPlayerController : MonoBehaviour
    {
        public event Action<IsoTransform> OnIsoTransformClicked;

        void Update()
        {
            if (!Input.GetMouseButtonUp(0) || EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }

            var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Pathable")))
            {
                var isoTransform = hit.collider.GetComponentInParent<IsoTransform>();
                if (isoTransform != null && OnIsoTransformClicked != null)
                {
                    OnIsoTransformClicked(isoTransform);
                }
            }
        }
    }
}
