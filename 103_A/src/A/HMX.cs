using System;
using System.Collections.Generic;

using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
	/// <summary>
	/// Evaluates identifiers in formulas, such as Boolean literals, error values and named ranges.
	/// </summary>
	internal sealed partial class HMX : IExpressionEvaluator
	{
		static BFF library;

		static Error[] errorValues;

		static Dictionary<string, PMX> functions;

		static Func<Base, double> toNumber;

		static Func<UFF, int> typeSign;

		/// <summary>
		/// Initializes a new instance of the <see cref="HMX"/> class.
		/// </summary>
		public HMX()
		{
		}

		static void RegisterFunction(PMX function)
		{
			// Dictionary.Add throws if a function with the same name is already registered.
			functions.Add(function.Name, function);
		}

		public object EvaluateIdentifier(IExpressionEvaluatorContext context, string identifier)
		{
			if (context == null)
				throw new ArgumentNullException("context");

			// ToLower uses the current culture, so the lowered name can differ between locales.
			string name = identifier.ToLower();

			// handle Booleans
			switch (name)
			{
				case "false":
					return Logical.XX;
				case "true":
					return Logical.SX;
			}

			// handle Errors
			foreach (Error error in errorValues)
			{
				// Error names are compared against the original identifier with exact case, while
				// the Boolean and named-range lookups use the lower-cased form, so an error name
				// matches only when spelled in the same case.
				if (error.ToString() == identifier)
				{
					return error;
				}
			}

			NamedRange range = context.Workbook.NamedRanges[name];
			if (range != null)
			{
				return new Reference(range.CellRef);
			}

			// Null means the word is not a Boolean, an error name or a named range.
			return null;
		}
	}
}
