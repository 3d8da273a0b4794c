/*
 * Struct that captures a Transform's world position, world rotation and local scale, and writes
 * them back in GetSerializedData.
 */
using System;
using Facebook.Unity;
using Newtonsoft.Json.Linq;
using Fentaza.Dreamscapes.Environment;
using UnityEngine;
using Zenject;
using System.Linq.Expressions;

[Serializable]
public struct UnityTransformSurrogate : ISurrogateClass<Transform>
{
    public Vector3 Position;
    public Vector3 Scale;
    public Quaternion Rotation;

    public void GetSerializedData(Transform obj)
    {
        obj.SetPositionAndRotation(Position, Rotation);
        obj.localScale = Scale;
    }

    public void SetSerializedData(Transform transform)
    {
        // Position and rotation are world space but scale is local. Restoring under a different
        // parent therefore keeps the world placement but not the world size.
        Position = transform.position;
        Scale = transform.localScale;
        Rotation = transform.rotation;
    }
}
