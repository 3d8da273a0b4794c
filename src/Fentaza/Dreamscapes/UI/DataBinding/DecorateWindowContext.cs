using System;
using UniRx;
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

        public ReactiveCollection<DecoratePreviewItemContext> PreviewItems { get; private set; }
        public ToggleGroup ToggleGroup { get; set; }

        public DecorateWindowContext()
        {
            PreviewItems = new ReactiveCollection<DecoratePreviewItemContext>();
        }

        public void SelectItem(DecoratePreviewItemContext item)
        {
            if (OnItemSelected != null)
            {
                OnItemSelected(item);
            }
        }

        public void FinishSelection(bool isConfirmed)
        {
            if (OnFinishSelection != null)
            {
                OnFinishSelection(isConfirmed);
            }
        }
    }
}
