/*
 * Supports function calls: metadata for each built-in function and its parameters, database-style
 * lookup by criteria, flattening of argument lists into single values, and per-argument evaluation
 * with type conversion. For a database call, Evaluate_DGet builds a CriteriatalRange from the data
 * range's header row and resolves the field argument to a 1-based column. It then turns the
 * criteria argument into a [column, row] grid, and CriteriatalRange lazily yields the field value
 * of each matching data row. EvaluateFunction reads Function.Params by argument position to pick
 * how that argument is evaluated, defaulted and converted. The static functions table is keyed by
 * upper-case name, and the name lookups upper-case their input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
    internal sealed partial class CoreEvaluator : IExpressionEvaluator
    {
        private class Function
        {
            /// <summary>
            /// Every public constructor chains here, so each function starts with its parameters
            /// evaluated, errors propagated and strict aggregation on.
            /// </summary>
            private Function() {
                EvaluateParams = true;
                PropagatesErrors = true;
                StrictAggregate = true;
            }

            /// <summary>
            /// With only a name, any argument count from zero up to Constants.MaxFunctionParams is
            /// allowed.
            /// </summary>
            public Function(string name) : this() {
                Name = name;
                MinParams = 0;
                MaxParams = Constants.MaxFunctionParams;
            }

            public Function(string name, int minParams) : this() {
                Name = name;
                MinParams = minParams;
                MaxParams = Constants.MaxFunctionParams;
            }

            public Function(string name, int minParams, int maxParams) : this() {
                Name = name;
                MinParams = minParams;
                MaxParams = maxParams;
            }

            public string Name { get; private set; }
            public int MinParams { get; private set; }
            public int MaxParams { get; private set; }
            /// <summary>
            /// Indexed by argument position. Positions past the end of the list, or null entries,
            /// get no type, scalar evaluation and no null allowance in EvaluateFunction.
            /// </summary>
            public List<ParamInfo> Params { get; set; } = new List<ParamInfo>();
            public bool IsInvariant { get; set; }
            public bool IsVolatile { get; set; }
            public bool IsDynamic { get; set; }
            public bool PropagatesErrors { get; set; }
            public bool EvaluateParams { get; set; }
            public bool IsAggregate { get; set; }
            public Type AggregateParamType { get; set; }
            public bool StrictAggregate { get; set; }
        }

        private class ParamInfo
        {
            /// <summary>
            /// Arguments reduce to a scalar unless a parameter turns this off.
            /// </summary>
            public ParamInfo() {
                IsScalar = true;
            }

            public Type Type { get; set; }
            public Type ElementType { get; set; }
            public object DefaultValue { get; set; }
            /// <summary>
            /// When an argument evaluates to null, MissingValue is used before DefaultValue.
            /// </summary>
            public object MissingValue { get; set; }
            public bool AllowNullValue { get; set; }
            public bool IsScalar { get; set; }
        }

        /// <summary>
        /// Only a Reference with at least one row gets field names. Each text cell of the top row
        /// is trimmed and lower-cased in the context locale. Header cells that aren't text stay
        /// null and can never match a field name.
        /// </summary>
        private class CriteriatalRange
        {
            public CriteriatalRange(object data, EvaluationContext context) {
                this.data = data;
                if (data is Reference) {
                    var criteriaRef = ((Reference) data).Value;
                    if (criteriaRef.Height > 0) {
                        fieldNames = new string[criteriaRef.Width];
                        for (int col = criteriaRef.Left; col <= criteriaRef.Right; col++) {
                            var fieldValue = context.GetCellValue(
                                criteriaRef.SheetRef, col, criteriaRef.Top);
                            if (fieldValue is Text) {
                                fieldNames[col - criteriaRef.Left] =
                                    ((Text) fieldValue).Value.Trim().ToLower(context.Locale);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Returns the 1-based position of the field among the header names, or 0 when it is
            /// absent or there are no names. For example, headers "Name", "Age" and field " AGE "
            /// give 2.
            /// </summary>
            public int GetFieldIndex(string field, EvaluationContext context) {
                if (fieldNames == null) {
                    return 0;
                }
                var fieldLower = field.Trim().ToLower(context.Locale);
                for (int i = 0; i < fieldNames.Length; i++) {
                    if (fieldNames[i] == fieldLower) {
                        return i + 1;
                    }
                }
                return 0;
            }

            /// <summary>
            /// The criteria grid is indexed [column, row]: row 0 holds field names and later rows
            /// hold conditions. A data row matches when any condition row matches, and a condition
            /// row matches when all its non-empty conditions hold. Only Reference data yields
            /// anything.
            /// </summary>
            public IEnumerable<object> GetValues(
                int fieldIndex, object[,] criteria, EvaluationContext context) {

                // Field index 0 means the field was not found, so nothing is returned.
                if (fieldIndex == 0) {
                    yield break;
                }

                var numCriteria = criteria.GetLength(0);
                var criteriaRows = criteria.GetLength(1);
                // With fewer than two rows there are no condition rows to test.
                if (numCriteria < 1 || criteriaRows < 2) {
                    yield break;
                }

                var criteriaFields = new string[numCriteria];
                var criteriaIndices = new int[numCriteria];
                for (int i = 0; i < numCriteria; i++) {
                    var field = criteria[i, 0];
                    // A missing criteria field name ends the whole enumeration, not just that
                    // column.
                    if (field == null) {
                        yield break;
                    }
                    criteriaFields[i] = field.ToString();
                    criteriaIndices[i] = GetFieldIndex(criteriaFields[i], context);
                }

                if (data is Reference) {
                    var @ref = ((Reference) data).Value;
                    // Data starts one row below the header row.
                    var matchRow = @ref.Top + 1;
                    for (; matchRow <= @ref.Bottom; matchRow++) {
                        bool isMatch = false;
                        for (int criterion = 1; criterion < criteriaRows; criterion++) {
                            bool rowMatch = true;
                            for (int f = 0; f < numCriteria; f++) {
                                var condition = criteria[f, criterion];
                                // An empty condition cell places no condition on its column.
                                if (condition == null)
                                    continue;
                                // A condition on a field the data range doesn't have makes this
                                // condition row fail.
                                if (criteriaIndices[f] == 0) {
                                    rowMatch = false;
                                    break;
                                }

                                // The column is Left plus the 1-based index minus one; for
                                // example, Left 3 and index 2 read column 4.
                                var fieldValue = context.GetCellValue(
                                    @ref.SheetRef, @ref.Left + criteriaIndices[f] - 1,
                                    matchRow) as Base;
                                if (!(new Criterion(condition.ToString()).IsMatch(fieldValue,
                                    context.Locale))) {

                                    rowMatch = false;
                                    break;
                                }
                            }

                            if (rowMatch) {
                                isMatch = true;
                                break;
                            }
                        }

                        // For example, with data B1:D5, fieldIndex 3 and a match on row 4, the
                        // value of D4 is yielded.
                        if (isMatch) {
                            yield return context.GetCellValue(
                                @ref.SheetRef, @ref.Left + fieldIndex - 1, matchRow);
                        }
                    }
                }
            }

            private object data;
            private string[] fieldNames;
        }

        /// <summary>
        /// Evaluates a slice of argument expressions eagerly and drops null results. The results
        /// are then flattened lazily: references, matrices and sequences become their single
        /// values, each converted to Base. When a target type is given, values that fail
        /// TryChangeType are dropped.
        /// </summary>
        private class ValueSequence : IEnumerable<Base>
        {
            public ValueSequence(IList values, EvaluationContext context) : 
                this(values, context, 0, values.Count, null) {
            }

            public ValueSequence(IList values, EvaluationContext context, int from, int to) :
                this(values, context, from, to, null) {
            }

            public ValueSequence(IList values, EvaluationContext context,
                int from, int to, Type targetType) {

                // The loop runs from `from` up to but not including `to`, so the capacity is one
                // larger than needed.
                dataValues = new List<object>(to + 1 - from);
                for (int i = from; i < to; i++) {
                    var value = context.Evaluate(values[i]);
                    if (value != null) {
                        dataValues.Add(value);
                    }
                }

                // The chain is lazy, so every enumeration re-reads the cells through Flatten.
                baseValues = Flatten(context).Select(value => TypeConverter.ToBase(value));
                if (targetType != null) {
                    baseValues = baseValues.Select(value => {
                        return TypeConverter.TryChangeType(value, targetType, context,
                            out object result) ? (Base) result : null;
                    }).Where(value => value != null);
                }

            }

            /// <summary>
            /// An invalid reference ends the flattening, so later arguments aren't read either;
            /// CountValues stops at the same point.
            /// </summary>
            private IEnumerable<object> Flatten(EvaluationContext context) {
                foreach (var dataValue in dataValues) {
                    if (dataValue is Reference) {
                        var @ref = ((Reference) dataValue).Value;
                        if (!@ref.IsValid) {
                            break;
                        }

                        // The cells result may be a collection or a single value, and both are
                        // passed on one value at a time.
                        var cellValues = context.GetCellsValue(@ref);
                        if (cellValues is IEnumerable) {
                            foreach (var cellValue in (IEnumerable)cellValues) {
                                yield return cellValue;
                            }
                        } else {
                            yield return cellValues;
                        }                        
                    } else if (dataValue is Matrix) {
                        var matrix = (Matrix) dataValue;
                        var values = matrix.Value;
                        // The matrix is indexed [column, row] and the outer loop runs over
                        // columns, so a 2×2 matrix yields [0,0], [0,1], [1,0], [1,1].
                        var lastCol = values.GetUpperBound(0);
                        var lastRow = values.GetUpperBound(1);

                        for (var i = values.GetLowerBound(0); i <= lastCol; i++) {
                            for (var j = values.GetLowerBound(1); j <= lastRow; j++) {
                                yield return values[i, j];
                            }
                        }
                    } else if (dataValue is Sequence) {
                        var sequence = (Sequence) dataValue;
                        var values = sequence.Value;
                        for (int i = 0; i < values.Length; i++) {
                            yield return values[i];                            
                        }
                    } else {
                        yield return dataValue;
                    }
                }
            }

            /// <summary>
            /// These are the evaluated arguments before flattening.
            /// </summary>
            internal List<object> Values => dataValues;
            private List<object> dataValues;

            IEnumerator<Base> IEnumerable<Base>.GetEnumerator() {
                return baseValues.GetEnumerator();
            }

            public IEnumerator GetEnumerator() {
                return baseValues.GetEnumerator();
            }

            /// <summary>
            /// Counts values after flattening and type filtering. The first call enumerates and
            /// caches the count, so later cell changes are not reflected.
            /// </summary>
            public int Count {
                get {
                    if (!count.HasValue) {
                        count = baseValues.Count();
                    }
                    return count.Value;
                }
            }
            private int? count;

            /// <summary>
            /// Counts value slots from the shape of each argument without reading cells and ignores
            /// the target type. For example, A1:B3 plus the number 5 counts 6 + 1 = 7.
            /// </summary>
            public int CountAll {
                get {
                    if (!countAll.HasValue) {
                        countAll = CountValues();
                    }
                    return countAll.Value;
                }
            }
            private int? countAll;

            private int CountValues()
            {
                int count = 0;

                for (int i = 0; i < dataValues.Count; i++)
                {
                    object dataValue = dataValues[i];

                    if (dataValue is Reference)
                    {
                        CellRef reference = ((Reference)dataValue).Value;

                        if (reference.IsValid == false)
                            break;

                        count += reference.Width * reference.Height;
                    }
                    else if (dataValue is Matrix)
                    {
                        Matrix matrix = (Matrix)dataValue;
                        count += matrix.Columns * matrix.Rows;
                    }
                    else if (dataValue is Sequence)
                    {
                        Sequence sequence = (Sequence)dataValue;
                        count += sequence.Length;
                    }
                    else
                    {
                        count++;
                    }
                }

                return count;
            }

            private IEnumerable<Base> baseValues;
        }

        private static Dictionary<string, Function> functions;

        /// <summary>
        /// Arguments are the data range, the field and the criteria. The field is resolved before
        /// the criteria, so a bad field error wins. The result is either the first Error or the
        /// lazy sequence of matching values.
        /// </summary>
        private object Evaluate_DGet(EvaluationContext context, List<object> param, string name) {
            var criteria = new CriteriatalRange(param[0], context);
            object field = Evaluate_DField(context, param[1], criteria, name);
            if (field is Error) {
                return field;
            }            

            var criteriaMatrix = Evaluate_Criteria(context, param[2], name);
            if (criteriaMatrix is Error) {
                return criteriaMatrix;
            }
            
            // When field is not an Error, Evaluate_DField always returns an int, so this cast
            // holds.
            return criteria.GetValues(
                (int) field, (object[,]) criteriaMatrix, context);
        }

        /// <summary>
        /// Builds the [column, row] grid that GetValues expects, copying referenced cells into it.
        /// At least one column and two rows (names plus one condition row) are required. A matrix
        /// gets the same check and is passed through unchanged, and any other type gives #VALUE!.
        /// </summary>
        private object Evaluate_Criteria(EvaluationContext context, object param, string name) {
            if (param is Reference) {
                var paramRef = ((Reference) param).Value;
                if (paramRef.Width < 1 || paramRef.Height < 2) {
                    return Error.Value.WithMessage(Strings.Error_InvalidCriteria, name);
                }
                var range = new object[paramRef.Width, paramRef.Height];
                for (int col = paramRef.Left; col <= paramRef.Right; col++) {
                    for (int row = paramRef.Top; row <= paramRef.Bottom; row++) {
                        range[col - paramRef.Left, row - paramRef.Top] =
                            context.GetCellValue(paramRef.SheetRef, col, row);
                    }
                }

                return range;
            } else if (param is Matrix) {
                var paramMatrix = ((Matrix) param).Value;
                var numCriteria = paramMatrix.GetLength(0);
                var criteriaLength = paramMatrix.GetLength(1);
                if (numCriteria < 1 || criteriaLength < 2) {
                    return Error.Value.WithMessage(Strings.Error_InvalidCriteria, name);
                }
                return paramMatrix;
            }

            return Error.Value.WithMessage(Strings.Error_InvalidCriteria, name);
        }

        private object Evaluate_DField(EvaluationContext context, object param,
            CriteriatalRange criteria, string name) {
            // A number is truncated to an index, for example 2.9 gives 2. Text is looked up among
            // the header names, and an unknown name gives 0, so GetValues yields nothing.
            if (param is Text || param is Numeric) {
                return param is Numeric ?
                    Get_Index((Numeric) param) :
                    criteria.GetFieldIndex(((Text) param).Value, context);
            }

            return Error.Value.WithMessage(Strings.Error_InvalidFieldParam, name);
        }

        /// <summary>
        /// Evaluates the argument at index according to its ParamInfo. Sequence and Matrix
        /// parameters may take ranges, Reference parameters must produce a reference, and Criterion
        /// parameters go to EvaluateToCriterion. Any other argument is evaluated as a scalar or as
        /// is, null is replaced by MissingValue and then DefaultValue, errors may be propagated,
        /// and the value is converted to the declared type.
        /// </summary>
        private object EvaluateFunction(EvaluationContext context,
                                        Function function,
                                        IList param,
                                        int index) {
            var functionName = function.Name;
            var value = param[index];
            ParamInfo paramInfo = null;
            Type paramType = null;
            Type paramElementType = null;
            object defaultValue = null;
            object missingValue = null;
            bool scalar = true;
            bool nullable = false;
            if (index < function.Params.Count) {
                paramInfo = function.Params[index];
                if (paramInfo != null) {
                    paramType = paramInfo.Type;
                    paramElementType = paramInfo.ElementType;
                    defaultValue = paramInfo.DefaultValue;
                    missingValue = paramInfo.MissingValue;
                    scalar = paramInfo.IsScalar;
                    nullable = paramInfo.AllowNullValue;
                }
            }

            if (paramType == Types.Sequence) {
                // The range index to index + 1 wraps only this one argument.
                return new Sequence(new ValueSequence(param, context, index, index + 1, paramElementType));
            } else if (paramType == Types.Matrix) {
                var paramRange = context.Evaluate(value);
                if (paramRange is Reference) {
                    var range = ((Reference) paramRange).Value;
                    if (!range.IsValid) {
                        return Error.Ref.WithMessage(Strings.Error_InvalidCellRange);
                    }
                    var matrix = new Base[range.Width, range.Height];
                    for (int col = range.Left; col <= range.Right; col++) {
                        for (int row = range.Top; row <= range.Bottom; row++) {
                            var cellValue = context.GetCellValue(range.SheetRef, col, row);
                            // A cell error aborts the matrix whatever PropagatesErrors says.
                            if (cellValue is Error) {
                                return cellValue;
                            }

                            matrix[col - range.Left, row - range.Top] = (Base) cellValue;
                        }
                    }
                    return new Matrix(matrix);
                } else {
                    // A null non-reference value is returned as null only when the parameter
                    // allows null values.
                    if (paramRange == null) {
                        if (!nullable) {
                            return Error.Value.WithMessage(Strings.Error_MissingFunctionParam, functionName);
                        }
                    } else if (!paramType.IsAssignableFrom(paramRange.GetType()) &&
                        !TypeConverter.TryChangeType(paramRange, paramType,
                            context, out paramRange)) {
                        return Error.Value.WithMessage(Strings.Error_Conversion, functionName);
                    }
                    return paramRange;
                }
            } else if (paramType == Types.Reference) {
                object paramRange = null;
                if (scalar) {
                    paramRange = context.EvaluateToScalar(value);
                } else {
                    paramRange = context.Evaluate(value);
                }
                
                // When errors don't propagate, an Error fails the Reference check below and
                // becomes #VALUE!.
                if (function.PropagatesErrors && paramRange is Error) {
                    return paramRange;
                }

                if (!(paramRange is Reference)) {
                    return Error.Value.WithMessage(Strings.Error_ReferenceExpected);
                }

                return paramRange;
            } else if (paramType == Types.Criterion) {
                return context.EvaluateToCriterion(value);
            }

            object paramValue = null;
            if (scalar) {
                paramValue = context.EvaluateToScalarValue(value);
            } else {
                paramValue = context.Evaluate(value);
            }

            if (paramValue == null) {
                // For example, an argument that evaluates to null with DefaultValue 1 and no
                // MissingValue becomes 1.
                paramValue = missingValue ?? defaultValue;
            }

            if (paramValue == null) {
                // With no declared type, null passes through; with a type, only a nullable
                // parameter accepts it.
                if (paramType != null && !nullable) {
                    return Error.Value.WithMessage(Strings.Error_MissingFunctionParam, functionName);
                }
                return null;
            }

            if (function.PropagatesErrors && paramValue is Error) {
                return paramValue;
            }
            
            if (paramType != null) {
                if (!paramType.IsAssignableFrom(paramValue.GetType()) &&
                    !TypeConverter.TryChangeType(paramValue, paramType, context, out paramValue)) {

                    return Error.Value.WithMessage(Strings.Error_Conversion, functionName);
                }
            }
            return paramValue;
        }

        /// <summary>
        /// Lookups upper-case the name, and an unknown name gives false.
        /// </summary>
        public static bool IsInvariant(string name) {
            return functions.TryGetValue(name.ToUpper(),
                out Function function) && function.IsInvariant;
        }

        public static bool IsVolatile(string name) {
            return functions.TryGetValue(name.ToUpper(),
                out Function function) && function.IsVolatile;
        }

        public static bool IsDynamic(string name) {
            return functions.TryGetValue(name.ToUpper(),
                out Function function) && function.IsDynamic;
        }

        /// <summary>
        /// IsCustom is true for any name not in the built-in table.
        /// </summary>
        public static bool IsCustom(string name) {
            return !functions.ContainsKey(name.ToUpper());
        }

        #region Static methods
        
        private static int Get_Index(object param) {
            // Any argument that isn't a Number throws InvalidCastException here.
            return Get_Index((Number) param);
        }

        private static int Get_Index(Numeric param) {
            // Truncation goes toward zero, so 2.9 gives 2 and -1.5 gives -1.
            return (int) Math.Truncate(param.Value);
        }

        /// <summary>
        /// Values of the same type compare directly, with Text compared case-insensitively through
        /// invariant lower case. Values of different types are ordered by BaseTypesPriority, the
        /// higher priority sorting after, and never compare equal. A type missing from that table
        /// throws ArgumentException.
        /// </summary>
        private static int CompareBases(Base first, Base second) {
            Type type1 = first.GetType();
            Type type2 = second.GetType();
            if (type1 == type2) {
                if (type1 == typeof(Text)) {
                    var value1 = new Text(first.ToString().ToLowerInvariant());
                    var value2 = new Text(second.ToString().ToLowerInvariant());
                    return ((IComparable<Base>) value1).CompareTo(value2);
                }
                return ((IComparable<Base>) first).CompareTo(second);
            } else if (!Types.BaseTypesPriority.ContainsKey(type1) ||
                !Types.BaseTypesPriority.ContainsKey(type2)) {

                throw new ArgumentException();
            } else {
                return Types.BaseTypesPriority[type1] > Types.BaseTypesPriority[type2] ? 1 : -1;
            }
        }
        
        #endregion

        #region Helper Methods

        private static int weekNumber(DateTime date, DayOfWeek firstDayOfWeek, 
            System.Globalization.Calendar cal) {

            // Get the worksheet day of week
            var dayOfWeek = cal.GetDayOfWeek(date);
            // Monday to Wednesday are moved three days forward before GetWeekOfYear is called with
            // FirstFourDayWeek. A Monday is therefore counted in the week of the following
            // Thursday.
            if (dayOfWeek == DayOfWeek.Monday ||
                dayOfWeek == DayOfWeek.Tuesday || dayOfWeek == DayOfWeek.Wednesday) {
                date = date.AddDays(3);
            }

            return cal.GetWeekOfYear(date, System.Globalization.CalendarWeekRule.FirstFourDayWeek,
                firstDayOfWeek);
        }
        
        #endregion
    }
}
