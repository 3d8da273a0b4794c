// Stand-in for ProCamera2D (Com.LuisPedroFonseca.ProCamera2D): each LateUpdate the camera moves towards its targets' weighted position, then the position overriders (extensions) adjust it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public enum EaseType { EaseInOut, EaseOut, EaseIn, Linear }

    public interface IPositionOverrider
    {
        Vector3 OverridePosition(float deltaTime, Vector3 originalPosition);
        int POOrder { get; set; }
    }

    [Serializable]
    public class CameraTarget
    {
        public Transform TargetTransform;
        public float TargetInfluenceH = 1f, TargetInfluenceV = 1f;
        public Vector2 TargetOffset;
        // Influence fades in after AddCameraTarget and out before RemoveCameraTarget takes it away.
        [NonSerialized] internal float fade = 1f, fadeDuration;
        [NonSerialized] internal bool removing;
    }

    public class ProCamera2D : MonoBehaviour
    {
        static ProCamera2D instance;

        public List<CameraTarget> CameraTargets = new List<CameraTarget>();
        public bool FollowHorizontal = true, FollowVertical = true;
        public float HorizontalFollowSmoothness = 0.15f, VerticalFollowSmoothness = 0.15f;
        [NonSerialized] readonly List<IPositionOverrider> overriders = new List<IPositionOverrider>();

        public static ProCamera2D Instance
        {
            get { return instance != null ? instance : (instance = FindObjectOfType<ProCamera2D>()); }
        }

        public Camera GameCamera { get { return GetComponent<Camera>(); } }

        /// <summary>The orthographic view's width and height in world units.</summary>
        public Vector2 ScreenSizeInWorldCoordinates
        {
            get
            {
                var cam = GameCamera;
                if (cam == null) return Vector2.zero;
                // Only the orthographic size is used here, while ProCamera2D also works out the
                // view size for a perspective camera.
                float height = cam.orthographicSize * 2f;
                return new Vector2(height * cam.aspect, height);
            }
        }

        void Awake() { instance = this; }

        public CameraTarget AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f, float duration = 0f, Vector2 targetOffset = default(Vector2))
        {
            var target = new CameraTarget
            {
                TargetTransform = targetTransform, TargetInfluenceH = targetInfluenceH, TargetInfluenceV = targetInfluenceV,
                TargetOffset = targetOffset, fade = duration > 0 ? 0f : 1f, fadeDuration = duration,
            };
            CameraTargets.Add(target);
            return target;
        }

        public void RemoveCameraTarget(Transform targetTransform, float duration = 0f)
        {
            foreach (var target in CameraTargets.Where(t => t.TargetTransform == targetTransform).ToList()) Remove(target, duration);
        }

        public void RemoveAllCameraTargets(float duration = 0f)
        {
            foreach (var target in CameraTargets.ToList()) Remove(target, duration);
        }

        void Remove(CameraTarget target, float duration)
        {
            if (duration <= 0) { CameraTargets.Remove(target); return; }
            target.removing = true;
            target.fadeDuration = duration;
        }

        public void AddPositionOverrider(IPositionOverrider overrider)
        {
            if (overriders.Contains(overrider)) return;
            overriders.Add(overrider);
            overriders.Sort((a, b) => a.POOrder.CompareTo(b.POOrder));
        }

        public void RemovePositionOverrider(IPositionOverrider overrider) { overriders.Remove(overrider); }

        /// <summary>
        /// The movement always runs in LateUpdate here, while ProCamera2D can also run it in
        /// FixedUpdate or leave it to be driven manually.
        /// </summary>
        void LateUpdate()
        {
            float dt = Time.deltaTime;
            Vector3 position = transform.position;
            Vector3 goal = position;
            float sumH = 0, sumV = 0, x = 0, y = 0;
            foreach (var target in CameraTargets.ToList())
            {
                if (target.fadeDuration > 0) target.fade = Mathf.Clamp01(target.fade + (target.removing ? -dt : dt) / target.fadeDuration);
                if (target.removing && target.fade <= 0) { CameraTargets.Remove(target); continue; }
                if (target.TargetTransform == null) continue;
                Vector3 p = target.TargetTransform.position;
                float h = target.TargetInfluenceH * target.fade, v = target.TargetInfluenceV * target.fade;
                x += (p.x + target.TargetOffset.x) * h; sumH += h;
                y += (p.y + target.TargetOffset.y) * v; sumV += v;
            }
            if (FollowHorizontal && sumH > 0) goal.x = x / sumH;
            if (FollowVertical && sumV > 0) goal.y = y / sumV;
            position.x = Follow(position.x, goal.x, HorizontalFollowSmoothness, dt);
            position.y = Follow(position.y, goal.y, VerticalFollowSmoothness, dt);
            foreach (var overrider in overriders.ToList())
                if (!(overrider is UnityEngine.Object o) || o != null) position = overrider.OverridePosition(dt, position);
            transform.position = position;
        }

        // Covers about 95% of the way in three times the smoothness.
        static float Follow(float from, float to, float smoothness, float dt)
        {
            return smoothness <= 0 ? to : from + (to - from) * (1f - Mathf.Exp(-dt / smoothness));
        }
    }

    /// <summary>Base of the camera's extensions: ProCamera2D is the camera they extend.</summary>
    public abstract class BasePC2D : MonoBehaviour
    {
        [NonSerialized] ProCamera2D pc;

        public ProCamera2D ProCamera2D
        {
            get
            {
                if (pc == null) pc = GetComponent<ProCamera2D>();
                if (pc == null) pc = Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance;
                return pc;
            }
            set { pc = value; }
        }

        internal static float Ease(EaseType type, float t)
        {
            t = Mathf.Clamp01(t);
            switch (type)
            {
                case EaseType.EaseIn: return StandInLibs.EaseCurves.In(StandInLibs.EaseCurves.Kind.Quad, t);
                case EaseType.EaseOut: return StandInLibs.EaseCurves.Out(StandInLibs.EaseCurves.Kind.Quad, t);
                case EaseType.EaseInOut: return StandInLibs.EaseCurves.InOut(StandInLibs.EaseCurves.Kind.Quad, t);
                default: return t;
            }
        }
    }
}

namespace Com.LuisPedroFonseca.ProCamera2D.TopDownShooter
{
    /// <summary>Placeholder: the game only imports this namespace.</summary>
    internal static class TopDownShooterNamespace { }
}
