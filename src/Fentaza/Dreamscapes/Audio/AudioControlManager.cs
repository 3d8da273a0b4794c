using UnityEngine;

namespace Fentaza.Dreamscapes.Audio
{
    /// <summary>
    /// The scene's sound hub: music (bgmManager), effects (sfxManager) and UI sounds (uiAudioManager). Each scene
    /// that plays sound holds one, so its music starts and ends with the scene; the latest one awake is Instance.
    /// </summary>
    public class AudioControlManager : MonoBehaviour
    {
        public static AudioControlManager Instance { get; private set; }

        public SFXManager sfxManager;
        public BGMManager bgmManager;
        public UIAudioManager uiAudioManager;

        void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}
