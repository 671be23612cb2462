using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace IxvoTran.Excel.Wpf
{
	/// <summary>
	/// Gradient fill kind; attribute names are the serialized tokens.
	/// </summary>
	public enum GradientType
	{
		[FieldNameAttribute("linear")]
		Linear = 0,

		[FieldNameAttribute("path")]
		Path = 1
	}
}
