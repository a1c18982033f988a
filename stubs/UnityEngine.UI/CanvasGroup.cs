// Stand-in for UnityEngine.CanvasGroup (Unity engine): group alpha, interactable and raycast blocking for a UI subtree.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        private float m_Alpha = 1f;

        /// <summary>Kept within 0..1.</summary>
        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        /// <summary>When false, Selectables in the group do not respond.</summary>
        public bool interactable { get; set; } = true;

        /// <summary>When false, the group's objects receive no pointer events.</summary>
        public bool blocksRaycasts { get; set; } = true;

        public bool ignoreParentGroups { get; set; }
    }
}
