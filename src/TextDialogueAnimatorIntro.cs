/*
 * Offers the same tap-to-reveal, tap-to-finish dialogue box, but hands the typing to a TextTyper
 * component on the same object. ChangeText starts typing with a fixed delay per character and
 * marks animating. FinishDialogue skips the typer while animating; otherwise it fires the finish
 * event and, in the environment scene, advances the dialogue controller.
 */
using DG.Tweening;
using RedBlueGames.Tools.TextTyper;
using System;
using System.Linq;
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
public class TextDialogueAnimatorIntro : MonoBehaviour
{
    private string reservedText;
    private int currIndex;
    [HideInInspector]
    public bool animating;
    /// <summary>
    /// Seconds between printed characters, passed to TextTyper on each ChangeText.
    /// </summary>
    [SerializeField] float printDelay = 0.1f;

    public Text textDialogue;
    public Button buttonHitArea;
    public UnityEvent eventOnFinishedDialogue;
    private TextTyper textTyper;

    [InjectOptional]
    private ChangeDialogueTextSignal _changeDialogueTextSignal;
    [InjectOptional]
    private DialogueUIController _dialogueController;

    private void OnEnable()
    {

    }

    private void OnDisable()
    {
        
    }

    private void Awake()
    {
        // Looked up once; ChangeText and FinishDialogue use it without a null check, so the
        // component must be present.
        textTyper = GetComponent<TextTyper>();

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

    /// <summary>
    /// Within this class, animating is cleared only here and in the skip branch of FinishDialogue.
    /// </summary>
    public void StopAnimate()
    {
        animating = false;
    }

    public void ClearText()
    {
        textDialogue.text = string.Empty;
    }

    public void ChangeText(string text)
    {
        reservedText = text;

        textDialogue.text = string.Empty;

        animating = true;
        textTyper.TypeText(text, printDelay);
    }

    public void FinishDialogue()
    {
        if (animating)
        {
            textTyper.Skip();
            animating = false;
        }
        else
        {
            eventOnFinishedDialogue.Invoke();
            
            if (_dialogueController != null)
            {
                if (SceneManager.GetActiveScene().name == SOLLERIOConstants.Scenes.Productions.ENVIRONMENT)
                {
                    _dialogueController.ContinueDialogueLine();
                }
            }
        }
    }
}
