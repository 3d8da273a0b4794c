using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// View for the confirm-play-on window. It shows one flag per maximum life and lights one flag for
/// each life the player still has.
/// </summary>
public class CanvasGUIConfirmPlayOnEventView : PrefabBasedMono
{
    // STATIC CONSTRUCT
    // PUBLIC PROPERTIES
    public event Action onCloseButtonClickedEvent;
    public event Action onKeepPlayingButtonClickedEvent;

    // EXPOSED INSPECTOR FIELDS
    public Button buttonClose;
    public Button buttonKeepPlaying;
    public Transform layoutElementContainer;
    public GameObject flagLayoutElementPrefab;

    // PUBLIC METHODS
    // PRIVATE AND PROTECTED FIELDS
    private List<LifeBarLayoutElementViewController> lifebars; // For animation

    // PRIVATE AND PROTECTED METHODS
    // UNITY CALLBACKS
    public override void Reset()
    {
    }

    private void Awake()
    {
        // SetLife can create the list before Awake runs, so Awake only makes a list when none
        // exists yet and never replaces one.
        if (lifebars == null)
        {
            lifebars = new List<LifeBarLayoutElementViewController>();
        }
    }

    private void Start()
    {
        buttonClose.onClick.AddListener(HandleOnCloseButtonClicked);
        buttonKeepPlaying.onClick.AddListener(HandleOnKeepPlayingButtonClicked);
    }

    private void OnDestroy()
    {
        buttonClose.onClick.RemoveListener(HandleOnCloseButtonClicked);
        buttonKeepPlaying.onClick.RemoveListener(HandleOnKeepPlayingButtonClicked);
    }

    // PUBLIC METHODS
    public void SetLife(int life, int maxLife)
    {
        // If lifebars list null, create new one
        if (lifebars == null)
        {
            lifebars = new List<LifeBarLayoutElementViewController>();
        }
        else
        {
            // Clear tracked lifebars data
            lifebars.Clear();
        }

        // Destroy previously instantiated layout elements
        layoutElementContainer.DestroyChildren();

        // Go through all the max life
        for (int i = 0; i < maxLife; i++)
        {
            // Instaintiate flag layout element prefab, assign it as a child of layout element container, and get the LifeBarLayoutElementViewController component
            LifeBarLayoutElementViewController lifeLayoutCtrl = Instantiate(flagLayoutElementPrefab).GetComponent<LifeBarLayoutElementViewController>();

            // Check whether player still have this index of lives
            bool active = i < life;

            // Flags are built in index order, so the lit ones come first. With life 2 and maxLife
            // 5, indices 0 and 1 are lit and 2 to 4 are not.
            lifeLayoutCtrl.SetLifeActive(active);
            // Passing false keeps the prefab's local layout values instead of its world position.
            lifeLayoutCtrl.transform.SetParent(layoutElementContainer, false);

            // Track the lifebar object
            if (active)
            {
                // Only lit flags are tracked, so the last entry is always the highest life still
                // held.
                lifebars.Add(lifeLayoutCtrl);
            }
        }
    }

    // Animate last lifebar
    public void AnimateLastFlag()
    {
        // With no lives left the list is empty and nothing animates.
        if (lifebars.Count > 0)
        {
            lifebars[lifebars.Count - 1].Animate(true);
        }
    }

    // PRIVATE AND PROTECTED METHODS
    private void HandleOnCloseButtonClicked()
    {
        if (onCloseButtonClickedEvent != null)
        {
            onCloseButtonClickedEvent();
        }
    }

    private void HandleOnKeepPlayingButtonClicked()
    {
        if (onKeepPlayingButtonClickedEvent != null)
        {
            onKeepPlayingButtonClickedEvent();
        }
    }
}
