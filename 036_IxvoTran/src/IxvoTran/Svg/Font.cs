using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Svg
{
	/// <summary>
	/// The font a text element is drawn with: family, size in pixels, weight and style.
	/// </summary>
	public class Font
	{
		public Font(FontFamily fontFamily, double fontSize, FontWeight fontWeight, FontStyle fontStyle)
		{
			FontFamily = fontFamily;
			FontSize = fontSize;
			FontWeight = fontWeight;
			FontStyle = fontStyle;
		}

		public FontFamily FontFamily { get; private set; }

		public double FontSize { get; private set; }

		public FontWeight FontWeight { get; private set; }

		public FontStyle FontStyle { get; private set; }
	}
}
