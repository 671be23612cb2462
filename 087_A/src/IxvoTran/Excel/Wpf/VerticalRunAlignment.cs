using System.Diagnostics.CodeAnalysis;

namespace IxvoTran.Excel.Wpf
{
	/// <summary>
	/// Text run vertical position for sub- and superscript, stored by token.
	/// </summary>
	public enum VerticalRunAlignment
	{
		[FieldNameAttribute("baseline")]
		Baseline = 0,

		[FieldNameAttribute("subscript")]
		Subscript = 1,

		[FieldNameAttribute("superscript")]
		Superscript = 2
	}
}
