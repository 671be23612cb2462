using System;
using System.Diagnostics.CodeAnalysis;

namespace IxvoTran.Excel.Wpf
{
	/// <summary>
	/// Defines the data types supported by a cell.
	/// </summary>
	public enum CellType
	{
		// The value is expected to be boolean
		[FieldNameAttribute("b")]
		Boolean = 0,

		// The value is expected to be numeric
		[FieldNameAttribute("n")]
		Number = 1,

		// The value is expected to be a string
		[FieldNameAttribute("str")]
		String  = 2,

		// The value is expected to be a shared string previously
		// defined with a unique index in the defined shared strings section
		[FieldNameAttribute("s")]
		SharedString = 3,

		// The value is expected to be a inline string
		[FieldNameAttribute("inlineStr")]
		InlineString = 4
	}
}
