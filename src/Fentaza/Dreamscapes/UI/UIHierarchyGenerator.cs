using System.Collections.Generic;
using ES2Types;
using Fentaza.Dreamscapes.Environment;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;


namespace Fentaza.Dreamscapes.UI {
  /// <summary>
  /// UIHierarchy generator.
  /// 1. Instantiate WindowGroupPrefab
  /// 2. Instantiate WindowPrefabs to WindowGroup
  /// 3. Inject all necessary components related to UIModel
  /// 4. Initialize UIModel
  /// 5. Set Default State UIModel
  /// </summary>
  public class UIHierarchyGenerator : MonoBehaviour {
    public Transform windowGroupParent_Environment;
    public Transform windowGroupParent_MatchThree;
    public UISettings uiSettings;

    [Inject]
    private DiContainer _container;

    [Inject]
    private UIModel _uiModel;

    [HideInInspector]
    public static System.Action onUIHierarchyFinished;

    /// <summary>
    /// The event fires last, after the windows exist and UIModel.Init has run. Its listeners change
    /// UI state, so they depend on both.
    /// </summary>
    private void Start() {
      //bind for camera helper
      //is required in main menu window group view controller
      //which causes execution delay when injected directly without binding
      CanvasCameraAssignHelper environmentCameraAssignHelper = windowGroupParent_Environment.GetComponent<CanvasCameraAssignHelper>();

      _container.Bind<CanvasCameraAssignHelper>().WithId("EnvironmentCameraHelper").FromInstance(environmentCameraAssignHelper).AsSingle();

      GenerateHierarchy();
      InitUIModel();

      if (onUIHierarchyFinished != null) {
        onUIHierarchyFinished();
      }
    }
    private void GenerateHierarchy() {
      GenerateWindowGroup();
    }

    /**
      * Generates from 'WindowStructList', and instantiate WindowGroup prefab and childed to 'parent'
      */
    private void GenerateWindowGroup() {
      Transform parentWindowGroup;

      Scene currentScene = SceneManager.GetActiveScene();
      // Unknown scene names fall back to the environment parent.
      switch (currentScene.name) {
        case SOLLERIOConstants.Scenes.Productions.ENVIRONMENT:
          parentWindowGroup = windowGroupParent_Environment;
          break;
        case SOLLERIOConstants.Scenes.Productions.GAMEPLAY:
          parentWindowGroup = windowGroupParent_MatchThree;
          break;
        default:
          parentWindowGroup = windowGroupParent_Environment;
          break;
      }

      // Only the first entry matching the active scene is built. With no match, no windows are
      // created.
      foreach (SceneWindowGroupStruct sceneWindowGroupStruct in uiSettings.sceneWindowGroupStruct) {
        if (sceneWindowGroupStruct.sceneName == SceneManager.GetActiveScene().name) {
          foreach (WindowGroupStruct windowGroupPrefab in sceneWindowGroupStruct.windowGroupList) {
            GameObject windowGroupGO = _container.InstantiatePrefab(windowGroupPrefab.windowGroupPrefab, parentWindowGroup);
            windowGroupGO.transform.localPosition = Vector3.zero;
            // Renamed to drop the "(Clone)" suffix Unity adds on instantiation.
            windowGroupGO.name = windowGroupPrefab.name;

            GenerateWindow(windowGroupPrefab.windowList, windowGroupGO.transform);
          }
          break;
        }
      }
    }

    private void GenerateWindow(List<WindowStruct> windowList, Transform windowGroupTransform) {
      foreach (WindowStruct windowStruct in windowList) {
        GameObject windowGO = _container.InstantiatePrefab(windowStruct.windowPrefab, windowGroupTransform);
        windowGO.transform.localPosition = Vector3.zero;

        //we need to inject dependency from parent gameobject
        ZenjectBinding[] zenjectBindings = windowGO.GetComponentsInChildren<ZenjectBinding>();
        if (zenjectBindings != null) {
          foreach (ZenjectBinding zenjectBind in zenjectBindings) {
            foreach (Component v in zenjectBind.Components) {
              // Bound only after this window was instantiated and injected. Windows built earlier
              // did not receive these components.
              _container.Bind(v.GetType()).FromInstance(v).AsSingle();
              // The out-of-moves window asks for its scene's confirm window by this interface.
              if (v is IConfirmPlayOnWindow) {
                _container.Bind<IConfirmPlayOnWindow>().FromInstance((IConfirmPlayOnWindow)v);
              }
            }
          }
        }

        //hide/unhide window group and setup UIModel state
        windowGO.SetActive(true);
        {
          //set inactive canvas component based on window struct
          Canvas canvasGO = windowGO.GetComponentInChildren<Canvas>();
          if (canvasGO != null) {
            canvasGO.enabled = windowStruct.isCanvasEnabledOnInit;
            // Override sorting lets this nested canvas use its own order in layer instead of its
            // parent's.
            canvasGO.overrideSorting = true;
            canvasGO.sortingOrder = windowStruct.orderInLayer;
          } else {
            Debug.LogWarningFormat("[UI] Canvas component is not found in {0} game object", windowGO.name);
          }

          //also set inactive it's child
          windowGO.SetActive(windowStruct.isEnabledOnInit);

          //grab BehaviourContainer in windowBehaviour component and do UIModelBind();
          UIWindowBehaviour uiWindowBehaviour = windowGO.GetComponentInChildren<UIWindowBehaviour>();
          if (uiWindowBehaviour != null) {
            _uiModel.AssignWindowBehaviour(uiWindowBehaviour);
          } else {
            Debug.LogWarningFormat("[UI] UIWindowBehaviour component is not found in {0} game object", windowGO.name);
          }
        }
      }
    }

    /// <summary>
    /// Builds one more window after the hierarchy exists, under the match-three or the environment
    /// parent.
    /// </summary>
    public void AddUIWindow(WindowStruct windowStruct, bool isMatchThree) {
      GenerateWindow(new List<WindowStruct> { windowStruct }, isMatchThree ? windowGroupParent_MatchThree : windowGroupParent_Environment);
    }

    private void InitUIModel() {
      _uiModel.Init();
    }
  }
}
