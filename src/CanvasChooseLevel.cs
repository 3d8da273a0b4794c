/*
 * Shows the level selection screen as pages of buttons. Start loads every level TextAsset from
 * Resources, creates a fixed pool of levelPerPage buttons through the Zenject container, and fills
 * the first page. Later page changes only reassign level data to that same pool and show or hide
 * its buttons. Enabling the object or calling SetCanvasActive(true) refreshes the current page and
 * arrows and sets the Animator's On flag, while disabling hides every button. BackToMainMenu
 * closes the visible buttons one by one, then hands over to the main menu animator and hides this
 * canvas.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using static System.Linq.Enumerable;

public class CanvasChooseLevel : MonoBehaviour
{
    [Inject] DiContainer _container;
    [Header("Paging")]
    public int levelPerPage = 10;
    public float refreshDelay = 0.1f;
    public float transitionMainMenuDelay = 0.5f;

    /// <summary>
    /// Zero-based index of the last page: with 23 levels and 10 per page, (23 - 1) / 10 = 2, so
    /// pages 0 to 2 exist; with exactly 20 levels it gives 1.
    /// </summary>
    private int numberOfPage => (_levelDatas.Length - 1) / levelPerPage;
    int _currentPage;
    Animator _animator;
    Canvas _canvas;
    /// <summary>
    /// Kept so RefreshPage can stop a running refresh before starting another.
    /// </summary>
    Coroutine _coroutineRefreshPage;

    
    TextAsset[] _levelDatas;

    public GameObject buttonChooseLevelPrefab;
    public Transform buttonLevelParent;
    List<ButtonChooseLevel> _buttonChooseLevelList;

    public SuperBlur.SuperBlurFast blurEffect;

    public Button buttonPrev;
    public Button buttonNext;

    void Reset()
    {
        buttonLevelParent = transform.Find("Level Container");
        buttonPrev = transform.Find("Button Arrow Prev").GetComponent<Button>();
        buttonNext = transform.Find("Button Arrow Next").GetComponent<Button>();
    }

    void Awake()
    {
        _canvas = GetComponent<Canvas>();
        _animator = GetComponent<Animator>();

        _buttonChooseLevelList = new List<ButtonChooseLevel>();

        // Reloading Level Data to update total star
        LevelDataContainer.ReloadLevel();
    }

    void OnEnable()
    {
        // On the first enable the pool is still empty because Start has not run yet, so Start
        // performs this refresh instead.
        if(_buttonChooseLevelList.Count > 0)
        {
            RefreshPage();
            RefreshPagingButton();
            _animator.SetBool("On", true);
        }
    }

    // Use this for initialization
    void Start()
    {
        _levelDatas = Resources.LoadAll<TextAsset>("Data/LevelData/");
        int levelDataCount = _levelDatas.Length;

        levelDataCount = Mathf.Min(levelDataCount, levelPerPage);

        // The pool always holds levelPerPage buttons whatever the level count; buttons past the
        // last level stay hidden.
        for (int i = 0; i < levelPerPage; i++)
        {
            var newLevelButton = _container.InstantiatePrefab(buttonChooseLevelPrefab, buttonLevelParent)
                                                .GetComponent<ButtonChooseLevel>();
            newLevelButton.gameObject.SetActive(false);

            _buttonChooseLevelList.Add(newLevelButton);
        }

        if (_buttonChooseLevelList.Count > 0)
        {
            RefreshPage();
            RefreshPagingButton();
            _animator.SetBool("On", true);
        }

        buttonPrev.onClick.AddListener(PrevPage);
        buttonNext.onClick.AddListener(NextPage);
    }

    void OnDestroy()
    {
        buttonPrev.onClick.RemoveListener(PrevPage);
        buttonNext.onClick.RemoveListener(NextPage);
    }

    void OnDisable()
    {
        int buttonCount = _buttonChooseLevelList.Count;
        for (int i = 0; i < buttonCount; i++)
        {
            _buttonChooseLevelList[i].gameObject.SetActive(false);
        }
    }

    void RefreshPage()
    {
        if (_coroutineRefreshPage != null)
        {
            StopCoroutine(_coroutineRefreshPage);
        }
        _coroutineRefreshPage = StartCoroutine(RefreshingPage());
    }

    public void SetCanvasActive(bool active)
    {
        _canvas.enabled = active;
        blurEffect.enabled = active;

        if(active)
        {
            if (_buttonChooseLevelList.Count > 0)
            {
                RefreshPage();
                RefreshPagingButton();
                _animator.SetBool("On", true);
            }
        }
        else
        {
            int buttonCount = _buttonChooseLevelList.Count;
            for(int i = 0; i < buttonCount; ++i)
            {
                _buttonChooseLevelList[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// All the work runs in the coroutine's first step, which Unity executes inside StartCoroutine
    /// before reaching yield return null.
    /// </summary>
    IEnumerator RefreshingPage()
    {
        int buttonCount = _buttonChooseLevelList.Count;
        for (int i = 0; i < buttonCount; i++)
        {
            _buttonChooseLevelList[i].gameObject.SetActive(false);
        }

        WaitForSeconds waitRefreshDelay = new WaitForSeconds(refreshDelay);

        var min = _currentPage * levelPerPage;
        // Number of buttons to fill on this page. Example: 23 levels, page 2, 10 per page gives
        // min = 20 and max = Min(10, 23 - 20) = 3, so buttons 0 to 2 show levels 20 to 22 and the
        // other seven are hidden.
        var max = Mathf.Min(levelPerPage, _levelDatas.Length - levelPerPage * _currentPage);
        for (int i = 0; i < levelPerPage; i++)
        {
            if (i < max)
            {
                _buttonChooseLevelList[i].gameObject.SetActive(true);
                var index = min + i;
                _buttonChooseLevelList[i].SetLevelData(_levelDatas[index]);
            }
            else
            {
                _buttonChooseLevelList[i].gameObject.SetActive(false);
            }
        }

        yield return null;
    }

    void RefreshPagingButton()
    {
        buttonPrev.interactable = _currentPage > 0;
        buttonNext.interactable = _currentPage < numberOfPage;
    }

    public void PrevPage()
    {
        // Clamping keeps the page within 0 to numberOfPage even if an arrow is pressed at an edge,
        // and RefreshPagingButton then disables that arrow.
        _currentPage = Mathf.Clamp(_currentPage - 1, 0, numberOfPage);
        RefreshPage();
        RefreshPagingButton();
    }

    public void NextPage()
    {
        _currentPage = Mathf.Clamp(_currentPage + 1, 0, numberOfPage);
        RefreshPage();
        RefreshPagingButton();
    }

    [Header("Back Button")]
    public Animator _mainMenuAnimator;
    public void BackToMainMenu()
    {
        StartCoroutine(TransitionToMainMenu());
    }

    IEnumerator TransitionToMainMenu()
    {
        _animator.SetBool("On", false);

        WaitForSeconds waitButtonAnimation = new WaitForSeconds(refreshDelay);
        int animatedButtonCount = 0;

        int buttonCount = _buttonChooseLevelList.Count;
        // Walks the pool from last to first so visible buttons close in reverse order, pausing
        // refreshDelay after each; with three visible buttons, 0.1 s delay and 0.5 s transition
        // delay, the main menu starts after about 0.8 s.
        for (int i = buttonCount-1; i >= 0; i--)
        {

            if (_buttonChooseLevelList[i].gameObject.activeSelf)
            {
                _buttonChooseLevelList[i].Closing();
                animatedButtonCount++;
                yield return waitButtonAnimation;
            }
        }

        WaitForSeconds waitTransitionDelay = new WaitForSeconds(transitionMainMenuDelay);
        yield return waitTransitionDelay;

        _mainMenuAnimator.enabled = true;
        _mainMenuAnimator.SetBool("On", true);
        // Hiding this canvas also deactivates every button in the pool.
        SetCanvasActive(false);
    }

}
