using System.Windows;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	/// <summary>
	/// The dialog that formats a style (of cells or of a conditional format): it starts from the
	/// style's font and Apply writes the parts the user changed into a target style. The WPF twin of
	/// 080's FormatForm, written from its callers (ConditionalFormatControl, DependentValueSettings:
	/// new FormatForm(workbook, style), ShowDialog, Apply); of the format pages only the font page
	/// (VisualProperties) stands in 051.
	/// </summary>
	public class FormatForm : FontPickerForm
	{
		public FormatForm(Workbook workbook, IStyle style)
			: base(workbook, style.FontName, style.FontSize, style.FontBold, style.FontItalic,
				style.FontUnderline, style.FontStrikeout, style.TextBrush)
		{
			Title = "Format";
		}

		/// <summary>
		/// Writes the changed font parts into a style.
		/// </summary>
		public void Apply(IStyle target)
		{
			if (IsFontNameChanged)
				target.FontName = FontName;
			if (IsFontSizeChanged)
				target.FontSize = FontSize;
			if (IsBoldChanged)
				target.FontBold = Bold;
			if (IsItalicChanged)
				target.FontItalic = Italic;
			if (IsUnderlineChanged)
				target.FontUnderline = Underline;
			if (IsStrikeoutChanged)
				target.FontStrikeout = Strikeout;
			if (IsTextBrushChanged)
				target.TextBrush = TextBrush;
		}
	}
}
