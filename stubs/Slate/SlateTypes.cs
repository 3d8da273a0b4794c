// Stand-in for Slate (Paradox Notion cutscenes): attributes, TransformSpace, EaseType/Easing, sections; and a holder for fields typed with the game's enums.
using System;
using StandInLibs;
using UnityEngine;

namespace Slate
{
    [AttributeUsage(AttributeTargets.Class)] public class CategoryAttribute : Attribute { public readonly string category; public CategoryAttribute(string category) { this.category = category; } }
    [AttributeUsage(AttributeTargets.Class)] public class NameAttribute : Attribute { public readonly string name; public NameAttribute(string name) { this.name = name; } }
    [AttributeUsage(AttributeTargets.Class)] public class DescriptionAttribute : Attribute { public readonly string description; public DescriptionAttribute(string description) { this.description = description; } }
    [AttributeUsage(AttributeTargets.Class)] public class IconAttribute : Attribute { public readonly string iconName; public IconAttribute(string iconName) { this.iconName = iconName; } }
    [AttributeUsage(AttributeTargets.Class)] public class UniqueElementAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class AttachableAttribute : Attribute { public readonly Type[] types; public AttachableAttribute(params Type[] types) { this.types = types; } }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public class AnimatableParameterAttribute : Attribute { }

    public enum TransformSpace { CutsceneSpace, ActorSpace, WorldSpace, World = WorldSpace }

    /// <summary>
    /// Only four curves here; Slate's EaseType offers many more.
    /// </summary>
    public enum EaseType { Linear, QuadraticIn, QuadraticOut, QuadraticInOut }

    public static class Easing
    {
        public static float Ease(EaseType type, float from, float to, float t)
        {
            t = Mathf.Clamp01(t);
            float e = type == EaseType.QuadraticIn ? EaseCurves.In(EaseCurves.Kind.Quad, t)
                : type == EaseType.QuadraticOut ? EaseCurves.Out(EaseCurves.Kind.Quad, t)
                : type == EaseType.QuadraticInOut ? EaseCurves.InOut(EaseCurves.Kind.Quad, t) : t;
            return from + (to - from) * e;
        }

        public static Vector3 Ease(EaseType type, Vector3 from, Vector3 to, float t)
        {
            return new Vector3(Ease(type, from.x, to.x, t), Ease(type, from.y, to.y, t), Ease(type, from.z, to.z, t));
        }
    }

    /// <summary>A point in time SkipCurrentSection jumps to.</summary>
    [Serializable]
    public class Section
    {
        public float time;
    }
}

namespace Slate.Actions.Cameras
{
    /// <summary>Placeholder: the game only imports this namespace.</summary>
    internal static class CamerasNamespace { }
}

namespace UnityEngine.StandIn
{
    /// <summary>A stand-in field typed with one of the game's enums (the game is built after the stand-ins): holds the
    /// value, converts from any enum and compares with one.</summary>
    [Serializable]
    public struct GameEnum
    {
        public int value;

        public static implicit operator GameEnum(Enum e) { return new GameEnum { value = e == null ? 0 : Convert.ToInt32(e) }; }
        public static bool operator ==(GameEnum a, Enum b) { return !ReferenceEquals(b, null) && a.value == Convert.ToInt32(b); }
        public static bool operator !=(GameEnum a, Enum b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is GameEnum g ? g.value == value : obj is Enum e && this == e; }
        public override int GetHashCode() { return value; }
        public override string ToString() { return value.ToString(); }
    }
}
