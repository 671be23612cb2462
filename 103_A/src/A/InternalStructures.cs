/*
 * Holds the internal records used to lay out and style a spreadsheet view. These are per-row span
 * and height records, per-cell layout records, and a snapshot of the visible rows and columns with
 * their sizes. Most rendered values in CellInfo come from a merge owner first, then an overflow
 * owner, and only then from the cell's own fields, so a covered cell shows its owner's content.
 * ConditionalFormat parses its First and Second strings into a formula or a constant when they are
 * set, and Test evaluates them against a cell value using CFHelper's numeric and text comparisons.
 * ColorHelper and DrawingTools convert colors and dash styles to and from strings, and Constants
 * gathers default sizes and counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Spreadsheet.Wpf;

namespace A
{
    /// <summary>
    /// Plain record behind IRowData: a row number, a column span FromColumn..ToColumn held in the
    /// hide* fields, and a row height. Nothing checks that FromColumn is not greater than ToColumn,
    /// so callers keep that order.
    /// </summary>
    class RowData : IRowData
    {
        int rowNumber;
        int hideFrom;
        int hideTo;
        int rowHeight;

        public RowData()
        {
        }

        public int Row
        {
            get { return rowNumber; }
            set { rowNumber = value; }
        }
 
        public int FromColumn
        {
            get { return hideFrom; }
            set { hideFrom = value; }
        }

        public int ToColumn
        {
            get { return hideTo; }
            set { hideTo = value; }
        }

        public int RowHeight
        {
            get { return rowHeight; }
            set { rowHeight = value; }
        }
    }

    /// <summary>
    /// Layout record for one cell. Most getters resolve through MergeInfo and then OverflowInfo
    /// before using the cell's own fields, and this lookup repeats when the owner itself has an
    /// owner.
    /// </summary>
    class CellInfo
    {
        Cell cell;
        Rect theRect;
        CellInfo mergedCellInfo;
        CellRange mergedRange;
        int cellwidth;
        CellInfo overFlowInfo;

        /// <summary>
        /// Nullable, so a position that was never assigned stays distinguishable from a real
        /// coordinate of 0.
        /// </summary>
        int? x,y;

        // calculated values
        CellStorage storageItem;
        /// <summary>
        /// These fields are only what this cell itself computed; the getters return them only when
        /// no MergeInfo is set (and, for storage and content values, no OverflowInfo either).
        /// </summary>
        JoinedExtendedValue style;
        System.Windows.Media.Brush foreground;
        object contentValue;
        double contentWidth;
        double contentHeight;
        double contentBaselineOffsetX;
        double contentBaselineOffsetY;

        /// <summary>
        /// Reads the cell's storage once here; the CellStorage getter falls back to this stored
        /// reference. Rect starts as Rect.Empty so an unplaced cell can be told apart from one at
        /// the origin.
        /// </summary>
        public CellInfo(Cell c)
        {
            Cell = c;
            storageItem = c.CellStorage;
            Rect = Rect.Empty;
        }

        public Cell Cell
        {
            get { return cell; }
            private set { cell = value; }
        }

        /// <summary>
        /// The used CellStorage value
        /// </summary>
        public CellStorage CellStorage
        {
            // Precedence is merge owner, then overflow owner, then own storage; if both links are
            // set the merge owner wins.
            get
            {
                if (MergeInfo != null)
                {
                    return MergeInfo.CellStorage;
                }
                else if (OverflowInfo != null)
                {
                    return OverflowInfo.CellStorage;
                }
                else
                {
                    return storageItem;
                }
            }
        }

        // the value of the cell
        public object Value
        {
            get
            {

                // A cell whose resolved storage is null reads as a null value instead of throwing.
                CellStorage s = CellStorage;
                if (s == null)
                    return null;

                return s.Value;
            }
        }

        /// <summary>
        /// Figures the alignment.
        /// </summary>
        public IxvoTran.Spreadsheet.Wpf.HorizontalAlignment HorizontalAlignment
        {
            get
            {
                // Alignment comes from Style, which follows only the merge owner, while Value also
                // follows the overflow owner, so an overflowed cell pairs its own alignment with
                // the owner's value.
                IxvoTran.Spreadsheet.Wpf.HorizontalAlignment align = this.Style.HorizontalAlignment.Value;
                object value = this.Value;
                
                // General is resolved by value type: Text or FormattedText aligns Left; anything
                // else, including numbers and a null value, aligns Right. For example a numeric 42
                // with General becomes Right.
                if (align == IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.General)
                {
                    if (value is IxvoTran.Spreadsheet.Wpf.Expressions.Text || value is IxvoTran.Spreadsheet.Wpf.FormattedText)
                    {
                        align = IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Left;
                    }
                    else
                    {
                        align = IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Right;
                    }
                }

                return align;
            }
        }

        public IxvoTran.Spreadsheet.Wpf.VerticalAlignment VerticalAlignment
        {
            get
            {
                IxvoTran.Spreadsheet.Wpf.VerticalAlignment align = this.Style.VerticalAlignment.Value;

                // General vertical alignment falls back to Bottom; explicit settings pass through
                // unchanged.
                if (align == IxvoTran.Spreadsheet.Wpf.VerticalAlignment.General)
                    align = IxvoTran.Spreadsheet.Wpf.VerticalAlignment.Bottom;

                return align;
            }
        }
        /// <summary>
        /// Unlike the content getters, Style ignores OverflowInfo, so a spilled-into cell keeps its
        /// own formatting; the setter always writes this cell's own field even when the getter
        /// would return the merge owner's.
        /// </summary>
        public JoinedExtendedValue Style
        {
            get
            {
                if (this.MergeInfo != null)
                {
                    return this.MergeInfo.Style;
                }
                return this.style;
            }
            set { this.style = value; }
        }

        public Rect Rect
        {
            get
            {
                return this.theRect;
            }
            set
            {
                theRect = value;
            }
        }

        /// <summary>
        /// IsMerged looks at MergeInfo, while IsMultiRowMerged and IsMasterMergedCell look at
        /// MergedRange; the two are set independently, so they can disagree.
        /// </summary>
        public bool IsMerged
        {
            get { return this.MergeInfo != null; }
        }

        /// <summary>
        /// True when the range covers more than one row: Top 3 and Bottom 4 gives 1 &gt; 0, so
        /// true; Top equal to Bottom gives false whatever the column span.
        /// </summary>
        public bool IsMultiRowMerged
        {
            get 
            { 
                if (this.MergedRange != null)
                {
                    return this.MergedRange.Bottom - this.MergedRange.Top > 0; 
                }
                return false;
            }
        }

        /// <summary>
        /// The master is the top-left cell of the range: with Left 2 and Top 5, only the cell at
        /// column 2, row 5 returns true.
        /// </summary>
        public bool IsMasterMergedCell
        {
            get 
            {
                if (this.MergedRange != null)
                {
                    return this.MergedRange.Left == this.Cell.Column && this.MergedRange.Top == this.Cell.Row; 
                }
                return false;
            }
        }

        public CellInfo MergeInfo
        {
            get { return mergedCellInfo; }
            set { mergedCellInfo = value; }
        }

        public CellRange MergedRange
        {
            get { return this.mergedRange; }
            set { this.mergedRange = value; }
        }

        public int Width
        {
            get { return cellwidth; }
            set { cellwidth = value; }
        }

        /// <summary>
        /// The setter writes only this cell's own field; while MergeInfo or OverflowInfo is set,
        /// the getter keeps returning the owner's content, so a value set here is not seen until
        /// the links are cleared.
        /// </summary>
        public object Content
        {
            get
            {
                if (this.MergeInfo != null)
                {
                    return this.MergeInfo.Content;
                }
                else if (this.OverflowInfo != null)
                {
                    return this.OverflowInfo.Content;
                }

                return this.contentValue;
            }
            set { this.contentValue = value; }
        }
        /// <summary>
        /// ContentWidth, ContentHeight, both baseline offsets and Foreground follow the same
        /// merge-then-overflow precedence as Content, and their setters likewise only touch this
        /// cell's own fields.
        /// </summary>
        public double ContentWidth
        {
            get
            {
                if (this.MergeInfo != null)
                {
                    return this.MergeInfo.ContentWidth;
                }
                else if (this.OverflowInfo != null)
                {
                    return this.OverflowInfo.ContentWidth;
                }

                return this.contentWidth;
            }
            set { this.contentWidth = value; }
        }
        public double ContentHeight
        {
            get
            {
                if (this.MergeInfo != null)
                {
                    return this.MergeInfo.ContentHeight;
                }
                else if (this.OverflowInfo != null)
                {
                    return this.OverflowInfo.ContentHeight;
                }

                return this.contentHeight;
            }
            set { this.contentHeight = value; }
        }
        public double ContentBaselineOffsetX
        {
            get
            {
                if (this.MergeInfo != null)
                {
                    return this.MergeInfo.ContentBaselineOffsetX;
                }
                else if (this.OverflowInfo != null)
                {
                    return this.OverflowInfo.ContentBaselineOffsetX;
                }

                return this.contentBaselineOffsetX;
            }
            set { this.contentBaselineOffsetX = value; }
        }
        public double ContentBaselineOffsetY
        {
            get
            {
                if (this.MergeInfo != null)
                {
                    return this.MergeInfo.ContentBaselineOffsetY;
                }
                else if (this.OverflowInfo != null)
                {
                    return this.OverflowInfo.ContentBaselineOffsetY;
                }

                return this.contentBaselineOffsetY;
            }
            set { this.contentBaselineOffsetY = value; }
        }
        public System.Windows.Media.Brush Foreground
        {
            get
            {
                if (this.MergeInfo != null)
                {
                    return this.MergeInfo.Foreground;
                }
                else if (this.OverflowInfo != null)
                {
                    return this.OverflowInfo.Foreground;
                }

                return this.foreground;
            }
            set { foreground = value; }
        }

        /// <summary>
        /// Link to the cell whose content spills into this one; consulted only after MergeInfo.
        /// </summary>
        public CellInfo OverflowInfo
        {
            get { return this.overFlowInfo; }
            set { overFlowInfo = value; }
        }

        public int? X
        {
            get { return x; }
            set { x = value; }
        }

        public int? Y
        {
            get { return y; }
            set { y = value; }
        }

    }

    /// <summary>
    /// Snapshot of one layout pass: the visible row and column indices, their sizes and mappings,
    /// and per-key arrays of CellInfo. The constructor keeps references to the passed collections
    /// rather than copying them, so later changes to those collections show through here.
    /// </summary>
    class ViewLayout
    {
        Worksheet worksheet;
        Dictionary<int, CellInfo[]> cellInfo;
        List<int> rows;
        Dictionary<int, int> rowHeights;
        Dictionary<int, int> rowHeightsMapping;
        List<int> columns;
        Dictionary<int, int> columnWidths;
        Dictionary<int, int> columnWidthsMapping;

        double totalWidth;
        double totalHeight;

        public ViewLayout(Worksheet w,
            Dictionary<int, CellInfo[]> cInfo,
            List<int> columns,
            Dictionary<int, int> columnWidths,
            Dictionary<int, int> columnWidthsMapping,
            List<int> rows,
            Dictionary<int, int> rowHeights,
            Dictionary<int, int> rowHeightsMapping)
        {
            this.worksheet = w;
            this.CellInfo = cInfo;
            this.Columns = columns;
            this.ColumnWidths = columnWidths;
            this.ColumnWidthMap = columnWidthsMapping;
            this.Rows = rows;
            this.RowHeights = rowHeights;
            this.RowHeightMap = rowHeightsMapping;
        }

        public Worksheet Worksheet
        {
            get { return worksheet; }
            private set { worksheet = value; }
        }

        public Dictionary<int, CellInfo[]> CellInfo
        {
            get { return cellInfo; }
            private set { cellInfo = value; }
        }

        public int FirstColumn
        {
            get
            {
                // First and last are taken by list position, so Columns and Rows are expected in
                // display order. An empty list yields 0, which cannot be distinguished from a real
                // index 0.
                if (this.Columns.Count > 0)
                {
                    return this.Columns[0];
                }
                return 0;
            }
        }
        public int FirstRow
        {
            get
            {
                if (this.Rows.Count > 0)
                {
                    return this.Rows[0];
                }
                return 0;
            }
        }

        public int LastColumn
        {
            get
            {
                if (this.Columns.Count > 0)
                {
                    return this.Columns[this.Columns.Count - 1];
                }
                return 0;
            }
        }
        public int LastRow
        {
            get
            {
                if (this.Rows.Count > 0)
                {
                    return this.Rows[this.Rows.Count - 1];
                }
                return 0;
            }
        }

        public List<int> Rows
        {
            get { return rows; }
            private set { rows = value; }
        }
        public Dictionary<int, int> RowHeights
        {
            get { return rowHeights; }
            private set { rowHeights = value; }
        }
        public Dictionary<int, int> RowHeightMap
        {
            get
            {
                return this.rowHeightsMapping;
            }
            private set { rowHeightsMapping = value; }
        }

        public List<int> Columns
        {
            get { return columns; }
            private set { columns = value; }
        }
        public Dictionary<int, int> ColumnWidths
        {
            get { return columnWidths; }
            private set { columnWidths = value; }
        }
        public Dictionary<int, int> ColumnWidthMap
        {
            get { return columnWidthsMapping; }
            private set { columnWidthsMapping = value; }
        }

        /// <summary>
        /// TotalWidth and TotalHeight are not derived from the size dictionaries here; they hold
        /// whatever the caller assigns after construction.
        /// </summary>
        public double TotalWidth
        {
            get { return totalWidth; }
            set { totalWidth = value; }
        }
        public double TotalHeight
        {
            get { return totalHeight; }
            set { totalHeight = value; }
        }
    }

    /// <summary>
    /// Converts between WPF colors and strings; ToString emits only the opaque #RRGGBB form.
    /// </summary>
    static class ColorHelper
    {
        /// <summary>
        /// Gets a color object from a string
        /// </summary>
        public static System.Windows.Media.Color FromString(string colorString)
        {
            // A null or empty string returns default(Color) rather than throwing.
            if (colorString != null && colorString.Length > 0)
            {
                if (colorString[0] == '#')
                {
                    switch (colorString.Length)
                    {
                        // Each pair of hex digits becomes one channel with full alpha: "#FF8000"
                        // gives R 255, G 128, B 0. An invalid hex digit makes Convert.ToByte throw
                        // FormatException.
                        case 7: // #RRGGBB
                            byte[] rgb = new byte[3];
                            for (int i = 0; i < 3; i++)
                                rgb[i] = Convert.ToByte(colorString.Substring(1 + 2 * i, 2), 16);
                            
                            return System.Windows.Media.Color.FromArgb(255, rgb[0], rgb[1], rgb[2]);

                        // Short form repeats each digit: "#F80" becomes "FF", "88", "00", giving
                        // 255, 136, 0. Other lengths after '#' leave the switch and go to the
                        // TypeDescriptor converter below.
                        case 4: // #RGB
                            byte[] eachDigit = new byte[3];
                            for (int i = 0; i < 3; i++)
                            {
                                // A char plus a string concatenates, so this builds a
                                // two-character string such as "88" from a single '8'.
                                string digits = colorString[1 + i] + colorString[1 + i].ToString();
                                eachDigit[i] = Convert.ToByte(digits, 16);
                            }

                            return System.Windows.Media.Color.FromArgb(255, eachDigit[0], eachDigit[1], eachDigit[2]);
                    }
                }
                else if (string.Equals(colorString, "LightGray", StringComparison.OrdinalIgnoreCase))
                {
                    return System.Windows.Media.Colors.LightGray;
                }

                // Any other named or formatted color string is handed to the registered Color type
                // converter, and its result or exception passes straight to the caller.
                return (System.Windows.Media.Color)System.ComponentModel.TypeDescriptor.GetConverter(typeof(System.Windows.Media.Color)).ConvertFromString(colorString);
            }

            return default(System.Windows.Media.Color);
        }

        /// <summary>
        /// Gets the sting represantation of the color
        /// </summary>
        public static string ToString(System.Windows.Media.Color color)
        {
            // Alpha is dropped, so a half-transparent red (A 128) becomes "#FF0000" and reads back
            // through FromString as opaque.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
        }
    }

    /// <summary>
    /// Comparison primitives for conditional formatting: numeric comparisons with nullable bounds
    /// and culture-aware string comparisons.
    /// </summary>
    static class CFHelper
    {
        /// <summary>
        /// Compares the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="op">The op.</param>
        /// <param name="first">The first.</param>
        /// <param name="second">The second.</param>
        public static bool Compare(double value, ComparisonOperator op, double? first, double? second)
        {
            // Between is inclusive at both ends: bounds 1 and 5 with value 5 gives true. Reversed
            // bounds such as 5 and 1 never match. A missing bound makes both Between and
            // NotBetween return false, so they are not complements of each other.
            switch (op)
            {
                case ComparisonOperator.Between:
                    if (first == null || second == null)
                        return false;
                    else
                        return first.Value <= value && value <= second.Value;
                case ComparisonOperator.NotBetween:
                    if (first == null || second == null)
                        return false;
                    else
                        return first.Value > value || value > second.Value;
                // Equality uses the absolute difference against
                // Precision.DefaultRelativeTolerance, so any value within that distance of first
                // counts as equal.
                case ComparisonOperator.Equal:
                    if (first == null)
                        return false;
                    else
                        return System.Math.Abs(value - first.Value) < Precision.DefaultRelativeTolerance;
                // The only numeric case where a missing operand gives true: nothing to compare
                // against means "not equal".
                case ComparisonOperator.NotEqual:
                    if (first == null)
                        return true;
                    else
                        return System.Math.Abs(value - first.Value) >= Precision.DefaultRelativeTolerance;
                case ComparisonOperator.LessThan:
                    if (first == null)
                        return false;
                    else
                        return value < first.Value;
                case ComparisonOperator.LessThanOrEqual:
                    if (first == null)
                        return false;
                    else
                        return value <= first.Value;
                case ComparisonOperator.GreaterThan:
                    if (first == null)
                        return false;
                    else
                        return value > first.Value;
                case ComparisonOperator.GreaterThanOrEqual:
                    if (first == null)
                        return false;
                    else
                        return value >= first.Value;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Compares the specified culture.
        /// </summary>
        /// <param name="culture">The culture.</param>
        /// <param name="value">The value.</param>
        /// <param name="op">The op.</param>
        /// <param name="expected">The expected.</param>
        public static bool Compare(System.Globalization.CultureInfo culture, string value, ComparisonOperator op, string expected)
        {
            // Delegates with ignoreCase false, so this overload compares case-sensitively.
            return CFHelper.Compare(culture, value, op, expected, false);
        }

        /// <summary>
        /// Compares the specified culture.
        /// </summary>
        /// <param name="culture">The culture.</param>
        /// <param name="value">The value.</param>
        /// <param name="op">The op.</param>
        /// <param name="expected">The expected.</param>
        /// <param name="ignoreCase">if set to <c>true</c> [ignore case].</param>
        public static bool Compare(System.Globalization.CultureInfo culture, string value, ComparisonOperator op, string expected, bool ignoreCase)
        {
            // Equal and NotEqual use the culture's ordering rules rather than ordinal comparison.
            // Any operator other than the four text ones, such as LessThan, returns false for
            // strings.
            StringComparer cmp = StringComparer.Create(culture, ignoreCase);
            switch (op)
            {
                case ComparisonOperator.Equal:
                    return cmp.Compare(value, expected) == 0;
                case ComparisonOperator.NotEqual:
                    return cmp.Compare(value, expected) != 0;
                // Containment uses the culture's CompareInfo. An empty expected string is found at
                // index 0, so Contain then matches any non-null value. A null on either side gives
                // false for Contain and true for NotContain.
                case ComparisonOperator.Contain:
                    if (value == null || expected == null)
                        return false;
                    else
                        return culture.CompareInfo.IndexOf(
                            value,
                            expected,
                            ignoreCase ? System.Globalization.CompareOptions.IgnoreCase : System.Globalization.CompareOptions.None) != -1;
                case ComparisonOperator.NotContain:
                    if (value == null || expected == null)
                        return true;
                    else
                        return culture.CompareInfo.IndexOf(
                            value,
                            expected,
                            ignoreCase ? System.Globalization.CompareOptions.IgnoreCase : System.Globalization.CompareOptions.None) == -1;
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// One conditional formatting rule attached to an owning style: a type, an operator, two
    /// operand strings kept both as text and in parsed form, and the Style applied when it matches.
    /// </summary>
    class ConditionalFormat : IConditionalFormat
    {
        Worksheet owner;
        IStyle owningStyle;
        Style format;
        ConditionalFormatType type;
        ComparisonOperator op;
        string first;
        string second;
        /// <summary>
        /// After SetupFirst or SetupSecond, firstValue or secondValue is null whenever the matching
        /// formula parsed. Test therefore uses a stored constant when there is one and evaluates
        /// the formula only otherwise.
        /// </summary>
        Formula firstFormula;
        Formula secondFormula;
        IxvoTran.Spreadsheet.Wpf.Expressions.Base firstValue;
        IxvoTran.Spreadsheet.Wpf.Expressions.Base secondValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConditionalFormat"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="owningStyle">The owning style.</param>
        public ConditionalFormat(Worksheet owner, IStyle owningStyle)
        {
            this.owner = owner;
            this.owningStyle = owningStyle;
            this.format = new Style(owner);
            // Forwards every change on the rule's own style to the owning worksheet, with the
            // style object as the source; without an owner the change is not reported.
            this.format.PropertyValueChanged += (_owner, e) =>
                {
                    if (this.owner != null)
                        this.owner.OnPropertyChanged(this.format, e.PropertyName, e.OldValue, e.NewValue, true);
                };
        }

        /// <summary>
        /// Resets this style.
        /// </summary>
        public void Reset()
        {
            // Only detaches this rule from its owning style's collection; its fields are left as
            // they are.
            this.owningStyle.ConditionalFormats.Remove(this);
        }

        /// <summary>
        /// Primitive function that actually performs the test on a worksheet
        /// </summary>
        public bool Test(
            Workbook wb, 
            Cell cell,
            object value)
        {
            // never apply when a computational error has been detected
            if (value is IxvoTran.Spreadsheet.Wpf.Expressions.Error ||
                value is Emptiness ||
                value is NotAvailable ||
                value is IxvoTran.Spreadsheet.Wpf.Expressions.Blank)
                return false;

            // The workbook locale drives both number conversion and text comparison in every
            // branch below.
            System.Globalization.CultureInfo culture = wb.Locale;
            
            // The scope is pointed at the tested cell's worksheet, column and row before any
            // formula is evaluated, so both operands are evaluated in that cell's context.
            Scope scope = new Scope(wb);
            scope.SetEnv(cell.Worksheet, cell.Column, cell.Row);
        
            switch (type)
            {
                case ConditionalFormatType.CellValue:
                    // Formulas are re-evaluated on every call; only constant operands are reused
                    // as parsed.
                    IxvoTran.Spreadsheet.Wpf.Expressions.Base v1 = this.firstValue;
                    if (v1 == null && this.firstFormula != null)
                        v1 = (IxvoTran.Spreadsheet.Wpf.Expressions.Base)this.firstFormula.Evaluate(scope);
                    
                    IxvoTran.Spreadsheet.Wpf.Expressions.Base v2 = this.secondValue;
                    if (v2 == null && this.secondFormula != null)
                        v2 = (IxvoTran.Spreadsheet.Wpf.Expressions.Base)this.secondFormula.Evaluate(scope);

                    object underTest = value;

                    if (underTest is IConvertible && 
                        !(underTest is string) &&
                        !(underTest is IxvoTran.Spreadsheet.Wpf.Expressions.Text))
                    {
                        // A bound that is not Numeric, for example text, an error or null, becomes
                        // a missing bound, which CFHelper turns into false for most operators and
                        // true for NotEqual.
                        double? d1 = null;
                        if (v1 is IxvoTran.Spreadsheet.Wpf.Expressions.Numeric)
                            d1 = ((IxvoTran.Spreadsheet.Wpf.Expressions.Numeric)v1).Value;

                        double? d2 = null;
                        if (v2 is IxvoTran.Spreadsheet.Wpf.Expressions.Numeric)
                            d2 = ((IxvoTran.Spreadsheet.Wpf.Expressions.Numeric)v2).Value;

                        try
                        {
                            IConvertible convertible = (IConvertible)underTest;
                            return CFHelper.Compare(convertible.ToDouble(culture), this.op, d1, d2);
                        }
                        catch
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // Text path supports only containment and equality, compares the cell's
                        // display text rather than its raw value, and always ignores case. The
                        // second operand plays no part here.
                        if (this.op == ComparisonOperator.Contain ||
                            this.op == ComparisonOperator.NotContain ||
                            this.op == ComparisonOperator.Equal ||
                            this.op == ComparisonOperator.NotEqual)
                        {
                            string s1 = cell.GetDisplayText();
                            // v1 can be null or an error here: with no First, or with a First
                            // formula that evaluates to null or to an error, the rule matches nothing.
                            if (!(v1 is IConvertible))
                                return false;
                            string s2 = ((IConvertible)v1).ToString(culture);
                            return CFHelper.Compare(culture, s1, this.op, s2, true);
                        }
                        else
                            return false;
                    }

                case ConditionalFormatType.Expression:
                    // Expression rules use only the first formula; a First that parsed as a
                    // constant instead of a formula never matches.
                    if (firstFormula == null)
                        return false;
                    
                    IxvoTran.Spreadsheet.Wpf.Expressions.Base result = (IxvoTran.Spreadsheet.Wpf.Expressions.Base)firstFormula.Evaluate(scope);
                    // Only a Numeric result counts, converted through its IConvertible.ToBoolean
                    // with the workbook culture; errors, text and other results give false.
                    if (result is  IxvoTran.Spreadsheet.Wpf.Expressions.Numeric)
                        return ((IConvertible)result).ToBoolean(culture);
                    else
                        return false;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        public ConditionalFormatType Type
        {
            // Notification fires only on an actual change and carries the previous value boxed as
            // object.
            get { return this.type; }
            set
            {
                if (this.type != value)
                {
                    object old = this.type;
                    this.type = value;
                    if (owner != null)
                        owner.OnPropertyChanged(
                            this,
                            Properties.Type,
                            old,
                            value,
                            true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the operator.
        /// </summary>
        public ComparisonOperator Operator
        {
            get { return this.op; }
            set
            {
                if (this.op != value)
                {
                    object old = this.op;
                    this.op = value;
                    if (owner != null)
                        owner.OnPropertyChanged(
                            this, 
                            Properties.Operator, 
                            old,
                            value,
                            true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the first.
        /// </summary>
        public string First
        {
            get { return this.first; }
            set
            {
                // The string is reparsed with the owner's locale, or the invariant culture without
                // an owner, before listeners are notified, so they already see the new parsed
                // operand.
                if (this.first != value)
                {
                    object old = this.first;
                    this.first = value;
                    this.SetupFirst(this.owner != null ? this.owner.Locale : System.Globalization.CultureInfo.InvariantCulture);
                    if (owner != null)
                        owner.OnPropertyChanged(this, Properties.First, old, value, true);
                }
            }
        }

        /// <summary>
        /// The getter gives a culture-neutral form: the formula's invariant text, else the constant
        /// formatted invariantly, else the raw string. The setter parses with the invariant culture
        /// and raises no change notification, even when the value is unchanged.
        /// </summary>
        public string FirstInvariant
        {
            get
            {
                if (firstFormula != null)
                    return firstFormula.ToInvariantString();
                else if (firstValue != null)
                    return firstValue.ToString(null, System.Globalization.CultureInfo.InvariantCulture);
                else
                    return first;
            }
            set
            {
                this.first = value;
                this.SetupFirst(System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        void SetupFirst(System.Globalization.CultureInfo culture)
        {
            // Tries to read the text as a formula first; only when that returns null is it parsed
            // as a plain constant, and a parsed formula always clears any earlier constant.
            this.firstFormula = Parser.TryParseToC0(this.first, culture);
            if (this.firstFormula == null)
            {
                this.firstValue = ValueParser.Parse(this.first, culture);
            }
            else
            {
                this.firstValue = null;
            }
        }

        /// <summary>
        /// Gets or sets the second.
        /// </summary>
        public string Second
        {
            get { return this.second; }
            set
            {
                if (this.second != value)
                {
                    object old = this.second;
                    this.second = value;
                    // Same ordering as First: parse with the owner's locale, then notify.
                    this.SetupSecond(owner != null ? owner.Locale : System.Globalization.CultureInfo.InvariantCulture);
                    if (owner != null)
                        owner.OnPropertyChanged(this, Properties.Second, old, value, true);
                }
            }
        }

        public string SecondInvariant
        {
            get
            {
                if (secondFormula != null)
                    return secondFormula.ToInvariantString();
                else if (secondValue != null)
                    return secondValue.ToString(null, System.Globalization.CultureInfo.InvariantCulture);
                else
                    return second;
            }
            // Parses invariantly and, like FirstInvariant, raises no change notification.
            set
            {
                this.second = value;
                this.SetupSecond(System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        void SetupSecond(System.Globalization.CultureInfo culture)
        {
            this.secondFormula = Parser.TryParseToC0(this.second, culture);
            if (this.secondFormula == null)
            {
                this.secondValue = ValueParser.Parse(this.second, culture);
            }
            else
            {
                this.secondValue = null;
            }
        }

        /// <summary>
        /// Gets or sets the style.
        /// </summary>
        public IStyle Style
        {
            // Returns the Style created in the constructor; there is no setter, so callers change
            // the rule's formatting through this object.
            get { return this.format; }
        }
    }

    /// <summary>
    /// Ordered list of rules for one style; rules keep insertion order and nothing prevents
    /// duplicates.
    /// </summary>
    class ConditionalFormats : IConditionalFormatCollection
    {
        Worksheet owner;
        IStyle owningStyle;
        List<IConditionalFormat> formats;

        internal ConditionalFormats(Worksheet owner, IStyle s)
        {
            this.owner = owner;
            this.owningStyle = s;
            this.formats = new List<IConditionalFormat>();
        }

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        public IEnumerator<IConditionalFormat> GetEnumerator()
        {
            return this.formats.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Used internally by the growth mechanism
        /// </summary>
        internal void Add(IConditionalFormat format)
        {
            // Adds an existing rule as is, without creating one or tying it to this collection's
            // owner.
            this.formats.Add(format);
        }

        /// <summary>
        /// Adds new condition
        /// </summary>
        public IConditionalFormat Add()
        {
            // The new rule keeps the default type and operator and empty operands until the caller
            // sets them.
            ConditionalFormat cf = new ConditionalFormat(owner, owningStyle);
            formats.Add(cf);

            return cf;
        }

        /// <summary>
        /// Adds new condition and sets up its properties
        /// </summary>
        public IConditionalFormat Add(
            ConditionalFormatType type, 
            ComparisonOperator op,
            string first, 
            string second)
        {
            // The properties are set before the rule joins the list, so the change notifications
            // for each setter fire while the rule is not yet in the collection.
            ConditionalFormat cf = new ConditionalFormat(owner, owningStyle);

            cf.Type = type;
            cf.Operator = op;
            cf.First = first;
            cf.Second = second;

            this.formats.Add(cf);

            return cf;
        }

        /// <summary>
        /// Removes the specified format from the list.
        /// </summary>
        /// <param name="format"></param>
        public void Remove(IConditionalFormat format)
        {
            // Removing a rule that is not in the list is a no-op; the result of Remove is not
            // used.
            bool b = formats.Remove(format);
        }

        /// <summary>
        /// Removes all condition items
        /// </summary>
        public void Clear()
        {
            this.formats.Clear();
        }

        /// <summary>
        /// Gets whether mixed condition types are present in this instance
        /// </summary>
        public bool HasMixedConditions
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the number of styles in the collection.
        /// </summary>
        public int Count
        {
            get { return this.formats.Count; }
        }

        /// <summary>
        /// Gets a style at especified zero-based index in the styles in the collection.
        /// </summary>
        /// <param name="index"></param>
        public IConditionalFormat this[int index]
        {
            // An index outside 0..Count-1 makes the list throw ArgumentOutOfRangeException.
            get { return formats[index]; }
        }
    }

    /// <summary>
    /// Provides an empty enumerator for the <see cref="ConditionalFormats"/> class.
    /// </summary>
    sealed class EmptyEnumerator : IEnumerator<IConditionalFormat>
    {
        /// <summary>
        /// Private constructor: the only instance is the lazily created one returned by Instance.
        /// </summary>
        EmptyEnumerator()
        { }

        static EmptyEnumerator instance = null;
        public static EmptyEnumerator Instance
        {
            get
            {
                if (instance == null)
                    instance = new EmptyEnumerator();

                return instance;
            }
        }

        #region IEnumerator<IConditionalFormat> Members

        public void Dispose()
        {
        }


        /// <summary>
        /// Always reports no elements, so a foreach over it ends at once; reading Current throws
        /// InvalidOperationException, as the enumerator never moves onto an element.
        /// </summary>
        public bool MoveNext()
        {
            return false;
        }

        public void Reset()
        {
        }

        public IConditionalFormat Current
        {
            get { throw new InvalidOperationException(); }
        }

        object System.Collections.IEnumerator.Current
        {
            get { throw new InvalidOperationException(); }
        }

        #endregion
    }

    static class Constants
    {
        /// <summary>
        /// Default worksheet column count when creating a new worksheet
        /// </summary>
        public static readonly int DefaultColumnCount = 1024;
        /// <summary>
        /// Static fields initialize in textual order, so DefaultColumnCount is already set here;
        /// the name is for the last zero-based column index, 1023.
        /// </summary>
        public static readonly string DefaultColumnName = CellIndex.GetColumnLetter(DefaultColumnCount - 1);

        /// <summary>
        /// Default row count when creating a new worksheet
        /// </summary>
        public static readonly int DefaultRowCount = 1048576;

        public static readonly int DefaultBufferSize = 64;

        /// <summary>
        /// A measurement describing the default column width of a default constructed Worksheet. 
        /// </summary>
        public static readonly Measure DefaultColumnWidth = new Measure(48, MeasureUnit.Point);

        /// <summary>
        /// A measurement describing the default row height of a default constructed Worksheet. 
        /// </summary>
        public static readonly Measure DefaultRowHeight = new Measure(14.25, MeasureUnit.Point);

        public static readonly int DefaultColumnHeadingWidth = 18;
        public static readonly int DefaultRowHeadingHeight = 32;

        public static readonly int DefaultColumnHeadingMinWidth = 20;

        public static readonly int DefaultScrollSize = 20;

        public static readonly int DefaultMinVScrollThumbSize = 4;

        /// <summary>
        /// Unlike the fields above, these two are writable at run time, so any code may change them
        /// for all users.
        /// </summary>
        public static int MultipleSelectionTimerSpeed = 8;

        /// <summary>
        /// Infinite in both dimensions.
        /// </summary>
        public static System.Windows.Size mDefaultFindSize = new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity);
    }

    class DrawingTools
    {
        /// <summary>
        /// Named strings are returned only when the style is == one of the DashStyles values; any
        /// other style is written as its offset, Strings.SemiColon, and its dash list in invariant
        /// format.
        /// </summary>
        public static string Stroke(System.Windows.Media.DashStyle style)
        {
            if (style == System.Windows.Media.DashStyles.Solid)
            {
                return Strings.StrokeSolid;
            }
            if (style == System.Windows.Media.DashStyles.Dash)
            {
                return Strings.StrokeDash;
            }
            if (style == System.Windows.Media.DashStyles.Dot)
                return Strings.StrokeDot;
            if (style == System.Windows.Media.DashStyles.DashDot)
            {
                return Strings.StrokeDashDot;
            }

            if (style == System.Windows.Media.DashStyles.DashDotDot)
            {
                return Strings.StrokeDashDotDot;
            }

            double offset = style.Offset;
            return offset.ToString(System.Globalization.CultureInfo.InvariantCulture) + Strings.SemiColon +
                  new System.Windows.Media.DoubleCollectionConverter().ConvertToInvariantString(style.Dashes);
        }

        public static System.Windows.Media.DashStyle Stroke(string style)
        {
            // Names map back to the predefined DashStyles; anything else is treated as
            // "offset;dashes".
            if (style == Strings.StrokeSolid)
            {
                return System.Windows.Media.DashStyles.Solid;
            }
            if (style == Strings.StrokeDash)
            {
                return System.Windows.Media.DashStyles.Dash;
            }
            if (style == Strings.StrokeDot)
            {
                return System.Windows.Media.DashStyles.Dot;
            }
            if (style == Strings.StrokeDashDot)
            {
                return System.Windows.Media.DashStyles.DashDot;
            }
            if (style == Strings.StrokeDashDotDot)
            {
                return System.Windows.Media.DashStyles.DashDotDot;
            }

            // The part before the first ';' is the offset and the part after it is the dash list;
            // any further parts are ignored, and text without a ';' falls back to Solid.
            string[] offsetDash = style.Split(';');
            if (offsetDash.Length > 1)
            {
                return new System.Windows.Media.DashStyle((System.Windows.Media.DoubleCollection)(new System.Windows.Media.DoubleCollectionConverter().ConvertFromInvariantString(offsetDash[1])), double.Parse(offsetDash[0], System.Globalization.CultureInfo.InvariantCulture));
            }

            return System.Windows.Media.DashStyles.Solid;
        }
    }
}
