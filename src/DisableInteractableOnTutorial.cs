/*
 * Keeps the Selectable on this GameObject non-interactable until the match-three tutorial has
 * ended: Start copies the stored tutorialEnd flag, and the tutorial-end signal later turns
 * interaction on.
 */
using Fentaza.Dreamscapes;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class DisableInteractableOnTutorial : MonoBehaviour
{
    [Inject]
    private TutorialEndSignal _tutorialEndSignal;
    [Inject]
    private BookKeepingMatchThreeData bookKeepingMatchThreeData;

    private Selectable interactable;

    private void Awake()
    {
        interactable = GetComponent<Selectable>();
    }

    private void Start()
    {
        interactable.interactable = bookKeepingMatchThreeData.tutorialEnd;
        // Unlistened in OnDestroy, so the signal keeps no handler for a destroyed object.
        _tutorialEndSignal.Listen(OnTutorialEnd);
    }

    private void OnDestroy()
    {
        _tutorialEndSignal.Unlisten(OnTutorialEnd);
    }

    private void OnTutorialEnd()
    {
        interactable.interactable = true;
    }
}
