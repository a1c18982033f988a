using UnityEngine;

namespace PagesSystem
{
	/// <summary>
	/// Sits on the root object of each page instance that PageStack creates. It is the object that
	/// PageAnimator moves and scales, and it gives PageStack the page's content, animator and
	/// sorting layer controller. A page prefab that lacks the animator or the controller gets one
	/// added.
	/// </summary>
	[DisallowMultipleComponent]
	public class Page : MonoBehaviour
	{
		private PageContent m_Content;
		private PageAnimator m_Animator;
		private PageSortingLayerController m_SortingLayerController;

		/// <summary>
		/// The page's content, on this object or below it.
		/// </summary>
		public PageContent Content
		{
			get
			{
				if (m_Content == null)
					m_Content = GetComponentInChildren<PageContent>(true);
				return m_Content;
			}
		}

		/// <summary>
		/// The animator that moves this page in and out.
		/// </summary>
		public PageAnimator Animator
		{
			get
			{
				if (m_Animator == null)
				{
					m_Animator = GetComponent<PageAnimator>();
					if (m_Animator == null)
						m_Animator = gameObject.AddComponent<PageAnimator>();
				}
				return m_Animator;
			}
		}

		/// <summary>
		/// The controller whose sorting layer the page's canvases and renderers follow.
		/// </summary>
		public PageSortingLayerController SortingLayerController
		{
			get
			{
				if (m_SortingLayerController == null)
				{
					m_SortingLayerController = GetComponent<PageSortingLayerController>();
					if (m_SortingLayerController == null)
						m_SortingLayerController = gameObject.AddComponent<PageSortingLayerController>();
				}
				return m_SortingLayerController;
			}
		}
	}
}
