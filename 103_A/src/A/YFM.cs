/*
 * Resolves identifiers in spreadsheet expressions. Two fixed keywords give Logical values, an
 * exact error name gives that Error, and otherwise the workbook's named ranges are searched. A
 * match becomes a Reference and no match gives null. Functions sit in a static dictionary keyed by
 * name.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using IxvoTran.Spreadsheet.Wpf.Functions;

namespace A
{
	internal sealed partial class YFM : IExpressionEvaluator
	{
		private static void RegisterFunction(UAM function)
		{
			// Dictionary.Add throws on a duplicate name, so each name can be registered once.
			YFM.functions.Add(function.Name, function);
		}

		public object EvaluateIdentifier(IExpressionEvaluatorContext context, string identifier)
		{
			if (context == null)
			{
				throw new ArgumentNullException(GZM.O(45879));
			}
			// Keywords and named ranges match on this lowercased text, but errors match on the raw
			// identifier, so error names are case-sensitive.
			string text = identifier.ToLower();
			if (text == GZM.O(6098))
			{
				return Logical.GV;
			}
			if (text == GZM.O(2782))
			{
				return Logical.VV;
			}
			foreach (Error error in YFM.errors)
			{
				if (error.ToString() == identifier)
				{
					return error;
				}
			}
			NamedRange namedRange = context.Workbook.NamedRanges[text];
			if (namedRange == null)
			{
				// Null tells the caller the identifier is unresolved.
				return null;
			}
			return new Reference(namedRange.CellRef);
		}

		private static PXM valueConverter;

		private static Error[] errors;

		private static Dictionary<string, UAM> functions;
	}
}
