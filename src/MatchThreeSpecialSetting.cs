/*
 * Serializable tuning values for match-three specials: the tutorial toggle, chocolate spreading,
 * and the timing, speed and range of the stripe, flying, area and rainbow bombs and their combos.
 * SpecialInstaller binds one instance. The field initializers are only defaults, and values saved
 * in the inspector replace them.
 */
using UnityEngine;
using System;
using AdvancedInspector;

[Serializable]
public class MatchThreeSpecialSetting
{
    public bool enableTutorial;

    [Header("Chocolate")]
    public bool requireChocoNotDestroyed;
    /// <summary>
    /// One declaration holds two sprites, one for each stripe direction.
    /// </summary>
    public Sprite verticalStripeSprite, horizontalStripeSprite;
    public int maxChocolateReplicate = 1;
    /// <summary>
    /// Percent chance that a spread with no goal tile in reach lands on a random neighbour rather
    /// than on the topmost one.
    /// </summary>
    public int chocoSpawnerTargetChance = 50;

    [Header("Stripe Bomb")]
    public float stripeInitialDelay = 0.5f;
    public float stripeBombSpeed = 10f;
    public bool stripeEnableDelay = true;

    [Header("Stripe + Area Combo")]
    public float stripeAreaComboInitialDelay = 0.3f;
    public float stripeAreaComboDelay = 0.2f;
    public float stripeAreaMiddleDelay = 0.1f;

    [Header("Flying Bomb")]
    public float flyingInitialDelay = 0.5f;
    public float flyingRocketSpeed = 10f;
    public float flyingChangeBombDelay = 1f;
    

    [Header("Area Bomb")]
    public float areaInitialDelay = 0.5f;
    /// <summary>
    /// The double range, 4 by default, is its own setting rather than a value derived from
    /// areaBombRange.
    /// </summary>
    public int areaBombRange = 3;
    public int doubleAreaBombRange = 4;
    public bool areaEnableDelay = true;
    public float areaBombForceMultiplier = 1f;

    [Header("Rainbow")]
    public float rainbowInitialDelay = 0.5f;
    public float rainbowSummonLineDelay = 0.05f;
    public float rainbowAnimateTimes = 10f;
    public float rainbowNormalDelay = 0.5f;
    
    public float doubleRainbowSummonTrailDelay = 0.1f;
    public int doubleRainbowTrailCount = 5;

    public float delayRainbowChangeToExplosive = 1f;
}
