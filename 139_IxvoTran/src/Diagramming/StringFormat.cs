using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Specifies text layout information and display manipulations for strings.
	/// </summary>
	public class StringFormat
	{
		private StringAlignment alignment;
		private StringAlignment lineAlignment;

		/// <summary>
		/// Initializes a new instance of the StringFormat class.
		/// </summary>
		public StringFormat()
		{
			// Both alignments default to Center.
			Alignment = StringAlignment.Center;
			LineAlignment = StringAlignment.Center;
		}

		/// <summary>
		/// Initializes a new instance of the StringFormat class.
		/// </summary>
		/// <param name="alignment">Horizontal alignment of the string.</param>
		/// <param name="lineAlignment">Vertical alignment of the string.</param>
		public StringFormat(
			StringAlignment alignment,
			StringAlignment lineAlignment)
		{
			Alignment = alignment;
			LineAlignment = lineAlignment;
		}

		/// <summary>
		/// Initializes a new instance of the StringFormat class, and sets the
		/// Alignment and LineAlignment properties.
		/// </summary>
		/// <param name="sf">Another StringFormat object.</param>
		public StringFormat(
			StringFormat sf)
		{
			// A null source leaves both alignments at the default enum value, not at Center as the
			// parameterless constructor sets them.
			if (sf == null)
				return;

			Alignment = sf.Alignment;
			LineAlignment = sf.LineAlignment;
		}

		/// <summary>
		/// Gets or sets the horizontal alignment of the string.
		/// </summary>
		public StringAlignment Alignment
		{
			get { return alignment; }
			set { alignment = value; }
		}

		/// <summary>
		/// Gets or sets the vertical alignment of the string.
		/// </summary>
		public StringAlignment LineAlignment
		{
			get { return lineAlignment; }
			set { lineAlignment = value; }
		}
	}
}
