using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes.Environment
{
    /// <summary>
    /// Builds the garden's areas from the area model, in order, with their add-ons. Areas up to the
    /// player's area progress are revealed; the rest stay darkened until unlocked.
    /// </summary>
    public class AreasManager
    {
        [Inject] private DiContainer container;
        [Inject] private PlayerStateData playerStateData;

        private readonly DataSettings dataSettings;
        private readonly SceneSettings sceneSettings;

        public List<Area> Areas { get; private set; }

        public AreasManager(DataSettings dataSettings, SceneSettings sceneSettings)
        {
            this.dataSettings = dataSettings;
            this.sceneSettings = sceneSettings;
            Areas = new List<Area>();
        }

        /// <summary>
        /// Instantiated through the container, so the decorations in the areas get injected.
        /// </summary>
        public void Initialize()
        {
            var areaDatas = dataSettings.AreaModel.AreaDatas;
            for (int i = 0; i < areaDatas.Count; i++)
            {
                var area = container.InstantiatePrefabForComponent<Area>(areaDatas[i].Area, sceneSettings.AreasContainer);
                for (int j = 0; j < areaDatas[i].Addons.Count; j++)
                {
                    container.InstantiatePrefab(areaDatas[i].Addons[j], area.transform);
                }

                area.SetRevealed(i <= (int)playerStateData.currentAreaProgress.Value);
                Areas.Add(area);
            }
        }

        public List<DecorationObject> GetDecorationObjects()
        {
            return Areas.SelectMany(a => a.GetComponentsInChildren<DecorationObject>(true)).ToList();
        }

        /// <summary>
        /// The area at the player's progress; the last area once progress goes past it.
        /// </summary>
        public Area GetLastUnlockedArea()
        {
            int index = Mathf.Clamp((int)playerStateData.currentAreaProgress.Value, 0, Areas.Count - 1);
            return Areas[index];
        }

        [Serializable]
        public class DataSettings
        {
            [SerializeField] private AreaModel areaModel;

            public AreaModel AreaModel { get { return areaModel; } }
        }

        [Serializable]
        public class SceneSettings
        {
            [SerializeField] private Transform areasContainer;

            public Transform AreasContainer { get { return areasContainer; } }
        }
    }
}
