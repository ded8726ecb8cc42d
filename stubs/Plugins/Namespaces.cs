// Stand-in for outside utility plug-ins: the namespaces HandyUnityLibrary and UnityExtensions, which
// the game imports but takes nothing from.

namespace HandyUnityLibrary
{
    // A namespace exists only with a type in it; this one is a placeholder.
    internal static class NamespacePlaceholder
    {
    }
}

namespace UnityExtensions
{
    // A namespace exists only with a type in it; this one is a placeholder.
    internal static class NamespacePlaceholder
    {
    }
}
