/*
 * Shows or hides a win-streak buff icon from the player's resettable win-streak count, and picks
 * which image variant the icon's setters display. The component subscribes to the count while
 * enabled and drops the subscription when disabled. Each new value runs through
 * OnWinStreakValueChanged. A streak of zero or less hides the container and leaves the variants as
 * they were.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UniRx;
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes
{
    public class WinStreakBuffIcon : PrefabBasedMono
    {
        [Inject]
        private PlayerStateData playerStateData;

        private CompositeDisposable disposables;

        public GameObject objectContainer;
        public ImageVariantSetter[] imageVariantSetters;

        public override void Reset()
        {
        }

        private void Awake()
        {
            disposables = new CompositeDisposable();
        }

        private void OnEnable()
        {
            // The subscription goes into the shared CompositeDisposable so that OnDisable can
            // release it, and a later OnEnable subscribes again without doubling up.
            playerStateData.playerWinStreakResetableCount.Subscribe(OnWinStreakValueChanged).AddTo(disposables);
        }

        private void OnDisable()
        {
            disposables.Clear();
        }

        private void OnWinStreakValueChanged(ObscuredInt winStreak)
        {
            // Variants are zero-based, so a streak of 3 selects variant 2.
            int index = winStreak - 1;
            bool active = winStreak > 0;
            if (objectContainer != null)
            {
                objectContainer.SetActive(active);
            }
            
            if (active)
            {
                int imageVariantSettersLength = imageVariantSetters.Length;
                for (int i = 0; i < imageVariantSettersLength; i++)
                {
                    if (imageVariantSetters[i] != null)
                    {
                        imageVariantSetters[i].SetVariant(index);
                    }
                }
            }
        }
    }
}
