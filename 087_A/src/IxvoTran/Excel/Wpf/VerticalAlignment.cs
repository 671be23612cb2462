using System.Diagnostics.CodeAnalysis;

namespace IxvoTran.Excel.Wpf
{
	/// <summary>
	/// Vertical cell alignment stored by token; Bottom is value 0 and therefore the default for an
	/// unset field.
	/// </summary>
	public enum VerticalAlignment
	{
		[FieldNameAttribute("bottom")]
		Bottom = 0,

		[FieldNameAttribute("center")]
		Center = 1,

		[FieldNameAttribute("distributed")]
		Distributed = 2,

		[FieldNameAttribute("justify")]
		Justify = 3,

		[FieldNameAttribute("top")]
		Top = 4
	}
}
