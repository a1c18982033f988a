/*
 * Tracks remaining lives as a reactive value, and HasDied turns true when they reach zero.
 */
using System;
using UnityEngine;
using UniRx;

namespace Pages.Minigames.MapDecoder
{
	public class LifesManager : MonoBehaviour
	{
		[NonSerialized] public int StartLifes;

		/// <summary>
		/// Starts at 1, so HasDied stays false until Start loads StartLifes.
		/// </summary>
		private readonly ReactiveProperty<int> _lifes = new ReactiveProperty<int>(1);
		public IReadOnlyReactiveProperty<int> Lifes
		{
			get { return _lifes; }
		}
		public IReadOnlyReactiveProperty<bool> HasDied { get; private set; }

		private void Awake()
		{
			HasDied = _lifes.Select(lifes => lifes == 0).ToReadOnlyReactiveProperty();
		}

		private void Start()
		{
			_lifes.Value = StartLifes;
		}

		public void TakeLife()
		{
			// Clamped at zero, so calls after death change nothing and HasDied does not fire
			// again.
			if (_lifes.Value > 0)
				--_lifes.Value;
		}
	}
}
