// Stand-in for UnityEngine.CanvasRenderer (Unity engine): a UI element's render state (alpha, cull, material); nothing is drawn.
namespace UnityEngine
{
    public sealed class CanvasRenderer : Component
    {
        public bool cull { get; set; }

        public void SetAlpha(float alpha)
        {
        }

        public void SetMaterial(Material material, int index)
        {
        }
    }
}
