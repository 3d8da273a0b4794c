/*
 * Fills a decoration preview window with one item per decoration icon of a quest model, pricing
 * each item and marking the one that starts selected. It tracks the window context's selection
 * events while enabled and keeps the latest selected item. Selections and confirm or cancel
 * results are forwarded to its public callbacks and to the decorate begin and finish signals. The
 * window context is created lazily from the GameObject on first access.
 */
using AdvancedInspector;
using Dreamscapes.Quest;
using Vellaro.UI.DataBind;
using System;
using Fentaza.Dreamscapes.Environment;
using Fentaza.Dreamscapes.UI;
using Fentaza.Dreamscapes.UI.DataBinding;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using System.Linq;

namespace Fentaza.Dreamscapes.UI
{
    public class DecorateWindowController : MonoBehaviour
    {
        #region Variables
        /// <summary>
        /// Initialized to empty lambdas so they can be invoked without null checks when nothing has
        /// subscribed.
        /// </summary>
        public Action<DecoratePreviewItemContext> OnPreviewItemSelected = (itemContext) => { };
        public Action<bool, DecoratePreviewItemContext> OnPreviewItemFinishSelection = (b, itemContext) => { };

        [SerializeField, Header("UI Objects")]
        private Button buttonConfirm;
        [SerializeField]
        private Button buttonCancel;

        private DecorateWindowContext windowContext;

        [Inspect, ReadOnly]
        private DecoratePreviewItemContext currentItemContext;

        private ToggleGroup itemsToggleGroup;

        // DI
        [Inject] DiContainer diContainer;
        [Inject] GameConfigGetter gameConfigGetter;
        [Inject] PlayerDecorationDataMutator decorationDataMutator;

        [Inject] private EnvironmentSignal.DecorateBeginSignal decorateBeginSignal;
        [Inject] private EnvironmentSignal.DecorateFinishSignal decorateFinishSignal;
        #endregion

        #region Properties
        public Button ButtonConfirm
        {
            get { return buttonConfirm; }
        }
        public Button ButtonCancel
        {
            get { return buttonCancel; }
        }

        public DecorateWindowContext WindowContext
        {
            get
            {
                // Created on first access, and the child ToggleGroup is attached to it at the same
                // time.
                if (windowContext == null)
                {
                    windowContext = gameObject.GetContext<DecorateWindowContext>();
                    windowContext.ToggleGroup = GetComponentInChildren<ToggleGroup>();
                }
                return windowContext;
            }
        }
        /// <summary>
        /// Resolved from the container on every access instead of once at injection.
        /// </summary>
        private DecorationsManager DecorationsManager { get { return diContainer.Resolve<DecorationsManager>(); } }


        /// <summary>
        /// Cached lookup of the same child ToggleGroup that WindowContext stores.
        /// </summary>
        private ToggleGroup ItemsToggleGroup
        {
            get
            {
                if (itemsToggleGroup == null)
                {
                    itemsToggleGroup = GetComponentInChildren<ToggleGroup>();
                }
                return itemsToggleGroup;
            }
        }
        #endregion Properties

        #region Methods
        public void SetPreview(QuestModel currentQuestModel, bool isTriggeredByQuest, int selectedIndex)
        {
            // Cancel is hidden when a quest triggered the preview, leaving confirm as the only
            // exit.
            buttonCancel.gameObject.SetActive(!isTriggeredByQuest);

            // Clearing first means a repeat call replaces the items instead of appending to them.
            WindowContext.PreviewItems.Clear();

            // The main group is indexed by icon index, so it needs at least as many entries as
            // there are icons.
            for (int i = 0; i < currentQuestModel.DecorationIcons.Count; i++)
            {
                DecoratePreviewItemContext itemContext = new DecoratePreviewItemContext();
                Sprite decorationIcon = currentQuestModel.DecorationIcons[i];

                itemContext.IconSprite = decorationIcon;

                var mainGroup = currentQuestModel.GetMainGroup();
                itemContext.IsPurchased = decorationDataMutator.IsDecorationPurchased(
                    currentQuestModel.QuestId,
                    i);

                string itemName = DecorationsManager.GetLocalizedDecorationName(
                    mainGroup.Value[i].Category + "_" + mainGroup.Value[i].SubCategory);

                itemContext.Id = currentQuestModel.QuestId;
                itemContext.ItemName = itemName;
                // Free in quest mode or when already purchased; otherwise the configured coin cost
                // cast to int. For example, quest mode off, not purchased and a config value of 50
                // give a price of 50 and the text "50".
                itemContext.Price = isTriggeredByQuest || itemContext.IsPurchased ? 0 : (int) gameConfigGetter.GameConfig_Misc_GetCoinChangeDecor().Value;
                itemContext.PriceText = itemContext.Price.ToString();
                itemContext.Index = i;
                // Only the item at selectedIndex starts on; an index outside the icon range leaves
                // every item off.
                itemContext.BeginAsOn = selectedIndex == i;
                itemContext.IsQuestMode = isTriggeredByQuest;

                WindowContext.PreviewItems.Add(itemContext);
            }

            // Manual Toggle On
            if(ItemsToggleGroup.ActiveToggles().Any())
            {
                Toggle firstToggle = ItemsToggleGroup.ActiveToggles().First();
                currentItemContext = firstToggle.gameObject.GetContext<DecoratePreviewItemContext>();
                OnPreviewItemSelected(currentItemContext);

                decorateBeginSignal.Fire(currentItemContext.ItemName);
            }
        }

        private void OnEnable()
        {
            // Subscribed on enable and removed on disable, so a disabled window ignores item
            // events.
            WindowContext.OnItemSelected += OnPreviewItemSelectedHandler;
            WindowContext.OnFinishSelection += OnPreviewItemFinishSelectionHandler;
        }

        private void OnDisable()
        {
            WindowContext.OnItemSelected -= OnPreviewItemSelectedHandler;
            WindowContext.OnFinishSelection -= OnPreviewItemFinishSelectionHandler;
        }

        private void OnPreviewItemSelectedHandler(DecoratePreviewItemContext itemcontext)
        {
            currentItemContext = itemcontext;
            OnPreviewItemSelected(itemcontext);
        }

        private void OnPreviewItemFinishSelectionHandler(bool isConfirmed)
        {
            // The finish signal needs a selected item, but the public callback below fires
            // regardless and can receive null.
            if (currentItemContext != null)
                decorateFinishSignal.Fire(currentItemContext.ItemName, isConfirmed);
            OnPreviewItemFinishSelection(isConfirmed, currentItemContext);
        }
        #endregion Methods
    }
}
