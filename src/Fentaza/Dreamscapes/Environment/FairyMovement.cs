/*
 * When this object starts, points its FollowTarget2D at the transform injected as FairyTarget.
 * AssignTarget(Transform) can retarget it to any other transform.
 */
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes.Environment
{
    public class FairyMovement : MonoBehaviour
    {
        private FollowTarget2D followTarget;

        [Inject(Id = "FairyTarget")]
        private Transform fairyTarget;

        public void AssignTarget()
        {
            AssignTarget(fairyTarget);
        }

        public void AssignTarget(Transform trans)
        {
            followTarget.Target = trans;
        }

        private void Awake()
        {
            // Set in Awake so that the AssignTarget call in Start finds it.
            followTarget = GetComponent<FollowTarget2D>();
        }

        void Start()
        {
            AssignTarget();
        }
    }
}
