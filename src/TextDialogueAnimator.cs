/*
 * Types a dialogue string into a Text element frame by frame, and a tap either reveals the full
 * line or, once it is shown, finishes it. ChangeText arrives directly or through an optional
 * injected signal and restarts the typing coroutine. FinishDialogue, bound to the hit-area button,
 * uses the animating flag to choose between revealing and finishing. Finishing invokes the Unity
 * event and, only in the environment scene, advances the optional dialogue controller.
 */
using DG.Tweening;
using RedBlueGames.Tools.TextTyper;
using System;
using System.Collections;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using Dreamscapes.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Serialization;
using Zenject;

public class TextDialogueAnimator : MonoBehaviour
{
    private Coroutine coroutineTextDialogue;
    private string reservedText;
    /// <summary>
    /// A float, so fractional progress builds up over frames before the next character appears.
    /// </summary>
    private float currIndex;
    [HideInInspector]
    public bool animating;
    public float letterCharacterPerTick = 20f;
    
    public Text textDialogue;
    public Button buttonHitArea;
    public UnityEvent eventOnFinishedDialogue;

    [InjectOptional]
    private ChangeDialogueTextSignal _changeDialogueTextSignal;
    [InjectOptional]
    private DialogueUIController _dialogueController;



    bool isDelayingFinishDialogue = false;
    const float DELAY_FINISH_DIALOGUE = 0.5f;

    private void OnEnable()
    {

    }

    private void OnDisable()
    {

    }

    private void Awake()
    {
        if (_changeDialogueTextSignal != null)
        {
            _changeDialogueTextSignal.Listen(ChangeText);
        }
        if (buttonHitArea != null)
        {
            buttonHitArea.onClick.AddListener(FinishDialogue);
        }
        
        
    }

    private void OnDestroy()
    {
        if (_changeDialogueTextSignal != null)
        {
            _changeDialogueTextSignal.Unlisten(ChangeText);
        }
        if (buttonHitArea != null)
        {
            buttonHitArea.onClick.RemoveListener(FinishDialogue);
        }
        
    }

    public void ClearText()
    {
        textDialogue.text = string.Empty;
    }

    public void ChangeText(string text)
    {
        reservedText = text;

        if (animating)
        {
            // Stops a typing run still in progress so two coroutines never write the text at once.
            StopCoroutine(coroutineTextDialogue);
        }

        textDialogue.text = string.Empty;

        coroutineTextDialogue = StartCoroutine(AnimateText());
    }

    public void FinishDialogue()
    {
        if (animating)
        {
            StopCoroutine(coroutineTextDialogue);

            textDialogue.text = reservedText;

            // The guard keeps repeated taps from starting several delay coroutines.
            if (!isDelayingFinishDialogue)
            {
                StartCoroutine(HackDelayFinishDialogue());
            }
        }
        else
        {
            eventOnFinishedDialogue.Invoke();
            
            if (_dialogueController != null)
            {
                // The controller is advanced only in the environment scene; elsewhere only the
                // Unity event fires.
                if (SceneManager.GetActiveScene().name == SOLLERIOConstants.Scenes.Productions.ENVIRONMENT)
                {
                    _dialogueController.ContinueDialogueLine();
                }
            }
        }
    }

    /// <summary>
    /// Keeps the dialogue marked as animating for a short delay after it was skipped.
    /// </summary>
    IEnumerator HackDelayFinishDialogue()
    {
        // While this waits, animating stays true, so a second tap within the half second only
        // re-reveals the line instead of finishing it.
        isDelayingFinishDialogue = true;
        yield return new WaitForSeconds(DELAY_FINISH_DIALOGUE);

        isDelayingFinishDialogue = false;
        animating = false;
    }

    IEnumerator AnimateText()
    {
        animating = true;
        currIndex = 0;

        // Example: at 20 characters per second and 60 frames per second, each frame adds about
        // 0.33. A new character appears roughly every third frame, and a 40-character line takes
        // two seconds.
        while (currIndex < reservedText.Length)
        {
            currIndex += Time.deltaTime * letterCharacterPerTick;

            // Clamps the last step so Substring never asks for more characters than the text has.
            if (currIndex > reservedText.Length)
            {
                currIndex = reservedText.Length;
            }
            textDialogue.text = reservedText.Substring(0, (int) currIndex);

            yield return null;
        }

        textDialogue.text = reservedText;

        animating = false;
    }
}
