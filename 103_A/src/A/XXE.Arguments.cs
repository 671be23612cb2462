/*
 * Prepares function arguments for a spreadsheet expression evaluator and implements a
 * database-style lookup over a table range. DE reads the constraints that a function descriptor
 * sets for each argument position. Depending on the declared parameter type, it turns an argument
 * into a flattened value list, a matrix of cell values, a reference or a single converted value.
 * OE builds a table view whose header row maps field names to columns, resolves the field and the
 * criteria block, then lazily yields the field cell of each data row that meets the criteria.
 * Static helpers read descriptor flags by function name, compare values for sorting and compute
 * week numbers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Spreadsheet.Wpf;
using SR = IxvoTran.Spreadsheet.Wpf.Resources.Strings;

using Expr = IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A

{
    sealed partial class XXE : Expr.IExpressionEvaluator
    {
        #region Function implementations

        #region Database

        /// <summary>
        /// Expects three arguments: the table, the field and the criteria block. The result is the
        /// lazy sequence from RXE.V, so no data row is tested until the caller enumerates it.
        /// Errors from resolving the field or the criteria are returned in place of the sequence.
        /// </summary>
        private object OE(YJH evaluator,
            List<object> args, string functionName)
        {
            RXE table = new RXE(args[0], evaluator); // processed table range

            // retrieve field index
            object field = ME(evaluator, args[1], table, functionName);
            if (field is Expr.Error) return field;

            // retrieve criteria values
            object criteria = BE(evaluator, args[2], functionName);
            if (criteria is Expr.Error) return criteria;

            // The criteria may be an object[,] or an Expr.Base[,]; the cast to object[,] works for
            // both because reference-type arrays are covariant.
            return table.V((int)field, (object[,])criteria, evaluator);
        }

        /// <summary>
        /// Both accepted shapes are indexed [column, row], and row 0 holds the criteria headers. At
        /// least two rows are needed, one header row plus one condition row. For example, a 2x3
        /// range gives two header names and two condition rows.
        /// </summary>
        private object BE(YJH evaluator, object arg, string functionName)
        {
            if (arg is Expr.Reference)
            {
                CellRef range = ((Expr.Reference)arg).Value;

                if (range.Width < 1 || range.Height < 2)
                    return Expr.Error.GE.OC(SR.ValueTypeMismatch, functionName);

                // Cell values are copied once here, so RXE.V reads criteria from this array rather
                // than from the sheet.
                object[,] values = new object[range.Width, range.Height];
                for (int column = range.Left; column <= range.Right; column++)
                    for (int row = range.Top; row <= range.Bottom; row++)
                        values[column - range.Left, row - range.Top] = evaluator.RH(range.SheetRef, column, row);

                return values;
            }
            else if (arg is MLH)
            {
                Expr.Base[,] matrix = ((MLH)arg).Value;

                int columns = matrix.GetLength(0);
                int rows = matrix.GetLength(1);
                if (columns < 1 || rows < 2)
                    return Expr.Error.GE.OC(SR.ValueTypeMismatch, functionName);

                // A matrix argument is passed on unchanged; it already has the [column, row]
                // layout RXE.V indexes.
                return matrix;
            }

            return Expr.Error.GE.OC(SR.ValueTypeMismatch, functionName);
        }

        /// <summary>
        /// Yields a 1-based column number within the table. A numeric field is truncated, so 2.7
        /// selects the second column. A text field is matched against the trimmed, lower-cased
        /// header row. An unknown header gives 0, which makes RXE.V yield nothing instead of an
        /// error.
        /// </summary>
        private object ME(YJH evaluator,
            object field, // field parameter value
            RXE table, string functionName)
        {
            if (!(field is Expr.Text || field is Expr.Numeric))
                return Expr.Error.GE.OC(
                    SR.ValueTypeMismatch, functionName);

            return (field is Expr.Numeric)
                ? AE((Expr.Numeric)field)
                : table.K(((Expr.Text)field).Value, evaluator); // look up the column by its header text
        }

        #endregion

        #endregion

        #region Implementation

        /// <summary>
        /// Converts args[index] according to the ZXE at the same position in function.Params.
        /// Positions past the end of Params, or with a null entry, keep the defaults: no type,
        /// scalar evaluation and null not allowed. The value then comes back from UH unchanged, or
        /// as the missing/default fallback. The branches are tested in order, and the XLH type
        /// markers take precedence over ordinary conversion.
        /// </summary>
        private object DE(YJH evaluator, KXE function, IList args, int index)
        {
            // retrieve evaluation parameters
            string name = function.Name;
            object arg = args[index]; // extracted param

            // find the parameter constraints
            ZXE param = null;
            Type type = null;
            Type elementType = null;
            object _default = null;
            object missing = null;
            bool isScalar = true;
            bool allowNull = false;
            // Missing constraints are not an error; they leave the argument unconstrained.
            if (index < function.Params.Count)
            {
                param = function.Params[index];
                if (param != null)
                {
                    type = param.Type;
                    elementType = param.ElementType;
                    _default = param.DefaultValue;
                    missing = param.MissingValue;
                    isScalar = param.IsScalar;
                    allowNull = param.AllowNullValue;
                }
            }

            // check function expected parameter type
            // make continuous parameter evaluation
            if (type == XLH.LE)
            {
                // Only the single argument at index is wrapped (end is index + 1); references and
                // matrices inside it are flattened when the list is enumerated.
                NXE values = new NXE(args, evaluator, index, index + 1, elementType);
                return new DLH(values);
            }

            // make reference value processing
            if (type == XLH.JE)
            {
                object value = evaluator.MH(arg); // evaluate expression
                // A reference becomes a matrix of its cell values, so the function never sees the
                // reference itself.
                if (value is Expr.Reference)
                {
                    Expr.Reference reference = (Expr.Reference)value;
                    CellRef range = reference.Value;
                    if (!range.IsValid)
                        return Expr.Error.JE.OC(SR.FunctionReferenceRangeInvalid);

                    // retrieve range values
                    Expr.Base[,] matrix = new Expr.Base[range.Width, range.Height];
                    for (int column = range.Left; column <= range.Right; column++)
                        for (int row = range.Top; row <= range.Bottom; row++)
                        {
                            object cell = evaluator.RH(range.SheetRef, column, row);
                            // The first error cell found, scanning column by column, is returned
                            // instead of the matrix.
                            if (cell is Expr.Error) return cell;

                            matrix[column - range.Left, row - range.Top] = (Expr.Base)cell;
                        }

                    return new MLH(matrix);
                }
                else if (value == null)
                {
                    // When null is allowed, the code falls through and returns null.
                    if (!allowNull)
                        return Expr.Error.GE.OC(SR.FunctionParamMissing, name);
                }
                else if (!type.IsAssignableFrom(value.GetType()))
                    if (!YLH.K(value, type, evaluator, out value))
                        return Expr.Error.GE.OC(SR.ValueTypeMismatch,
                            name);

                return value;
            }

            // make reference processing
            if (type == XLH.CE)
            {
                object evaluated = null;
                // Scalar parameters go through DH and others through MH; in both cases only a
                // reference result is accepted.
                if (isScalar) evaluated = evaluator.DH(arg);
                else evaluated = evaluator.MH(arg);

                if (function.PropagatesErrors && evaluated is Expr.Error) return evaluated;

                if (!(evaluated is Expr.Reference))
                    return Expr.Error.GE.OC(WSH.I(11734));

                return evaluated;
            }

            if (type == XLH.GE) return evaluator.XH(
                arg);

            // value extraction depends on parameter type or attributes
            object result = null;
            // UH is used for scalar parameters and MH for the rest; the null checks and
            // conversions below apply to either result.
            if (isScalar) result = evaluator.UH(arg); // extract one value
            else result = evaluator.MH(arg); // extract whole expression

            // default value-handling
            if (result == null)
                result = missing ?? _default;

            // return null, if evaluated parameter is null
            if (result == null)
            {
                // An untyped parameter may be null even when AllowNullValue is false; only typed
                // parameters report a missing argument.
                if (type != null && !allowNull)
                    return Expr.Error.GE.OC(SR.FunctionParamMissing, name);
                return null;
            }

            // Error propagation comes before conversion, so an error value is not reported as a
            // type mismatch when PropagatesErrors is true.
            if (function.PropagatesErrors && result is Expr.Error) return result;

            // cast argument to expected type
            if (type != null)
                if (!type.IsAssignableFrom(result.GetType()) &&
                    !YLH.K(result, type, evaluator, out result))
                    return Expr.Error.GE.OC(SR.ValueTypeMismatch, name);

            return result; // return converted parameter
        }

        /// <summary>
        /// Each flag query upper-cases the name and returns false for names not found in K.
        /// </summary>
        public static bool UE(string name)
        {
            if (!K.TryGetValue(name.ToUpper(), out KXE function)) return false;

            return function.IsInvariant;
        }

        public static bool PE(string name)
        {
            if (!K.TryGetValue(name.ToUpper(), out KXE function)) return false;

            return function.IsVolatile;
        }

        public static bool XE(string name)
        {
            if (!K.TryGetValue(name.ToUpper(), out KXE function)) return false;

            return function.IsDynamic;
        }

        /// <summary>
        /// The name is upper-cased before the lookup, like the other lookups.
        /// </summary>
        public static bool YE(string name)
        {
            // Returns true when the name is not registered in K.
            return !K.ContainsKey(name.ToUpper());
        }

        #endregion

        /// <summary>
        /// Describes one built-in function: its name, argument count bounds, per-position parameter
        /// constraints and behaviour flags read by DE and the lookups above.
        /// </summary>
        private class KXE
        {
            #region KXE()

            /// <summary>
            /// Defaults for every public constructor: no parameter constraints, parameters
            /// evaluated, errors propagated and strict aggregation.
            /// </summary>
            private KXE()
            {
                this.Params = new List<ZXE>();

                this.EvaluateParams = true;
                this.PropagatesErrors = true;
                this.StrictAggregate = true;
            }

            /// <summary>
            /// Accepts zero or more arguments, up to JXE.V.
            /// </summary>
            public KXE(string name) : this()
            {
                this.Name = name;
                this.MinParams = 0;
                this.MaxParams = JXE.V;
            }

            public KXE(
                string name, int minParams) : this()
            {
                this.Name = name;
                this.MinParams = minParams;
                this.MaxParams = JXE.V;
            }

            /// <summary>
            /// Sets both argument bounds explicitly; the constructor does not check that minParams
            /// is at most maxParams.
            /// </summary>
            public KXE(string name, int minParams,
                int maxParams) : this()
            {
                this.Name = name;
                this.MinParams = minParams;
                this.MaxParams = maxParams;
            }

            #endregion

            #region Properties

            public string Name { get; private set; }

            public int MinParams { get; private set; }

            public int MaxParams { get; private set; }

            /// <summary>
            /// Indexed by argument position; DE reads entry i for argument i, and arguments past
            /// the list get no constraints.
            /// </summary>
            public List<ZXE> Params { get; set; } // parameter constraints

            public bool IsInvariant { get; set; }

            public bool IsVolatile { get; set; }

            public bool IsDynamic { get; set; }

            // indicates whether an error parameter is propagated to the result
            public bool PropagatesErrors { get; set; }

            // indicates whether parameters are evaluated before processing

            public bool EvaluateParams { get; set; }

            public bool IsAggregate { get; set; }

            public Type AggregateParamType { get; set; }

            public bool StrictAggregate { get; set; }

            #endregion
        }

        /// <summary>
        /// Constraints for one argument position, read by DE. Type may be one of the XLH markers,
        /// which select a special branch, or an ordinary type to convert into.
        /// </summary>
        private class ZXE
        {
            #region ZXE()

            public ZXE()
            {
                this.IsScalar = true;
            }

            #endregion

            #region Properties

            /// <summary>
            /// When null, DE applies no type check or conversion.
            /// </summary>
            public Type Type { get; set; }

            public Type ElementType { get; set; }

            public object DefaultValue { get; set; }

            /// <summary>
            /// Used before DefaultValue when the evaluated argument is null.
            /// </summary>
            public object MissingValue { get; set; }

            public bool AllowNullValue { get; set; }

            /// <summary>
            /// True by default, which makes DE evaluate the argument with UH rather than MH.
            /// </summary>
            public bool IsScalar { get; set; }

            #endregion
        }

        /// <summary>
        /// A table argument for the database lookup. When it is a reference, the first row is read
        /// as headers and the later rows are data. Header text is trimmed and lower-cased with the
        /// evaluator locale. Non-text header cells stay null and never match a field name.
        /// </summary>
        private class RXE
        {
            #region RXE()

            public RXE(object table, YJH evaluator)
            {
                this.table = table;
                if (table is Expr.Reference)
                {
                    CellRef range = ((Expr.Reference)table).Value;
                    // A non-reference table, or a reference with no rows, leaves headers null, so
                    // every header lookup returns 0.
                    if (range.Height > 0)
                    {
                        this.headers = new string[range.Width];

                        for (int column = range.Left; column <= range.Right; column++)
                        {
                            object cell = evaluator.RH(range.SheetRef, column, range.Top);
                            if (cell is Expr.Text)
                                this.headers[column - range.Left] = ((Expr.Text)cell).Value.Trim().ToLower(evaluator.Locale);
                        }
                    }
                }
            }

            #endregion

            #region Members

            /// <summary>
            /// Returns the 1-based position of the header, or 0 when absent. For example, with
            /// headers "name" and "age", K(" AGE ") normalises to "age" and returns 2. When a name
            /// repeats, the first column wins.
            /// </summary>
            public int K(string header, YJH evaluator)
            {
                if (this.headers == null) return 0;

                string text = header.Trim().ToLower(evaluator.Locale);

                for (int i = 0; i < this.headers.Length; i++)
                    if (this.headers[i] == text) return i + 1;

                return 0; // test text is not inside the range
            }

            /// <summary>
            /// Runs as an iterator, so none of these checks run until the caller enumerates the
            /// result. Criteria rows are alternatives: a table row passes when any one criteria row
            /// matches. Within a criteria row every non-empty condition must hold. For example,
            /// with criteria headers Age and City and two condition rows, a table row passes if it
            /// meets both conditions of row 1 or both of row 2.
            /// </summary>
            public IEnumerable<object> V(int field,
                object[,] criteria, YJH evaluator)
            {
                if (field == 0) yield break;

                int columns = criteria.GetLength(0);
                int rows = criteria.GetLength(1);
                if (columns < 1 || rows < 2) yield break;

                string[] names = new string[columns];
                int[] indices = new int[columns];

                for (int i = 0; i < columns; i++)
                {
                    object header = criteria[i, 0];
                    // A missing header in the criteria block ends the sequence with no results.
                    if (header == null) yield break;

                    names[i] = header.ToString();
                    indices[i] = K(names[i], evaluator);
                }

                if (!(this.table is Expr.Reference)) yield break;

                CellRef range = ((Expr.Reference)this.table).Value;
                // Starts below the header row, so the header row itself is never tested or
                // returned.
                for (int row = range.Top + 1; row <= range.Bottom; row++)
                {
                    bool matches = false;
                    for (int criteriaRow = 1; criteriaRow < rows; criteriaRow++)
                    {
                        bool rowMatches = true;
                        for (int column = 0; column < columns; column++)
                        {
                            object condition = criteria[column, criteriaRow];
                            // An empty condition cell places no condition on its column.
                            if (condition == null)
                                continue;
                            // A non-empty condition under a header that is not in the table fails
                            // this criteria row.
                            if (indices[column] == 0)
                            {
                                rowMatches = false;
                                break;
                            }

                            // Each condition's text is parsed into a ULH test, and the test is
                            // applied to the cell in the matching table column of this row.
                            ULH test = new ULH(condition.ToString());
                            if (!test.EE(evaluator.RH(range.SheetRef,
                                range.Left + indices[column] - 1, row) as Expr.Base,
                                evaluator.Locale))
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

                    if (matches)
                        yield return evaluator.RH(range.SheetRef,
                            range.Left + field - 1, row);
                }
            }

            #endregion

            #region Fields

            private object table;
            private string[] headers;
            #endregion
        }

        /// <summary>
        /// A flattened list of argument values for functions that take value lists. Arguments are
        /// evaluated once in the constructor and empty results are dropped. References and matrices
        /// are expanded only when items are enumerated, so cells are read again on each
        /// enumeration. Count and CountAll are cached on first use.
        /// </summary>
        private class NXE
        : IEnumerable<Expr.Base>
        {
            #region NXE()

            public NXE(IList args, YJH evaluator)
                : this(args, evaluator, 0, args.Count)
            { }

            public NXE(IList args, YJH evaluator, int start, int end)
                : this(args, evaluator, start, end, null)
            { }

            public NXE(IList args, YJH evaluator, int start, int end, Type elementType)
            {
                // retrieve passed values
                this.values = new List<object>(end + 1 - start);
                for (int i = start; i < end; i++)
                {
                    object value = evaluator.MH(args[i]); // evaluate
                    if (value != null) this.values.Add(value); // list non-empty elements
                }

                // retrieve typed items for evaluation
                this.items = EnumerateValues(evaluator).Select<object, Expr.Base>(ToBase);

                // if element type has been specified, cast all items
                if (elementType != null)
                    this.items = this.items.Select<Expr.Base, Expr.Base>
                        (delegate (Expr.Base item)
                        {
                            // Items that fail conversion to elementType, or convert to null, are
                            // dropped by the Where below rather than reported as errors.
                            if (!YLH.K(
                                item, elementType, evaluator, out object converted))
                                return null;

                            return (Expr.Base)converted;
                        })
                        .Where<Expr.Base>(IsNotNull);
            }

            #endregion

            #region Members

            private IEnumerable<object> EnumerateValues(YJH evaluator)
            {
                for (int i = 0; i < this.values.Count; i++)
                {
                    object value = this.values[i];
                    // load references as CellRef
                    if (value is Expr.Reference)
                    {
                        Expr.Reference reference = (Expr.Reference)value;

                        CellRef range = reference.Value;
                        if (!range.IsValid)
                            break;

                        // References are read row by row, left to right within each row; matrices
                        // below use the same order.
                        for (int row = range.Top; row <= range.Bottom; row++)
                            for (int column = range.Left; column <= range.Right; column++)
                                yield return evaluator.RH(range.SheetRef, column, row);

                        continue;
                    }

                    // load multiple refs as matrix (Base[,] array)
                    if (value is MLH){

                        MLH matrix = (MLH)value;
                        Expr.Base[,] cells = matrix.Value;

                        for (int row = 0; row < matrix.Rows; row++)
                            for (int column = 0; column < matrix.Columns; column++)
                                yield return cells[column, row];

                        continue;
                    }

                    yield return value;
                }
            }

            /// <summary>
            /// Counts items before conversion and filtering: a reference counts its full area, a
            /// matrix its cells, a DLH its Length and any other value 1. For example, A1:B3 plus
            /// the number 5 gives 6 + 1 = 7.
            /// </summary>
            private int CountValues()
            {
                int total = 0;
                for (int i = 0; i < this.values.Count; i++)
                {
                    object value = this.values[i];
                    if (value is Expr.Reference)
                    {
                        Expr.Reference reference = (Expr.Reference)value;
                        CellRef range = reference.Value;
                        if (!range.IsValid)
                            break;

                        total += range.Width * range.Height;
                        continue;
                    }

                    if (value is MLH)
                    {
                        MLH matrix = (MLH)value;
                        total += matrix.Columns * matrix.Rows;
                        continue;
                    }

                    if (value is DLH)
                    {
                        DLH list = (DLH)value;
                        total += list.Length;
                        continue;
                    }

                    total += 1;
                }

                return total;
            }

            #endregion

            #region IEnumerable<Base> Members

            IEnumerator<Expr.Base> IEnumerable<Expr.Base>.GetEnumerator()
            {
                return this.items.GetEnumerator();
            }

            #endregion

            #region IEnumerable Members

            public IEnumerator GetEnumerator()
            {
                return this.items.GetEnumerator();
            }

            #endregion

            #region Properties

            /// <summary>
            /// Counts the items that remain after the element-type filter, so it can be lower than
            /// CountAll. The first value is cached and later reads do not recount.
            /// </summary>
            public int Count
            {
                get
                {
                    if (this.count == null) this.count = this.items.Count<Expr.Base>();

                    return this.count.Value;
                }
            }

            /// <summary>
            /// Cached like Count; it comes from CountValues and does not enumerate the items.
            /// </summary>
            public int CountAll
            {
                get
                {
                    if (this.countAll == null) this.countAll = this.CountValues();

                    return this.countAll.Value;
                }
            }

            internal List<object> Values => this.values;

            #endregion

            #region Static members

            private static
                Expr.Base ToBase(
                    object value)
            {
                return YLH.P(value);
            }

            private static bool IsNotNull(
                Expr.Base value)
            {
                return value != null;
            }

            #endregion

            #region Fields

            private List<object> values;
            private IEnumerable<Expr.Base> items;
            private int? count, countAll;
            #endregion
        }

        #region Fields

        static DLH J;

        static Expr.Error[] I;

        /// <summary>
        /// Function registry keyed by upper-case name; every name lookup here upper-cases the name
        /// before searching.
        /// </summary>
        static Dictionary<string, KXE> K;

        static Dictionary<char, int> V;

        #endregion

        #region Static members

        /// <summary>
        /// Casts to Expr.Number, so any other value type throws InvalidCastException.
        /// </summary>
        private static int AE(object value)
        {
            return AE((Expr.Number)value);
        }

        /// <summary>
        /// Truncates toward zero: 2.9 gives 2 and -1.5 gives -1.
        /// </summary>
        private static int AE(Expr.Numeric value)
        {
            return (int)Math.Truncate(value.Value);
        }

        #endregion

        #region Sorting
        #region Methods

        /// <summary>
        /// Values of the same type compare with their own CompareTo, and text is lower-cased
        /// invariantly first, so "Apple" and "apple" compare equal. Values of different types are
        /// ordered by XLH.BaseTypesPriority. A type without a priority entry throws
        /// ArgumentException.
        /// </summary>
        static int FH(Expr.Base first, Expr.Base second)
        {
            Type firstType = first.GetType();
            Type secondType = second.GetType();

            if (firstType == secondType)
                if (firstType == typeof(Expr.Text))
                {
                    Expr.Base firstText = new Expr.Text(first.ToString().ToLowerInvariant());
                    Expr.Base secondText = new Expr.Text(second.ToString().ToLowerInvariant());
                    return ((IComparable<Expr.Base>)firstText).CompareTo(secondText);
                }
                else
                    return ((IComparable<Expr.Base>)first).CompareTo(second);

            if (!XLH.BaseTypesPriority.ContainsKey(firstType) || !XLH.BaseTypesPriority.ContainsKey(secondType))
                throw new ArgumentException();

            // The higher-priority type sorts after the other one; in every other case the first
            // value sorts before.
            if (XLH.BaseTypesPriority[firstType] > XLH.BaseTypesPriority[secondType])
                return 1;

            return -1;
        }

        #endregion
        #endregion

        #region Date functions

        /// <summary>
        /// A Monday to Wednesday date is moved three days forward to the Thursday of the same
        /// Monday-based week. The week is then counted with the first-four-day rule. For example, a
        /// Tuesday is numbered as its Friday would be.
        /// </summary>
        static int EH(DateTime date, DayOfWeek firstDayOfWeek, System.Globalization.Calendar calendar)
        {
            DayOfWeek day = calendar.GetDayOfWeek(date);
            if (day >= DayOfWeek.Monday && day <= DayOfWeek.Wednesday)
                date = date.AddDays(3);

            return calendar.GetWeekOfYear(date, System.Globalization.CalendarWeekRule.FirstFourDayWeek, firstDayOfWeek);
        }

        #endregion

        #region Helpers
        /// <summary>
        /// True for any value that is neither Number nor Currency, including null.
        /// </summary>
        static bool HH(Expr.Base value)
        {
            return !(value is Expr.Number) && !(value is Expr.Currency);
        }

        /// <summary>
        /// Throws InvalidCastException when the value is not an Expr.Numeric.
        /// </summary>
        static double CH(Expr.Base value)
        {
            return ((Expr.Numeric)value).Value;
        }

        static double JH(Expr.Base value)
        {
            return ((Expr.Numeric)value).Value;
        }

        /// <summary>
        /// LH and GH both return the column count, and SH and IH the row count.
        /// </summary>
        static int LH(MLH matrix)
        {
            return matrix.Columns;
        }

        static int GH(MLH matrix)
        {
            return matrix.Columns;
        }

        static int SH(MLH matrix)
        {
            return matrix.Rows;
        }

        static int IH(MLH matrix)
        {
            return matrix.Rows;
        }

        static double TH(Expr.Numeric value)
        {
            return value.Value;
        }

        #endregion

        /// <summary>
        /// Casts to Expr.Logical, so other value types throw InvalidCastException.
        /// </summary>
        static bool KH(Expr.Base value)
        {
            return IxvoTran.Spreadsheet.Wpf.Expressions.Logical.RC(
                Expr.Logical.VC((Expr.Logical)value));
        }
    }
}
