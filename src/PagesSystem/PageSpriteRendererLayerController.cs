/*
 * Keeps this sprite on the sorting layer published by the nearest PageSortingLayerController on
 * this object or its ancestors, unsubscribing when the object is destroyed.
 */
using UnityEngine;
using UniRx;

namespace PagesSystem
{
	[RequireComponent(typeof(SpriteRenderer))]
	public class PageSpriteRendererLayerController : MonoBehaviour
	{

		private void Start()
		{
			var parentController = GetComponentInParent<PageSortingLayerController>();
			var sr = GetComponent<SpriteRenderer>();

			parentController.SortingLayer.Subscribe(sortingLayer =>
			{
				sr.sortingLayerID = sortingLayer;
			}).AddTo(this);
		}
	}
}
