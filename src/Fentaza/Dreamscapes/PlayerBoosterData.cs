/*
 * Tracks four boosters, each stored as an int count paired with a bool unlock flag. All of them
 * are serialized properties built in the constructor, so none is null. Only the shovel has its own
 * pair of key constants, while the other three boosters share the two prefix constants.
 */
using System.Runtime.Serialization;
using System;

namespace Fentaza.Dreamscapes
{
    [Serializable]
    [DataContract]
    public class PlayerBoosterData
    {
        [DataMember]
        public ObscuredIntReactiveProperty shovel { get; private set; }
        [DataMember]
        public ObscuredBoolReactiveProperty shovelUnlocked { get; private set; }
        [DataMember]
        public ObscuredIntReactiveProperty boosterStripeArea { get; private set; }
        [DataMember]
        public ObscuredBoolReactiveProperty boosterStripeAreaUnlocked { get; private set; }
        [DataMember]
        public ObscuredIntReactiveProperty boosterRainbow { get; private set; }
        [DataMember] 
        public ObscuredBoolReactiveProperty boosterRainbowUnlocked { get; private set; }
        [DataMember]
        public ObscuredIntReactiveProperty boosterDoubleFlying { get; private set; }
        [DataMember]
        public ObscuredBoolReactiveProperty boosterDoubleFlyingUnlocked { get; private set; }


        /// <summary>
        /// Constants are not data members, so they are left out of the serialized form.
        /// </summary>
        public const string PLAYER_BOOSTER_SHOVEL_KEY = "PlayerGameShovel";
        public const string PLAYER_BOOSTER_SHOVEL_UNLOCKED_KEY = "PlayerGameShovelUnlock";

        /// <summary>
        /// There is no key constant of its own for the stripe-area, rainbow or double-flying
        /// booster. That makes these two prefixes the only key strings in this class that can refer
        /// to them.
        /// </summary>
        public const string PREFIX_PLAYER_BOOSTER_KEY = "PlayerGameBooster";
        public const string PREFIX_PLAYER_BOOSTER_UNLOCK_KEY = "PlayerGameBoosterUnlock";

        public PlayerBoosterData()
        {
            shovel = new ObscuredIntReactiveProperty();
            shovelUnlocked = new ObscuredBoolReactiveProperty();
            boosterStripeArea = new ObscuredIntReactiveProperty();
            boosterStripeAreaUnlocked = new ObscuredBoolReactiveProperty();
            boosterRainbow = new ObscuredIntReactiveProperty();
            boosterRainbowUnlocked = new ObscuredBoolReactiveProperty();
            boosterDoubleFlying = new ObscuredIntReactiveProperty();
            boosterDoubleFlyingUnlocked = new ObscuredBoolReactiveProperty();
        }
    }
}
