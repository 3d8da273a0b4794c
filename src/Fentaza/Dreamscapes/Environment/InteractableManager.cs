/*
 * Routes EasyTouch gestures to scene objects and drives the long-press path into the decorate
 * window. A simple tap is passed to every ISimpleTapHandler on the picked object unless a dialogue
 * is open. A long tap on the landmark of a finished Decorate quest fills a bar for half a second,
 * then opens the decorate window and moves the camera to the landmark. When the decorate window
 * shows or hides, camera pan/zoom and the main canvas are turned off or back on, except while
 * slate cinematics are playing. Event subscriptions are added in OnEnable and removed in OnDisable
 * in matching pairs.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;
using System;
using System.Linq;
using Zenject;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using Fentaza.Dreamscapes.Environment.UI;
using Fentaza.Dreamscapes.UI;
using UnityEngine.Events;
using Dreamscapes;
using Dreamscapes.Quest;
using Dreamscapes.UI;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using Vellaro.Extension;
using UniRx;

namespace Fentaza.Dreamscapes.Environment
{
    public class InteractableManager : MonoBehaviour
    {
        [Inject]
        EnvironmentQuestManager environmentQuestManager;

        [Inject]
        NewDecorateFillBar decorateFillBar;

        [Inject]
        DecorateWindow decorateWindow;

        [Inject]
        LandmarksContainer landmarkModelContainer;

        [Inject]
        UIEvent uiEvent;

        [Inject]
        DialogueUIController dialogueController;

        [Inject]
        QuestSystem questSystem;

        [Inject]
        SlateCinematicsController slateCinematicsController;

        [Inject]
        TutorialManager tutorialManager;

        [SerializeField]
        private UnityEvent onDecorateSelection;

        [SerializeField]
        private bool debugMode;

        [Inject]
        private PlayerStateData playerStateData;

        private ProCamera2DPanAndZoom panAndZoom;

        private ProCamera2DNumericBoundaries cameraBoundaries;

        void OnEnable()
        {
            EasyTouch.On_SimpleTap += OnSimpleTap;
            EasyTouch.On_LongTapStart += OnLongTapStart;
            EasyTouch.On_LongTapEnd += OnLongTapEnd;
            
            decorateWindow.OnShowBegins += OnDecorateWindowShow;
            decorateWindow.OnHideBegins += OnDecorateWindowHide;
        }

        void OnDisable()
        {
            EasyTouch.On_SimpleTap -= OnSimpleTap;
            EasyTouch.On_LongTapStart -= OnLongTapStart;
            EasyTouch.On_LongTapEnd -= OnLongTapEnd;
            
            decorateWindow.OnShowBegins -= OnDecorateWindowShow;
            decorateWindow.OnHideBegins -= OnDecorateWindowHide;
        }

        void Awake()
        {
            // Camera components are taken once from the ProCamera2D singleton. They are used by
            // the window show/hide handlers and the long-tap camera move.
            panAndZoom = ProCamera2D.Instance.GetComponent<ProCamera2DPanAndZoom>();
            cameraBoundaries = ProCamera2D.Instance.GetComponent<ProCamera2DNumericBoundaries>();
        }

        void Start()
        {
            if (debugMode)
            {
                Debug.LogWarning("InteractableManager is in Debug Mode");
            }
        }

        void OnSimpleTap(Gesture gesture)
        {
            if (dialogueController.IsDialogueOpen)
            {
                return;
            }

            if (gesture.pickedObject == null)
            {
                return;
            }

            // GetComponents looks only at the picked object itself, so handlers must sit on the
            // same object as the collider that was hit.
            var simpleTapHandlers = gesture.pickedObject.GetComponents<ISimpleTapHandler>();
            for (int i = 0; i < simpleTapHandlers.Length; i++)
            {
                simpleTapHandlers[i].OnSimpleTap(gesture);
            }
        }

        void OnLongTapStart(Gesture gesture)
        {
            // Nothing happens while EnvironmentQuestManager is running a finished-quest sequence.
            if (!environmentQuestManager.IsFinishedQuestEventPlaying)
            {
                if (gesture.pickedObject == null)
                {
                    return;
                }

                // Players below level 3 cannot start redecorating this way.
                if (playerStateData.level.Value < 3)
                {
                    Debug.LogWarning("Player haven't taught how to redecorate !");
                    return;
                }

                // The search covers the picked object and its ancestors, so hitting a child part
                // still finds its landmark element.
                LandmarkElement landmarkElement = gesture.pickedObject.GetComponentInParent<LandmarkElement>();
                if (landmarkElement == null)
                {
                    return;
                }
                // The element's SelectedKey is used as a quest id, and only Decorate goals go on.
                Quest quest = questSystem.GetQuest(landmarkElement.SelectedKey);
                if (quest.Goal != Quest.GoalType.Decorate)
                {
                    return;
                }

                // Debug mode skips the rule that the quest must already be finished.
                if (!debugMode)
                {
                    List<ObscuredString> finishedQuest = questSystem.GetFinishedQuests().ToList();
                    if (!finishedQuest.Exists(l => l == landmarkElement.SelectedKey))
                    {
                        return;
                    }
                }
                
                decorateFillBar.Activate(true);
                // The bar is placed at the current pointer position, adjusted by the bar's own
                // rect height.
                Vector2 position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                position = position.ByY(decorateFillBar.RectTransform.rect.height);
                decorateFillBar.SetPosition(position);

                // After the 0.5 second fill, the bar hides, onDecorateSelection fires and the
                // landmark's preview opens in the decorate window.
                decorateFillBar.TweenSlider(0.5f, () =>
                {
                    decorateFillBar.Activate(false);
                    onDecorateSelection.Invoke();
                    LandmarkBehaviour landmark = landmarkModelContainer.GetLandmark(landmarkElement.Id);
                    if (landmark != null)
                    {
                        decorateWindow.Show();
                        decorateWindow.SetPreview(landmark, landmarkElement.Id);
                        
                        // Boundaries are off during the one-second move and come back on in its
                        // completion callback. The target keeps the camera's z, so only x and y
                        // change.
                        cameraBoundaries.enabled = false;
                        Transform cameraTransform = Camera.main.gameObject.transform;
                        var target = new Vector3(landmarkElement.transform.position.x,
                            landmarkElement.transform.position.y, cameraTransform.position.z);
                        cameraTransform.DOMove(target, 1).OnComplete(() =>
                        {
                            cameraBoundaries.enabled = true;
                        }).Play();
                    }
                    else
                    {
                        Debug.LogWarning("No Landmark with id " + landmarkElement.Id + " found");
                    }
                });
            }
        }

        void OnLongTapEnd(Gesture gesture)
        {
            // Only a long-tap end that picked an object hides the fill bar.
            if (gesture.pickedObject == null)
            {
                return;
            }

            decorateFillBar.Activate(false);
        }

        void OnDecorateWindowShow(Vellaro.UI.UIWindow value)
        {
            // While slate cinematics are active and playing, showing or hiding the window leaves
            // pan/zoom and the main canvas as they are. The same guard applies on hide.
            if (slateCinematicsController.IsActiveAndPlaying)
            {
                Debug.Log("Cinematics is active and playing");
                return;
            }

            panAndZoom.AllowPan = false;
            panAndZoom.AllowZoom = false;
            uiEvent.TriggerSetMainCanvasVsibility(false);
        }

        void OnDecorateWindowHide(Vellaro.UI.UIWindow value)
        {
            if (slateCinematicsController.IsActiveAndPlaying)
            {
                Debug.Log("Cinematics is active and playing");
                return;
            }

            panAndZoom.AllowPan = true;
            panAndZoom.AllowZoom = true;
            uiEvent.TriggerSetMainCanvasVsibility(true);
        }
    }
}
