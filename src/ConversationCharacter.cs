/*
 * Switches a character's animation between focus and not-focus clips as conversation events
 * arrive. While enabled, each instance listens to the static
 * ConversationCharacterSignal.OnConversationStart event and compares the animator it receives with
 * its own. Only the matching character plays its focus clip; the others play not-focus.
 */
using UnityEngine;

/// <summary>
/// Script for handling the character animation during conversation
/// </summary>
public class ConversationCharacter : MonoBehaviour {

    [SerializeField] private Animator _thisAnimator;

    [SerializeField] private AnimationClip OnCharacterFocus;
    [SerializeField] private AnimationClip OnCharacterNotFocus;

    /// <summary>
    /// Resolves the animator in order: the assigned field, then this object, then its children.
    /// Start and the event handler both rely on it being found.
    /// </summary>
    private void Awake()
    {
        if (_thisAnimator == null) {
            _thisAnimator = GetComponent<Animator>();
        }
        if (_thisAnimator == null) {
            _thisAnimator = GetComponentInChildren<Animator>();
        }
    }

    // Use this for initialization
    void Start () {
        _thisAnimator.Play(OnCharacterNotFocus.name);
    }

    private void OnEnable()
    {
        ConversationCharacterSignal.OnConversationStart += OnConversationEventReceived;
    }

    private void OnDisable () {
        ConversationCharacterSignal.OnConversationStart -= OnConversationEventReceived;
    }

    private void OnConversationEventReceived (bool isFocus, Animator targetAnimator) {
        // this is when someone is focus in conversation
        if (isFocus) {
            if (targetAnimator == _thisAnimator) {
                _thisAnimator.Play(OnCharacterFocus.name);
            } else {
                _thisAnimator.Play(OnCharacterNotFocus.name);
            }
        } else {
            _thisAnimator.Play(OnCharacterNotFocus.name);
        }
    }
}
