/*
 * Resolves a bare identifier in a spreadsheet expression: two fixed names give Logical members,
 * otherwise the error list is matched, then the workbook's named ranges, yielding a Reference or
 * null.
 */
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace A
{
	internal sealed partial class MGY : IExpressionEvaluator
	{
		private static BIY QC;

		private static Error[] CC;

		private static Dictionary<string, CGY> YC;

		private static void MC(CGY function)
		{
			// Dictionary.Add throws on a duplicate name.
			YC.Add(function.Name, function);
		}

		public object EvaluateIdentifier(IExpressionEvaluatorContext context, string identifier)
		{
			if (context == null)
			{
				throw new ArgumentNullException(LDY.J(45908));
			}
			// Fixed-name and named-range lookups use this lowercased copy, but error matching
			// compares the original identifier.
			string name = identifier.ToLower();
			if (name == LDY.J(6098))
			{
				return Logical.QC;
			}
			if (name != LDY.J(2782))
			{
				Error[] errors = CC;
				foreach (Error error in errors)
				{
					if (error.ToString() == identifier)
					{
						return error;
					}
				}
				NamedRange namedRange = context.Workbook.NamedRanges[name];
				if (namedRange != null)
				{
					return new Reference(namedRange.CellRef);
				}
				return null;
			}
			return Logical.CC;
		}
	}
}
