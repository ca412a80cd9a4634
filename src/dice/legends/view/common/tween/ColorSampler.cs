/*
 * Blends two inspector-set colors by t and writes the result into the target's reflected property.
 */
using UnityEngine;

namespace com.telrania.dice.legends.view.common.tween
{
	public class ColorSampler : PropertySampler
	{
		[SerializeField]
		private Color _start;

		[SerializeField]
		private Color _end;

		public override void Sample(float t)
		{
			var val = Color.Lerp(_start, _end, t);
			Property.SetValue(Target, val, null);
		}
	}
}
