using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fentaza.Dreamscapes.Environment
{
    /// <summary>
    /// A landmark's decoration: per key (quest id) one object per level, of which only the shown
    /// level of the selected key is active. A preview shows a key or level without keeping it.
    /// </summary>
    [RequireComponent(typeof(LandmarkElement))]
    public class LandmarkBehaviour : MonoBehaviour
    {
        [SerializeField] private List<KeyLevels> keys = new List<KeyLevels>();

        private string shownKey;
        private int shownLevel;

        public int Level { get; private set; }

        public void SelectKey(string key, bool isPreview)
        {
            shownKey = key;
            if (!isPreview)
            {
                GetComponent<LandmarkElement>().SelectedKey = key;
            }

            UpdateView();
        }

        /// <summary>
        /// isAnimated plays the landmark's scale bounce when it has a DecorationTweener.
        /// </summary>
        public void SetLevel(int level, bool isPreview, bool isAnimated)
        {
            shownLevel = level;
            if (!isPreview)
            {
                Level = level;
            }

            UpdateView();

            var tweener = GetComponentInChildren<DecorationTweener>();
            if (isAnimated && tweener != null)
            {
                tweener.TweenScale();
            }
        }

        private void UpdateView()
        {
            for (int i = 0; i < keys.Count; i++)
            {
                for (int j = 0; j < keys[i].Levels.Count; j++)
                {
                    keys[i].Levels[j].SetActive(keys[i].Key == shownKey && j == shownLevel);
                }
            }
        }

        [Serializable]
        public class KeyLevels
        {
            public string Key;
            public List<GameObject> Levels = new List<GameObject>();
        }
    }
}
