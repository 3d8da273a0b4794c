/*
 * Config row for the rewards granted on the first Facebook link; the constructor leaves the list
 * null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

[Serializable]
[DataContract]
public class RewardsRow
{
	[DataMember] public List<Fentaza.Dreamscapes.GenericReward> firstFacebookLinkRewardList;

	public RewardsRow()
	{
	}
}
