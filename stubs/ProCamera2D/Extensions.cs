// Stand-in for ProCamera2D's extensions: pan by drag, zoom by pinch, numeric boundaries, cinematics through targets, and timed transitions.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    /// <summary>Dragging moves a pan target ("PC2DPanTarget") that the camera follows. A two-finger pinch scales the
    /// orthographic size by the change of the fingers' spread, from half to twice the size the camera started with
    /// (ProCamera2D's default MaxZoomInAmount and MaxZoomOutAmount), never wider or taller than the numeric boundaries in use.</summary>
    public class ProCamera2DPanAndZoom : BasePC2D
    {
        public bool AllowPan = true, AllowZoom = true;
        /// <summary>
        /// These are fixed constants here, whereas ProCamera2D exposes MaxZoomInAmount and
        /// MaxZoomOutAmount as settings.
        /// </summary>
        const float MaxZoomInAmount = 2f, MaxZoomOutAmount = 2f;
        [NonSerialized] Transform panTarget;
        [NonSerialized] Vector3 lastScreen;
        [NonSerialized] bool dragging;
        [NonSerialized] float startSize, lastSpread;

        void Start()
        {
            if (ProCamera2D != null && ProCamera2D.GameCamera != null) startSize = ProCamera2D.GameCamera.orthographicSize;
        }

        void OnEnable()
        {
            if (ProCamera2D == null) return;
            if (panTarget == null) panTarget = new GameObject("PC2DPanTarget").transform;
            Vector3 camera = ProCamera2D.transform.position;
            panTarget.position = new Vector3(camera.x, camera.y, panTarget.position.z);
            ProCamera2D.AddCameraTarget(panTarget);
        }

        void OnDisable()
        {
            dragging = false;
            if (ProCamera2D != null && panTarget != null) ProCamera2D.RemoveCameraTarget(panTarget);
        }

        /// <summary>
        /// Only left-button drag and a two-finger pinch are handled. ProCamera2D's component also
        /// zooms with the mouse wheel and has pan-speed settings, which this stub lacks.
        /// </summary>
        void Update()
        {
            var cam = ProCamera2D != null ? ProCamera2D.GameCamera : null;
            if (cam == null || panTarget == null) return;
            Vector3 now = Input.mousePosition;
            if (Input.touchCount > 1)
            {
                Pinch(cam);
                dragging = false;
                lastScreen = now;
                return;
            }
            lastSpread = 0;
            if (Input.GetMouseButtonDown(0))
                dragging = AllowPan && (EventSystem.current == null || !EventSystem.current.IsPointerOverGameObject());
            else if (dragging && AllowPan && Input.GetMouseButton(0))
            {
                Vector3 delta = cam.ScreenToWorldPoint(lastScreen) - cam.ScreenToWorldPoint(now);
                panTarget.position += new Vector3(delta.x, delta.y, 0);
            }
            if (!Input.GetMouseButton(0) || !AllowPan) dragging = false;
            lastScreen = now;
        }

        void Pinch(Camera cam)
        {
            float spread = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
            if (AllowZoom && lastSpread > 0 && spread > 0 && startSize > 0)
            {
                float max = startSize * MaxZoomOutAmount;
                var boundaries = GetComponent<ProCamera2DNumericBoundaries>();
                if (boundaries != null && boundaries.enabled) max = Mathf.Min(max, boundaries.LargestSize(cam.aspect));
                // The size scales by the inverse of the spread's change. For example, fingers
                // moving from 100 to 200 pixels apart turn size 5 into 2.5, clamped between
                // startSize/2 and the smaller of startSize*2 and the boundaries' limit.
                cam.orthographicSize = Mathf.Clamp(cam.orthographicSize * lastSpread / spread, startSize / MaxZoomInAmount, max);
            }
            lastSpread = spread;
        }
    }

    /// <summary>Keeps the camera's view inside the boundaries that are used.</summary>
    public class ProCamera2DNumericBoundaries : BasePC2D, IPositionOverrider
    {
        public bool UseTopBoundary, UseBottomBoundary, UseLeftBoundary, UseRightBoundary;
        public float TopBoundary = 10f, BottomBoundary = -10f, LeftBoundary = -10f, RightBoundary = 10f;

        public int POOrder { get; set; } = 2000;

        void OnEnable() { if (ProCamera2D != null) ProCamera2D.AddPositionOverrider(this); }
        void OnDisable() { if (ProCamera2D != null) ProCamera2D.RemovePositionOverrider(this); }

        /// <summary>The largest orthographic size whose view fits between the boundaries used in pairs.</summary>
        internal float LargestSize(float aspect)
        {
            float size = float.MaxValue;
            if (UseTopBoundary && UseBottomBoundary) size = (TopBoundary - BottomBoundary) / 2f;
            if (UseLeftBoundary && UseRightBoundary) size = Mathf.Min(size, (RightBoundary - LeftBoundary) / 2f / aspect);
            return size;
        }

        public Vector3 OverridePosition(float deltaTime, Vector3 originalPosition)
        {
            // The view is clamped hard at the boundaries; ProCamera2D's elastic boundary option
            // has no counterpart in this stub.
            if (!enabled) return originalPosition;
            Vector2 half = ProCamera2D.ScreenSizeInWorldCoordinates / 2f;
            originalPosition.x = Clamp(originalPosition.x, UseLeftBoundary, LeftBoundary + half.x, UseRightBoundary, RightBoundary - half.x);
            originalPosition.y = Clamp(originalPosition.y, UseBottomBoundary, BottomBoundary + half.y, UseTopBoundary, TopBoundary - half.y);
            return originalPosition;
        }

        // A view wider than both boundaries is centred between them.
        static float Clamp(float v, bool useMin, float min, bool useMax, float max)
        {
            if (useMin && useMax && min > max) return (min + max) / 2f;
            if (useMin && v < min) v = min;
            if (useMax && v > max) v = max;
            return v;
        }
    }

    [Serializable]
    public class CinematicTarget
    {
        public Transform TargetTransform;
        public float EaseInDuration = 1f;
        /// <summary>Seconds to stay; negative stays until Stop.</summary>
        public float HoldDuration = 1f;
        /// <summary>1 keeps the size, 2 halves the orthographic size.</summary>
        public float Zoom = 1f;
        public EaseType EaseType = EaseType.EaseOut;
    }

    [Serializable]
    public class CinematicEvent : UnityEvent<int> { }

    /// <summary>Moves the camera through the targets (ease in, reached, hold), then back to where it follows.</summary>
    public class ProCamera2DCinematics : BasePC2D, IPositionOverrider
    {
        public List<CinematicTarget> CinematicTargets = new List<CinematicTarget>();
        public float EndDuration = 1f;
        public EaseType EndEaseType = EaseType.EaseOut;
        public UnityEvent OnCinematicStarted = new UnityEvent();
        public CinematicEvent OnCinematicTargetReached = new CinematicEvent();
        public UnityEvent OnCinematicFinished = new UnityEvent();

        [NonSerialized] int index;
        [NonSerialized] float elapsed, startSize, fromSize;
        [NonSerialized] bool holding;
        [NonSerialized] Vector3 from, current, follow;

        [field: NonSerialized] public bool IsPlaying { get; private set; }
        public int POOrder { get; set; } = 3000;

        public void Play()
        {
            if (IsPlaying || ProCamera2D == null) return;
            IsPlaying = true;
            index = 0; elapsed = 0; holding = false;
            from = current = follow = ProCamera2D.transform.position;
            var cam = ProCamera2D.GameCamera;
            startSize = fromSize = cam != null ? cam.orthographicSize : 5f;
            ProCamera2D.AddPositionOverrider(this);
            OnCinematicStarted.Invoke();
        }

        public void Stop()
        {
            if (!IsPlaying) return;
            Finish();
        }

        void Finish()
        {
            IsPlaying = false;
            ProCamera2D.RemovePositionOverrider(this);
            SetSize(startSize);
            OnCinematicFinished.Invoke();
        }

        void SetSize(float size)
        {
            var cam = ProCamera2D.GameCamera;
            if (cam != null) cam.orthographicSize = size;
        }

        void Update()
        {
            if (!IsPlaying) return;
            elapsed += Time.deltaTime;
            if (index >= CinematicTargets.Count)
            {
                float t = EndDuration > 0 ? elapsed / EndDuration : 1f;
                current = Vector3.Lerp(from, follow, Ease(EndEaseType, t));
                SetSize(Mathf.Lerp(fromSize, startSize, Ease(EndEaseType, t)));
                if (t >= 1f) Finish();
                return;
            }
            var target = CinematicTargets[index];
            if (!holding)
            {
                Vector3 to = target.TargetTransform != null ? target.TargetTransform.position : from;
                to.z = from.z;
                float t = target.EaseInDuration > 0 ? elapsed / target.EaseInDuration : 1f;
                current = Vector3.Lerp(from, to, Ease(target.EaseType, t));
                SetSize(Mathf.Lerp(fromSize, startSize / (target.Zoom > 0 ? target.Zoom : 1f), Ease(target.EaseType, t)));
                if (t < 1f) return;
                holding = true;
                elapsed = 0;
                OnCinematicTargetReached.Invoke(index);
                return;
            }
            if (target.HoldDuration < 0 || elapsed < target.HoldDuration) return;
            holding = false;
            elapsed = 0;
            index++;
            from = current;
            var cam = ProCamera2D.GameCamera;
            fromSize = cam != null ? cam.orthographicSize : startSize;
        }

        public Vector3 OverridePosition(float deltaTime, Vector3 originalPosition)
        {
            if (!IsPlaying) return originalPosition;
            follow = originalPosition;
            return new Vector3(current.x, current.y, originalPosition.z);
        }
    }

    /// <summary>Timed screen transitions: the Ended callbacks run when their duration has passed.</summary>
    public class ProCamera2DTransitionsFX : BasePC2D
    {
        static ProCamera2DTransitionsFX instance;

        public float DurationEnter = 0.5f, DurationExit = 0.5f;
        public Action OnTransitionEnterStarted, OnTransitionEnterEnded, OnTransitionExitStarted, OnTransitionExitEnded;

        [NonSerialized] float left;
        [NonSerialized] bool entering, running;

        public static ProCamera2DTransitionsFX Instance
        {
            get { return instance != null ? instance : (instance = FindObjectOfType<ProCamera2DTransitionsFX>()); }
        }

        void Awake() { instance = this; }

        public void TransitionEnter() { Begin(true, DurationEnter, OnTransitionEnterStarted); }
        public void TransitionExit() { Begin(false, DurationExit, OnTransitionExitStarted); }

        void Begin(bool enter, float duration, Action started)
        {
            entering = enter;
            left = duration;
            running = true;
            started?.Invoke();
        }

        /// <summary>
        /// Only counts down and invokes the callbacks; unlike ProCamera2D's transitions, nothing is
        /// drawn over the view.
        /// </summary>
        void Update()
        {
            if (!running) return;
            left -= Time.deltaTime;
            // Starting a new transition before this one ends replaces it, so the earlier
            // transition's Ended callback never runs.
            if (left > 0) return;
            running = false;
            (entering ? OnTransitionEnterEnded : OnTransitionExitEnded)?.Invoke();
        }
    }
}
