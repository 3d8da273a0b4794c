/*
 * Shows a GameObject list in the inspector; the inspectable AddItem appends four null entries,
 * then raises OnDataChanged to report the change.
 */
using UnityEngine;
using AdvancedInspector;
using System.Collections.Generic;

namespace AdvancedInspector
{
    public class AIExample41_IDataChanged : MonoBehaviour, IDataChanged
    {
        [CollectionAttribute(0)]
        [Inspect]
        private List<GameObject> list = new List<GameObject>();
        public event GenericEventHandler OnDataChanged;
        public void DataChanged()
        {
        }
        #region Methods
        [Inspect]
        private void AddItem()
        {
            for (int i = 0; i < 4; i++)
            {
                list.Add(null);
            }

            // With no subscribers the event is null, and invoking it would throw.
            if (OnDataChanged != null)
            {
                OnDataChanged();
            }
        }
        #endregion
    }
}
