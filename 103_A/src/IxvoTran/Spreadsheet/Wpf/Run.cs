using System.Collections.Generic;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// A piece of a <see cref="FormattedText"/> that shares one set of text attributes. Null
	/// attributes leave the cell's own font and brush in effect.
	/// </summary>
	/// <remarks>
	/// The WPF form of 037's Run: the text colour is a brush, and the attributes are set from the
	/// lower-case tag names that FormattedText parses ("b", "i", "u", "s", "sup", "sub",
	/// "fontname", "fontsize", "color").
	/// </remarks>
	public class Run
	{
		public override string ToString()
		{
			return Text;
		}

		/// <summary>
		/// Sets the attributes from the open tags, keyed by tag name.
		/// </summary>
		internal void Initialize(Dictionary<string, object> values)
		{
			foreach (KeyValuePair<string, object> tag in values)
			{
				switch (tag.Key)
				{
					case "b": FontBold = (bool)tag.Value; break;
					case "i": FontItalic = (bool)tag.Value; break;
					case "u": FontUnderlined = (bool)tag.Value; break;
					case "s": FontStrikeout = (bool)tag.Value; break;
					case "sup": Superscript = (bool)tag.Value; break;
					case "sub": Subscript = (bool)tag.Value; break;
					case "fontname": FontName = (string)tag.Value; break;
					case "fontsize": FontSize = (double?)tag.Value; break;
					case "color": Brush = (Brush)tag.Value; break;
				}
			}
		}

		public string Text { get; set; }
		public string FontName { get; set; }
		public double? FontSize { get; set; }
		public bool? FontBold { get; set; }
		public bool? FontItalic { get; set; }
		public bool? FontUnderlined { get; set; }
		public bool? FontStrikeout { get; set; }
		public bool? Superscript { get; set; }
		public bool? Subscript { get; set; }
		public Brush Brush { get; set; }
	}
}
