/*
 * One step in the win-streak list. SetData chooses which state objects to show from whether the
 * step is achieved and whether it is the active one. It sets the flower images to the variant for
 * the step's streak count. It also lists the step's bonus elements when the step is not achieved
 * or is active. Both flower image setters use CLAMP_MAX overlap mode.
 */
using Fentaza.Dreamscapes;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class WinStreakLayoutElementViewController : PrefabBasedMono
{
    [Inject]
    private DiContainer _container;

    public GameObject winStreakFlowerObject;
    public GameObject winStreakCompleteObject;
    public GameObject winStreakNormalObject;
    public GameObject winStreakDisabledObject;
    public ImageVariantSetter imageVariantFlowerInactive;
    public ImageVariantSetter imageVariantFlowerActive;

    public GameObject layoutElementPrefab;

    public Transform layoutElementContainer;

    public override void Reset()
    {
    }

    /// <summary>
    /// Start also applies CLAMP_MAX, for setters that are never given data through SetData.
    /// </summary>
    void Start()
    {
        if (imageVariantFlowerInactive != null)
        {
            imageVariantFlowerInactive.overlapMode = ImageVariantSetter.VariantOverlapMode.CLAMP_MAX;
        }

        if (imageVariantFlowerActive != null)
        {
            imageVariantFlowerActive.overlapMode = ImageVariantSetter.VariantOverlapMode.CLAMP_MAX;
        }
    }

    public void SetData(WinStreakRewardData winStreakData, bool achieved, bool isActive)
    {
        // Null data returns before the container is cleared, so the earlier bonus elements stay.
        if (winStreakData == null)
        {
            return;
        }
        layoutElementContainer.DestroyChildren();

        // Not achieved and not active shows only the normal and disabled objects. Active shows the
        // flower. Achieved but not active shows the flower and the complete object.
        if (winStreakFlowerObject != null)
        {
            winStreakFlowerObject.SetActive(achieved || isActive);
        }

        if (winStreakCompleteObject != null)
        {
            winStreakCompleteObject.SetActive(achieved && !isActive);
        }

        if (winStreakNormalObject != null)
        {
            winStreakNormalObject.SetActive(!achieved);
        }

        if (winStreakDisabledObject != null)
        {
            winStreakDisabledObject.SetActive(!achieved);
        }

        // The mode is set again here because SetData can run before Start. Variants are
        // zero-based: a streak count of 3 selects variant 2.
        if (imageVariantFlowerInactive != null)
        {
            imageVariantFlowerInactive.overlapMode = ImageVariantSetter.VariantOverlapMode.CLAMP_MAX;
            imageVariantFlowerInactive.SetVariant(winStreakData.winStreakCount - 1);
        }

        if (imageVariantFlowerActive != null)
        {
            imageVariantFlowerActive.overlapMode = ImageVariantSetter.VariantOverlapMode.CLAMP_MAX;
            imageVariantFlowerActive.SetVariant(winStreakData.winStreakCount - 1);
        }

        // Bonuses are rebuilt from the rewards list, one element per reward, and each is
        // instantiated through the container so it gets its injections.
        if (!achieved || isActive) //show bonuses if not achieved or current active
        {
            int arrCount = winStreakData.rewards.Count;
            if (layoutElementPrefab != null && layoutElementContainer != null)
            {
                for (int i = 0; i < arrCount; i++)
                {
                    WinStreakBonusLayoutElementViewController winStreakBonusLayoutElementViewController = _container.InstantiatePrefab(layoutElementPrefab, layoutElementContainer).GetComponent<WinStreakBonusLayoutElementViewController>();
                    winStreakBonusLayoutElementViewController.SetData(winStreakData.rewards[i].rewardType, winStreakData.rewards[i].amount);
                }

                if (isActive)
                {
                    AnimateOnActive();
                }
            }
        }
    }

    public void AnimateOnActive()
    {

    }
}
