/*
 * Decides whether text entered into a cell satisfies the cell's validation rule, and lists the
 * allowed entries for list rules. Validate parses the input and evaluates it in a context placed
 * at the cell. It then branches on the rule type to compare a number, the formatted text or its
 * length against the rule's bounds, or to look the text up in the list. Bound expressions are
 * first shifted by the target cell's distance from the rule's origin. List entries come from an
 * array, a named range or comma-separated text; duplicates are dropped and the list can be sorted.
 */
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace A
{
    /// <summary>
    /// Holds no state; every call builds or receives its own evaluation context.
    /// </summary>
    internal static class ValidationEvaluator
    {
        /// <summary>
        /// Expects a CellValidation; the explicit cast throws for any other IValidation. Any type
        /// not handled below returns false.
        /// </summary>
        public static bool Validate(IValidation validation, Workbook workbook, Cell cell, string text)
        {
            CellValidation cellValidation = (CellValidation)validation;
            // Empty or null input is settled by AllowBlankCells before the type is looked at.
            if (string.IsNullOrEmpty(text))
                return validation.AllowBlankCells;
            CultureInfo locale = workbook.Locale;
            // One context, given the cell's worksheet, column and row, serves the input and both
            // bounds, and the List case passes it on to the entry lookup.
            IAZ ctx = new IAZ(workbook);
            ctx.DA(cell.Worksheet, cell.Column, cell.Row);
            switch (validation.Type)
            {
                case ValidationType.AllValues:
                    return true;
                // Date and Time share this path, so they too require the input to come out as a
                // Numeric.
                case ValidationType.WholeNumber:
                case ValidationType.Decimal:
                case ValidationType.Date:
                case ValidationType.Time:
                    {
                        Base value;
                        // Input that UUZ.K parses as an expression is evaluated in the context;
                        // other text goes to DXZ.U. Either way, a result that is not Numeric fails
                        // the rule.
                        SAZ inputExpression = ParseInput(text, validation, cell, locale);
                        if (inputExpression != null)
                            value = (Base)inputExpression.ZA(ctx);
                        else
                            value = DXZ.U(text, locale);
                        if (!(value is Numeric))
                            return false;
                        Numeric numeric = (Numeric)value;
                        double number = numeric.Value;
                        if (validation.Type == ValidationType.WholeNumber)
                        {
                            // Math.Truncate rounds toward zero, so the fraction keeps the number's
                            // sign: -2.5 gives -0.5 and 7.0 gives 0. Math.Abs lets negative
                            // fractions be measured against the tolerance the same way.
                            double fraction = number - Math.Truncate(number);
                            if (Math.Abs(fraction) > TGZ.O)
                                return false;
                        }
                        // Each bound is the shifted expression's result when there is one,
                        // otherwise the stored value; a bound that is missing or not Numeric
                        // reaches VCA.O as a null double.
                        Base first = null;
                        SAZ firstExpression = OffsetExpression(cellValidation.FirstExpression, validation, cell);
                        if (firstExpression != null)
                            first = (Base)firstExpression.ZA(ctx);
                        else
                            first = cellValidation.FirstValue;
                        double? firstNumber = new double?();
                        if (first is Numeric)
                            firstNumber = new double?(((Numeric)first).Value);
                        Base second = null;
                        SAZ secondExpression = OffsetExpression(cellValidation.SecondExpression, validation, cell);
                        if (secondExpression != null)
                            second = (Base)secondExpression.ZA(ctx);
                        else
                            second = cellValidation.SecondValue;
                        double? secondNumber = new double?();
                        if (second is Numeric)
                            secondNumber = new double?(((Numeric)second).Value);
                        return VCA.O(number, validation.Operator, firstNumber, secondNumber);
                    }
                case ValidationType.List:
                    {
                        Base value;
                        SAZ inputExpression = ParseInput(text, validation, cell, locale);
                        if (inputExpression != null)
                        {
                            value = (Base)inputExpression.ZA(ctx);
                        }
                        else
                        {
                            value = DXZ.U(text, locale);
                        }
                        // Matching is done on formatted text. The evaluated input is rendered with
                        // the cell's own format and must equal one entry exactly, under
                        // case-sensitive string equality.
                        string format = cell.ZA().Format;
                        string valueString = WXZ.QZ(value, format, locale);
                        // Passing ctx reuses this context instead of building a second one for the
                        // list.
                        List<string> entries = ValidationEvaluator.GetListEntries(validation, workbook, cell, ctx);
                        return entries.Contains(valueString);
                    }
                case ValidationType.Text:
                    {
                        Base value;
                        SAZ inputExpression = ParseInput(text, validation, cell, locale);
                        if (inputExpression != null)
                        {
                            value = (Base)inputExpression.ZA(ctx);
                        }
                        else
                        {
                            value = DXZ.U(text, locale);
                        }
                        string format = cell.ZA().Format;
                        string valueString = WXZ.QZ(value, format, locale);
                        Base first = null;
                        SAZ firstExpression = OffsetExpression(cellValidation.FirstExpression, validation, cell);
                        if (firstExpression != null)
                        {
                            first = (Base)firstExpression.ZA(ctx);
                        }
                        else
                        {
                            first = cellValidation.FirstValue;
                        }
                        // A Text validation without a First value compares against empty text.
                        string firstString = first != null ? ((IConvertible)first).ToString(locale) : string.Empty;

                        // Unlike the List case, the bound here is converted with the workbook
                        // locale rather than the invariant culture.
                        return VCA.U(locale, valueString, validation.Operator, firstString);
                    }
                case ValidationType.TextLength:
                    {
                        Base value;
                        SAZ inputExpression = ParseInput(text, validation, cell, locale);
                        if (inputExpression != null)
                        {
                            value = (Base)inputExpression.ZA(ctx);
                        }
                        else
                        {
                            value = DXZ.U(text, locale);
                        }
                        string format = cell.ZA().Format;
                        // Length is taken from the string WXZ.QZ returns for the cell's format,
                        // not from the typed text, so the limits apply to the formatted form.
                        string valueString = WXZ.QZ(value, format, locale);
                        Base first = null;
                        SAZ firstExpression = OffsetExpression(cellValidation.FirstExpression, validation, cell);
                        if (firstExpression != null)
                        {
                            first = (Base)firstExpression.ZA(ctx);
                        }
                        else
                        {
                            first = cellValidation.FirstValue;
                        }
                        double? firstNumber = new double?();
                        if (first is Numeric)
                            firstNumber = new double?(((Numeric)first).Value);
                        Base second = null;
                        SAZ secondExpression = OffsetExpression(cellValidation.SecondExpression, validation, cell);
                        if (secondExpression != null)
                        {
                            second = (Base)secondExpression.ZA(ctx);
                        }
                        else
                        {
                            second = cellValidation.SecondValue;
                        }
                        double? secondNumber = new double?();
                        if (second is Numeric)
                            secondNumber = new double?(((Numeric)second).Value);
                        return VCA.O(valueString.Length, validation.Operator, firstNumber, secondNumber);
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// Public entry point for lists: any other rule type gives an empty list, and the null
        /// context makes the overload build one at the cell.
        /// </summary>
        public static List<string> GetListEntries(IValidation validation, Workbook workbook, Cell cell)
        {
            if (validation.Type != ValidationType.List)
                return new List<string>();
            return ValidationEvaluator.GetListEntries(validation, workbook, cell, (IAZ)null);
        }

        private static List<string> GetListEntries(IValidation validation, Workbook workbook, Cell cell, IAZ ctx)
        {
            // Pairs each entry's text with a number parsed from it, so sorting can order numbers
            // numerically; text that does not parse is paired with 0.0.
            List<Pair<string, double>> entries = new List<Pair<string, double>>();
            if (ctx == null)
            {
                ctx = new IAZ(workbook);
                ctx.DA(cell.Worksheet, cell.Column, cell.Row);
            }
            CellValidation cellValidation = (CellValidation)validation;
            object data = null;
            // The first bound is read here through GA, not ZA as in Validate; with no expression
            // it falls back to the stored value.
            SAZ expression = OffsetExpression(cellValidation.FirstExpression, validation, cell);
            if (expression != null)
                data = expression.GA(ctx);
            else
                data = cellValidation.FirstValue;
            // Three sources are tried in order: an array result, a value that names a workbook
            // range, or text split on commas.
            if (data is Array)
            {
                foreach (object item in (Array)data)
                {
                    // Items are converted with the invariant culture regardless of the workbook
                    // locale.
                    string text = ((IConvertible)item).ToString(CultureInfo.InvariantCulture);
                    double number;
                    if (!double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out number))
                        number = 0.0;
                    Pair<string, double> pair = new Pair<string, double>(text, number);
                    // Duplicates are found through Contains on the pair list, and the first
                    // occurrence keeps its position.
                    if (!entries.Contains(pair))
                        entries.Add(pair);
                }
            }
            else if (data != null && ValidationEvaluator.IsNamedRange(workbook, data))
            {
                string name = data.ToString();
                // IsNamedRange has already matched this name using the same Equals comparison, so
                // First finds it.
                NamedRange namedRange = workbook.NamedRanges.Where(range => name.Equals(range.Name)).First();
                Worksheet rangeSheet = workbook.Worksheets[namedRange.WorksheetName];
                if (rangeSheet != null)
                {
                    // Cells are read from the storage of the worksheet the name refers to, using
                    // the named range's bounds; empty cells are skipped, and a name whose
                    // worksheet no longer stands gives no entries.
                    foreach (WPA storedCell in rangeSheet.CellStorage.K(namedRange.CellRef.Left, namedRange.CellRef.Top, namedRange.CellRef.Right, namedRange.CellRef.Bottom))
                    {
                        if (storedCell.Data != null)
                        {
                            string text = ((IConvertible)storedCell.Data).ToString(CultureInfo.InvariantCulture);
                            double number;
                            if (!double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out number))
                                number = 0.0;
                            Pair<string, double> pair = new Pair<string, double>(text, number);
                            if (!entries.Contains(pair))
                                entries.Add(pair);
                        }
                    }
                }
            }
            else if (data != null)
            {
                string list = ((IConvertible)data).ToString(CultureInfo.InvariantCulture);
                // RemoveEmptyEntries drops empty pieces, but nothing is trimmed: "a,,b" gives a
                // and b, while "a, b" gives a and " b" with its leading space.
                foreach (string item in list.Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    double number;
                    if (!double.TryParse(item, NumberStyles.Any, CultureInfo.InvariantCulture, out number))
                        number = 0.0;
                    Pair<string, double> pair = new Pair<string, double>(item, number);
                    if (!entries.Contains(pair))
                        entries.Add(pair);
                }
            }
            // Example with sorting on: 10, 9, apple and Banana pair with 10, 9, 0 and 0. The two
            // texts tie at 0 and are ordered by invariant comparison, giving apple, Banana, 9, 10.
            if (validation.SortListEntries)
                entries.Sort(new Comparison<Pair<string, double>>(CompareEntries));
            // Only the texts are returned; without sorting they keep first-seen order.
            return entries.Select(entry => entry.First).ToList();
        }

        /// <summary>
        /// Defaults to clone true, so OA is applied to the result of K rather than to the
        /// expression the rule holds.
        /// </summary>
        private static SAZ OffsetExpression(SAZ expression, IValidation validation, Cell cell)
        {
            return ValidationEvaluator.OffsetExpression(expression, validation, cell, true);
        }

        /// <summary>
        /// Each axis offset is the target minus the origin, and is 0 when that origin is -1. For
        /// example, origin column 2, row 3 and a cell at column 5, row 3 give (3, 0), so OA
        /// receives a lambda calling GA(3, 0). With both offsets zero, the expression is returned
        /// as given, without K.
        /// </summary>
        private static SAZ OffsetExpression(SAZ expression, IValidation validation, Cell cell, bool clone)
        {
            if (expression == null)
                return null;
            int columnOffset = 0;
            int rowOffset = 0;
            if (validation.OriginColumn != -1)
                columnOffset = cell.Column - validation.OriginColumn;
            if (validation.OriginRow != -1)
                rowOffset = cell.Row - validation.OriginRow;
            if (columnOffset != 0 || rowOffset != 0)
            {
                if (clone)
                    expression = expression.K();
                expression.OA(reference => reference.GA(columnOffset, rowOffset));
            }
            return expression;
        }

        /// <summary>
        /// Passes false, so the newly parsed input is shifted as it stands without going through K;
        /// a null parse returns null.
        /// </summary>
        private static SAZ ParseInput(string text, IValidation validation, Cell cell, CultureInfo locale)
        {
            return OffsetExpression(UUZ.K(text, locale), validation, cell, false);
        }

        /// <summary>
        /// Scans every named range, comparing each name to the value's text with string Equals.
        /// </summary>
        private static bool IsNamedRange(Workbook workbook, object value)
        {
            foreach (NamedRange namedRange in workbook.NamedRanges)
            {
                if (namedRange.Name.Equals(value.ToString()))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Orders by parsed number first. Equal numbers, such as all non-numeric texts at 0, fall
        /// back to a case-sensitive invariant-culture string comparison.
        /// </summary>
        private static int CompareEntries(Pair<string, double> x, Pair<string, double> y)
        {
            if (x.Second == y.Second)
                return string.Compare(x.First, y.First, false, CultureInfo.InvariantCulture);
            return x.Second.CompareTo(y.Second);
        }
    }
}
