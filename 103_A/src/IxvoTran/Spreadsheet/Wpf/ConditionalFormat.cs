/*
 * Holds one conditional format rule of a style: a type, an operator, up to two limits given as
 * text, and the style to apply when the rule matches. Setting a limit parses it at once into
 * either a compiled expression or a constant value, so Check evaluates only the expression limits
 * for each cell. Check skips error, sequence, matrix and blank values. It then compares
 * convertible non-text values as numbers and other values by their displayed text, with Comparison
 * doing the actual test. Setters and the inner style report changes to the worksheet when there is
 * one.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
	using System;
	using System.Globalization;

	using IxvoTran.Spreadsheet.Wpf.Expressions;

	/// <summary>
	/// Represents a conditional format for cell values.
	/// </summary>
	/// <exclude/>
	internal class ConditionalFormat
		: IConditionalFormat
	{
		/// <summary>
		/// May be null. Change notifications are then skipped, and First and Second parse with the
		/// invariant culture.
		/// </summary>
		private Worksheet worksheet;
		/// <summary>
		/// The style that owns this format; Reset removes the format from its ConditionalFormats.
		/// </summary>
		private IStyle parentStyle;
		private Style style = null;

		private ConditionalFormatType type;
		private ComparisonOperator op;

		// the raw text of the expression
		private string first;
		private string second;

		// the compiled expression
		private Expression firstExpression;
		private Expression secondExpression;

		// the constant value parsed from the text when it is not an expression
		private Base firstValue;
		/// <summary>
		/// For each limit, FromFirst and FromSecond leave at most one of the expression and the
		/// constant non-null.
		/// </summary>
		private Base secondValue;

		#region Constructors

		public ConditionalFormat(Worksheet worksheet, IStyle parentStyle)
		{
			this.worksheet = worksheet;
			this.parentStyle = parentStyle;
			
			// Property changes on the inner style are forwarded to the worksheet, with the style
			// as the changed object.
			this.style = new Style(worksheet);
			this.style.PropertyValueChanged += (s, e) =>
			{
				if (worksheet != null)
					worksheet.RaiseObjectChanged(this.style, e.PropertyName, e.OldValue, e.NewValue, true);
			};
		}

		#endregion

		#region Public Methods

		public void Reset()
		{
			// Detaches this format from its parent style instead of clearing its fields.
			parentStyle.ConditionalFormats.Remove(this);
		}

		/// <summary>
		/// Checks a value.
		/// </summary>
		/// <param name="cellValue">Value of the cell.</param>
		/// <returns>True if the conditional format applies to the cell.</returns>
		public bool Check(Workbook workbook, Cell cell, object cellValue)
		{
			// filter out types
			if (cellValue is Error || cellValue is Sequence || cellValue is Matrix || cellValue is Blank)
				return false;

			var locale = workbook.Locale;

			var context = new EvaluationContext(workbook);
			context.Prepare(cell.Worksheet, cell.Column, cell.Row);
			
			switch (type)
			{
				case ConditionalFormatType.CellValue:
					{
						// greedy evaluation of conditions
						var first = this.firstValue;
						// Constants parsed at set time are used as they are; only expression
						// limits are evaluated on each call.
						if (first == null && firstExpression != null)
							first = (Base)firstExpression.Evaluate(context);

						var second = this.secondValue;
						if (second == null && secondExpression != null)
							second = (Base)secondExpression.Evaluate(context);

						object cellText = cellValue;
						// Values that implement IConvertible, other than string and Text, take the
						// numeric path.
						if (cellText is IConvertible &&
							!(cellText is string) &&
							!(cellText is Text))
						{
							// Non-numeric limits become null. That makes most numeric operators
							// false and NotEqual true.
							double? firstNum = null;
							if (first is Numeric)
								firstNum = ((Numeric)first).Value;

							double? secondNum = null;
							if (second is Numeric)
								secondNum = ((Numeric)second).Value;

							double num;
							try
							{
								// A value that cannot be converted to a double under the workbook
								// locale makes the rule not apply.
								num = ((IConvertible)cellText).ToDouble(locale);
							}
							catch
							{
								return false;
							}

							return Comparison.CompareNumbers(num, Operator, firstNum, secondNum);
						}
						else if (
							Operator == ComparisonOperator.Contain ||
							Operator == ComparisonOperator.NotContain ||
							Operator == ComparisonOperator.Equal ||
							Operator == ComparisonOperator.NotEqual)
						{
							// The text compared is what the cell displays without conditional
							// formats, and case is ignored, so 'Apple' Contain 'app' matches.
							string str = cell.GetDisplayValueWithoutConditionalFormats();

							// A missing first limit matches nothing.
							if (first == null)
								return false;
							// The limit becomes text under the workbook locale before the
							// comparison.
							string param = ((IConvertible)first).ToString(locale);

							return Comparison.CompareTexts(locale, str, this.Operator, param, true);
						}
						else
						{
							// Operators such as Between and LessThan never match text values.
							return false;
						}
					}

				case ConditionalFormatType.Expression:
					{
						// consider null as incorrect expression
						if (firstExpression == null)
							return false;

						// Only a Numeric result can match: a nonzero number matches, while zero or
						// any other result type does not.
						object result = firstExpression.Evaluate(context);

						// exclude non-logical expressions
						if (result is Numeric && ((IConvertible)result).ToBoolean(locale))
							return true;
						return false;
					}
				default:
					return false;
			}
		}

		public ConditionalFormatType Type
		{
			get { return this.type; }
			set
			{
				// Setters return early on an unchanged value, so no change event is raised for it.
				if (this.type == value)
					return;

				object oldValue = this.type;

				this.type = value;
				if (worksheet != null)
					worksheet.RaiseObjectChanged(this, "Type", oldValue, value, true);
			}
		}

		public ComparisonOperator Operator
		{
			get { return this.op; }
			set
			{
				if (this.op == value)
					return;

				object oldValue = this.op;

				this.op = value;
				if (worksheet != null)
					worksheet.RaiseObjectChanged(this, "Operator", oldValue, value, true);
			}
		}

		public string First
		{
			get { return this.first; }
			set
			{
				if (this.first == value)
					return;

				object oldValue = this.first;

				this.first = value;
				// Parsing uses the worksheet locale when there is a worksheet; FirstInvariant
				// parses with the invariant culture instead.
				FromFirst(worksheet != null ? worksheet.Locale : CultureInfo.InvariantCulture);

				if (worksheet != null)
					worksheet.RaiseObjectChanged(this, "First", oldValue, value, true);
			}
		}

		/// <summary>
		/// Rebuilds the limit in invariant form from the parsed expression or value. The raw text
		/// is returned only when neither exists.
		/// </summary>
		public string FirstInvariant
		{
			get
			{
				// prefer expression over value
				if (firstExpression != null)
					return firstExpression.ToStringInvariant();
				else if (firstValue != null)
					return firstValue.ToString(null, CultureInfo.InvariantCulture);

				return first;
			}
			set
			{
				// Stores the raw text and reparses it with the invariant culture, without
				// notifying the worksheet.
				this.first = value;
				FromFirst(CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// The text is first tried as an expression; only when that yields null is it parsed as a
		/// constant value.
		/// </summary>
		private void FromFirst(CultureInfo culture)
		{
			this.firstExpression = Utilities.CreateExpression(first, culture);

			if (this.firstExpression == null)
				this.firstValue = ValueParser.Parse(first, culture);
			else
				// the expression is evaluated when checking
				this.firstValue = null;
		}

		/// <summary>
		/// Works like First, for the second limit. Only Between and NotBetween read this limit.
		/// </summary>
		public string Second
		{
			get { return this.second; }
			set
			{
				if (this.second == value)
					return;

				object oldValue = this.second;

				this.second = value;
				FromSecond(worksheet != null ? worksheet.Locale : CultureInfo.InvariantCulture);

				if (worksheet != null)
					worksheet.RaiseObjectChanged(this, "Second", oldValue, value, true);
			}
		}

		public string SecondInvariant
		{
			get
			{
				// prefer expression over value
				if (secondExpression != null)
					return secondExpression.ToStringInvariant();
				else if (secondValue != null)
					return secondValue.ToString(null, CultureInfo.InvariantCulture);

				return second;
			}
			set
			{
				this.second = value;
				FromSecond(CultureInfo.InvariantCulture);
			}
		}

		private void FromSecond(CultureInfo culture)
		{
			this.secondExpression = Utilities.CreateExpression(second, culture);

			if (this.secondExpression == null)
				this.secondValue = ValueParser.Parse(second, culture);
			else
				// the expression is evaluated when checking
				this.secondValue = null;
		}

		/// <summary>
		/// The format's own style, created in the constructor, so it is never null.
		/// </summary>
		public IStyle Style
		{
			get { return this.style; }
		}

		#endregion
	}
}
