/*
 * Pairs an explosive type with a count, which is zero unless set.
 */
using UnityEngine;
using DG.Tweening;
using System;
using Newtonsoft.Json;

[Serializable]
public class ExplosiveAmountData
{
    public ExplosiveType explosiveType;
    public int amount = 0;
}
