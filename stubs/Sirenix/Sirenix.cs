// Stand-in for Odin Inspector (Sirenix.OdinInspector, Sirenix.Serialization, Sirenix.Utilities): only imported by the game, so one placeholder type per namespace.
namespace Sirenix.OdinInspector { public static class NamespacePlaceholder { } }
namespace Sirenix.Serialization { public static class NamespacePlaceholder { } }
namespace Sirenix.Utilities { public static class NamespacePlaceholder { } }
