/*
 * Stores a cell or range's data-validation settings and checks entered text against them.
 * Validation keeps each constraint three ways: as raw text, as a parsed formula expression, or as
 * a parsed plain value. The worksheet's locale drives the parsing, and invariant culture is used
 * when there is no worksheet. Validator.Validate builds an evaluation context placed at the target
 * cell and shifts relative references in the constraints by the cell's distance from OriginColumn
 * and OriginRow. It then compares the entered data by type: numbers, dates and times numerically,
 * text by comparison, list membership, or text length. GetValidationList supplies the entries for
 * list validation, taken from an array result, a named range, or comma-separated text.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Expressions;
using System.Globalization;
using System.Linq;

namespace IxvoTran.Spreadsheet
{
    /// <summary>Represents data validation for a cell or a range.</summary>
    public class Validation :
        IValidation
    {
        /// <summary>Initializes a new instance of the <see cref="Validation" /> class.</summary>
        /// <param name="worksheet">Reference back to the worksheet.</param>
        /// <param name="parentStyle">Reference back to the parent style.</param>
        public Validation(Worksheet worksheet, IStyle parentStyle)
        {
            // The worksheet must be set before any constraint setter runs, because First and
            // Second read worksheet.Locale when parsing.
            this.worksheet = worksheet;
            this.parentStyle = parentStyle;

            // These defaults, together with origins of -1, are the same values IsDefault checks
            // for.
            this.AllowBlankCells = true;
            this.ShowError = true;
            this.ShowDropdownList = true;

            // -1 means no origin, so GetValidationExpression leaves relative references in the
            // constraints untranslated on that axis.
            this.OriginColumn = -1;
            this.OriginRow = -1;
        }

        /// <summary>Initializes a new instance of the <see cref="Validation" /> class.</summary>
        /// <param name="worksheet">Reference back to the worksheet.</param>
        /// <param name="parentStyle">Reference back to the parent style.</param>
        /// <param name="prototype">Instance to copy settings from.</param>
        public Validation(Worksheet worksheet, IStyle parentStyle, IValidation prototype)
            : this(worksheet, parentStyle)
        {
            // A null prototype leaves the defaults set by the chained constructor.
            if (prototype == null)
                return;

            // First and Second are copied as text through their setters, so this instance parses
            // them again with its own worksheet's locale rather than sharing the prototype's
            // parsed objects.
            this.Type = prototype.Type;
            this.Operator = prototype.Operator;
            this.First = prototype.First;
            this.Second = prototype.Second;
            this.AllowBlankCells = prototype.AllowBlankCells;
            this.ShowError = prototype.ShowError;
            this.ShowInputMessage = prototype.ShowInputMessage;
            this.ShowDropdownList = prototype.ShowDropdownList;
            this.SortListEntries = prototype.SortListEntries;
            this.ErrorAction = prototype.ErrorAction;
            this.ErrorTitle = prototype.ErrorTitle;
            this.ErrorMessage = prototype.ErrorMessage;
            this.InputTitle = prototype.InputTitle;
            this.InputMessage = prototype.InputMessage;
            this.OriginColumn = prototype.OriginColumn;
            this.OriginRow = prototype.OriginRow;
        }

        /// <summary>Used internally.</summary>
        /// <returns>A hash of the type, operator and first value, so equal validations hash alike.</returns>
        public override int GetHashCode()
        {
            // Type, Operator and First are all compared in Equals, so validations that Equals
            // reports as equal also get the same hash.
            int hash = Type.GetHashCode() ^ (Operator.GetHashCode() << 4);
            string firstText = First;
            if (firstText != null)
                hash ^= firstText.GetHashCode();
            return hash;
        }

        /// <summary>Used internally.</summary>
        /// <param name="obj">The object to compare to.</param>
        /// <returns>Just redirects the call to the Equals(Validation) overload.</returns>
        public override bool Equals(object obj)
        {
            // The `is` test also accepts subclasses of Validation; any other object, or null, is
            // unequal.
            if (!(obj is Validation))
                return false;

            return this.Equals((Validation)obj);
        }

        /// <summary>Checks for equality between two objects.</summary>
        /// <param name="other">The object to compare to.</param>
        /// <returns>True if the objects are the same otherwise false.</returns>
        public bool Equals(Validation other)
        {
            if (other == null)
                return false;

            // First and Second are compared through their getters, so the formatted constraint
            // text is compared, not the parsed objects.
            if (this.Type != other.Type ||
                this.Operator != other.Operator ||
                this.First != other.First ||
                this.Second != other.Second ||
                this.AllowBlankCells != other.AllowBlankCells ||
                this.ShowError != other.ShowError ||
                this.ShowInputMessage != other.ShowInputMessage ||
                this.ShowDropdownList != other.ShowDropdownList ||
                this.SortListEntries != other.SortListEntries ||
                this.ErrorAction != other.ErrorAction ||
                this.ErrorTitle != other.ErrorTitle ||
                this.ErrorMessage != other.ErrorMessage ||
                this.InputTitle != other.InputTitle ||
                this.InputMessage != other.InputMessage ||
                this.OriginColumn != other.OriginColumn ||
                this.OriginRow != other.OriginRow)
            {
                return false;
            }

            return true;
        }

        /// <summary>Clears the data validation for this cell.</summary>
        public void Reset()
        {
            // Clearing is delegated to the owning style, and this instance's own fields are left
            // as they are.
            this.parentStyle.ResetValidation();
        }

        /// <summary>Checks if the validation is set to the default values.</summary>
        /// <returns>True if the validation is set to its default values.</returns>
        public bool IsDefault()
        {
            // Each of the sixteen settings compared in Equals must hold its default value; a
            // constraint that has been set to anything other than null fails the check.
            return (
                this.Type == ValidationType.AllValues &&
                this.Operator == ComparisonOperator.Equal &&
                this.First == null &&
                this.Second == null &&
                this.AllowBlankCells == true &&
                this.ShowError == true &&
                this.ShowInputMessage == false &&
                this.ShowDropdownList == true &&
                this.SortListEntries == false &&
                this.ErrorAction == ValidationErrorAction.Stop &&
                this.ErrorTitle == null &&
                this.ErrorMessage == null &&
                this.InputTitle == null &&
                this.InputMessage == null &&
                this.OriginColumn == -1 &&
                this.OriginRow == -1);
        }

        /// <summary>Default validation.</summary>
        public static Validation DefaultValidation = new Validation(null, Style.DefaultStyle);

        /// <summary>Gets the worksheet.</summary>
        public Worksheet Worksheet { get { return this.worksheet; } }

        /// <summary>Gets or sets the type of validation that will be performed.</summary>
        public ValidationType Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        /// <summary>Gets or sets comparison operator.</summary>
        public ComparisonOperator Operator
        {
            get { return this.oper; }
            set { this.oper = value; }
        }

        /// <summary>Gets or sets the first constraint.</summary>
        public string First
        {
            get
            {
                // Precedence on read is: parsed expression, then parsed plain value, then the raw
                // text. Text set through First can therefore be read back through FirstInvariant
                // in invariant form.
                if (this.firstExpressionValue != null)
                    return this.firstExpressionValue.ToString(worksheet != null ? worksheet.Locale : CultureInfo.InvariantCulture);
                else if (this.firstNonExpressionValue != null)
                    return this.firstNonExpressionValue.ToString(null, worksheet != null ? worksheet.Locale : CultureInfo.InvariantCulture);
                return this.first;
            }
            set
            {
               this.first = value;
               // The text is tried first as a formula expression. Only when that yields null is it
               // parsed as a plain value.
               this.firstExpressionValue = Utilities.CreateExpression(value, worksheet != null ? worksheet.Locale : CultureInfo.InvariantCulture);
               // When the text did become an expression, firstNonExpressionValue is not assigned
               // here.
               if (this.firstExpressionValue == null)
                    this.firstNonExpressionValue = ValueParser.Parse(value, worksheet != null ? worksheet.Locale : CultureInfo.InvariantCulture);
            }
        }

        /// <summary>Gets or sets the first constraint in invariant culture.</summary>
        public string FirstInvariant
        {
            get
            {
                // Same precedence as First, but the output is always written in invariant culture,
                // whatever the worksheet's locale.
                if (this.firstExpressionValue != null)
                    return this.firstExpressionValue.ToStringInvariant();
                else if (this.firstNonExpressionValue != null)
                    return this.firstNonExpressionValue.ToString(null, CultureInfo.InvariantCulture);
                return this.first;
            }
            set
            {
                this.first = value;
                // This overload of CreateExpression takes no locale, unlike the one used by the
                // First setter.
                this.firstExpressionValue = Utilities.CreateExpression(value);
                if (this.firstExpressionValue == null)
                    this.firstNonExpressionValue = ValueParser.Parse(value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>Gets first constraint as a value.</summary>
        internal Expressions.Base FirstValue
        {
            // Validator falls back to this parsed value when FirstExpression is null.
            get { return this.firstNonExpressionValue; }
        }
        
        /// <summary>Gets first constraint as an expression.</summary>
        public IxvoTran.Spreadsheet.Expressions.Expression FirstExpression
        {
            // Validator translates this expression to each validated cell. A clone is used when
            // the cell is offset from the origin, so the stored expression keeps its original
            // references.
            get { return this.firstExpressionValue; }
        }

        /// <summary>Gets or sets the second constraint.</summary>
        public string Second
        {
            get
            {
                // Same expression-then-value-then-text precedence as First.
                if (this.secondExpressionValue != null)
                    return this.secondExpressionValue.ToString(worksheet != null ? worksheet.Locale : CultureInfo.InvariantCulture);
                else if (this.secondNonExpressionValue != null)
                    return this.secondNonExpressionValue.ToString(null, worksheet != null ? worksheet.Locale : CultureInfo.InvariantCulture);
                return this.second;
            }
            set
            {
                this.second = value;
                // Parsed like First: as an expression first, then as a plain value if no
                // expression results.
                this.secondExpressionValue = Utilities.CreateExpression(value, worksheet != null ? worksheet.Locale : CultureInfo.InvariantCulture);
                if (this.secondExpressionValue == null)
                    this.secondNonExpressionValue = ValueParser.Parse(value, worksheet != null ? worksheet.Locale : CultureInfo.InvariantCulture);
            }
        }

        /// <summary>Gets or sets the second constraint in invariant culture.</summary>
        public string SecondInvariant
        {
            get
            {
                // Invariant counterpart of Second, read with the same precedence.
                if (this.secondExpressionValue != null)
                    return this.secondExpressionValue.ToStringInvariant();
                else if (this.secondNonExpressionValue != null)
                    return this.secondNonExpressionValue.ToString(null, CultureInfo.InvariantCulture);
                else
                    return this.second;
            }
            set
            {
                this.second = value;
                // Mirrors FirstInvariant's setter.
                this.secondExpressionValue = Utilities.CreateExpression(value);
                if (this.secondExpressionValue == null)
                    this.secondNonExpressionValue = ValueParser.Parse(value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>Gets second constraint as a value.</summary>
        internal Expressions.Base SecondValue
        {
            get { return this.secondNonExpressionValue; }
        }
        
        /// <summary>Gets second constraint as an expression.</summary>
        public IxvoTran.Spreadsheet.Expressions.Expression SecondExpression
        {
            get { return this.secondExpressionValue; }
        }

        /// <summary>Gets or sets whether blank cells will be validated or not.</summary>
        /// <remarks>If this property is set to true, empty cells will always pass validation.</remarks>
        public bool AllowBlankCells
        {
            // Validator.Validate returns this flag for null or empty input before it looks at
            // Type, so false rejects blank input even under AllValues.
            get { return this.allowBlankCells; }
            set { this.allowBlankCells = value; }
        }

        /// <summary>Gets or sets whether a message will be shown when the user enters invalid data or tries to switch cells without correcting their invalid input.</summary>
        public bool ShowError
        {
            get { return this.showError; }
            set { this.showError = value; }
        }

        /// <summary>Gets or sets whether a message will be shown when the cell is selected (validation messages are allowed).</summary>
        public bool ShowInputMessage
        {
            get { return this.showInputMessage; }
            set { this.showInputMessage = value; }
        }

        /// <summary>Gets or sets whether to show valid values for the cell as a dropdown list.</summary>
        public bool ShowDropdownList
        {
            get { return this.showDropdownList; }
            set { this.showDropdownList = value; }
        }

        /// <summary>Gets or sets whether to sort the dropdown list's values.</summary>
        public bool SortListEntries
        {
            get { return this.sortListEntries; }
            set { this.sortListEntries = value; }
        }

        /// <summary>Gets or sets the action to be taken when the user enters invalid data into the cell.</summary>
        public ValidationErrorAction ErrorAction
        {
            get { return this.errorStyle; }
            set { this.errorStyle = value; }
        }

        /// <summary>Gets or sets the error window title.</summary>
        public string ErrorTitle
        {
            get { return this.errorTitle; }
            set { this.errorTitle = value; }
        }

        /// <summary>Gets or sets the message on the error window that the user should see.</summary>
        public string ErrorMessage
        {
            get { return this.errorMessage; }
            set { this.errorMessage = value; }
        }

        /// <summary>Gets or sets the input window title.</summary>
        public string InputTitle
        {
            get { return this.inputTitle; }
            set { this.inputTitle = value; }
        }

        /// <summary>Gets or sets the message on the input window that the user can see.</summary>
        public string InputMessage
        {
            get { return this.inputMessage; }
            set { this.inputMessage = value; }
        }

        /// <summary>Gets or sets the origin column that will be used when adjusting relative references in the constraints.</summary>
        public int OriginColumn
        {
            // Subtracted from the validated cell's column to get the column shift for relative
            // references; -1 disables the shift.
            get { return this.originColumn; }
            set { this.originColumn = value; }
        }

        /// <summary>Gets or sets the origin row that will be used when adjusting relative references in the constraints.</summary>
        public int OriginRow
        {
            // Subtracted from the validated cell's row to get the row shift for relative
            // references; -1 disables the shift.
            get { return this.originRow; }
            set { this.originRow = value; }
        }

        private ValidationType type;
        private ComparisonOperator oper;
        private bool allowBlankCells;
        private bool showError;
        private bool showInputMessage;
        private bool showDropdownList;
        private bool sortListEntries;
        private ValidationErrorAction errorStyle;
        private string errorTitle;
        private string errorMessage;
        private string inputTitle;
        private string inputMessage;
        private int originColumn;
        private int originRow;
        /// <summary>
        /// May be null, as in DefaultValidation; every locale lookup then falls back to invariant
        /// culture.
        /// </summary>
        private Worksheet worksheet;
        /// <summary>
        /// Target of Reset; the clearing itself happens in the style.
        /// </summary>
        private IStyle parentStyle;

        /// <summary>
        /// Raw constraint text, returned by the getters only when neither parsed form is present.
        /// </summary>
        private string first;
        private string second;
        /// <summary>
        /// Constraint parsed as a plain value; FirstValue and SecondValue expose these to
        /// Validator.
        /// </summary>
        private Expressions.Base firstNonExpressionValue;
        private Expressions.Base secondNonExpressionValue;
        /// <summary>
        /// Constraint parsed as a formula expression; it takes precedence over the plain value in
        /// the getters and in Validator.
        /// </summary>
        private Expression firstExpressionValue;
        private Expression secondExpressionValue;
    }

    /// <summary>
    /// Evaluates entered data against a validation and builds list entries. All constraint
    /// expressions are evaluated at the target cell's position.
    /// </summary>
    internal static class Validator
    {
        /// <summary>
        /// Returns true when data passes. The validation must be a Validation instance because it
        /// is cast below. Formulas in the data are evaluated, and relative references in data and
        /// constraints are shifted to the cell.
        /// </summary>
        public static bool Validate(IValidation validation, Workbook workbook, Cell cell, string data)
        {
            Validation ownValidation = (Validation)validation;
            // Blank input is decided by AllowBlankCells alone, before any type-specific check.
            if (string.IsNullOrEmpty(data))
                return validation.AllowBlankCells;

            // The workbook's locale is used for parsing and formatting input here, not the
            // worksheet's.
            CultureInfo locale = workbook.Locale;
            var context = new Expressions.EvaluationContext(workbook);
            // Preparing the context at the cell's sheet, column and row lets relative references
            // in the evaluated expressions resolve from that cell.
            context.Prepare(cell.Worksheet, cell.Column, cell.Row);

            switch (validation.Type)
            {
                case ValidationType.AllValues:
                    return true;
                case ValidationType.WholeNumber:
                case ValidationType.Decimal:
                case ValidationType.Date:
                case ValidationType.Time:
                    Expressions.Base dataValue;
                    // The entered text is tried as a formula first; if it is not one, it is parsed
                    // as a plain value in the workbook locale.
                    var expressionValue = GetValidationExpression(data, validation, cell, locale);
                    if (expressionValue != null)
                        dataValue = (Expressions.Base)expressionValue.Evaluate(context);
                    else
                        dataValue = ValueParser.Parse(data, locale);
                        
                    // Input that does not evaluate or parse to a number fails every numeric type,
                    // including Date and Time.
                    if (!(dataValue is Expressions.Numeric))
                        return false;
                    var number = ((Expressions.Numeric)dataValue).Value;
                    // Whole-number check: 7.0 gives a remainder of 0 and passes, while 7.5 gives
                    // 0.5, which exceeds NumberUtilities.Epsilon, and fails.
                    if (validation.Type == ValidationType.WholeNumber && Math.Abs(number - Math.Truncate(number)) > NumberUtilities.Epsilon)
                        return false;

                    Expressions.Base first = null;
                    // The stored constraint expression is shifted to this cell. Without one, the
                    // plain parsed value stands in.
                    var firstValue = GetValidationExpression(ownValidation.FirstExpression, validation, cell);
                    if (firstValue != null)
                        first = (Expressions.Base)firstValue.Evaluate(context);
                    else
                        first = ownValidation.FirstValue;
                    // A constraint that is missing or not numeric is passed on as a null bound.
                    double? firstNumber = null;
                    if (first is Expressions.Numeric)
                        firstNumber = ((Expressions.Numeric)first).Value;

                    Expressions.Base second = null;
                    var secondValue = GetValidationExpression(ownValidation.SecondExpression, validation, cell);
                    if (secondValue != null)
                        second = (Expressions.Base)secondValue.Evaluate(context);
                    else
                        second = ownValidation.SecondValue;
                    double? secondNumber = null;
                    if (second is Expressions.Numeric)
                        secondNumber = ((Expressions.Numeric)second).Value;

                    // The outcome depends on Operator and on which bounds are non-null, as decided
                    // by Comparison.CompareNumbers.
                    return Comparison.CompareNumbers(number, validation.Operator, firstNumber, secondNumber);
                case ValidationType.Text:
                    Expressions.Base txtInput;
                    // Text input is evaluated or parsed the same way as numeric input.
                    var txtInputValue = GetValidationExpression(data, validation, cell, locale);
                    if (txtInputValue != null)
                        txtInput = (Expressions.Base)txtInputValue.Evaluate(context);
                    else
                        txtInput = ValueParser.Parse(data, locale);
                    // The value is formatted with the cell's number format, so the comparison uses
                    // the displayed text rather than the raw entry.
                    string txtInputFormat = cell.GetStyle().Format;
                    string txtValue = FormatHelper.Format(txtInput, txtInputFormat, locale);

                    Expressions.Base txtFirst = null;
                    // Only the first constraint is used for Text; Second is not read in this
                    // branch.
                    var txtFirstValue = GetValidationExpression(ownValidation.FirstExpression, validation, cell);
                    if (txtFirstValue != null)
                        txtFirst = (Expressions.Base)txtFirstValue.Evaluate(context);
                    else
                        txtFirst = ownValidation.FirstValue;
                    // A Text validation without a First value compares against empty text.
                    string txtFirstText = txtFirst != null ? ((IConvertible)txtFirst).ToString(locale) : string.Empty;

                    // Locale-aware text comparison of the formatted input against the first
                    // constraint under Operator.
                    return Comparison.CompareTexts(locale, txtValue, validation.Operator, txtFirstText);
                // Passes only when the input's formatted text matches a list entry exactly;
                // List<string>.Contains uses case-sensitive string equality.
                case ValidationType.List:
                    Expressions.Base listInput;
                    var listInputValue = GetValidationExpression(data, validation, cell, locale);
                    if (listInputValue != null)
                        listInput = (Expressions.Base)listInputValue.Evaluate(context);
                    else
                        listInput = ValueParser.Parse(data, locale);
                    // Formatted with the cell's format and the workbook locale, while list entries
                    // are built in invariant culture.
                    string listInputFormat = cell.GetStyle().Format;
                    string listInputValueText = FormatHelper.Format(listInput, listInputFormat, locale);

                    // The existing context is reused, so list constraints evaluate at the same
                    // cell position.
                    var list = GetValidationList(validation, workbook, cell, context);
                    return list.Contains(listInputValueText);
                case ValidationType.TextLength:
                    Expressions.Base lenInput;
                    var lenInputValue = GetValidationExpression(data, validation, cell, locale);
                    if (lenInputValue != null)
                        lenInput = (Expressions.Base)lenInputValue.Evaluate(context);
                    else
                        lenInput = ValueParser.Parse(data, locale);
                    // The length counted is that of the text as formatted by the cell's style.
                    string lenInputText = FormatHelper.Format(lenInput, cell.GetStyle().Format, locale);

                    Expressions.Base lenFirst = null;
                    // The length bounds come from the constraints exactly as numeric bounds do for
                    // WholeNumber and Decimal.
                    var lenFirstValue = GetValidationExpression(ownValidation.FirstExpression, validation, cell);
                    if (lenFirstValue != null)
                        lenFirst = (Expressions.Base)lenFirstValue.Evaluate(context);
                    else
                        lenFirst = ownValidation.FirstValue;

                    double? firstNum = null;
                    if (lenFirst is Expressions.Numeric)
                        firstNum = ((Expressions.Numeric)lenFirst).Value;

                    Expressions.Base second2 = null;
                    var second2Value = GetValidationExpression(ownValidation.SecondExpression, validation, cell);
                    if (second2Value != null)
                        second2 = (Expressions.Base)second2Value.Evaluate(context);
                    else
                        second2 = ownValidation.SecondValue;
                    double? secondNum = null;
                    if (second2 is Expressions.Numeric)
                        secondNum = ((Expressions.Numeric)second2).Value;

                    // The character count is compared to the bounds; for example, the input
                    // "hello" has length 5, which is then checked against First and Second.
                    return Comparison.CompareNumbers(lenInputText.Length, validation.Operator, firstNum, secondNum);
                // Any validation type not handled above rejects the input.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns an empty list for non-List validations; otherwise it builds a fresh evaluation
        /// context at the cell.
        /// </summary>
        public static List<string> GetValidationList(IValidation validation, Workbook workbook, Cell cell)
        {
            if (validation.Type != ValidationType.List)
                return new List<string>();

            return GetValidationList(validation, workbook, cell, null);
        }

        /// <summary>
        /// Collects distinct entries with a numeric sort key and optionally sorts them. The first
        /// constraint is read as an array result, a named range name, or comma-separated text, in
        /// that order of checks.
        /// </summary>
        private static List<string> GetValidationList(IValidation validation, Workbook workbook, Cell cell, Expressions.EvaluationContext context)
        {
            var list = new List<Pair<string, float>>();

            // A null context means the public overload called this method, so one is prepared here
            // at the cell.
            if (context == null)
            {
                context = new Expressions.EvaluationContext(workbook);
                context.Prepare(cell.Worksheet, cell.Column, cell.Row);
            }

            Validation ownValidation = (Validation)validation;
            object firstValue = null;
            // EvaluateToArray is used instead of Evaluate so that a range or array constraint
            // yields every element.
            var localFirstValue = GetValidationExpression(ownValidation.FirstExpression, validation, cell);
            if (localFirstValue != null)
                firstValue = localFirstValue.EvaluateToArray(context);
            else
                firstValue = ownValidation.FirstValue;

            // Each array element becomes one entry, converted to text in invariant culture.
            if (firstValue is Array)
            {
                foreach (object listEntryObj in (Array)firstValue)
                {
                    // Elements are cast to IConvertible, so every element must implement it.
                    string listEntry = ((IConvertible)listEntryObj).ToString(CultureInfo.InvariantCulture);
                    float zeroValue;
                    // Non-numeric entries get a sort key of 0, so they sort among any zero-valued
                    // entries.
                    if (!float.TryParse(listEntry, NumberStyles.Any, CultureInfo.InvariantCulture, out zeroValue))
                        zeroValue = 0;
                    var pair = new Pair<string, float>(listEntry, zeroValue);
                    // Pairs already added are skipped, so repeated entries appear once, kept in
                    // first-seen order.
                    if (!list.Contains(pair))
                        list.Add(pair);
                }
            }
            else if (firstValue != null && NamedRangeExists(workbook, firstValue))
            {
                // The constraint's text is matched against named range names with case-sensitive
                // equality, as in NamedRangeExists.
                string firstValueStr = firstValue.ToString();
                // First throws if no name matches, but NamedRangeExists has already checked the
                // match. A name whose worksheet no longer stands gives no entries.
                var name = workbook.NamedRanges.Where(n => firstValueStr == n.Name).First();
                var sheet = workbook.Worksheets[name.WorksheetName];
                if (sheet != null)
                {
                    // The named range is read from the worksheet the name refers to.
                    var range = sheet.CellStorage.GetRange(name.CellRef.Left, name.CellRef.Top, name.CellRef.Right, name.CellRef.Bottom);
                    foreach (CellStorage storage in range)
                    {
                        // Empty cells in the named range contribute no entry.
                        if (storage.Data != null)
                        {
                            // Cell data is turned into invariant text and a float sort key the
                            // same way as array elements.
                            string entry4 = ((IConvertible)storage.Data).ToString(CultureInfo.InvariantCulture);
                            float value;
                            if (!float.TryParse(entry4, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                                value = 0;
                            var p = new Pair<string, float>(entry4, value);
                            if (!list.Contains(p))
                                list.Add(p);
                        }
                    }
                }
            }
            else if (firstValue != null)
            {
                // The fallback treats the constraint as one string of comma-separated entries.
                string firstValueArr = ((IConvertible)firstValue).ToString(CultureInfo.InvariantCulture);
                // Empty pieces are dropped, so "Red,,Blue" gives two entries. Spaces are kept, so
                // "Red, Blue" gives "Red" and " Blue".
                var separatedValues = firstValueArr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string entry in separatedValues)
                {
                    float value;
                    if (!float.TryParse(entry, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                        value = 0;
                    var p = new Pair<string, float>(entry, value);
                    if (!list.Contains(p))
                        list.Add(p);
                }
            }

            // Entries sort by numeric key, with ties broken by case-sensitive invariant text
            // order. For example, "10", "b", "-1", "a" become "-1", "a", "b", "10", with both
            // letters keyed 0.
            if (validation.SortListEntries)
                list.Sort((x, y) => x.Second == y.Second ? string.Compare(x.First, y.First, false, CultureInfo.InvariantCulture) : x.Second.CompareTo(y.Second));

            // Only the text is returned; the sort keys are discarded.
            return list.Select(p => p.First).ToList();
        }

        /// <summary>
        /// Used for stored constraint expressions, so cloning is requested before any references
        /// are rewritten.
        /// </summary>
        private static Expressions.Expression GetValidationExpression(Expressions.Expression expression, IValidation validation, Cell cell)
        {
            return GetValidationExpression(expression, validation, cell, true);
        }

        /// <summary>
        /// Shifts relative references by the cell's offset from the validation's origin. For
        /// example, origin column 2, origin row 4 and cell (5, 4) give a shift of (3, 0).
        /// </summary>
        private static Expressions.Expression GetValidationExpression(Expressions.Expression expression, IValidation validation, Cell cell, bool cloneExp)
        {
            if (expression == null)
                return null;

            var column = 0;
            var row = 0;

            // With both origins at -1, both shifts stay 0 and the expression is returned
            // unchanged.
            if (validation.OriginColumn != -1)
                column = cell.Column - validation.OriginColumn;

            if (validation.OriginRow != -1)
                row = cell.Row - validation.OriginRow;

            // References are rewritten only when the expression actually moves; RefactorReferences
            // changes the expression it is called on.
            if (column != 0 || row != 0)
            {
                // Cloning keeps stored constraint expressions from being rewritten for one cell
                // and then reused, already shifted, for the next.
                if (cloneExp)
                    expression = expression.Clone();
                expression.RefactorReferences(cellRef => cellRef.Translate(column, row));
            }

            return expression;
        }

        /// <summary>
        /// Used for the entered data. The expression is newly created for this call, so it is
        /// shifted without cloning; null is returned when the text is not an expression.
        /// </summary>
        private static Expressions.Expression GetValidationExpression(string expressionValue, IValidation validation, Cell cell, CultureInfo locale)
        {
            var expression = Utilities.CreateExpression(expressionValue, locale);
            return GetValidationExpression(expression, validation, cell, false);
        }

        /// <summary>
        /// Returns true if any named range's Name equals the value's text under case-sensitive
        /// string equality.
        /// </summary>
        private static bool NamedRangeExists(Workbook workbook, object value)
        {
            // A linear scan over every named range, stopping at the first match.
            foreach (var name in workbook.NamedRanges)
                if (name.Name.Equals(value.ToString()))
                    return true;

            return false;
        }
    }
}
