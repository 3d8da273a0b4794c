// Stand-in for libraries the game only imports (TextMesh Pro, Cinemachine, NaughtyAttributes, RSG Promise, Stan's Assets Foundation, UnityCommon, UnityExtension): one placeholder type per namespace, so `using X;` compiles.
namespace TMPro { public static class NamespacePlaceholder { } }
namespace Cinemachine { public static class NamespacePlaceholder { } }
namespace NaughtyAttributes { public static class NamespacePlaceholder { } }
namespace RSG { public static class NamespacePlaceholder { } }
namespace RSG.Promises { public static class NamespacePlaceholder { } }
namespace SA.Foundation.Templates { public static class NamespacePlaceholder { } }
namespace UnityCommon { public static class NamespacePlaceholder { } }
namespace UnityExtension { public static class NamespacePlaceholder { } }
