/*
 * Runs at match start. OnSystemStart instantiates each initial booster's view prefab at the board
 * centre, and OnSystemRunning then waits frame by frame until every one of those views has been
 * destroyed before calling StopAction. Separately, from Initialize to Dispose it listens for the
 * init-booster signal and spawns the configured effect from the explosion pool at each explosive
 * tile it is given.
 */
using System.Collections;
using System.Collections.Generic;
using Zenject;

using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.MatchThreeSignal;

namespace Fentaza.Dreamscapes
{
    public class BoosterViewSystem : MatchThreePostStartBaseSystem
    {
        [Inject] BookKeepingMatchThreeLoadData _bookKeepingMatchThreeLoadData;
        [Inject] MatchThreeSpecialAsset _matchThreeSpecialAsset;
        [Inject] MatchThreeSetting _matchThreeSetting;
        [Inject] InitBoosterSpawnedSignal _initBoosterSpawnedSignal;

        [Inject(Id = "DynamicPoolExplosion")] protected DynamicPoolManager _dynamicPoolManager;

        /// <summary>
        /// Holds only views that were actually instantiated and is filled once in OnSystemStart;
        /// destroyed entries stay in the list and compare equal to null.
        /// </summary>
        List<UnityEngine.GameObject> boosterViewObjectList;

        public override void Initialize()
        {
            base.Initialize();
            _initBoosterSpawnedSignal.Listen(HandleInitBoosterSpawned);
        }

        public override void Dispose()
        {
            base.Dispose();
            _initBoosterSpawnedSignal.Unlisten(HandleInitBoosterSpawned);
        }

        public override void OnSystemStart()
        {
            boosterViewObjectList = new List<UnityEngine.GameObject>();
            
            // Null initial boosters leave the list empty, so OnSystemRunning stops at once.
            if (_bookKeepingMatchThreeLoadData.initBoosters != null)
            {
                int objListCount = _bookKeepingMatchThreeLoadData.initBoosters.Count;
                for (int i = 0; i < objListCount; i++)
                {
                    if (_bookKeepingMatchThreeLoadData.initBoosters[i].boosterViewPrefab != null)
                    {
                        boosterViewObjectList.Add(UnityEngine.Object.Instantiate(_bookKeepingMatchThreeLoadData.initBoosters[i].boosterViewPrefab, _matchThreeSetting.centerPosition, UnityEngine.Quaternion.identity) );
                    }
                }
            }
        }

        public override IEnumerator OnSystemRunning()
        {
            // The count is read once; this is sufficient because nothing adds to the list after
            // OnSystemStart.
            int boosterViewCount = boosterViewObjectList.Count;

            if (boosterViewCount > 0)
            {
                bool isAllBoosterViewDestroyed = false;

                while (!isAllBoosterViewDestroyed)
                {
                    // Assumes every view is gone until the first live view is found; Unity's
                    // overloaded null test treats destroyed objects as null.
                    isAllBoosterViewDestroyed = true;

                    for (int i = 0; i < boosterViewCount; i++)
                    {
                        if (boosterViewObjectList[i] != null)
                        {
                            isAllBoosterViewDestroyed = false;
                            break;
                        }
                    }

                    // Waits one frame between checks, so the views can be destroyed elsewhere
                    // while this loop polls.
                    yield return null;
                }
            }

            // Reached both after the wait and directly when there were no views.
            StopAction();

            yield return null;
        }

        public override void OnSystemFinished()
        {
        }

        #region Event Methods
        void HandleInitBoosterSpawned(List<ExplosiveTile> expTiles)
        {
            // Without a configured effect asset the signal is ignored; otherwise one effect is
            // spawned per tile.
            if (_matchThreeSpecialAsset.spawnInitBoosterEffect == null)
            {
                return;
            }

            if (expTiles != null)
            {
                for (int i = 0; i < expTiles.Count; i++)
                {
                    _dynamicPoolManager.SpawnObject(_matchThreeSpecialAsset.spawnInitBoosterEffect, expTiles[i].transform.position);
                }
            }
        }
        #endregion Event Methods
    }
}
