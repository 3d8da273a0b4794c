using System;
using Fentaza.Dreamscape.Environment.Particle;
using UnityEngine;

namespace Fentaza.Dreamscapes.Environment
{
    /// <summary>
    /// Plays the particles of a decoration change: each decoration's own one-shot particles from
    /// the pool, and the particles placed in the scene for the quest.
    /// </summary>
    public class ParticlesController
    {
        readonly DataSettings dataSettings;
        readonly SceneSettings sceneSettings;

        public ParticlesController(DataSettings dataSettings, SceneSettings sceneSettings)
        {
            this.dataSettings = dataSettings;
            this.sceneSettings = sceneSettings;
        }

        public void PlayPresetParticles(DecorationObject[] decorationObjects)
        {
            for (int i = 0; i < decorationObjects.Length; i++)
            {
                decorationObjects[i].PlayParticles(sceneSettings.ParticlesPoolManager);
            }
        }

        /// <summary>
        /// Every position listed for the quest plays its particle there.
        /// </summary>
        public void PlaySceneParticles(string questId)
        {
            var positions = dataSettings.ParticlePositionDatabase.ParticlePosList.FindAll(p => p.QuestId == questId);
            for (int i = 0; i < positions.Count; i++)
            {
                ParticleEvent.PlayDefaultParticle(positions[i].ParticleId, positions[i].Position);
            }
        }

        [Serializable]
        public class DataSettings
        {
            [SerializeField] ParticlePositionDatabase particlePositionDatabase;

            public ParticlePositionDatabase ParticlePositionDatabase { get { return particlePositionDatabase; } }
        }

        [Serializable]
        public class SceneSettings
        {
            [SerializeField] DynamicPoolManager particlesPoolManager;

            public DynamicPoolManager ParticlesPoolManager { get { return particlesPoolManager; } }
        }
    }
}
