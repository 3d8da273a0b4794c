using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes.Environment
{
    /// <summary>
    /// Unlocks areas in order: every area up to the given index is revealed.
    /// </summary>
    public class AreaLockController
    {
        [Inject] private AreasManager areasManager;

        public int LastUnlockedAreaIndex
        {
            get { return areasManager.Areas.FindLastIndex(a => a.IsRevealed); }
        }

        /// <summary>
        /// With isFocusCamera the camera goes to the unlocked area's focus point, in one second
        /// when isAnimated, at once otherwise.
        /// </summary>
        public void UnlockArea(int areaIndex, bool isFocusCamera, bool isAnimated)
        {
            var areas = areasManager.Areas;
            for (int i = 0; i <= areaIndex; i++)
            {
                areas[i].SetRevealed(true);
            }

            if (isFocusCamera)
            {
                var cameraTransform = Camera.main.transform;
                var focusPoint = areas[areaIndex].CameraFocusPoint;
                cameraTransform.DOMove(new Vector3(focusPoint.x, focusPoint.y, cameraTransform.position.z), isAnimated ? 1 : 0).Play();
            }
        }
    }
}
