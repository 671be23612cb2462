/*
 * Stores a color as hue, saturation and luminosity fractions clamped to 0..1, while the public
 * properties read and write them on a 0..240 scale. ToColor turns the fractions into an opaque
 * Color. It gives black when luminosity is 0 and gray when saturation is 0; otherwise it mixes
 * channels from the q and p values of GetQ through HueToRgb.
 */
using System.Windows.Media;

namespace A {
    class HslColor {
		const double Scale = 240;

		double hue = 1;
		double saturation = 1;
		double luminosity = 1;

		public HslColor() { }
		public HslColor(double hue, double saturation, double luminosity) {
			this.Hue = hue / 1.5; this.Saturation = saturation; this.Luminosity = luminosity;
		}

		/// <summary>
		/// Example: Hue 0, Saturation 240 and Luminosity 120 give fractions 0, 1 and 0.5, so q = 1
		/// and p = 0. Red samples hue 1/3 and gets q, green samples 0 and blue samples 2/3 after
		/// wrapping, and both get p, giving (255, 0, 0).
		/// </summary>
		public static Color ToColor(HslColor color) {
			double red = 0, green = 0, blue = 0;
			if (color.luminosity != 0) {
				if (color.saturation == 0) { double gray = color.luminosity; blue = gray; green = gray; red = gray; }
				else {
					double q = GetQ(color);
					double p = 2 * color.luminosity - q;
					red = HueToRgb(p, q, color.hue + (1.0 / 3)); green = HueToRgb(p, q, color.hue);
					blue = HueToRgb(p, q, color.hue - (1.0 / 3));
				}
			} return Color.FromArgb(255, (byte)(255 * red), (byte)(255 * green), (byte)(255 * blue));
		}
		private double Clamp(double value) {
			if (value < 0) { value = 0; } else if (value > 1) { value = 1; }
			return value;
		}
		private static double HueToRgb(double p, double q, double hue) {
			hue = HslColor.Wrap(hue);
			if (hue < (1.0 / 6)) { return p + ((q - p) * 6 * hue); } else if (hue < 0.5) { return q; } else if (hue < (2.0 / 3)) { return p + ((q - p) * ((2.0 / 3) - hue) * 6); }
			return p;
		}
		private static double Wrap(double value) {
			if (value < 0) { value++; } else if (value > 1) { value--; }
			return value;
		} private static double GetQ(HslColor color) {
			double q;
			if (color.luminosity < 0.5) { q = color.luminosity * (1 + color.saturation);
			} else { q = color.luminosity + color.saturation - color.luminosity * color.saturation; }
			return q;
		}
		/// <summary>
		/// Setters divide by Scale and clamp, getters multiply back, so 240 is stored as 1 and a
		/// value of 300 reads back as 240.
		/// </summary>
		public double Hue { get { return this.hue * Scale; } set { hue = this.Clamp(value / Scale); } }
		public double Saturation { get { return this.saturation * Scale; } set { saturation = this.Clamp(value / Scale); } }
		public double Luminosity { get { return this.luminosity * Scale; } set { luminosity = this.Clamp(value / Scale); } }
	}
}
