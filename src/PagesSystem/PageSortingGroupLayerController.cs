/*
 * Applies each sorting layer published by the nearest PageSortingLayerController on this object or
 * its ancestors to this object's SortingGroup, for as long as this object exists.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UniRx;

namespace PagesSystem
{

	[RequireComponent(typeof(SortingGroup))]
	public class PageSortingGroupLayerController : MonoBehaviour
	{

		private void Start()
		{
			var parentController = GetComponentInParent<PageSortingLayerController>();
			var sg = GetComponent<SortingGroup>();

			parentController.SortingLayer.Subscribe(sortingLayer =>
			{
				sg.sortingLayerID = sortingLayer;
			}).AddTo(this);
		}
	}
}
