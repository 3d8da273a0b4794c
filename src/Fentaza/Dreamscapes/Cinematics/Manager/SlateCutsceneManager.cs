/*
 * Loads quest cutscene prefabs from Resources when the static load event fires, instantiates them
 * under a container, and plays them while hiding the main menu UI. When a cutscene finishes it is
 * destroyed, unused assets are unloaded, and the container is searched for a waiting PreDecorate
 * cutscene to play next. Skip requests are passed to the given cutscene, and the global Cutscene
 * start and stop events toggle the main canvas and fire the finished event. All subscriptions
 * exist only while this component is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fentaza.Dreamscapes.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using Slate;
using Spine;

namespace Fentaza.Dreamscapes.Cinematics.Manager
{
    public class SlateCutsceneManager : MonoBehaviour
    {
        public Transform cutsceneContainer;
        const string RESOURCE_PATH = "Cutscene/";
        string questId = string.Empty;
        Cutscene cutscene;
        GameObject _cutsceneGO;
        /// <summary>
        /// Optional injection: every UI call checks for null, so the manager also runs without a
        /// UIEvent binding.
        /// </summary>
        [InjectOptional] UIEvent uiEvent;

        private void OnEnable()
        {
            SlateCutsceneEvent.OnLoadCutsceneEvent += LoadCutscene;
            SlateCutsceneEvent.OnSkipCutsceneEvent += SkipCutscene;
            Cutscene.OnCutsceneStarted += CutsceneStarted;
            Cutscene.OnCutsceneStopped += CutsceneComplete;
        }

        private void OnDisable()
        {
            SlateCutsceneEvent.OnLoadCutsceneEvent -= LoadCutscene;
            SlateCutsceneEvent.OnSkipCutsceneEvent -= SkipCutscene;
            Cutscene.OnCutsceneStarted -= CutsceneStarted;
            Cutscene.OnCutsceneStopped -= CutsceneComplete;
        }

        void LoadCutscene(string questId, CutsceneType cutsceneType)
        {
            StartCoroutine(yieldLoadCutscene(questId, cutsceneType));
        }

        private IEnumerator yieldLoadCutscene(string questId, CutsceneType cutsceneType)
        {
            this.questId = questId;
            // The quest id needs at least two '-' parts, and the first character of each is
            // dropped. For example, "A2-D5-Q1" with a type value of 1 gives "Cutscene/Area 2/Day
            // 5/Cutscene_A2-D5-Q1-1".
            var questIds = questId.Split('-');
            yield return new WaitForEndOfFrame();

            var cutscenePath = RESOURCE_PATH + $"Area {questIds[0].Substring(1)}/" +
                               $"Day {questIds[1].Substring(1)}/" + "Cutscene_";
            
            var loadPrefabName = cutscenePath + questId + $"-{(int) cutsceneType}";

            // Goes through the cache, so a repeated path returns the stored result, including a
            // stored null.
            var cutsceneToInstantiate = ResourceDictionary.Load<Cutscene>(loadPrefabName);
            yield return new WaitForEndOfFrame();

            if (cutsceneToInstantiate != null)
            {
                cutscene = Instantiate(cutsceneToInstantiate, cutsceneContainer);
            }
            else
            {
                Debug.LogError("Cutscene not found!!!");
                yield break;
            }

            // Strips Unity's "(Clone)" suffix so the instance keeps the prefab's name.
            cutscene.name = cutscene.name.Replace("(Clone)", string.Empty);
            cutscene.defaultStopMode = Cutscene.StopMode.Skip;

            // PostDecorate or auto-play cutscenes start at once; the others wait in the container
            // until CheckNextCutscene finds a PreDecorate one.
            if (cutsceneType == CutsceneType.PostDecorate || cutscene.isAutoPlay)
            {
                PlayCutscene(cutscene);
            }
        }

        private void PlayCutscene(Cutscene _cutscene)
        {
            ShowHideMainMenuUI(false);

            _cutscene.Play(() =>
            {
                StartCoroutine(DestroyCutscene(_cutscene));
            });
        }

        private IEnumerator DestroyCutscene(Cutscene _cutscene)
        {
            Destroy(_cutscene.gameObject);

            // Destroy takes effect at the end of the frame, so waiting here keeps the destroyed
            // cutscene out of the unload and out of the next container search.
            yield return new WaitForEndOfFrame();

            AsyncOperation unloader = Resources.UnloadUnusedAssets();
            yield return new WaitUntil(() => unloader.isDone);

            CheckNextCutscene();
        }

        private void CheckNextCutscene()
        {
            cutscene = cutsceneContainer.GetComponentInChildren<Cutscene>();
            // A leftover cutscene that is not PreDecorate leaves the UI unchanged; an empty
            // container brings the menu back.
            if (cutscene != null && cutscene.cutsceneType == CutsceneType.PreDecorate)
            {
                ShowHideMainMenuUI(false);
                PlayCutscene(cutscene);
            }
            else if (cutscene == null)
            {
                ShowHideMainMenuUI(true);
            }
        }

        private void CutsceneStarted(Cutscene arg)
        {
            if (cutscene != null && uiEvent != null)
            {
                uiEvent.TriggerSetMainCanvasVsibility(false);
            }
        }

        private void CutsceneComplete(Cutscene arg)
        {
            if (cutscene != null)
            {
                ShowHideMainMenuUI(true);

                SlateCutsceneEvent.Fire_CutsceneFinished();
            }
        }

        void ShowHideMainMenuUI(bool show)
        {
            if (uiEvent != null)
            {
                uiEvent.TriggerSetMainCanvasVsibility(show);
            }
        }

        public void SkipCutscene(Cutscene _cutscene)
        {
            _cutscene.SkipAll();
        }
    }
}
