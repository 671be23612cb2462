/*
 * Decides whether text entered into a cell satisfies the cell's validation rule, and builds the
 * entries offered by list rules. Validate turns the input into a Base value, evaluating it when
 * HGV.J yields an expression and otherwise using DIV.V, then compares it with the rule's criteria,
 * all evaluated in one FormulaEvaluationContext set up for the target cell. Criteria formulas are
 * first shifted by the cell's offset from the rule's origin in AdjustExpression, so a rule written
 * for one cell applies relatively to others. List entries come from an array result, a named range
 * or comma-separated text, are de-duplicated and optionally sorted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using IxvoTran.Spreadsheet.Wpf;
using System.Globalization;

namespace A
{
    internal static class ValidationEvaluator
    {
        /// <summary>
        /// v must be a CellValidation, since the direct cast throws for any other implementation.
        /// Null or empty text is decided by AllowBlankCells alone, before any context is built.
        /// </summary>
        public static bool Validate(IValidation v,
            Workbook workbook,
            Cell cell,
            string text)
        {
            CellValidation cellValidation = (CellValidation) v;
            if (string.IsNullOrEmpty(text))
                return v.AllowBlankCells;

            CultureInfo culture = workbook.Locale;
            // One context, given the cell's worksheet, column and row through HF, serves the input
            // and every criterion evaluation below.
            FormulaEvaluationContext ctx = new FormulaEvaluationContext(workbook);
            ctx.HF(cell.Worksheet,
                cell.Column,
                cell.Row);

            switch (v.Type)
            {
                case ValidationType.AllValues:
                    return true;

                case ValidationType.WholeNumber:
                case ValidationType.Decimal:
                case ValidationType.Date:
                case ValidationType.Time:
                    // validate the source input
                    Base value;
                    // An expression from ParseSource is evaluated; otherwise DIV.V converts the
                    // text. Dates and times must also end up Numeric to pass.
                    FormulaExpression expr = ValidationEvaluator.ParseSource(text, v, cell, culture);
                    if (expr != null)
                        value = (Base) expr.VF(ctx);
                    else
                        value = DIV.V(text, culture);

                    // must be a number
                    if ((value is Numeric) == false)
                        return false;

                    // if the type is WholeNumber, the value must be a whole number
                    double temp = ((Numeric)value).Value;
                    if (v.Type == ValidationType.WholeNumber)
                    {
                        // Example: 3.5 leaves a fraction of 0.5 and fails unless WEV.P is at least
                        // 0.5, while 3.0 leaves 0 and passes. Truncate moves toward zero, so -2.7
                        // leaves 0.7 the same way.
                        if (Math.Abs(temp - Math.Truncate(temp)) > WEV.P)
                            return false;
                    }

                    Base first = null;
                    // The stored expression is shifted for this cell before evaluation; without
                    // one, FirstValue is used as stored. A criterion that is not Numeric reaches
                    // VVV.P as null.
                    expr = ValidationEvaluator.AdjustExpression(cellValidation.FirstExpression, v, cell);
                    if (expr != null)
                        first = (Base) expr.VF(ctx);
                    else
                        first = cellValidation.FirstValue;

                    double? firstValue = null;
                    if (first is Numeric)
                        firstValue = ((Numeric)first).Value;

                    Base second = null;
                    expr = ValidationEvaluator.AdjustExpression(cellValidation.SecondExpression, v, cell);
                    if (expr != null)
                        second = (Base)expr.VF(ctx);
                    else
                        second = cellValidation.SecondValue;

                    double? secondValue = null;
                    if (second is Numeric)
                        secondValue = ((Numeric)second).Value;

                    return VVV.P(temp, v.Operator, firstValue, secondValue);

                case ValidationType.Text:
                    // validate the source value
                    Base srcValue;
                    FormulaExpression src = ValidationEvaluator.ParseSource(text, v, cell, culture);
                    if (src != null)
                        srcValue = (Base) src.VF(ctx);
                    else
                        srcValue = DIV.V(text, culture);

                    // Text rules compare the input as rendered with the cell's number format
                    // through MLV.WF, not the raw typed characters.
                    String formatString = cell.VF().Format;
                    String srcConverted = MLV.WF(srcValue, formatString, culture);

                    // extract the validation criteria value
                    Base criteria = null;
                    expr = ValidationEvaluator.AdjustExpression(cellValidation.FirstExpression, v, cell);
                    if (expr != null)
                        criteria = (Base)expr.VF(ctx);
                    else
                        criteria = cellValidation.FirstValue;

                    // A missing criteria value compares against empty text.
                    String criteriaStr = criteria != null ? ((IConvertible)criteria).ToString(culture) : String.Empty;

                    // apply the validation criteria
                    return VVV.V(culture, srcConverted, v.Operator, criteriaStr);

                case ValidationType.List:
                    // validate the source value
                    Base newValue;
                    FormulaExpression newExpr = ValidationEvaluator.ParseSource(text, v, cell, culture);
                    if (newExpr != null)
                        newValue = (Base)newExpr.VF(ctx);
                    else
                        newValue = DIV.V(text, culture);

                    String formatString1 = cell.VF().Format;
                    String newConverted = MLV.WF(newValue, formatString1, culture);
                    
                    // extract a list of validation criteria values
                    List<String> valList = ValidationEvaluator.GetListEntries(v, workbook, cell, ctx);
                 
                    // Exact, case-sensitive string match against the entries, so "Apple" does not
                    // match "apple".
                    return valList.Contains(newConverted);

                case ValidationType.TextLength:
                    // validate the source value
                    Base srcValue1;
                    FormulaExpression src11 = ValidationEvaluator.ParseSource(text, v, cell, culture);
                    if (src11 != null)
                        srcValue1 = (Base)src11.VF(ctx);
                    else
                        srcValue1 = DIV.V(text, culture);

                    String formatString2 = cell.VF().Format;
                    // The length is that of the formatted text, so a format that adds characters
                    // changes the count.
                    String newText = MLV.WF(srcValue1, formatString2, culture);

                    // extract the validation criteria value
                    Base first1 = null;
                    FormulaExpression expr1 = ValidationEvaluator.AdjustExpression(cellValidation.FirstExpression, v, cell);
                    if (expr1 != null)
                        first1 = (Base)expr1.VF(ctx);
                    else
                        first1 = cellValidation.FirstValue;

                    double? firstValue1 = null;
                    if (first1 is Numeric)
                        firstValue1 = ((Numeric)first1).Value;

                    Base second1 = null;
                    FormulaExpression sexpr1 = ValidationEvaluator.AdjustExpression(cellValidation.SecondExpression, v, cell);
                    if (sexpr1 != null)
                        second1 = (Base)sexpr1.VF(ctx);
                    else
                        second1 = cellValidation.SecondValue;

                    double? secondValue1 = null;
                    if (second1 is Numeric)
                        secondValue1 = ((Numeric)second1).Value;

                    // apply the validation criteria
                    return VVV.P(newText.Length, v.Operator, firstValue1, secondValue1);
            }

            // Types with no case above, such as None, reject every non-empty input.
            return false;
        }

        /// <summary>
        /// Non-list rules give an empty list; list rules get a fresh context from the private
        /// overload.
        /// </summary>
        public static List<String> GetListEntries(IValidation v, Workbook workbook, Cell cell)
        {
            if (v.Type != ValidationType.List)
                return new List<String>();

            return GetListEntries(v, workbook, cell, null);
        }

        /// <summary>
        /// Each entry is paired with a sort key: its invariant-culture number, or 0 when it does
        /// not parse. An entry already present under Pair's equality is skipped, so duplicates keep
        /// their first position.
        /// </summary>
        private static List<String> GetListEntries(IValidation v, Workbook workbook, Cell cell, FormulaEvaluationContext ctx)
        {
            List<Pair<string, double>> values = new List<Pair<string, double>>();

            if (ctx == null)
            {
                ctx = new FormulaEvaluationContext(workbook);
                ctx.HF(cell.Worksheet,
                    cell.Column,
                    cell.Row);
            }
            CellValidation cellValidation = (CellValidation) v;

            // The shifted expression goes through LF here, not VF; the branches below handle an
            // Array result, a workbook name, or any other single value.
            Object txt = null;
            FormulaExpression expr = ValidationEvaluator.AdjustExpression(cellValidation.FirstExpression, v, cell);
            if (expr != null)
                txt = expr.LF(ctx);
            else
                txt = cellValidation.FirstValue;

            if (txt is Array)
            {
                foreach (var elem in (Array) txt)
                {
                    String str = ((IConvertible)elem).ToString(CultureInfo.InvariantCulture);
                    double dbl;
                    if (!Double.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out dbl))
                        dbl = 0;

                    Pair<String, double> val = new Pair<string, double>(str, dbl);
                    if (!values.Contains(val))
                        values.Add(val);
                }
            }
            else if (txt != null && ValidationEvaluator.IsName(workbook, txt))
            {
                // IsName has already found a match, so First cannot throw; names compare with
                // case-sensitive string equality.
                NamedRange nmd = workbook.NamedRanges
                    .Where(n => n.Name.Equals(txt.ToString()))
                    .First();

                var rangeSheet = workbook.Worksheets[nmd.WorksheetName];
                if (rangeSheet != null)
                {
                    // enumerate cells in the range on the name's own worksheet and select those with contents
                    foreach (var crd in rangeSheet.CellStorage.W(
                        nmd.CellRef.Left, nmd.CellRef.Top, 
                        nmd.CellRef.Right, nmd.CellRef.Bottom))
                    {
                        if (crd.Data != null)
                        {
                            String str = ((IConvertible)crd.Data).ToString(CultureInfo.InvariantCulture);
                            double dbl;
                            if (!Double.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out dbl))
                                dbl = 0;

                            Pair<String, double> val = new Pair<string, double>(str, dbl);
                            if (!values.Contains(val))
                                values.Add(val);
                        }
                    }
                }
            }
            else if (txt != null)
            {
                // split string
                String[] arr = ((IConvertible) txt).ToString(CultureInfo.InvariantCulture)
                    .Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                // Empty pieces were dropped but spaces around commas are kept, so "a, b" gives "a"
                // and " b".
                foreach (String s in arr)
                {
                    double dbl;
                    if (!Double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out dbl))
                        dbl = 0;

                    Pair<String, double> val = new Pair<string, double>(s, dbl);
                    if (!values.Contains(val))
                        values.Add(val);
                }
            }

            if (v.SortListEntries)
            {
                // Orders by numeric key and breaks ties with a case-sensitive invariant compare.
                // Example: "10,2,b,a" sorts to a, b, 2, 10, since both letters have key 0.
                values.Sort(
                    (Pair<String, double> p1, Pair<String, double> p2) =>
                    {
                        if (p1.Second == p2.Second)
                            return String.Compare(p1.First, p2.First, false, CultureInfo.InvariantCulture);

                        return p1.Second.CompareTo(p2.Second);
                    });
            }

            return values
                .Select(p => p.First)
                .ToList();
        }

        private static FormulaExpression AdjustExpression(FormulaExpression f, IValidation validation, Cell cell)
        {
            return ValidationEvaluator.AdjustExpression(f, validation, cell, true);
        }

        /// <summary>
        /// dx and dy are the cell's distance from the rule's origin; an origin of -1 leaves that
        /// axis unshifted, and when both are zero f is returned untouched. With adjust true, f is
        /// replaced by f.U() before EF is applied, so a stored criterion expression is not handed
        /// to EF itself.
        /// </summary>
        private static FormulaExpression AdjustExpression(FormulaExpression f, IValidation validation, Cell cell, bool adjust)
        {
            int dx;
            int dy;

            if (f == null)
                return null;

            dx = 0;
            dy = 0;

            if (validation.OriginColumn != -1)
                dx = cell.Column - validation.OriginColumn;

            if (validation.OriginRow != -1)
                dy = cell.Row - validation.OriginRow;

            if (dx != 0 || dy != 0)
            {
                if (adjust)
                {
                    // we have to clone the expression and adjust it as required
                    f = f.U();
                }

                var ignored = f.EF(c => c.LF(dx, dy));
            }

            return f;
        }

        private static FormulaExpression ParseSource(string source, IValidation v, Cell cell, CultureInfo culture)
        {
            // Passes false because the expression from HGV.J was made for this call alone and
            // belongs to no validation.
            return ValidationEvaluator.AdjustExpression(HGV.J(source, culture), v, cell, false); // no copying
        }

        /// <summary>
        /// Case-sensitive match of the text against each workbook name; the first hit ends the
        /// scan.
        /// </summary>
        private static bool IsName(Workbook workbook, Object v)
        {
            // check if validation source text is a name
            foreach (NamedRange nmd in workbook.NamedRanges)
            {
                if (nmd.Name.Equals(v.ToString()))
                    return true;
            }

            return false;
        }
    }
}
