/*
 * Moves a particle renderer to the sorting layer published by the nearest
 * PageSortingLayerController on this object or its ancestors. The subscription ends when this
 * object is destroyed.
 */
using UnityEngine;
using UniRx;

namespace PagesSystem
{
	[RequireComponent(typeof(ParticleSystemRenderer))]
	public class PageParticleSystemLayerController : MonoBehaviour
	{
		public bool resetParticleSystemOnLayerChange;

		private void Start()
		{
			var parentController = GetComponentInParent<PageSortingLayerController>();
			var pr = GetComponent<ParticleSystemRenderer>();
			var ps = GetComponent<ParticleSystem>();

			parentController.SortingLayer.Subscribe(sortingLayer =>
			{
				pr.sortingLayerID = sortingLayer;
				// When enabled, stops and replays a system that is playing after each layer
				// change.
				if (resetParticleSystemOnLayerChange && ps.isPlaying)
				{
					ps.Stop();
					ps.Play();
				}
			}).AddTo(this);
		}
	}
}
