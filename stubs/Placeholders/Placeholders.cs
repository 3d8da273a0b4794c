// Stand-in for libraries the game only imports (TextMesh Pro, Cinemachine, NaughtyAttributes, RSG Promise, Stan's Assets Foundation, UnityExtension): one placeholder type per namespace, so `using X;` compiles; and UnityCommon's coroutine extension.
namespace TMPro { public static class NamespacePlaceholder { } }
namespace Cinemachine { public static class NamespacePlaceholder { } }
namespace NaughtyAttributes { public static class NamespacePlaceholder { } }
namespace RSG { public static class NamespacePlaceholder { } }
namespace RSG.Promises { public static class NamespacePlaceholder { } }
namespace SA.Foundation.Templates { public static class NamespacePlaceholder { } }
namespace UnityCommon
{
    public static class IEnumeratorExtensions
    {
        /// <summary>Runs the routine as a UniRx micro coroutine (one step a frame).</summary>
        public static void StartUpdateMicroCoroutine(this System.Collections.IEnumerator routine) =>
            UniRx.MainThreadDispatcher.StartUpdateMicroCoroutine(routine);
    }
}
namespace UnityExtension { public static class NamespacePlaceholder { } }
