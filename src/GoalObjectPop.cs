/*
 * Animates a collected goal item. Respawn places it on the source object, sets its sprite and
 * fires the Pop trigger. OnAnimationEnd then starts a coroutine that waits startDelay and flies
 * the item along an arc to the goal panel's image while scaling it toward that image's size. At
 * the end the coroutine credits the panel, raises eventOnArrive and deactivates the object.
 */
using System.Collections;
using UnityEngine;
using Zenject;

public class GoalObjectPop : MonoBehaviour
{

    [Inject]
    GameController _gameController;

    private GUIPanelGoal _targetPanel;
    private Animator _animator;
    private AudioSource _audioSource;

    public Transform goalObjectTransform;
    public SpriteRenderer spriteRenderer;

    public Animator additionalAnimator;

    public event System.Action eventOnShow;
    public event System.Action eventOnArrive;

    public float startDelay;
    public Vector3 additionalScale;

    [Header("Movement Animation")]
    public float yParabolicOffset = 1.0f;
    public float timeToArrive = 0.5f;
    public float parabolicScale = 0.5f;


    private void Awake()
    {
        _animator = GetComponent<Animator>();
        _audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Rebind followed by an immediate Update makes the new controller take effect in the same
    /// frame, before Respawn sets its trigger.
    /// </summary>
    public void SetAnimator(RuntimeAnimatorController baseAnim, RuntimeAnimatorController addAnim)
    {
        if (_animator != null)
        {
            _animator.runtimeAnimatorController = baseAnim;
            _animator.Rebind();
            _animator.Update(Time.deltaTime);
        }

        if (additionalAnimator != null)
        {
            additionalAnimator.runtimeAnimatorController = addAnim;
            additionalAnimator.Rebind();
            additionalAnimator.Update(Time.deltaTime);
        }
    }

    public void Respawn(Transform trans, Sprite sprite, GUIPanelGoal targetPanel)
    {
        transform.position = trans.position;
        goalObjectTransform.rotation = trans.rotation;
        goalObjectTransform.localScale = trans.localScale;

        spriteRenderer.sprite = sprite;

        _targetPanel = targetPanel;

        _animator.SetTrigger("Pop");
        if (eventOnShow != null) eventOnShow();
    }

    public void OnAnimationEnd()
    {
        StartCoroutine(MovingToTargetPanel());
    }

    private IEnumerator MovingToTargetPanel()
    {
        float timer = 0;

        // This delay does not check the pause state, unlike the flight below.
        while (timer < startDelay)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        _animator.applyRootMotion = true;

        timer = 0;
        Vector3 originPos = transform.position;
        Vector3 targetPos = _targetPanel.imageGoal.transform.position;

        Vector3 originScale = goalObjectTransform.localScale;
        Vector3 targetScale = _targetPanel.imageGoal.transform.lossyScale + additionalScale;

        while (timer < 1.0f)
        {
            // While the game is paused, the item holds still and the timer stops, but the loop
            // keeps yielding each frame.
            if(_gameController.currentGameState != GameState.ON_PAUSE)
            {
                // Both offsets follow sin(π·t), which is zero at the start and end and peaks at
                // t=0.5, so midway the item is yParabolicOffset above the straight line and
                // parabolicScale larger.
                float yOffset = Mathf.Sin(Mathf.PI * timer) * yParabolicOffset;
                float scaleOffset = Mathf.Sin(Mathf.PI * timer) * parabolicScale;

                transform.position = Vector3.Lerp(originPos, targetPos, timer) + (Vector3.up * yOffset);
                goalObjectTransform.localScale = Vector3.Lerp(originScale, targetScale, timer) + (Vector3.one * scaleOffset);

                // With timeToArrive 0.5 at 60 frames per second, t gains about 0.033 per frame, so
                // the flight takes about 30 frames.
                timer += Time.deltaTime / timeToArrive;
                
            }
            yield return null;
        }

        // The panel is credited only after the flight ends, and the object is deactivated after
        // that.
        _targetPanel.Receive();
        if (eventOnArrive != null) eventOnArrive();

        gameObject.SetActive(false);
        yield return null;
    }
}
