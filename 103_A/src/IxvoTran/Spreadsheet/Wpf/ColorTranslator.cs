using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// HTML colour text (names, #RRGGBB) to and from WPF colours, for the colour tags of
	/// <see cref="FormattedText"/>. The text forms are those of System.Drawing.ColorTranslator.
	/// </summary>
	internal static class ColorTranslator
	{
		public static Color FromHtml(string html)
		{
			System.Drawing.Color color = System.Drawing.ColorTranslator.FromHtml(html);
			return Color.FromArgb(color.A, color.R, color.G, color.B);
		}

		public static string ToHtml(Color color)
		{
			return System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B));
		}
	}
}
