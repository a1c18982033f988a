// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic (Unity engine): colour, material and render state of a UI element.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Material m_Material;
        [SerializeField] private Color m_Color = Color.white;

        [System.NonSerialized] private CanvasRenderer m_CanvasRenderer;

        public static Material defaultGraphicMaterial
        {
            get { return Canvas.GetDefaultCanvasMaterial(); }
        }

        public virtual Material defaultMaterial
        {
            get { return defaultGraphicMaterial; }
        }

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color.Equals(value))
                    return;
                m_Color = value;
                SetVerticesDirty();
            }
        }

        /// <summary>The material set on this graphic, else the default UI material.</summary>
        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set
            {
                if (m_Material == value)
                    return;
                m_Material = value;
                SetMaterialDirty();
            }
        }

        /// <summary>The material after every IMaterialModifier on this object has modified it.</summary>
        public virtual Material materialForRendering
        {
            get
            {
                Material current = material;
                foreach (IMaterialModifier modifier in GetComponents<IMaterialModifier>())
                    current = modifier.GetModifiedMaterial(current);
                return current;
            }
        }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                if (m_CanvasRenderer == null)
                {
                    m_CanvasRenderer = GetComponent<CanvasRenderer>();
                    if (m_CanvasRenderer == null)
                        m_CanvasRenderer = gameObject.AddComponent<CanvasRenderer>();
                }
                return m_CanvasRenderer;
            }
        }

        public virtual void SetAllDirty()
        {
            SetVerticesDirty();
            SetMaterialDirty();
        }

        /// <summary>Geometry is not built by the stand-in; nothing to redo.</summary>
        public virtual void SetVerticesDirty()
        {
        }

        /// <summary>
        /// Rebuilds the material at once (Unity does it before the next render): the renderer gets
        /// materialForRendering, so material modifiers run. Ignored while inactive, as in Unity.
        /// </summary>
        public virtual void SetMaterialDirty()
        {
            if (!IsActive())
                return;
            UpdateMaterial();
        }

        protected virtual void UpdateMaterial()
        {
            if (!IsActive())
                return;
            canvasRenderer.SetMaterial(materialForRendering, 0);
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
