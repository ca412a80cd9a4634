/*
 * Writes t, formatted with group separators and no decimals ("N0"), into a string property.
 */
namespace com.telrania.dice.legends.view.common.tween
{
	public class TextNumberSampler : PropertySampler
	{
		public override void Sample(float t)
		{
			var s = t.ToString("N0");
			Property.SetValue(Target, s, null);
		}
	}
}
