/*
 * Shop layout config listing the product ids shown in the coin shop's normal and expanded views,
 * split into standard and bundle ids. Each list is restricted in the inspector to the ids that
 * ValidBundleIds returns from the IAP catalog. The constructor makes all four lists empty rather
 * than null.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using AdvancedInspector;
using System.Collections;
using System.Runtime.Serialization;
using CodeStage.AntiCheat.ObscuredTypes;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

[Serializable]
[DataContract]
public class IAPRow
{
    [HeaderAttribute("Coin Shop UI")]
    [Restrict("ValidBundleIds")] [DataMember] public List<string> normalViewStandardIds;
    [Restrict("ValidBundleIds")] [DataMember] public List<string> normalViewBundleIds;
    [Restrict("ValidBundleIds")] [DataMember] public List<string> moreViewStandardIds;
    [Restrict("ValidBundleIds")] [DataMember] public List<string> moreViewBundleIds;

    public IAPRow()
    {
        normalViewStandardIds = new List<string>();
        normalViewBundleIds = new List<string>();
        moreViewStandardIds = new List<string>();
        moreViewBundleIds = new List<string>();
    }

    IList ValidBundleIds()
    {
        return IAPUtility.GetAllProductIdsFromIAPCatalog(false);
    }
}
