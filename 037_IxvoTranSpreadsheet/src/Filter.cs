/*
 * Decides whether a spreadsheet cell passes an autofilter, according to the filter's operator and
 * its one or two criteria. Criteria strings such as ">=10" or "=*abc*" are wrapped in Criteria
 * objects, which parse them on first use into an operator, a wildcard-stripped text and number or
 * date forms. Prepare must be called with the column's cells before Match for the average and
 * top/bottom operators, because it stores the average and the sorted numeric cells that Match
 * later reads. Match then routes each cell to one of several overloads: custom and/or criteria,
 * dynamic date or average rules, top/bottom rank, or a list of accepted display values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using IxvoTran.Spreadsheet.Expressions;

namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Defines the autofilter.
    /// </summary>
    public class Filter
    {
        /// <summary>
        /// Comparison parsed from the front of a criteria string; None is kept when the string has
        /// no recognised prefix or the value is not a string.
        /// </summary>
        internal enum CriteriaOperator
        {
            None = 0,
            Equal,
            NotEqual,
            GreaterThanOrEqual,
            GreaterThan,
            LessThanOrEqual,
            LessThan
        }

        /// <summary>
        /// Wraps one raw criteria value and turns it into operator, text, number and date forms on
        /// the first read of any derived property.
        /// </summary>
        internal class Criteria
        {
            public Criteria(object value)
            {
                this.value = value;
                initialized = false;
            }

            /// <summary>
            /// Runs only once per instance, guarded by initialized. Non-string values skip parsing,
            /// so Op stays None and any comparison against them fails. Two-character prefixes are
            /// tested before their one-character forms: "&lt;&gt;" and "&lt;=" before "&lt;", and
            /// "&gt;=" before "&gt;". For example, "&lt;&gt;*abc" gives NotEqual, a leading
            /// wildcard, and the text "abc".
            /// </summary>
            void Init()
            {
                if (initialized)
                    return;

                if (value is string)
                {
                    string text = ((string)value).Trim();
                    if (text.StartsWith("="))
                    {
                        text = text.Substring(1);
                        op = CriteriaOperator.Equal;
                    }
                    else if (text.StartsWith("<>"))
                    {
                        text = text.Substring(2);
                        op = CriteriaOperator.NotEqual;
                    }
                    else if (text.StartsWith(">="))
                    {
                        text = text.Substring(2);
                        op = CriteriaOperator.GreaterThanOrEqual;
                    }
                    else if (text.StartsWith(">"))
                    {
                        text = text.Substring(1);
                        op = CriteriaOperator.GreaterThan;
                    }
                    else if (text.StartsWith("<="))
                    {
                        text = text.Substring(2);
                        op = CriteriaOperator.LessThanOrEqual;
                    }
                    else if (text.StartsWith("<"))
                    {
                        text = text.Substring(1);
                        op = CriteriaOperator.LessThan;
                    }

                    // Trimmed again so that spaces between the operator and the value are dropped,
                    // as in ">= 10".
                    text = text.Trim();
                    // Asterisks are treated as wildcards only for equality and inequality; with
                    // other operators they remain part of the text.
                    if (op == CriteriaOperator.Equal || op == CriteriaOperator.NotEqual)
                    {
                        if (text.StartsWith("*"))
                        {
                            leadingWildcard = true;
                            text = text.Substring(1);
                        }

                        if (text.EndsWith("*"))
                        {
                            trailingWildcard = true;
                            text = text.Substring(0, text.Length - 1);
                        }
                    }

                    // 2 means text, 0 means date and 1 means number. The number parse runs last,
                    // so text that parses both ways ends up as 1. Wildcard criteria stay text and
                    // never parse.
                    valueType = 2;
                    textValue = text;
                    if (!leadingWildcard && !trailingWildcard)
                    {
                        // When parsing fails, dateValue and doubleValue hold their defaults
                        // (DateTime.MinValue and 0), and relational comparisons then compare the
                        // cell against those values.
                        if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dateValue))
                            valueType = 0;

                        if (Double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out doubleValue))
                            valueType = 1;
                    }
                }

                initialized = true;
            }

            /// <summary>
            /// Returns the raw value without triggering parsing; Criteria1 and Criteria2 expose it
            /// unchanged.
            /// </summary>
            public object Value
            {
                get { return value; }
            }

            public double DoubleValue
            {
                get { Init(); return doubleValue; }
            }

            public DateTime DateValue
            {
                get { Init(); return dateValue; }
            }

            public string TextValue
            {
                get { Init(); return textValue; }
            }

            public CriteriaOperator Op
            {
                get { Init(); return op; }
            }

            public bool LeadingWildcard
            {
                get { Init(); return leadingWildcard; }
            }

            public bool TrailingWildcard
            {
                get { Init(); return trailingWildcard; }
            }

            public int ValueType
            {
                get { Init(); return valueType; }
            }

            object value;
            bool initialized;
            double doubleValue;
            DateTime dateValue;
            string textValue;
            CriteriaOperator op;
            bool leadingWildcard, trailingWildcard;
            int valueType;
        }

        /// <summary>
        /// The dropdown button is shown by default.
        /// </summary>
        internal Filter()
        {
            ShowButton = true;
        }

        /// <summary>
        /// Caches per-column data that Match needs: the numeric average for the average filters,
        /// and the ascending list of numeric cells for the top/bottom operators. The cache is
        /// rebuilt on every call, so it must be called again when the cells change.
        /// </summary>
        internal void Prepare(IEnumerable<CellStorage> cells)
        {
            averageValue = 0;

            // Calculate average value
            if (Operator == AutoFilterOperator.FilterDynamic)
            {
                // For dynamic filters, Criteria1 holds the enum value itself rather than a text
                // criterion.
                DynamicFilterType type = (DynamicFilterType)Criteria1;
                if (type == DynamicFilterType.AboveAverage ||
                    type == DynamicFilterType.BelowAverage)
                {
                    int count = 0;
                    // Only cells whose stored value is Numeric are counted. With no such cells
                    // this computes 0/0, which gives NaN, and every comparison against NaN in
                    // Match is false.
                    foreach (CellStorage cell in cells)
                    {
                        object val = cell.Value;
                        if (val is Numeric)
                        {
                            averageValue += ((Numeric)val).Value;
                            count++;
                        }
                    }

                    averageValue /= count;
                }
            }

            // Sort values in ascending order
            topWssitems = null;
            // Non-numeric cells are excluded from the list, so they can never match a top/bottom
            // filter.
            if (Operator == AutoFilterOperator.Bottom10Items ||
                Operator == AutoFilterOperator.Bottom10Percent ||
                Operator == AutoFilterOperator.Top10Items ||
                Operator == AutoFilterOperator.Top10Percent)
            {
                cells = cells.Where((cell) => { return cell.Value is Numeric; }).OrderBy((cell) => { return ((Numeric)cell.Value).Value; });
                topWssitems = new List<CellStorage>(cells);
            }
        }

        /// <summary>
        /// Routes the cell to the overload for the current operator. Any operator not handled here
        /// matches nothing.
        /// </summary>
        internal bool Match(Cell cell)
        {
            // With And or Or but no second criterion, only the first criterion decides the result.
            if (Operator == AutoFilterOperator.And)
            {
                if (Criteria2 != null)
                    return Match(Criteria1Obj, cell) && Match(Criteria2Obj, cell);
                else
                    return Match(Criteria1Obj, cell);
            }
            else if (Operator == AutoFilterOperator.Or)
            {
                if (Criteria2 != null)
                    return Match(Criteria1Obj, cell) || Match(Criteria2Obj, cell);
                else
                    return Match(Criteria1Obj, cell);
            }
            else if (Operator == AutoFilterOperator.FilterDynamic)
            {
                DynamicFilterType type = (DynamicFilterType)Criteria1;
                return Match(type, averageValue, cell);
            }
            else if (Operator == AutoFilterOperator.Bottom10Items ||
              Operator == AutoFilterOperator.Bottom10Percent ||
              Operator == AutoFilterOperator.Top10Items ||
              Operator == AutoFilterOperator.Top10Percent)
            {
                // The first criterion's parsed number is the item count or the percentage.
                // Truncation to int turns "10.9" into 10.
                return Match(Operator, (int)Criteria1Obj.DoubleValue, topWssitems, cell);
            }
            else if (Operator == AutoFilterOperator.FilterValues)
            {
                // Criteria1 must be an Array of AutoFilterValue for this operator.
                return Match((Array)Criteria1, cell);
            }
            return false;
        }

        /// <summary>
        /// Equality tests compare the cell's display text, while relational tests compare its typed
        /// value. A null cell has empty display text and a null value, so it counts as empty, not
        /// as text.
        /// </summary>
        bool Match(Criteria criteria, Cell cell)
        {
            string displayValue = cell != null ? cell.GetDisplayValue() : "";
            object value = cell != null ? cell.Value : null;

            bool dateValue = value is DateTime;
            // These are the types GetDoubleValue can convert. Any non-null value that is not a
            // DateTime or one of these is treated as text.
            bool doubleValue = (value is double) || (value is bool) || (value is TimeSpan);
            bool emptyValue = value == null;
            bool textValue = !dateValue && !doubleValue && !emptyValue;

            // Wildcard matching applies only to text values. For a number or a date, "=*5" fails
            // even when the display text ends in 5. Comparisons are case-sensitive.
            if (criteria.Op == CriteriaOperator.Equal)
            {
                if (criteria.LeadingWildcard)
                {
                    if (!textValue)
                        return false;

                    if (criteria.TrailingWildcard)
                        return displayValue.IndexOf(criteria.TextValue) != -1;
                    else
                        return displayValue.EndsWith(criteria.TextValue);
                }
                else if (criteria.TrailingWildcard)
                {
                    if (!textValue)
                        return false;

                    return displayValue.StartsWith(criteria.TextValue);
                }

                // Without wildcards every kind of value, empty included, is compared by its full
                // display text, for example "=" against "".
                return displayValue.Equals(criteria.TextValue);
            }
            else if (criteria.Op == CriteriaOperator.NotEqual)
            {
                // A non-text cell fails a wildcard inequality as well, so "<>*x" excludes numbers
                // as well as text containing x.
                if (criteria.LeadingWildcard)
                {
                    if (!textValue)
                        return false;

                    if (criteria.TrailingWildcard)
                        return displayValue.IndexOf(criteria.TextValue) == -1;
                    else
                        return !displayValue.EndsWith(criteria.TextValue);
                }
                else if (criteria.TrailingWildcard)
                {
                    if (!textValue)
                        return false;

                    return !displayValue.StartsWith(criteria.TextValue);
                }

                return !displayValue.Equals(criteria.TextValue);
            }
            else if (criteria.Op == CriteriaOperator.GreaterThanOrEqual ||
                     criteria.Op == CriteriaOperator.GreaterThan ||
                     criteria.Op == CriteriaOperator.LessThanOrEqual ||
                     criteria.Op == CriteriaOperator.LessThan)
            {
                // Text and empty cells never satisfy relational operators.
                if (!doubleValue && !dateValue)
                    return false;

                if (doubleValue)
                {
                    // For example, a cell holding 5 against ">=3" compares 5 >= 3 and matches. A
                    // TRUE cell counts as 1.
                    double doubleVal = GetDoubleValue(value);
                    if (criteria.Op == CriteriaOperator.GreaterThanOrEqual)
                        return doubleVal >= criteria.DoubleValue;
                    else if (criteria.Op == CriteriaOperator.GreaterThan)
                        return doubleVal > criteria.DoubleValue;
                    else if (criteria.Op == CriteriaOperator.LessThanOrEqual)
                        return doubleVal <= criteria.DoubleValue;
                    else if (criteria.Op == CriteriaOperator.LessThan)
                        return doubleVal < criteria.DoubleValue;
                }
                else if (dateValue)
                {
                    DateTime dateVal = (DateTime)value;
                    if (criteria.Op == CriteriaOperator.GreaterThanOrEqual)
                        return dateVal >= criteria.DateValue;
                    else if (criteria.Op == CriteriaOperator.GreaterThan)
                        return dateVal > criteria.DateValue;
                    else if (criteria.Op == CriteriaOperator.LessThanOrEqual)
                        return dateVal <= criteria.DateValue;
                    else if (criteria.Op == CriteriaOperator.LessThan)
                        return dateVal < criteria.DateValue;
                }
            }

            return false;
        }

        /// <summary>
        /// The average rules use only numeric values; every other dynamic type works on the
        /// calendar date, with the time of day stripped. Ranges are half-open [start, end) and are
        /// measured from DateTime.Today.
        /// </summary>
        bool Match(DynamicFilterType type, double averageValue, Cell cell)
        {
            object value = cell != null ? cell.Value : null;

            bool doubleValue = (value is double) || (value is bool) || (value is TimeSpan);
            if (type == DynamicFilterType.AboveAverage)
                return doubleValue && GetDoubleValue(value) > averageValue;
            else if (type == DynamicFilterType.BelowAverage)
                return doubleValue && GetDoubleValue(value) < averageValue;

            bool dateTimeValue = (value is DateTime);
            if (!dateTimeValue)
                return false;

            DateTime date = ((DateTime)value).Date;
            DateTime now = DateTime.Today;

            // Relies on M1 through M12 being consecutive enum members: M3 gives 3 - 1 + 1 = 3,
            // which means March of any year.
            if (type >= DynamicFilterType.M1 && type <= DynamicFilterType.M12)
                return date.Month == (int)type - (int)DynamicFilterType.M1 + 1;

            switch (type)
            {
                case DynamicFilterType.DatesInQuarter1:
                    return date.Month >= 1 && date.Month <= 3;
                case DynamicFilterType.DatesInQuarter2:
                    return date.Month >= 4 && date.Month <= 6;
                case DynamicFilterType.DatesInQuarter3:
                    return date.Month >= 7 && date.Month <= 9;
                case DynamicFilterType.DatesInQuarter4:
                    return date.Month >= 10 && date.Month <= 12;
                case DynamicFilterType.Yesterday:
                    return date.AddDays(1) == now;
                case DynamicFilterType.LastWeek:
                    // Weeks start on Sunday. DayOfWeek counts from Sunday = 0, so on a Wednesday
                    // (3) the code steps back 3 days to Sunday, and last week covers the 7 days
                    // before that Sunday.
                    DateTime firstDayOfWeek = now;
                    if (firstDayOfWeek.DayOfWeek != DayOfWeek.Sunday)
                        firstDayOfWeek = firstDayOfWeek.AddDays(-(int)firstDayOfWeek.DayOfWeek);

                    return firstDayOfWeek.AddDays(-7) <= date && date < firstDayOfWeek;
                case DynamicFilterType.LastMonth:
                    DateTime firstDayOfMonth = new DateTime(now.Year, now.Month, 1);
                    // AddMonths(-1) handles the change of year. In January, last month runs from
                    // December 1 of the previous year up to January 1.
                    return firstDayOfMonth.AddMonths(-1) <= date && date < firstDayOfMonth;
                case DynamicFilterType.LastQuarter:
                    // The quarter start month is ((m - 1) / 3) * 3 + 1 with integer division, so
                    // August (8) gives 7 / 3 = 2, then 2 * 3 + 1 = 7, which is July. The previous
                    // quarter then runs from April 1 up to July 1.
                    int lastQuarterStartMonth = ((now.Month - 1) / 3) * 3 + 1;
                    int lastQuarterStartYear = now.Year;
                    DateTime firstDayOfQuarter = new DateTime(lastQuarterStartYear, lastQuarterStartMonth, 1);
                    return firstDayOfQuarter.AddMonths(-3) <= date && date < firstDayOfQuarter;
                case DynamicFilterType.LastYear:
                    DateTime firstDayOfYear = new DateTime(now.Year, 1, 1);
                    return firstDayOfYear.AddYears(-1) <= date && date < firstDayOfYear;
                case DynamicFilterType.Today:
                    return date == now;
                case DynamicFilterType.ThisWeek:
                    DateTime firstDayOfWeek2 = now;
                    if (firstDayOfWeek2.DayOfWeek != DayOfWeek.Sunday)
                        firstDayOfWeek2 = firstDayOfWeek2.AddDays(-(int)firstDayOfWeek2.DayOfWeek);

                    // The range covers the 7 days from Sunday to the next Sunday, exclusive.
                    DateTime firstDayOfNextWeek = firstDayOfWeek2.AddDays(7);
                    return firstDayOfWeek2 <= date && date < firstDayOfNextWeek;
                case DynamicFilterType.ThisMonth:
                    DateTime firstDayOfMonth2 = new DateTime(now.Year, now.Month, 1);
                    DateTime firstDayOfNextMonth = firstDayOfMonth2.AddMonths(1);
                    return firstDayOfMonth2 <= date && date < firstDayOfNextMonth;
                case DynamicFilterType.ThisQuarter:
                    int thisQuarterStartMonth = ((now.Month - 1) / 3) * 3 + 1;
                    int thisQuarterStartYear = now.Year;
                    DateTime firstDayOfQuarter2 = new DateTime(thisQuarterStartYear, thisQuarterStartMonth, 1);
                    DateTime firstDayOfNextQuarter = firstDayOfQuarter2.AddMonths(3);
                    return firstDayOfQuarter2 <= date && date < firstDayOfNextQuarter;
                case DynamicFilterType.ThisYear:
                    DateTime firstDayOfYear2 = new DateTime(now.Year, 1, 1);
                    DateTime firstDayOfNextYear = firstDayOfYear2.AddYears(1);
                    return firstDayOfYear2 <= date && date < firstDayOfNextYear;
                case DynamicFilterType.Tomorrow:
                    // The cell date minus one day must equal today, so only exactly tomorrow
                    // matches.
                    return date.AddDays(-1) == now;
                case DynamicFilterType.NextWeek:
                    DateTime firstDayOfWeek3 = now;
                    if (firstDayOfWeek3.DayOfWeek != DayOfWeek.Sunday)
                        firstDayOfWeek3 = firstDayOfWeek3.AddDays(-(int)firstDayOfWeek3.DayOfWeek);

                    firstDayOfWeek3 = firstDayOfWeek3.AddDays(7);

                    DateTime firstDayOfTheWeekAfterNext = firstDayOfWeek3.AddDays(7);
                    return firstDayOfWeek3 <= date && date < firstDayOfTheWeekAfterNext;
                case DynamicFilterType.NextMonth:
                    DateTime firstDayOfMonth3 = new DateTime(now.Year, now.Month, 1);
                    firstDayOfMonth3 = firstDayOfMonth3.AddMonths(1);

                    DateTime firstDayOfMonthAfterNext = firstDayOfMonth3.AddMonths(1);
                    return firstDayOfMonth3 <= date && date < firstDayOfMonthAfterNext;
                case DynamicFilterType.NextQuarter:
                    // The current quarter's start month, moved forward three months, gives the
                    // next quarter. From Q4 this rolls into January of the following year.
                    int nextQuarterStartMonth = ((now.Month - 1) / 3) * 3 + 1;
                    int nextQuarterStartYear = now.Year;
                    DateTime firstDayOfQuarter3 = new DateTime(nextQuarterStartYear, nextQuarterStartMonth, 1);
                    firstDayOfQuarter3 = firstDayOfQuarter3.AddMonths(3);

                    DateTime firstDayOfQuarterAfterNext = firstDayOfQuarter3.AddMonths(3);
                    return firstDayOfQuarter3 <= date && date < firstDayOfQuarterAfterNext;
                case DynamicFilterType.NextYear:
                    DateTime firstDayOfYear3 = new DateTime(now.Year, 1, 1);
                    firstDayOfYear3 = firstDayOfYear3.AddYears(1);

                    DateTime firstDayOfYearAfterNext = firstDayOfYear3.AddYears(1);
                    return firstDayOfYear3 <= date && date < firstDayOfYearAfterNext;
                case DynamicFilterType.YearToDate:
                    DateTime firstDayOfYear4 = new DateTime(now.Year, 1, 1);
                    // Today plus one day gives an exclusive bound, so today itself is included.
                    DateTime firstDayOfTomorrow = now.AddDays(1);
                    return firstDayOfYear4 <= date && date < firstDayOfTomorrow;
            }

            return false;
        }

        /// <summary>
        /// The cell must be one of the prepared numeric cells, looked up by its storage. The
        /// threshold is then read from the ascending list, and ties with the threshold also match.
        /// An N larger than the list is clamped to its length, so every item matches, while an N of
        /// 0 or below matches nothing.
        /// </summary>
        bool Match(AutoFilterOperator op, int value, List<CellStorage> topItems, Cell cell)
        {
            if (cell == null)
                return false;

            if (topItems.IndexOf(cell.CellStorage) == -1)
                return false;

            // Unboxes the cell's value as a double; membership in topItems has already confirmed
            // the value is numeric.
            double cellValue = (double)cell.Value;

            if (op == AutoFilterOperator.Bottom10Items)
            {
                // Converts the 1-based count to an index. For example, with items [1,2,3,4,5] and
                // bottom 2, index 1 holds 2, so cells <= 2 match.
                value = value - 1;
                if (value < 0)
                    return false;

                if (value >= topItems.Count)
                    value = topItems.Count - 1;

                double lastValue = ((Numeric)topItems[value].Value).Value;
                return cellValue <= lastValue;
            }
            else if (op == AutoFilterOperator.Bottom10Percent)
            {
                // Integer arithmetic truncates. With 5 items, 50% gives 250 / 100 = 2, so index 1.
                // 10% gives 50 / 100 = 0, so index -1, and nothing matches.
                value = topItems.Count * value / 100 - 1;
                if (value < 0)
                    return false;

                if (value >= topItems.Count)
                    value = topItems.Count - 1;

                double lastValue = ((Numeric)topItems[value].Value).Value;
                return cellValue <= lastValue;
            }
            else if (op == AutoFilterOperator.Top10Items)
            {
                value = value - 1;
                if (value < 0)
                    return false;

                if (value >= topItems.Count)
                    value = topItems.Count - 1;

                // The index counts from the end of the ascending list. Top 2 of [1,2,3,4,5] gives
                // value 1 and index 5 - 1 - 1 = 3, which holds 4, so cells >= 4 match.
                double lastValue = ((Numeric)topItems[topItems.Count - value - 1].Value).Value;
                return cellValue >= lastValue;
            }
            else if (op == AutoFilterOperator.Top10Percent)
            {
                value = topItems.Count * value / 100 - 1;
                if (value < 0)
                    return false;

                if (value >= topItems.Count)
                    value = topItems.Count - 1;

                double lastValue = ((Numeric)topItems[topItems.Count - value - 1].Value).Value;
                return cellValue >= lastValue;
            }
            return false;
        }

        /// <summary>
        /// Matches when the cell's display text equals any listed DisplayValue exactly. A null cell
        /// compares as "", and an empty array matches nothing.
        /// </summary>
        bool Match(Array values, Cell cell)
        {
            string displayText = cell != null ? cell.GetDisplayValue() : "";
            foreach (var val in values)
            {
                if (((AutoFilterValue)val).DisplayValue == displayText)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Converts a value to a number for comparison: a bool becomes 1 or 0, and a TimeSpan
        /// becomes its tick count (one second is 10,000,000 ticks). Any other value that is not a
        /// double gives 0.
        /// </summary>
        double GetDoubleValue(object value)
        {
            if (value is double)
                return (double)value;

            if (value is bool)
                return ((bool)value) ? 1 : 0;

            if (value is TimeSpan)
                return ((TimeSpan)value).Ticks;

            return 0;
        }

        /// <summary>
        /// Both fields are filled by Prepare and read by Match. The list stays null unless the
        /// operator is a top/bottom one.
        /// </summary>
        double averageValue;
        List<CellStorage> topWssitems;

        /// <summary>
        /// Gets whether the filter is on.
        /// </summary>
        public bool On
        {
            get { return _on; }
            internal set { _on = value; }
        }

        internal bool ShowButton
        {
            get { return _showButton; }
            set { _showButton = value; }
        }

        /// <summary>
        /// Gets the filter operator.
        /// </summary>
        public AutoFilterOperator Operator
        {
            get { return _operator; }
            internal set { _operator = value; }
        }

        /// <summary>
        /// Gets the first criteria filter.
        /// </summary>
        public object Criteria1
        {
            // Returns the raw value passed to the setter, not the parsed form.
            get { return _criteria1 == null ? null : _criteria1.Value; }
            internal set
            {
                // A new Criteria is created on each set, which discards any earlier parse. Setting
                // null removes the criterion.
                _criteria1 = value != null ? new Criteria(value) : null;
            }
        }

        /// <summary>
        /// Gets the second criteria filter.
        /// </summary>
        public object Criteria2
        {
            get { return _criteria2 == null ? null : _criteria2.Value; }
            internal set { _criteria2 = value != null ? new Criteria(value) : null; }
        }

        /// <summary>
        /// Internal access to the parsed form, used for the And/Or checks and for the top/bottom
        /// count.
        /// </summary>
        internal Criteria Criteria1Obj
        {
            get { return _criteria1; }
        }

        internal Criteria Criteria2Obj
        {
            get { return _criteria2; }
        }

        bool _on;
        bool _showButton;
        AutoFilterOperator _operator;
        Criteria _criteria1;
        Criteria _criteria2;
    }
}
