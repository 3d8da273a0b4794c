/*
 * Tracks which decorations the player bought and which decoration index each quest uses, stored on
 * the injected PlayerDecorationData. A purchase is stored as one string built from the quest id
 * and the index. PurchaseDecoration checks for that string first, so it does not add the same id
 * twice. An index lookup for an unknown quest creates a 0 entry, so reading can also write.
 */
namespace Fentaza.Dreamscapes
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using Zenject;

    public class PlayerDecorationDataMutator
    {

        [Inject] private PlayerDecorationData playerDecorationData;

        // public ================================================= //
        public PlayerDecorationDataMutator()
        {

        }

        // Purchased Decoration
        public void SetPlayerPurchasedDecoration(ObscuredStringReactiveCollection val)
        {
            // Replaces the collection reference itself, so any code still holding the old
            // collection keeps seeing the old object.
            this.playerDecorationData.purchasedDecorations = val;
        }

        public void SetPlayerPurchasedDecoration(HashSet<string> val)
        {
            this.playerDecorationData.purchasedDecorations = new ObscuredStringReactiveCollection(val);
        }

        public void PurchaseDecoration(string questId, int index)
        {
            if (this.IsDecorationPurchased(questId, index) )
            {
                return;
            }

            var decoId = this.GetDecorationId(questId, index);
            this.playerDecorationData.purchasedDecorations.Add(decoId);
        }

        public Boolean IsDecorationPurchased(string questId, int index)
        {
            var decoId = this.GetDecorationId(questId, index);
            return this.playerDecorationData.purchasedDecorations.Contains(decoId);
        }

        // Decoration index

        public void SetPlayerDecorationIndexes(Dictionary<string, int> decorationIndexes)
        {
            this.playerDecorationData.DecorationsIndexes = decorationIndexes;
        }

        public int GetDecorationIndex(string questId)
        {
            // An unknown quest is given index 0 and a warning is logged, so later reads of the
            // same quest return 0 without another warning.
            if (!this.playerDecorationData.DecorationsIndexes.ContainsKey(questId) )
            {
                this.playerDecorationData.DecorationsIndexes[questId] = 0;

                var msg = "Decoration index for " + questId + " not found";
                Debug.LogWarning(msg);
            }

            return this.playerDecorationData.DecorationsIndexes[questId];
        }

        public void SaveDecorationIndex(string questId, int index)
        {
            // Adds or overwrites; both branches have the same effect that an assignment through
            // the indexer would have.
            if (this.playerDecorationData.DecorationsIndexes.ContainsKey(questId))
            {
                this.playerDecorationData.DecorationsIndexes[questId] = index;
            } else
            {
                this.playerDecorationData.DecorationsIndexes.Add(questId, index);
            }
        }

        private string GetDecorationId(string questId, int index)
        {
            // The id is the quest id, a hyphen, then the index, so quest "q1" with index 3 gives
            // "q1-3".
            return questId + "-" + index;
        }
    } // PlayerDecorationDataMutator
} // Fentaza.Dreamscapes
