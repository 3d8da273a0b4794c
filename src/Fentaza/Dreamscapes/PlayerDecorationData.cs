/*
 * Holds the decoration part of a save, which is the set of purchased decoration ids and a map from
 * quest id to decoration index. Both are marked for data-contract serialization and are created
 * empty, so a freshly constructed object starts with no null members.
 */
namespace Fentaza.Dreamscapes
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using UnityEngine;

    [Serializable]
    [DataContract]
    public class PlayerDecorationData
    {
        public const string PLAYER_PURCHASED_DECORATION_KEY = "PurchasedDecorations";
        public const string PLAYER_DECORATIONS_INDEXES_KEY = "DecorationsIndexes";

        [DataMember]
        public ObscuredStringReactiveCollection purchasedDecorations;

        [DataMember]
        public Dictionary<string, int> DecorationsIndexes;

        public PlayerDecorationData()
        {
            this.purchasedDecorations = new ObscuredStringReactiveCollection();
            this.DecorationsIndexes = new Dictionary<string, int>();
        }
    } // PlayerDecorationData
} // Fentaza.Dreamscapes
