/*
 * Plays the intro story as pages, each a sprite with one or more lines of localized dialogue, then
 * loads the environment scene through the loading screen. At Start, the terms returned for the
 * IntroCutscene key fill each page's dialogue list. Show enables the canvas, fires the begin
 * signal and opens the first page without a fade. Each ChangeStory call advances one dialogue
 * line, then moves to the next page with a black fade. After the last line of the last page it
 * fires the finished signal and loads the next scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Zenject;
using Fentaza.Dreamscapes.GlobalSignal;
using I2.Loc;
using AdvancedInspector;

public class ViewIntroCutscene : MonoBehaviour
{
    private const string LocKey = "IntroCutscene";
    [Inject] private ZenjectSceneLoader _sceneLoader;
    [Inject] private IntroCutsceneBeginSignal introCutsceneBeginSignal;
    [Inject] private IntroCutsceneFinishedSignal introCutsceneFinishedSignal;

    private Canvas _canvas;
    private int currPage;
    private int currTextPage;
    private bool isChangingStory;
    private bool finished;

    public Image storyImage;
    public float fadeInDuration = 0.5f;
    public float fadeOutDuration = 0.5f;
    public IntroCutsceneData[] storyIntroCutsceneDatas;

    [Header("Black Fader")]
    public Image darkFader;
    public Button buttonNext;
    public TextDialogueAnimatorIntro textDialogueAnimator;

    private void Awake()
    {
        _canvas = GetComponent<Canvas>();
    }

    private void Start()
    {
        InitLocalization();
    }

    private void InitLocalization()
    {
        // Dialogues are rebuilt from scratch: each page's list is emptied, then each term whose
        // second dash-separated part is n adds its translation to page n, in the order the terms
        // are returned. With 3 pages, a part of 2 goes to index 1 and a part of 4 is skipped.
        // Terms without a dash are skipped, and a non-numeric part makes int.Parse throw.
        List<string> termList = LocalizationManager.GetTermsList(LocKey);

        for (int i = 0; i < storyIntroCutsceneDatas.Length; i++)
            storyIntroCutsceneDatas[i].cutsceneDialogues.Clear();

        for (int i = 0; i < termList.Count; i++)
        {
            string term = termList[i];
            string[] splitedterm = term.Split(new char[] { '-' });

            if (splitedterm.Length >= 2)
            {
                int storyIndex = int.Parse(splitedterm[1]);

                if (storyIndex > storyIntroCutsceneDatas.Length)
                    continue;

                string translated = LocalizationManager.GetTermTranslation(term);
                storyIntroCutsceneDatas[storyIndex - 1].cutsceneDialogues.Add(translated);
            }
        }
    }

    public void InitShow()
    {
        introCutsceneBeginSignal.Fire();
        _canvas.enabled = true;
        // Starts at -1 so the first increment in ChangeStorySprite lands on page 0.
        currPage = -1;
    }

    public void Show()
    {
        InitShow();
        StartCoroutine(ChangeStorySprite(false));
    }

    public void Hide()
    {
        _canvas.enabled = false;
    }

    public void FinishCutscene()
    {
        // ChangeStory checks this flag, so further calls on the last line do not repeat the finish
        // signal and scene load.
        finished = true;
        introCutsceneFinishedSignal.Fire();
    }

    private void GotoSceneEnvironment()
    {
        SceneLoaderWrapper.LoadLoadingScreen(SOLLERIOConstants.Scenes.Productions.ENVIRONMENT, _sceneLoader);
    }

    public void ChangeStory()
    {
        // Remaining lines on this page come first, then the next page, which is ignored while a
        // page change is running, then finishing. This needs Show to have run first, because
        // currPage is -1 until the first page opens.
        if(currTextPage < storyIntroCutsceneDatas[currPage].cutsceneDialogues.Count - 1)
        {
            currTextPage++;
            ChangeText();
        }
        else if (currPage < storyIntroCutsceneDatas.Length - 1)
        {
            if (!isChangingStory)
                StartCoroutine(ChangeStorySprite());
        }
        else if(!finished)
        {
            FinishIntro();
        }
    }

    public void FinishIntro()
    {
        FinishCutscene();
        GotoSceneEnvironment();
    }

    private void ChangeText()
    {
        textDialogueAnimator.ChangeText(storyIntroCutsceneDatas[currPage].cutsceneDialogues[currTextPage]);
    }

    #region Fader

    private IEnumerator BlackFaderFadeIn()
    {
        float timer = 0f;
        // timer is normalized progress: each frame adds deltaTime divided by the duration, so with
        // 0.5 s it passes 1 after about 0.5 s of frames. Only alpha changes, so the fader keeps
        // its colour.
        while(timer < 1f)
        {
            timer += Time.deltaTime / fadeInDuration;
            Color tempColor = darkFader.color;
            tempColor.a = Mathf.Lerp(0f, 1f, timer);
            darkFader.color = tempColor;
            yield return null;
        }
    }

    private IEnumerator BlackFaderFadeOut()
    {
        float timer = 0f;
        while (timer < 1f)
        {
            timer += Time.deltaTime / fadeOutDuration;
            Color tempColor = darkFader.color;
            tempColor.a = Mathf.Lerp(1f, 0f, timer);
            darkFader.color = tempColor;
            yield return null;
        }
    }

    private IEnumerator ChangeStorySprite(bool delay = true)
    {
        // The next button is disabled during the change, and isChangingStory blocks overlapping
        // calls. With delay, the page swaps under a fully black fader, so the new sprite is
        // revealed as it fades out; the first page skips both fades. The old text is cleared
        // before the fade-out, and the first line starts only after it.
        isChangingStory = true;
        buttonNext.interactable = false;

        if (delay)
            yield return BlackFaderFadeIn();

        currPage++;
        currTextPage = 0;
        storyImage.sprite = storyIntroCutsceneDatas[currPage].cutsceneSprite;
        textDialogueAnimator.ClearText();

        if (delay)
            yield return BlackFaderFadeOut();

        ChangeText();

        buttonNext.interactable = true;
        isChangingStory = false;
    }

    #endregion
}

/// <summary>
/// One story page: its sprite and the dialogue lines that InitLocalization fills at runtime.
/// </summary>
[System.Serializable]
public class IntroCutsceneData
{
    public Sprite cutsceneSprite;
    [ReadOnly] public List<string> cutsceneDialogues;
}
