/*
 * Resolves and coerces the arguments that spreadsheet functions receive, and filters a table by
 * its header row. Each function is described by a JDK held in the static KE table, with one ADK
 * per parameter. QE reads the ADK for an argument position and turns the raw argument into a
 * reference, a cell array, a converted value or an error value. JE drives the table path: it wraps
 * the first argument in a QDK, turns the field argument into a 1-based column with ZE, and reads
 * the criteria block with AE, after which QDK.V lazily yields the field cell of each matching row.
 * EIK flattens a run of arguments into one sequence of Base items and caches its counts, while BK
 * orders two values and OK computes week numbers.
 */
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace A
{
    internal sealed partial class VIK : IExpressionEvaluator
    {
        /// <summary>
        /// Function descriptors keyed by name. Every lookup here upper-cases the name before
        /// searching, so an entry stored under a key that holds lower-case letters can never be
        /// found.
        /// </summary>
        private static Dictionary<string, JDK> KE;
        private static Dictionary<char, int> PE;
        private static int[] BE;
        private static string[] OE;

        /// <summary>
        /// Reads args[0], args[1] and args[2], so the caller must pass at least three arguments.
        /// Returns the first Error it meets, checking the field first and then the criteria.
        /// Otherwise it returns the lazy sequence from QDK.V, and no row is matched until a caller
        /// enumerates that sequence.
        /// </summary>
        private object JE(WDK evaluator, List<object> args, string name)
        {
            // The QDK reads the header row at once, so ZE can resolve a text field name against it
            // in the next step.
            var database = new QDK(args[0], evaluator);
            // ZE yields either an Error or a boxed int, which is why the (int) cast below holds
            // once the Error check has passed.
            object field = ZE(evaluator, args[1], database, name);
            if (field is Error)
                return field;
            object criteria = AE(evaluator, args[2], name);
            if (criteria is Error)
                return criteria;
            // A field of 0, as from an unknown header name, gives an empty sequence rather than an
            // error.
            return database.V((int)field, (object[,])criteria, evaluator);
        }

        /// <summary>
        /// Copies the criteria into an array indexed [column, row], where row 0 holds the header
        /// names and each later row holds one set of conditions. A reference or array narrower than
        /// one column or shorter than two rows gives an error naming the function, and so does any
        /// other kind of value.
        /// </summary>
        private object AE(WDK evaluator, object value, string name)
        {
            if (value is Reference)
            {
                var range = ((Reference)value).Value;
                // Two rows are the minimum, enough for a header row plus one condition row.
                if (range.Width < 1 || range.Height < 2)
                    return Error.XE.WP(PTK.P(45939), name);
                // The indices are relative to the range's top-left corner, so a range starting at
                // column 3, row 5 stores that cell at [0, 0].
                var cells = new object[range.Width, range.Height];
                for (int column = range.Left; column <= range.Right; ++column)
                    for (int row = range.Top; row <= range.Bottom; ++row)
                        cells[column - range.Left, row - range.Top] = evaluator.VE(range.SheetRef, column, row);
                return cells;
            }
            else if (value is RFK)
            {
                // An array argument is returned as it is, not copied, once it passes the same size
                // check.
                var array = ((RFK)value).Value;
                int columns = array.GetLength(0), rows = array.GetLength(1);
                if (columns < 1 || rows < 2)
                    return Error.XE.WP(PTK.P(45939), name);
                return array;
            }
            return Error.XE.WP(PTK.P(45939), name);
        }

        /// <summary>
        /// A number is truncated toward zero, so 2.9 gives field 2 and -1.5 gives -1. Text is
        /// looked up among the headers and gives 0 when no header matches, and any other value
        /// gives an error.
        /// </summary>
        private object ZE(WDK evaluator, object value, QDK database, string name)
        {
            if (!(value is Text || value is Numeric))
                return Error.XE.WP(PTK.P(45939), name);
            if (value is Numeric)
                return PK((Numeric)value);
            return database.O(((Text)value).Value, evaluator);
        }

        /// <summary>
        /// Coerces the argument at index according to the function's parameter descriptor. A
        /// position beyond Params, or a null descriptor, falls back to no type, scalar evaluation
        /// and no null allowance. Four AFK fields compared with type each select their own branch,
        /// and any other type, or none, goes through the general path at the end.
        /// </summary>
        private object QE(
            WDK evaluator,
            JDK function,
            IList args,
            int index)
        {
            string name = function.Name;
            object arg = args[index];
            ADK param = null;
            Type type = null;
            Type elementType = null;
            object defaultValue = null;
            object missingValue = null;
            bool isScalar = true;
            bool allowNull = false;
            if (index < function.Params.Count)
            {
                param = function.Params[index];
                if (param != null)
                {
                    type = param.Type;
                    elementType = param.ElementType;
                    defaultValue = param.DefaultValue;
                    missingValue = param.MissingValue;
                    isScalar = param.IsScalar;
                    allowNull = param.AllowNullValue;
                }
            }
            // The argument is wrapped in an EIK over just this one position and given elementType,
            // so items that fail conversion to it are dropped.
            if (type == AFK.OE)
                return new WFK(new EIK(args, evaluator, index, index + 1, elementType));
            if (type == AFK.BE)
            {
                // A reference is expanded into a Base[,] of its cells, indexed [column, row] from
                // the range's top-left corner. The first cell that is an Error stops the copy, and
                // that Error is returned.
                object value = evaluator.LE(arg);
                if (value is Reference)
                {
                    CellRef range = ((Reference)value).Value;
                    // An invalid range gives its own error, which unlike the errors below does not
                    // name the function.
                    if (!range.IsValid)
                        return Error.BE.WP(PTK.P(45610));
                    Base[,] cells = new Base[range.Width, range.Height];
                    for (int column = range.Left; column <= range.Right; ++column)
                        for (int row = range.Top; row <= range.Bottom; ++row)
                        {
                            object cell = evaluator.VE(range.SheetRef, column, row);
                            if (cell is Error) return cell;
                            // A non-Error cell value that is not a Base throws
                            // InvalidCastException at this cast.
                            cells[column - range.Left, row - range.Top] = (Base)cell;
                        }
                    return new RFK(cells);
                }
                else if (value == null)
                {
                    // A null value is passed on only when the descriptor allows nulls.
                    if (!allowNull)
                        return Error.XE.WP(PTK.P(49163), name);
                }
                else if (!(type.IsAssignableFrom(value.GetType()) || ZFK.O(value, type, evaluator, out value)))
                    return Error.XE.WP(PTK.P(45939), name);
                // When the type check alone failed, this is the value ZFK.O assigned through its
                // out argument, not the one evaluated.
                return value;
            }
            else if (type == AFK.PE)
            {
                // Scalar parameters are evaluated with HE and others with LE. Either way the
                // result must be a Reference.
                object value = null;
                if (isScalar) value = evaluator.HE(arg);
                else value = evaluator.LE(arg);
                // With PropagatesErrors off, an Error is not a Reference, so it is replaced by the
                // generic error below.
                if (function.PropagatesErrors && value is Error)
                    return value;
                else if (!(value is Reference))
                    return Error.XE.WP(PTK.P(50099));
                return value;
            }
            else if (type == AFK.XE)
                return evaluator.RE(arg);
            object result = null;
            if (isScalar) result = evaluator.SE(arg);
            else result = evaluator.LE(arg);
            // A null result takes MissingValue first and only then DefaultValue, so when both are
            // set, DefaultValue is never used here.
            if (result == null) result = missingValue ?? defaultValue;
            if (result == null)
            {
                // With no declared type, a null result is accepted even if AllowNullValue is
                // false.
                if (type != null && !allowNull)
                    return Error.XE.WP(PTK.P(49163), name);
                return null;
            }
            // Errors are checked before the type test, so a propagating function returns the
            // original Error rather than a conversion error.
            if (function.PropagatesErrors && result is Error)
                return result;
            // The type test and the ZFK.O conversion are skipped entirely when the parameter has
            // no type.
            if (type != null)
                if (!type.IsAssignableFrom(result.GetType()))
                    if (!ZFK.O(result, type, evaluator, out result))
                        return Error.XE.WP(PTK.P(45939), name);
            return result;
        }

        /// <summary>
        /// A name not found in KE gives false, as it also does in NK and EK. An unknown function
        /// therefore counts as neither invariant, volatile nor dynamic.
        /// </summary>
        public static bool YE(string name)
        {
            JDK function;
            if (!KE.TryGetValue(name.ToUpper(), out function))
                return false;
            return function.IsInvariant;
        }

        public static bool NK(string name)
        {
            JDK function;
            if (!KE.TryGetValue(name.ToUpper(), out function))
                return false;
            return function.IsVolatile;
        }

        public static bool EK(string name)
        {
            JDK function;
            if (!KE.TryGetValue(name.ToUpper(), out function))
                return false;
            return function.IsDynamic;
        }

        /// <summary>
        /// This lookup upper-cases the name first, like the other lookups.
        /// </summary>
        public static bool KK(string name) => !KE.ContainsKey(name.ToUpper());

        private static int PK(object value) => PK((Numeric)(Number)value);

        /// <summary>
        /// Truncates toward zero before the cast, so 3.7 gives 3 and -3.7 gives -3.
        /// </summary>
        private static int PK(Numeric value) => (int)Math.Truncate(value.Value);

        /// <summary>
        /// Values of the same type use their own CompareTo, and Text is compared on invariant
        /// lower-cased copies, so "ABC" and "abc" compare equal. Values of different types are
        /// ordered by AFK.BaseTypesPriority alone and never compare equal. The left value is
        /// greater when its priority is higher, and equal priorities return -1. A type missing from
        /// that table throws ArgumentException.
        /// </summary>
        private static int BK(Base left, Base right)
        {
            Type leftType = left.GetType();
            Type rightType = right.GetType();
            if (leftType == rightType)
            {
                if (leftType == typeof(Text))
                {
                    var leftText = new Text(left.ToString().ToLowerInvariant());
                    Base rightText = new Text(right.ToString().ToLowerInvariant());
                    return leftText.CompareTo(rightText);
                }
                return left.CompareTo(right);
            }
            if (!(AFK.BaseTypesPriority.ContainsKey(leftType) &&
                AFK.BaseTypesPriority.ContainsKey(rightType)))
                throw new ArgumentException();
            if (AFK.BaseTypesPriority[leftType] > AFK.BaseTypesPriority[rightType])
                return 1;
            return -1;
        }

        /// <summary>
        /// Monday to Wednesday are moved three days forward before GetWeekOfYear is called, so a
        /// Tuesday is numbered as the Friday after it, while Thursday to Sunday are used as they
        /// are. With Monday as firstDayOfWeek the moved day stays in the same week. A
        /// Monday-to-Wednesday late in a year whose week mostly lies in the next year then gets
        /// week 1, not the last week number of the old year.
        /// </summary>
        private static int OK(DateTime date, DayOfWeek firstDayOfWeek, Calendar calendar)
        {
            DayOfWeek day = calendar.GetDayOfWeek(date);
            if (day >= DayOfWeek.Monday && day <= DayOfWeek.Wednesday)
                date = date.AddDays(3);
            return calendar.GetWeekOfYear(date,
                CalendarWeekRule.FirstFourDayWeek, firstDayOfWeek);
        }

        /// <summary>
        /// Holds one function's name, argument count limits, per-parameter ADK list and evaluation
        /// flags. Name and the count limits can only be set through a constructor, while Params and
        /// the flags can be changed afterwards.
        /// </summary>
        private class JDK
        {
            /// <summary>
            /// Every public constructor chains here, so each descriptor starts with an empty Params
            /// list and with EvaluateParams, PropagatesErrors and StrictAggregate on. IsInvariant,
            /// IsVolatile, IsDynamic and IsAggregate start off, and AggregateParamType starts null.
            /// </summary>
            private JDK()
            {
                Params = new List<ADK>();
                EvaluateParams = true;
                PropagatesErrors = true;
                StrictAggregate = true;
            }

            /// <summary>
            /// Without counts, a function takes from zero up to VKK.V arguments. The form that
            /// takes only minParams keeps the same upper limit.
            /// </summary>
            public JDK(string name) : this()
            {
                Name = name;
                MinParams = 0;
                MaxParams = VKK.V;
            }
            public JDK(string name, int minParams) : this()
            {
                Name = name;
                MinParams = minParams;
                MaxParams = VKK.V;
            }
            public JDK(string name, int minParams, int maxParams) : this()
            {
                Name = name;
                MinParams = minParams;
                MaxParams = maxParams;
            }

            private string name;
            public string Name
            {
                get { return name; }
                private set { name = value; }
            }

            private int minParams;
            public int MinParams
            {
                get { return minParams; }
                private set { minParams = value; }
            }

            private int maxParams;
            public int MaxParams
            {
                get { return maxParams; }
                private set { maxParams = value; }
            }

            private List<ADK> parameters;
            public List<ADK> Params
            {
                get { return parameters; }
                set { parameters = value; }
            }

            private bool isInvariant;
            public bool IsInvariant
            {
                get { return isInvariant; }
                set { isInvariant = value; }
            }

            private bool isVolatile;
            public bool IsVolatile
            {
                get { return isVolatile; }
                set { isVolatile = value; }
            }

            private bool isDynamic;
            public bool IsDynamic
            {
                get { return isDynamic; }
                set { isDynamic = value; }
            }

            private bool propagatesErrors;
            public bool PropagatesErrors
            {
                get { return propagatesErrors; }
                set { propagatesErrors = value; }
            }

            private bool evaluateParams;
            public bool EvaluateParams
            {
                get { return evaluateParams; }
                set { evaluateParams = value; }
            }

            private bool isAggregate;
            public bool IsAggregate
            {
                get { return isAggregate; }
                set { isAggregate = value; }
            }

            private Type aggregateParamType;
            public Type AggregateParamType
            {
                get { return aggregateParamType; }
                set { aggregateParamType = value; }
            }

            private bool strictAggregate;
            public bool StrictAggregate
            {
                get { return strictAggregate; }
                set { strictAggregate = value; }
            }
        }

        /// <summary>
        /// Describes one parameter for QE. A new instance is scalar, with no type, element type,
        /// default or missing value, and it does not allow nulls.
        /// </summary>
        private class ADK
        {
            public ADK() => IsScalar = true;

            private Type type;
            public Type Type
            {
                get { return type; }
                set { type = value; }
            }

            private Type elementType;
            public Type ElementType
            {
                get { return elementType; }
                set { elementType = value; }
            }

            private object defaultValue;
            public object DefaultValue
            {
                get { return defaultValue; }
                set { defaultValue = value; }
            }

            private object missingValue;
            public object MissingValue
            {
                get { return missingValue; }
                set { missingValue = value; }
            }

            private bool allowNullValue;
            public bool AllowNullValue
            {
                get { return allowNullValue; }
                set { allowNullValue = value; }
            }

            private bool isScalar;
            public bool IsScalar
            {
                get { return isScalar; }
                set { isScalar = value; }
            }
        }

        /// <summary>
        /// Treats a Reference as a table whose top row holds column names. Any other value gets no
        /// names, so every name lookup on it returns 0 and V yields nothing.
        /// </summary>
        private class QDK
        {
            private object database;
            private string[] columnNames;

            public QDK(object database, WDK evaluator)
            {
                this.database = database;
                if (database is Reference)
                {
                    CellRef range = ((Reference)database).Value;
                    if (range.Height > 0)
                    {
                        // Names are trimmed and lower-cased with the evaluator's locale. A header
                        // that is not Text leaves a null entry, which no lookup key can equal, so
                        // that column cannot be chosen by name.
                        columnNames = new string[range.Width];
                        for (int column = range.Left; column <= range.Right; ++column)
                        {
                            object cell = evaluator.VE(range.SheetRef, column, range.Top);
                            if (cell is Text)
                                columnNames[column - range.Left] = ((Text)cell).Value.Trim().
                                    ToLower(evaluator.Locale);
                        }
                    }
                }
            }

            /// <summary>
            /// Returns the 1-based position of the first header equal to name after the same
            /// trimming and lower-casing, so " Sales " matches a header "Sales", and 0 means not
            /// found. With duplicate headers the leftmost one wins.
            /// </summary>
            public int O(string name, WDK evaluator)
            {
                if (columnNames == null)
                    return 0;
                string key = name.Trim().ToLower(evaluator.Locale);
                for (int i = 0; i < columnNames.Length; ++i)
                    if (columnNames[i] == key)
                        return i + 1;
                return 0;
            }

            /// <summary>
            /// Each data row below the header is tested against the criteria rows, which act as
            /// alternatives, while the conditions within one criteria row must all hold. For
            /// example, criteria with two header columns and two condition rows select a data row
            /// that meets both conditions of either condition row. For each match, the cell in the
            /// field column is yielded.
            /// </summary>
            public IEnumerable<object> V(int field, object[,] criteria, WDK evaluator)
            {
                if (field == 0) yield break;
                int columns = criteria.GetLength(0), rows = criteria.GetLength(1);
                if (columns < 1 || rows < 2) yield break;
                string[] names = new string[columns];
                int[] fieldIndices = new int[columns];
                for (int column = 0; column < columns; ++column)
                {
                    object header = criteria[column, 0];
                    // A null header anywhere ends the sequence with no results.
                    if (header == null) yield break;
                    names[column] = header.ToString();
                    // Header names are resolved once, before any data row is read.
                    fieldIndices[column] = O(names[column], evaluator);
                }
                if (database is Reference)
                {
                    CellRef range = ((Reference)database).Value;
                    // A data row is yielded at most once even if several criteria rows match it,
                    // because the inner loop stops at the first matching criteria row.
                    for (int row = range.Top + 1; row <= range.Bottom; ++row)
                    {
                        bool matched = false, rowMatches;
                        object condition;
                        UFK matcher;
                        Base cell;
                        for (int criteriaRow = 1; criteriaRow < rows; ++criteriaRow)
                        {
                            rowMatches = true;
                            for (int column = 0; column < columns; ++column)
                            {
                                condition = criteria[column, criteriaRow];
                                // An empty condition cell places no condition on its column.
                                if (condition == null)
                                    continue;
                                // A header that names no database column cannot be tested.
                                if (fieldIndices[column] == 0)
                                {
                                    rowMatches = false;
                                    break;
                                }
                                matcher = new UFK(condition.ToString());
                                // The column is the table's left edge plus the 1-based index minus
                                // one, so index 3 on a range starting at column 2 reads column 4.
                                // A cell that is not a Base becomes null before matching.
                                cell = evaluator.VE(range.SheetRef, range.Left + fieldIndices[column] - 1, row) as Base;
                                if (!matcher.EE(cell, evaluator.Locale))
                                {
                                    rowMatches = false;
                                    break;
                                }
                            }
                            if (rowMatches)
                            {
                                matched = true;
                                break;
                            }
                        }
                        // The same offset rule takes the output column from field, whichever
                        // columns the criteria tested.
                        if (matched)
                            yield return evaluator.VE(range.SheetRef,
                                range.Left + field - 1, row);
                    }
                }
            }
        }

        private partial class EIK : IEnumerable<Base>
        {
            /// <summary>
            /// Argument values are evaluated once in the constructor, but items is a deferred
            /// query, so each enumeration walks the stored values again.
            /// </summary>
            private List<object> values;
            private IEnumerable<Base> items;
            /// <summary>
            /// Holds the Count result once it is first read, so later reads do not enumerate again.
            /// </summary>
            private int? count;
            /// <summary>
            /// Holds the CountAll result once U has filled it on first read.
            /// </summary>
            private int? countAll;

            public EIK(IList args, WDK evaluator) :
                this(args, evaluator, 0, args.Count, null)
            { }
            public EIK(IList args, WDK evaluator, int start, int end) :
                this(args, evaluator, start, end, null)
            { }
            public EIK(IList args, WDK evaluator, int start, int end, Type elementType)
            {
                // Null results from LE are skipped, so Values can end up shorter than end - start.
                values = new List<object>(end + 1 - start);
                for (int i = start; i < end; ++i)
                {
                    object value = evaluator.LE(args[i]);
                    if (value != null)
                        values.Add(value);
                }
                // Each item passes through ZFK.J and, when elementType is given, through ZFK.O. An
                // item whose conversion fails, or that ends up null, is left out, which is why
                // Count can be smaller than CountAll.
                items = W(evaluator).Select(item => ZFK.J(item));
                if (elementType != null)
                    items = items.Select(item => {
                        object converted;
                        if (!ZFK.O(item, elementType, evaluator, out converted)) return null;
                        return (Base)converted;
                    }).Where(item => item != null);
            }

            /// <summary>
            /// Yields the raw items of each stored value in order. A reference gives what DE
            /// returns for its range, as a single item if that result is not enumerable. An array
            /// gives its cells with the column index outermost, so a 2x2 array yields [0,0], [0,1],
            /// [1,0], [1,1], and any other value yields itself.
            /// </summary>
            private IEnumerable<object> W(WDK evaluator)
            {
                for (int i = 0; i < values.Count; ++i)
                {
                    object value = values[i];
                    if (value is Reference)
                    {
                        CellRef range = ((Reference)value).Value;
                        // An invalid reference ends the whole sequence, dropping it and every
                        // value after it. U stops at the same point.
                        if (!range.IsValid)
                            yield break;
                        object result = evaluator.DE(range);
                        if (!(result is IEnumerable)) { yield return result;  continue; }
                        IEnumerable results = (IEnumerable)result;
                        foreach (object item in results)
                            yield return item;
                    }
                    else if (value is RFK)
                    {
                        Base[,] array = ((RFK)value).Value;
                        for (int column = array.GetLowerBound(0);
                            column <= array.GetUpperBound(0); ++column)
                            for (int row = array.GetLowerBound(1);
                                row <= array.GetUpperBound(1); ++row)
                                yield return array[column, row];
                    }
                    else if (value is WFK)
                    {
                        WFK initializer = (WFK)value;
                        for (int j = 0; j < initializer.Value.Length; ++j)
                            yield return initializer.Value[j];
                    }
                    else
                        yield return value;
                }
            }

            IEnumerator<Base> IEnumerable<Base>.GetEnumerator() => items.GetEnumerator();

            public IEnumerator GetEnumerator() => items.GetEnumerator();

            /// <summary>
            /// Enumerates items once, so with elementType set, items dropped by conversion are not
            /// counted.
            /// </summary>
            public int Count
            {
                get
                {
                    if (!count.HasValue)
                        count = items.Count();
                    return count.Value;
                }
            }

            /// <summary>
            /// Counts positions without reading any cells: width times height for a reference,
            /// Columns times Rows for an array, Length for a WFK, and one for anything else. For
            /// example, values holding a 2x3 reference and the number 5 give 7.
            /// </summary>
            public int CountAll
            {
                get
                {
                    if (!countAll.HasValue)
                        countAll = U();
                    return countAll.Value;
                }
            }

            /// <summary>
            /// Returns the same list that W and U read, not a copy.
            /// </summary>
            internal List<object> Values { get { return values; } }

            private int U()
            {
                int total = 0;
                for (int i = 0; i < values.Count; ++i)
                {
                    object value = values[i];
                    if (value is Reference)
                    {
                        CellRef range = ((Reference)value).Value;
                        if (!range.IsValid)
                            break;
                        total += range.Width * range.Height;
                    }
                    else if (value is RFK)
                    {
                        RFK array = (RFK)value;
                        total += array.Columns * array.Rows;
                    }
                    else if (value is WFK)
                    {
                        WFK initializer = (WFK)value;
                        total += initializer.Length;
                    }
                    else
                        total++;
                }
                return total;
            }
        }
    }
}
