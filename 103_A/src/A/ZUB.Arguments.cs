/*
 * Handles the argument side of a spreadsheet expression evaluator: database-style functions,
 * coercion of each call argument, lookups in a static table of function descriptors, and small
 * value helpers. A database call goes from VB through IB and JB into WUB.V. IB turns the field
 * argument into a 1-based column number, JB copies the criteria into a two-dimensional array, and
 * WUB.V lazily yields the field cell of each data row that some criteria row matches. ZB coerces
 * one argument using the SUB descriptor at its position in a PUB. HUB flattens references, arrays
 * and lists into one lazily read sequence of Base values. The static table W is shared by all
 * instances and is searched with upper-cased names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System.Collections;
using CellRef = IxvoTran.Spreadsheet.Wpf.CellRef;

namespace A
{
    /// <summary>
    /// Implements <see cref="IExpressionEvaluator"/> by a collection of functions that
    /// operate over cell data in a spreadsheet.
    /// </summary>
    internal sealed partial class ZUB : IExpressionEvaluator
    {
        #region Evaluation

        /// <summary>
        /// Runs a database function: args[0] is the table whose first row holds headers, args[1]
        /// picks the field and args[2] gives the criteria. Each step hands back its Error
        /// unchanged, so the first bad argument decides the result. On success the result is the
        /// lazy sequence from WUB.V, so cells are read only when the caller enumerates it. A field
        /// of 0, such as an unknown header name, gives an empty sequence rather than an error.
        /// </summary>
        private object VB(LFK context, List<object> args, string name)
        {
            WUB database = new WUB(args[0], context);

            object field = IB(context, args[1], database, name);

            if (field is Error)
                return field;

            object criteria = JB(context, args[2], name);

            if (criteria is Error)
                return criteria;

            // The cast works for both kinds of JB result, because a Base[,] converts to object[,]
            // through array covariance.
            return database.V((int)field, (object[,])criteria, context);
        }

        /// <summary>
        /// Turns the criteria argument into an array indexed [column, row]. Row 0 holds the
        /// criteria headers and each later row holds one alternative set of conditions. A reference
        /// is read cell by cell and an array value is returned as it is. Both need at least one
        /// column and two rows, since a header row alone sets no conditions. Any other kind of
        /// argument yields Error.DB.
        /// </summary>
        private object JB(LFK context, object criteria, string name)
        {
            if (criteria is Reference)
            {
                CellRef range = ((Reference)criteria).Value;
                if (range.Width < 1 || range.Height < 2)
                    return Error.DB.YF(CPK.P(7500), name);

                // Indexes are relative to the range, so for B2:C4 the cell C3 lands at [1, 1].
                object[,] values = new object[range.Width, range.Height];
                for (int column = range.Left; column <= range.Right; column++)
                    for (int row = range.Top; row <= range.Bottom; row++)
                        values[column - range.Left, row - range.Top] = context.EK(range.SheetRef, column, row);

                return values;
            }
            if (criteria is GQK)
            {
                Base[,] values = ((GQK)criteria).Value;
                int columns = values.GetLength(0);
                int rows = values.GetLength(1);
                if (columns < 1 || rows < 2)
                    return Error.DB.YF(CPK.P(7500), name);

                return values;
            }

            return Error.DB.YF(CPK.P(7500), name);
        }

        /// <summary>
        /// Resolves the field argument to a 1-based column number. A number is truncated toward
        /// zero, so 2.7 gives 2. Text is matched against the trimmed, lower-cased headers and gives
        /// 0 when no header matches. Any other kind of argument yields Error.DB.
        /// </summary>
        private object IB(LFK context, object field, WUB database, string name)
        {
            if (!(field is Text) &&
                !(field is Numeric))
                return Error.DB.YF(CPK.P(7500), name);

            if (field is Numeric)
                return YK((Numeric)field);

            return database.W(((Text)field).Value, context);
        }

        #endregion
        #region Parameters

        /// <summary>
        /// Coerces args[index] for a call to function, using the SUB at the same position in
        /// function.Params. A position past the list, or a null descriptor, leaves type null and
        /// isScalar true, so the argument is evaluated as a scalar and returned without conversion.
        /// ZQK.QB wraps the single argument in a HUB inside a VQK, ZQK.FB yields an array or a
        /// converted value, ZQK.XB requires a reference, and ZQK.DB passes the argument to
        /// context.KX untouched. Every other type takes the general path below.
        /// </summary>
        private object ZB(LFK context, PUB function, System.Collections.IList args, int index)
        {
            string name = function.Name;
            object arg = args[index];

            SUB param = null;
            System.Type type = null;
            System.Type elementType = null;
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

            if (type == ZQK.QB)
            {
                // Start index and end index + 1 limit the HUB to this one argument. When
                // elementType is set, items that fail to convert to it are dropped.
                HUB values = new HUB(args, context, index, index + 1, elementType);
                return new VQK(values);
            }
            if (type == ZQK.FB)
            {
                object value = context.OK(arg);
                // A reference is copied into a GQK indexed [column, row]. The scan runs column by
                // column, and the first Error cell it meets is returned instead of the array.
                if (value is Reference)
                {
                    Reference reference = (Reference)value;
                    CellRef range = reference.Value;
                    if (!range.IsValid)
                        return Error.FB.YF(CPK.P(10681));
                    Base[,] cells = new Base[range.Width, range.Height];
                    for (int column = range.Left; column <= range.Right; column++)
                        for (int row = range.Top; row <= range.Bottom; row++)
                        {
                            object cell = context.EK(range.SheetRef, column, row);
                            if (cell is Error)
                                return cell;

                            cells[column - range.Left, row - range.Top] = (Base)cell;
                        }
                    return new GQK(cells);
                }
                // A null value passes only when the descriptor allows null. A non-null value of
                // another type must convert through LQK.W, or the call fails with Error.DB.
                if (value == null)
                {
                    if (!allowNull)
                        return Error.DB.YF(CPK.P(10765), name);
                }
                else if (!type.IsAssignableFrom(value.GetType()) &&
                    !LQK.W(value, type, context, out value))
                    return Error.DB.YF(CPK.P(7500), name);

                return value;
            }
            if (type == ZQK.XB)
            {
                object target = null;

                // Scalar parameters are evaluated through context.RK and others through
                // context.OK. In both cases only a Reference is accepted. An Error is returned as
                // it is only when the function propagates errors; otherwise it is replaced by
                // Error.DB below.
                if (isScalar)
                    target = context.RK(arg);
                else
                    target = context.OK(arg);

                if (function.PropagatesErrors && target is Error)
                    return target;

                if (!(target is Reference))
                    return Error.DB.YF(CPK.P(11734));
                return target;
            }
            if (type == ZQK.DB)
                return context.KX(arg);

            object result = null;

            if (isScalar)
                result = context.YX(arg);
            else
                result = context.OK(arg);

            // When the argument evaluates to null, MissingValue wins over DefaultValue. The null
            // check below applies only when both are null.
            if (result == null)
                result = missingValue ?? defaultValue;

            if (result == null)
            {
                // An untyped parameter may end up null; a typed one needs AllowNullValue.
                if (type != null && !allowNull)
                    return Error.DB.YF(CPK.P(10765), name);
                return null;
            }
            // When the function does not propagate errors, an Error result falls through to the
            // type check below. It is kept only if it is assignable to the type or converts to it.
            if (function.PropagatesErrors && result is Error)
                return result;

            if (type != null)
            {
                if (!type.IsAssignableFrom(result.GetType()) &&
                    !LQK.W(result, type, context, out result))
                    return Error.DB.YF(CPK.P(7500), name);
            }
            return result;
        }
        #endregion
        #region PropertyHandlers

        /// <summary>
        /// Returns the IsInvariant flag of the named function. The name is upper-cased for the
        /// lookup, and an unknown name gives false.
        /// </summary>
        public static bool LB(string name)
        {
            PUB function;
            if (!W.TryGetValue(name.ToUpper(), out function))
                return false;

            return function.IsInvariant;
        }

        /// <summary>
        /// Works like LB but returns IsVolatile; an unknown name gives false.
        /// </summary>
        public static bool UB(string name)
        {
            PUB function;
            if (!W.TryGetValue(name.ToUpper(), out function))
                return false;

            return function.IsVolatile;
        }

        /// <summary>
        /// Works like LB but returns IsDynamic; an unknown name gives false.
        /// </summary>
        public static bool OB(string name)
        {
            PUB function;
            if (!W.TryGetValue(name.ToUpper(), out function))
                return false;

            return function.IsDynamic;
        }

        public static bool RB(string name)
        {
            // The name is upper-cased before the lookup. The result is true when no function is
            // registered under it.
            return !W.ContainsKey(name.ToUpper());
        }
        #endregion
        #region FunctionHandlers

        /// <summary>
        /// Unboxes the value as Number, so a boxed value of any other type throws
        /// InvalidCastException before truncation.
        /// </summary>
        private static int YK(object value)
        {
            return YK((Number)value);
        }

        private static int YK(Numeric value)
        {
            // Truncates toward zero, so 3.9 gives 3 and -3.9 gives -3.
            return (int)Math.Truncate(value.Value);
        }

        /// <summary>
        /// Compares two value of different types in a spreadsheet.
        /// Text values are compared case-insensitively.
        /// Throws ArgumentException if either type has no priority defined.
        /// </summary>
        private static int BK(Base left, Base right)
        {
            Type leftType = left.GetType();
            Type rightType = right.GetType();
            // Values of the same type use that type's own comparison. Text is first lower-cased
            // with the invariant culture, so "Apple" and "APPLE" compare equal.
            if (leftType == rightType)
            {
                if (leftType == typeof(Text))
                {
                    Base leftText = new Text(left.ToString().ToLowerInvariant());
                    Base rightText = new Text(right.ToString().ToLowerInvariant());
                    return ((IComparable<Base>)leftText).CompareTo(rightText);
                }

                return ((IComparable<Base>)left).CompareTo(right);
            }

            if (!ZQK.BaseTypesPriority.ContainsKey(leftType) ||
                !ZQK.BaseTypesPriority.ContainsKey(rightType))
                throw new ArgumentException();
            // Values of different types are ordered by BaseTypesPriority, with the higher priority
            // sorting after. This path never returns 0, and equal priorities give -1.
            if (ZQK.BaseTypesPriority[leftType] > ZQK.BaseTypesPriority[rightType])
                return 1;

            return -1;
        }

        /// <summary>
        /// Returns the week number under the first-four-day rule, with firstDay as the first day of
        /// the week. A date falling from Monday to Wednesday is first moved three days forward, so
        /// a Monday is looked up as the Thursday three days later.
        /// </summary>
        private static int KK(DateTime date, DayOfWeek firstDay, Calendar calendar)
        {
            DayOfWeek day = calendar.GetDayOfWeek(date);
            if (day >= DayOfWeek.Monday &&
                day <= DayOfWeek.Wednesday)
                date = date.AddDays(3);

            return calendar.GetWeekOfYear(date, CalendarWeekRule.FirstFourDayWeek, firstDay);
        }

        private static bool XK(Base value)
        {
            // True for any value that is neither Number nor Currency, null included.
            return !(value is Number) &&
                   !(value is Currency);
        }

        private static double FK(Base value)
        {
            // Throws InvalidCastException when the value is not Numeric.
            return ((Numeric)value).Value;
        }

        private static double QK(Base value)
        {
            // Uses the same cast as FK and throws in the same cases.
            return ((Numeric)value).Value;
        }

        private static int DK(GQK array)
        {
            // Returns the column count of the array; PK returns the same.
            return array.Columns;
        }

        private static int PK(GQK array)
        {
            return array.Columns;
        }

        private static int SK(GQK array)
        {
            // Returns the row count of the array; MK returns the same.
            return array.Rows;
        }

        private static int MK(GQK array)
        {
            return array.Rows;
        }

        private static double WK(Numeric value)
        {
            return value.Value;
        }

        private static bool NK(Base value)
        {
            // Casts to Logical, so any other value type throws InvalidCastException.
            return Logical.LX(Logical.AX((Logical)value));
        }

        #endregion

        private static VQK K;
        private static Error[] P;
        /// <summary>
        /// Function table keyed by name. Every lookup in this file upper-cases the name before
        /// searching.
        /// </summary>
        private static Dictionary<string, PUB> W;
        private static Dictionary<char, int> V;

        /// <summary>
        /// Describes one function: its name, the bounds on its argument count, a descriptor for
        /// each parameter position and its behaviour flags. Every public constructor chains to the
        /// private one. Params therefore starts as an empty list, EvaluateParams, PropagatesErrors
        /// and StrictAggregate start true, and the other flags start false. MaxParams is BUB.V when
        /// it is not given.
        /// </summary>
        private class PUB
        {
            private string name;
            private int minParams;
            private int maxParams;
            private List<SUB> parameters;
            private bool isInvariant;
            private bool isVolatile;
            private bool isDynamic;

            private bool propagatesErrors;
            private bool evaluateParams;
            private bool isAggregate;
            private Type aggregateParamType;
            private bool strictAggregate;

            private PUB()
            {
                Params = new List<SUB>();
                EvaluateParams = true;
                PropagatesErrors = true;
                StrictAggregate = true;
            }
            public PUB(string name)
                : this()
            {
                Name = name;
                MinParams = 0;
                MaxParams = BUB.V;
            }
            public PUB(string name, int minParams)
                : this()
            {
                Name = name;
                MinParams = minParams;
                MaxParams = BUB.V;
            }
            public PUB(string name, int minParams, int maxParams)
                : this()
            {
                Name = name;
                MinParams = minParams;
                MaxParams = maxParams;
            }

            public string Name { get { return name; } private set { name = value; } }
            public int MinParams { get { return minParams; } private set { minParams = value; } }
            public int MaxParams { get { return maxParams; } private set { maxParams = value; } }

            /// <summary>
            /// ZB indexes this list by argument position. Entries may be null, and positions past
            /// the end get default handling.
            /// </summary>
            public List<SUB> Params { get { return parameters; } set { parameters = value; } }

            public bool IsInvariant { get { return isInvariant; } set { isInvariant = value; } }
            public bool IsVolatile { get { return isVolatile; } set { isVolatile = value; } }
            public bool IsDynamic { get { return isDynamic; } set { isDynamic = value; } }

            public bool PropagatesErrors { get { return propagatesErrors; } set { propagatesErrors = value; } }
            public bool EvaluateParams { get { return evaluateParams; } set { evaluateParams = value; } }
            public bool IsAggregate { get { return isAggregate; } set { isAggregate = value; } }
            public Type AggregateParamType { get { return aggregateParamType; } set { aggregateParamType = value; } }
            public bool StrictAggregate { get { return strictAggregate; } set { strictAggregate = value; } }
        }

        /// <summary>
        /// Describes how ZB coerces one argument. IsScalar starts true, the type and value fields
        /// start null and AllowNullValue starts false.
        /// </summary>
        private class SUB
        {
            public SUB()
            {
                IsScalar = true;
            }

            private Type type;
            private Type elementType;
            private object defaultValue;
            private object missingValue;
            private bool allowNullValue;
            private bool isScalar;

            public Type Type { get { return type; } set { type = value; } }
            public Type ElementType { get { return elementType; } set { elementType = value; } }
            public object DefaultValue { get { return defaultValue; } set { defaultValue = value; } }
            public object MissingValue { get { return missingValue; } set { missingValue = value; } }
            public bool AllowNullValue { get { return allowNullValue; } set { allowNullValue = value; } }
            public bool IsScalar { get { return isScalar; } set { isScalar = value; } }
        }

        /// <summary>
        /// Wraps the database argument of a database function. Only a Reference gets headers: its
        /// top row is read once, and each text cell is trimmed and lower-cased with the context
        /// locale. A non-text header cell stays null and so never matches a lookup. For any other
        /// argument the headers stay null, W returns 0 and V yields nothing.
        /// </summary>
        private class WUB
        {
            private object database;
            private string[] headers;

            public WUB(object database, LFK context)
            {
                this.database = database;
                if (!(database is Reference))
                    return;

                CellRef range = ((Reference)database).Value;
                if (range.Height <= 0)
                    return;

                this.headers = new string[range.Width];
                for (int column = range.Left; column <= range.Right; column++)
                {
                    object cell = context.EK(range.SheetRef, column, range.Top);
                    if (cell is Text)
                        this.headers[column - range.Left] = ((Text)cell).Value.Trim().ToLower(context.Locale);
                }
            }

            /// <summary>
            /// Returns the 1-based position of the first header that equals the given header after
            /// the same trimming and lower-casing, or 0 when none does. For example, headers "name"
            /// and "age" with the lookup " Age " give 2.
            /// </summary>
            public int W(string header, LFK context)
            {
                if (this.headers == null)
                    return 0;

                string key = header.Trim().ToLower(context.Locale);
                for (int index = 0; index < this.headers.Length; index++)
                    if (this.headers[index] == key)
                        return index + 1;
                return 0;
            }

            /// <summary>
            /// Lazily yields the cell in column field of each data row below the header row that
            /// any criteria row matches. The result is empty when field is 0, when the criteria are
            /// smaller than one column by two rows, when any criteria header cell is null, or when
            /// the database is not a reference. Criteria headers are mapped to database columns
            /// once, before the rows are scanned.
            /// </summary>
            public IEnumerable<object> V(int field, object[,] criteria, LFK context)
            {
                int offset = 0;
                if (field == 0)
                    yield break;

                int columns = criteria.GetLength(0);
                int rows = criteria.GetLength(1);
                if (columns < 1 || rows < 2)
                    yield break;

                string[] criteriaHeaders = new string[columns];
                int[] criteriaFields = new int[columns];

                for (int column = 0; column < columns; column++)
                {
                    object header = criteria[column, 0];
                    if (header == null)
                        yield break;

                    criteriaHeaders[column] = header.ToString();
                    criteriaFields[column] = this.W(criteriaHeaders[column], context);
                }

                if (!(this.database is Reference))
                    yield break;

                CellRef range = ((Reference)this.database).Value;
                for (int row = range.Top + 1; row <= range.Bottom; row++)
                {
                    bool matches = false;
                    for (int criteriaRow = 1; criteriaRow < rows; criteriaRow++)
                    {
                        bool rowMatches = true;
                        for (int column = 0; column < columns; column++)
                        {
                            object condition = criteria[column, criteriaRow];
                            // An empty condition is skipped before the field check. A criteria
                            // column whose header names no database field therefore fails only the
                            // criteria rows that put a condition in it.
                            if (condition == null)
                                continue;
                            if (criteriaFields[column] == 0)
                            {
                                rowMatches = false;
                                break;
                            }

                            // The matcher is built from the condition's text for every cell
                            // tested. The database cell is passed with "as Base", so a cell value
                            // that is not a Base arrives as null.
                            JQK matcher = new JQK(condition.ToString());
                            // Rules are combined as in database functions: within one criteria row
                            // every column must match (AND), and the criteria rows are
                            // alternatives, so the first matching row is enough (OR). An empty
                            // criteria cell places no condition on its column.
                            if (!matcher.BB(context.EK(range.SheetRef, range.Left + criteriaFields[column] - 1, row) as Base, context.Locale))
                            {
                                rowMatches = false;
                                break;
                            }
                        }

                        if (rowMatches)
                        {
                            matches = true;
                            break;
                        }
                    }

                    if (!matches)
                        continue;

                    // For example, field 3 on a range starting at column B reads column D of the
                    // matching row.
                    offset = field - 1;
                    yield return context.EK(range.SheetRef, range.Left + offset, row);
                }
            }
        }

        private partial class HUB : IEnumerable<Base>
        {
            /// <summary>
            /// Holds the arguments as evaluated by context.OK, with nulls dropped, so that CountAll
            /// can size references without reading cells.
            /// </summary>
            private List<object> values;
            /// <summary>
            /// Lazy pipeline built in the constructor. Each enumeration runs it again and so reads
            /// the cells again.
            /// </summary>
            private IEnumerable<Base> items;
            /// <summary>
            /// Caches for Count and CountAll, each filled on first access.
            /// </summary>
            private int? count;
            private int? countAll;

            public HUB(System.Collections.IList args, LFK context)
                : this(args, context, 0, args.Count, null) {
                }
            public HUB(System.Collections.IList args, LFK context, int start, int end)
                : this(args, context, start, end, null) { }

            /// <summary>
            /// Evaluates args from start up to but not including end through context.OK straight
            /// away, but reads cells only when items is enumerated. With a type, each item goes
            /// through LQK.W and items that fail to convert are dropped, so Count can be smaller
            /// than CountAll.
            /// </summary>
            public HUB(System.Collections.IList args, LFK context, int start, int end, Type type)
            {
                this.values = new List<object>(end + 1 - start);
                for (int index = start; index < end; index++)
                {
                    object value = context.OK(args[index]);
                    if (value != null)
                        this.values.Add(value);
                }

                this.items = this.EnumerateValues(context).Select(ToBase);
                if (type != null)
                    this.items = this.items.Select(delegate(Base item)
                    {
                        object converted;
                        if (!LQK.W(item, type, context, out converted))
                            return null;
                        return (Base)converted;
                    }).Where(delegate(Base item)
                    {
                        return item != null;
                    });
            }

            /// <summary>
            /// Flattens each value in order. References go cell by cell, column first, so A1:B2
            /// gives A1, A2, B1, B2. Arrays are walked the same way, VQK lists item by item, and
            /// anything else is yielded as itself. An invalid range ends the whole sequence, so
            /// values after it are never visited.
            /// </summary>
            private IEnumerable<object> EnumerateValues(LFK context)
            {
                foreach (object value in this.values)
                {
                    if (value is Reference)
                    {
                        Reference reference = (Reference)value;
                        CellRef range = reference.Value;
                        if (!range.IsValid)
                            yield break;

                        for (int column = range.Left; column <= range.Right; column++)
                            for (int row = range.Top; row <= range.Bottom; row++)
                                yield return context.EK(range.SheetRef, column, row);
                    }
                    else if (value is GQK)
                    {
                        GQK array = (GQK)value;
                        for (int column = 0; column < array.Columns; column++)
                            for (int row = 0; row < array.Rows; row++)
                                yield return array[column, row];
                    }
                    else if (value is VQK)
                    {
                        VQK list = (VQK)value;
                        foreach (object item in list)
                            yield return item;
                    }
                    else
                        yield return value;
                }
            }

            /// <summary>
            /// Counts positions without reading cells, empty and unconvertible ones included. For
            /// example, the range A1:B3 plus one number gives 7. Like EnumerateValues, it stops at
            /// an invalid range.
            /// </summary>
            private int CountAllValues()
            {
                int total = 0;
                for (int index = 0; index < this.values.Count; index++)
                {
                    object value = this.values[index];
                    if (value is Reference)
                    {
                        Reference reference = (Reference)value;
                        CellRef range = reference.Value;
                        if (!range.IsValid)
                            break;
                        total += range.Width * range.Height;
                    }
                    else if (value is GQK)
                    {
                        GQK array = (GQK)value;
                        total += (array.Columns * array.Rows);
                    }
                    else if (value is VQK)
                    {
                        VQK list = (VQK)value;
                        total += list.Length;
                    }
                    else
                        total++;
                }

                return total;
            }

            #region IEnumerable<Base> Members
            IEnumerator<Base> IEnumerable<Base>.GetEnumerator()
            {
                return items.GetEnumerator();
            }
            #endregion
            #region IEnumerable Members
            public IEnumerator GetEnumerator()
            {
                return items.GetEnumerator();
            }
            #endregion

            public int Count
            {
                get
                {
                    // Enumerates items once, on the first read, and caches the count. Later
                    // changes to the cells do not alter the cached value.
                    if (!count.HasValue)
                        count = items.Count();

                    return count.Value;
                }
            }

            public int CountAll
            {
                get
                {
                    // Computed from the stored arguments on the first read and cached, without
                    // enumerating items.
                    if (!countAll.HasValue)
                        countAll = CountAllValues();

                    return countAll.Value;
                }
            }

            internal List<object> Values { get { return values; } }

            private static Base ToBase(object value)
            {
                return LQK.O(value);
            }
        }
    }
}
