/*
 * Holds one worksheet cell: the entered data, the parsed formula expression, the calculated
 * result, the error text, an annotation, a hyperlink and a cache of formatted text. SetData turns
 * incoming data into either a parsed Expression, with optional shifting of its references, or a
 * typed Expressions value, and it clears the previous result. Evaluate runs the expression against
 * a context and stores the result through Value. Setting Value raises the worksheet's cell-updated
 * event unless the sheet is loading. Reading Value falls back to the entered data when there is no
 * result or formula evaluation is off. GetFormattedValue caches text per mode until Value, the
 * format or Locale changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System.Globalization;
using System.Windows;

namespace IxvoTran.Spreadsheet.Wpf
{
	using Expression = IxvoTran.Spreadsheet.Wpf.Expressions.Expression;
    internal class CellStorage
    {
        #region Constructors

        /// <summary>
        /// The three caches each have two slots: slot 0 holds edit text and slot 1 holds display
        /// text, matching the index chosen in GetFormattedValue.
        /// </summary>
        public CellStorage(Worksheet worksheet, int column, int row)
        {
            this.worksheet = worksheet;
            this.column = column;
            this.row = row;
            this.isStale = false;
            this.errorMessage = "";
            this.formattedValues = new string[2];
            this.formats = new string[2];
            this.prevValues = new object[2];
        }

        #endregion
        
        #region Methods

        internal string GetFormattedValue(string format, bool forEdit)
        {
            int index = forEdit ? 0 : 1;

            if (formattedValues[index] != null)
            {
                // Value is compared by reference, so the cache hits only while Value is the same
                // object instance and the format string is unchanged. Storing a new result object
                // forces a reformat.
                if ((prevValues[index] == Value) &&
                    (formats[index] == format))
                    return formattedValues[index];
            }

            prevValues[index] = Value;
            formats[index] = format;
            // Cleared on every cache miss, so a cell whose value is not an Expressions.Base ends
            // up with no format color.
            FormatColor = null;
            if (Value is Expressions.Base)
            {
                formattedValues[index] = FormatHelper.Format(
                    Value, format, Locale, forEdit);
                var lastColor = FormatHelper.LastColor;
                // Converts the color the format chose into a WPF Color; the result stays null when
                // the format picked no color.
                FormatColor = lastColor.HasValue ? Color.FromArgb(lastColor.Value.A, lastColor.Value.R, lastColor.Value.G, lastColor.Value.B) : (Color?)null;
            }
            else if (Value != null)
                formattedValues[index] = Value.ToString();
            else formattedValues[index] = "";

            // Don't show leading single quotes (')
            if (formattedValues[index].StartsWith(@"'") &&
                !Worksheet.ShowLeadingApostrophes)
            {
                // For example, "'123" is shown as "123" unless the worksheet asks to show leading
                // apostrophes.
                formattedValues[index] = formattedValues[index].Substring(1);
            }

            return formattedValues[index];
        }

        internal void ResetCachedValues()
        {
            // Replacing the arrays empties both slots, so the next GetFormattedValue call in
            // either mode formats again.
            formattedValues = new string[2];
            formats = new string[2];
            prevValues = new object[2];
        }

        /// <summary>
        /// Clears only the formatted-text cache; calculatedValue and formulaData stay as they were.
        /// </summary>
        internal void ResetValue()
        {
            ResetCachedValues();
        }

        public HashSet<CellRef> GetDependencies(Workbook workbook)
        {
            // Every cell without a formula gets this one shared static set, so a caller that adds
            // to it changes the result for all of them.
            if (expression == null)
                return emptyDependencies;

            var set = new HashSet<CellRef>();
            // The result combines the references written in the formula, the references recorded
            // during the last dynamic evaluation, and the CellRef of each identifier that names an
            // existing named range. Identifiers that are not named ranges add nothing.
            set.UnionWith(expression.GetDependencies());
            
            if (dynamicDependencies != null)
                set.UnionWith(dynamicDependencies);
            
            var identifiers = GetIdentifiers();
            foreach (var name in identifiers)
            {
                var range = workbook.NamedRanges[name];
                if (range != null)
                    set.Add(range.CellRef);
            }

            return set;
        }

        public IList<string> GetIdentifiers()
        {
            if (expression == null)
                return emptyIdentifiers;
            return expression.GetIdentifiers();
        }

        public void Evaluate(EvaluationContext context)
        {
            // A cell without a formula keeps its entered data as its value; there is nothing to
            // compute.
            if (expression == null)
                return;

            var value = expression.Evaluate(context);

            // An Error result stores its message; any other result clears the message left from an
            // earlier failure.
            if (value is Error)
            {
                var error = value as Error;
                this.errorMessage = error.Message;
            }
            else
            {
                this.errorMessage = "";
            }

            // Assigning through the property rather than the field raises the cell-updated event.
            Value = value;

            // The list is copied so later changes to the context's list do not alter this cell's
            // dependencies. Non-dynamic formulas drop any list left from before.
            if (IsDynamic)
                this.dynamicDependencies = new List<CellRef>(
                    context.DynamicDependencies);
            else this.dynamicDependencies = null;

            // The setter ignores this on cells without a formula, but this point is reached only
            // when there is one.
            this.IsStale = false;
        }

        public void RefactorSheet(string oldName, string newName)
        {
            if (expression == null)
                return;

            // Each reference in the formula is passed to CellRef.RefactorSheet with the old and
            // new sheet names.
            RefactorReferences(cellRef => cellRef.RefactorSheet(oldName, newName));
        }

        public bool RefactorReferences(
            Func<CellRef, CellRef> func)
        {
            if (expression == null)
                return false;

            // The formula text is rebuilt only when some reference changed, so Data and Formula
            // show the new references. Otherwise formulaData is untouched and the method returns
            // false.
            if (expression.RefactorReferences(func))
            {
                formulaData = expression.ToString();
                return true;
            }

            return false;
        }

        #endregion
        
        #region Properties

        public Worksheet Worksheet
        {
            get { return worksheet; }
        }

        public CellRef CellRef
        {
            get
            {
                // A new CellRef is built on each read from the current Column, Row and worksheet
                // name, so it follows any change to Column or Row.
                return new CellRef(
                    new CellIndex(Column, true, Row, true),
                    Worksheet.Name);
            }
        }

        public int Column
        {
            get { return column; }
            set { column = value; }
        }

        public int Row
        {
            get { return row; }
            set { row = value; }
        }

        /// <summary>
        /// Formulas are returned as culture-invariant text; other cells return their stored data
        /// object.
        /// </summary>
        public object GetInvariantData()
        {
            if (expression != null)
                return expression.ToStringInvariant();
            return formulaData;
        }

        public object Data
        {
            get { return formulaData; }
            // Goes through SetData with zero offsets, so references are not shifted, strings go
            // through type inference, and the cell's Locale is used.
            set { SetData(value, 0, 0); }
        }

        public bool IsEmpty
        {
            get
            {
                // Only entered data, an annotation and a hyperlink make a cell non-empty; tag,
                // locale and calculatedValue are not checked.
                return formulaData == null && annotation == null &&
                    hyperlink == null;
            }
        }

        /// <summary>
        /// Sets the data of the current cell storage.
        /// </summary>
        /// <param name="value">The value to associate with this cell.</param>
        /// <param name="dcolumn">The column by which to move all references within <c>value</c>, if it's a formula.</param>
        /// <param name="drow">The row by which to move all references within <c>value</c>, if it's a formula.</param>
        public void SetData(object value, int dcolumn, int drow)
        {
            // Delegates with parsing enabled and the cell's Locale instead of the invariant
            // culture.
            SetData(value, dcolumn, drow, false, false);
        }

        public void SetData(
            object value, int dcolumn, int drow,
            bool dontParse, bool isCultureInvariant)
        {
            // The old parse state is cleared first, so every path that does not build a formula
            // leaves the cell with no expression, and IsVolatile, IsDynamic and IsCustom read
            // false.
            lexer = null;
            expression = null;

            errorMessage = "";

            // A hyperlink marked implicit is dropped whenever the data changes; other hyperlinks
            // stay.
            if (Hyperlink != null && Hyperlink.IsImplicit)
                RemoveHyperlink();

            // This local shadows the field; the field is assigned once at the end, after the type
            // checks below.
            var formulaData = value;
            object calculatedValue = null;

            // Each reference is moved by dcolumn columns and drow rows through CellRef.Translate.
            // For example, (0, 1) moves every reference down one row.
            Func<CellRef, CellRef> translate = c => c.Translate(dcolumn, drow);

            if (value != null)
            {
                // Culture-invariant input is parsed with the invariant culture; otherwise the
                // cell's Locale decides separators and names.
                var cultureInfo = isCultureInvariant ?
                                  CultureInfo.InvariantCulture : Locale;

                // The value is treated as a formula when Utilities.IsFormula says so, or when it
                // is another cell that already holds a parsed expression.
                if ((Utilities.IsFormula(value)) ||
                    ((value is CellStorage) && ((value as CellStorage).expression != null)))
                {
                    try
                    {
                        if (value is CellStorage)
                            expression = (value as CellStorage).expression;

                        // Fast path: reseating the existing expression subtree to a new expression
                        if (expression != null)
                        {
                            // This cell works on a clone, not on the source cell's expression
                            // object, before any references are shifted.
                            expression = expression.Clone();
                            // The source cell's data is taken as the starting text. It is replaced
                            // only if the offsets are non-zero and shifting actually changed a
                            // reference.
                            formulaData = (value as CellStorage).formulaData;
                            if ((dcolumn != 0 || drow != 0) &&
                                expression.RefactorReferences(translate))
                            {
                                // Should relocate the range references only if pasting formuals,
                                // not when assigning the original formula to the copied cell
                                formulaData = expression.ToString();
                            }

                            // Skip lexing and parsing below
                        }
                        else
                        {
                            // Text is lexed with the chosen culture and then parsed.
                            lexer = new Expressions.Lexer(value.ToString(), cultureInfo);
                            var parser = new Parser(lexer);

                            var expr = parser.Parse();

                            if (expr != null)
                            {
                                expression = new Expression(expr, cultureInfo);

                                if (dcolumn != 0 || drow != 0)
                                {
                                    if (expression.RefactorReferences(translate))
                                    {
                                        // Should relocate the range references only if pasting formuals,
                                        // not when assigning the original formula to the copied cell
                                        formulaData = expression.ToString();
                                    }
                                }
                            }
                            
                            // A parse that returns nothing, or stops before the end of the input,
                            // counts as invalid. The cell keeps the raw text as its data and shows
                            // a general error.
                            if (expr == null || !parser.Done)
                            {
                                lexer = null;
                                expression = null;
                                calculatedValue = Expressions.Error.General;
                                errorMessage = Strings.InvalidFormula;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception thrown while lexing, parsing, cloning or shifting becomes
                        // a general error that carries the exception's message.
                        calculatedValue = Expressions.Error.General;
                        errorMessage = ex.Message;
                    }
                }
                else if (value is CellStorage)
                {
                    // Copying a cell without a formula takes over its data, its result and its
                    // error message unchanged.
                    CellStorage c = value as CellStorage;
                    formulaData = c.formulaData;
                    calculatedValue = c.calculatedValue;
                    errorMessage = c.errorMessage;
                }
                else if (!(value is Expressions.Base))
                {
                    if ((value is string) || (value is char))
                    {
                        var s = value.ToString();

                        // Text stays literal when parsing is suppressed, when it starts with an
                        // apostrophe, or when the worksheet has type inference off. Otherwise
                        // ValueParser picks a typed value using the culture.
                        if ((dontParse) || s.StartsWith(@"'") ||
                            !Worksheet.EnableTypeInference)
                        {
                            formulaData = new Expressions.Text(s);
                        }
                        else
                        {
                            formulaData = ValueParser.Parse(s, cultureInfo);
                        }
                    }
                    else if (value is DateTime)
                        formulaData = new Expressions.Date((DateTime)value);
                    else if (value is TimeSpan)
                        formulaData = new Expressions.Time((TimeSpan)value);
                    else if (value is bool)
                        formulaData = new Expressions.Logical((bool)value);
                    else if (!(value is DBNull) && value is IConvertible)
                    {
                        // A failed conversion is swallowed, leaving formulaData as the original
                        // object. Values that are already Expressions.Base objects also skip this
                        // chain and are stored as they are.
                        try
                        {
                            formulaData = new Expressions.Number(
                                ((IConvertible)value).ToDouble(cultureInfo));
                        }
                        catch
                        {
                        }
                    }
                }
            }

            // For a formula that parsed, calculatedValue is null here, so Value shows the entered
            // data until Evaluate runs.
            this.formulaData = formulaData;
            Value = calculatedValue;
        }

        public object Value
        {
            get
            {
                // Cells with no result, and all cells while evaluation is off, report their
                // entered data instead.
                if (calculatedValue == null)
                    return formulaData;

                if (!Worksheet.EnableFormulaEvaluation)
                    return formulaData;
                return calculatedValue;
            }
            set
            {
                this.calculatedValue = value;
                // Suppressed while the worksheet is loading.
                if (!Worksheet.IsLoading)
                    Worksheet.RaiseCellUpdated(this);
            }
        }

        internal object CalculatedValue
        {
            get { return calculatedValue; }
        }

        public Annotation Annotation
        {
            get { return annotation; }
            set
            {
                // The old annotation's drawing item is removed before the new one's is added, and
                // assigning the same annotation again does nothing.
                if (annotation == value)
                    return;

                if (annotation != null)
                    worksheet.Drawing.Remove(
                        annotation.CellAnnotation);

                annotation = value;

                if (annotation != null)
                    worksheet.Drawing.Add(annotation.CellAnnotation);
            }
        }

        public Hyperlink Hyperlink
        {
            get { return hyperlink; }
            set
            {
                if (hyperlink == value)
                    return;
                hyperlink = value;
            }
        }

        public void SetAnnotation(string value)
        {
            // The first call creates a drawing item at this cell and links it back to the new
            // Annotation. Later calls reuse it and change only the text.
            if (annotation == null)
            {
                var cellAnn = worksheet.Drawing.AddCellAnnotation(value, column, row);
                annotation = new Annotation(cellAnn);
                cellAnn.Parent = annotation;
            }
            annotation.Text = value;
        }

        public void RemoveAnnotation()
        {
            if (annotation == null)
                return;

            worksheet.Drawing.Remove(annotation.CellAnnotation);
            annotation = null;
        }

        public void SetHyperlink(HyperlinkType type, 
            string target, string subTarget)
        {
            // A new hyperlink is built for this cell's entry in worksheet.Cells, and the three
            // properties are set one by one without suppressing events.
            if (hyperlink == null)
                hyperlink = new Hyperlink(worksheet, 
                    worksheet.Cells[Column, Row]);

            hyperlink.Type = type;
            hyperlink.Target = target;
            hyperlink.SubTarget = subTarget;
        }

        internal void SetHyperlinkInternal(HyperlinkType type, 
            string target, string subTarget, string toolTip)
        {
            if (hyperlink == null)
                hyperlink = new Hyperlink(worksheet,
                    worksheet.Cells[Column, Row], true);

            // The four assignments are wrapped in Begin/EndSuppressEvents. The hyperlink is
            // created with an extra true argument, unlike the one in SetHyperlink.
            hyperlink.BeginSuppressEvents();
            hyperlink.Type = type;
            hyperlink.Target = target;
            hyperlink.SubTarget = subTarget;
            hyperlink.ToolTip = toolTip;
            hyperlink.EndSuppressEvents();
        }

        public void RemoveHyperlink()
        {
            if (hyperlink == null)
                return;
            hyperlink = null;
        }

        public string Formula
        {
            get
            {
                // Without a parsed expression, the text comes from Utilities.GetFormula on the
                // stored data; otherwise it comes from the expression in the cell's Locale.
                if (expression == null)
                    return Utilities.GetFormula(formulaData);

                return expression.ToString(Locale);
            }
        }

        public CultureInfo Locale
        {
            get
            {
                // A null culture falls back to the worksheet's locale, so setting Locale to null
                // makes the cell follow the sheet again.
                if (cultureInfo == null)
                    return Worksheet.Locale;
                return cultureInfo;
            }
            set
            {
                // Setting the same culture is a no-op. A real change clears the formatted-text
                // cache, because formatting uses Locale, and raises the cell-updated event.
                if (cultureInfo == value)
                    return;
                cultureInfo = value;
                ResetCachedValues();
                Worksheet.RaiseCellUpdated(this);
            }
        }

        public bool IsStale
        {
            get { return isStale; }
            set
            { 
                // Only cells with a formula can be marked stale; the assignment is ignored on
                // other cells.
                if (expression == null)
                    return;
                isStale = value; 
            }
        }

        public bool IsVolatile
        {
            get { return expression != null && expression.IsVolatile; }
        }

        public bool IsDynamic
        {
            get { return expression != null && expression.IsDynamic; }
        }

        public bool IsCustom
        {
            get { return expression != null && expression.IsCustom; }
        }

        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        public string ErrorMessage
        {
            get
            { 
                // Errors are hidden while evaluation is off, matching Value, which then reports
                // the entered data.
                if (worksheet.EnableFormulaEvaluation)
                    return errorMessage;
                return String.Empty;
            }
        }

        /// <summary>
        /// Set only by GetFormattedValue, when it formats a value instead of returning cached text.
        /// </summary>
        internal Color? FormatColor
        {
            get { return formatColor; }
            private set { formatColor = value; }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Shared by every cell without a formula; see GetDependencies.
        /// </summary>
        static readonly HashSet<CellRef> emptyDependencies = new HashSet<CellRef>();

        static readonly List<string> emptyIdentifiers = new List<string>();

        private Color? formatColor;

        private object tag;
        private Worksheet worksheet;
        private int column;
        private int row;
        private Expressions.Lexer lexer;
        private Expressions.Expression expression;

        /// <summary>
        /// References recorded by the last Evaluate of a dynamic formula; null otherwise.
        /// </summary>
        private List<CellRef> dynamicDependencies;

        /// <summary>
        /// formulaData holds what was entered, after type conversion; calculatedValue holds the
        /// evaluated or error result.
        /// </summary>
        private object formulaData;
        private object calculatedValue;
        private bool isStale;
        private string errorMessage;

        private CultureInfo cultureInfo;

        private Annotation annotation;
        private Hyperlink hyperlink;

        /// <summary>
        /// Two-slot caches indexed by mode: 0 for edit text, 1 for display text.
        /// </summary>
        private string[] formattedValues;
        private string[] formats;
        private object[] prevValues;

        #endregion
    }
}
