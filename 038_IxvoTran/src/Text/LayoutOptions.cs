using System.Drawing;

namespace IxvoTran.Text
{
	/// <summary>
	/// Options of a text <see cref="Layout"/>: alignment of the lines, wrapping, and whether the
	/// first line is kept when the rectangle is lower than it.
	/// </summary>
	public class LayoutOptions
	{
		private StringAlignment alignment = StringAlignment.Near;
		private StringAlignment lineAlignment = StringAlignment.Near;
		private bool noWrap = false;
		private bool splitWords = false;
		private bool firstLineAlwaysFits = false;

		public LayoutOptions()
		{
		}

		/// <summary>Horizontal alignment of each line.</summary>
		public StringAlignment Alignment
		{
			get { return alignment; }
			set { alignment = value; }
		}

		/// <summary>Vertical alignment of the lines in the rectangle.</summary>
		public StringAlignment LineAlignment
		{
			get { return lineAlignment; }
			set { lineAlignment = value; }
		}

		/// <summary>When true, lines break only at line breaks of the text.</summary>
		public bool NoWrap
		{
			get { return noWrap; }
			set { noWrap = value; }
		}

		/// <summary>When true, a word wider than the rectangle is broken between characters.</summary>
		public bool SplitWords
		{
			get { return splitWords; }
			set { splitWords = value; }
		}

		/// <summary>When true, the first line is laid out even if the rectangle is lower than it.</summary>
		public bool FirstLineAlwaysFits
		{
			get { return firstLineAlwaysFits; }
			set { firstLineAlwaysFits = value; }
		}
	}
}
