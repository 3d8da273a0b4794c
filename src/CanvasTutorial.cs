/*
 * Paged tutorial viewer that shows a list of sprites one page at a time. The sprites are set in
 * the inspector or added through AddTutorial and AddTutorials. Previous and next buttons hide at
 * the first and last page. Button listeners are attached while the object is enabled and removed
 * on disable, and Close hands control back to the game controller's previous state.
 */
using System.Collections.Generic;
using Fentaza.Dreamscapes;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class CanvasTutorial : MonoBehaviour
{
    [Inject] private GameController _gameController;

    private int currPage;
    public List<Sprite> tutorialSprites;
    public Image tutorialImage;
    public Button buttonPrev;
    public Button buttonNext;

    private void Reset()
    {
        tutorialImage = transform.Find("Tutorial Board/Tutorial Image").GetComponent<Image>();
        buttonPrev = transform.Find("Tutorial Board/Button Prev").GetComponent<Button>();
        buttonNext = transform.Find("Tutorial Board/Button Next").GetComponent<Button>();
    }

    private void OnEnable()
    {
        buttonPrev.onClick.AddListener(PrevPage);
        buttonNext.onClick.AddListener(NextPage);
    }

    /// <summary>
    /// The page starts at 0, so previous is hidden; next is hidden too when there is at most one
    /// sprite.
    /// </summary>
    private void Start()
    {
        buttonPrev.interactable = false;
        buttonPrev.gameObject.SetActive(false);
        if (tutorialSprites.Count <= 1)
        {
            buttonNext.interactable = false;
            buttonNext.gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        buttonPrev.onClick.RemoveListener(PrevPage);
        buttonNext.onClick.RemoveListener(NextPage);
    }

    public void PrevPage()
    {
        if (currPage > 0)
        {
            currPage--;
            RefreshPage();
        }
    }

    public void NextPage()
    {
        if (currPage < tutorialSprites.Count - 1)
        {
            currPage++;
            RefreshPage();
        }
    }

    private void RefreshPage()
    {
        // Guards against an index past the list. For example, with 3 sprites, page 2 hides next
        // and page 0 hides previous.
        if (currPage < tutorialSprites.Count)
        {
            tutorialImage.sprite = tutorialSprites[currPage];

            buttonPrev.interactable = (currPage > 0);
            buttonPrev.gameObject.SetActive((currPage > 0));

            buttonNext.interactable = (tutorialSprites.Count > 1 && currPage < tutorialSprites.Count - 1);
            buttonNext.gameObject.SetActive(tutorialSprites.Count > 1 && currPage < tutorialSprites.Count - 1);
        }
    }

    public void AddTutorial(EntitySpecificTutorialData estd)
    {
        // Entries that are null or carry no sprite are skipped, and the list is created on first
        // use.
        if (estd != null && estd.tutorialSprite != null)
        {
            if (tutorialSprites == null)
            {
                tutorialSprites = new List<Sprite>();
            }

            tutorialSprites.Add(estd.tutorialSprite);
        }
    }

    public void AddTutorials(List<EntitySpecificTutorialData> estdList)
    {
        if (estdList != null && estdList.Count > 0)
        {
            int totalData = estdList.Count;
            if (tutorialSprites == null)
            {
                tutorialSprites = new List<Sprite>();
            }

            for (int i = 0; i < totalData; i++)
            {
                tutorialSprites.Add(estdList[i].tutorialSprite);
            }
        }
    }

    public void Close()
    {
        _gameController.BackToPreviousGameState();
    }
}
