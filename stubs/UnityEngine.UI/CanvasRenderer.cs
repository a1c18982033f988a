// Stand-in for UnityEngine.CanvasRenderer (Unity engine): a UI element's render state (alpha, cull, material); nothing is drawn.
namespace UnityEngine
{
    public sealed class CanvasRenderer : Component
    {
        private float m_Alpha = 1f;
        private Material m_Material;

        public bool cull { get; set; }

        public void SetAlpha(float alpha)
        {
            m_Alpha = alpha;
        }

        public float GetAlpha()
        {
            return m_Alpha;
        }

        public void SetMaterial(Material material, int index)
        {
            m_Material = material;
        }

        public Material GetMaterial()
        {
            return m_Material;
        }
    }
}
