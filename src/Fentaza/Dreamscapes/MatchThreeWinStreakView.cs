/*
 * Plays a pooled effect on each explosive tile placed by the win-streak reward, then raises
 * IsViewFinished, which MatchThreeWinStreakRewardSystem polls before ending its step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes {
    public class MatchThreeWinStreakView : MonoBehaviour {
        [Inject (Id = "DynamicPoolExplosion")]
        protected DynamicPoolManager _dynamicPoolManager;

        public bool IsViewFinished { get; private set; }

        public GameObject changeExplosiveEffectPrefab;

        public float viewDuration = 1.5f;

        public void SpawnExplosiveEffects (List<ExplosiveTile> exp)
        {
            StartCoroutine (Coroutine_SpawnEffect (exp));
        }

        private IEnumerator Coroutine_SpawnEffect (List<ExplosiveTile> exp)
        {
            // With no tiles or no effect prefab, the coroutine sets the flag before its first
            // yield, so the view counts as finished as soon as SpawnExplosiveEffects returns.
            if (exp != null && exp.Count > 0 && changeExplosiveEffectPrefab != null) {
                this.IsViewFinished = false;

                for (int i = 0; i < exp.Count; i++) {
                    _dynamicPoolManager.SpawnObject (changeExplosiveEffectPrefab, exp [i].grid.transform.position);
                }

                // A single wait of viewDuration seconds covers all the effects; it is not repeated
                // per tile.
                yield return new WaitForSeconds (viewDuration);
            }

            this.IsViewFinished = true;
        }
    }
}
