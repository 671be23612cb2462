/*
 * Resolves an expression identifier to a value: two fixed keywords map to Logical constants, then
 * error values are matched by their text, then workbook named ranges become References, otherwise
 * null. PP is a static name-keyed registry filled through TP.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
	internal sealed partial class XWM : IxvoTran.Spreadsheet.Wpf.Expressions.IExpressionEvaluator
	{
		private static IxvoTran.Spreadsheet.Wpf.Expressions.Error[] YP; 

		private static Dictionary<string, XWM.KQM> PP; 

		public XWM()
		{
		}

		private static void TP(XWM.KQM P)
		{
			// Dictionary.Add throws if an entry with the same Name exists.
			PP.Add(P.Name, P);
		}

		public object EvaluateIdentifier(IxvoTran.Spreadsheet.Wpf.Expressions.IExpressionEvaluatorContext context, string identifier)
		{
			if (context == null)
				throw new ArgumentNullException(EHM.W(45836));

			// Keyword and named-range checks use this lowercased copy, so they ignore case.
			string lowered = identifier.ToLower();
			if (lowered == EHM.W(6098))
				return IxvoTran.Spreadsheet.Wpf.Expressions.Logical.YP;
			if (lowered == EHM.W(2782))
				return IxvoTran.Spreadsheet.Wpf.Expressions.Logical.PP;

			// Errors compare against the original identifier, so case must match exactly.
			foreach (IxvoTran.Spreadsheet.Wpf.Expressions.Error error in YP)
			{
				if (error.ToString() == identifier)
					return error;
			}

			IxvoTran.Spreadsheet.Wpf.NamedRange namedRange = context.Workbook.NamedRanges[lowered];
			if (namedRange != null)
				return new IxvoTran.Spreadsheet.Wpf.Expressions.Reference(namedRange.CellRef);

			// Null means no keyword, error or named range matched.
			return null;
		}
	}
}
