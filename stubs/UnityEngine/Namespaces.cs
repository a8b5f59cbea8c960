// Stand-in for the Unity namespaces the code imports but takes no type from (UnityEngine.UI, UnityEngine.iOS, UnityEngine.Android, UnityEngine.Assertions.Must).
namespace UnityEngine.UI { public static class StandInNamespaceUI { } }
namespace UnityEngine.iOS { public static class StandInNamespaceIOS { } }
namespace UnityEngine.Android { public static class StandInNamespaceAndroid { } }
namespace UnityEngine.Assertions.Must { public static class StandInNamespaceMust { } }
