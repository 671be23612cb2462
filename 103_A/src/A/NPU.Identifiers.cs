using System;
using System.Collections.Generic;
using System.Windows;

using IxvoTran.Spreadsheet.Wpf.Expressions;
using IxvoTran.Spreadsheet.Wpf.Expressions.Functions;

namespace A
{
	/// <summary>
	/// Represents expression evaluator that provides support for built-in identifiers.
	/// </summary>
	sealed internal partial class NPU : IExpressionEvaluator
	{
		/// <summary>
		/// Shared by all instances; filled elsewhere, since the constructor sets nothing.
		/// </summary>
		static IxvoTran.Spreadsheet.Wpf.Expressions.Error[] errorValues;
		/// <summary>
		/// Represents the constructor for Built-In category.
		/// </summary>
		public NPU()
		{
		}
		private static void AddFunction(WRU function)
		{
			functions.Add(function.Name, function);
		}
		static Dictionary<string, WRU> functions;
		/// <summary>
		/// Evaluates expression identifiers which are not resolved to known type and identifier and defers the evaluation of them to another evaluator.
		/// </summary>
		/// <param name="context">The context that defines the evaluation serialization and shares services for evaluation of on expression.</param>
		/// <param name="identifier">Specifies the identifier to evaluate.</param>
		/// <returns>
		/// Returns <strong>null</strong> if the identifier is not built-in.
		/// </returns>
		public object EvaluateIdentifier(IExpressionEvaluatorContext context, string identifier)
		{
			// The context is checked before any lookup because named ranges are read from its
			// workbook.
			if (context == null)
			{
				throw new ArgumentNullException(VKU.U(45836));
			}
			// Logical constants and named ranges are matched on the lowercased identifier, so
			// their lookup ignores case.
			string lowerIdentifier = identifier.ToLower();
			if (lowerIdentifier == VKU.U(6098))
			{
				return Logical.JH;
			}
			if (lowerIdentifier == VKU.U(2782))
			{
				return Logical.HH;
			}
			// Error values are compared against the identifier as given, not the lowercased form,
			// so an error name matches only in its exact casing.
			foreach (IxvoTran.Spreadsheet.Wpf.Expressions.Error error in errorValues)
			{
				if (error.ToString() == identifier)
				{
					return error;
				}
			}
			var namedRange = context.Workbook.NamedRanges[lowerIdentifier];
			if (namedRange != null)
			{
				return new Reference(namedRange.CellRef);
			}
			// Returning null leaves an unrecognised identifier for other evaluators to resolve.
			return null;
		}
	}
}
