// Stand-in for the TMPro namespace (TextMesh Pro): only named by a using line in src/, so a marker type
// keeps the namespace in existence.
namespace TMPro
{
    internal static class NamespaceMarker
    {
    }
}
