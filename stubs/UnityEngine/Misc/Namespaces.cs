// Stand-in for small Unity namespaces the game imports without using anything from them (UnityEngine.Assertions,
// Rendering, Profiling, and the UI Extensions library): one placeholder type each, so that `using X;` compiles.
using System;

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception { }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine.Profiling
{
    public static class Profiler { }
}

namespace UnityEngine.UI.Extensions
{
    public static class UIExtensionMethods { }
}
