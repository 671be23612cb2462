/*
 * Resolves an expression identifier to a value by trying, in order, two logical keywords, the
 * shared error list, then workbook named ranges, returning null when none match.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;


namespace A
{
	internal sealed partial class YEJ : IExpressionEvaluator
	{
		private static VBB helper;

		private static Error[] errors;

		private static Dictionary<string, IEJ> functions;

		private static Func<Base, double> toDouble;

		private static Func<NBB, int> selector;

		public YEJ()
		{
		}

		private static void AddFunction(IEJ function)
		{
			// Dictionary.Add throws if a function with the same name is already registered.
			YEJ.functions.Add(function.Name, function);
		}

		public object EvaluateIdentifier(IExpressionEvaluatorContext context, string identifier)
		{
			if (context == null)
			{
				throw new ArgumentNullException(MRB.P(7398));
			}
			// Keywords and range names are matched lowercased; error names use the unchanged
			// identifier, so they must match exactly.
			string lower = identifier.ToLower();
			string text = lower;
			if (text == MRB.P(7413))
			{
				return Logical.GJ;
			}
			if (text == MRB.P(7422))
			{
				return Logical.JJ;
			}
			object result;
			foreach (Error error in YEJ.errors)
			{
				if (error.ToString() == identifier)
				{
					result = error;
					return result;
				}
			}
			// A null result means no such named range.
			NamedRange namedRange = context.Workbook.NamedRanges[lower];
			if (namedRange != null)
			{
				return new Reference(namedRange.CellRef);
			}
			result = null;
			return result;
		}
	}
}
