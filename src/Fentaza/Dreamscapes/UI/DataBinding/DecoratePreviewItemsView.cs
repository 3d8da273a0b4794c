using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Vellaro.UI.DataBind;

namespace Fentaza.Dreamscapes.UI.DataBinding
{
    /// <summary>
    /// Binds the decorate window's context to its view: one toggle of the window's toggle group per
    /// preview item (holding the item's context, showing its price, on as the item begins), a toggle turned on selects
    /// its item, and confirm or cancel ends the selection. It sits on the window, beside its
    /// controller, so both share the window's context.
    /// </summary>
    public class DecoratePreviewItemsView : MonoBehaviour
    {
        [SerializeField] private Toggle itemPrefab;
        [SerializeField] private Transform itemContainer;
        [SerializeField] private Button buttonConfirm;
        [SerializeField] private Button buttonCancel;

        private readonly List<Toggle> items = new List<Toggle>();
        private DecorateWindowContext context;

        private void Awake()
        {
            context = gameObject.GetContext<DecorateWindowContext>();
            context.PreviewItems.ObserveCountChanged().Subscribe(_ => Refresh()).AddTo(this);
            buttonConfirm.onClick.AddListener(() => context.FinishSelection(true));
            buttonCancel.onClick.AddListener(() => context.FinishSelection(false));
        }

        /// <summary>
        /// Remade on every change of the items; the old toggles leave the group before they go.
        /// </summary>
        private void Refresh()
        {
            foreach (Toggle toggle in items)
            {
                toggle.group = null;
                Destroy(toggle.gameObject);
            }
            items.Clear();

            foreach (DecoratePreviewItemContext item in context.PreviewItems)
            {
                Toggle toggle = Instantiate(itemPrefab, itemContainer);
                toggle.gameObject.AddComponent<ContextHolder>().Context = item;
                toggle.GetComponentInChildren<Text>().text = item.PriceText;
                toggle.isOn = item.BeginAsOn;
                toggle.group = context.ToggleGroup;
                DecoratePreviewItemContext selected = item;
                toggle.onValueChanged.AddListener(isOn =>
                {
                    if (isOn)
                    {
                        context.SelectItem(selected);
                    }
                });
                items.Add(toggle);
            }
        }
    }
}
