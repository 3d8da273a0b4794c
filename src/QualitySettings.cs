/*
 * Does startup work in Start. It raises the priority of background loading and, when each flag is
 * set, warms up a shader variant collection and loads data from a list of Spine skeleton assets
 * ahead of use.
 */
using UnityEngine;
using SharpJson;
using Spine.Unity;

public class QualitySettings : MonoBehaviour {

    [SerializeField]
    public ShaderVariantCollection ShaderCollection;

    public SkeletonDataAsset[] SpineDataAssets;

    [SerializeField]
    private bool isWarmedUpShader = false;
    [SerializeField]
    private bool isPreCacheSpineAssets = false;

    // Use this for initialization
    void Start()
    {
        Application.backgroundLoadingPriority = ThreadPriority.High;

        // ShaderCollection is read before the flag, so it must be assigned even when
        // isWarmedUpShader is false. WarmUp is skipped if the collection is already warmed up.
        if (!ShaderCollection.isWarmedUp && isWarmedUpShader)
        {
            ShaderCollection.WarmUp();
        }

        if (isPreCacheSpineAssets)
        {
            CacheSpineSkeletonData();
        }

    }

    void CacheSpineSkeletonData()
    {

        SharpJson.JsonDecoder decoder = new SharpJson.JsonDecoder();

        for (int i = 0; i < SpineDataAssets.Length; i ++)
        {

            // The return value is discarded. The call is made so that each asset's skeleton data
            // is loaded now rather than at first use.
            SpineDataAssets[i].GetSkeletonData(false);

        }

        
    }
}
