/*
 * Drives camera cinematics and direct camera moves through ProCamera2D. Initialize picks the scene
 * or data components and attaches the cinematic event handlers, and Dispose detaches them. The
 * handlers turn pan-and-zoom and boundaries off while a cinematic runs and back on when it
 * finishes. Play builds targets from transforms and can wait for the last one through a coroutine
 * turned into an observable. MoveCameraTo tweens the camera directly, pausing cinematics and
 * pan-and-zoom meanwhile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using UniRx;
using Cinemachine;
using UnityEngine.Playables;
using UnityEngine.Assertions;
using System;
using AdvancedInspector;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;

namespace Fentaza.Dreamscapes.Environment
{
	public class NewCinematicsController : IInitializable, IDisposable
	{
		readonly DataSettings dataSettings;
		readonly SceneSettings sceneSettings;
		[Inject] ProCamera2DPanAndZoom pc2dPanAndZoom;
		[Inject] ProCamera2DCinematics pc2dCinematics;
		[InjectOptional] LandmarksContainer landmarksContainer;
		/// <summary>
		/// Orthographic size captured in Initialize. CreateTarget uses it as the reference for
		/// zoom, so Initialize must run before any Play with targets.
		/// </summary>
		float initialCamSize;

		public NewCinematicsController(DataSettings dataSettings, SceneSettings sceneSettings)
		{
			this.dataSettings = dataSettings;
			this.sceneSettings = sceneSettings;
		}

		public Camera GameCamera { get { return ProCamera2D.Instance.GameCamera; } }

		public ProCamera2DCinematics Cinematics { get { return sceneSettings.Cinematics; } }

		public void Initialize()
		{
			initialCamSize = GameCamera.orthographicSize;
			// The swap happens before the listeners are added, so the listeners and every later
			// call go to whichever component set was chosen. Dispose therefore removes them from
			// that same component.
			if(dataSettings.IsOverrideSceneSettings())
			{
				sceneSettings.Cinematics = dataSettings.Cinematics;
				sceneSettings.PanAndZoom = dataSettings.PanAndZoom;
				sceneSettings.Boundaries = dataSettings.Boundaries;
			}
			sceneSettings.Cinematics.OnCinematicStarted.AddListener(OnCinematicsStarted);
			sceneSettings.Cinematics.OnCinematicTargetReached.AddListener(OnCinematicTargetReached);
			sceneSettings.Cinematics.OnCinematicFinished.AddListener(OnCinematicFinished);
		}
		public void Dispose()
		{
			sceneSettings.Cinematics.OnCinematicStarted.RemoveListener(OnCinematicsStarted);
			sceneSettings.Cinematics.OnCinematicTargetReached.RemoveListener(OnCinematicTargetReached);
			sceneSettings.Cinematics.OnCinematicFinished.RemoveListener(OnCinematicFinished);
		}

		public void Play()
		{
			sceneSettings.Cinematics.Play();
		}
		public void Stop()
		{
			sceneSettings.Cinematics.Stop();
		}
		public void Play(Transform[] targets, Action onFinishedCallback = null)
		{
			// Replaces any earlier targets instead of appending. Each target gets the defaults of
			// CreateTarget.
			sceneSettings.Cinematics.CinematicTargets.Clear();
			for (int i = 0; i < targets.Length; i++)
			{
				sceneSettings.Cinematics.CinematicTargets.Add(CreateTarget(targets[i]));				
			}
			
			if(onFinishedCallback != null)
			{
				// This is set up before Play so the listener is in place before any target is
				// reached. The callback runs once, after the last target or when the cinematic
				// finishes before it.
				WaitTargetsReached(sceneSettings.Cinematics.CinematicTargets.Count).ToObservable(false)
					.Subscribe(a => {
						onFinishedCallback();
					});
			}

			sceneSettings.Cinematics.Play();
		}

		/// <summary>
		/// Plays the camera over the quest's landmark; without one the callback runs at once.
		/// </summary>
		public void PlayQuestCinematics(global::Dreamscapes.Quest.Quest quest, Action onFinishedCallback)
		{
			var landmark = landmarksContainer != null ? landmarksContainer.GetLandmark(quest.LandmarkId) : null;
			if(landmark == null)
			{
				onFinishedCallback();
				return;
			}
			Play(new[] { landmark.transform }, onFinishedCallback);
		}

		public void MoveCameraTo(Transform target, float duration, Action onFinishedCallback = null)
		{
			MoveCameraTo(target.position, duration, onFinishedCallback);
		}

		/// <summary>
		/// Tweens the camera to the target's x and y; the camera keeps its own z.
		/// </summary>
		public void MoveCameraTo(Vector3 target, float duration, Action onFinishedCallback = null)
		{
			Vector3 pos = new Vector3(target.x, target.y, GameCamera.transform.position.z);
			var moveTweener = GameCamera.transform.DOMove(pos, duration);

			// Running cinematics and pan-and-zoom would fight the tween. Pan-and-zoom comes back
			// only when the move completes, and only if it was on (a window's
			// Camera2DPanAndZoomSetter keeps it off while the window shows).
			pc2dCinematics.Stop();
			bool panAndZoomWasEnabled = pc2dPanAndZoom.enabled;
			pc2dPanAndZoom.enabled = false;

			moveTweener.OnComplete(() => {
				pc2dPanAndZoom.enabled = panAndZoomWasEnabled;
				
				if(onFinishedCallback != null)
				{
					onFinishedCallback();
				}
			});

			moveTweener.Play();
		}
		/// <summary>
		/// Polls each frame until the last target index is reported or the cinematic finishes.
		/// Indices are zero-based, so with 3 targets only index 2 satisfies x+1 &gt;= 3. The
		/// temporary listeners are removed once the loop ends.
		/// </summary>
		IEnumerator WaitTargetsReached(int targetsCount)
		{
			bool isFinished = false;
			UnityEngine.Events.UnityAction<int> del = (int x) => {
				if(x+1 >= targetsCount)
					isFinished = true;
			};
			UnityEngine.Events.UnityAction onFinished = () => isFinished = true;
			sceneSettings.Cinematics.OnCinematicTargetReached.AddListener(del);
			sceneSettings.Cinematics.OnCinematicFinished.AddListener(onFinished);
			while(!isFinished)
			{
				yield return null;
			}

			sceneSettings.Cinematics.OnCinematicTargetReached.RemoveListener(del);
			sceneSettings.Cinematics.OnCinematicFinished.RemoveListener(onFinished);
		}

		CinematicTarget CreateTarget(Transform trans, float duration = 1f, float zoom = 1f, EaseType easeType = EaseType.EaseOut)
		{
			CinematicTarget target = new CinematicTarget();
			target.TargetTransform = trans;
			target.EaseInDuration = duration;
			// Scales zoom by how far the current size is from the initial size. For example, an
			// initial size of 5, a current size of 10 and a zoom of 1 give 2.
			target.Zoom = (ProCamera2D.Instance.GameCamera.orthographicSize / initialCamSize) * zoom;
			target.EaseType = easeType;

			return target;
		}
		/// <summary>
		/// Pan-and-zoom and boundaries are disabled for the whole cinematic. OnCinematicFinished
		/// re-enables both without regard to their earlier state.
		/// </summary>
		void OnCinematicsStarted()
		{
			sceneSettings.PanAndZoom.enabled = false;
			sceneSettings.Boundaries.enabled = false;
		}
		void OnCinematicTargetReached(int index)
		{

		}
		void OnCinematicFinished()
		{
			sceneSettings.PanAndZoom.enabled = true;
			sceneSettings.Boundaries.enabled = true;
		}

		[Serializable]
		public class SceneSettings
		{
			public ProCamera2DCinematics Cinematics;
			public ProCamera2DPanAndZoom PanAndZoom;
			public ProCamera2DNumericBoundaries Boundaries;
		}
		[Serializable]
		public class DataSettings
		{
			[SerializeField] bool overrideSceneSettings;

			[SerializeField, Inspect("IsOverrideSceneSettings")] ProCamera2DCinematics cinematics;
			[SerializeField, Inspect("IsOverrideSceneSettings")] ProCamera2DPanAndZoom panAndZoom;
			[SerializeField, Inspect("IsOverrideSceneSettings")] ProCamera2DNumericBoundaries boundaries;

			public ProCamera2DCinematics Cinematics { get { return cinematics; } }
			public ProCamera2DPanAndZoom PanAndZoom { get { return panAndZoom; } }
			public ProCamera2DNumericBoundaries Boundaries { get { return boundaries; } }

			public bool IsOverrideSceneSettings()
			{
				return overrideSceneSettings;
			}
		}
	}
}
