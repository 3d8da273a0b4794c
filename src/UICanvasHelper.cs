/*
 * Switches the canvas to screen-space-camera rendering using the MainCamera-tagged camera, falling
 * back to this object's own Canvas.
 */
using UnityEngine;

public class UICanvasHelper : MonoBehaviour {
  public Canvas canvas;
  private const string mainCameraTag = "MainCamera";

  private void Awake() {
    if (canvas == null) {
      canvas = GetComponent<Canvas>();
    }
  }

  void Start() {
    canvas.renderMode = RenderMode.ScreenSpaceCamera;
    canvas.worldCamera = GameObject.FindWithTag(mainCameraTag).GetComponent<Camera>();
  }
}
