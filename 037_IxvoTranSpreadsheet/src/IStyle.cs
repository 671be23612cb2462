using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Contains the visual attributes of a cell.
	/// </summary>
	public interface IStyle
	{
		/// <summary>
		/// Resets the styling options of a cell to their default values.
		/// </summary>
		void Reset ();

		/// <summary>
		/// Removes the cell's validation.
		/// </summary>
		void ResetValidation();

		/// <summary>
		/// Removes the cell's conditional formatting.
		/// </summary>
		void ResetConditionalFormats();

		/// <summary>
		/// Gets the worksheet to which this cell style belongs.
		/// </summary>
		Worksheet Worksheet { get; }

		/// <summary>
		/// Gets or sets a value that is unique to each style instance.
		/// </summary>
		int Id { get; set; }

		/// <summary>
		/// Gets or sets the position of the style in the document.
		/// </summary>
		int Index { get; set; }

		/// <summary>
		/// Gets or sets the background.
		/// </summary>
		IxvoTran.Drawing.Brush Background { get; set; }

		/// <summary>
		/// Gets or sets the color of the left border side of the cell.
		/// </summary>
		/// <remarks>If <b>null</b> the color is inherited from the workbook's style or is <b>Color.Transparent</b>.</remarks>
		Color? BorderLeftColor { get; set; }

		/// <summary>
		/// Gets or sets the width of the left border side of the cell in type measure.
		/// </summary>
		/// <remarks>If <b>null</b> the size is inherited from the workbook's style or is 0.</remarks>
		Measure BorderLeftSize { get; set; }

		/// <summary>
		/// Gets or sets the style of the left border side of the cell.
		/// </summary>
		/// <remarks>If <b>null</b> the style is inherited from the workbook's style or is <b>DashStyle.Solid</b>.</remarks>
		DashStyle? BorderLeftStyle { get; set; }

		/// <summary>
		/// Gets or sets the color of the top border side of the cell.
		/// </summary>
		/// <remarks>If <b>null</b> the color is inherited from the workbook's style or is <b>Color.Transparent</b>.</remarks>
		Color? BorderTopColor { get; set; }

		/// <summary>
		/// Gets or sets the width of the top border side of the cell in type measure.
		/// </summary>
		/// <remarks>If <b>null</b> the size is inherited from the workbook's style or is 0.</remarks>
		Measure BorderTopSize { get; set; }

		/// <summary>
		/// Gets or sets the style of the top border side of the cell.
		/// </summary>
		/// <remarks>If <b>null</b> the style is inherited from the workbook's style or is <b>DashStyle.Solid</b>.</remarks>
		DashStyle? BorderTopStyle { get; set; }

		/// <summary>
		/// Gets or sets the color of the right border side of the cell.
		/// </summary>
		/// <remarks>If <b>null</b> the color is inherited from the workbook's style or is <b>Color.Transparent</b>.</remarks>
		Color? BorderRightColor { get; set; }

		/// <summary>
		/// Gets or sets the width of the right border side of the cell in type measure.
		/// </summary>
		/// <remarks>If <b>null</b> the size is inherited from the workbook's style or is 0.</remarks>
		Measure BorderRightSize { get; set; }

		/// <summary>
		/// Gets or sets the style of the right border side of the cell.
		/// </summary>
		/// <remarks>If <b>null</b> the style is inherited from the workbook's style or is <b>DashStyle.Solid</b>.</remarks>
		DashStyle? BorderRightStyle { get; set; }

		/// <summary>
		/// Gets or sets the color of the bottom border side of the cell.
		/// </summary>
		/// <remarks>If <b>null</b> the color is inherited from the workbook's style or is <b>Color.Transparent</b>.</remarks>
		Color? BorderBottomColor { get; set; }

		/// <summary>
		/// Gets or sets the width of the bottom border side of the cell in type measure.
		/// </summary>
		/// <remarks>If <b>null</b> the size is inherited from the workbook's style or is 0.</remarks>
		Measure BorderBottomSize { get; set; }

		/// <summary>
		/// Gets or sets the style of the bottom border side of the cell.
		/// </summary>
		/// <remarks>If <b>null</b> the style is inherited from the workbook's style or is <b>DashStyle.Solid</b>.</remarks>
		DashStyle? BorderBottomStyle { get; set; }

		/// <summary>
		/// Gets or sets the color of the primary diagonal border of the cell.
		/// </summary>
		/// <remarks>If <b>null</b> the color is inherited from the workbook's style or is <b>Color.Transparent</b>.</remarks>
		Color? PrimaryDiagonalColor { get; set; }

		/// <summary>
		/// Gets or sets the width of the primary diagonal border the cell in type measure.
		/// </summary>
		/// <remarks>If <b>null</b> the size is inherited from the workbook's style or is 0.</remarks>
		Measure PrimaryDiagonalSize { get; set; }

		/// <summary>
		/// Gets or sets the style of the  primary diagonal border of the cell.
		/// </summary>
		/// <remarks>If <b>null</b> the style is inherited from the workbook's style or is <b>DashStyle.Solid</b>.</remarks>
		DashStyle? PrimaryDiagonalStyle { get; set; }

		/// <summary>
		/// Gets or sets the color of the secondary diagonal border of the cell.
		/// </summary>
		/// <remarks>If <b>null</b> the color is inherited from the workbook's style or is <b>Color.Transparent</b>.</remarks>
		Color? SecondaryDiagonalColor { get; set; }

		/// <summary>
		/// Gets or sets the width of the secondary diagonal border the cell in type measure.
		/// </summary>
		/// <remarks>If <b>null</b> the size is inherited from the workbook's style or is 0.</remarks>
		Measure SecondaryDiagonalSize { get; set; }

		/// <summary>
		/// Gets or sets the style of the secondary diagonal border of the cell.
		/// </summary>
		/// <remarks>If <b>null</b> the style is inherited from the workbook's style or is <b>DashStyle.Solid</b>.</remarks>
		DashStyle? SecondaryDiagonalStyle { get; set; }

		/// <summary>
		/// Gets or sets the cell's number format.
		/// </summary>
		/// <remarks>If <b>null</b> the format is inherited from the workbook's style or is <b>General</b>.</remarks>
		string Format { get; set; }

		/// <summary>
		/// Gets or sets the font name of the cell's text.
		/// </summary>
		/// <remarks>If <b>null</b> the font is inherited from the workbook's style or is <b>Arial</b>.</remarks>
		string FontName { get; set; }

		/// <summary>
		/// Gets or sets the font size of the cell's text.
		/// </summary>
		/// <remarks>If <b>null</b> the font size is inherited from the workbook's style or is 10.</remarks>
		double? FontSize { get; set; }

		/// <summary>
		/// Gets or sets whether the cell's text is bold.
		/// </summary>
		bool? FontBold { get; set; }

		/// <summary>
		/// Gets or sets whether the cell's text is italic.
		/// </summary>
		bool? FontItalic { get; set; }

		/// <summary>
		/// Gets or sets whether the cell's text is underlined.
		/// </summary>
		bool? FontUnderline { get; set; }

		/// <summary>
		/// Gets or sets whether the cell's text is strikethrough.
		/// </summary>
		bool? FontStrikeout { get; set; }

		/// <summary>
		/// Gets or sets the color of the cell's text.
		/// </summary>
		/// <remarks>If <b>null</b> the color is inherited from the workbook's style or is <b>Black</b>.</remarks>
		Color? TextColor { get; set; }

		/// <summary>
		/// Gets or sets the horizontal alignment of the cell's text.
		/// </summary>
		/// <remarks>If <b>null</b> the alignment is inherited from the workbook's style or is <b>General</b>.</remarks>
		HorizontalAlignment? HorizontalAlignment { get; set; }

		/// <summary>
		/// Gets or sets the vertical alignment of the cell's text.
		/// </summary>
		/// <remarks>If <b>null</b> the alignment is inherited from the workbook's style or is <b>Bottom</b>.</remarks>
		VerticalAlignment? VerticalAlignment { get; set; }

		/// <summary>
		/// Gets or sets whether the text is to be wrapped in the cell.
		/// </summary>
		/// <remarks>If <b>null</b> is inherited from the workbook's style or is <b>false</b>.</remarks>
		bool? WrapText { get; set; }

		/// <summary>
		/// Gets or sets the indent of the text in the cell.
		/// </summary>
		/// <remarks>If <b>null</b> the indent is inherited from the workbook's style or is <b>0</b>.</remarks>
		Measure Indent { get; set; }

		/// <summary>
		/// Gets or sets the distance from the left border to the text.
		/// </summary>
		/// <remarks>If <b>null</b> the padding is inherited from the workbook's style or is <b>0</b>.</remarks>
		Measure PaddingLeft { get; set; }

		/// <summary>
		/// Gets or sets the distance from the top border to the text.
		/// </summary>
		/// <remarks>If <b>null</b> the style is inherited from the workbook's style or is <b>0</b>.</remarks>
		Measure PaddingTop { get; set; }

		/// <summary>
		/// Gets or sets the distance from the right border to the text.
		/// </summary>
		/// <remarks>If <b>null</b> the style is inherited from the workbook's style or is <b>0</b>.</remarks>
		Measure PaddingRight { get; set; }

		/// <summary>
		/// Gets or sets the distance from the bottom border to the text.
		/// </summary>
		/// <remarks>If <b>null</b> the style is inherited from the workbook's style or is <b>0</b>.</remarks>
		Measure PaddingBottom { get; set; }

		/// <summary>
		/// Gets the cell's validation.
		/// </summary>
		IValidation Validation { get; }

		/// <summary>
		/// Gets the cell's conditional formats.
		/// </summary>
		IConditionalFormatCollection ConditionalFormats { get; }
	}
}
