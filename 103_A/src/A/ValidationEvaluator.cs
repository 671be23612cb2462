/*
 * Decides whether text entered into a cell meets that cell's data-validation rule, and builds the
 * entry list of list-type rules. IsValid turns the entered text into a value, either by evaluating
 * it as an expression or through UWV.J. It then compares that value with bounds or criteria from
 * the rule's first and second settings, each of which is likewise an expression or a stored value.
 * All expressions are evaluated in one EvaluationContext prepared at the validated cell. Rule
 * expressions are first shifted by the distance between that cell and the rule's origin, and list
 * checks pass the same context on to the private GetListEntries.
 */
namespace A {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using IxvoTran.Spreadsheet.Wpf;
    using IxvoTran.Spreadsheet.Wpf.Expressions;

    /// <summary>
    /// Keeps no state: every method works only on its arguments, so calls need no particular order.
    /// </summary>
    static class ValidationEvaluator {
        /// <summary>
        /// Expects validation to be a Validation, since its expression and value settings are read
        /// through that type; a Type with no case below yields false.
        /// </summary>
        public static bool IsValid(
            IValidation validation,
            Workbook workbook,
            Cell cell, string text) {
            var settings = (Validation)validation;
            // A blank entry is judged by AllowBlankCells alone, before any parsing or evaluation,
            // so even an AllValues rule rejects a blank when blanks are not allowed.
            if (string.IsNullOrEmpty(text))
                return validation.AllowBlankCells;

            var culture = workbook.Locale;
            var context = new EvaluationContext(workbook);
            // Preparing at the cell's sheet, column and row gives relative references in every
            // expression evaluated below that cell as their base.
            context.Prepare(cell.Worksheet, cell.Column, cell.Row);

            switch (validation.Type) {
                case ValidationType.AllValues:
                    return true;

                case ValidationType.WholeNumber:
                case ValidationType.Decimal:
                case ValidationType.Date:
                case ValidationType.Time:
                    // If the text does not yield an expression, UWV.J converts it directly; a
                    // result that is not Numeric fails the check.
                    var numberExpression = ParseExpression(text, validation, cell, culture);
                    Base number = numberExpression != null
                        ? (Base)numberExpression.Evaluate(context)
                        : UWV.J(text, culture);
                    var numeric = number as Numeric;
                    if (numeric == null)
                        return false;

                    double value = numeric.Value;
                    // Rejects a fractional part larger than TCV.V: for -2.5, Truncate gives -2,
                    // the difference is -0.5, and its absolute value 0.5 is what is compared.
                    if (validation.Type == ValidationType.WholeNumber
                        && Math.Abs(value - Math.Truncate(value)) > TCV.V)
                        return false;

                    // A bound that is missing or not Numeric becomes null and is handed to SNV.V
                    // as null, together with the operator.
                    var firstExpression = TranslateExpression(settings.FirstExpression, validation, cell);
                    Base first = firstExpression != null
                        ? (Base)firstExpression.Evaluate(context)
                        : settings.FirstValue;
                    double? lower = (first as Numeric)?.Value;

                    var secondExpression = TranslateExpression(settings.SecondExpression, validation, cell);
                    Base second = secondExpression != null
                        ? (Base)secondExpression.Evaluate(context)
                        : settings.SecondValue;
                    double? upper = (second as Numeric)?.Value;

                    return SNV.V(value, validation.Operator, lower, upper);

                case ValidationType.Text:
                    var textExpression = ParseExpression(text, validation, cell, culture);
                    Base textValue = textExpression != null
                        ? (Base)textExpression.Evaluate(context)
                        : UWV.J(text, culture);
                    // The value is compared as it would be shown, formatted with the cell's format
                    // from VQ() in the workbook culture, not as the raw typed text.
                    string displayText = BKV.XQ(textValue, cell.VQ().Format, culture);

                    var criterionExpression = TranslateExpression(settings.FirstExpression, validation, cell);
                    Base criterion = criterionExpression != null
                        ? (Base)criterionExpression.Evaluate(context)
                        : settings.FirstValue;
                    // A missing criterion compares as an empty string.
                    string criterionText = criterion != null ? ((IConvertible)criterion).ToString(culture) : string.Empty;
                    return SNV.K(culture, displayText, validation.Operator, criterionText);

                case ValidationType.List:
                    var listExpression = ParseExpression(text, validation, cell, culture);
                    Base listValue = listExpression != null
                        ? (Base)listExpression.Evaluate(context)
                        : UWV.J(text, culture);
                    string listText = BKV.XQ(listValue, cell.VQ().Format, culture);
                    // Entries are matched with the list's default string equality, so case and
                    // spacing must agree exactly; the context prepared above is reused rather than
                    // a new one being built.
                    return GetListEntries(validation, workbook, cell, context).Contains(listText);

                case ValidationType.TextLength:
                    var lengthExpression = ParseExpression(text, validation, cell, culture);
                    Base lengthValue = lengthExpression != null
                        ? (Base)lengthExpression.Evaluate(context)
                        : UWV.J(text, culture);
                    // The length is taken from the formatted text, so for a number it depends on
                    // the cell format rather than on the characters typed.
                    string lengthText = BKV.XQ(lengthValue, cell.VQ().Format, culture);

                    var minExpression = TranslateExpression(settings.FirstExpression, validation, cell);
                    Base minimum = minExpression != null
                        ? (Base)minExpression.Evaluate(context)
                        : settings.FirstValue;
                    double? minLength = (minimum as Numeric)?.Value;

                    var maxExpression = TranslateExpression(settings.SecondExpression, validation, cell);
                    Base maximum = maxExpression != null
                        ? (Base)maxExpression.Evaluate(context)
                        : settings.SecondValue;
                    double? maxLength = (maximum as Numeric)?.Value;

                    return SNV.V(lengthText.Length, validation.Operator, minLength, maxLength);
            }
            // Reached only for a Type not handled by the cases above.
            return false;
        }

        /// <summary>
        /// Returns an empty list for any rule that is not a List; otherwise it passes no context,
        /// so the private overload prepares its own at the cell.
        /// </summary>
        public static List<string> GetListEntries(
            IValidation validation,
            Workbook workbook,
            Cell cell) {
            if (validation.Type != ValidationType.List)
                return new List<string>();

            return GetListEntries(validation, workbook, cell, null);
        }

        private static List<string> GetListEntries(
            IValidation validation,
            Workbook workbook,
            Cell cell, EvaluationContext context) {
            // Each entry keeps its text with a number used only for sorting; text that does not
            // parse as a number gets 0.0.
            var entries = new List<Pair<string, double>>();
            if (context == null) {
                context = new EvaluationContext(workbook);
                context.Prepare(cell.Worksheet, cell.Column, cell.Row);
            }

            var settings = (Validation)validation;
            object source;
            // The source is the first setting: the QQ result of its translated expression, or the
            // stored FirstValue when there is no expression.
            var sourceExpression = TranslateExpression(settings.FirstExpression, validation, cell);
            if (sourceExpression != null)
                source = sourceExpression.QQ(context);
            else
                source = settings.FirstValue;

            // Items become text in the invariant culture; an item already present, as judged by
            // Contains on the pair, is skipped, so the first occurrence fixes the order when no
            // sorting is asked for.
            if (source is Array) {
                foreach (object item in (Array)source) {
                    string itemText = ((IConvertible)item)
                        .ToString(CultureInfo.InvariantCulture);
                    if (!double.TryParse(itemText, NumberStyles.Any,
                        CultureInfo.InvariantCulture, out double itemNumber))
                        itemNumber = 0.0;

                    var entry = new Pair<string, double>(itemText, itemNumber);
                    if (!entries.Contains(entry))
                        entries.Add(entry);
                }
            }
            else if (source != null) {
                // A source whose text equals a workbook name is read as that named range; First
                // finds a match because IsNamedRange has just found the same name with the same
                // string equality.
                if (IsNamedRange(workbook, source)) {
                    string name = source.ToString();

                    var range = workbook.NamedRanges.Where(r => name.Equals(r.Name))
                        .First();
                    // The cells are read from the worksheet the name refers to; a name whose
                    // worksheet no longer stands gives no entries.
                    var rangeSheet = workbook.Worksheets[range.WorksheetName];
                    if (rangeSheet != null) {
                        foreach (var rangeCell in
                            rangeSheet.CellStorage.I(range.CellRef.Left,
                            range.CellRef.Top, range.CellRef.Right,
                            range.CellRef.Bottom)) {
                            // Cells with no data are left out; the others go through the same
                            // text, number and duplicate steps as array items.
                            if (rangeCell.Data != null) {
                                string cellText = ((IConvertible)rangeCell.Data)
                                    .ToString(CultureInfo.InvariantCulture);
                                if (!double.TryParse(cellText,
                                    NumberStyles.Any,
                                    CultureInfo.InvariantCulture,
                                    out double cellNumber))
                                    cellNumber = 0.0;

                                var entry = new Pair<string, double>(cellText, cellNumber);
                                if (!entries.Contains(entry))
                                    entries.Add(entry);
                            }
                        }
                    }
                }
                else {
                    string sourceText = ((IConvertible)source).ToString(
                        CultureInfo.InvariantCulture);
                    // Splits on commas and drops empty pieces without trimming: "a,,b" gives a and
                    // b, while "a, b" keeps " b" with its space; NumberStyles.Any accepts leading
                    // spaces, so " 2" still sorts as 2.
                    string[] parts = sourceText.Split(new char[] { ',' },
                        StringSplitOptions.RemoveEmptyEntries);
                    foreach (string part in parts) {
                        if (!double.TryParse(part, NumberStyles.Any,
                            CultureInfo.InvariantCulture, out double partNumber))
                            partNumber = 0.0;

                        var entry = new Pair<string, double>(part, partNumber);
                        if (!entries.Contains(entry))
                            entries.Add(entry);
                    }
                }
            }

            // Orders by number first, then by case-sensitive invariant text among equal numbers:
            // "10", "9", "b", "a" carry 10, 9, 0, 0 and come out as a, b, 9, 10.
            if (validation.SortListEntries)
                entries.Sort(
                    (first, second) => {
                        if (first.Second == second.Second)
                            return string.Compare(first.First, second.First, false,
                                CultureInfo.InvariantCulture);
                        return first.Second.CompareTo(second.Second);
                    });

            return entries.Select(e => e.First).ToList();
        }

        /// <summary>
        /// Rule settings pass clone true, so when a shift is needed VQ is applied to the result of
        /// P() rather than directly to the stored setting.
        /// </summary>
        private static Expression TranslateExpression(Expression expression,
            IValidation validation,
            Cell cell) {
            return TranslateExpression(expression, validation, cell, true);
        }

        private static Expression TranslateExpression(Expression expression,
            IValidation validation,
            Cell cell, bool clone) {
            if (expression == null)
                return null;

            // An origin of -1 leaves that axis unshifted; otherwise the offset is the cell's
            // distance from the origin, e.g. origin column 2 and cell column 5 give 3.
            int columnOffset = 0;
            int rowOffset = 0;
            if (validation.OriginColumn != -1) {
                columnOffset = cell.Column - validation.OriginColumn;
            }
            if (validation.OriginRow != -1) {
                rowOffset = cell.Row - validation.OriginRow;
            }
            // With both offsets zero the expression is returned as given, with no call to P or VQ.
            if (columnOffset != 0 || rowOffset != 0) {
                if (clone)
                    expression = expression.P();
                expression.VQ(r => r.Translate(columnOffset, rowOffset));
            }

            return expression;
        }

        /// <summary>
        /// The typed text is shifted by the same offsets as the rule's expressions; clone false
        /// applies VQ directly to the object Utilities.W returns, and a null from it passes
        /// through.
        /// </summary>
        private static Expression ParseExpression(string text,
            IValidation validation,
            Cell cell, CultureInfo culture) {
            return TranslateExpression(
                IxvoTran.Spreadsheet.Wpf.Utilities.W(text, culture),
                validation, cell, false);
        }

        /// <summary>
        /// A linear scan that compares each range name with the source's ToString text by ordinal,
        /// case-sensitive string equality.
        /// </summary>
        private static bool IsNamedRange(Workbook workbook,
            object name) {
            foreach (var range in workbook.NamedRanges) {
                if (range.Name.Equals(name.ToString()))
                    return true;
            }
            return false;
        }
    }
}
