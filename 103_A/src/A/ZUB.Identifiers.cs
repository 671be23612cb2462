/*
 * Resolves an identifier from an expression: two fixed words give logical constants, a matching
 * error text gives that error, and a workbook named range gives a reference to its cells;
 * otherwise null.
 */
namespace A
{
	using IxvoTran.Spreadsheet.Wpf;
	using IxvoTran.Spreadsheet.Wpf.Expressions;
	using System;
	using System.Collections.Generic;

	internal sealed partial class ZUB : IExpressionEvaluator
    {
		private static VQK stringTable;
        private static Error[] knownErrors;
		private static Dictionary<string, ZUB.PUB> functions;
		private static Func<Base, double> numberSelector;
        private static Func<GQK, int> countSelector;

		public ZUB()
		{
		}

        private static void RegisterFunction(ZUB.PUB function)
        {
            // Add throws on a duplicate name, so each function name can be registered once.
            functions.Add(function.Name, function);
        }

        public object EvaluateIdentifier(IExpressionEvaluatorContext context, string identifier)
        {
            string str;
			if (context == null)
			{
				throw new ArgumentNullException(CPK.P(7398));
			}
			// Lowercasing makes constant and named-range lookups case-insensitive; errors below
			// match the original case.
			str = identifier.ToLower();
			if (str == CPK.P(7413))
			{
				return Logical.YB;
			}
			if (str == CPK.P(7422))
			{
				return Logical.BB;
			}
			foreach (Error error in knownErrors)
			{
				if (error.ToString() == identifier)
				{
					return error;
				}
			}
			NamedRange name = context.Workbook.NamedRanges[str];
			if (name != null)
			{
				return new Reference(name.CellRef);
			}
			return null;
        }
    }
}
