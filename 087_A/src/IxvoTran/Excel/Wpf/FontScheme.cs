using System.Diagnostics.CodeAnalysis;

namespace IxvoTran.Excel.Wpf
{
	/// <summary>
	/// Theme font category; the attribute holds the string written to the file.
	/// </summary>
	public enum FontScheme
	{
		[FieldNameAttribute("none")]
		None = 0,

		[FieldNameAttribute("major")]
		Major = 1,

		[FieldNameAttribute("minor")]
		Minor = 2
	}
}
