using UnityEngine;
using UniRx;

namespace PagesSystem
{
	/// <summary>
	/// Holds the sorting layer of the page it sits on. PageStack sets it; the canvas, particle,
	/// sorting group and sprite controllers below follow it.
	/// </summary>
	[DisallowMultipleComponent]
	public class PageSortingLayerController : MonoBehaviour
	{
		/// <summary>
		/// Starts on layer id 0, the Default sorting layer.
		/// </summary>
		private readonly ReactiveProperty<int> m_SortingLayer = new ReactiveProperty<int>(0);

		/// <summary>
		/// Sorting layer id of the page. A new subscriber gets the current id at once, then every
		/// change.
		/// </summary>
		public IReadOnlyReactiveProperty<int> SortingLayer
		{
			get { return m_SortingLayer; }
		}

		/// <summary>
		/// Moves the page to the sorting layer with the given id.
		/// </summary>
		public void SetSortingLayer(int sortingLayerId)
		{
			m_SortingLayer.Value = sortingLayerId;
		}
	}
}
