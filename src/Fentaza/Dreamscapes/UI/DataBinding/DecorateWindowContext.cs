using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Fentaza.Dreamscapes.UI.DataBinding
{
    /// <summary>
    /// The decorate window's data: the preview items, the toggle group their toggles share, and
    /// the events for a chosen item and for the confirm (true) or cancel (false) that ends the
    /// choice.
    /// </summary>
    public class DecorateWindowContext
    {
        public event Action<DecoratePreviewItemContext> OnItemSelected;
        public event Action<bool> OnFinishSelection;

        public List<DecoratePreviewItemContext> PreviewItems { get; private set; }
        public ToggleGroup ToggleGroup { get; set; }

        public DecorateWindowContext()
        {
            PreviewItems = new List<DecoratePreviewItemContext>();
        }
    }
}
