using UnityEngine;

namespace Fentaza.Dreamscapes.UI.DataBinding
{
    /// <summary>
    /// One decoration variant in the decorate window: its quest id, index and name, its icon and
    /// price, and how its toggle starts.
    /// </summary>
    public class DecoratePreviewItemContext
    {
        public string Id { get; set; }
        public int Index { get; set; }
        public string ItemName { get; set; }
        public Sprite IconSprite { get; set; }
        public int Price { get; set; }
        public string PriceText { get; set; }
        public bool IsPurchased { get; set; }
        public bool BeginAsOn { get; set; }
        public bool IsQuestMode { get; set; }
    }
}
