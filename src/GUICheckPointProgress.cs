/*
 * One checkpoint marker on a progress bar. It holds a non-interactive slider filled to the
 * checkpoint's position, an optional image variant and an optional object shown once the
 * checkpoint is complete.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUICheckPointProgress : PrefabBasedMono
{
    [SerializeField]
    protected Slider sliderCheckPoint;

    [Header("Check Point")]
    public ImageVariantSetter imageVariantSetter;
    public GameObject checkPointCompleteObject;

    protected float currValue;

    private void Awake()
    {
        // Falls back to a Slider on the same object. If none exists, SetProgress only records
        // currValue.
        if (sliderCheckPoint == null)
        {
            sliderCheckPoint = GetComponent<Slider>();
        }

        if (sliderCheckPoint != null)
        {
            sliderCheckPoint.interactable = false;
        }
    }

    public virtual void SetProgress(int progress, int maxProgress)
    {
        if (sliderCheckPoint != null)
        {
            // maxValue is set before value so a progress above the old maximum is not clamped.
            sliderCheckPoint.maxValue = maxProgress;
        }

        if (sliderCheckPoint != null)
        {
            sliderCheckPoint.value = progress;
        }

        currValue = progress;
    }

    public void SetVariant(int variant)
    {
        if (imageVariantSetter != null)
        {
            imageVariantSetter.SetVariant(variant);
        }
    }

    public virtual void SetComplete(bool complete)
    {
        if (checkPointCompleteObject != null)
        {
            checkPointCompleteObject.SetActive(complete);
        }
    }
}
