/*
 * On Start, spawns a buff prefab under a container through the injected container, so the spawned
 * object's injected fields are filled. A subclass can override IsBuffActive to suppress the spawn,
 * and an unassigned prefab or container skips it.
 */
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes {
    public class BuffSlot : MonoBehaviour
    {
        [Inject]
        private DiContainer _container;
        public Transform buffSlotContainer;
        public GameObject buffPrefab;

        public virtual bool IsBuffActive()
        {
            return true;
        }

        void Start() {
            if(IsBuffActive() && buffPrefab != null && buffSlotContainer != null)
                _container.InstantiatePrefab(buffPrefab, buffSlotContainer);
        }
    }
}
