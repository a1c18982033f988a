/*
 * Keeps a canvas on whatever sorting layer the nearest PageSortingLayerController on this object
 * or its ancestors publishes. It turns on sorting override so the nested canvas sorts on its own,
 * and the subscription ends when this object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace PagesSystem
{
	[RequireComponent(typeof(Canvas), typeof(GraphicRaycaster))]
	public class PageCanvasSortingLayerController : MonoBehaviour
	{

		private void Start()
		{
			var parentController = GetComponentInParent<PageSortingLayerController>();
			var canvas = GetComponent<Canvas>();
			var gr = GetComponent<GraphicRaycaster>();

			parentController.SortingLayer.Subscribe(sortingLayer =>
			{
                canvas.overrideSorting = true;
                canvas.sortingLayerID = sortingLayer;
			}).AddTo(this);
		}
	}
}
