/*
 * Holds one cell-style data validation rule: its type, comparison operator, two criteria, blank
 * handling, prompt and error texts, and the origin cell its criteria formulas were written for.
 * Each criterion is kept three ways: the raw text, a FormulaExpression from HGV.J, and a fallback
 * Base value from DIV.V; the getters return the first of these that is set. The culture-sensitive
 * accessors use the worksheet's Locale, or the invariant culture when no worksheet is attached,
 * while the Invariant accessors always use the invariant culture. Equality, hashing and IsDefault
 * work on the public state, and Reset hands control to the owning style.
 */
using System;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System.Globalization;
using IxvoTran.Spreadsheet.Wpf;

namespace A
{
    internal class CellValidation : IValidation
    {
        /// <summary>
        /// Sets the baseline that IsDefault checks against: blanks allowed, errors shown, dropdown
        /// shown, and -1 for both origin coordinates, meaning no origin is recorded. The worksheet
        /// may be null, as it is for Default.
        /// </summary>
        public CellValidation(Worksheet worksheet, IStyle owner)
        {
            this.worksheet = worksheet;
            this.owner = owner;

            this.AllowBlankCells = true;
            this.ShowError = true;
            this.ShowDropdownList = true;

            this.OriginColumn = -1;
            this.OriginRow = -1;
        }

        /// <summary>
        /// Copies every setting from s; a null s leaves the baseline set by the other constructor.
        /// </summary>
        public CellValidation(Worksheet worksheet, IStyle owner, IValidation s)
            : this(worksheet, owner)
        {
            if (s == null)
            {
                return;
            }

            this.Type = s.Type;
            this.Operator = s.Operator;
            // The criteria are read from s as text and passed through this instance's setters, so
            // they are derived again against this worksheet's locale.
            this.First = s.First;
            this.Second = s.Second;
            this.AllowBlankCells = s.AllowBlankCells;

            this.ShowError = s.ShowError;
            this.ShowInputMessage = s.ShowInputMessage;
            this.ShowDropdownList = s.ShowDropdownList;
            this.SortListEntries = s.SortListEntries;

            this.ErrorAction = s.ErrorAction;
            this.ErrorTitle = s.ErrorTitle;
            this.ErrorMessage = s.ErrorMessage;

            this.InputTitle = s.InputTitle;
            this.InputMessage = s.InputMessage;

            this.OriginColumn = s.OriginColumn;
            this.OriginRow = s.OriginRow;
        }

        /// <summary>
        /// Shared instance with no worksheet, so its criteria texts are read and written with the
        /// invariant culture.
        /// </summary>
        public static CellValidation Default = new CellValidation(null, NHV.RF);

        /// <summary>
        /// Combines only Type, Operator (shifted left four bits) and the First text; a null First
        /// adds nothing. Each of these is also compared in IsEqual, so equal instances get equal
        /// hashes.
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
        /// Only a CellValidation can be equal; any other IValidation returns false even with
        /// identical settings.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is CellValidation)
                return this.IsEqual((CellValidation) obj);

            return false;
        }

        /// <summary>
        /// First and Second are compared through their getters, so criteria match as rendered text
        /// in each instance's locale rather than by expression or value object; the other fields
        /// are compared directly, with value equality for strings.
        /// </summary>
        public bool IsEqual(CellValidation other)
        {
            if (other == null)
                return false;

            if (this.type == other.type &&
                this.op == other.op &&
                this.First == other.First &&
                this.Second == other.Second && 
                this.allowBlankCells == other.allowBlankCells &&
                this.showError == other.showError &&
                this.showInputMessage == other.showInputMessage &&
                this.showDropdownList == other.showDropdownList &&
                this.sortListEntries == other.sortListEntries && 
                this.errorAction == other.errorAction &&
                this.errorTitle == other.errorTitle &&
                this.errorMessage == other.errorMessage &&
                this.inputTitle == other.inputTitle &&
                this.inputMessage == other.inputMessage &&
                this.originCol == other.originCol &&
                this.originRow == other.originRow)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Delegates to the owning style; no field of this object is changed here.
        /// </summary>
        public void Reset()
        {
            this.owner.ResetValidation();
        }

        /// <summary>
        /// True only when every setting matches the constructor baseline, together with type None,
        /// operator EqualTo, error action Stop and null criteria, titles and messages; any single
        /// difference returns false.
        /// </summary>
        public bool IsDefault()
        {
            if (this.Type != ValidationType.None)
                return false;

            if (this.Operator != ComparisonOperator.EqualTo)
                return false;

            if (this.First != null)
                return false;

            if (this.Second != null)
                return false;

            if (this.AllowBlankCells == false)
                return false;

            if (this.ShowError == false)
                return false;

            if (this.ShowInputMessage ||
                this.ShowDropdownList == false ||
                this.SortListEntries)
            {
                return false;
            }

            if (this.ErrorAction != ValidationErrorAction.Stop)
                return false;

            if (this.ErrorTitle != null)
                return false;

            if (this.ErrorMessage != null)
                return false;

            if (this.InputTitle != null || this.InputMessage != null)
                return false;

            if (this.OriginColumn != -1)
                return false;

            if (this.OriginRow != -1)
                return false;

            return true;
        }

        public Worksheet Worksheet
        {
            get { return worksheet; }
        }

        public ValidationType Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        public ComparisonOperator Operator
        {
            get { return this.op; }
            set { this.op = value; }
        }

        public string First
        {
            // The expression wins over the fallback value, and the raw text is returned only when
            // neither HGV.J nor DIV.V produced anything.
            get
            {
                if (this.firstExpr != null)
                    return this.firstExpr.PF(this.worksheet == null ? CultureInfo.InvariantCulture : this.worksheet.Locale);

                if (this.firstValue != null)
                    return this.firstValue.ToString(null,
                        this.worksheet != null ? this.worksheet.Locale : CultureInfo.InvariantCulture);

                return this.srcFirstValue;
            }
            set 
            {
                // The raw text is kept so that input yielding neither an expression nor a value
                // can still be read back.
                this.srcFirstValue = value;
                this.firstExpr = HGV.J(value, 
                    this.worksheet == null ? CultureInfo.InvariantCulture : this.worksheet.Locale); 
                    
                // DIV.V is consulted only when HGV.J gave no expression, and the getter checks the
                // expression first.
                if (this.firstExpr == null)
                {
                    this.firstValue = DIV.V(value, 
                        this.worksheet != null ? this.worksheet.Locale : CultureInfo.InvariantCulture); 
                }
            }
        }

        /// <summary>
        /// Shares storage with First but ignores the worksheet: reads go through FF or the
        /// invariant culture, writes through the one-argument HGV.J and an invariant DIV.V, so the
        /// text does not depend on the worksheet's Locale.
        /// </summary>
        public string FirstInvariant
        {
            get
            {
                if (this.firstExpr != null)
                    return this.firstExpr.FF();

                if (this.firstValue != null)
                    return this.firstValue.ToString(null, CultureInfo.InvariantCulture);

                return this.srcFirstValue;
            }
            set
            {
                this.srcFirstValue = value;
                this.firstExpr = HGV.J(value);

                if (this.firstExpr == null)
                    this.firstValue = DIV.V(value, CultureInfo.InvariantCulture); 
            }
        }

        /// <summary>
        /// ValidationEvaluator uses this stored value whenever FirstExpression is null.
        /// </summary>
        public Base FirstValue
        {
            get { return this.firstValue; }
        }

        public FormulaExpression FirstExpression
        {
            get { return this.firstExpr; }
        }

        /// <summary>
        /// Mirrors First for the second criterion, which ValidationEvaluator reads for number,
        /// date, time and text-length rules.
        /// </summary>
        public string Second
        {
            get
            {
                if (this.secondExpr != null)
                    return this.secondExpr.PF(this.worksheet == null ? CultureInfo.InvariantCulture : this.worksheet.Locale);

                if (this.secondValue != null)
                    return this.secondValue.ToString(null, 
                        this.worksheet != null ? this.worksheet.Locale : CultureInfo.InvariantCulture);

                return this.srcSecondValue;
            }
            set
            {
                this.srcSecondValue = value;
                this.secondExpr = HGV.J(value, 
                    this.worksheet == null ? CultureInfo.InvariantCulture : this.worksheet.Locale);
                
                if (this.secondExpr == null)
                {
                    this.secondValue = DIV.V(value,
                        this.worksheet != null ? this.worksheet.Locale : CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Invariant-culture counterpart of Second, following FirstInvariant.
        /// </summary>
        public string SecondInvariant
        {
            get
            {
                if (this.secondExpr != null)
                    return this.secondExpr.FF();

                if (this.secondValue != null)
                    return this.secondValue.ToString(null, CultureInfo.InvariantCulture);

                return this.srcSecondValue;
            }
            set
            {
                this.srcSecondValue = value;
                this.secondExpr = HGV.J(value);

                if (this.secondExpr == null)
                    this.secondValue = DIV.V(value, CultureInfo.InvariantCulture);
            }
        }

        public Base SecondValue
        {
            get { return this.secondValue; }
        }

        public FormulaExpression SecondExpression
        {
            get { return this.secondExpr; }
        }

        public bool AllowBlankCells
        {
            get { return this.allowBlankCells; }
            set { this.allowBlankCells = value; }
        }

        public bool ShowError
        {
            get { return this.showError; }
            set { this.showError = value; }
        }

        public bool ShowInputMessage
        {
            get { return this.showInputMessage; }
            set { this.showInputMessage = value; }
        }

        public bool ShowDropdownList
        {
            get { return this.showDropdownList; }
            set { this.showDropdownList = value; }
        }

        public bool SortListEntries
        {
            get { return this.sortListEntries; }
            set { this.sortListEntries = value; }
        }

        public ValidationErrorAction ErrorAction
        {
            get { return this.errorAction; }
            set { this.errorAction = value; }
        }

        public string ErrorTitle
        {
            get { return this.errorTitle; }
            set { this.errorTitle = value; }
        }

        public string ErrorMessage
        {
            get { return this.errorMessage; }
            set { this.errorMessage = value; }
        }

        public string InputTitle
        {
            get { return this.inputTitle; }
            set { this.inputTitle = value; }
        }

        public string InputMessage
        {
            get { return this.inputMessage; }
            set { this.inputMessage = value; }
        }

        /// <summary>
        /// ValidationEvaluator shifts the criteria formulas by the target cell's distance from this
        /// column, and -1 disables the shift on this axis. Example: origin column 2 and cell column
        /// 5 give a shift of 3 columns.
        /// </summary>
        public int OriginColumn
        {
            get { return this.originCol; }
            set { this.originCol = value; }
        }

        public int OriginRow
        {
            get { return this.originRow; }
            set { this.originRow = value; }
        }

        private ValidationType type;
        private ComparisonOperator op;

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

        private int originCol;
        private int originRow;

        private Worksheet worksheet;
        private IStyle owner;

        /// <summary>
        /// Texts as last assigned, returned when no expression or value was derived from them.
        /// </summary>
        private string srcFirstValue;
        private string srcSecondValue;

        private Base firstValue;
        private Base secondValue;

        private FormulaExpression firstExpr;
        private FormulaExpression secondExpr;
    }
}
