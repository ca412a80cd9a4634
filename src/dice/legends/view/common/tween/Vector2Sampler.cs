/*
 * Interpolates two inspector-set Vector2 values by t and writes the result into the reflected
 * property.
 */
using UnityEngine;

namespace com.telrania.dice.legends.view.common.tween
{
	public class Vector2Sampler : PropertySampler
	{
		[SerializeField]
		private Vector2 _start;

		[SerializeField]
		private Vector2 _end;

		public override void Sample(float t)
		{
			var val = Vector2.Lerp(_start, _end, t);
			Property.SetValue(Target, val, null);
		}
	}
}
