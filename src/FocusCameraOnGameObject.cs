/*
 * Asks the injected cinematics controller to move the camera to this object's position plus an
 * offset. This runs on Start if triggerOnStart is set. eventOnCameraArrive is raised on arrival.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using Zenject;

public class FocusCameraOnGameObject : MonoBehaviour
{
    [Inject]
    Fentaza.Dreamscapes.Environment.NewCinematicsController newCinematicsController;

    public bool triggerOnStart;
    public Vector3 offset;
    public bool isUISpace;
    public float duration = 1f;

    public UnityEvent eventOnCameraArrive;

    private void Start()
    {
        if (triggerOnStart)
        {
            FocusCameraOnTarget();
        }
    }

    public void FocusCameraOnTarget()
    {
        Vector3 target = transform.position;
        if (isUISpace)
        {
            // In UI space the position is a screen point, and its z is read as the distance from
            // the main camera; the offset is then added in world units.
            target = Camera.main.ScreenToWorldPoint(target);
        }
        target += offset;

        newCinematicsController.MoveCameraTo(target, duration, OnCameraArrive);
    }

    private void OnCameraArrive()
    {
        if (eventOnCameraArrive != null)
        {
            eventOnCameraArrive.Invoke();
        }
    }

}
