/*
 * Plays a burst of pooled rule particles each time a play-on purchase is signalled. The coroutine
 * reads how many turns a continue adds and turns that into a spawn count using the match-three
 * settings. It then spawns one particle with a sound per step, waiting ruleLimitDelay between
 * steps.
 */
using System.Collections;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.Audio;
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes.MatchThreeSignal;

public class RuleParticleEffect : MonoBehaviour
{
    [Inject(Id = "DynamicPoolExplosion")]
    private DynamicPoolManager _dynamicPoolManager;

    [Inject]
    private BuyPlayOnSignal buyPlayOnSignal;

    [Inject]
    private MatchThreeSetting matchThreeSetting;

    [Inject]
    private GameConfigGetter gameConfigGetter;

    public GameObject ruleParticleEffectPrefab;

    private Coroutine coroutineRuleEffect;

    #region Unity Functions

    void OnEnable()
    {
        buyPlayOnSignal.Listen(HandlePlayOnTrigger);
    }

    void OnDisable()
    {
        buyPlayOnSignal.Unlisten(HandlePlayOnTrigger);
    }

    #endregion

    private void HandlePlayOnTrigger()
    {
        // A new purchase stops the running burst, so its remaining spawns are dropped; particles
        // already spawned stay.
        if (coroutineRuleEffect != null)
        {
            StopCoroutine(coroutineRuleEffect);
        }

        coroutineRuleEffect = StartCoroutine(Coroutine_StartRuleEffect());
    }

    private IEnumerator Coroutine_StartRuleEffect()
    {
        int addRule = (int)gameConfigGetter.GameConfig_Gameplay_GetAddTurnPerContinue().Value;

        // Example: 6 added turns with ruleLimitMoveSpeed 2 gives 3 spawns.
        int animationCount = Mathf.CeilToInt(addRule / matchThreeSetting.ruleLimitMoveSpeed);
        // One WaitForSeconds instance is reused for every step.
        WaitForSeconds waitDelay = new WaitForSeconds(matchThreeSetting.ruleLimitDelay);

        for (int i = 0; i < animationCount; i++)
        {
            AudioControlManager.Instance.uiAudioManager.PlayAudioPlayOnEffect();
            _dynamicPoolManager.SpawnObject(ruleParticleEffectPrefab, transform.position);
            yield return waitDelay;
        }
    }
}
