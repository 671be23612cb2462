/*
 * Holds one data-validation rule for worksheet cells: its type, operator, two bounds, blank-cell
 * and prompt settings, error and input texts, and an origin cell. Each bound is kept three ways:
 * the raw text, an expression from UUZ.K, or, when UUZ.K gives null, a value from DXZ.U. The
 * getters prefer the expression, then the value, then the raw text. First and Second read and
 * write in the owning worksheet's locale, or the invariant culture when there is no worksheet.
 * ValidationEvaluator reads the parsed bounds and the origin to check input against the rule.
 */
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;
using System.Globalization;

namespace A
{
    /// <summary>
    /// Implements IValidation with plain fields; no setter touches the style or the worksheet, so
    /// changes stay on this object.
    /// </summary>
    internal class CellValidation : IValidation
    {
        /// <summary>
        /// Used only for its Locale; when null, every parse and format here falls back to the
        /// invariant culture. The copying constructor does not take it from the source.
        /// </summary>
        private Worksheet worksheet;
        /// <summary>
        /// Used only by Reset, which hands the clearing of validation to it.
        /// </summary>
        private IStyle style;
        /// <summary>
        /// Raw text last given to First or FirstInvariant; it is returned only when there is
        /// neither a parsed expression nor a parsed value.
        /// </summary>
        private string first;
        private string second;
        /// <summary>
        /// Set by the First setters only when UUZ.K gives null for the text.
        /// </summary>
        private Base firstValue;
        private Base secondValue;
        /// <summary>
        /// Non-null means the bound is held as an expression; the getters then render it and ignore
        /// firstValue.
        /// </summary>
        private SAZ firstExpression;
        private SAZ secondExpression;
        private ValidationType type;
        private ComparisonOperator comparisonOperator;
        private bool allowBlankCells;
        private bool showError;
        private bool showInputMessage;
        private bool showDropdownList;
        private bool sortListEntries;
        private ValidationErrorAction errorAction;
        private string errorTitle;
        private string errorMessage;
        private string inputTitle;
        private string inputMessage;
        /// <summary>
        /// -1 means no origin on that axis; ValidationEvaluator then applies no shift along that
        /// axis when it offsets bound expressions to another cell.
        /// </summary>
        private int originColumn;
        private int originRow;

        /// <summary>
        /// Starts with blank cells allowed, the error shown, the dropdown shown and no origin;
        /// every other field keeps its language default.
        /// </summary>
        public CellValidation(Worksheet worksheet, IStyle style)
        {
            this.worksheet = worksheet;
            this.style = style;
            this.AllowBlankCells = true;
            this.ShowError = true;
            this.ShowDropdownList = true;
            this.OriginColumn = -1;
            this.OriginRow = -1;
        }

        /// <summary>
        /// Copies every setting that IsEqual compares. First and Second go through their setters,
        /// so the source's displayed text is parsed again under this instance's locale rather than
        /// taking the source's expression or value fields.
        /// </summary>
        public CellValidation(Worksheet worksheet, IStyle style, IValidation source)
          : this(worksheet, style)
        {
            // A null source leaves the defaults set by the chained constructor.
            if (source == null)
                return;
            this.Type = source.Type;
            this.Operator = source.Operator;
            this.First = source.First;
            this.Second = source.Second;
            this.AllowBlankCells = source.AllowBlankCells;
            this.ShowError = source.ShowError;
            this.ShowInputMessage = source.ShowInputMessage;
            this.ShowDropdownList = source.ShowDropdownList;
            this.SortListEntries = source.SortListEntries;
            this.ErrorAction = source.ErrorAction;
            this.ErrorTitle = source.ErrorTitle;
            this.ErrorMessage = source.ErrorMessage;
            this.InputTitle = source.InputTitle;
            this.InputMessage = source.InputMessage;
            this.OriginColumn = source.OriginColumn;
            this.OriginRow = source.OriginRow;
        }

        /// <summary>
        /// Shared instance with no worksheet, so its bounds parse and format with the invariant
        /// culture.
        /// </summary>
        public static CellValidation Default = new CellValidation(null, (IStyle)TCA.BG);

        /// <summary>
        /// Mixes only Type, Operator and First. IsEqual requires all three to match, so equal rules
        /// hash alike, while rules that differ only in other settings share a hash. A null First
        /// adds nothing.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = Type.GetHashCode() ^ (Operator.GetHashCode() << 4);
            string firstText = First;
            if (firstText != null)
                hash ^= firstText.GetHashCode();
            return hash;
        }

        /// <summary>
        /// Anything that is not a CellValidation, null included, is unequal; everything else goes
        /// to IsEqual.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is CellValidation))
                return false;
            return this.IsEqual((CellValidation)obj);
        }

        /// <summary>
        /// Compares each stored setting in turn, with First and Second compared by their displayed
        /// text in each side's locale. Two rules built from different texts are therefore equal if
        /// those texts display the same. The worksheet and style are not compared.
        /// </summary>
        public bool IsEqual(CellValidation other)
        {
            if (other == null)
                return false;
            if (this.Type != other.Type || this.Operator != other.Operator || this.First != other.First || this.Second != other.Second || this.AllowBlankCells != other.AllowBlankCells || this.ShowError != other.ShowError || this.ShowInputMessage != other.ShowInputMessage || this.ShowDropdownList != other.ShowDropdownList || this.SortListEntries != other.SortListEntries || this.ErrorAction != other.ErrorAction || this.ErrorTitle != other.ErrorTitle || this.ErrorMessage != other.ErrorMessage || this.InputTitle != other.InputTitle || this.InputMessage != other.InputMessage || this.OriginColumn != other.OriginColumn || this.OriginRow != other.OriginRow)
                return false;
            return true;
        }

        /// <summary>
        /// Leaves this object's own fields unchanged; the clearing is done by the style.
        /// </summary>
        public void Reset()
        {
            this.style.ResetValidation();
        }

        /// <summary>
        /// True only when every setting IsEqual compares holds its empty value: AllValues, Between,
        /// no bounds, blanks allowed, error and dropdown shown, no input message, no sorting, Stop,
        /// no titles or messages, and no origin.
        /// </summary>
        public bool IsDefault()
        {
            if (this.Type != ValidationType.AllValues)
                return false;
            return this.Operator == ComparisonOperator.Between && this.First == null && this.Second == null && this.AllowBlankCells && this.ShowError && !this.ShowInputMessage && this.ShowDropdownList && !this.SortListEntries && this.ErrorAction == ValidationErrorAction.Stop && this.ErrorTitle == null && this.ErrorMessage == null && this.InputTitle == null && this.InputMessage == null && this.OriginColumn == -1 && this.OriginRow == -1;
        }

        public Worksheet Worksheet
        {
            get
            {
                return this.worksheet;
            }
        }

        public ValidationType Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }

        public ComparisonOperator Operator
        {
            get
            {
                return this.comparisonOperator;
            }
            set
            {
                this.comparisonOperator = value;
            }
        }

        /// <summary>
        /// Reads in display form: the expression rendered with QA, otherwise the value formatted
        /// with no format string, otherwise the raw text, in the worksheet locale or the invariant
        /// culture.
        /// </summary>
        public string First
        {
            get
            {
                if (this.firstExpression != null)
                    return this.firstExpression.QA(this.worksheet != null ? this.worksheet.Locale : CultureInfo.InvariantCulture);
                if (this.firstValue != null)
                    return this.firstValue.ToString((string)null, (IFormatProvider)(this.worksheet != null ? this.worksheet.Locale : CultureInfo.InvariantCulture));
                return this.first;
            }
            // Stores the raw text first, then tries UUZ.K. DXZ.U is asked only when that gives
            // null, so an expression always takes priority over a value for the same text.
            set
            {
                this.first = value;
                this.firstExpression = UUZ.K(value, this.worksheet != null ? this.worksheet.Locale : CultureInfo.InvariantCulture);
                if (this.firstExpression != null)
                    return;
                this.firstValue = DXZ.U(value, this.worksheet != null ? this.worksheet.Locale : CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Uses the same three-way read as First, but expressions render through AA and values
        /// format with the invariant culture instead of the worksheet locale.
        /// </summary>
        public string FirstInvariant
        {
            get
            {
                if (this.firstExpression != null)
                    return this.firstExpression.AA();
                if (this.firstValue != null)
                    return this.firstValue.ToString((string)null, (IFormatProvider)CultureInfo.InvariantCulture);
                return this.first;
            }
            // Writes the same three fields as the First setter, but through the one-argument UUZ.K
            // and, when that gives null, DXZ.U with the invariant culture.
            set
            {
                this.first = value;
                this.firstExpression = UUZ.K(value);
                if (this.firstExpression != null)
                    return;
                this.firstValue = DXZ.U(value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// ValidationEvaluator falls back to this when FirstExpression is null.
        /// </summary>
        public Base FirstValue
        {
            get
            {
                return this.firstValue;
            }
        }

        public SAZ FirstExpression
        {
            get
            {
                return this.firstExpression;
            }
        }

        /// <summary>
        /// Uses the same lookup order and locale rule as First, for the second bound.
        /// </summary>
        public string Second
        {
            get
            {
                if (this.secondExpression != null)
                    return this.secondExpression.QA(this.worksheet != null ? this.worksheet.Locale : CultureInfo.InvariantCulture);
                if (this.secondValue != null)
                    return this.secondValue.ToString((string)null, (IFormatProvider)(this.worksheet != null ? this.worksheet.Locale : CultureInfo.InvariantCulture));
                return this.second;
            }
            // Uses the same parse order as the First setter: raw text, then UUZ.K, then DXZ.U only
            // when no expression results.
            set
            {
                this.second = value;
                this.secondExpression = UUZ.K(value, this.worksheet != null ? this.worksheet.Locale : CultureInfo.InvariantCulture);
                if (this.secondExpression != null)
                    return;
                this.secondValue = DXZ.U(value, this.worksheet != null ? this.worksheet.Locale : CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Invariant counterpart of Second, matching FirstInvariant in how it renders and parses.
        /// </summary>
        public string SecondInvariant
        {
            get
            {
                if (this.secondExpression != null)
                    return this.secondExpression.AA();
                if (this.secondValue != null)
                    return this.secondValue.ToString((string)null, (IFormatProvider)CultureInfo.InvariantCulture);
                return this.second;
            }
            set
            {
                this.second = value;
                this.secondExpression = UUZ.K(value);
                if (this.secondExpression != null)
                    return;
                this.secondValue = DXZ.U(value, CultureInfo.InvariantCulture);
            }
        }

        public Base SecondValue
        {
            get
            {
                return this.secondValue;
            }
        }

        public SAZ SecondExpression
        {
            get
            {
                return this.secondExpression;
            }
        }

        /// <summary>
        /// ValidationEvaluator checks this before the type: empty input passes or fails on this
        /// setting alone, even for AllValues.
        /// </summary>
        public bool AllowBlankCells
        {
            get
            {
                return this.allowBlankCells;
            }
            set
            {
                this.allowBlankCells = value;
            }
        }

        public bool ShowError
        {
            get
            {
                return this.showError;
            }
            set
            {
                this.showError = value;
            }
        }

        public bool ShowInputMessage
        {
            get
            {
                return this.showInputMessage;
            }
            set
            {
                this.showInputMessage = value;
            }
        }

        public bool ShowDropdownList
        {
            get
            {
                return this.showDropdownList;
            }
            set
            {
                this.showDropdownList = value;
            }
        }

        /// <summary>
        /// ValidationEvaluator reads this to order list entries by number and then by text, instead
        /// of keeping the order in which they were first seen.
        /// </summary>
        public bool SortListEntries
        {
            get
            {
                return this.sortListEntries;
            }
            set
            {
                this.sortListEntries = value;
            }
        }

        public ValidationErrorAction ErrorAction
        {
            get
            {
                return this.errorAction;
            }
            set
            {
                this.errorAction = value;
            }
        }

        public string ErrorTitle
        {
            get
            {
                return this.errorTitle;
            }
            set
            {
                this.errorTitle = value;
            }
        }

        public string ErrorMessage
        {
            get
            {
                return this.errorMessage;
            }
            set
            {
                this.errorMessage = value;
            }
        }

        public string InputTitle
        {
            get
            {
                return this.inputTitle;
            }
            set
            {
                this.inputTitle = value;
            }
        }

        public string InputMessage
        {
            get
            {
                return this.inputMessage;
            }
            set
            {
                this.inputMessage = value;
            }
        }

        /// <summary>
        /// Column the bound expressions are written relative to. ValidationEvaluator shifts
        /// references by the target cell's distance from it; for example, origin 2 and cell column
        /// 5 give an offset of 3.
        /// </summary>
        public int OriginColumn
        {
            get
            {
                return this.originColumn;
            }
            set
            {
                this.originColumn = value;
            }
        }

        public int OriginRow
        {
            get
            {
                return this.originRow;
            }
            set
            {
                this.originRow = value;
            }
        }
    }
}
