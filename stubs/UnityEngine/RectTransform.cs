// Stand-in for UnityEngine.RectTransform (Unity engine): UI rectangle with anchors, pivot and size relative to the parent's rect.
namespace UnityEngine
{
	/// <summary>
	/// The pivot sits at anchoredPosition from the anchor reference point (the anchors' box in the
	/// parent's rect, interpolated by the pivot when the anchors are apart); the size is the anchors' box
	/// plus sizeDelta. Without a RectTransform parent the anchors' box is empty.
	/// </summary>
	public sealed class RectTransform : Transform
	{
		public enum Axis
		{
			Horizontal = 0,
			Vertical = 1
		}

		internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
		internal Vector2 m_SizeDelta = new Vector2(100f, 100f);
		internal Vector2 m_AnchoredPosition;

		internal RectTransform()
		{
		}

		public Vector2 anchoredPosition
		{
			get { return m_AnchoredPosition; }
			set { m_AnchoredPosition = value; }
		}

		public Vector2 sizeDelta
		{
			get { return m_SizeDelta; }
			set { m_SizeDelta = value; }
		}

		public Vector2 anchorMin
		{
			get { return m_AnchorMin; }
			set { m_AnchorMin = value; }
		}

		public Vector2 anchorMax
		{
			get { return m_AnchorMax; }
			set { m_AnchorMax = value; }
		}

		public Vector2 pivot
		{
			get { return m_Pivot; }
			set { m_Pivot = value; }
		}

		/// <summary>The rectangle in local space: its origin is at the pivot.</summary>
		public Rect rect
		{
			get
			{
				Vector2 size = Size();
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			Vector2 parentSize = ParentSize();
			if (axis == Axis.Horizontal)
			{
				m_SizeDelta.x = size - parentSize.x * (m_AnchorMax.x - m_AnchorMin.x);
			}
			else
			{
				m_SizeDelta.y = size - parentSize.y * (m_AnchorMax.y - m_AnchorMin.y);
			}
		}

		private Vector2 Size()
		{
			Vector2 parentSize = ParentSize();
			return new Vector2(
				parentSize.x * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x,
				parentSize.y * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y);
		}

		private Vector2 ParentSize()
		{
			var parentRect = m_Parent as RectTransform;
			return parentRect != null ? parentRect.rect.size : Vector2.zero;
		}

		private Vector2 AnchorReference()
		{
			var parentRect = m_Parent as RectTransform;
			if (parentRect == null)
			{
				return Vector2.zero;
			}
			Rect r = parentRect.rect;
			return new Vector2(
				r.x + r.width * (m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x),
				r.y + r.height * (m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y));
		}

		internal override Vector3 GetLocalPosition()
		{
			Vector2 p = AnchorReference() + m_AnchoredPosition;
			return new Vector3(p.x, p.y, m_LocalPosition.z);
		}

		internal override void SetLocalPosition(Vector3 value)
		{
			Vector2 reference = AnchorReference();
			m_AnchoredPosition = new Vector2(value.x - reference.x, value.y - reference.y);
			m_LocalPosition.z = value.z;
		}

		internal override void CopyPoseFrom(Transform other)
		{
			base.CopyPoseFrom(other);
			var r = other as RectTransform;
			if (r != null)
			{
				m_AnchorMin = r.m_AnchorMin;
				m_AnchorMax = r.m_AnchorMax;
				m_Pivot = r.m_Pivot;
				m_SizeDelta = r.m_SizeDelta;
				m_AnchoredPosition = r.m_AnchoredPosition;
			}
		}
	}
}
