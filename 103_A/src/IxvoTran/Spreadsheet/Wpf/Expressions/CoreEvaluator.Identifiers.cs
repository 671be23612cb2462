using System;
using System.Collections.Generic;
using System.Globalization;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	/// <summary>
	/// Implements core math functions.
	/// </summary>
	sealed partial class CoreEvaluator : IExpressionEvaluator
	{
		/// <summary>
		/// Resolves the specified <paramref name="identifier"/> to an expression value.
		/// </summary>
		/// <param name="context">An <see cref="IExpressionEvaluatorContext"/> object that provides information about the evaluation context.</param>
		/// <param name="identifier">The indentifier to be resolved.</param>
		/// <returns>An expression value that represents the value of the identifier,
		/// or <b>null</b> if the <paramref name="identifier"/> cannot be resolved have no value
		/// with respect to the specified <paramref name="context"/>.</returns>
		public object EvaluateIdentifier(IExpressionEvaluatorContext context, string identifier)
		{
			if (context == null)
				throw new ArgumentNullException(nameof(context));

			// Logical constants and named ranges are matched on this lowercased form, so they
			// ignore case.
			string id = identifier.ToLower();
			switch (id)
			{
				case "true":
					return Logical.True;
				case "false":
					return Logical.False;
			}

			// Error names are compared with the identifier as typed, so this match is
			// case-sensitive.
			foreach (Error error in Errors)
				if (error.ToString() == identifier)
					return error;

			NamedRange nr = context.Workbook.NamedRanges[id];
			if (nr != null)
				return new Reference(nr.CellRef);

			return null;
		}

		static Error[] Errors =
		{
			Error.DivisionByZero,
			Error.InvalidValue,
			Error.MissingArgument,
			Error.NameNotFound,
			Error.NotAnArray,
			Error.NotApplicable,
			Error.UnknownFunction
		};

		static Dictionary<string, CoreEvaluator.Function> s_funs;

		static void AddFun(CoreEvaluator.Function a)
		{
			// Dictionary.Add throws if a function with the same name is already registered.
			s_funs.Add(a.Name, a);
		}

		string GetTextArgument(object a)
		{
			if (a == null || a is Blank)
				return "";
			else if (a is Numeric)
			{
				double d = ((Numeric)a).Value;

				// Whole numbers print with no decimal part, so 3.0 gives "3" and 2.5 gives "2.5".
				// The invariant culture keeps the separator a period in every locale.
				if (d == (long)d)
					return ((long)d).ToString(CultureInfo.InvariantCulture);
				else
					return d.ToString(CultureInfo.InvariantCulture);
			}
			else
				return a.ToString();
		}

		// If arg is a reference or an array, returns dimensions
		// otherwise returns 1 x 1
		Size GetArrayDimensions(object arg, EvaluationContext ctx)
		{
			if (arg is Reference)
			{
				CellRef cr = ((Reference)arg).Value;
				return new Size(cr.Width, cr.Height);
			}
			else if (arg is Matrix)
			{
				Matrix ma = ((Matrix)arg);
				return new Size(ma.Columns, ma.Rows);
			}

			return new Size(1, 1);
		}

		// If arg is a reference or an array, returns an element of it
		// otherwise returns null
		Base GetElement(object arg, EvaluationContext ctx, int x, int y)
		{
			if (arg is Reference)
			{
				CellRef cr = ((Reference)arg).Value;
				// x and y are offsets from the range's top-left cell, so (0, 0) reads cell (Left,
				// Top).
				return (Base)ctx.GetCellValue(cr.SheetRef, cr.Left + x, cr.Top + y);
			}
			else if (arg is Matrix)
			{
				return ((Matrix)arg).Value[x, y];
			}

			return null;
		}
	}
}
