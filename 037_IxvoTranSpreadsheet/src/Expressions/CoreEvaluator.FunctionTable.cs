/*
 * Resolves bare identifiers in expressions to logical constants, error values or named-range
 * references, and registers functions by name through Add. The remaining helpers turn values into
 * concatenation text, and read references, matrices and single values as grids by size and by
 * cell.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;

namespace IxvoTran.Spreadsheet.Expressions
{
	/// <summary>
	/// An expression evaluator that supports the core expression types.
	/// </summary>
	sealed internal partial class CoreEvaluator : IExpressionEvaluator
	{
		#region Function table

		private static void Add(Internal function)
        {
			imap.Add(function.Name, function);
        }

        #endregion Function table

        /// <inheritdoc/>
        public object EvaluateIdentifier(IExpressionEvaluatorContext context, string identifier)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			// A reserved identifier or a range name?
			string id = identifier.ToLower();
			// Matching is case-insensitive because id is lowercased, so "TRUE" also gives
			// Logical.True.
			switch (id)
			{
				case "true": return Logical.True;
				case "false": return Logical.False;
			}

			// Error names are compared with the original identifier, so this match is
			// case-sensitive.
			foreach (Error error in errors)
            {
				if (error.ToString() == identifier)
					return error;
            }

			// Named ranges are looked up by the lowercased name.
			NamedRange namedRange = context.Workbook.NamedRanges[id];
			if (namedRange != null)
			{
				return new Reference(namedRange.CellRef);
			}

			return null;
        }

		private string ToConcatenateString(object value)
        {
			if (value == null || value is Blank)
				return "";

			if (value is Numeric)
            {
				var number = ((Numeric)value).Value;
				// Whole numbers print without a fraction: 3.0 gives "3", while 2.5 stays "2.5".
				if (number == (long)number) return ((long)number).ToString(CultureInfo.InvariantCulture);
				return number.ToString(CultureInfo.InvariantCulture);
			}

			return value.ToString();
        }
		/// <summary>
		/// Returns width then height; a matrix gives its columns and rows, and any other value
		/// counts as 1 by 1.
		/// </summary>
		private RangeSize GetRangeSize(object operand, EvaluationContext context)
        {
			if (operand is Reference)
			{
				var cellRef = ((Reference)operand).Value;
				return new RangeSize(cellRef.Width, cellRef.Height);
			}

			if (operand is Matrix)
			{
				var m = (Matrix)operand;
				return new RangeSize(m.Columns, m.Rows);
			}

			return new RangeSize(1, 1);
        }

		/// <summary>
		/// column and row are offsets from the top-left, so a reference at Left 2, Top 5 with
		/// offset (1, 0) reads cell (3, 5).
		/// </summary>
		private Base GetBaseValue(object operand, EvaluationContext context, int column, int row)
		{
			if (operand is Reference)
			{
				var cellRef = ((Reference)operand).Value;
				return (Base)context.GetCellValue(cellRef.SheetRef, cellRef.Left + column, cellRef.Top + row);
			}

			if (operand is Matrix)
			{
				return ((Matrix)operand).Value[column, row];
			}

			// A single value reads as itself at offset (0, 0); other offsets give null.
			if (column == 0 && row == 0)
				return operand as Base;
			return null;
		}
	}

}
