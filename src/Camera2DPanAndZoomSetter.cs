/*
 * Turns off the scene's ProCamera2D pan-and-zoom component while this object is enabled and turns
 * it back on when the object is disabled. The component is looked up once, on first use, and both
 * steps quietly do nothing if the scene has none.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using Slate;
using UnityEngine;

public class Camera2DPanAndZoomSetter : MonoBehaviour
{
    private ProCamera2DPanAndZoom _camera2DPanAndZoom;

    public ProCamera2DPanAndZoom Camera2DPanAndZoom {
        get {
            if(_camera2DPanAndZoom == null)
            {
                _camera2DPanAndZoom = FindObjectOfType<ProCamera2DPanAndZoom>();
            }
            return _camera2DPanAndZoom;
        }
    }

    private void OnEnable()
    {
        EnablePanAndZoom(false);
    }

    private void OnDisable()
    {
        EnablePanAndZoom(true);
    }

    private void EnablePanAndZoom(bool _enable)
    {
        if (Camera2DPanAndZoom != null)
        {
            Camera2DPanAndZoom.enabled = _enable;
        }
    }
}
