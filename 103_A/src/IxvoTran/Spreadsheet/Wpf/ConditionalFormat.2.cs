/*
 * Decides whether a cell value satisfies one conditional-format rule, and holds the style applied
 * when it does. The rule's two operands arrive as text, either through First and Second in the
 * worksheet locale or through FirstInvariant and SecondInvariant in the invariant culture.
 * DetermineFirst and DetermineSecond turn each operand into a formula evaluated per cell or,
 * failing that, a constant. EvaluateResult uses the rule type to pick a numeric comparison through
 * DoubleUtility, a text comparison through StringUtility, or a formula result read as true or
 * false. Setters that change a value report the change to the owning worksheet when there is one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace IxvoTran.Spreadsheet.Wpf
{
	internal class ConditionalFormat : IConditionalFormat
	{
		Worksheet worksheet;
		IStyle defaultStyle;
		Style style;
		ConditionalFormatType type;
		ComparisonOperator op;

		string first;
		string second;
		UExpression firstUExp;
		UExpression secondUExp;
		Base firstExp;
		Base secondExp;

		public ConditionalFormat(Worksheet worksheet, IStyle defaultStyle)
		{
			this.worksheet = worksheet;
			this.defaultStyle = defaultStyle;
			this.style = new Style(worksheet);
			// Edits to the rule's own style are forwarded to the worksheet with the style as the
			// changed object, so they are reported like any other worksheet property change.
			this.style.PropertyValueChanged += (s, args) =>
			{
				if (this.worksheet != null)
					this.worksheet.NotifyPropertyValueChanged(this.style, args.PropertyName, args.OldValue, args.NewValue, false);
			};
		}

		public void Reset()
		{
			// Only takes the rule out of the default style's collection; the operands and style
			// stay as they were.
			defaultStyle.ConditionalFormats.Remove(this);
		}

		public bool EvaluateResult(Workbook workbook, Cell self, object current)
		{
			// Error, not-available and blank values never match, whatever the operator.
			if (current is Error || current is ERR || current is NA || current is Blank)
				return false;

			var culture = workbook.Locale;

			// Initialize context for relative references.
			var evaluater = new Evaluater(workbook);
			// Relative references in the operand formulas resolve against this cell, so one rule
			// can yield different operands in each cell it covers.
			evaluater.EvaluateWithContext(self.Worksheet, self.Column, self.Row);

			Base first = null;
			Base second = null;
			if (type == ConditionalFormatType.CellValue)
			{
				// A constant operand is used as it is; only a formula operand is evaluated here.
				first = firstExp;
				if (first == null && firstUExp != null)
					first = firstUExp.Evaluate(evaluater);

				second = secondExp;
				if (second == null && secondUExp != null)
					second = secondUExp.Evaluate(evaluater);
			}

			switch (type)
			{
				case ConditionalFormatType.CellValue:
					// For a numeric value with Between, First "1" and Second "10", a current value
					// of 5 gives 1 <= 5 <= 10, which is true. An operand that is not Numeric is
					// passed as null, which makes most operators fail in DoubleUtility.
					if (current is IConvertible && !(current is string) && !(current is Text))
					{
						double? v0 = null;
						if (first is Numeric)
							v0 = ((Numeric)first).Value;

						double? v1 = null;
						if (second is Numeric)
							v1 = ((Numeric)second).Value;

						try
						{
							return DoubleUtility.Compare(((IConvertible)current).ToDouble(culture), this.Operator, v0, v1);
						}
						catch
						{
							// A value that cannot be converted does not match the condition.
							return false;
						}
					}
					else if (this.Operator != ComparisonOperator.Contain)
						if (this.Operator != ComparisonOperator.NotContain)
							if (this.Operator != ComparisonOperator.Equal)
								if (this.Operator != ComparisonOperator.NotEqual)
									return false;


					// Only Contain, NotContain, Equal and NotEqual reach this point for
					// non-numeric values. The cell's underlying text is matched against the first
					// operand in the workbook locale, ignoring case.
					var valStr = self.UnderlyingText();
					if (first == null)
						return false;
					var val0Str = ((IConvertible)first).ToString(culture);
					return StringUtility.Compare(culture, valStr, this.Operator, val0Str, true);
				case ConditionalFormatType.Expression:
					if (firstUExp == null)
						return false;

					// An expression rule applies only when its formula yields a Numeric that
					// converts to true; text or any other result gives false.
					var boolExp = firstUExp.Evaluate(evaluater);
					if (boolExp is Numeric)
					{
						var val = (Numeric)boolExp;
						return ((IConvertible)val).ToBoolean(culture);
					}

					return false;
				default:
					return false;
			}
		}

		public ConditionalFormatType Type
		{
			get
			{
				return this.type;
			}
			set
			{
				if (this.type == value)
					return;

				var before = this.type;
				this.type = value;
				if (this.worksheet != null)
					this.worksheet.NotifyPropertyValueChanged(this, "Type", before, value, false);
			}
		}

		public ComparisonOperator Operator
		{
			get
			{
				return this.op;
			}
			set
			{
				if (this.op == value)
					return;

				var before = this.op;
				this.op = value;
				if (this.worksheet != null)
					this.worksheet.NotifyPropertyValueChanged(this, "Operator", before, value, false);
			}
		}

		public string First
		{
			get
			{
				return this.first;
			}
			set
			{
				if (this.first == value)
					return;

				var before = this.first;
				this.first = value;
				// Parses with the worksheet locale, or with the invariant culture when there is no
				// worksheet, and rebuilds the parsed form before the change is reported.
				DetermineFirst(worksheet != null ? worksheet.Locale : CultureInfo.InvariantCulture);
				if (this.worksheet != null)
					this.worksheet.NotifyPropertyValueChanged(this, "First", before, value, false);
			}
		}

		public string FirstInvariant
		{
			get
			{
				// Writes the parsed form in the invariant culture so it does not depend on locale;
				// the raw text is returned only when nothing was parsed.
				if (firstUExp != null)
					return firstUExp.ExpressionString();
				else if (firstExp != null)
					return firstExp.ToString(null, CultureInfo.InvariantCulture);
				else
					return this.first;
			}
			set
			{
				// Unlike First, this setter has no equality check and raises no change
				// notification.
				this.first = value;
				DetermineFirst(CultureInfo.InvariantCulture);
			}
		}

		void DetermineFirst(CultureInfo culture)
		{
			// A formula parse takes precedence, and the constant is cleared when it succeeds, so
			// EvaluateResult never sees both. Only text that is not a formula becomes a constant
			// through BaseUtility.Create.
			this.firstUExp = UUtility.FromString(this.first, culture);
			if (this.firstUExp == null)
			{
				this.firstExp = BaseUtility.Create(this.first, culture);

			}
			else
			{
				this.firstExp = null;
			}
		}

		public string Second
		{
			get
			{
				return this.second;
			}
			set
			{
				if (this.second == value)
					return;

				var before = this.second;
				this.second = value;
				// Mirrors First: the worksheet locale is used when there is a worksheet, otherwise
				// the invariant culture.
				DetermineSecond(worksheet != null ? worksheet.Locale : CultureInfo.InvariantCulture);
				if (this.worksheet != null)
					this.worksheet.NotifyPropertyValueChanged(this, "Second", before, value, false);
			}
		}

		public string SecondInvariant
		{
			get
			{
				if (secondUExp != null)
					return secondUExp.ExpressionString();
				else if (secondExp != null)
					return secondExp.ToString(null, CultureInfo.InvariantCulture);
				else
					return this.second;
			}
			set
			{
				this.second = value;
				DetermineSecond(CultureInfo.InvariantCulture);
			}
		}

		void DetermineSecond(CultureInfo culture)
		{
			// Uses the same order as DetermineFirst: formula first, then a constant.
			this.secondUExp = UUtility.FromString(this.second, culture);
			if (this.secondUExp == null)
			{
				this.secondExp = BaseUtility.Create(this.second, culture);

			}
			else
			{
				this.secondExp = null;
			}
		}

		public IStyle Style
		{
			get { return style; }
		}
	}
}
