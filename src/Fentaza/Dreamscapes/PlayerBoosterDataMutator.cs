/*
 * Keeps the player's booster counts and unlock flags in the injected PlayerBoosterData, mapping
 * each BoosterType to its own fields. The shovel has dedicated count and unlock methods, while the
 * typed methods switch on STRIPE_AREA, RAINBOW and DOUBLE_FLYING. IsBoosterUnlock and
 * UseBoosterAmount also route SHOVEL to its own fields. Spending is done as a negative add, so
 * each count change is a plain += or -= on a Value with no range checks.
 */
namespace Fentaza.Dreamscapes
{
    using System;
    using UnityEngine;
    using Zenject;

    public class PlayerBoosterDataMutator
    {
        [Inject] private PlayerBoosterData playerBoosterData;

        // public ================================================= //
        public PlayerBoosterDataMutator()
        {

        }

        // Shovel
        public void SetShovel(Int32 val)
        {
            this.playerBoosterData.shovel.Value = val;
        }

        public void AddShovel(Int32 val)
        {
            this.playerBoosterData.shovel.Value += val;
        }

        public void UseShovel(Int32 val = 1)
        {
            // val defaults to 1, and there is no floor here, so spending 2 of 1 leaves -1; any
            // check that enough shovels remain has to happen before the call.
            this.playerBoosterData.shovel.Value -= val;
        }

        public void SetShovelUnlocked(Boolean val)
        {
            this.playerBoosterData.shovelUnlocked.Value = val;
        }

        public Boolean IsBoosterUnlock(BoosterType boosterType)
        {
            // SHOVEL is answered from its own unlock field here, and a type that matches no case
            // is reported as locked.
            switch (boosterType)
            {
                case BoosterType.SHOVEL:
                    return this.playerBoosterData.shovelUnlocked.Value;
                case BoosterType.STRIPE_AREA:
                    return this.playerBoosterData.boosterStripeAreaUnlocked.Value;
                case BoosterType.RAINBOW:
                    return this.playerBoosterData.boosterRainbowUnlocked.Value;
                case BoosterType.DOUBLE_FLYING:
                    return this.playerBoosterData.boosterDoubleFlyingUnlocked.Value;
            }
            return false;
        }

        public void SetBoosterUnlock(BoosterType boosterType, Boolean val)
        {
            // Only the three listed types are handled; SHOVEL matches no case and leaves the data
            // untouched, since its flag is set through SetShovelUnlocked.
            switch (boosterType)
            {
                case BoosterType.STRIPE_AREA:
                    this.playerBoosterData.boosterStripeAreaUnlocked.Value = val;
                    break;
                case BoosterType.RAINBOW:
                    this.playerBoosterData.boosterRainbowUnlocked.Value = val;
                    break;
                case BoosterType.DOUBLE_FLYING:
                    this.playerBoosterData.boosterDoubleFlyingUnlocked.Value = val;
                    break;

            }
        }

        public Int32 GetBoosterAmount(BoosterType boosterType)
        {
            // The shovel count is kept in the shovel field rather than here, so SHOVEL and any
            // other unlisted type fall through to default and read 0.
            switch (boosterType)
            {
                case BoosterType.STRIPE_AREA:
                    return this.playerBoosterData.boosterStripeArea.Value;
                case BoosterType.RAINBOW:
                    return this.playerBoosterData.boosterRainbow.Value;
                case BoosterType.DOUBLE_FLYING:
                    return this.playerBoosterData.boosterDoubleFlying.Value;
                default:
                    return 0;
            }
        }

        public void SetBoosterAmount(BoosterType boosterType, Int32 val)
        {
            switch (boosterType)
            {
                case BoosterType.STRIPE_AREA:
                    this.playerBoosterData.boosterStripeArea.Value = val;
                    break;
                case BoosterType.RAINBOW:
                    this.playerBoosterData.boosterRainbow.Value = val;
                    break;
                case BoosterType.DOUBLE_FLYING:
                    this.playerBoosterData.boosterDoubleFlying.Value = val;
                    break;
            }
        }

        /// <summary>
        /// val is a signed delta; UseBoosterAmount passes -val through here to spend, so using 3
        /// RAINBOW from 5 leaves 2.
        /// </summary>
        public void AddBoosterAmount(BoosterType boosterType, Int32 val)
        {
            switch (boosterType)
            {
                case BoosterType.STRIPE_AREA:
                    this.playerBoosterData.boosterStripeArea.Value += val;
                    break;
                case BoosterType.RAINBOW:
                    this.playerBoosterData.boosterRainbow.Value += val;
                    break;
                case BoosterType.DOUBLE_FLYING:
                    this.playerBoosterData.boosterDoubleFlying.Value += val;
                    break;
            }
        }

        /// <summary>
        /// Spends boosters; the shovel is spent from its own count.
        /// </summary>
        public void UseBoosterAmount(BoosterType boosterType, Int32 val)
        {
            // SHOVEL has to go to UseShovel because AddBoosterAmount has no SHOVEL case and would
            // leave the count as it was.
            if (boosterType == BoosterType.SHOVEL)
                this.UseShovel(val);
            else
                this.AddBoosterAmount(boosterType, -val);
        }
    } // PlayerBoosterDataMutator
} // Fentaza.Dreamscapes
