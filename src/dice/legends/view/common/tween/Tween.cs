using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.telrania.dice.legends.view.common.tween
{
	/// <summary>
	/// Drives every ISampler on the same GameObject. Progress goes from 0 to 1 over _duration
	/// seconds and is mapped into the range _l0.._l1.
	/// </summary>
	public class Tween : MonoBehaviour
	{
		public enum WrapMode
		{
			Loop,
			Clamp,
		}

		[SerializeField]
		private float _duration = 1f;

		[SerializeField]
		private WrapMode _wrapMode;

		private IEnumerable<ISampler> _samplers;
		private float _progress;

		private float _l0, _l1;

		public void Awake()
		{
			// Samplers are collected once; ISampler components added later are never sampled.
			_samplers = GetComponents<ISampler>();
		}

		/// <summary>
		/// Sets the output range and starts the tween over from its start.
		/// </summary>
		public void Setup(float t0, float t1)
		{
			_l0 = t0;
			_l1 = t1;
			_progress = 0;
			Sample(0);
		}

		public void Update()
		{
			Sample(Time.deltaTime);
		}

		public void Sample(float dT)
		{
			// Progress stops at 1, so a Loop tween still halts after _duration. A zero duration
			// divides by zero.
			_progress = Mathf.Clamp01(_progress + dT / _duration);
			float p;
			switch (_wrapMode)
			{
				case WrapMode.Loop:
					p = _l0 + _progress * (_l1 - _l0);
					// Keeps only the fractional part, e.g. range 0..2.5 at progress 0.5 gives
					// 1.25, then 0.25.
					p = p - Mathf.Floor(p);
					break;
				case WrapMode.Clamp:
					// Clamps between the lower and the higher end, so a decreasing range tweens too.
					p = Mathf.Clamp(_l0 + _progress * (_l1 - _l0), Mathf.Min(_l0, _l1), Mathf.Max(_l0, _l1));
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			foreach (var sampler in _samplers)
			{
				sampler.Sample(p);
			}
		}
	}
}
