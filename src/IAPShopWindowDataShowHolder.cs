/*
 * Inspector-filled holder for two lists of IAP prize data: standard packages and bundle packages.
 */
using UnityEngine;
using System.Collections.Generic;

public class IAPShopWindowDataShowHolder : MonoBehaviour
{
    public List<Fentaza.Dreamscapes.IAPPrizeData> standardPackageNormal;
    public List<Fentaza.Dreamscapes.IAPPrizeData> bundlePackageNormal;
}
