using UnityEngine;
using System;
using AdvancedInspector;

/// <summary>
/// Edited inside the SpecialInstaller asset. The field initializers apply only when a new instance
/// is created. After that, the serialized values in the asset win.
/// </summary>
[Serializable]
public class MatchThreeSpecialSetting
{
    public bool enableTutorial;

    [Header("Chocolate")]
    public bool requireChocoNotDestroyed;
    public Sprite verticalStripeSprite, horizontalStripeSprite;
    public int maxChocolateReplicate = 1;

    [Header("Stripe Bomb")]
    public float stripeInitialDelay = 0.5f;
    public float stripeBombSpeed = 10f;

    [Header("Flying Bomb")]
    public float flyingInitialDelay = 0.5f;
    public float flyingRocketSpeed = 10f;
    public float flyingChangeBombDelay = 1f;
    

    [Header("Area Bomb")]
    public float areaInitialDelay = 0.5f;
    public int areaBombRange = 3;
    public int doubleAreaBombRange = 4;

    [Header("Rainbow")]
    public float rainbowInitialDelay = 0.5f;
    public float rainbowSummonLineDelay = 0.05f;
    public float rainbowAnimateTimes = 10f;
    public float rainbowNormalDelay = 0.5f;
    
    public float doubleRainbowSummonTrailDelay = 0.1f;
    public int doubleRainbowTrailCount = 5;

    public float delayRainbowChangeToExplosive = 1f;
}
