/*
 * Implements one conditional-format rule owned by a parent style: a rule type, a comparison
 * operator, two operand strings and a separate style. When the First or Second text is set, it is
 * parsed right away into either a formula expression or a constant value. Check later evaluates
 * these against one cell's value to decide whether the rule matches. Every setter, and every
 * change to the rule's own style, is reported through worksheet.RaiseObjectChanged when a
 * worksheet is present.
 */
using System;
using System.Globalization;
using IxvoTran.Spreadsheet.Expressions;

namespace IxvoTran.Spreadsheet
{
    class ConditionalFormat : IConditionalFormat
    {
        public ConditionalFormat(Worksheet worksheet, IStyle parentStyle)
        {
            this.worksheet = worksheet;
            this.parentStyle = parentStyle;

            this.cfStyle = new Style(worksheet);
            // Forwards changes made to the rule's own style to the worksheet, with cfStyle as the
            // changed object. With no worksheet, nothing is reported.
            this.cfStyle.PropertyValueChanged += delegate(object s, PropertyEventArgs e)
            {
                if (worksheet != null)
                    worksheet.RaiseObjectChanged(cfStyle, e.PropertyName, e.OldValue, e.NewValue, true);
            };
        }

        private Worksheet worksheet;
        private IStyle parentStyle;
        private Style cfStyle;

        private ConditionalFormatType type;
        private ComparisonOperator op;
        private string first;
        private string second;

        /// <summary>
        /// The parsed forms of the operands. StoreFirst and StoreSecond set at most one of each
        /// pair: the formula when the text parses as one, otherwise the constant.
        /// </summary>
        private Expression textAsFormula;
        private Expression secondAsFormula;
        private Base textAsConstant;
        private Base secondAsConstant;

        public void Reset()
        {
            // Removes the rule from its parent style's collection; the rule's own values are left
            // as they are.
            parentStyle.ConditionalFormats.Remove(this);
        }

        public bool Check(Workbook workbook, Cell cell, object cellValue)
        {
            // Error, sequence, matrix and blank values never match, whatever the operator.
            if (cellValue is Expressions.Error ||
                cellValue is Sequence || cellValue is Matrix || cellValue is Blank)
                return false;

            CultureInfo locale = workbook.Locale;
            EvaluationContext ctx = new EvaluationContext(workbook);
            // The context is prepared with the cell's worksheet, column and row before any operand
            // formula is evaluated.
            ctx.Prepare(cell.Worksheet, cell.Column, cell.Row);

            switch (Type)
            {
                case ConditionalFormatType.CellValue:

                    // A parsed constant is used as it is. A formula is evaluated again on each
                    // check, so its value can differ from cell to cell.
                    Base val1 = textAsConstant;
                    if (val1 == null && textAsFormula != null)
                        val1 = (Base)textAsFormula.Evaluate(ctx);

                    Base val2 = secondAsConstant;
                    if (val2 == null && secondAsFormula != null)
                        val2 = (Base)secondAsFormula.Evaluate(ctx);

                    object cellv = cellValue;
                    // A non-text IConvertible value takes the numeric path. Operands that are not
                    // Numeric become null bounds, so Between with a text operand fails, and
                    // NotEqual with a non-numeric first operand matches every number.
                    if (cellv is IConvertible && !(cellv is string) && !(cellv is Expressions.Text))
                    {
                        double? p1 = null;
                        double? p2 = null;

                        if (val1 is Expressions.Numeric)
                            p1 = ((Expressions.Numeric)val1).Value;

                        if (val2 is Expressions.Numeric)
                            p2 = ((Expressions.Numeric)val2).Value;

                        try
                        {
                            // If the cell value cannot be converted to a double, the rule does not
                            // match rather than throwing.
                            return Comparison.CompareNumbers(((IConvertible)cellv).ToDouble(locale), Operator, p1, p2);
                        }
                        catch
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // Text values only support Equal, NotEqual, Contain and NotContain; any
                        // ordering operator gives false for them.
                        if (Operator != ComparisonOperator.Contain &&
                            Operator != ComparisonOperator.NotContain &&
                            Operator != ComparisonOperator.Equal &&
                            Operator != ComparisonOperator.NotEqual)
                            return false;

                        // Compares the cell's display text from
                        // GetDisplayValueWithoutConditionalFormats, ignoring case, against the
                        // first operand only. The second operand plays no part for text.
                        string cellText = cell.GetDisplayValueWithoutConditionalFormats();
                        if (val1 == null)
                            return false;
                        string param1 = ((IConvertible)val1).ToString(locale);

                        return Comparison.CompareTexts(locale, cellText, Operator, param1, true);
                    }

                case ConditionalFormatType.Expression:

                    // This type uses only a formula first operand; a constant first operand makes
                    // the rule never match.
                    if (textAsFormula == null)
                        return false;

                    Base result = (Base)textAsFormula.Evaluate(ctx);
                    // Only a Numeric result can match, and it is turned into a boolean with the
                    // workbook locale; a result of any other kind gives false.
                    return (result is Expressions.Numeric) && ((IConvertible)result).ToBoolean(locale);

                default: return false;
            }
        }

        public ConditionalFormatType Type
        {
            get { return type; }
            set
            {
                if (type == value)
                    return;

                object oldValue = type;
                type = value;
                if (worksheet != null)
                    worksheet.RaiseObjectChanged(this, "Type", oldValue, value, true);
            }
        }

        public ComparisonOperator Operator
        {
            get { return op; }
            set
            {
                if (op == value)
                    return;

                object oldValue = op;
                op = value;
                if (worksheet != null)
                    worksheet.RaiseObjectChanged(this, "Operator", oldValue, value, true);
            }
        }

        public string First
        {
            get { return first; }
            set
            {
                if (first == value)
                    return;

                object oldValue = first;
                first = value;
                // The text is parsed with the worksheet locale, or with the invariant culture when
                // there is no worksheet. The change is reported afterwards with the raw old and
                // new strings.
                StoreFirst( worksheet != null ? worksheet.Locale : CultureInfo.InvariantCulture );

                if (worksheet != null)
                    worksheet.RaiseObjectChanged(this, "First", oldValue, value, true);
            }
        }

		/// <summary>
		/// The getter rebuilds the operand in invariant form from its parsed formula or constant,
		/// and only falls back to the raw string if both are null.
		/// </summary>
		public string FirstInvariant
		{
			get
			{
                if (textAsFormula != null)
                    return textAsFormula.ToStringInvariant();

                if (textAsConstant != null)
                    return textAsConstant.ToString(null, CultureInfo.InvariantCulture);

				return first;
			}
			// Unlike First, this setter parses with the invariant culture, has no equality check
			// and raises no change event; afterwards First returns the invariant text.
			set
			{
				first = value;
				StoreFirst(CultureInfo.InvariantCulture);
			}
		}

        private void StoreFirst(CultureInfo locale)
        {
            // A formula takes priority over a constant; the other form is cleared, so Check never
            // sees a stale value from an earlier text.
            textAsFormula = Utilities.CreateExpression(this.first, locale);
            if (textAsFormula == null)
                textAsConstant = Expressions.ValueParser.Parse(this.first, locale);
            else
                textAsConstant = null;
        }

        /// <summary>
        /// Works like First, but for the second operand, which only the numeric Between and
        /// NotBetween checks read.
        /// </summary>
        public string Second
        {
            get { return second; }
            set
            {
                if (second == value)
                    return;

                object oldValue = second;
                second = value;
                StoreSecond(worksheet != null ? worksheet.Locale : CultureInfo.InvariantCulture);

                if (worksheet != null)
                    worksheet.RaiseObjectChanged(this, "Second", oldValue, value, true);
            }
        }

		/// <summary>
		/// Invariant counterpart of Second, with the same behaviour as FirstInvariant.
		/// </summary>
		public string SecondInvariant
		{
			get
			{
                if (secondAsFormula != null)
                    return secondAsFormula.ToStringInvariant();

                if (secondAsConstant != null)
                    return secondAsConstant.ToString(null, CultureInfo.InvariantCulture);

				return second;
			}
			set
			{
				second = value;
				StoreSecond(CultureInfo.InvariantCulture);
			}
		}

		private void StoreSecond(CultureInfo locale)
		{
			// Same priority as StoreFirst: formula first, constant only when no formula was
			// created.
			secondAsFormula = Utilities.CreateExpression(this.second, locale);
			if (secondAsFormula == null)
				secondAsConstant = Expressions.ValueParser.Parse(this.second, locale);
			else
				secondAsConstant = null;
		}

        /// <summary>
        /// The rule's own style is created in the constructor and stays the same object for the
        /// life of the rule; only its values change.
        /// </summary>
        public IStyle Style
        {
            get { return cfStyle; }
        }
    }
}
