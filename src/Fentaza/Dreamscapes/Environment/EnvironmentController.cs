/*
 * Runs once when the environment scene starts. It logs the load time under StopwatchKey,
 * initializes the areas, passes their decoration objects to the decorations manager, and then
 * starts the entry transition with the UI camera assignment as its callback.
 */
using System;
using Vellaro;
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes.Environment
{
    public class SignalPlayerMovement : Signal<SignalPlayerMovement, Vector3>{}

    public class EnvironmentController : IInitializable
    {
        /// <summary>
        /// Initialize stops the stopwatch under this key, and the key is public so other code can
        /// use the same one.
        /// </summary>
        public const string StopwatchKey = "EnvironmentScene";
        readonly AreasManager areasManager;
        readonly DecorationsManager decorationsManager;

        [Inject]
        NewTransitionsController transitionsController;

        [InjectOptional]
        LoadingViewController loadingViewController;
        
        [Inject]
        DiContainer diContainer;

        public EnvironmentController(
            AreasManager areasManager,
            DecorationsManager decorationsManager
        )
        {
            this.areasManager = areasManager;
            this.decorationsManager = decorationsManager;
        }

        public CanvasCameraAssignHelper UiCameraAssigner
        {
            get
            {
                // Resolved from the container on every read, by the id EnvironmentCameraHelper;
                // Zenject throws if nothing is bound under that id.
                return diContainer.ResolveId<CanvasCameraAssignHelper>("EnvironmentCameraHelper");
            }
        }

        public void Initialize()
        {
            Debug.Log("Load time: " + SimpleStopwatch.Stop(StopwatchKey));

            areasManager.Initialize();
            decorationsManager.SetDecorationObjects(areasManager.GetDecorationObjects());
            
            transitionsController.Enter(
                ()=>
                {
                    UiCameraAssigner.AssignCamera("UICamera-Environment");
                }
            );

        }
    }
}
