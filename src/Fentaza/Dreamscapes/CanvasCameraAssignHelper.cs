using UnityEngine;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// Sits on a window group parent and points the canvases under it at a camera found by name.
    /// </summary>
    public class CanvasCameraAssignHelper : MonoBehaviour
    {
        public void AssignCamera(string cameraName)
        {
            GameObject cameraObject = GameObject.Find(cameraName);
            Camera camera = cameraObject != null ? cameraObject.GetComponent<Camera>() : null;
            if (camera == null)
            {
                Debug.LogWarningFormat("[UI] Camera {0} is not found", cameraName);
                return;
            }

            foreach (Canvas canvas in GetComponentsInChildren<Canvas>(true))
            {
                canvas.worldCamera = camera;
            }
        }
    }
}
