using System.Windows.Media;

namespace IxvoTran.Mapping.Wpf
{
	/// <summary>
	/// Palette of colors for country fill and border outline.
	/// </summary>
	public class XamlPalette : IPalette<Color>
	{
		/// <summary>
		/// Default cycle of colors from which country shapes
		/// pick a fill color.
		/// </summary>
		public Color[] FillColors
		{
			get => fillColors;
			// The array is stored as given, not copied, so later changes to its elements show
			// through the palette.
			set => fillColors = value;
		}

		private Color[] fillColors = new Color[] {
			Color.FromArgb (0xff, (byte)0x90, (byte)0xee, (byte)0x90),
			Color.FromArgb (0xff, (byte)0x87, (byte)0xce, (byte)0xfa),
			Color.FromArgb (0xff, (byte)0xf9, (byte)0xe3, (byte)0x68),
			Color.FromArgb (0xff, (byte)0xff, (byte)0xb6, (byte)0xc1),
			Color.FromArgb (0xff, (byte)0xdd, (byte)0xa0, (byte)0xdd),
			Color.FromArgb (0xff, (byte)0xff, (byte)0xa0, (byte)0x7a),
			Color.FromArgb (0xff, (byte)0xdc, (byte)0xdc, (byte)0xdc) };

		/// <summary>
		/// Color of the border outline.
		/// </summary>
		public Color LineColor
		{
			get => lineColor;
			set => lineColor = value;
		}

		/// <summary>
		/// Opaque black.
		/// </summary>
		private Color lineColor = Color.FromArgb (0xff, 0x00, 0x00, 0x00);

		/// <summary>
		/// Color used for highlighting.
		/// </summary>
		public Color HighlightColor
		{
			get => highlightColor;
			set => highlightColor = value;
		}

		/// <summary>
		/// Alpha 180 of 255 makes a partly transparent white, so the region under the highlight
		/// still shows through.
		/// </summary>
		private Color highlightColor = Color.FromArgb (180, 255, 255, 255);
	}
}
