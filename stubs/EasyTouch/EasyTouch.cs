// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): gestures read from Input each frame (a short press is a simple tap, a press held past longTapTime a long tap), the picked object being the collider under the finger.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public Vector2 position, startPosition;
        /// <summary>Seconds since the finger went down.</summary>
        public float actionTime;
        public GameObject pickedObject;
        public bool isOverGui;
    }

    public class EasyTouch : MonoBehaviour
    {
        public delegate void SimpleTapHandler(Gesture gesture);
        public delegate void LongTapStartHandler(Gesture gesture);
        public delegate void LongTapEndHandler(Gesture gesture);

        static EasyTouch instance;
        static SimpleTapHandler simpleTap;
        static LongTapStartHandler longTapStart;
        static LongTapEndHandler longTapEnd;

        /// <summary>Seconds a still press takes to become a long tap.</summary>
        public float longTapTime = 1f;
        /// <summary>Pixels a finger may move and still tap.</summary>
        public float StationaryTolerance = 15f;

        [NonSerialized] bool down, moved, longTap;
        [NonSerialized] Gesture current;

        // Subscribing makes sure a (hidden) EasyTouch is running, as the scene's EasyTouch object would be.
        public static event SimpleTapHandler On_SimpleTap { add { Ensure(); simpleTap += value; } remove { simpleTap -= value; } }
        public static event LongTapStartHandler On_LongTapStart { add { Ensure(); longTapStart += value; } remove { longTapStart -= value; } }
        public static event LongTapEndHandler On_LongTapEnd { add { Ensure(); longTapEnd += value; } remove { longTapEnd -= value; } }

        static void Ensure()
        {
            if (instance != null) return;
            UnityEngine.StandIn.Engine.CreateHidden("EasyTouch", typeof(EasyTouch));
        }

        void Awake() { if (instance == null) instance = this; }

        void Update()
        {
            if (instance != this) return;
            Vector2 position = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                down = true; moved = false; longTap = false;
                current = new Gesture { position = position, startPosition = position };
                Pick(current);
                return;
            }
            if (!down) return;
            current.actionTime += Time.deltaTime;
            current.position = position;
            if ((position - current.startPosition).magnitude > StationaryTolerance) moved = true;
            if (Input.GetMouseButton(0))
            {
                if (!moved && !longTap && current.actionTime >= longTapTime)
                {
                    longTap = true;
                    longTapStart?.Invoke(current);
                }
                return;
            }
            down = false;
            if (longTap) longTapEnd?.Invoke(current);
            else if (!moved) simpleTap?.Invoke(current);
        }

        // The top 2D collider under the point (a 3D collider hit by the camera ray otherwise); nothing over the UI.
        static void Pick(Gesture g)
        {
            g.isOverGui = EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
            var cam = Camera.main;
            if (g.isOverGui || cam == null) return;
            Vector3 world = cam.ScreenToWorldPoint(g.position);
            Vector2 point = world, e = new Vector2(1e-4f, 1e-4f);
            Collider2D top = null;
            foreach (var c in Physics2D.OverlapAreaAll(point - e, point + e))
                if (top == null || c.transform.position.z < top.transform.position.z) top = c; // as OverlapPoint: the lowest z
            if (top != null) { g.pickedObject = top.gameObject; return; }
            RaycastHit hit3D;
            if (Physics.Raycast(cam.ScreenPointToRay(g.position), out hit3D)) g.pickedObject = hit3D.collider.gameObject;
        }
    }
}
