/*
 * Writes an int interpolated by t into the reflected property; the cast truncates, so 0 to 10 at
 * t=0.55 gives 5.
 */
using UnityEngine;

namespace com.telrania.dice.legends.view.common.tween
{
	public class IntSampler : PropertySampler
	{
		[SerializeField]
		private int _start;

		[SerializeField]
		private int _end;

		public override void Sample(float t)
		{
			var val = (int)Mathf.Lerp(_start, _end, t);
			Property.SetValue(Target, val, null);
		}
	}
}
