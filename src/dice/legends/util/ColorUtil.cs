/*
 * Packs a Color32 into a uint in ARGB order and unpacks it, and converts between RGB and HSV, with
 * hue, saturation and value each in the range 0 to 1.
 */
using UnityEngine;

namespace com.telrania.dice.legends.util {
	public static class ColorUtil {
		/// <summary>
		/// Alpha goes in the top byte, then red, green and blue; for example, opaque red
		/// (255,0,0,255) packs to 0xFFFF0000.
		/// </summary>
		public static uint ToUint(Color32 color) {
			return (uint)color.a << 24 | (uint)color.r << 16 | (uint)color.g << 8 | color.b;
		}

		/// <summary>
		/// Reverses ToUint; each byte cast keeps only the low 8 bits of the shifted value.
		/// </summary>
		public static Color32 FromUint(uint color) {
			return new Color32((byte)(color >> 16),
				(byte)(color >> 8),
				(byte)color,
				(byte)(color >> 24));
		}

		public static float[] ToHSV(Color32 color) {
			var r = color.r / 255f;
			var g = color.g / 255f;
			var b = color.b / 255f;

			float min = Mathf.Min(new[] {r, g, b});
			float max = Mathf.Max(new[] {r, g, b});
			float delta = (max - min);

			var h = 0f;
			var s = 0f;
			var v = max;

			// For greys, delta is zero, so hue and saturation stay 0, and the divisions by delta
			// below are skipped.
			if (delta.Equals(0))
				return new float[] {h, s, v};

			s = delta / max;

			// For pure red (1,0,0): max=1 and delta=1, so dr=0.5 and dg=db=0.6667; the red branch
			// then gives h=db-dg=0.
			var dr = ((max - r) / 6 + delta / 2) / delta;
			var dg = ((max - g) / 6 + delta / 2) / delta;
			var db = ((max - b) / 6 + delta / 2) / delta;

			if (r.Equals(max)) {
				h = db - dg;
			} else if (g.Equals(max)) {
				h = 1f / 3 + dr - db;
			} else if (b.Equals(max)) {
				h = 2f / 3 + dg - dr;
			}

			// Shifts by one whole turn to bring the hue back into the range 0 to 1.
			if (h < 0) {
				h++;
			} else if (h > 1) {
				h--;
			}

			return new float[] {h, s, v};
		}

		public static Color32 FromHSV(float h, float s, float v) {

			if (s.Equals(0)) {
				var gray = (byte)(v * 255);
				return new Color32(gray, gray, gray, 255);
			}

			// A hue of 1 is the same colour as 0; the result is scaled to 0..6 so that i selects
			// one of six sectors. For example, h=0.5 gives 3, which is sector 3 and cyan when
			// s=v=1.
			h = h.Equals(1) ? 0 : h * 6f;
			var i = (int)h;

			var r = v;
			var g = v;
			var b = v;

			switch (i) {
				case 0:
					g = v*(1-s*(1 - (h-i)));
					b = v*(1-s);
					break;
				case 1:
					r = v*(1-s*(h - i));
					b = v*(1-s);
					break;
				case 2:
					r = v*(1-s);
					b = v*(1-s*(1 - (h-i)));
					break;
				case 3:
					r = v*(1-s);
					g = v*(1-s*(h - i));
					break;
				case 4:
					r = v*(1-s*(1 - (h - i)));
					g = v*(1-s);
					break;
				case 5:
					g = v*(1-s);
					b = v*(1-s*(h - i));
					break;
				// A hue outside 0..1 falls through here and leaves r, g and b all equal to v.
				default:
					break;
			}
			// The byte casts truncate the channel values, and alpha is always 255, so the input
			// alpha is lost in a ToHSV/FromHSV round trip.
			return new Color32((byte) (r*255), (byte) (g*255), (byte) (b*255), 255);
		}
	}
}
