using System;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	/// <summary>
	/// Specifies traits of the expression evaluator.
	/// </summary>
	[Flags]
	internal enum CalcTraits
	{
		/// <summary>
		/// Do preserve traits of this enumeration.
		/// </summary>
		Reflexive = 0
	}
}
