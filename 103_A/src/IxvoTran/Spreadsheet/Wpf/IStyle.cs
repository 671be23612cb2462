using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Contains the visual attributes of a cell, a row or a column.
	/// </summary>
	/// <remarks>
	/// The WPF form of 037's IStyle: colours are brushes, each brush has an "is set" flag (null
	/// means inherited), and dash styles are WPF dash styles. Written from its implementers
	/// (Style, MixedStyle, StyleCollection's proxies) and callers.
	/// </remarks>
	public interface IStyle
	{
		void Reset();
		void ResetValidation();
		void ResetConditionalFormats();

		Worksheet Worksheet { get; }
		int Id { get; set; }
		int Index { get; set; }

		Brush Background { get; set; }

		Brush BorderLeftBrush { get; set; }
		Measure BorderLeftSize { get; set; }
		DashStyle BorderLeftStyle { get; set; }

		Brush BorderTopBrush { get; set; }
		Measure BorderTopSize { get; set; }
		DashStyle BorderTopStyle { get; set; }

		Brush BorderRightBrush { get; set; }
		Measure BorderRightSize { get; set; }
		DashStyle BorderRightStyle { get; set; }

		Brush BorderBottomBrush { get; set; }
		Measure BorderBottomSize { get; set; }
		DashStyle BorderBottomStyle { get; set; }

		Brush PrimaryDiagonalBrush { get; set; }
		Measure PrimaryDiagonalSize { get; set; }
		DashStyle PrimaryDiagonalStyle { get; set; }

		Brush SecondaryDiagonalBrush { get; set; }
		Measure SecondaryDiagonalSize { get; set; }
		DashStyle SecondaryDiagonalStyle { get; set; }

		string Format { get; set; }
		string FontName { get; set; }
		double? FontSize { get; set; }
		bool? FontBold { get; set; }
		bool? FontItalic { get; set; }
		bool? FontUnderline { get; set; }
		bool? FontStrikeout { get; set; }
		Brush TextBrush { get; set; }

		HorizontalAlignment? HorizontalAlignment { get; set; }
		VerticalAlignment? VerticalAlignment { get; set; }
		bool? WrapText { get; set; }
		Measure Indent { get; set; }
		Measure PaddingLeft { get; set; }
		Measure PaddingTop { get; set; }
		Measure PaddingRight { get; set; }
		Measure PaddingBottom { get; set; }

		IValidation Validation { get; }
		IConditionalFormatCollection ConditionalFormats { get; }
	}
}
