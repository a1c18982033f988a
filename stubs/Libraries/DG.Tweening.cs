// Stand-in for the DG.Tweening namespace (DOTween library): only named by a using line in src/, so a
// marker type keeps the namespace in existence.
namespace DG.Tweening
{
    internal static class NamespaceMarker
    {
    }
}
