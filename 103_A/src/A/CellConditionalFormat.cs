/*
 * Holds one conditional-format rule belonging to a style and decides whether a cell value
 * satisfies it. Assigning First or Second parses the string into either an expression or a
 * constant bound, and Check later uses whichever was kept, evaluating expressions in a context
 * prepared at the cell's position. Changes to the rule's settings and to its owned style are
 * passed to worksheet.YY whenever a worksheet is present. A separate singleton enumerator yields
 * no conditional formats.
 */
using IxvoTran.Licensing;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace A
{
	internal class CellConditionalFormat : IConditionalFormat
	{
		private Worksheet worksheet;
		private IStyle ownerStyle;
		private Style style;
		private ConditionalFormatType type;
		private ComparisonOperator comparisonOperator;
		private string first;
		private string second;
		private Expression firstExpression;
		private Expression secondExpression;
		private Base firstValue;
		private Base secondValue;

		public CellConditionalFormat(Worksheet worksheet, IStyle ownerStyle)
		{
			this.worksheet = worksheet;
			this.ownerStyle = ownerStyle;
			style = new Style(worksheet);
			// Each property change on the owned style is forwarded with the style, not this rule,
			// as the source.
			style.PropertyValueChanged += new EventHandler<PropertyEventArgs>(
				delegate (object sender, PropertyEventArgs e)
				{
					if (this.worksheet != null)
					{
						this.worksheet.YY(this.style, e.PropertyName, e.OldValue, e.NewValue, true);
					}
				}
			);
		}

		public void Reset()
		{
			// Only detaches this rule from its owner style's list; fields and the style are left
			// as they are.
			ownerStyle.ConditionalFormats.Remove(this);
		}

		public bool Check(Workbook workbook, Cell cell, object value)
		{
			// Values of these four kinds never match, whatever the rule type or operator.
			if (value is Error || value is JWV || value is TWV || value is Blank)
			{
				return false;
			}
			CultureInfo locale = workbook.Locale;
			EvaluationContext context = new EvaluationContext(workbook);
			context.Prepare(cell.Worksheet, cell.Column, cell.Row);
			switch (type)
			{
			case ConditionalFormatType.CellValue:
			{
				// A parsed constant wins; the expression is evaluated on every call only when no
				// constant was kept, using the context prepared for this cell.
				Base firstBound = firstValue;
				if (firstBound == null && firstExpression != null)
				{
					firstBound = (Base)firstExpression.Evaluate(context);
				}
				Base secondBound = secondValue;
				if (secondBound == null && secondExpression != null)
				{
					secondBound = (Base)secondExpression.Evaluate(context);
				}
				object cellValue = value;
				// Any IConvertible other than strings and Text is compared numerically with the
				// workbook locale; for example a bool true becomes 1.0. Bounds that are not
				// Numeric reach SNV.V as null, and a failed conversion makes the rule not match.
				if (cellValue is IConvertible && !(cellValue is string) && !(cellValue is Text))
				{
					double? nullable = null;
					if (firstBound is Numeric)
					{
						nullable = new double?(((Numeric)firstBound).Value);
					}
					double? nullable2 = null;
					if (secondBound is Numeric)
					{
						nullable2 = new double?(((Numeric)secondBound).Value);
					}
					try
					{
						return SNV.V(((IConvertible)cellValue).ToDouble(locale), Operator, nullable, nullable2);
					} catch
					{
						return false;
					}
				}
				// A text value can only meet these four operators; any other operator gives false.
				if (Operator != ComparisonOperator.Contain && Operator != ComparisonOperator.NotContain && Operator != ComparisonOperator.Equal && Operator != ComparisonOperator.NotEqual)
				{
					return false;
				}
				// The compared text is read from the cell through CQ, not from the value argument.
				string text = cell.CQ();
				// A first bound that is missing or not convertible never matches; the second bound
				// is not used for text comparison.
				if (!(firstBound is IConvertible))
				{
					return false;
				}
				string right = ((IConvertible)firstBound).ToString(locale);
				return SNV.K(locale, text, Operator, right, true);
			}
			case ConditionalFormatType.Expression:
			{
				if (firstExpression == null)
				{
					return false;
				}
				Base result = (Base)firstExpression.Evaluate(context);
				// Only a Numeric result is turned into a boolean; text or any other result leaves
				// the rule unmatched.
				if (result is Numeric)
				{
					return ((IConvertible)result).ToBoolean(locale);
				}
				return false;
			}
			default:
				return false;
			}
		}

		public ConditionalFormatType Type
		{
			get
			{
				return type;
			}
			set
			{
				// Assigning the current value returns early, so no change is reported.
				if (type == value)
				{
					return;
				}
				object oldValue = type;
				type = value;
				if (worksheet != null)
				{
					worksheet.YY(this, "Type", oldValue, value, true);
				}
			}
		}

		public ComparisonOperator Operator
		{
			get
			{
				return comparisonOperator;
			}
			set
			{
				if (comparisonOperator == value)
				{
					return;
				}
				object oldValue = comparisonOperator;
				comparisonOperator = value;
				if (worksheet != null)
				{
					worksheet.YY(this, "Operator", oldValue, value, true);
				}
			}
		}

		public string First
		{
			get
			{
				return first;
			}
			set
			{
				if (first == value)
				{
					return;
				}
				object oldValue = first;
				first = value;
				// The new text is parsed with the worksheet locale, or the invariant culture when
				// there is no worksheet.
				ParseFirst((worksheet != null) ? worksheet.Locale : CultureInfo.InvariantCulture);
				if (worksheet != null)
				{
					worksheet.YY(this, "First", oldValue, value, true);
				}
			}
		}

		public string FirstInvariant
		{
			get
			{
				// Falls back from the expression's invariant text to the constant's, then to the
				// raw string when neither was parsed.
				if (firstExpression != null)
				{
					return firstExpression.ToStringInvariant();
				}
				if (firstValue != null)
				{
					return firstValue.ToString(null, CultureInfo.InvariantCulture);
				}
				return first;
			}
			set
			{
				// Unlike First, this setter skips the equality check and reports no change.
				first = value;
				ParseFirst(CultureInfo.InvariantCulture);
			}
		}

		private void ParseFirst(CultureInfo culture)
		{
			// An expression is tried first; only when that yields null is a constant parsed.
			// Otherwise the constant is cleared, so Check never sees a stale bound beside the new
			// expression.
			firstExpression = Utilities.W(first, culture);
			if (firstExpression == null)
			{
				firstValue = UWV.J(first, culture);
				return;
			}
			firstValue = null;
		}

		public string Second
		{
			get
			{
				return second;
			}
			set
			{
				if (second == value)
				{
					return;
				}
				object oldValue = second;
				second = value;
				ParseSecond((worksheet != null) ? worksheet.Locale : CultureInfo.InvariantCulture);
				if (worksheet != null)
				{
					worksheet.YY(this, "Second", oldValue, value, true);
				}
			}
		}

		public string SecondInvariant
		{
			get
			{
				if (secondExpression != null)
				{
					return secondExpression.ToStringInvariant();
				}
				if (secondValue != null)
				{
					return secondValue.ToString(null, CultureInfo.InvariantCulture);
				}
				return second;
			}
			set
			{
				second = value;
				ParseSecond(CultureInfo.InvariantCulture);
			}
		}

		private void ParseSecond(CultureInfo culture)
		{
			// Same order as ParseFirst: expression first, constant only as fallback, the unused
			// one cleared.
			secondExpression = Utilities.W(second, culture);
			if (secondExpression == null)
			{
				secondValue = UWV.J(second, culture);
				return;
			}
			secondValue = null;
		}

		public IStyle Style
		{
			get
			{
				// The owned style was created in the constructor, and changes to it are reported
				// through the handler attached there.
				return style;
			}
		}
	}
}

namespace A
{
	/// <summary>
	/// MoveNext always returns false, and reading Current throws InvalidOperationException because
	/// there is never a current item.
	/// </summary>
	internal sealed class EmptyConditionalFormatEnumerator : IEnumerator<IxvoTran.Spreadsheet.Wpf.IConditionalFormat>, IDisposable, IEnumerator
	{
		private static EmptyConditionalFormatEnumerator instance;

		private EmptyConditionalFormatEnumerator()
		{
		}

		public static EmptyConditionalFormatEnumerator Instance
		{
			get
			{
				// Created on first access and returned on every later call.
				if (instance == null)
				{
					instance = new EmptyConditionalFormatEnumerator();
				}
				return instance;
			}
		}

		public void Dispose()
		{
		}

		public bool MoveNext()
		{
			return false;
		}

		public void Reset()
		{
		}

		public IConditionalFormat Current
		{
			get
			{
				throw new InvalidOperationException();
			}
		}

		object IEnumerator.Current
		{
			get
			{
				throw new InvalidOperationException();
			}
		}
	}
}
