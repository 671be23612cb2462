/*
 * Resolves a bare identifier in a spreadsheet expression to a value by trying, in order, two fixed
 * keywords, the error literals in ErrorValues and the workbook's named ranges, and returns null
 * when none match. Functions is filled through RegisterFunction.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    internal sealed partial class XXE : IExpressionEvaluator
    {
        private static DLH sharedState;
        private static Error[] ErrorValues;
        private static Dictionary<string,XXE.KXE> Functions;
        private static Func<Base, double> ToNumber;
        private static Func<MLH, int> CountSelector;

        public XXE()
        {
        }

        /// <summary>
        /// Dictionary.Add throws on a repeated name, so each function name can be registered only
        /// once.
        /// </summary>
        private static void RegisterFunction(KXE function)
        {
	        Functions.Add(function.Name, function);
        }

        public object EvaluateIdentifier(IExpressionEvaluatorContext context, string identifier)
        {
	        if (context == null)
	        {
		        throw new ArgumentNullException(WSH.I(7398));
	        }
	        // Keyword and named-range lookups use this lowercased form, and a null identifier
	        // throws here.
	        string text = identifier.ToLower();
	        if (text != null)
	        {
		        if (text == WSH.I(7413))
		        {
			        return Logical.FE;
		        }
		        if (text == WSH.I(7422))
		        {
			        return Logical.EE;
		        }
	        }
	        // Errors are matched against the original identifier rather than the lowercased text,
	        // so this match is case-sensitive.
	        foreach (Error error in ErrorValues) {
		        if (error.ToString() == identifier) {
			        return error;
		        }
	        }
	        NamedRange namedRange = context.Workbook.NamedRanges[text];
	        if (namedRange != null)
	        {
		        return new Reference(namedRange.CellRef);
	        }
	        return null;
        }
    }
}
