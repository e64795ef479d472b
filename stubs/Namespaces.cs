// Stand-in for engine namespaces the game only imports (using) without naming a type from them.
// A namespace exists in metadata only through a type, so each holds one internal marker.

namespace UnityEngine.SceneManagement
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.Networking
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.SocialPlatforms
{
    internal static class NamespaceMarker
    {
    }
}
