/*
 * Runs the main menu and its handoff to the level selection canvas. A static flag records that the
 * menu has already started once in this process, so any later Start skips the menu animation and
 * opens level selection directly. Play shows a particle effect, waits, then turns the menu
 * animator's On flag off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CanvasMainMenu : MonoBehaviour
{
    [HideInInspector]
    public static bool IsLoaded;

    Animator _animator;
    bool isOn;
    public CanvasChooseLevel canvasSelectLevel;

    public Button buttonPlay;
    public GameObject particlePlayButton;


    void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    void Start()
    {
        if (IsLoaded)
        {
            _animator.enabled = false;
            canvasSelectLevel.SetCanvasActive(true);
            isOn = false;
        }
        else
        {
            IsLoaded = true;
            buttonPlay.gameObject.SetActive(true);
        }

    }
    #region  //---- Play ----

    public void Play()
    {
        buttonPlay.interactable = false;
        StartCoroutine(WaitForParticlePlay());
    }

    public float transitionToSelectLevelTime = 0.5f;
    IEnumerator WaitForParticlePlay()
    {
        particlePlayButton.SetActive(true);

        yield return new WaitForSeconds(transitionToSelectLevelTime);

        _animator.SetBool("On", false);
        particlePlayButton.SetActive(false);
    }
    #endregion


    public void OnMainMenuAnimationEnd()
    {
        // isOn flips on every call and level selection opens each time it becomes false; starting
        // from false, the first call sets it true and the second opens level selection.
        isOn = !isOn;
        if (!isOn)
        {
            canvasSelectLevel.SetCanvasActive(true);
        }
    }
}
