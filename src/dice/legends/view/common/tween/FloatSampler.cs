/*
 * Interpolates two inspector-set floats by t, which Mathf.Lerp clamps to 0–1, and writes the
 * result into the reflected property.
 */
using UnityEngine;

namespace com.telrania.dice.legends.view.common.tween
{
	public class FloatSampler : PropertySampler
	{
		[SerializeField]
		private float _start;

		[SerializeField]
		private float _end;

		public override void Sample(float t)
		{
			var val = Mathf.Lerp(_start, _end, t);
			Property.SetValue(Target, val, null);
		}
	}
}
