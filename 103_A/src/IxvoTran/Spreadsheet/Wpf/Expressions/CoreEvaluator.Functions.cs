/*
 * Implements the spreadsheet function library behind the expression evaluator. InvokeFunction
 * upper-cases the function name, looks it up in the _functions table, checks the argument count
 * against MinParams and MaxParams, and, for functions flagged EvaluateParams, evaluates the
 * argument nodes into a flat args list padded with parameter defaults. A large switch then passes
 * either that args list or the raw parameter nodes plus the EvaluationContext to one private
 * helper per function. Helpers that need lazy evaluation or range geometry, such as IF, IFERROR,
 * CHOOSE, the lookup family, SORT, FILTER and UNIQUE, read the parameter nodes themselves. Most
 * failures come back as returned Error values carrying a message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
    /// <summary>
    /// Evaluates the spreadsheet functions.
    /// </summary>
    internal sealed partial class CoreEvaluator : IExpressionEvaluator
    {
        #region IExpressionEvaluator Members

        /// <summary>
        /// Evaluates the function.
        /// </summary>
        /// <param name="context">Current evaluation context reference.</param>
        /// <param name="name">Function name.</param>
        /// <param name="parameters">Function parameter collection (nodes to be evaluated).</param>
        /// <returns>Evaluation result.</returns>
        public object InvokeFunction(IExpressionEvaluatorContext context, string name, IList parameters)
        {
            // Both null checks run before the name lookup, so a missing context or parameter list
            // is rejected even for a name this evaluator does not handle.
            if (context == null)
                throw new ArgumentNullException("context");
            if (parameters == null)
                throw new ArgumentNullException("parameters");

            // The interface parameter is cast to the concrete EvaluationContext, which the helpers
            // below need for cell access, locale and finance settings; a different implementation
            // makes this cast throw InvalidCastException.
            EvaluationContext evalContext = (EvaluationContext)context;

            // Upper-casing with the invariant culture makes lookup case-insensitive, so "sum",
            // "Sum" and "SUM" all reach the same table entry and the same case label in the switch
            // below, whatever the current culture is.
            string functionName = name.ToUpperInvariant();
            CoreFunction function;
            // The table entry supplies everything the generic code below needs: the parameter
            // count limits, whether and how arguments are pre-evaluated, error propagation, the
            // aggregate target type and the per-parameter defaults.
            if (!_functions.TryGetValue(functionName, out function))
                return null; // return null (instead of an error) to prevent other evaluators from interpreting the function name...

            // Arity is checked against the table before anything is evaluated. For example, with
            // MinParams 1 and MaxParams 3, calls with zero or four arguments return #N/A naming
            // the function. Several helpers repeat their own count checks; those only see counts
            // this check lets through.
            if (parameters.Count < function.MinParams || function.MaxParams < parameters.Count)
                return Error.NA.WithMessage("Invalid number of arguments in {0}() function.", functionName);

            // BIG PICTURE: evaluate params
            List<object> args = new List<object>();
            // When EvaluateParams is false, args stays empty and the switch case must work from
            // the raw parameter nodes, so such a case must not index args.
            if (function.EvaluateParams)
            {
                // Aggregate functions take a variable number of arguments;
                // ParameterValueEnumerator walks all parameter nodes through the evaluation
                // context and yields their values as one sequence, so a range argument can
                // contribute many items.
                if (function.IsAggregate)
                {
                    foreach (object item in new ParameterValueEnumerator(parameters, evalContext))
                    {
                        object value = item;
                        // Null items are skipped entirely, so they neither reach args nor count
                        // toward COUNT or COUNTA, which simply return args.Count.
                        if (value == null)
                            continue;

                        // For functions flagged PropagatesErrors the first Error met ends the call
                        // and becomes its result; for other functions an Error item continues into
                        // the type conversion below like any other value.
                        if (function.PropagatesErrors && value is Error)
                            return value;

                        // A value already assignable to AggregateParamType is kept unchanged.
                        // Otherwise TryChangeType is attempted, and on success value is replaced
                        // by the converted object through the out parameter.
                        Type paramType = function.AggregateParamType;
                        if (paramType != null && !paramType.IsAssignableFrom(value.GetType()) &&
                            !TypeConverter.TryChangeType(value, paramType, evalContext, out value))
                        {
                            // StrictAggregate turns an unconvertible item into #VALUE! for the
                            // whole call, while non-strict functions simply drop it, so the
                            // function sees only the items that could be converted.
                            if (function.StrictAggregate)
                                return Error.Value.WithMessage("Invalid argument type in {0}() function.", functionName);

                            continue;
                        }

                        // args ends up holding only values of the aggregate type (or any type when
                        // AggregateParamType is null), in enumeration order.
                        args.Add(value);
                    }
                }
                else
                {
                    // Positional functions get exactly one evaluated value per supplied argument,
                    // in order; ValueAt receives the function descriptor and the index so each
                    // slot can be evaluated as that parameter is declared.
                    for (int i = 0; i < parameters.Count; i++)
                    {
                        object value = ValueAt(evalContext, function, parameters, i);

                        // Same error rule as the aggregate path: with PropagatesErrors the first
                        // Error argument, in left-to-right order, is returned before later
                        // arguments are evaluated.
                        if (function.PropagatesErrors && value is Error)
                            return value;

                        args.Add(value);
                    }
                }

                // Set default values
                for (int i = args.Count; i < function.Params.Count; i++)
                    args.Add(function.Params[i].DefaultValue);
            }

            // The cases cast args entries directly, for example (Number)args[0]; this relies on
            // the arity check, the per-parameter evaluation above and the default padding. A value
            // of an unexpected type makes the cast throw InvalidCastException instead of returning
            // an Error.
            switch (functionName)
            {
                #region Math

                case "ABS":
                    return Abs((Number)args[0]);

                case "ACOS":
                    return Acos((Number)args[0]);

                case "ACOSH":
                    return Acosh((Number)args[0]);

                case "AND":
                    return And(args);

                case "ASIN":
                    return Asin((Number)args[0]);

                case "ASINH":
                    return Asinh((Number)args[0]);

                case "ATAN":
                    return Atan((Number)args[0]);

                case "ATANH":
                    return Atanh((Number)args[0]);

                case "ATAN2":
                    return Atan2((Number)args[0], (Number)args[1]);

                case "AVERAGE":
                    return Statistics.Average(args);

                case "AVERAGEIF":
                    // AVERAGEIF and the other criterion functions receive the raw parameters
                    // because they need the criterion object and the positions of the range cells,
                    // not just the flattened values.
                    return AverageIf(function, parameters, evalContext);

                case "CHOOSE":
                    return Choose(function, parameters, evalContext);

                case "COLUMN":
                    return ColumnOf((Reference)args[0], evalContext);

                case "COLUMNS":
                    return Columns(function, parameters, evalContext);

                case "CONCAT":
                    return Concat(functionName, parameters, evalContext);

                case "CONCATENATE":
                    return Concatenate(args);

                case "COS":
                    return Cos((Number)args[0]);

                case "COSH":
                    return Cosh((Number)args[0]);

                case "COUNT":
                    // COUNT and COUNTA both return the size of args; any difference between them
                    // comes only from how their table entries filter and convert items in the
                    // aggregate loop above.
                    return new Number(args.Count);

                case "COUNTA":
                    return new Number(args.Count);

                case "COUNTBLANK":
                    // COUNTBLANK bypasses args and re-enumerates the parameters, because blanks
                    // are exactly what the aggregate loop would have discarded.
                    return CountBlank(parameters, evalContext);

                case "COUNTIF":
                    return CountIf(function, parameters, evalContext);

                case "COUNTIFS":
                    return CountIfs(functionName, parameters, evalContext);

                case "DATE":
                    return MakeDate(args);

                case "DATEDIF":
                    // The interval code for DATEDIF is the third argument; validation of the two
                    // dates and the code happens inside DateDif.
                    return DateDif((Date)args[0], (Date)args[1], (Text)args[2], functionName);

                case "DAY":
                    // Date converts to DateTime through an explicit conversion; Day is the day of
                    // the month, 1 to 31.
                    return new Number(((DateTime)(Date)args[0]).Day);

                case "DAYS360":
                    // The third argument is truncated to an int before it reaches
                    // Statistics.Days360, which also receives the evaluation locale.
                    return new Number(Statistics.Days360((Date)args[0], (Date)args[1], IntValue(args[2]), evalContext.Locale));

                case "DAYSINYEAR":
                    return DaysInYear((Date)args[0], (Date)args[1], IntValue(args[2]), evalContext, functionName);

                case "DAVERAGE":
                    // The D-functions share Database, which collects the selected database values
                    // through DatabaseValues and passes them to the lambda; DCOUNT and DCOUNTA
                    // both count every value handed over.
                    return Database(evalContext, args, functionName, values => Statistics.Average(values));

                case "DCOUNT":
                    return Database(evalContext, args, functionName, values => new Number(values.Count()));

                case "DCOUNTA":
                    return Database(evalContext, args, functionName, values => new Number(values.Count()));

                case "DGET":
                    // DGET uses its own path because it must return one record's value and report
                    // zero or several matches as errors.
                    return DGet(evalContext, args, functionName);

                case "DMAX":
                    return Database(evalContext, args, functionName, values => Statistics.Max(values));

                case "DMIN":
                    return Database(evalContext, args, functionName, values => Statistics.Min(values));

                case "DPRODUCT":
                    return Database(evalContext, args, functionName, values => Statistics.Product(values));

                case "DSTDEV":
                    return Database(evalContext, args, functionName, values => Statistics.Stdev(functionName, values));

                case "DSTDEVP":
                    return Database(evalContext, args, functionName, values => Statistics.Stdevp(values));

                case "DSUM":
                    return Database(evalContext, args, functionName, values => Statistics.Sum(values));

                case "DVAR":
                    return Database(evalContext, args, functionName, values => Statistics.Var(functionName, values));

                case "DVARP":
                    return Database(evalContext, args, functionName, values => Statistics.Varp(functionName, values));

                case "DB":
                    // DB truncates its life and month arguments to int here, while the period
                    // stays a Number; range checks happen in Db.
                    return Db((Numeric)args[0], (Numeric)args[1], IntValue(args[2]), (Number)args[3], IntValue(args[4]), functionName);

                case "DDB":
                    return Ddb((Numeric)args[0], (Numeric)args[1], (Number)args[2], (Number)args[3], (Number)args[4], functionName);

                case "DECIMAL":
                    return Decimal((Text)args[0], IntValue(args[1]));

                case "DEGREES":
                    return Degrees((Number)args[0]);

                case "EVEN":
                    return Even((Number)args[0]);

                case "EXACT":
                    return Exact((Text)args[0], (Text)args[1]);

                case "EXP":
                    return Exp((Number)args[0]);

                case "FACT":
                    return Fact((Number)args[0]);

                case "FALSE":
                    return Logical.False;

                case "FIND":
                    // FIND takes its start position already converted to int; SEARCH below
                    // receives a Number instead and converts it inside Search.
                    return Find((Text)args[0], (Text)args[1], IntValue(args[2]));

                case "FIXED":
                    return Fixed((Number)args[0], (Number)args[1], (Logical)args[2], evalContext);

                case "FV":
                    return Fv((Numeric)args[0], (Number)args[1], (Numeric)args[2], (Numeric)args[3], (Number)args[4], functionName);

                case "HLOOKUP":
                    return Hlookup(function, functionName, parameters, evalContext, context);

                case "HOUR":
                    // HOUR, MINUTE and SECOND read the TimeSpan components, not totals, so a time
                    // of 25 hours and 30 minutes gives HOUR 1 because the whole day is held in the
                    // Days component.
                    return new Number(((TimeSpan)(Time)args[0]).Hours);

                case "INDEX":
                    return Index(function, functionName, parameters, evalContext);

                case "INDIRECT":
                    // INDIRECT gets both context objects: the interface for the workbook's named
                    // ranges and the evaluation context for the current sheet name and dependency
                    // tracking.
                    return Indirect((Text)args[0], context, evalContext);

                case "INT":
                    return Int((Number)args[0]);

                case "IRR":
                    return Irr(functionName, parameters, args, evalContext);

                case "ISBLANK":
                    return IsBlank(args);

                case "ISERR":
                    return IsErr(args);

                case "ISERROR":
                    return IsError(args);

                case "ISLOGICAL":
                    return IsLogical(args);

                case "ISNA":
                    return IsNA(args);

                case "ISNONTEXT":
                    return IsNonText(args);

                case "ISNUMBER":
                    return IsNumber(args);

                case "ISTEXT":
                    return IsText(args);

                case "LEFT":
                    return Left((Text)args[0], (Number)args[1]);

                case "LEN":
                    // LEN counts UTF-16 code units of the string, so a character outside the basic
                    // plane counts as two.
                    return new Number(((Text)args[0]).Value.Length);

                case "LN":
                    return Ln((Number)args[0]);

                case "LOG":
                    return Log((Number)args[0], (Number)args[1]);

                case "LOG10":
                    return Log10((Number)args[0]);

                case "LOWER":
                    return Lower((Text)args[0], evalContext);

                case "MAX":
                    return Statistics.Max(args);

                case "MID":
                    return Mid((Text)args[0], (Number)args[1], (Number)args[2]);

                case "MIN":
                    return Statistics.Min(args);

                case "MINUTE":
                    return new Number(((TimeSpan)(Time)args[0]).Minutes);

                case "MOD":
                    return Mod((Number)args[0], (Number)args[1]);

                case "MONTH":
                    return Month((Date)args[0]);

                case "N":
                    return N(args);

                case "NA":
                    return Error.NA;

                case "NOT":
                    return Not((Logical)args[0]);

                case "NOW":
                    // NOW and TODAY are properties that read the system clock each time they are
                    // evaluated.
                    return Now;

                case "NPER":
                    return Nper((Numeric)args[0], (Numeric)args[1], (Numeric)args[2], (Numeric)args[3], (Number)args[4], functionName);

                case "NPV":
                    return Npv((Numeric)args[0], functionName, parameters, evalContext);

                case "ODD":
                    return Odd((Number)args[0]);

                case "OR":
                    return Or(args);

                case "PI":
                    return Number.PI;

                case "PMT":
                    return Pmt((Numeric)args[0], (Number)args[1], (Numeric)args[2], (Numeric)args[3], (Number)args[4], functionName);

                case "POWER":
                    return Power((Number)args[0], (Number)args[1]);

                case "PRODUCT":
                    return Statistics.Product(args);

                case "PROPER":
                    return Proper((Text)args[0], evalContext);

                case "PV":
                    return Pv((Numeric)args[0], (Number)args[1], (Numeric)args[2], (Numeric)args[3], (Number)args[4], functionName);

                case "RADIANS":
                    return Radians((Number)args[0]);

                case "RATE":
                    return Rate((Number)args[0], (Numeric)args[1], (Numeric)args[2],
                        (Numeric)args[3], (Number)args[4], (Numeric)args[5], evalContext, functionName);

                case "REPLACE":
                    return Replace((Text)args[0], (Number)args[1], (Number)args[2], (Text)args[3]);

                case "REPT":
                    return Rept((Text)args[0], (Number)args[1]);

                case "RIGHT":
                    return Right((Text)args[0], (Number)args[1]);

                case "ROUND":
                    return Round((Number)args[0], (Number)args[1]);

                case "ROWS":
                    return Rows(parameters, evalContext);

                case "SECOND":
                    return new Number(((TimeSpan)(Time)args[0]).Seconds);

                case "SIGN":
                    return Sign((Number)args[0]);

                case "SIN":
                    return Sin((Number)args[0]);

                case "SINH":
                    return Sinh((Number)args[0]);

                case "SLN":
                    return Sln((Numeric)args[0], (Numeric)args[1], (Number)args[2], functionName);

                case "SQRT":
                    return Sqrt((Number)args[0]);

                case "STDEV":
                    return Statistics.Stdev(functionName, args);

                case "STDEVP":
                    return Statistics.Stdevp(args);

                case "SUBSTITUTE":
                    return Substitute((Text)args[0], (Text)args[1], (Text)args[2], (Number)args[3]);

                case "SUM":
                    return Statistics.Sum(args);

                case "SUMIF":
                    return SumIf(function, parameters, evalContext);

                case "SUMIFS":
                    return SumIfs(functionName, parameters, evalContext);

                case "SUBTOTAL":
                    return Subtotal(function, functionName, parameters, evalContext);

                case "SYD":
                    return Syd((Numeric)args[0], (Numeric)args[1], (Number)args[2], (Number)args[3], functionName);

                case "T":
                    return T(args);

                case "TAN":
                    return Tan((Number)args[0]);

                case "TANH":
                    return Tanh((Number)args[0]);

                case "TEXTJOIN":
                    return TextJoin(function, functionName, parameters, evalContext);

                case "TIME":
                    return MakeTime((Number)args[0], (Number)args[1], (Number)args[2]);

                case "TODAY":
                    return Today;

                case "TRIM":
                    return Trim((Text)args[0]);

                case "TRUE":
                    return Logical.True;

                case "TRUNC":
                    return Trunc((Number)args[0], (Number)args[1]);

                case "UPPER":
                    return Upper((Text)args[0], evalContext);

                case "VALUE":
                    return Value((Text)args[0], evalContext);

                case "VAR":
                    return Statistics.Var(functionName, args);

                case "VARP":
                    return Statistics.Varp(functionName, args);

                case "VLOOKUP":
                    return Vlookup(function, functionName, parameters, evalContext, context);

                case "WEEKDAY":
                    return Weekday((Date)args[0], (Number)args[1]);

                case "YEAR":
                    return Year((Date)args[0]);

                case "TEXT":
                    return FormatText((Numeric)args[0], (Text)args[1], evalContext);

                case "MATCH":
                    return Match(function, functionName, parameters, evalContext);

                case "ADDRESS":
                    return Address((Number)args[0], (Number)args[1], (Number)args[2], (Logical)args[3], (Text)args[4]);

                case "CEILING":
                    return Ceiling(parameters, (Number)args[0], (Number)args[1], (Number)args[2]);

                case "CHAR":
                    return Char((Number)args[0]);

                case "CODE":
                    return Code((Text)args[0]);

                case "EOMONTH":
                    return EOMonth((Date)args[0], (Number)args[1]);

                case "FLOOR":
                    return Floor(parameters, (Number)args[0], (Number)args[1], (Number)args[2]);

                case "GCD":
                    return Gcd(args);

                case "ISEVEN":
                    return IsEven((Number)args[0]);

                case "ISODD":
                    return IsOdd((Number)args[0]);

                case "LCM":
                    return Lcm(args);

                case "LOOKUP":
                    return Lookup(functionName, parameters, evalContext, context);

                case "MMULT":
                    return MMult((Matrix)args[0], (Matrix)args[1], evalContext);

                case "MUNIT":
                    return MUnit((Number)args[0]);

                case "MROUND":
                    return Mround((Number)args[0], (Number)args[1]);

                case "NETWORKDAYS":
                    return NetworkDays((Date)args[0], (Date)args[1], (Sequence)args[2], (Sequence)args[3], functionName);

                case "OFFSET":
                    return Offset(args, evalContext);

                case "PERMUT":
                    return Permut((Number)args[0], (Number)args[1]);

                case "COMBIN":
                    return Combin((Number)args[0], (Number)args[1]);

                case "QUOTIENT":
                    return Quotient((Number)args[0], (Number)args[1]);

                case "RAND":
                    // RAND returns whatever Functions.Rand produces on each evaluation; no value
                    // is cached between recalculations here.
                    return new Number(Functions.Rand());

                case "RANDBETWEEN":
                    return RandBetween((Number)args[0], (Number)args[1]);

                case "ROMAN":
                    // ROMAN truncates its argument to an int before Roman checks the 0 to 3999
                    // range.
                    return Roman(IntValue(args[0]));

                case "ROUNDDOWN":
                    return RoundDown((Number)args[0], (Number)args[1]);

                case "ROUNDUP":
                    return RoundUp((Number)args[0], (Number)args[1]);

                case "ROW":
                    return RowOf((Reference)args[0], evalContext);

                case "SQRTPI":
                    return Sqrtpi((Number)args[0]);

                case "WEEKNUM":
                    return WeekNum((Date)args[0], (Number)args[1], evalContext);

                case "WORKDAY":
                    // WORKDAY's day count is truncated to int; the holiday and weekend arguments
                    // must arrive as Sequence values for the casts to succeed.
                    return WorkDay((Date)args[0], IntValue(args[1]), (Sequence)args[2], (Sequence)args[3], functionName);

                case "ARABIC":
                    return Arabic((Text)args[0]);

                case "BASE":
                    return BaseConvert(args);

                #endregion

                #region Logical

                case "IF":
                    return If(function, parameters, evalContext);

                #endregion

                #region Statistical

                case "SUMPRODUCT":
                    return SumProduct(functionName, parameters, evalContext);

                case "SUMSQ":
                    return SumSq(args);

                case "TYPE":
                    // TYPE reports a numeric code chosen by the runtime type of the evaluated
                    // argument; see ExpressionType.
                    return ExpressionType(args);

                case "MEDIAN":
                    return Median(args);

                case "STANDARDIZE":
                    return Standardize((Number)args[0], (Number)args[1], (Numeric)args[2], functionName);

                #endregion

                #region Extended conversions

                case "BIN2DEC":
                    return Bin2Dec(args);

                case "BIN2HEX":
                    return Bin2Hex(args);

                case "BIN2OCT":
                    return Bin2Oct(args);

                case "BITAND":
                    return BitAnd((Number)args[0], (Number)args[1]);

                case "BITLSHIFT":
                    return BitLShift((Number)args[0], (Number)args[1]);

                case "BITRSHIFT":
                    return BitRShift((Number)args[0], (Number)args[1]);

                case "BITOR":
                    return BitOr((Number)args[0], (Number)args[1]);

                case "BITXOR":
                    return BitXor((Number)args[0], (Number)args[1]);

                case "DATEDIFF":
                    return DateDifference((Date)args[0], (Date)args[1]);

                case "DEC2BIN":
                    return Dec2Bin(args);

                case "DEC2HEX":
                    return Dec2Hex(args);

                case "DEC2OCT":
                    return Dec2Oct(args);

                case "DELTA":
                    return Delta((Number)args[0], (Number)args[1]);

                case "EDATE":
                    return EDate((Date)args[0], (Number)args[1]);

                case "ERRORTYPE":
                    // ERRORTYPE only works if this function is not flagged PropagatesErrors,
                    // otherwise the Error argument would have been returned before reaching this
                    // case; a non-error argument yields #N/A.
                    if (!(args[0] is Error))
                    {
                        return Error.NA.WithMessage("Value is not a valid error code");
                    }

                    return new Number(((Error)args[0]).Code);

                case "FACTDOUBLE":
                    return FactDouble((Number)args[0]);

                case "FORMULA":
                    return Formula((Reference)args[0], evalContext);

                case "GESTEP":
                    return GeStep((Number)args[0], (Number)args[1]);

                case "HEX2BIN":
                    return Hex2Bin(args);

                case "HEX2DEC":
                    return Hex2Dec(args);

                case "HEX2OCT":
                    return Hex2Oct(args);

                case "HYPERLINK":
                    return Hyperlink((Text)args[0], (Text)args[1], evalContext);

                case "IFNA":
                    // IFNA and IFERROR evaluate their own nodes, so the fallback in parameters[1]
                    // is evaluated only when it is needed; with only one argument the error is
                    // replaced by Blank.
                    var ifNaArg = evalContext.EvaluateToScalarValue(parameters[0]);
                    if (Error.NA.Equals(ifNaArg))
                    {
                        if (parameters.Count > 1)
                            return evalContext.EvaluateToScalarValue(parameters[1]);
                        return Blank.Instance;
                    }

                    return ifNaArg;

                case "IFERROR":
                    // Unlike IFNA, which matches #N/A alone, any Error value triggers the fallback
                    // here.
                    var ifErrorArg = evalContext.EvaluateToScalarValue(parameters[0]);
                    if (ifErrorArg is Error)
                    {
                        if (parameters.Count > 1)
                            return evalContext.EvaluateToScalarValue(parameters[1]);
                        return Blank.Instance;
                    }

                    return ifErrorArg;

                case "ISFORMULA":
                    return IsFormula((Reference)args[0], evalContext);

                case "ISREF":
                    // Evaluate is used instead of EvaluateToScalarValue so a range argument stays
                    // a Reference and can be recognised.
                    var isRefVal = evalContext.Evaluate(parameters[0]);
                    return new Logical(isRefVal is Reference);

                case "MAXA":
                    return MaxAsNumeric(args);

                case "MINA":
                    return MinAsNumeric(args);

                case "OCT2BIN":
                    return Oct2Bin(args);

                case "OCT2DEC":
                    return Oct2Dec(args);

                case "OCT2HEX":
                    return Oct2Hex(args);

                case "SEARCH":
                    return Search((Text)args[0], (Text)args[1], (Number)args[2]);

                case "SHEET":
                    return Sheet(functionName, parameters, evalContext);

                case "SHEETS":
                    return Sheets((Reference)args[0], evalContext);

                case "SORT":
                    return Sort(functionName, parameters, evalContext, context);

                case "FILTER":
                    return Filter(functionName, parameters, evalContext, context);

                case "UNIQUE":
                    return Unique(functionName, parameters, evalContext, context);

                case "XLOOKUP":
                    return XLookup(functionName, parameters, evalContext, context);

                #endregion

                // Reached for a name that is in _functions but has no case here; null then behaves
                // like the unknown-name return above.
                default:
                    return null;
            }
        }

        #endregion

        /// <summary>
        /// FILTER(array, include, [if_empty]): the source block is copied into a Base[column, row]
        /// buffer, each row whose entry in the first column of include is TRUE is kept, and kept
        /// rows are returned in source order as a new Matrix. Example: a 2-column, 3-row block with
        /// include {TRUE; FALSE; TRUE} returns source rows 0 and 2 as a 2x2 matrix.
        /// </summary>
        private object Filter(string name, IList parameters, EvaluationContext evalContext, IExpressionEvaluatorContext context)
        {
            if (parameters.Count < 2 || parameters.Count > 3)
                return Error.Value.WithMessage("Invalid number of arguments in {0}() function.", name);

            // array is evaluated with Evaluate so a range stays a Reference and can be read cell
            // by cell below; include goes through EvaluateMatrix so a range or array literal can
            // arrive as a Matrix.
            object array = null, include = null, ifEmpty = null;
            // Any exception from evaluating the three arguments is turned into #VALUE! instead of
            // escaping to the caller.
            try
            {
                // It is OK if array is not a range or if include is not a range (but an array instead)
                array = evalContext.Evaluate(parameters[0]);
                include = evalContext.EvaluateMatrix(parameters[1]);

                if (parameters.Count > 2)
                {
                    ifEmpty = evalContext.EvaluateToScalarValue(parameters[2]);
                }
            }
            catch (Exception)
            {
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
            }

            // Only a Reference or a Matrix can be filtered; a scalar array argument is rejected.
            if (!(array is Matrix) && !(array is Reference))
            {
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
            }

            if (!(include is Matrix))
            {
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
            }

            Reference sourceRef = null;
            Matrix sourceMx = null;
            int fromCol = 0, fromRow = 0;
            int toCol = 0, toRow = 0;

            // For a Reference the bounds are absolute sheet coordinates; for a Matrix they are
            // zero-based, which is why only the reference branch below subtracts fromCol and
            // fromRow.
            if (array is Reference)
            {
                sourceRef = (Reference)array;
                if (!sourceRef.Value.IsValid)
                    return Error.Ref.WithMessage(Errors.Reference);

                fromCol = sourceRef.Value.Left;
                fromRow = sourceRef.Value.Top;

                toCol = sourceRef.Value.Right;
                toRow = sourceRef.Value.Bottom;
            }
            else if (array is Matrix)
            {
                sourceMx = (Matrix)array;

                fromCol = fromRow = 0;
                toCol = sourceMx.Columns - 1;
                toRow = sourceMx.Rows - 1;
            }

            // Width and height are inclusive, so bounds 3..5 give three columns; an empty block
            // returns #VALUE!.
            int colCount = toCol - fromCol + 1;
            int rowCount = toRow - fromRow + 1;
            if (colCount < 1 || rowCount < 1)
            {
                return Error.Value.WithMessage("Invalid argument range in {0}() function.", name);
            }

            Matrix includeMtx = (Matrix)include;
            // include must have one row per source row; its column count is not compared, and only
            // its column 0 is read below.
            if (includeMtx.Rows != rowCount)
            {
                return Error.Ref.WithMessage(Errors.Reference);
            }

            // Buffer slots for blank or unstored cells remain null and come out as null entries in
            // the result Matrix.
            var sourceArray = new Base[colCount, rowCount];

            // Read source cells (only initialized ones)
            // All these cells will be tracked by the evaluation context
            if (sourceMx == null)
            {
                Worksheet sheet = evalContext.GetSheet(sourceRef.Value.SheetRef);
                // When the context does not know the referenced sheet, the current worksheet's
                // storage is scanned instead.
                if (sheet == null)
                    sheet = context.CurrentWorksheet;
                foreach (var store in sheet.CellStorage.GetRange(fromCol, fromRow, toCol, toRow))
                {
                    var value = (Base)evalContext.GetCellValue(sourceRef.Value.SheetRef, store.Column, store.Row);
                    if (value is Blank)
                        continue;

                    // Absolute cell coordinates become buffer offsets: a cell at column 5, row 10
                    // of a range starting at column 3, row 8 goes to sourceArray[2, 2].
                    int col = store.Column - fromCol;
                    int row = store.Row - fromRow;
                    sourceArray[col, row] = value;
                }
            }
            else
            {
                // For a Matrix the loop bounds start at 0, so c and r are already valid buffer
                // indexes.
                for (int r = fromRow; r <= toRow; r++)
                {
                    for (int c = fromCol; c <= toCol; c++)
                    {
                        var v = sourceMx.Value[c, r];
                        if (v is Blank)
                            continue;

                        sourceArray[c, r] = v;
                    }
                }
            }

            var included = new List<int>();
            for (var r = 0; r < rowCount; r++)
            {
                // Each include entry is cast to Logical and then to bool; the casts have no Error
                // fallback, so include must hold logical values.
                if ((bool)(Logical)includeMtx.Value[0, r])
                {
                    included.Add(r);
                }
            }

            // When no row is selected the supplied if_empty value is returned if there is one,
            // otherwise #N/A.
            if (included.Count == 0)
            {
                return ifEmpty != null ? ifEmpty : Error.NA.WithMessage("Invalid argument range in {0}() function.", name);
            }

            // The result keeps every source column and just the selected rows, in the order
            // collected in included.
            var result = new Base[colCount, included.Count];
            for (int r = 0; r < included.Count; r++)
            {
                for (int c = 0; c < colCount; c++)
                {
                    result[c, r] = sourceArray[c, included[r]];
                }
            }

            return new Matrix(result);
        }

        /// <summary>
        /// SORT(array, [sort_index], [sort_order], [by_col]): reads the block into a buffer like
        /// FILTER, sorts an array of row (or column) indexes with Array.Sort using CompareValues on
        /// the key column (or key row), and builds a new Matrix in that order. sort_order
        /// multiplies the comparison, so 1 sorts ascending and -1 descending.
        /// </summary>
        private object Sort(string name, IList parameters, EvaluationContext evalContext, IExpressionEvaluatorContext context)
        {
            if (parameters.Count < 1 || parameters.Count > 4)
                return Error.Value.WithMessage("Invalid number of arguments in {0}() function.", name);

            object array = null;
            int sortIndex, sortOrder;
            bool byCol;
            try
            {
                array = evalContext.Evaluate(parameters[0]);

                // sort_index is one-based in the formula; subtracting 1 turns the default of 1
                // into buffer column 0.
                if (parameters.Count > 1)
                    sortIndex = IntValue(evalContext.Evaluate(parameters[1])) - 1;
                else
                    sortIndex = 0;

                // Any integer is accepted for sort_order because it only scales the comparison; 2
                // acts like 1, and 0 makes every pair compare equal, leaving the order to
                // Array.Sort.
                if (parameters.Count > 2)
                    sortOrder = IntValue(evalContext.Evaluate(parameters[2]));
                else
                    sortOrder = 1;

                // by_col must evaluate to a Logical; a failed cast is caught below and reported as
                // #VALUE!.
                if (parameters.Count > 3)
                    byCol = (bool)(Logical)evalContext.EvaluateToScalarValue(parameters[3]);
                else
                    byCol = false;
            }
            catch (Exception)
            {
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
            }

            if (!(array is Matrix) && !(array is Reference))
            {
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
            }

            Reference sourceRef = null;
            Matrix sourceMx = null;
            int fromCol = 0, fromRow = 0;
            int toCol = 0, toRow = 0;

            if (array is Reference)
            {
                sourceRef = (Reference)array;
                if (!sourceRef.Value.IsValid)
                    return Error.Ref.WithMessage(Errors.Reference);

                fromCol = sourceRef.Value.Left;
                fromRow = sourceRef.Value.Top;

                toCol = sourceRef.Value.Right;
                toRow = sourceRef.Value.Bottom;
            }
            else if (array is Matrix)
            {
                sourceMx = (Matrix)array;

                fromCol = fromRow = 0;
                toCol = sourceMx.Columns - 1;
                toRow = sourceMx.Rows - 1;
            }

            int colCount = toCol - fromCol + 1;
            int rowCount = toRow - fromRow + 1;
            if (colCount < 1 || rowCount < 1)
            {
                return Error.Value.WithMessage("Invalid argument range in {0}() function.", name);
            }

            // Key checks: with three columns and by_col FALSE, sort_index 4 (key 3) is rejected;
            // with by_col TRUE the bound is the row count instead. Messages report the one-based
            // index again.
            if (sortIndex < 0)
                return Error.Value.WithMessage("Invalid argument {0}.", sortIndex + 1);
            if (sortIndex >= colCount && !byCol)
                return Error.Value.WithMessage("Invalid argument {0}.", sortIndex + 1);
            if (sortIndex >= rowCount && byCol)
                return Error.Value.WithMessage("Invalid argument {0}.", sortIndex + 1);

            // As in FILTER, the buffer is indexed [column, row] relative to the block's top-left,
            // with null for cells that are blank or not stored.
            var sourceArray = new Base[colCount, rowCount];

            // Read source cells (only initialized ones)
            // All these cells will be tracked by the evaluation context
            if (sourceMx == null)
            {
                Worksheet sheet = evalContext.GetSheet(sourceRef.Value.SheetRef);
                if (sheet == null)
                    sheet = context.CurrentWorksheet;
                foreach (var store in sheet.CellStorage.GetRange(fromCol, fromRow, toCol, toRow))
                {
                    var value = (Base)evalContext.GetCellValue(sourceRef.Value.SheetRef, store.Column, store.Row);
                    if (value is Blank)
                        continue;

                    int col = store.Column - fromCol;
                    int row = store.Row - fromRow;
                    sourceArray[col, row] = value;
                }
            }
            else
            {
                for (int r = fromRow; r <= toRow; r++)
                {
                    for (int c = fromCol; c <= toCol; c++)
                    {
                        var v = sourceMx.Value[c, r];
                        if (v is Blank)
                            continue;

                        sourceArray[c, r] = v;
                    }
                }
            }

            // Row sorting is the default; the column branch below handles by_col TRUE.
            if (!byCol)
            {
                // s is a permutation of row numbers; sorting it instead of the rows keeps the
                // cells of each row together. Array.Sort is not stable, so rows with equal keys
                // can change their relative order.
                var s = new int[rowCount];
                for (int i = 0; i < rowCount; i++)
                    s[i] = i;

                // Example: key values {3, 1, 2} with sortOrder 1 sort s to {1, 2, 0}, so result
                // row 0 is source row 1.
                Array.Sort(s, (r1, r2) => CompareValues(sourceArray[sortIndex, r1], sourceArray[sortIndex, r2]) * sortOrder);

                // Output row r is copied from source row s[r], every column included.
                var arr = new Base[colCount, rowCount];
                for (int r = 0; r < rowCount; r++)
                    for (int c = 0; c < colCount; c++)
                        arr[c, r] = sourceArray[c, s[r]];

                return new Matrix(arr);
            }

            // Column variant: k is a permutation of column numbers ordered by the values in row
            // sortIndex.
            var k = new int[colCount];
            for (int i = 0; i < colCount; i++)
                k[i] = i;

            // Example: key-row values {b, c, a} ascending give k = {2, 0, 1}, so result column 0
            // is source column 2.
            Array.Sort(k, (c1, c2) => CompareValues(sourceArray[c1, sortIndex], sourceArray[c2, sortIndex]) * sortOrder);

            var sorted = new Base[colCount, rowCount];
            for (int r = 0; r < rowCount; r++)
                for (int c = 0; c < colCount; c++)
                    sorted[c, r] = sourceArray[k[c], r];

            return new Matrix(sorted);
        }

        /// <summary>
        /// UNIQUE(array, [by_col], [exactly_once]): after buffering the block like FILTER, each row
        /// (or column) is compared cell by cell against every row already kept, and only the first
        /// occurrence of each distinct row is kept. With exactly_once, every kept row that appears
        /// again later is removed at the end. The comparison work grows with the square of the row
        /// count.
        /// </summary>
        private object Unique(string name, IList parameters, EvaluationContext evalContext, IExpressionEvaluatorContext context)
        {
            if (parameters.Count < 1 || parameters.Count > 3)
                return Error.Value.WithMessage("Invalid number of arguments in {0}() function.", name);

            object array = null;
            bool byCol, exactlyOnce;
            try
            {
                array = evalContext.Evaluate(parameters[0]);

                // by_col and exactly_once must evaluate to Logical values; a failed cast is caught
                // below and becomes #VALUE!.
                if (parameters.Count > 1)
                    byCol = (bool)(Logical)evalContext.EvaluateToScalarValue(parameters[1]);
                else
                    byCol = false;

                if (parameters.Count > 2)
                    exactlyOnce = (bool)(Logical)evalContext.EvaluateToScalarValue(parameters[2]);
                else
                    exactlyOnce = false;
            }
            catch (Exception)
            {
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
            }

            if (!(array is Matrix) && !(array is Reference))
            {
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
            }

            Reference sourceRef = null;
            Matrix sourceMx = null;
            int fromCol = 0, fromRow = 0;
            int toCol = 0, toRow = 0;

            if (array is Reference)
            {
                sourceRef = (Reference)array;
                if (!sourceRef.Value.IsValid)
                    return Error.Ref.WithMessage(Errors.Reference);

                fromCol = sourceRef.Value.Left;
                fromRow = sourceRef.Value.Top;

                toCol = sourceRef.Value.Right;
                toRow = sourceRef.Value.Bottom;
            }
            else if (array is Matrix)
            {
                sourceMx = (Matrix)array;

                fromCol = fromRow = 0;
                toCol = sourceMx.Columns - 1;
                toRow = sourceMx.Rows - 1;
            }

            int colCount = toCol - fromCol + 1;
            int rowCount = toRow - fromRow + 1;
            if (colCount < 1 || rowCount < 1)
            {
                return Error.Value.WithMessage("Invalid argument range in {0}() function.", name);
            }

            var sourceArray = new Base[colCount, rowCount];

            if (sourceMx == null)
            {
                Worksheet sheet = evalContext.GetSheet(sourceRef.Value.SheetRef);
                if (sheet == null)
                    sheet = context.CurrentWorksheet;
                foreach (var store in sheet.CellStorage.GetRange(fromCol, fromRow, toCol, toRow))
                {
                    var value = (Base)evalContext.GetCellValue(sourceRef.Value.SheetRef, store.Column, store.Row);
                    if (value is Blank)
                        continue;

                    sourceArray[store.Column - fromCol, store.Row - fromRow] = value;
                }
            }
            else
            {
                for (int r = fromRow; r <= toRow; r++)
                {
                    for (int c = fromCol; c <= toCol; c++)
                    {
                        var v = sourceMx.Value[c, r];
                        if (v is Blank)
                            continue;

                        sourceArray[c, r] = v;
                    }
                }
            }

            // unique holds source row indexes of first occurrences in scan order; duplicates,
            // created only for exactly_once, collects indexes of kept rows that were seen again.
            var unique = new List<int>();
            List<int> duplicates = null;
            if (exactlyOnce)
                duplicates = new List<int>();

            // Row mode is the default; column mode below mirrors it with rows and columns swapped.
            if (!byCol)
            {
                for (int r = 0; r < rowCount; r++)
                {
                    bool isNew = true;
                    // Two rows are equal only when every column compares to 0 with CompareValues;
                    // the first differing column ends the inner comparison.
                    for (int i = 0; i < unique.Count; i++)
                    {
                        int other = unique[i];
                        bool differs = false;
                        for (int c = 0; c < colCount; c++)
                        {
                            if (CompareValues(sourceArray[c, r], sourceArray[c, other]) != 0)
                            {
                                differs = true;
                                break;
                            }
                        }

                        // The current row matches the earlier kept row other, so it is not added;
                        // the earlier index is what gets recorded as a duplicate.
                        if (!differs)
                        {
                            isNew = false;
                            if (duplicates != null)
                                duplicates.Add(other);
                            break;
                        }
                    }

                    // A row that differs from all rows kept so far becomes a new first occurrence.
                    if (isNew)
                        unique.Add(r);
                }

                // List.Remove deletes the first matching entry and does nothing for an index
                // already removed, so a row seen three times is removed once. Example: rows A, B,
                // A give unique {0, 1} and duplicates {0}, leaving only B.
                if (duplicates != null)
                {
                    foreach (int duplicate in duplicates)
                        unique.Remove(duplicate);
                }

                // When every row repeats, for example A, A with exactly_once, nothing is left and
                // #N/A is returned.
                if (unique.Count == 0)
                    return Error.NA.WithMessage("Invalid argument range in {0}() function.", name);

                // The result keeps every column and just the kept rows, in first-occurrence order.
                var rows = new Base[colCount, unique.Count];
                for (int r = 0; r < unique.Count; r++)
                    for (int c = 0; c < colCount; c++)
                        rows[c, r] = sourceArray[c, unique[r]];

                return new Matrix(rows);
            }

            // Column mode: columns are compared over every row, and kept columns are returned in
            // first-occurrence order.
            for (int c = 0; c < colCount; c++)
            {
                bool isNew = true;
                for (int i = 0; i < unique.Count; i++)
                {
                    int other = unique[i];
                    bool differs = false;
                    for (int r = 0; r < rowCount; r++)
                    {
                        if (CompareValues(sourceArray[c, r], sourceArray[other, r]) != 0)
                        {
                            differs = true;
                            break;
                        }
                    }

                    if (!differs)
                    {
                        isNew = false;
                        if (duplicates != null)
                            duplicates.Add(other);
                        break;
                    }
                }

                if (isNew)
                    unique.Add(c);
            }

            if (duplicates != null)
            {
                foreach (int duplicate in duplicates)
                    unique.Remove(duplicate);
            }

            // Same empty-result rule as in row mode: no surviving column gives #N/A.
            if (unique.Count == 0)
                return Error.NA.WithMessage("Invalid argument range in {0}() function.", name);

            var columns = new Base[unique.Count, rowCount];
            for (int c = 0; c < unique.Count; c++)
                for (int r = 0; r < rowCount; r++)
                    columns[c, r] = sourceArray[unique[c], r];

            return new Matrix(columns);
        }

        /// <summary>
        /// XLOOKUP(lookup, lookup_array, return_array, [if_not_found], [match_mode],
        /// [search_mode]): scans a single row or column for a value of the key's own type that
        /// compares equal, and for match_mode -1 or 1 also tracks the best approximate candidate on
        /// the way. The found offset selects one row (vertical lookup) or one column (horizontal)
        /// of return_array, returned as a single value when that slice is one cell, otherwise as a
        /// Matrix.
        /// </summary>
        private object XLookup(string name, IList parameters, EvaluationContext evalContext, IExpressionEvaluatorContext context)
        {
            if (parameters.Count < 3 || parameters.Count > 6)
                return Error.Value.WithMessage("Invalid number of arguments in {0}() function.", name);

            // foundIndex and bestIndex are zero-based offsets along the lookup vector; -1 means
            // nothing found yet. best is the approximate candidate value itself.
            int foundIndex = -1;
            Base best = null;
            int bestIndex = -1;
            object lookupArray = null;
            Base lookup = null;
            object returnArray = null;
            object ifNotFound = null;
            int matchMode = 0;
            int searchMode;
            try
            {
                // The key is reduced to a scalar and cast to Base; a failure here is caught below
                // and reported as #VALUE!.
                lookup = (Base)evalContext.EvaluateToScalarValue(parameters[0]);
                lookupArray = evalContext.Evaluate(parameters[1]);
                returnArray = evalContext.Evaluate(parameters[2]);
                if (parameters.Count > 3)
                    ifNotFound = evalContext.EvaluateToScalarValue(parameters[3]);
                if (parameters.Count > 4)
                    matchMode = IntValue(evalContext.EvaluateToScalarValue(parameters[4]));
                // search_mode defaults to 1. Only its sign is used below: zero or positive
                // searches from the start, negative from the end, so 2 and -2 act like 1 and -1.
                if (parameters.Count > 5)
                    searchMode = IntValue(evalContext.EvaluateToScalarValue(parameters[5]));
                else
                    searchMode = 1;
            }
            catch (Exception)
            {
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
            }

            // The key must be a number, logical or text; a Blank or Error key is rejected before
            // any scanning.
            if (!(lookup is Numeric) && !(lookup is Logical) && !(lookup is Text))
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
            if (!(lookupArray is Matrix) && !(lookupArray is Reference))
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
            if (!(returnArray is Matrix) && !(returnArray is Reference))
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);

            Reference sourceRef = null;
            Matrix sourceMx = null;
            int left = 0, top = 0, right = 0, bottom = 0;
            if (lookupArray is Reference)
            {
                sourceRef = (Reference)lookupArray;
                if (!sourceRef.Value.IsValid)
                    return Error.Ref.WithMessage(Errors.Reference);

                left = sourceRef.Value.Left;
                top = sourceRef.Value.Top;
                right = sourceRef.Value.Right;
                bottom = sourceRef.Value.Bottom;
            }
            else if (lookupArray is Matrix)
            {
                sourceMx = (Matrix)lookupArray;
                left = top = 0;
                right = sourceMx.Columns - 1;
                bottom = sourceMx.Rows - 1;
            }

            int width = right - left + 1;
            int height = bottom - top + 1;
            // Only one row or one column is accepted, so a 2x3 block returns #VALUE!. A single
            // cell counts as vertical because horizontal requires a width above 1.
            if (width > 1 && height > 1)
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);

            bool horizontal = width > 1;
            if (sourceMx == null)
            {
                Worksheet sheet = evalContext.GetSheet(sourceRef.Value.SheetRef);
                if (sheet == null)
                    sheet = context.CurrentWorksheet;

                // GetRange yields only stored cells; sorting them by row (or by column) in the
                // direction chosen by search_mode makes the first exact hit met the first one from
                // the start or from the end.
                List<CellStorage> cells = sheet.CellStorage.GetRange(left, top, right, bottom).ToList();
                if (!horizontal)
                    cells.Sort((c1, c2) => searchMode >= 0 ? c1.Row.CompareTo(c2.Row) : c2.Row.CompareTo(c1.Row));
                else
                    cells.Sort((c1, c2) => searchMode >= 0 ? c1.Column.CompareTo(c2.Column) : c2.Column.CompareTo(c1.Column));

                foreach (CellStorage cell in cells)
                {
                    int col = cell.Column;
                    int row = cell.Row;
                    Base value = (Base)evalContext.GetCellValue(sourceRef.Value.SheetRef, col, row);
                    if (value is Blank)
                        continue;

                    // index is the offset from the start of the lookup vector, measured along its
                    // long side.
                    int index = horizontal ? col - left : row - top;
                    // An exact hit requires the same runtime type as the key, so a Number and a
                    // Text never match exactly, and neither do a Number and a Currency with the
                    // same value.
                    if (value.GetType() == lookup.GetType() && CompareValues(value, lookup) == 0)
                    {
                        foundIndex = index;
                        break;
                    }

                    // match_mode -1 keeps the largest value not above the key. Example: scanning
                    // 10, 30, 20 for 25 keeps 10 first, skips 30, then replaces it with 20 because
                    // 20 >= 10.
                    if (matchMode == -1)
                    {
                        if (CompareValues(value, lookup) <= 0 && (best == null || CompareValues(value, best) >= 0))
                        {
                            best = value;
                            bestIndex = index;
                        }
                    }
                    else if (matchMode == 1 && CompareValues(value, lookup) >= 0)
                    {
                        // match_mode 1 keeps the smallest value not below the key: scanning 10,
                        // 30, 20 for 25 keeps only 30, because 10 and 20 are below the key.
                        if (best == null || CompareValues(value, best) <= 0)
                        {
                            best = value;
                            bestIndex = index;
                        }
                    }
                }
            }
            else
            {
                // The outer condition stops the scan after an exact hit, because the break inside
                // only leaves the inner row loop.
                for (int c = left; c <= right && foundIndex == -1; c++)
                {
                    for (int r = top; r <= bottom; r++)
                    {
                        int col, row;
                        // For a negative search_mode the coordinates are mirrored as right - c and
                        // bottom - r, so the scan starts at the last cell; this is valid because
                        // left and top are 0 for a Matrix.
                        if (searchMode >= 0)
                        {
                            col = c;
                            row = r;
                        }
                        else
                        {
                            col = right - c;
                            row = bottom - r;
                        }

                        Base value = sourceMx.Value[col, row];
                        if (value is Blank)
                            continue;

                        // Matrix coordinates are already zero-based, so the column or row itself
                        // is the offset.
                        int index = horizontal ? col : row;
                        if (value.GetType() == lookup.GetType() && CompareValues(value, lookup) == 0)
                        {
                            foundIndex = index;
                            break;
                        }

                        if (matchMode == -1)
                        {
                            if (CompareValues(value, lookup) <= 0 && (best == null || CompareValues(value, best) >= 0))
                            {
                                best = value;
                                bestIndex = index;
                            }
                        }
                        else if (matchMode == 1 && CompareValues(value, lookup) >= 0)
                        {
                            if (best == null || CompareValues(value, best) <= 0)
                            {
                                best = value;
                                bestIndex = index;
                            }
                        }
                    }
                }
            }

            // Without an exact hit, modes -1 and 1 fall back to the best candidate, but only when
            // it has the key's type; a Text candidate for a numeric key counts as not found. Mode
            // 0 and any other value skip this fallback.
            if (foundIndex == -1 && matchMode != 0)
            {
                if (best == null || best.GetType() != lookup.GetType())
                {
                    if (ifNotFound == null)
                        return Error.NA.WithMessage(Errors.NotAvailable);
                    return ifNotFound;
                }

                foundIndex = bestIndex;
            }

            // Final range guard on the offset; with match_mode 0 and no exact hit, foundIndex is
            // still -1 and this returns if_not_found or #N/A.
            if (foundIndex < 0 || (!horizontal && foundIndex >= height) || (horizontal && foundIndex >= width))
            {
                if (ifNotFound == null)
                    return Error.NA.WithMessage(Errors.NotAvailable);
                return ifNotFound;
            }

            // For a vertical lookup the answer is row foundIndex of return_array across all its
            // columns. Example: offset 2 with return range C5:E9 reads C7:E7 into a 3x1 Matrix
            // stored [column, row]; a one-column return range yields that single cell's value.
            if (returnArray is Reference)
            {
                CellRef range = ((Reference)returnArray).Value;
                if (!range.IsValid)
                    return Error.Ref.WithMessage(Errors.Reference);

                // The offset is applied from return_array's own top-left corner, so return_array
                // may sit anywhere and differ in size from the lookup range.
                if (!horizontal)
                {
                    int count = range.Right - range.Left + 1;
                    if (count == 1)
                        return (Base)evalContext.GetCellValue(range.SheetRef, range.Left, range.Top + foundIndex);

                    var rowValues = new Base[count, 1];
                    for (int i = 0; i < count; i++)
                        rowValues[i, 0] = (Base)evalContext.GetCellValue(range.SheetRef, range.Left + i, range.Top + foundIndex);
                    return new Matrix(rowValues);
                }

                // Horizontal lookups return column foundIndex of return_array over all of its
                // rows, or the single cell when it is one row high.
                int length = range.Bottom - range.Top + 1;
                if (length == 1)
                    return (Base)evalContext.GetCellValue(range.SheetRef, range.Left + foundIndex, range.Top);

                var colValues = new Base[1, length];
                for (int i = 0; i < length; i++)
                    colValues[0, i] = (Base)evalContext.GetCellValue(range.SheetRef, range.Left + foundIndex, range.Top + i);
                return new Matrix(colValues);
            }

            // For an array return_array the offset indexes the Matrix directly; Value is indexed
            // [column, row].
            if (returnArray is Matrix)
            {
                Matrix mx = (Matrix)returnArray;
                if (!horizontal)
                {
                    int count = mx.Columns;
                    if (count == 1)
                        return mx.Value[0, foundIndex];

                    var rowValues = new Base[count, 1];
                    for (int i = 0; i < count; i++)
                        rowValues[i, 0] = mx.Value[i, foundIndex];
                    return new Matrix(rowValues);
                }

                // Horizontal case for an array: column foundIndex across every row, or the single
                // value when the array is one row high.
                int length = mx.Rows;
                if (length == 1)
                    return mx.Value[foundIndex, 0];

                var colValues = new Base[1, length];
                for (int i = 0; i < length; i++)
                    colValues[0, i] = mx.Value[foundIndex, i];
                return new Matrix(colValues);
            }

            if (ifNotFound == null)
                return Error.NA.WithMessage(Errors.NotAvailable);
            return ifNotFound;
        }

        #region Math

        private object Abs(Number arg)
        {
            return new Number(Math.Abs(arg.Value));
        }

        /// <summary>
        /// Inputs outside [-1, 1] return #NUM! instead of the NaN that Math.Acos would produce.
        /// </summary>
        private object Acos(Number arg)
        {
            if (Util.LessThan(arg.Value, -1d) || Util.GreaterThan(arg.Value, 1d))
                return Error.Num.WithMessage("Invalid argument {0}.", arg);
            return new Number(Math.Acos(arg.Value));
        }

        /// <summary>
        /// The inverse hyperbolic cosine is defined from 1 upward; smaller inputs return #NUM!.
        /// </summary>
        private object Acosh(Number arg)
        {
            if (Util.LessThan(arg.Value, 1d))
                return Error.Num.WithMessage("Invalid argument {0}.", arg);
            return new Number(Functions.Acosh(arg.Value));
        }

        private object Asin(Number arg)
        {
            if (Util.LessThan(arg.Value, -1d) || Util.GreaterThan(arg.Value, 1d))
                return Error.Num.WithMessage("Invalid argument {0}.", arg);
            return new Number(Math.Asin(arg.Value));
        }

        private object Asinh(Number arg)
        {
            return new Number(Functions.Asinh(arg.Value));
        }

        private object Atan(Number arg)
        {
            return new Number(Math.Atan(arg.Value));
        }

        /// <summary>
        /// The domain is the open interval (-1, 1): values at or near either end are rejected as
        /// well, because the result there is infinite.
        /// </summary>
        private object Atanh(Number arg)
        {
            if (Util.LessThanOrClose(arg.Value, -1d) || Util.GreaterThanOrClose(arg.Value, 1d))
                return Error.Num.WithMessage("Invalid argument {0}.", arg);
            return new Number(Functions.Atanh(arg.Value));
        }

        /// <summary>
        /// The spreadsheet order ATAN2(x, y) is swapped into Math.Atan2(y, x); ATAN2(1, 1) gives
        /// pi/4 and ATAN2(-1, 0) gives pi.
        /// </summary>
        private object Atan2(Number x, Number y)
        {
            return new Number(Math.Atan2(y.Value, x.Value));
        }

        private object Cos(Number arg)
        {
            return new Number(Math.Cos(arg.Value));
        }

        private object Cosh(Number arg)
        {
            return new Number(Math.Cosh(arg.Value));
        }

        /// <summary>
        /// AVERAGEIF(range, criterion, [average_range]). Without average_range the values in range
        /// that match the criterion are averaged directly; with it, the criterion is tested on
        /// range and the numeric cell at the same offset in average_range is averaged. No
        /// qualifying value returns #DIV/0!.
        /// </summary>
        private object AverageIf(CoreFunction function, IList parameters, EvaluationContext evalContext)
        {
            // Only parameter 0 is enumerated, with Types.Reference; the split branch below expects
            // the first item to be a Reference and skips its work when it is not.
            List<object> values = new ParameterValueEnumerator(parameters, evalContext, 0, 1, Types.Reference).Values;
            // The second argument is expected to evaluate to a Criterion; the cast relies on the
            // table declaring that parameter type.
            Criterion criterion = (Criterion)ValueAt(evalContext, function, parameters, 1);
            // average_range is enumerated only when a third argument exists; an empty list selects
            // the direct averaging branch below.
            List<object> avgValues = parameters.Count == 3
                                         ? new ParameterValueEnumerator(parameters, evalContext, 2, 3, Types.Reference)
                                               .Values
                                         : new List<object>();

            double sum = 0.0;

            // process values and avgValues straight
            if (avgValues.Count == 0)
            {
                int count = 0;
                // count is captured by the delegate and incremented inside Sum, so when Sum
                // returns it holds the number of matches. Matching values are cast to Numeric
                // before their Value is added.
                double gross = values.Sum(delegate(object value)
                                              {
                                                  if (value != null)
                                                  {
                                                      // Check the criteria
                                                      Base val = (Base) value;
                                                      if (criterion.IsMatch(val, evalContext.Locale))
                                                      {
                                                          count++;
                                                          return ((Numeric) value).Value;
                                                      }
                                                  }
                                                  return 0.0;
                                              });

                // No match leaves count at 0, and #DIV/0! is returned instead of dividing.
                if (count == 0)
                    return Error.Div0;

                // Example: matching values 4 and 8 give gross 12 and count 2, so the average is 6.
                sum = gross / count;
            }
                // split the calculation
            else
            {
                // Only the first enumerated item of each list is used, and only if it is a
                // Reference; otherwise sum stays 0 and 0 is returned.
                Reference criteriaRef = values.FirstOrDefault() as Reference;
                Reference avgRef = avgValues.FirstOrDefault() as Reference;

                // if they are null - skip calculations
                if (criteriaRef != null && avgRef != null)
                {
                    // get their cell references
                    CellRef range = criteriaRef.Value;
                    CellRef avgRange = avgRef.Value;

                    // Only average_range's top-left corner matters: offsets are taken from the
                    // criteria range and applied from this corner, so criteria A2:A4 with average
                    // range C10 reads C10:C12.
                    int avgCol = avgRange.Left;
                    int avgRow = avgRange.Top;

                    // count if values only where criteria have been met
                    int count = 0;
                    // valueCol and valueRow count steps from the criteria range's left column and
                    // top row, so they stay aligned with the average range even when the two
                    // ranges start at different cells.
                    int valueCol = 0;
                    for (int col = range.Left; col <= range.Right; col++)
                    {
                        int valueRow = 0;
                        for (int row = range.Top; row <= range.Bottom; row++)
                        {
                            // Cells are read through the evaluation context rather than raw
                            // storage, and a cell whose value is not a Base is skipped.
                            var value = evalContext.GetCellValue(range.SheetRef, col, row) as Base;
                            if (value != null && criterion.IsMatch(value, evalContext.Locale))
                            {
                                // get average values from positions of criteria met array
                                Base avgValue = null;
                                try
                                {
                                    avgValue = evalContext.GetCellValue(avgRange.SheetRef,
                                                                        avgCol + valueCol, avgRow + valueRow) as Base;
                                }
                                    // if cell not found in those coordinates fail gracefully
                                catch
                                {
                                }

                                // add average value to sum and count them
                                if (avgValue != null && avgValue is Numeric)
                                {
                                    sum += ((Numeric) avgValue).Value;
                                    count++;
                                }
                            }
                            valueRow++;
                        }
                        valueCol++;
                    }

                    // Counted only when the matching position in average_range holds a numeric
                    // value, so criteria matches next to text or blanks do not affect the average.
                    if (count == 0)
                        return Error.Div0;

                    // calculate the average
                    sum = sum/count;
                }
            }

            return new Number(sum);
        }

        /// <summary>
        /// CHOOSE(index, value1, ...): the index is evaluated first and truncated by IntAt, then
        /// only the chosen parameter is evaluated, so the others are never computed.
        /// </summary>
        private object Choose(CoreFunction function, IList parameters, EvaluationContext evalContext)
        {
            // Evaluation goes through ValueAt with the function descriptor, the same per-slot path
            // the positional argument loop uses.
            object value = ValueAt(evalContext, function, parameters, 0);
            if (value is Error)
                return value;

            // Index 2 selects parameters[2], the second value, because parameters[0] is the index
            // itself.
            int choice = IntAt((Number)value);
            // Valid choices run from 1 to Count - 1: with three values Count is 4, so choice 3
            // picks the last value and choice 4 is rejected.
            if (choice < 1 || parameters.Count <= choice)
                return Error.Value.WithMessage("Invalid first argument in {0}() function.", choice);

            value = ValueAt(evalContext, function, parameters, choice);

            // A null evaluation result is turned into empty text rather than being returned as
            // null.
            if (value == null)
                return Text.Empty; // Excel converts blank cells to empty strings
            return value;
        }

        /// <summary>
        /// COLUMNS: a reference's width, a Matrix's column count, or 1 for any other value.
        /// </summary>
        private object Columns(CoreFunction function, IList parameters, EvaluationContext evalContext)
        {
            object arg = ValueAt(evalContext, function, parameters, 0);
            if (arg is Error)
                return arg;

            if (arg is Reference)
            {
                CellRef r = ((Reference)arg).Value;
                // The absolute difference plus one gives the inclusive width regardless of corner
                // order: C2:E9 gives 3.
                return new Number(Math.Abs(r.TopLeft.Column - r.BottomRight.Column) + 1);
            }
            if (arg is Matrix)
                return new Number(((Matrix)arg).Columns);
            return Number.One;
        }

        /// <summary>
        /// CONCAT flattens every argument in row order: matrices row by row, references top row
        /// first and left to right, each value rendered with Format. An Error argument is returned
        /// as the result, but an Error inside a range or matrix is formatted like any other value.
        /// </summary>
        private object Concat(string name, IList parameters, EvaluationContext evalContext)
        {
            var builder = new StringBuilder();
            foreach (object parameter in parameters)
            {
                object value;
                try
                {
                    // Evaluate keeps a range as a Reference so every cell in it can be appended,
                    // not just one.
                    value = evalContext.Evaluate(parameter);
                }
                catch (Exception)
                {
                    return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
                }

                if (value is Error)
                    return value;

                if (value is Matrix)
                {
                    Matrix mx = (Matrix)value;
                    for (int r = 0; r < mx.Rows; r++)
                    {
                        for (int c = 0; c < mx.Columns; c++)
                        {
                            Base b = mx.Value[c, r];
                            builder.Append(Format(b));
                        }
                    }
                }
                else if (value is Reference)
                {
                    // Cells are visited row by row and left to right: A1:B2 appends A1, B1, A2,
                    // B2.
                    CellRef r = ((Reference)value).Value;
                    for (int row = r.Top; row <= r.Bottom; row++)
                    {
                        for (int col = r.Left; col <= r.Right; col++)
                        {
                            object b = evalContext.GetCellValue(r.SheetRef, col, row);
                            builder.Append(Format(b));
                        }
                    }
                }
                else
                {
                    builder.Append(Format(value));
                }
            }
            return new Text(builder.ToString());
        }

        /// <summary>
        /// CONCATENATE joins the already-evaluated args; the foreach with Text as the loop type
        /// casts each element, so each entry must have been converted to Text before this point.
        /// </summary>
        private object Concatenate(IList args)
        {
            var builder = new StringBuilder();
            foreach (Text t in args)
                builder.Append(t.Value);
            return new Text(builder.ToString());
        }

        /// <summary>
        /// The blank count is derived as the difference between the enumerator's CountAll and Count
        /// totals: CountAll 5 and Count 3 give 2.
        /// </summary>
        private object CountBlank(IList parameters, EvaluationContext evalContext)
        {
            var values = new ParameterValueEnumerator(parameters, evalContext);
            return new Number(values.CountAll - values.Count);
        }

        /// <summary>
        /// COUNTIF: a blank criterion counts blank entries using the same CountAll - Count
        /// difference as COUNTBLANK; any other criterion counts enumerated values for which IsMatch
        /// holds in the evaluation locale.
        /// </summary>
        private object CountIf(CoreFunction function, IList parameters, EvaluationContext evalContext)
        {
            var values = new ParameterValueEnumerator(parameters, evalContext, 0, 1);
            var criterion = (Criterion)ValueAt(evalContext, function, parameters, 1);
            // The blank criterion needs its own path because blank entries are not among the
            // values the enumerator yields for testing.
            if (criterion.IsBlank)
                return new Number(values.CountAll - values.Count);

            // The typed lambda makes Enumerable.Count cast each enumerated item to Base before the
            // criterion is tested.
            return new Number(Enumerable.Count(values, (Base value) => criterion.IsMatch(value, evalContext.Locale)));
        }

        /// <summary>
        /// COUNTIFS(range1, criterion1, range2, criterion2, ...): every range must be a Matrix or
        /// Reference of the first range's size, and a position is counted when each criterion
        /// matches its own range at that position. Positions are relative to each range's origin,
        /// so A1:A3 and C5:C7 are compared row by row.
        /// </summary>
        private object CountIfs(string name, IList parameters, EvaluationContext evalContext)
        {
            // Arguments must come in pairs; an odd count or fewer than two arguments returns
            // #VALUE!.
            if (parameters.Count < 2 || parameters.Count % 2 != 0)
                return Error.Value.WithMessage("Invalid number of arguments in {0}() function.", name);

            // size is taken from the first range and every later range is compared with it.
            RangeSize? size = null;
            int count = parameters.Count / 2;
            Criterion[] criterions = new Criterion[count];
            object[] ranges = new object[count];
            for (int i = 0; i < count; i++)
            {
                object range = null;
                try
                {
                    // Each range is evaluated without reducing to a scalar, so it can arrive as a
                    // Matrix or Reference.
                    range = evalContext.Evaluate(parameters[i * 2]);
                }
                catch (Exception)
                {
                    return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
                }

                if (!(range is Matrix) && !(range is Reference))
                    return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);

                ranges[i] = range;
                if (i == 0)
                {
                    // GetSize gives a range's width and height; for a 3-row, 1-column first range,
                    // every other range must also be 3 by 1.
                    size = GetSize(range, evalContext);
                }
                else
                {
                    RangeSize rangeSize = GetSize(range, evalContext);
                    // A size mismatch returns #REF! before any counting starts.
                    if (size.Value.Width != rangeSize.Width || size.Value.Height != rangeSize.Height)
                        return Error.Ref.WithMessage("All value ranges must have the same size in {0}() function.", name);
                }

                // The criterion node is turned into a Criterion object through the evaluation
                // context.
                criterions[i] = evalContext.EvaluateToCriterion(parameters[i * 2 + 1]);
            }

            int matches = 0;
            // The inner criterion loop stops at the first failing range, so later ranges are not
            // read for that position.
            for (int row = 0; row < size.Value.Height; row++)
            {
                for (int col = 0; col < size.Value.Width; col++)
                {
                    bool ok = true;
                    for (int i = 0; i < count; i++)
                    {
                        // GetRangeValue reads the value at the relative (col, row) offset of
                        // ranges[i], so all ranges are walked in step.
                        Base value = GetRangeValue(ranges[i], evalContext, col, row);
                        if (!criterions[i].IsMatch(value, evalContext.Locale))
                        {
                            ok = false;
                            break;
                        }
                    }
                    if (ok)
                        matches++;
                }
            }

            return new Number(matches);
        }

        /// <summary>
        /// DATE(year, month, day) starts from 1 January of the year and adds (month - 1) months and
        /// (day - 1) days, so out-of-range parts roll over: month 14 lands in February of the next
        /// year, day 0 gives the last day of the previous month, and day 30 in a 29-day February
        /// becomes the first of March.
        /// </summary>
        private object MakeDate(IList args)
        {
            int year = IntValue(args[0]);
            // A year below Date.Epoch.Year is read as an offset from it: the resulting year is
            // Epoch.Year + year + 1.
            if (year < Date.Epoch.Year)
                year = Date.Epoch.Year + year + 1;

            // DateTime accepts years 1 to 9999 only; a year outside that range makes the
            // constructor throw rather than return an Error.
            DateTime date = new DateTime(year, 1, 1);
            date = date.AddMonths(IntValue(args[1]) - 1);
            date = date.AddDays(IntValue(args[2]) - 1);
            return new Date(date);
        }

        /// <summary>
        /// Shared by the D-functions: DatabaseValues returns either an Error, passed straight
        /// through, or the sequence of selected values that the aggregate lambda reduces.
        /// </summary>
        private object Database(EvaluationContext evalContext, List<object> args, string name, Func<IEnumerable<object>, object> aggregate)
        {
            object values = DatabaseValues(evalContext, args, name);
            if (values is Error)
                return values;

            return aggregate((IEnumerable<object>)values);
        }

        /// <summary>
        /// DGET needs exactly one selected value: two or more give #NUM!, none gives #VALUE!.
        /// </summary>
        private object DGet(EvaluationContext evalContext, List<object> args, string name)
        {
            object values = DatabaseValues(evalContext, args, name);
            if (values is Error)
                return values;

            List<object> list = ((IEnumerable<object>)values).ToList();
            // The sequence is materialized once so it can be counted and then indexed.
            if (list.Count > 1)
                return Error.Num.WithMessage("More than one record matches the criteria in {0}() function.", name);
            if (list.Count == 0)
                return Error.Value.WithMessage("Invalid argument range in {0}() function.", name);
            return list[0];
        }

        /// <summary>
        /// LessThanOrClose rejects zero as well as negatives, since the logarithm of zero is not
        /// finite.
        /// </summary>
        private object Ln(Number arg)
        {
            if (Util.LessThanOrClose(arg.Value, 0d))
                return Error.Num.WithMessage("Logarithm needs a positive value.", arg);
            return new Number(Functions.Ln(arg.Value));
        }

        /// <summary>
        /// The first argument is the number and the second is the base; both must be above zero.
        /// </summary>
        private object Log(Number arg1, Number arg2)
        {
            if (Util.LessThanOrClose(arg1.Value, 0d))
                return Error.Num.WithMessage("Logarithm needs a positive value.", arg1);
            if (Util.LessThanOrClose(arg2.Value, 0d))
                return Error.Num.WithMessage("Logarithm base can not be negative.", arg2);
            return new Number(Math.Log(arg1.Value, arg2.Value));
        }

        private object Log10(Number arg)
        {
            if (Util.LessThanOrClose(arg.Value, 0d))
                return Error.Num.WithMessage("Logarithm needs a positive value.", arg);
            return new Number(Math.Log10(arg.Value));
        }

        /// <summary>
        /// Lower-casing uses the evaluation locale, so culture-specific casing rules apply.
        /// </summary>
        private object Lower(Text text, EvaluationContext evalContext)
        {
            return new Text(text.Value.ToLower(evalContext.Locale));
        }

        /// <summary>
        /// IntAt reduces the digit count to an integer before Functions.Round is called; ROUNDDOWN,
        /// ROUNDUP and TRUNC do the same.
        /// </summary>
        private object Round(Number arg, Number numDigits)
        {
            return new Number(Functions.Round(arg.Value, IntAt(numDigits)));
        }

        private object RoundDown(Number arg, Number numDigits)
        {
            return new Number(Functions.RoundDown(arg.Value, IntAt(numDigits)));
        }

        private object RoundUp(Number arg, Number numDigits)
        {
            return new Number(Functions.RoundUp(arg.Value, IntAt(numDigits)));
        }

        /// <summary>
        /// Negative input returns #NUM!; non-negative input is reduced by IntAt before the
        /// factorial is computed.
        /// </summary>
        private object Fact(Number n)
        {
            if (Util.LessThan(n.Value, 0d))
                return Error.Num.WithMessage("{0} is not a valid number.", n);

            // A result that overflows the double range comes back as positive infinity and is
            // reported as #VALUE! with the TooLarge message.
            double result = Functions.FactFast(IntAt(n), 1L);
            if (double.IsPositiveInfinity(result))
                return Error.Value.WithMessage(Errors.TooLarge);
            return new Number(result);
        }

        /// <summary>
        /// FACTDOUBLE applies IntAt first, so the negative check is made on the integer result.
        /// </summary>
        private object FactDouble(Number n)
        {
            int value = IntAt(n);
            if (value < 0)
                return Error.Num.WithMessage("{0} is not a valid number.", value);
            return new Number(Functions.Fact(value, 2L));
        }

        private object Exp(Number arg)
        {
            return new Number(Math.Exp(arg.Value));
        }

        /// <summary>
        /// Plain string equality: ordinal and case-sensitive, so "Abc" and "abc" differ.
        /// </summary>
        private object Exact(Text text1, Text text2)
        {
            return new Logical(text1.Value == text2.Value);
        }

        private object Even(Number arg)
        {
            return new Number(Functions.Even(arg.Value));
        }

        private object Odd(Number arg)
        {
            return new Number(Functions.Odd(arg.Value));
        }

        /// <summary>
        /// bottom above top returns #NUM!; otherwise both bounds are reduced with IntAt before the
        /// random value is drawn.
        /// </summary>
        private object RandBetween(Number bottom, Number top)
        {
            if (Util.GreaterThan(bottom.Value, top.Value))
                return Error.Num.WithMessage("Argument value {0} smaller then 1.", top);
            return new Number(Functions.RandBetween(IntAt(bottom), IntAt(top)));
        }

        private object Sign(Number arg)
        {
            return new Number(Math.Sign(arg.Value));
        }

        /// <summary>
        /// Util.IsZero decides what counts as a zero divisor before Functions.Mod is called.
        /// </summary>
        private object Mod(Number dividend, Number divisor)
        {
            if (Util.IsZero(divisor.Value))
                return Error.Div0.WithMessage("Division by zero.");

            return new Number(Functions.Mod(dividend.Value, divisor.Value));
        }

        /// <summary>
        /// Uses the Number's own IsZero test; a zero denominator returns #DIV/0!.
        /// </summary>
        private object Quotient(Number numerator, Number denominator)
        {
            if (denominator.IsZero)
                return Error.Div0.WithMessage("Division by zero.");

            return new Number(Functions.Quotient(numerator.Value, denominator.Value));
        }

        private object Int(Number arg)
        {
            return new Number(Functions.Int(arg.Value));
        }

        /// <summary>
        /// Each argument is reduced by IntAt and must not be negative; the values are then folded
        /// pairwise from the left as Gcd(Gcd(a, b), c).
        /// </summary>
        private object Gcd(IList args)
        {
            var values = new List<long>();

            foreach (object param in args)
            {
                long num = IntAt((Numeric)param);
                if (num < 0)
                    return Error.Num.WithMessage("{0} is not a valid natural number.", num);

                values.Add(num);
            }

            // Enumerable.Aggregate without a seed throws InvalidOperationException when the list
            // is empty, so at least one argument must reach here.
            return new Number(values.Aggregate((Func<long, long, long>)Functions.Gcd));
        }

        /// <summary>
        /// Same validation and left fold as GCD, using Functions.Lcm as Lcm(Lcm(a, b), c).
        /// </summary>
        private object Lcm(IList args)
        {
            var values = new List<long>();

            foreach (object param in args)
            {
                long num = IntAt((Numeric)param);
                if (num < 0)
                    return Error.Num.WithMessage("{0} is not a valid natural number.", num);

                values.Add(num);
            }

            return new Number(values.Aggregate((Func<long, long, long>)Functions.Lcm));
        }

        /// <summary>
        /// An exact zero in either argument gives 0 before signs are compared; differing signs give
        /// #NUM!.
        /// </summary>
        private object Mround(Number arg1, Number arg2)
        {
            if (arg1.Value == 0 || arg2.Value == 0)
                return Number.Zero;
            if (Math.Sign(arg1.Value) != Math.Sign(arg2.Value))
                return Error.Num.WithMessage("Sign mismatch between the arguments.");
            return new Number(Functions.Mround(arg1.Value, arg2.Value));
        }

        /// <summary>
        /// CEILING(number, [significance], [mode]): zero in either number or significance gives 0;
        /// the signs of the two must then agree, otherwise #NUM!.
        /// </summary>
        private object Ceiling(IList parameters, Number number, Number significance, Number mode)
        {
            // When significance is omitted, meaning a single argument or a MissingParamNode in its
            // slot, and the number is negative, significance becomes -1 so the sign check below
            // passes; for a non-negative number the evaluated default is kept.
            if (parameters.Count == 1 || parameters[1] is MissingParamNode)
            {
                if (Util.LessThan(number.Value, 0d))
                    significance = Number.MinusOne;
            }

            // Zero is tested before the sign check, so CEILING(0, -1) gives 0 instead of a sign
            // error.
            if (Util.IsZero(number) || Util.IsZero(significance))
                return Number.Zero;
            if (Math.Sign(number.Value) != Math.Sign(significance.Value))
                return Error.Num.WithMessage("Sign mismatch between the arguments.");
            return new Number(Functions.Ceiling(number.Value, significance.Value, IntAt(mode)));
        }

        /// <summary>
        /// FLOOR uses the same defaulting, zero and sign rules as CEILING and differs only in
        /// calling Functions.Floor.
        /// </summary>
        private object Floor(IList parameters, Number number, Number significance, Number mode)
        {
            if (parameters.Count == 1 || parameters[1] is MissingParamNode)
            {
                if (Util.LessThan(number.Value, 0d))
                    significance = Number.MinusOne;
            }

            if (Util.IsZero(number) || Util.IsZero(significance))
                return Number.Zero;
            if (Math.Sign(number.Value) != Math.Sign(significance.Value))
                return Error.Num.WithMessage("Sign mismatch between the arguments.");
            return new Number(Functions.Floor(number.Value, significance.Value, IntAt(mode)));
        }

        /// <summary>
        /// PERMUT and COMBIN reduce both arguments with IntAt; n &lt; k is tested first, so a call
        /// with both negative reports that error before the negative checks.
        /// </summary>
        private object Permut(Number number, Number chosen)
        {
            int n = IntAt(number);
            int k = IntAt(chosen);
            if (n < k)
                return Error.Num.WithMessage("Argument value {0} smaller then 1.", n);
            if (n < 0)
                return Error.Num.WithMessage("Argument is less then zero", n);
            if (k < 0)
                return Error.Num.WithMessage("Argument is less then zero", k);
            return new Number(Functions.Permut(n, k));
        }

        private object Combin(Number number, Number chosen)
        {
            int n = IntAt(number);
            int k = IntAt(chosen);
            if (n < k)
                return Error.Num.WithMessage("Argument value {0} smaller then 1.", n);
            if (n < 0)
                return Error.Num.WithMessage("Argument is less then zero", n);
            if (k < 0)
                return Error.Num.WithMessage("Argument is less then zero", k);
            return new Number(Functions.Combin(n, k));
        }

        /// <summary>
        /// MMULT: a first matrix with m rows and n columns times a second with n rows and p columns
        /// gives an m-row, p-column result stored [column, row]. Example: {1, 2} times {3; 4} gives
        /// the single cell 1*3 + 2*4 = 11.
        /// </summary>
        private object MMult(Matrix first, Matrix second, EvaluationContext evalContext)
        {
            int firstColumns = first.Columns;
            int firstRows = first.Rows;
            int secondColumns = second.Columns;
            int secondRows = second.Rows;
            // The inner dimensions must agree: the first matrix's column count equals the second's
            // row count.
            if (firstColumns != secondRows)
                return Error.Value.WithMessage("All value ranges must have the same size in {0}() function.");

            object converted;
            // Each cell must convert to Number through TypeConverter; the first cell that cannot
            // be converted returns #VALUE!.
            var left = new Number[firstColumns, firstRows];
            for (int c = 0; c < firstColumns; c++)
            {
                for (int r = 0; r < firstRows; r++)
                {
                    object value = first.Value[c, r];
                    if (!TypeConverter.TryChangeType(value, typeof(Number), evalContext, out converted))
                        return Error.Value.WithMessage("Invalid argument", value);
                    left[c, r] = (Number)converted;
                }
            }

            var right = new Number[secondColumns, secondRows];
            for (int c = 0; c < secondColumns; c++)
            {
                for (int r = 0; r < secondRows; r++)
                {
                    object value = second.Value[c, r];
                    if (!TypeConverter.TryChangeType(value, typeof(Number), evalContext, out converted))
                        return Error.Value.WithMessage("Invalid argument", value);
                    right[c, r] = (Number)converted;
                }
            }

            // result[col, row] is the sum over k of left[k, row] * right[col, k], matching the
            // [column, row] layout of the Matrix values.
            var result = new Base[secondColumns, firstRows];
            for (int row = 0; row < firstRows; row++)
            {
                for (int col = 0; col < secondColumns; col++)
                {
                    for (int k = 0; k < secondRows; k++)
                    {
                        // The Numeric casts select the Numeric arithmetic operators, and the
                        // product is then stored as a Number.
                        Number product = (Numeric)left[k, row] * (Numeric)right[col, k];
                        // A cell starts as null, so the first product is stored directly and later
                        // products are added to it.
                        if (result[col, row] == null)
                            result[col, row] = product;
                        else
                            result[col, row] = (Numeric)(Number)result[col, row] + (Numeric)product;
                    }
                }
            }

            return new Matrix(result);
        }

        /// <summary>
        /// MUNIT(n) builds an n x n identity matrix: 1 on the diagonal and 0 elsewhere; size 0
        /// gives an empty matrix and a negative size gives #VALUE!.
        /// </summary>
        private object MUnit(Number dimension)
        {
            int size = IntAt(dimension);
            if (size < 0)
                return Error.Value.WithMessage("Argument is less then zero", size);

            // i == j is symmetric, so the [column, row] order of the indexes does not matter here.
            var result = new Base[size, size];
            for (int i = 0; i < size; i++)
                for (int j = 0; j < size; j++)
                    result[i, j] = i == j ? Number.One : Number.Zero;
            return new Matrix(result);
        }

        /// <summary>
        /// NETWORKDAYS(start, end, holidays, weekend): counts the days from start to end inclusive
        /// whose weekend entry is FALSE, then subtracts holidays that fall on such days within the
        /// span; the count is negated when start is after end. Example: weekend FALSE for Monday to
        /// Friday, from a Monday to the Friday of the following week, gives 10.
        /// </summary>
        private object NetworkDays(
            Date bgn,
            Date end,
            Sequence holidays,
            Sequence weekend,
            string name)
        {
            // A missing or empty weekend argument falls back to the stat_weekend sequence.
            if (weekend == null || weekend.Length == 0)
                weekend = stat_weekend;

            // weekend must have one entry per day, indexed by DayOfWeek with 0 for Sunday.
            if (weekend.Length != 7)
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);

            // nonWorkingDayCount counts the FALSE entries, which are the days counted per full
            // week below.
            int nonWorkingDayCount = 0;
            foreach (Logical w in weekend.Value)
            {
                if ((bool)!w)
                    nonWorkingDayCount++;
            }

            // Time of day is dropped so the day difference below is a whole number of days.
            var start = ((DateTime)bgn).Date;
            var finish = ((DateTime)end).Date;
            // sign remembers a reversed range, which is swapped so the counting always moves
            // forward.
            int sign = 1;
            if (start > finish)
            {
                DateTime tmp = start;
                start = finish;
                finish = tmp;
                sign = -1;
            }

            int holidayCount = 0;
            // Holidays outside the span, or on a day whose weekend entry is TRUE, are not
            // subtracted, since the day counts below do not include them.
            if (holidays != null)
            {
                foreach (Date vh in holidays.Value)
                {
                    DateTime vhd = (DateTime)vh;
                    if (!(start > vhd || vhd > finish) && (bool)!(Logical)weekend.Value[(int)vhd.DayOfWeek])
                        holidayCount++;
                }
            }

            int count = 0;
            var diff = finish - start;
            // Because both dates were truncated to midnight, TotalDays is an exact whole number.
            int days = (int)diff.TotalDays;
            // Whole weeks are counted arithmetically: a difference of 11 days is one full week
            // adding nonWorkingDayCount days, after which start moves forward seven days and the
            // remaining days are checked one at a time.
            if (7 <= days)
            {
                int whole = days / 7;
                count = nonWorkingDayCount * whole;
                start = start.AddDays(7 * whole);
            }

            // The remaining days, fewer than a full week, are checked individually against the
            // weekend pattern, end date included.
            while (start <= finish)
            {
                if ((bool)!(Logical)weekend.Value[(int)start.DayOfWeek])
                    count++;
                start = start.AddDays(1);
            }

            // Holidays are subtracted once per matching holiday entry.
            count -= holidayCount;

            return new Number(count * sign);
        }

        /// <summary>
        /// OFFSET(reference, rows, cols, [height], [width]): moves the top-left corner by rows and
        /// cols, keeps the source size unless height or width are given, and returns a new
        /// Reference. Example: B2:C4 with rows 1 and cols 2 gives D3:E5.
        /// </summary>
        private object Offset(IList args, EvaluationContext evalContext)
        {
            Reference reference = (Reference)args[0];
            int rows = IntValue(args[1]);
            int cols = IntValue(args[2]);
            // A null slot means the optional argument was omitted, which is different from an
            // explicit 0.
            int height = args[3] == null ? 0 : IntValue(args[3]);
            int width = args[4] == null ? 0 : IntValue(args[4]);

            if (!reference.Value.IsValid)
                return Error.Ref.WithMessage(Errors.Reference);

            // Omitted height or width takes the source range's size, at least 1.
            if (height == 0 && args[3] == null)
                height = Math.Max(1, reference.Value.Bottom - reference.Value.Top + 1);
            if (width == 0 && args[4] == null)
                width = Math.Max(1, reference.Value.Right - reference.Value.Left + 1);

            // An explicit height or width of 0 or less returns #VALUE!.
            if (height <= 0)
                return Error.Value.WithMessage("Argument is less or equal zero", height);
            if (width <= 0)
                return Error.Value.WithMessage("Argument is less or equal zero", width);

            // Shifts are added to the source's left column and top row; the size is then applied
            // from the new corner.
            var topLeft = new CellIndex(reference.Value.Left + cols, reference.Value.Top + rows);
            var result = new CellRef(topLeft, new CellIndex(topLeft.Column + width - 1, topLeft.Row + height - 1));
            if (!result.IsValid)
                return Error.Ref.WithMessage(Errors.Reference);

            // The dependency is registered on the source reference, not on the shifted result
            // range.
            evalContext.AddDynamicDependency(reference.Value);
            return new Reference(result);
        }

        /// <summary>
        /// ROMAN: for each of the first 13 entries of romanNumbers, in order, the entry's numeral
        /// from romanNumerals is appended while the remaining number is at least that value,
        /// subtracting it each time. The accepted range is 0 to 3999.
        /// </summary>
        private object Roman(int number)
        {
            if (number < 0 || number >= 4000)
                return Error.Num.WithMessage("Invalid argument {0}.", number);
            // Zero is allowed and converts to empty text.
            if (number == 0)
                return new Text(string.Empty);

            var builder = new StringBuilder();
            // Leaving the loop once number reaches 0 skips the remaining table entries.
            for (int i = 0; i < 13; i++)
            {
                while (number >= romanNumbers[i])
                {
                    number -= romanNumbers[i];
                    builder.Append(romanNumerals[i]);
                }

                if (number == 0)
                    break;
            }

            return new Text(builder.ToString());
        }

        /// <summary>
        /// ARABIC parses a Roman numeral: text is upper-cased and trimmed, checked for repetition
        /// rules, split into additive and subtractive parts using the key table, and the parts are
        /// summed once they are shown to be non-increasing from left to right. Empty text gives 0.
        /// </summary>
        private object Arabic(Text text)
        {
            if (text.IsEmpty)
                return Number.Zero;

            string toParse = text.Value.ToUpper().Trim();
            // Splitting on a character gives more than two pieces when it occurs twice or more, so
            // V, L and D may each appear at most once.
            if (toParse.Split('V').Length > 2 || toParse.Split('L').Length > 2 || toParse.Split('D').Length > 2)
                return Error.Value.WithMessage("Invalid Roman numeral {0}.", text);

            int repeats = 1;
            char previous = 'Z';
            // Rejects any character repeated four times in a row, such as IIII.
            foreach (char c in toParse)
            {
                // A character outside IVXLCDM throws ArgumentException here instead of returning
                // an Error value.
                if ("IVXLCDM".IndexOf(c) == -1)
                    throw new ArgumentException("Invalid Roman numeral character.");

                if (c == previous)
                {
                    repeats++;
                    if (repeats == 4)
                        return Error.Value.WithMessage("Invalid Roman numeral {0}.", text);
                }
                else
                {
                    repeats = 1;
                    previous = c;
                }
            }

            // numberParts collects the value of each single numeral or subtractive pair, left to
            // right.
            var numberParts = new List<int>();
            for (int pos = 0; pos < toParse.Length; pos++)
            {
                char c = toParse[pos];

                int val;
                if (!key.TryGetValue(c, out val))
                    return Error.Value.WithMessage("Invalid Roman numeral {0}.", text);

                int next = 0;
                // A pair is subtractive when the next numeral's value is larger than the current
                // one; the last character has no next and is added alone.
                if (pos < toParse.Length - 1)
                {
                    char n = toParse[pos + 1];
                    if (!key.TryGetValue(n, out next))
                        return Error.Value.WithMessage("Invalid Roman numeral {0}.", text);

                    if (next > val)
                    {
                        // Only I, X or C may start a subtractive pair, the larger value may be at
                        // most ten times the smaller, and the leading character may occur at most
                        // twice in the whole string.
                        if ("IXC".IndexOf(c) == -1 || next > val * 10 || toParse.Split(c).Length > 3)
                            return Error.Value.WithMessage("Invalid Roman numeral {0}.", text);

                        // The pair becomes one part, next minus val, and pos++ skips the character
                        // already consumed.
                        val = next - val;
                        pos++;
                    }
                }

                numberParts.Add(val);
            }

            // Parts must not increase from left to right, which rejects orders where a smaller
            // part is followed by a larger one.
            for (int i = 0; i < numberParts.Count - 1; ++i)
            {
                if (numberParts[i] < numberParts[i + 1])
                    return Error.Value.WithMessage("Invalid Roman numeral {0}.", text);
            }

            int source = 0;
            foreach (var part in numberParts)
            {
                source += part;
            }

            return new Number(source);
        }

        /// <summary>
        /// BASE(number, radix, [min_length]): negative numbers, a radix outside 2 to 36 and a
        /// negative min_length return #NUM!; the digits from Functions.Base are left-padded with
        /// '0' to min_length. Example: digits "101" with min_length 5 become "00101".
        /// </summary>
        private object BaseConvert(IList args)
        {
            double value = ((Numeric)args[0]).Value;
            int radix = IntValue(args[1]);
            // A null third argument means min_length was omitted, in which case no padding is
            // applied.
            int? minLength = args[2] == null ? (int?)null : IntValue(args[2]);

            if (value < 0d)
                return Error.Num.WithMessage("Argument is less then zero", value);
            if (radix < 2 || radix > 36)
                return Error.Num.WithMessage("Invalid argument {0}.", radix);
            if (minLength.HasValue && minLength.Value < 0)
                return Error.Num.WithMessage("Argument is less then zero", minLength);

            string result = Functions.Base(value, radix);
            // Padding only lengthens the text; a min_length shorter than the digits leaves them
            // unchanged.
            if (minLength.HasValue && minLength.Value > result.Length)
                result = result.PadLeft(minLength.Value, '0');

            return new Text(result);
        }

        /// <summary>
        /// DECIMAL(text, radix): radix must lie in 2 to 36. Exceptions from the conversion become
        /// Error values: InvalidOperationException gives #VALUE!, ArgumentOutOfRangeException gives
        /// #NUM!, and any other exception gives #NUM! with the NotConvergent message.
        /// </summary>
        private object Decimal(Text text, int radix)
        {
            if (radix < 2 || radix > 36)
                return Error.Num.WithMessage("Invalid argument {0}.", radix);

            try
            {
                return new Number(Functions.Decimal(text.Value, radix));
            }
            catch (InvalidOperationException)
            {
                return Error.Value.WithMessage("Invalid argument", text);
            }
            catch (ArgumentOutOfRangeException)
            {
                return Error.Num.WithMessage("Invalid argument {0}.", text);
            }
            catch
            {
                return Error.Num.WithMessage(Errors.NotConvergent);
            }
        }

        /// <summary>
        /// SUBTOTAL(function_num, ref1, ...): codes 1 to 11 include every row and codes 101 to 111
        /// skip hidden rows. Values are collected here and Statistics.SubTotal applies the
        /// statistic for the code.
        /// </summary>
        private object Subtotal(CoreFunction function, string name, IList parameters, EvaluationContext evalContext)
        {
            int functionNumber = IntAt((Number)ValueAt(evalContext, function, parameters, 0));
            // Codes between 12 and 100 or above 111 are rejected, as is anything below 1.
            if ((functionNumber < 1 || functionNumber > 11) && (functionNumber < 101 || functionNumber > 111))
                return Error.Value.WithMessage("Invalid arguments in {0}() function.", functionNumber);

            // Hidden rows are looked up on the sheet named like the current worksheet, by row
            // number, even when a reference names another sheet.
            Worksheet sheet = evalContext.Workbook.Worksheets[evalContext.CurrentWorksheet.Name];
            var values = new List<object>();
            for (int i = 1; i < parameters.Count; i++)
            {
                object value = evalContext.Evaluate(parameters[i]);
                if (value is Reference)
                {
                    CellRef range = ((Reference)value).Value;
                    if (!range.IsValid)
                        return Error.Ref.WithMessage(Errors.Reference);

                    for (int col = range.Left; col <= range.Right; col++)
                    {
                        for (int row = range.Top; row <= range.Bottom; row++)
                        {
                            // Hidden rows are skipped only for the 101 to 111 codes.
                            if (functionNumber > 100 && sheet.Rows.IsHidden(row))
                                continue;

                            object cellValue = evalContext.GetCellValue(range.SheetRef, col, row);
                            // An error cell aborts the call and becomes the result, except for
                            // codes 2, 102, 3 and 103, which continue past it.
                            if (cellValue is Error && functionNumber != 2 && functionNumber != 102 &&
                                functionNumber != 3 && functionNumber != 103)
                                return cellValue;

                            // Codes 3 and 103 keep every non-blank value, errors included; the
                            // other codes keep only Numeric cells.
                            if ((functionNumber == 3 || functionNumber == 103) && !(cellValue is Blank))
                            {
                                values.Add(cellValue);
                                continue;
                            }

                            if (cellValue is Numeric)
                                values.Add(cellValue);
                        }
                    }
                }
                else if (value is Numeric)
                {
                    // Non-reference arguments are kept only when Numeric; other scalar arguments
                    // are dropped.
                    values.Add(value);
                }
            }

            return Statistics.SubTotal(name, functionNumber, values);
        }

        private object Degrees(Number arg)
        {
            return new Number(Functions.Degrees(arg.Value));
        }

        private object Radians(Number arg)
        {
            return new Number(Functions.Radians(arg.Value));
        }

        private object Sqrtpi(Number n)
        {
            if (Util.LessThan(n.Value, 0d))
                return Error.Num.WithMessage("{0} is not a valid number.", n);
            return new Number(Functions.Sqrtpi(n.Value));
        }

        private object Month(Date arg)
        {
            return new Number(((DateTime)arg).Month);
        }

        private object Year(Date arg)
        {
            return new Number(((DateTime)arg).Year);
        }

        /// <summary>
        /// N(): text and #N/A give 0, numeric values are returned as a plain Number, other errors
        /// pass through, and any other value gives 0.
        /// </summary>
        private object N(IList args)
        {
            object value = args[0];
            if (value is Text)
                return Number.Zero;
            // #N/A is tested before the general Error case, so it gives 0 while other errors pass
            // through unchanged.
            if (((Error)Error.NA).Equals(value))
                return Number.Zero;
            if (value is Numeric)
                return new Number(((Numeric)value).Value);
            if (value is Error)
                return value;
            return Number.Zero;
        }

        private object Not(Logical arg)
        {
            return new Logical(!(bool)arg);
        }

        /// <summary>
        /// OR folds every Logical argument with the Logical | operator starting from FALSE; an
        /// empty list returns #VALUE!. The foreach casts each element to Logical, so every arg must
        /// already be one.
        /// </summary>
        private object Or(IList args)
        {
            if (args.Count == 0)
                return Error.Value.WithMessage(Errors.NotAvailable);

            // AND below mirrors this with & starting from TRUE.
            Logical result = Logical.False;
            foreach (Logical arg in args)
            {
                result |= arg;
            }
            return result;
        }

        private object And(IList args)
        {
            if (args.Count == 0)
                return Error.Value.WithMessage(Errors.NotAvailable);

            Logical result = Logical.True;
            foreach (Logical arg in args)
            {
                result &= arg;
            }
            return result;
        }

        /// <summary>
        /// Read on every evaluation, so the value changes with each recalculation.
        /// </summary>
        private object Now
        {
            get { return new Date(DateTime.Now); }
        }

        private object Today
        {
            get { return new Date(DateTime.Today); }
        }

        /// <summary>
        /// Positive infinity is reported as #NUM! with TooLarge, negative infinity as #NUM! with
        /// Unknown; a NaN result, for example from a negative base with a fractional exponent, is
        /// returned as a Number.
        /// </summary>
        private object Power(Number arg1, Number arg2)
        {
            double d = Math.Pow(arg1.Value, arg2.Value);
            if (double.IsPositiveInfinity(d))
                return Error.Num.WithMessage(Errors.TooLarge);
            if (double.IsNegativeInfinity(d))
                return Error.Num.WithMessage(Errors.Unknown);
            return new Number(d);
        }

        /// <summary>
        /// Lower-casing first matters because ToTitleCase leaves words written entirely in capitals
        /// unchanged; "hELLO wORLD" becomes "Hello World". The lower-casing uses the current thread
        /// culture, the title-casing uses the evaluation locale.
        /// </summary>
        private object Proper(Text arg, EvaluationContext evalContext)
        {
            return new Text(evalContext.Locale.TextInfo.ToTitleCase(arg.Value.ToLower()));
        }

        /// <summary>
        /// The requested length is clamped to the text length, so LEFT("abc", 5) returns "abc"; a
        /// negative length returns #VALUE!.
        /// </summary>
        private object Left(Text refText, Number refParam)
        {
            int refNum = IntAt(refParam);
            if (refNum < 0)
                return Error.Value.WithMessage("The length can not be negative.", refParam);
            refNum = Math.Min(refText.Value.Length, refNum);
            return new Text(refText.Value.Substring(0, refNum));
        }

        /// <summary>
        /// MID(text, start, count) with a one-based start. Example: MID("spreadsheet", 7, 10)
        /// starts at index 6 and takes min(10, 11 - 7 + 1) = 5 characters, "sheet".
        /// </summary>
        private object Mid(Text refString, Number refParam, Number refReturn)
        {
            int start = IntAt(refParam);
            if (start <= 0)
                return Error.Value.WithMessage("Positive value was expected {0}.", start);

            int count = IntAt(refReturn);
            if (count < 0)
                return Error.Value.WithMessage("The length can not be negative.", count);

            // A start past the end gives empty text before Substring could throw.
            if (start > refString.Value.Length)
                return Text.Empty;

            return new Text(refString.Value.Substring(start - 1,
                Math.Min(count, refString.Value.Length - start + 1)));
        }

        /// <summary>
        /// REPLACE(old, start, count, new) with a one-based start. Example: REPLACE("abcdef", 3, 2,
        /// "XY") keeps "ab", inserts "XY" and resumes at index 4, giving "abXYef".
        /// </summary>
        private object Replace(Text oldText, Number startPos, Number charCount, Text newText)
        {
            int start = IntAt(startPos);
            int count = IntAt(charCount);
            if (start <= 0)
                return Error.Value.WithMessage("The start position is greater than zero.", start);

            // A start beyond the end is clamped to length + 1, so the new text is appended.
            if (start > oldText.Value.Length + 1)
                start = oldText.Value.Length + 1;
            // count is clamped to the characters remaining from start, so the tail Substring stays
            // within the string.
            if (count > oldText.Value.Length - (start - 1))
                count = oldText.Value.Length - (start - 1);

            return new Text(oldText.Value.Substring(0, start - 1) + newText.Value + oldText.Value.Substring(start + count - 1));
        }

        /// <summary>
        /// REPT repeats the text times times; a negative count returns #VALUE! and 0 gives empty
        /// text.
        /// </summary>
        private object Rept(Text arg, Number num)
        {
            int times = IntAt(num);
            if (times < 0)
                return Error.Value.WithMessage("The repeat amount can not be negative.", times);

            // no need in strings when empty
            if (arg.IsEmpty)
                return arg;

            var builder = new StringBuilder();
            for (int i = 0; i < times; i++)
                builder.Append(arg.Value);
            return new Text(builder.ToString());
        }

        /// <summary>
        /// RIGHT takes the last refNum characters after clamping: RIGHT("abc", 2) gives "bc" and
        /// RIGHT("abc", 9) gives "abc".
        /// </summary>
        private object Right(Text refText, Number refParam)
        {
            int refNum = IntAt(refParam);
            if (refNum < 0)
                return Error.Value.WithMessage("The length can not be negative.", refNum);
            refNum = Math.Min(refText.Value.Length, refNum);
            return new Text(refText.Value.Substring(refText.Value.Length - refNum, refNum));
        }

        /// <summary>
        /// ROWS mirrors COLUMNS: a reference's height, a Matrix's row count, or 1 for any other
        /// value.
        /// </summary>
        private object Rows(IList parameters, EvaluationContext evalContext)
        {
            object arg = evalContext.Evaluate(parameters[0]);
            if (arg is Error)
                return arg;
            if (arg is Reference)
            {
                CellRef r = ((Reference)arg).Value;
                return new Number(Math.Abs(r.TopLeft.Row - r.BottomRight.Row) + 1);
            }
            if (arg is Matrix)
                return new Number(((Matrix)arg).Rows);
            return Number.One;
        }

        private object Sinh(Number arg)
        {
            return new Number(Math.Sinh(arg.Value));
        }

        private object Sin(Number arg)
        {
            return new Number(Math.Sin(arg.Value));
        }

        /// <summary>
        /// A negative input returns #NUM! instead of the NaN from Math.Sqrt.
        /// </summary>
        private object Sqrt(Number arg)
        {
            if (Util.LessThan(arg.Value, 0d))
                return Error.Num.WithMessage("{0} needs positive value.", arg);
            return new Number(Math.Sqrt(arg.Value));
        }

        /// <summary>
        /// SUBSTITUTE(text, old, new, [instance]): matches are found left to right without overlap.
        /// Without an instance number every match is replaced; with one, only that occurrence is.
        /// Example: SUBSTITUTE("a-b-c", "-", "+", 2) gives "a-b+c".
        /// </summary>
        private object Substitute(
            Text arg1, 
            Text arg2, 
            Text arg3, 
            Number arg4)
        {
            // An empty search text returns the original text, which also keeps IndexOf from
            // matching an empty string forever.
            if (arg2.IsEmpty)
                return arg1; // no replacement

            int? count = null;
            // arg4 is null when the optional instance argument was omitted; an instance of 0 or
            // less returns #VALUE!.
            if (arg4 != null)
            {
                count = IntAt(arg4);
                if (count <= 0)
                    return Error.Value.WithMessage("Invalid argument occurs-count in {0}() function.", count);
            }

            var builder = new StringBuilder();

            // step over original string:
            int read = 0;
            int occurs = 0;
            // read is the index just after the previous match; the text between matches is copied
            // unchanged.
            while (read < arg1.Value.Length)
            {
                // Searching resumes after the end of the previous match, so in "aaa" the text "aa"
                // is matched once.
                int nextRead = arg1.Value.IndexOf(arg2.Value, read);
                if (nextRead == -1)
                    break;
                int next = nextRead + arg2.Value.Length; // next read

                builder.Append(arg1.Value.Substring(read, nextRead - read));
                read = next;

                // occurs counts matches from 0, so instance 2 is matched when occurs equals 1;
                // other matches are written back unchanged.
                if (!count.HasValue || occurs == count.Value - 1)
                    builder.Append(arg3.Value);
                else
                    builder.Append(arg2.Value);

                occurs++;
            }

            // append rest of the string
            if (read < arg1.Value.Length)
                builder.Append(arg1.Value.Substring(read, arg1.Value.Length - read));

            return new Text(builder.ToString());
        }

        /// <summary>
        /// T() returns text and errors unchanged and empty text for any other value.
        /// </summary>
        private object T(IList args)
        {
            object val = args[0];
            if (val is Text || val is Error)
                return val;
            return Text.Empty;
        }

        private object Tan(Number arg)
        {
            return new Number(Math.Tan(arg.Value));
        }

        private object Tanh(Number arg)
        {
            return new Number(Math.Tanh(arg.Value));
        }

        /// <summary>
        /// TEXTJOIN(delimiter, ignore_empty, value1, ...): arguments from the third on are
        /// flattened like CONCAT and formatted, then joined with the delimiter. An Error anywhere,
        /// including inside a range or array, aborts with that error. Example: "," over "A", an
        /// empty value and "B" gives "A,B" with ignore_empty TRUE and "A,,B" otherwise.
        /// </summary>
        private object TextJoin(CoreFunction function, string name, IList parameters, EvaluationContext evalContext)
        {
            if (parameters.Count < 3)
                return Error.NA.WithMessage("Invalid number of arguments in {0}() function.", name);

            // The delimiter and flag are evaluated through ValueAt and checked for errors before
            // any value argument is evaluated.
            object delimiterValue = ValueAt(evalContext, function, parameters, 0);
            if (delimiterValue is Error)
                return delimiterValue;
            Text delimiter = (Text)delimiterValue;

            object ignoreEmptyValue = ValueAt(evalContext, function, parameters, 1);
            if (ignoreEmptyValue is Error)
                return ignoreEmptyValue;
            Logical ignoreEmpty = (Logical)ignoreEmptyValue;

            // values holds formatted strings in visiting order; references and matrices are walked
            // row by row, left to right.
            var values = new List<string>();
            for (int i = 2; i < parameters.Count; i++)
            {
                object parameter = parameters[i];
                object value;
                try
                {
                    value = evalContext.Evaluate(parameter);
                } catch (Exception)
                {
                    return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
                }

                if (value is Error)
                    return value;

                if (value is Matrix)
                {
                    Matrix mx = (Matrix)value;
                    for (int r = 0; r < mx.Rows; r++)
                    {
                        for (int c = 0; c < mx.Columns; c++)
                        {
                            Base b = mx.Value[c, r];
                            if (b is Error)
                                return b;
                            var formatted = Format(b);
                            // Emptiness is judged on the formatted text, so a value that formats
                            // to "" is dropped when ignore_empty is TRUE.
                            if (!(bool)ignoreEmpty || !String.IsNullOrEmpty(formatted))
                            {
                                values.Add(formatted);
                            }
                        }
                    }
                }
                else if (value is Reference)
                {
                    CellRef r = ((Reference)value).Value;
                    for (int row = r.Top; row <= r.Bottom; row++)
                    {
                        for (int col = r.Left; col <= r.Right; col++)
                        {
                            object evalValue = evalContext.GetCellValue(r.SheetRef, col, row);
                            if (evalValue is Error)
                                return evalValue;
                            var formatted = Format(evalValue);
                            if (!(bool)ignoreEmpty || !String.IsNullOrEmpty(formatted))
                            {
                                values.Add(formatted);
                            }
                        }
                    }
                } else
                {
                    var formatted = Format(value);
                    if (!(bool)ignoreEmpty || !String.IsNullOrEmpty(formatted))
                    {
                        values.Add(formatted);
                    }
                }
            }

            // String.Join places the delimiter only between kept values, so dropped empties leave
            // no doubled delimiters.
            return new Text(String.Join(delimiter.Value, values));
        }

        /// <summary>
        /// Hours, minutes and seconds are summed as TimeSpans, so parts roll over and may be
        /// fractional: TIME(0, 90, 0) gives 1:30:00.
        /// </summary>
        private object MakeTime(Number arg1, Number arg2, Number arg3)
        {
            var ts = TimeSpan.FromHours(arg1.Value);
            ts = ts.Add(TimeSpan.FromMinutes(arg2.Value));
            return new Time(ts.Add(TimeSpan.FromSeconds(arg3.Value)));
        }

        private object Trim(Text refParam)
        {
            return new Text(refParam.Value.Trim());
        }

        private object Trunc(Number refT, Number refParam)
        {
            return new Number(Functions.Trunc(refT.Value, IntAt(refParam)));
        }

        private object Upper(Text text, EvaluationContext evalContext)
        {
            return new Text(text.Value.ToUpper(evalContext.Locale));
        }

        /// <summary>
        /// Empty text gives 0; otherwise ValueParser reads the text in the evaluation locale, and
        /// null from the parser means no conversion was possible, reported as #VALUE!.
        /// </summary>
        private object Value(Text txt, EvaluationContext evalContext)
        {
            if (txt.IsEmpty)
                return Number.Zero;

            var val = ValueParser.ParseValue(txt.Value, evalContext.Locale);
            if (val == null)
                return Error.Value.WithMessage(Errors.TextNotConverted, txt.Value);
            return val;
        }

        /// <summary>
        /// TEXT formats the numeric value with a spreadsheet-style format string through
        /// FormatHelper, using the evaluation locale.
        /// </summary>
        private object FormatText(Numeric number, Text format, EvaluationContext evalContext)
        {
            return new Text(FormatHelper.Format(number, format.Value, evalContext.Locale));
        }

        /// <summary>
        /// FIXED rounds first and then formats. Example: FIXED(1234.567, 1) rounds to 1234.6 and
        /// uses "#,##0.0". Negative decimals affect only the rounding, because they select "#,##0".
        /// </summary>
        private object Fixed(Number number, Number decimals, Logical noCommas, EvaluationContext evalContext)
        {
            int digits = IntAt(decimals);
            double rounded = Functions.Round(number.Value, digits);

            string format;
            // With no_commas TRUE the format string is empty, so FormatHelper receives no grouping
            // pattern.
            if ((bool)noCommas)
                format = "";
            else if (digits > 0)
                format = string.Format("#,##0.{0}", new string('0', digits));
            else
                format = "#,##0";

            return new Text(FormatHelper.Format(new Number(rounded), format, evalContext.Locale));
        }

        /// <summary>
        /// CHAR accepts code values 1 to 65534 and returns that single UTF-16 character; anything
        /// else is #VALUE!.
        /// </summary>
        private object Char(Number a1)
        {
            int src = IntAt(a1);
            if (src <= 0 || src > 65534)
                return Error.Value.WithMessage("Invalid character number.", src);
            return new Text(new string((char)src, 1));
        }

        /// <summary>
        /// CODE returns the numeric value of the first UTF-16 code unit; empty text gives 0.
        /// </summary>
        private object Code(Text arg)
        {
            if (arg.IsEmpty)
                return Number.Zero;
            return new Number(arg.Value[0]);
        }

        /// <summary>
        /// COLUMN with the argument omitted (null) reports the current cell's column; indexes are
        /// zero-based internally, hence + 1.
        /// </summary>
        private object ColumnOf(Reference a, EvaluationContext evalContext)
        {
            // ROW below follows the same rule with CurrentRow and Top.
            if (a == null)
                return new Number(evalContext.CurrentColumn + 1);

            if (!a.Value.IsValid)
                return Error.Ref.WithMessage(Errors.Reference);

            return new Number(a.Value.Left + 1);
        }

        private object RowOf(Reference a, EvaluationContext evalContext)
        {
            if (a == null)
                return new Number(evalContext.CurrentRow + 1);

            if (!a.Value.IsValid)
                return Error.Ref.WithMessage(Errors.Reference);

            return new Number(a.Value.Top + 1);
        }

        /// <summary>
        /// ADDRESS(row, column, abs_num, a1, sheet): row and column are one-based and converted to
        /// zero-based indexes. abs_num 1 to 4 sets the two flags: the flag after the column index
        /// is true for 1 and 3, the flag after the row index for 1 and 2.
        /// </summary>
        private object Address(Number row, Number column, Number absType, Logical a1, Text sheet)
        {
            int rowIndex = IntAt(row);
            int columnIndex = IntAt(column);
            int abs = IntAt(absType);
            if (rowIndex <= 0)
                return Error.Value.WithMessage("Invalid argument {0}.", rowIndex);
            if (columnIndex <= 0)
                return Error.Value.WithMessage("Invalid argument {0}.", columnIndex);
            if (abs < 1 || abs > 4)
                return Error.Value.WithMessage("Invalid argument {0}.", abs);

            // Empty sheet text produces a CellRef without a sheet name.
            var cellRef = new CellRef(
                new CellIndex(columnIndex - 1, abs <= 1 || abs == 3, rowIndex - 1, abs <= 1 || abs == 2),
                sheet.IsEmpty ? null : sheet.Value);

            string address;
            // a1 TRUE renders with ToString; FALSE uses ToOldStringFormat.
            if ((bool)a1)
                address = cellRef.ToString();
            else
                address = cellRef.ToOldStringFormat();
            return new Text(address);
        }

        /// <summary>
        /// WEEKDAY: .NET numbers days with Sunday as 0. Type 1 gives Sunday 1 to Saturday 7, type 2
        /// Monday 1 to Sunday 7, type 3 Monday 0 to Sunday 6; other types return #NUM!.
        /// </summary>
        private object Weekday(Date date, Number type)
        {
            int returnType = IntAt(type);
            int day = (int)((DateTime)date).DayOfWeek;
            switch (returnType)
            {
                case 1:
                    return new Number(day + 1);
                case 2:
                    // (day + 6) % 7 shifts the start to Monday: Monday (1) gives 0 + 1 = 1 and
                    // Sunday (0) gives 6 + 1 = 7.
                    return new Number((day + 6) % 7 + 1);
                case 3:
                    return new Number((day + 6) % 7);
                default:
                    return Error.Num.WithMessage("Invalid argument {0}.", returnType);
            }
        }

        /// <summary>
        /// WEEKNUM picks the first day of the week from the type and asks WeekNumber for the week
        /// number under the locale's calendar.
        /// </summary>
        private object WeekNum(Date a, Number b, EvaluationContext evalContext)
        {
            int wkType = IntAt(b);
            DayOfWeek fst = DayOfWeek.Monday;
            if (wkType == 1)
            {
                fst = DayOfWeek.Sunday;
            }
            else if (11 <= wkType && wkType <= 17)
            {
                // Types 11 to 17 map to (type - 10) % 7: 11 gives Monday, 16 gives Saturday and 17
                // gives 0, Sunday. Type 1 gives Sunday and any other type keeps Monday.
                fst = (DayOfWeek)((wkType - 10) % 7);
            }
            DateTimeFormatInfo info = evalContext.Locale.DateTimeFormat;
            return new Number(WeekNumber((DateTime)a, fst, info.Calendar));
        }

        /// <summary>
        /// WORKDAY(start, days, holidays, weekend): steps one day at a time in the direction of
        /// days and counts a day when its weekend entry is FALSE and it equals no holiday, stopping
        /// when |days| such days are counted. Example: from a Friday with days 1 and a weekend of
        /// Saturday and Sunday, the result is the next Monday.
        /// </summary>
        private object WorkDay(Date arg1, int arg2, Sequence arg3, Sequence arg4, string name)
        {
            // Zero days returns the start date unchanged, before the weekend argument is
            // validated.
            if (arg2 == 0)
                return arg1;
            if (arg4.Length != 7)
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
            // A weekend pattern with no FALSE entry is rejected because no day could ever be
            // counted.
            if (arg4.Value.Where(x => (bool)!(Logical)x).Count() == 0)
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);

            long dayProgress = 0, acceptedDays = 0;
            // The search gives up after |days| * 10000 calendar days, reached for example when
            // holidays cover every countable day, returning #NUM!.
            long maxDays = Math.Abs(arg2) * 10000;
            bool isNegative = arg2 < 0;
            var start = ((DateTime)arg1).Date;

            do
            {
                dayProgress += isNegative ? -1 : 1;
                var currentDay = start.AddDays(dayProgress);

                // The weekend sequence is indexed by DayOfWeek with 0 for Sunday; a TRUE entry
                // skips the day.
                if ((bool)!(Logical)arg4.Value[(int)currentDay.DayOfWeek])
                {
                    bool isHoliday = false;
                    // Holidays are compared as exact DateTime values with the midnight-based
                    // currentDay, so a holiday carrying a time of day does not match.
                    foreach (Date date in arg3.Value)
                    {
                        var d2 = (DateTime)date;
                        if (currentDay == d2)
                        {
                            isHoliday = true;
                            break;
                        }
                    }

                    if (!isHoliday)
                    {
                        acceptedDays += isNegative ? -1 : 1;
                    }
                }

                // The limit is checked after each step, so a search that finds enough days on its
                // last allowed step still succeeds.
                if (Math.Abs(dayProgress) > maxDays)
                {
                    return Error.Num.WithMessage("Could not find valid work day.");
                }
            } while (Math.Abs(acceptedDays) < Math.Abs(arg2));

            return new Date(start.AddDays(dayProgress));
        }

        /// <summary>
        /// EOMONTH adds whole months, then moves to the last day of that month. AddMonths already
        /// clamps a day that does not exist in the target month, so adding one month to a 31st
        /// lands on the 30th of a 30-day month before the move.
        /// </summary>
        private object EOMonth(Date start, Number months)
        {
            DateTime date = ((DateTime)start).Date.AddMonths(IntAt(months));
            // DaysInMonth minus the current day is the distance to the month end, 0 when already
            // there.
            date = date.AddDays(DateTime.DaysInMonth(date.Year, date.Month) - date.Day);
            return new Date(date);
        }

        /// <summary>
        /// DATEDIF(start, end, unit): start after end returns #NUM!; the unit is matched
        /// case-insensitively against y, m, d, md, ym and yd, and anything else returns #NUM!.
        /// </summary>
        private object DateDif(Date a, Date b, Text c, string name)
        {
            // Dates are compared through their Numeric form, so equal dates are allowed and give 0
            // for every unit.
            if ((Numeric)b < (Numeric)a)
            {
                return Error.Num.WithMessage("{1} greater then or equal to the {2}.", name, a.ToString(), b.ToString());
            }

            var aDate = a.ToDateTime();
            var bDate = b.ToDateTime();
            string interval = c.Value.ToLowerInvariant();
            // Whether the end date has reached the start's month and day in its own year.
            bool anniversaryReached = bDate.Month > aDate.Month || (bDate.Month == aDate.Month && bDate.Day >= aDate.Day);

            switch (interval)
            {
                // Complete years: the year difference, minus one when the start's month and day
                // have not yet come around in the end year.
                case "y":
                    if (anniversaryReached)
                        return new Number(bDate.Year - aDate.Year);
                    return new Number(bDate.Year - aDate.Year - 1);
                case "m":
                    // Complete months: a start day 31 and an end day 30 one month later give 1 - 1
                    // = 0 months, because the end day has not reached the start day.
                    if (aDate.Day <= bDate.Day)
                        return new Number((bDate.Year - aDate.Year) * 12 + bDate.Month - aDate.Month);
                    return new Number((bDate.Year - aDate.Year) * 12 + bDate.Month - aDate.Month - 1);
                case "d":
                    // Days as the floor of the total difference, so a time-of-day part never
                    // produces a partial day.
                    var timediff = bDate - aDate;
                    return new Number(Math.Floor(timediff.TotalDays));
                case "md":
                    // Days ignoring months and years; for a month rollover a fixed 31-day month is
                    // assumed: start day 25 and end day 5 give 31 - 25 + 5 = 11.
                    if (bDate.Day >= aDate.Day)
                        return bDate.Day - aDate.Day;

                    // This path and the one above return a bare int rather than a Number.
                    return 31 - aDate.Day + bDate.Day;
                case "ym":

                    int months;
                    // Months ignoring years: start month 11 and end month 2 give 12 - 11 + 2 = 3.
                    if (bDate.Month >= aDate.Month)
                        months = bDate.Month - aDate.Month;
                    else
                        months = 12 - aDate.Month + bDate.Month;

                    // An end day before the start day removes one incomplete month, wrapping below
                    // zero: start month 2 day 20 and end month 2 day 10 give 0 - 1 + 12 = 11.
                    if (bDate.Day < aDate.Day)
                    {
                        months--;
                        if (months < 0) months = months + 12;

                    }
                    return new Number(months);
                case "yd":

                    // Same month and day gives 0 whatever the years, before the day arithmetic
                    // below.
                    if (bDate.Day == aDate.Day && bDate.Month == aDate.Month)
                        return Number.Zero;

                    // Within one calendar year the plain day difference applies.
                    if (bDate.Year == aDate.Year)
                    {
                        var timediff2 = bDate - aDate;
                        return new Number(Math.Floor(timediff2.TotalDays));
                    }

                    // Across years, "yd" measures from the start's month and day in the latest
                    // year where that date is not after the end date.
                    int ydYear = anniversaryReached ? bDate.Year : bDate.Year - 1;
                    // Math.Min clamps a start day to the length of the month in ydYear, so a 29
                    // February start measured from a common year uses the 28th.
                    var calc_date = bDate - new DateTime(ydYear, aDate.Month, Math.Min(aDate.Day, DateTime.DaysInMonth(ydYear, aDate.Month)));
                    return new Number(Math.Floor(calc_date.TotalDays));

                default:
                    return Error.Num.WithMessage("{0}: invalid argument {1}. Interval should be {2}.", name, c.Value, "'y', 'm', 'd', 'md', 'ym', 'yd'");
            }
        }

        /// <summary>
        /// YEARFRAC-style fraction of a year between two dates by basis: 0 and 4 use the 30/360 day
        /// count from Days360, 1 divides actual days by the average length of the calendar years
        /// spanned, 2 divides actual days by 360 and 3 by 365. Other bases return #NUM!.
        /// </summary>
        private object DaysInYear(Date bgn, Date end, int basis, EvaluationContext evalContext, string name)
        {
            switch (basis)
            {
                case 0:
                case 4:
                    // Basis 0 and 4 differ only in the method Days360 applies; both divide by 360.
                    return new Number(Statistics.Days360(bgn, end, basis, evalContext.Locale) / 360d);
                case 1:
                    var start = bgn.ToDateTime();
                    var finish = end.ToDateTime();

                    double days = 0;
                    int count = 0;
                    // Every calendar year from the start year to the end year is included, both
                    // ends counted.
                    for (int i = start.Year; i <= finish.Year; i++)
                    {
                        days += DateTime.IsLeapYear(i) ? 366 : 365;
                        count++;
                    }

                    // Example: a span touching one leap year and one common year averages (366 +
                    // 365) / 2 = 365.5 days per year.
                    var avgInYear = days/count;

                    var diff = finish.Subtract(start);
                    return new Number(Math.Floor(diff.TotalDays)/avgInYear);
                case 2:
                    var st = bgn.ToDateTime();
                    var fn = end.ToDateTime();

                    // The other bases floor the day difference first, so only whole days count.
                    diff = fn.Subtract(st);
                    return new Number(Math.Floor(diff.TotalDays)/360d);
                case 3:
                    var sta = bgn.ToDateTime();
                    var fin = end.ToDateTime();

                    diff = fin.Subtract(sta);
                    return new Number(Math.Floor(diff.TotalDays)/365d);
                default:
                    return Error.Num.WithMessage("{0} basis should be between 0-4", name);
            }
        }

        /// <summary>
        /// IF evaluates the condition and then only the selected branch, so the other branch is
        /// never computed. An Error condition is returned as is.
        /// </summary>
        private object If(CoreFunction function, IList parameters, EvaluationContext evalContext)
        {
            object cond = ValueAt(evalContext, function, parameters, 0);
            if (cond is Error)
                return cond;

            Logical cared = (Logical)cond;

            // With a single argument the condition itself, as a Logical, is the result.
            if (parameters.Count == 1)
                return cared;

            if ((bool)cared)
            {
                return ValueAt(evalContext, function, parameters, 1);
            }

            // A FALSE condition with no else branch returns FALSE.
            if (parameters.Count == 2)
            {
                return Logical.False;
            }
            return ValueAt(evalContext, function, parameters, 2);
        }

        /// <summary>
        /// C# remainder keeps the dividend's sign (-3 % 2 is -1), hence Math.Abs; ISEVEN below
        /// needs no Abs because -4 % 2 is 0.
        /// </summary>
        private object IsOdd(Number number)
        {
            return new Logical(Math.Abs(IntAt(number) % 2) == 1);
        }

        private object IsEven(Number number)
        {
            return new Logical(IntAt(number) % 2 == 0);
        }

        /// <summary>
        /// INDEX(array, [row], [column]) with one-based row and column. Both nonzero returns one
        /// value, not a reference; a zero selects a whole column or row, returned as a Reference
        /// for a range, a Matrix slice for an array, or a new Sequence for a sequence. Example:
        /// INDEX(B2:D5, 2, 3) reads D3, and INDEX(B2:D5, 0, 2) returns C2:C5.
        /// </summary>
        private object Index(CoreFunction function, string name, IList parameters, EvaluationContext evalContext)
        {
            if (parameters.Count < 1 || parameters.Count > 3)
                return Error.Value.WithMessage("Invalid number of arguments in {0}() function.", name);

            object array;
            int row = -1;
            int column = -1;
            try
            {
                array = evalContext.Evaluate(parameters[0]);
                object value = parameters.Count > 1 ? evalContext.EvaluateToScalarValue(parameters[1]) : null;
                // An omitted row or column falls back to the defaults of parameter slots 1 and 2
                // in the function table.
                row = value != null ? IntValue(value) : IntValue(function.Params[1].DefaultValue);
                value = parameters.Count > 2 ? evalContext.EvaluateToScalarValue(parameters[2]) : null;
                column = value != null ? IntValue(value) : IntValue(function.Params[2].DefaultValue);
            }
            catch
            {
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
            }

            // Negative indexes are rejected; zero is allowed and selects a whole row or column.
            if (row < 0)
                return Error.Value.WithMessage("Argument value {0} smaller then 1.", row);
            if (column < 0)
                return Error.Value.WithMessage("Argument value {0} smaller then 1.", column);

            Reference sourceRef = null;
            Matrix sourceMx = null;
            Sequence sequence = null;
            int left = 0, top = 0;
            if (array is Reference)
            {
                sourceRef = (Reference)array;
                if (!sourceRef.Value.IsValid)
                    return Error.Ref.WithMessage(Errors.Reference);
                // Bounds use the range's Width and Height, so in a three-column range column 3 is
                // accepted and column 4 rejected.
                if (column > sourceRef.Value.Width)
                    return Error.Value.WithMessage(Errors.ReferenceValue, column);
                if (row > sourceRef.Value.Height)
                    return Error.Value.WithMessage(Errors.ReferenceValue, row);

                left = sourceRef.Value.Left;
                top = sourceRef.Value.Top;
            }
            else if (array is Matrix)
            {
                sourceMx = (Matrix)array;
                if (column > sourceMx.Columns)
                    return Error.Value.WithMessage(Errors.ReferenceValue, column);
                if (row > sourceMx.Rows)
                    return Error.Value.WithMessage(Errors.ReferenceValue, row);
            }
            else if (array is Sequence)
            {
                sequence = (Sequence)array;
                // A Sequence counts as a single column of Length rows.
                if (column > 1)
                    return Error.Value.WithMessage(Errors.ReferenceValue, column);
                if (row > sequence.Length)
                    return Error.Value.WithMessage(Errors.ReferenceValue, row);
            }

            // The single-value case reads the cell through the context, offset from the range's
            // top-left corner.
            if (row != 0 && column != 0)
            {
                if (sourceMx != null)
                    return sourceMx.Value[column - 1, row - 1];
                if (sourceRef != null)
                    return evalContext.GetCellValue(sourceRef.Value.SheetRef, left + column - 1, top + row - 1);
                if (sequence != null)
                    return sequence.Value[row - 1];
            }

            // Any exception while building the slice, for example from an array argument of
            // another type, is reported as #N/A.
            try
            {
                if (sourceRef != null)
                {
                    return new Reference(new CellRef(
                        column == 0 ? sourceRef.Value.Left : left + column - 1,
                        row == 0 ? sourceRef.Value.Top : top + row - 1,
                        column == 0 ? sourceRef.Value.Right : left + column - 1,
                        row == 0 ? sourceRef.Value.Bottom : top + row - 1,
                        sourceRef.Value.SheetRef));
                }

                // For a sequence, a zero index gives a copy of the whole sequence, whichever index
                // was zero.
                if (sequence != null)
                    return new Sequence(sequence.Value.AsEnumerable());

                // A zero dimension takes the whole extent and a nonzero one takes a single line,
                // so row 0 and column 0 together copy the whole matrix.
                var values = new Base[column == 0 ? sourceMx.Columns : 1, row == 0 ? sourceMx.Rows : 1];
                for (int c = 0; c < values.GetLength(0); c++)
                {
                    for (int r = 0; r < values.GetLength(1); r++)
                    {
                        values[c, r] = sourceMx.Value[column == 0 ? c : column - 1, row == 0 ? r : row - 1];
                    }
                }
                return new Matrix(values);
            }
            catch
            {
                return Error.NA.WithMessage(Errors.NotAvailable);
            }
        }

        /// <summary>
        /// MATCH(lookup, range, [match_type]): one-based position in a single row or column. Type 0
        /// needs an equal value of the same type; type 1 expects ascending data and returns the
        /// last position whose value is not above the key, stopping at the first larger value; type
        /// -1 mirrors this for descending data. Example: MATCH(25, {10; 20; 30}, 1) returns 2.
        /// </summary>
        private object Match(CoreFunction function, string name, IList parameters, EvaluationContext evalContext)
        {
            if (parameters.Count < 2 || parameters.Count > 3)
                return Error.Value.WithMessage("Invalid number of arguments in {0}() function.", name);

            object range;
            Base lookup;
            int matchType;
            try
            {
                lookup = (Base)evalContext.EvaluateToScalarValue(parameters[0]);
                range = evalContext.Evaluate(parameters[1]);
                // When match_type is omitted, the default comes from parameter slot 2 of the
                // function table.
                matchType = IntValue(parameters.Count == 3
                    ? evalContext.EvaluateToScalarValue(parameters[2])
                    : function.Params[2].DefaultValue);
            }
            catch
            {
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
            }

            if (!(lookup is Numeric) && !(lookup is Text))
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
            // Only -1, 0 and 1 are accepted.
            if (matchType < -1 || matchType > 1)
                return Error.Value.WithMessage("Invalid argument {0}.", matchType);

            Reference sourceRef = null;
            Matrix sourceMx = null;
            Base previous = null;
            int[] previousIndex = new int[] { -1, -1 };
            bool vertical = false;
            int col = 0, toCol = 0;
            int fromRow = 0, toRow = 0;
            int origin = 0;

            if (range is Reference)
            {
                sourceRef = (Reference)range;
                if (!sourceRef.Value.IsValid)
                    return Error.Ref.WithMessage(Errors.Reference);
                // A reference that reports IsMatrix, that is a block rather than a single line, is
                // rejected.
                if (sourceRef.Value.IsMatrix)
                    return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);

                // A single cell counts as vertical, so positions are counted along rows.
                vertical = sourceRef.Value.IsColumnVector || sourceRef.Value.IsPoint;
                col = sourceRef.Value.Left;
                toCol = col + sourceRef.Value.Right - sourceRef.Value.Left;
                fromRow = sourceRef.Value.Top;
                toRow = fromRow + sourceRef.Value.Bottom - sourceRef.Value.Top;
                // origin is the absolute start of the line, turning absolute coordinates into
                // positions; for a Matrix it stays 0.
                origin = vertical ? fromRow : col;
            }
            else if (range is Matrix)
            {
                sourceMx = (Matrix)range;
                if (sourceMx.Columns != 1 && sourceMx.Rows != 1)
                    return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);

                // An array is vertical when it has at least as many rows as columns, so a 1x1
                // array is vertical.
                vertical = sourceMx.Rows >= sourceMx.Columns;
                col = fromRow = 0;
                toCol = sourceMx.Columns - 1;
                toRow = sourceMx.Rows - 1;
            }

            // A range that is neither a Reference nor a Matrix leaves both null and gives #N/A.
            if (sourceMx == null && sourceRef == null)
                return Error.NA.WithMessage(Errors.NotAvailable);

            // Column-major traversal; on a single line only one of the two loops advances.
            for (; col <= toCol; col++)
            {
                for (int row = fromRow; row <= toRow; row++)
                {
                    Base value = sourceMx == null
                        ? (Base)evalContext.GetCellValue(sourceRef.Value.SheetRef, col, row)
                        : sourceMx.Value[col, row];
                    if (value is Blank)
                        continue;

                    if (matchType == 0)
                    {
                        // An exact hit returns at once. Example: in a vertical range starting at
                        // row 4, a hit at row 6 gives 6 - 4 + 1 = 3.
                        if (value.GetType() == lookup.GetType() && CompareValues(value, lookup) == 0)
                            return new Number((vertical ? row - origin : col - origin) + 1);

                        // In exact mode previous only records the last non-match; the checks after
                        // the loop turn that into #N/A, because they test only types -1 and 1.
                        previous = value;
                        previousIndex[0] = col;
                        previousIndex[1] = row;
                    }
                    else if (matchType == -1 && CompareValues(value, lookup) >= 0 ||
                             matchType == 1 && CompareValues(value, lookup) <= 0)
                    {
                        // For types 1 and -1, previous advances while values stay on the expected
                        // side of the key.
                        previous = value;
                        previousIndex[0] = col;
                        previousIndex[1] = row;
                    }
                    else
                    {
                        // The first value past the key ends the search; the last qualifying value
                        // answers it if its type matches the key.
                        if (previous == null || previous.GetType() != lookup.GetType())
                            return Error.NA.WithMessage(Errors.NotAvailable);
                        return new Number((vertical ? previousIndex[1] - origin : previousIndex[0] - origin) + 1);
                    }
                }
            }

            // Reached when the whole line was scanned without an early return.
            if (previous == null || previous.GetType() != lookup.GetType())
                return Error.NA.WithMessage(Errors.NotAvailable);

            // For types 1 and -1, the last value scanned qualified, so its position is the answer.
            if (matchType == -1 && CompareValues(previous, lookup) >= 0 ||
                matchType == 1 && CompareValues(previous, lookup) <= 0)
                return new Number((vertical ? previousIndex[1] - origin : previousIndex[0] - origin) + 1);

            return Error.NA.WithMessage(Errors.NotAvailable);
        }

        /// <summary>
        /// LOOKUP(lookup, lookup_vector, [result_vector]): approximate search only, assuming
        /// ascending order. It keeps the last non-blank value not above the key and stops at the
        /// first larger one; the answer comes from result_vector at the same row or column when
        /// given, otherwise it is the matched value.
        /// </summary>
        private object Lookup(string name, IList parameters, EvaluationContext evalContext, IExpressionEvaluatorContext context)
        {
            if (parameters.Count < 2 || parameters.Count > 3)
                return Error.Value.WithMessage("Invalid number of arguments in {0}() function.", name);

            object lookupVector, resultVector;
            Base lookup;
            try
            {
                lookup = (Base)evalContext.EvaluateToScalarValue(parameters[0]);
                lookupVector = evalContext.Evaluate(parameters[1]);
                resultVector = parameters.Count == 3 ? evalContext.Evaluate(parameters[2]) : null;
            }
            catch
            {
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
            }

            if (!(lookup is Numeric) && !(lookup is Logical) && !(lookup is Text))
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);

            // With three arguments both vectors must be References, so an array lookup vector can
            // only be used in the two-argument form.
            if (parameters.Count == 3)
            {
                if (!(lookupVector is Reference) || !(resultVector is Reference))
                    return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
            }

            Matrix sourceMx = null;
            Reference sourceRef = null;
            Reference resultRef = null;
            Base previous = null;
            int[] previousIndex = new int[] { -1, -1 };
            bool vertical = false;
            int col = 0, toCol = 0;
            int fromRow = 0, toRow = 0;

            if (lookupVector is Reference)
            {
                sourceRef = (Reference)lookupVector;
                resultRef = resultVector != null ? (Reference)resultVector : null;
                if (!sourceRef.Value.IsValid)
                    return Error.Ref.WithMessage(Errors.Reference);
                // A two-dimensional lookup or result range returns a bare #N/A without a message.
                if (sourceRef.Value.IsMatrix || resultRef != null && resultRef.Value.IsMatrix)
                    return Error.NA;

                // Orientation is decided by the lookup vector only; the result vector is indexed
                // along the same direction.
                vertical = sourceRef.Value.IsColumnVector || sourceRef.Value.IsPoint;
                col = sourceRef.Value.Left;
                toCol = col + sourceRef.Value.Right - sourceRef.Value.Left;
                fromRow = sourceRef.Value.Top;
                toRow = fromRow + sourceRef.Value.Bottom - sourceRef.Value.Top;
            }
            else if (lookupVector is Matrix)
            {
                sourceMx = (Matrix)lookupVector;
                if (sourceMx.Columns > 1 && sourceMx.Rows > 1)
                    return Error.NA;

                vertical = sourceMx.Rows >= sourceMx.Columns;
                col = fromRow = 0;
                toCol = sourceMx.Columns - 1;
                toRow = sourceMx.Rows - 1;
            }
            else
            {
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
            }

            if (sourceMx == null)
            {
                Worksheet sheet = evalContext.GetSheet(sourceRef.Value.SheetRef);
                if (sheet == null)
                    sheet = context.CurrentWorksheet;

                // Only stored cells are visited, sorted by row or column so the ascending scan
                // runs in sheet order.
                List<CellStorage> cells = sheet.CellStorage.GetRange(col, fromRow, toCol, toRow).ToList();
                if (vertical)
                    cells.Sort((c1, c2) => c1.Row.CompareTo(c2.Row));
                else
                    cells.Sort((c1, c2) => c1.Column.CompareTo(c2.Column));

                foreach (CellStorage cell in cells)
                {
                    Base value = (Base)evalContext.GetCellValue(sourceRef.Value.SheetRef, cell.Column, cell.Row);
                    if (value is Blank)
                        continue;

                    // CompareValues decides whether a value is at or below the key; no
                    // type-equality test is applied during the scan.
                    if (CompareValues(value, lookup) <= 0)
                    {
                        previous = value;
                        previousIndex[0] = cell.Column;
                        previousIndex[1] = cell.Row;
                    }
                    else
                    {
                        // A first value already above the key means no candidate exists and #N/A
                        // is returned.
                        if (previous == null)
                            return Error.NA.WithMessage(Errors.NotAvailable);
                        return LookupResult(resultRef, vertical, previousIndex, previous, evalContext);
                    }
                }
            }
            else
            {
                for (; col <= toCol; col++)
                {
                    for (int row = fromRow; row <= toRow; row++)
                    {
                        Base value = sourceMx.Value[col, row];
                        if (value is Blank)
                            continue;

                        if (CompareValues(value, lookup) <= 0)
                        {
                            previous = value;
                            previousIndex[0] = col;
                            previousIndex[1] = row;
                        }
                        else
                        {
                            if (previous == null)
                                return Error.NA.WithMessage(Errors.NotAvailable);
                            return LookupResult(resultRef, vertical, previousIndex, previous, evalContext);
                        }
                    }
                }
            }

            // At the end of the data the last candidate is used only when it has the key's type, a
            // test the early exits above do not make.
            if (previous != null && previous.GetType() == lookup.GetType() && CompareValues(previous, lookup) <= 0)
                return LookupResult(resultRef, vertical, previousIndex, previous, evalContext);

            return Error.NA.WithMessage(Errors.NotAvailable);
        }

        /// <summary>
        /// For References, index holds absolute sheet coordinates, so the hit's row (vertical) or
        /// column (horizontal) is combined with the result vector's own column or row: a hit at row
        /// 7 of A2:A10 with result C2:C10 reads C7. Array lookups never carry a result vector, so
        /// they return the found value.
        /// </summary>
        private object LookupResult(Reference resultRef, bool vertical, int[] index, Base found, EvaluationContext evalContext)
        {
            if (resultRef == null)
                return found;

            if (vertical)
                return (Base)evalContext.GetCellValue(resultRef.Value.SheetRef, resultRef.Value.Left, index[1]);
            return (Base)evalContext.GetCellValue(resultRef.Value.SheetRef, index[0], resultRef.Value.Top);
        }

        /// <summary>
        /// HLOOKUP(lookup, table, row_index, [approx]): searches the first row of table and returns
        /// the value row_index - 1 rows below the hit. Exact mode needs the same type and an equal
        /// comparison and returns at the first hit; approximate mode expects an ascending first
        /// row, keeps the last value not above the key and stops at the first larger one.
        /// </summary>
        private object Hlookup(CoreFunction function, string name, IList parameters, EvaluationContext evalContext, IExpressionEvaluatorContext context)
        {
            if (parameters.Count < 3 || parameters.Count > 4)
                return Error.Value.WithMessage("Invalid number of arguments in {0}() function.", name);

            // Evaluate search keywords:
            object value0;
            Base lookup;
            int index;
            bool approx;
            try
            {
                lookup = (Base)evalContext.EvaluateToScalarValue(parameters[0]);
                value0 = evalContext.Evaluate(parameters[1]);
                index = IntValue(evalContext.Evaluate(parameters[2]));
                // approx defaults to the Logical stored as the default of parameter slot 3.
                approx = parameters.Count == 4
                    ? (bool)(Logical)evalContext.EvaluateToScalarValue(parameters[3])
                    : (bool)(Logical)function.Params[3].DefaultValue;
            }
            catch
            {
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
            }

            // row_index counts from 1, where 1 is the searched row itself.
            if (index < 1)
                return Error.Value.WithMessage("Invalid range index in {0}() function.", index);

            // Check arguments are valid:
            if (!(lookup is Numeric || lookup is Logical || lookup is Text))
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);

            if (!(value0 is Matrix || value0 is Reference))
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);

            Reference sourceRef = null;
            Matrix sourceMx = null;
            Base previous = null;

            int lookupIndex = -1;
            int fromCol = 0, fromRow = 0;
            int toCol = 0;

            if (value0 is Reference)
            {
                sourceRef = (Reference)value0;
                if (!sourceRef.Value.IsValid)
                    return Error.Ref.WithMessage(Errors.Reference);

                fromCol = sourceRef.Value.Left;
                fromRow = sourceRef.Value.Top;
                toCol = fromCol + (sourceRef.Value.Right - sourceRef.Value.Left);

                // row_index larger than the table height returns #VALUE!; row_index 1 returns from
                // the searched row.
                if (index > sourceRef.Value.Height)
                    return Error.Value.WithMessage(Errors.ReferenceValue, index);
            }
            else if (value0 is Matrix)
            {
                sourceMx = (Matrix)value0;

                fromCol = fromRow = 0;
                toCol = sourceMx.Columns - 1;

                if (index > sourceMx.Rows)
                    return Error.Value.WithMessage(Errors.ReferenceValue, index);
            }

            // resultRow is an absolute sheet row for a Reference and a zero-based row for a
            // Matrix, because fromRow is 0 in the Matrix case.
            int resultRow = fromRow + index - 1;

            // source data is not matrix, but reference
            if (sourceMx == null)
            {
                Worksheet sheet = evalContext.GetSheet(sourceRef.Value.SheetRef);
                if (sheet == null)
                    sheet = context.CurrentWorksheet;
                // Only stored cells in the first row are fetched and then ordered by column, since
                // storage order is not relied on.
                List<CellStorage> cellRange = sheet.CellStorage.GetRange(fromCol, fromRow, toCol, fromRow).ToList(); // only first row

                cellRange.Sort((c1, c2) => c1.Column.CompareTo(c2.Column));

                foreach (CellStorage st in cellRange)
                {
                    // fromCol is reused as the current column, so after the loop it no longer
                    // holds the range's left edge.
                    fromCol = st.Column;
                    var row0 = (Base)evalContext.GetCellValue(sourceRef.Value.SheetRef, fromCol, fromRow);
                    if (row0 is Blank)
                        continue;

                    if (!approx)
                    {
                        if (row0.GetType() == lookup.GetType() && CompareValues(row0, lookup) == 0)
                        {
                            return evalContext.GetCellValue(sourceRef.Value.SheetRef, fromCol, resultRow);
                        }
                        // In exact mode previous records the last non-match, and the checks after
                        // the loop turn it into #N/A.
                        previous = row0;
                        lookupIndex = fromCol;
                    }
                    else if (CompareValues(row0, lookup) <= 0)
                    {
                        // In approximate mode a value not above the key becomes the new candidate.
                        previous = row0;
                        lookupIndex = fromCol;
                    }
                    else
                    {
                        // A value above the key ends the scan; a missing candidate or one of
                        // another type gives #N/A.
                        if (previous == null || previous.GetType() != lookup.GetType())
                            return Error.NA.WithMessage(Errors.NotAvailable);
                        return evalContext.GetCellValue(sourceRef.Value.SheetRef, lookupIndex, resultRow);
                    }
                }
            }
                // source data is matrix
            else
            {
                // The array path mirrors the reference path with zero-based columns.
                for (; fromCol <= toCol; fromCol++)
                {
                    Base row0 = sourceMx.Value[fromCol, fromRow];
                    if (row0 is Blank)
                        continue;

                    if (!approx)
                    {
                        if (row0.GetType() == lookup.GetType() && CompareValues(row0, lookup) == 0)
                        {
                            return sourceMx.Value[fromCol, resultRow];
                        }
                        previous = row0;
                        lookupIndex = fromCol;
                    }
                    else if (CompareValues(row0, lookup) <= 0)
                    {
                        previous = row0;
                        lookupIndex = fromCol;
                    }
                    else
                    {
                        if (previous == null || previous.GetType() != lookup.GetType())
                            return Error.NA.WithMessage(Errors.NotAvailable);
                        return sourceMx.Value[lookupIndex, resultRow];
                    }
                }
            }

            if (previous == null || previous.GetType() != lookup.GetType())
                return Error.NA.WithMessage(Errors.NotAvailable);
            // Exact mode reaching here never found an equal value, so the last non-match is turned
            // into #N/A.
            if (!approx && CompareValues(previous, lookup) != 0)
                return Error.NA.WithMessage(Errors.NotAvailable);

            // Guards the approximate result once more; the candidate must not be above the key.
            if (CompareValues(previous, lookup) > 0)
                return Error.NA.WithMessage(Errors.NotAvailable);

            if (sourceMx != null)
            {
                return sourceMx.Value[lookupIndex, resultRow];
            }

            return evalContext.GetCellValue(sourceRef.Value.SheetRef, lookupIndex, resultRow);
        }

        /// <summary>
        /// VLOOKUP(lookup, table, col_index, [approx]): searches the first column and returns the
        /// value col_index - 1 columns to the right of the hit. Exact mode returns the first
        /// same-type equal value. Approximate mode keeps the last value not above the key, with two
        /// extra rules, for a run of equal keys and for larger text values at the top of the
        /// column.
        /// </summary>
        private object Vlookup(CoreFunction function, string name, IList parameters, EvaluationContext evalContext, IExpressionEvaluatorContext context)
        {
            if (parameters.Count < 3 || parameters.Count > 4)
                return Error.Value.WithMessage("Invalid number of arguments in {0}() function.", name);

            // Evaluate search keywords:
            object value0;
            Base lookup;
            int index;
            bool approx;
            try
            {
                lookup = (Base)evalContext.EvaluateToScalarValue(parameters[0]);
                value0 = evalContext.Evaluate(parameters[1]);
                index = IntValue(evalContext.Evaluate(parameters[2]));
                approx = parameters.Count == 4
                    ? (bool)(Logical)evalContext.EvaluateToScalarValue(parameters[3])
                    : (bool)(Logical)function.Params[3].DefaultValue;
            }
            catch
            {
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
            }

            if (index < 1)
                return Error.Value.WithMessage("Invalid range index in {0}() function.", index);

            // Check arguments are valid:
            if (!(lookup is Numeric || lookup is Logical || lookup is Text))
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);

            if (!(value0 is Matrix || value0 is Reference))
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);

            Reference sourceRef = null;
            Matrix sourceMx = null;
            Base previous = null;
            // exactFound marks that the current candidate equals the key, so the scan can stop at
            // the next smaller value and keep the last of a run of equal keys.
            bool exactFound = false;

            int lookupIndex = -1;
            int fromCol = 0, fromRow = 0;
            int toRow = 0;

            if (value0 is Reference)
            {
                sourceRef = (Reference)value0;
                if (!sourceRef.Value.IsValid)
                    return Error.Ref.WithMessage(Errors.Reference);

                fromCol = sourceRef.Value.Left;
                fromRow = sourceRef.Value.Top;
                // toRow is the absolute bottom row of the table.
                toRow = fromRow + (sourceRef.Value.Bottom - sourceRef.Value.Top);

                if (index > sourceRef.Value.Width)
                    return Error.Value.WithMessage(Errors.ReferenceValue, index);
            }
            else if (value0 is Matrix)
            {
                sourceMx = (Matrix)value0;

                fromCol = fromRow = 0;
                toRow = sourceMx.Rows - 1;

                if (index > sourceMx.Columns)
                    return Error.Value.WithMessage(Errors.ReferenceValue, index);
            }

            // resultCol is absolute for a Reference and zero-based for a Matrix; it does not
            // change during the scan.
            int resultCol = fromCol + index - 1;
            // nextRow tracks a run of larger values at the top of the first column; for a text key
            // those leading rows are skipped instead of ending the search.
            int nextRow = fromRow;

            // source data is not matrix, but reference
            if (sourceMx == null)
            {
                Worksheet sheet = evalContext.GetSheet(sourceRef.Value.SheetRef);
                if (sheet == null)
                    sheet = context.CurrentWorksheet;
                // Only stored cells of the first column are fetched and then ordered by row.
                List<CellStorage> cellRange = sheet.CellStorage.GetRange(fromCol, fromRow, fromCol, toRow).ToList(); // only first column

                cellRange.Sort((c1, c2) => c1.Row.CompareTo(c2.Row));

                foreach (CellStorage st in cellRange)
                {
                    fromRow = st.Row;
                    var col0 = (Base)evalContext.GetCellValue(sourceRef.Value.SheetRef, fromCol, fromRow);
                    if (col0 is Blank)
                        continue;

                    if (!approx)
                    {
                        // Exact mode returns at the first same-type equal value, reading the
                        // result column on the same row.
                        if (col0.GetType() == lookup.GetType() && CompareValues(col0, lookup) == 0)
                        {
                            return evalContext.GetCellValue(sourceRef.Value.SheetRef, resultCol, fromRow);
                        }
                        previous = col0;
                        lookupIndex = fromRow;
                    }
                    else
                    {
                        // In approximate mode, comparison <= 0 means the value is at or below the
                        // key.
                        int comparison = CompareValues(col0, lookup);
                        if (comparison <= 0)
                        {
                            // After an equal value, a following smaller value stops the scan, so
                            // the equal value stays the answer; further equal values keep
                            // replacing it.
                            if (comparison != 0 && exactFound)
                                break;

                            previous = col0;
                            lookupIndex = fromRow;
                            exactFound = comparison == 0;
                        }
                        else
                        {
                            // A larger value ends the scan unless the key is text and the value
                            // sits on the leading run of larger rows. Example: column {zebra;
                            // apple; mango} and key banana: zebra is skipped as row 0, apple
                            // becomes the candidate, mango ends the scan, so apple's row answers.
                            if (fromRow != nextRow || !(lookup is Text))
                                break;
                            nextRow++;
                        }
                    }
                }
            }
                // source data is matrix
            else
            {
                // The array path applies the same rules with zero-based rows.
                for (; fromRow <= toRow; fromRow++)
                {
                    Base col0 = sourceMx.Value[fromCol, fromRow];
                    if (col0 is Blank)
                        continue;

                    if (!approx)
                    {
                        if (col0.GetType() == lookup.GetType() && CompareValues(col0, lookup) == 0)
                        {
                            return sourceMx.Value[resultCol, fromRow];
                        }
                        previous = col0;
                        lookupIndex = fromRow;
                    }
                    else
                    {
                        int comparison = CompareValues(col0, lookup);
                        if (comparison <= 0)
                        {
                            if (comparison != 0 && exactFound)
                                break;

                            previous = col0;
                            lookupIndex = fromRow;
                            exactFound = comparison == 0;
                        }
                        else
                        {
                            if (fromRow != nextRow || !(lookup is Text))
                                break;
                            nextRow++;
                        }
                    }
                }
            }

            // No candidate, or one whose type differs from the key, gives #N/A.
            if (previous == null || previous.GetType() != lookup.GetType())
                return Error.NA.WithMessage(Errors.NotAvailable);
            // In exact mode, reaching here means no equal value was found.
            if (!approx && CompareValues(previous, lookup) != 0)
                return Error.NA.WithMessage(Errors.NotAvailable);

            if (CompareValues(previous, lookup) > 0)
                return Error.NA.WithMessage(Errors.NotAvailable);

            if (sourceMx != null)
            {
                return sourceMx.Value[resultCol, lookupIndex];
            }

            return evalContext.GetCellValue(sourceRef.Value.SheetRef, resultCol, lookupIndex);
        }

        #endregion

        #region Statistical

        /// <summary>
        /// SUMIF(range, criterion, [sum_range]): without sum_range the matching values are summed
        /// directly; with it, the numeric cells of sum_range at the offsets of matching criteria
        /// cells are summed. No match gives 0.
        /// </summary>
        private object SumIf(
            CoreFunction function,
            IList parameters, 
            EvaluationContext evalContext)
        {
            // As in AVERAGEIF, the first enumerated item is expected to be a Reference for the
            // split branch below.
            var arg0 = new ParameterValueEnumerator(parameters, evalContext, 0, 1, Types.Reference).Values;
            var criterion = (Criterion)ValueAt(evalContext, function, parameters, 1);
            var arg2 = parameters.Count == 3
                         ? new ParameterValueEnumerator(parameters, evalContext, 2, 3, Types.Reference).Values
                         : new List<object>();

            double result = 0;

            if (arg2.Count == 0)
            {
                // Values of type Base that match are cast to Numeric and summed; anything else
                // adds 0.
                result = arg0.Sum(delegate(object value)
                                      {
                                          if (value is Base && criterion.IsMatch((Base)value, evalContext.Locale))
                                          {
                                              return ((Numeric) value).Value;
                                          }
                                          return 0.0d;
                                      });
            }
            else
            {
                var criteriaRef = arg0.FirstOrDefault() as Reference;
                var sumRef = arg2.FirstOrDefault() as Reference;

                // If either first item is not a Reference the branch does nothing and the result
                // stays 0.
                if (criteriaRef != null && sumRef != null)
                {
                    var range = criteriaRef.Value;
                    var sumRange = sumRef.Value;

                    // Only sum_range's top-left corner is used: criteria A2:A4 with sum range C10
                    // adds from C10:C12.
                    int sumCol = sumRange.Left;
                    int sumRow = sumRange.Top;
                    int valueCol = 0;
                    for (int col = range.Left; col <= range.Right; col++)
                    {
                        int valueRow = 0;
                        for (int row = range.Top; row <= range.Bottom; row++)
                        {
                            var value = evalContext.GetCellValue(range.SheetRef, col, row) as Base;
                            if (value != null && criterion.IsMatch(value, evalContext.Locale))
                            {
                                Base sumValue = null;
                                try
                                {
                                    sumValue = evalContext.GetCellValue(sumRange.SheetRef, sumCol + valueCol, sumRow + valueRow) as Base;
                                }
                                    // if cell not found in those coordinates fail gracefully
                                catch
                                {
                                }

                                // A matching position whose sum cell is not numeric adds nothing.
                                if (sumValue != null && sumValue is Numeric)
                                {
                                    result += ((Numeric) sumValue).Value;
                                }
                            }
                            valueRow++;
                        }
                        valueCol++;
                    }
                }
            }

            return new Number(result);
        }

        /// <summary>
        /// SUMIFS(sum_range, range1, criterion1, ...): every criteria range must be a Matrix or
        /// Reference of sum_range's size, and at each position where all criteria match, the
        /// numeric value of sum_range at that position is added.
        /// </summary>
        private object SumIfs(string name, IList parameters, EvaluationContext evalContext)
        {
            // The count must be odd and at least 3: one sum range followed by range and criterion
            // pairs.
            if (parameters.Count < 3 || parameters.Count % 2 != 1)
                return Error.Value.WithMessage("Invalid number of arguments in {0}() function.", name);

            object sumRange = null;
            try
            {
                sumRange = evalContext.Evaluate(parameters[0]);
            }
            catch (Exception)
            {
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
            }

            if (!(sumRange is Matrix) && !(sumRange is Reference))
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);

            // sum_range sets the size every criteria range must have.
            RangeSize size = GetSize(sumRange, evalContext);
            int count = (parameters.Count - 1) / 2;
            Criterion[] criterions = new Criterion[count];
            object[] ranges = new object[count];
            for (int i = 0; i < count; i++)
            {
                object range = null;
                try
                {
                    range = evalContext.Evaluate(parameters[i * 2 + 1]);
                }
                catch (Exception)
                {
                    return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
                }

                if (!(range is Matrix) && !(range is Reference))
                    return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);

                ranges[i] = range;
                RangeSize rangeSize = GetSize(range, evalContext);
                // A size mismatch returns #REF! before any summing.
                if (size.Width != rangeSize.Width || size.Height != rangeSize.Height)
                    return Error.Ref.WithMessage("All value ranges must have the same size in {0}() function.", name);

                criterions[i] = evalContext.EvaluateToCriterion(parameters[i * 2 + 2]);
            }

            double sum = 0d;
            // Positions are relative to each range's own origin, so sum_range and the criteria
            // ranges may sit anywhere as long as their shapes agree.
            for (int row = 0; row < size.Height; row++)
            {
                for (int col = 0; col < size.Width; col++)
                {
                    bool ok = true;
                    for (int i = 0; i < count; i++)
                    {
                        Base value = GetRangeValue(ranges[i], evalContext, col, row);
                        if (!criterions[i].IsMatch(value, evalContext.Locale))
                        {
                            ok = false;
                            break;
                        }
                    }

                    if (ok)
                    {
                        // A position that satisfies every criterion adds its sum_range value only
                        // when it is numeric.
                        Base value = GetRangeValue(sumRange, evalContext, col, row);
                        if (value is Numeric)
                            sum += ((Numeric)value).Value;
                    }
                }
            }

            return new Number(sum);
        }

        /// <summary>
        /// SUMPRODUCT: each argument becomes a Matrix; reference cells that are not numeric count
        /// as 0 and error cells abort with that error. All matrices must have identical dimensions;
        /// the element-wise products are summed. Example: {1, 2} and {3, 4} give 1*3 + 2*4 = 11.
        /// </summary>
        private object SumProduct(string name, IList parameters, EvaluationContext evalContext)
        {
            var matrices = new List<Matrix>();
            for (int i = 0; i < parameters.Count; i++)
            {
                object value = evalContext.Evaluate(parameters[i]);
                if (value is Reference)
                {
                    CellRef range = ((Reference)value).Value;
                    if (!range.IsValid)
                        return Error.Ref.WithMessage(Errors.Reference);

                    // The matrix is sized from the range's Width and Height and indexed relative
                    // to its top-left corner.
                    var values = new Numeric[range.Width, range.Height];
                    for (int col = range.Left; col <= range.Right; col++)
                    {
                        for (int row = range.Top; row <= range.Bottom; row++)
                        {
                            object cellValue = evalContext.GetCellValue(range.SheetRef, col, row);
                            if (cellValue is Error)
                                return cellValue;
                            // Text, logical and blank cells are stored as 0 here, so they
                            // contribute nothing to the products.
                            values[col - range.Left, row - range.Top] = cellValue is Numeric ? (Numeric)cellValue : Number.Zero;
                        }
                    }
                    matrices.Add(new Matrix(values));
                }
                else if (value is Matrix)
                {
                    matrices.Add((Matrix)value);
                }
                else
                {
                    return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
                }
            }

            if (matrices.Count == 0)
                return Error.Value.WithMessage("Invalid number of arguments in {0}() function.", name);

            // Dimensions are compared through the maximum and minimum of columns and rows across
            // all matrices, so any single mismatch is caught.
            if (matrices.Max(x => x.Columns) != matrices.Min(x => x.Columns) ||
                matrices.Max(x => x.Rows) != matrices.Min(x => x.Rows))
                return Error.Value.WithMessage("All value ranges must have the same size in {0}() function.");

            // product starts with the first matrix's values and is multiplied in place by each
            // further matrix.
            var product = new Matrix(matrices[0].Value);
            for (int i = 1; i < matrices.Count; i++)
            {
                for (int r = 0; r < matrices[i].Rows; r++)
                {
                    for (int c = 0; c < matrices[i].Columns; c++)
                    {
                        // Non-numeric entries, possible in array arguments, are treated as 0
                        // during multiplication.
                        Numeric a = product.Value[c, r] is Numeric ? (Numeric)product.Value[c, r] : Number.Zero;
                        Numeric b = matrices[i].Value[c, r] is Numeric ? (Numeric)matrices[i].Value[c, r] : Number.Zero;
                        product.Value[c, r] = a * b;
                    }
                }
            }

            // With one argument no multiplication happens, and OfType skips its non-numeric
            // entries in the final sum.
            return new Number(product.Value.OfType<Numeric>().Sum(x => x.Value));
        }

        /// <summary>
        /// SUMSQ adds the square of each numeric argument and ignores other values.
        /// </summary>
        private object SumSq(IList args)
        {
            double result = 0d;
            foreach (object value in args)
            {
                if (value is Numeric)
                {
                    result += Math.Pow(((Numeric) value).Value, 2);
                }
            }

            return new Number(result);
        }

        /// <summary>
        /// TYPE codes: 4 logical, 1 number, 2 text, 16 error, 64 array, 0 for anything else. The
        /// tests run in this order and the first match decides.
        /// </summary>
        private object ExpressionType(IList args)
        {
            object arg = args[0];

            if (arg is Logical)
            {
                return new Number(4);
            }

            if (arg is Numeric)
            {
                return new Number(1);
            }

            if (arg is Text)
            {
                return new Number(2);
            }

            if (arg is Error)
            {
                return new Number(16);
            }

            if (arg is Matrix)
            {
                return new Number(64);
            }

            return Number.Zero;
        }

        /// <summary>
        /// MEDIAN ignores non-numeric arguments and passes the numeric values to Functions.Median.
        /// </summary>
        private object Median(IList args)
        {
            var values = new List<double>();
            foreach (object value in args)
            {
                if (value is Numeric)
                    values.Add(((Numeric)value).Value);
            }
            return new Number(Functions.Median(values));
        }

        /// <summary>
        /// STANDARDIZE(x, mean, deviation) returns (x - mean) / deviation, with deviation a
        /// positive Number or Percent: x 7, mean 5, deviation 2 give 1.
        /// </summary>
        private object Standardize(Number x, Number mean, Numeric deviation, string name)
        {
            if (!(deviation is Number) && !(deviation is Percent))
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
            // A zero or negative deviation returns #NUM!, which also prevents division by zero.
            if (deviation <= (Numeric)Number.Zero)
                return Error.Num.WithMessage("Argument is less or equal zero", deviation);
            return new Number((x.Value - mean.Value) / deviation.Value);
        }

        #endregion

        #region Finance

        /// <summary>
        /// DB: the first two values must be Number or Currency; the first must be above zero, the
        /// second at least zero, life at least 1, the period above zero and the month between 1 and
        /// 12. The result is wrapped as Currency.
        /// </summary>
        private object Db(Numeric a, Numeric b, int life, Number period, int month, string name)
        {
            if (!(a is Number || a is Currency) || !(b is Number || b is Currency))
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);

            // Math.Sign below 1 means the value is zero or negative.
            if (System.Math.Sign(a.Value) < 1)
            {
                return Error.Num.WithMessage("Argument is less or equal zero", a);
            }
            if (System.Math.Sign(b.Value) < 0)
            {
                return Error.Num.WithMessage("Argument is less then zero", b);
            }
            if (life < 1)
            {
                return Error.Num.WithMessage("Argument is less or equal zero", life);
            }
            if (System.Math.Sign(period.Value) < 1)
            {
                return Error.Num.WithMessage("Argument is less or equal zero", period);
            }
            if (month < 1 || month > 12)
            {
                return Error.Num.WithMessage("Invalid argument {0}.", month);
            }

            return new Currency(Functions.Db(a.Value, b.Value, life, period.Value, month));
        }

        /// <summary>
        /// DDB: a and b must be Number or Currency and not negative, with b at most a; d must be at
        /// least 1, c at least d, and e above zero. The result is wrapped as Currency.
        /// </summary>
        private object Ddb(Numeric a, Numeric b, Number c, Number d, Number e, string name)
        {
            if (!(a is Number || a is Currency) || !(b is Number || b is Currency))
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);

            if (System.Math.Sign(a.Value) < 0)
            {
                return Error.Num.WithMessage("Argument is less then zero", a);
            }
            if (System.Math.Sign(b.Value) < 0)
            {
                return Error.Num.WithMessage("Argument is less then zero", b);
            }
            // The Numeric comparison operators compare the two values directly.
            if (b > a)
            {
                return Error.Num.WithMessage("{0} can not be more then cost of asset {1}.", b, a);
            }
            if ((Numeric)d < (Numeric)Number.One)
            {
                return Error.Num.WithMessage("Argument value {0} smaller then 1.", d);
            }
            if ((Numeric)c < (Numeric)d)
            {
                return Error.Num.WithMessage("Argument value {0} smaller then 1.", c);
            }
            if (System.Math.Sign(e.Value) < 1)
            {
                return Error.Num.WithMessage("Argument is less or equal zero", e);
            }

            return new Currency(Functions.Ddb(a.Value, b.Value, c.Value, d.Value, e.Value));
        }

        /// <summary>
        /// FV: the first argument must be Number or Percent and the third and fourth Number or
        /// Currency; the second and fifth are taken as plain numbers. The result is wrapped as
        /// Currency.
        /// </summary>
        private object Fv(Numeric arg1, Number arg2, Numeric arg3, Numeric arg4, Number arg5, string name)
        {
            if (!(arg1 is Number || arg1 is Percent) ||
                !(arg3 is Number || arg3 is Currency) ||
                !(arg4 is Number || arg4 is Currency))
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);

            return new Currency(Functions.Fv(arg1.Value, arg2.Value, arg3.Value, arg4.Value, arg5.Value));
        }

        /// <summary>
        /// IRR: finds the rate at which Functions.Npv of the cash flows reaches zero. It first
        /// widens the interval between rate 0 and the guess until the two NPVs differ in sign, then
        /// bisects it until the NPV or the step falls below Finance_Precision, within
        /// Finance_MaxIterations rounds for each phase.
        /// </summary>
        private object Irr(string name, IList parameters, IList args, EvaluationContext evalContext)
        {
            Numeric guess = (Numeric)args[1];
            // The guess from args[1] must be a Number or Percent.
            if (!(guess is Number) && !(guess is Percent))
                return Error.Value.WithMessage("Invalid argument type in NOT() function.", name);

            var cashFlows = new ParameterValueEnumerator(parameters, evalContext, 0, 1);
            if (cashFlows.Count == 0)
                return Error.Value.WithMessage("Invalid argument type in NOT() function.", name);

            // Every cash flow must be a Number or Currency; any other numeric type returns
            // #VALUE!.
            if (cashFlows.Where(x => !(x is Number) && !(x is Currency)).Count() > 0)
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);

            var values = cashFlows.Select(x => ((Numeric)x).Value).ToList();

            // rate1 starts at 0 and rate2 at the guess; result1 and result2 are their NPVs.
            double rate1 = 0.0, rate2 = guess.Value;
            double result1 = Functions.Npv(rate1, values), result2 = Functions.Npv(rate2, values);
            // Each round moves the endpoint whose NPV is smaller in magnitude 1.6 times the
            // current gap further away from the other endpoint, until the NPVs differ in sign.
            for (int i = 0; i < evalContext.Finance_MaxIterations; i++)
            {
                if (result1 * result2 < 0)
                    break;
                if (Math.Abs(result1) < Math.Abs(result2))
                    result1 = Functions.Npv(rate1 += 1.6 * (rate1 - rate2), values);
                else
                    result2 = Functions.Npv(rate2 += 1.6 * (rate2 - rate1), values);
            }
            // Without a sign change after the expansion, a bare #VALUE! is returned.
            if (result1 * result2 > 0)
                return Error.Value;

            double r, d;
            // Bisection starts from the endpoint whose NPV is negative, with d the signed distance
            // to the other endpoint.
            if (Functions.Npv(rate1, values) < 0.0)
            {
                r = rate1;
                d = rate2 - rate1;
            }
            else
            {
                r = rate2;
                d = rate1 - rate2;
            }

            // Each round halves d and moves r to the midpoint when the midpoint's NPV is not
            // positive, keeping the root between r and r + d.
            for (int i = 0; i < evalContext.Finance_MaxIterations; i++)
            {
                d *= 0.5;
                var rm = r + d;
                var v = Functions.Npv(rm, values);
                if (v <= 0.0)
                    r = rm;

                // Convergence returns the midpoint as a Percent; running out of iterations gives
                // #NUM! with NotConvergent.
                if (Math.Abs(v) < evalContext.Finance_Precision ||
                    Math.Abs(d) < evalContext.Finance_Precision)
                    return new Percent(rm);
            }
            return Error.Num.WithMessage(Errors.NotConvergent);
        }

        /// <summary>
        /// NPV: the rate must be Number or Percent; parameters 1 to the end are enumerated, cast to
        /// Numeric and discounted by Functions.Npv, and the result is wrapped as Currency.
        /// </summary>
        private object Npv(Numeric rate, string name, IList parameters, EvaluationContext evalContext)
        {
            if (!(rate is Number) && !(rate is Percent))
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);

            // Each enumerated value is cast to Numeric, so the cash flows must already be numeric
            // values.
            var values = new ParameterValueEnumerator(parameters, evalContext, 1, parameters.Count)
                .Select(x => ((Numeric)x).Value).ToList();
            return new Currency(Functions.Npv(rate.Value, values));
        }

        /// <summary>
        /// NPER: the first argument must be Number or Percent and the next three Number or
        /// Currency; any other combination falls through to #VALUE!.
        /// </summary>
        private object Nper(Numeric arg1, Numeric arg2, Numeric arg3, Numeric arg4, Number arg5, string name)
        {
            if (arg1 is Number || arg1 is Percent)
            {
                if (arg2 is Number || arg2 is Currency)
                {
                    if (arg3 is Number || arg3 is Currency)
                    {
                        if (arg4 is Number || arg4 is Currency)
                        {
                            return new Number(Functions.Nper(
                                arg1.Value,
                                arg2.Value,
                                arg3.Value,
                                arg4.Value,
                                arg5.Value));
                        }
                    }
                }
            }

            return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
        }

        /// <summary>
        /// PMT: same type rules as PV below, plus a second argument that must be above zero; the
        /// result is wrapped as Currency.
        /// </summary>
        private object Pmt(Numeric arg1, Number arg2, Numeric arg3, Numeric arg4, Number arg5, string name)
        {
            if (arg1 is Number || arg1 is Percent)
            {
                if (arg3 is Number || arg3 is Currency)
                {
                    if (arg4 is Number || arg4 is Currency)
                    {
                        // Math.Sign below 1 rejects zero as well as negative values.
                        if (System.Math.Sign(arg2.Value) < 1)
                        {
                            return Error.Num.WithMessage("Argument is less or equal zero", arg2);
                        }

                        return new Currency(Functions.Pmt(
                            arg1.Value,
                            arg2.Value,
                            arg3.Value, 
                            arg4.Value, 
                            arg5.Value));
                    }
                }
            }

            return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
        }

        /// <summary>
        /// PV: the first argument must be Number or Percent and the third and fourth Number or
        /// Currency; the second must be above zero.
        /// </summary>
        private object Pv(Numeric arg1, Number arg2, Numeric arg3, Numeric arg4, Number arg5, string name)
        {
            if (arg1 is Number || arg1 is Percent)
            {
                if (arg3 is Number || arg3 is Currency)
                {
                    if (arg4 is Number || arg4 is Currency)
                    {
                        if (System.Math.Sign(arg2.Value) < 1)
                        {
                            return Error.Num.WithMessage("Argument is less or equal zero", arg2);
                        }

                        return new Currency(Functions
                            .Pv(arg1.Value, arg2.Value, arg3.Value, arg4.Value,
                                arg5.Value));
                    }
                }
            }
            return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
        }

        /// <summary>
        /// RATE: the first argument must be above zero, the next three Number or Currency and the
        /// sixth Number or Percent; Functions.Rate iterates with the context's finance precision
        /// and iteration limit, and the result is a Percent.
        /// </summary>
        private object Rate(Number arg1, Numeric arg2, Numeric arg3, Numeric arg4, Number arg5, Numeric arg6, EvaluationContext evalContext, string name)
        {
            if (arg2 is Number || arg2 is Currency)
            {
                if (arg3 is Number || arg3 is Currency)
                {
                    if (arg4 is Number || arg4 is Currency)
                    {
                        if (arg6 is Number || arg6 is Percent)
                        {
                            if (System.Math.Sign(arg1.Value) < 1)
                            {
                                return Error.Num.WithMessage("Argument is less or equal zero", arg1);
                            }

                            // DivideByZeroException from the iteration becomes #DIV/0! and any
                            // other exception becomes #NUM! with NotConvergent.
                            try
                            {
                                return new Percent(Functions.Rate(arg1.Value, arg2.Value, arg3.Value, arg4.Value, arg5.Value, arg6.Value, evalContext.Finance_Precision, evalContext.Finance_MaxIterations));
                            }
                            catch (DivideByZeroException)
                            {
                                return Error.Div0;
                            }
                            catch (Exception)
                            {
                                return Error.Num.WithMessage(Errors.NotConvergent);
                            }
                        }
                    }
                }
            }

            return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
        }

        /// <summary>
        /// SLN: (cost - salvage) / life as Currency: 1000, 100 and 9 give 100. A zero life returns
        /// #DIV/0!.
        /// </summary>
        private object Sln(Numeric cost, Numeric salvage, Number life, string name)
        {
            if (!(cost is Number || cost is Currency) || !(salvage is Number || salvage is Currency))
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);

            if (life.IsZero)
                return Error.Div0.WithMessage("Division by zero.", life);

            return new Currency((cost.Value - salvage.Value) / life.Value);
        }

        /// <summary>
        /// SYD: (cost - salvage) * (life - period + 1) * 2 / (life * (life + 1)): 1000, 100, life 5
        /// and period 1 give 900 * 5 * 2 / 30 = 300.
        /// </summary>
        private object Syd(Numeric cost, Numeric salvage, Number life, Number period, string name)
        {
            if (!(cost is Number || cost is Currency) || !(salvage is Number || salvage is Currency))
                return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);

            if (life.IsZero)
                return Error.Div0.WithMessage("Division by zero.", life);

            // life must be at least 1 and the period must not exceed it; both give #NUM!.
            if (life.Value < 1d || period.Value > life.Value)
                return Error.Num.WithMessage("Argument value {0} smaller then 1.", life);

            return new Currency((cost.Value - salvage.Value) * (life.Value - period.Value + 1d) * 2d /
                                (life.Value * (life.Value + 1d)));
        }

        #endregion

        #region Extended conversions

        /// <summary>
        /// BITAND: both operands must be whole numbers from 0 to 2^48 - 1; the result is their
        /// bitwise AND.
        /// </summary>
        private object BitAnd(Number a, Number b)
        {
            var number1 = Convert.ToInt64(a);
            var number2 = Convert.ToInt64(b);

            if (number1 < 0)
            {
                return Error.Num.WithMessage("number should be a non-negative int", number1);
            }

            // The 48-bit bound is compared as a double; 2^48 - 1 is exactly representable, so the
            // comparison is exact.
            if (number1 > Math.Pow(2, 48) - 1)
            {
                return Error.Num.WithMessage("number should not contain more than 48 bits", number1);
            }

            if (number2 < 0)
            {
                return Error.Num.WithMessage("number should be a non-negative int", number2);
            }

            if (number2 > Math.Pow(2, 48) - 1)
            {
                return Error.Num.WithMessage("number should not contain more than 48 bits", number2);
            }

            return new Number(number1 & number2);
        }

        /// <summary>
        /// BITLSHIFT: the number must fit in 48 bits and the shift lie in -53 to 53; a negative
        /// shift moves right instead. BITLSHIFT(3, 2) gives 12 and BITLSHIFT(12, -2) gives 3.
        /// </summary>
        private object BitLShift(Number a, Number b)
        {
            var number1 = Convert.ToInt64(a);
            var number2 = Convert.ToInt32(b);

            if (number1 < 0)
            {
                return Error.Num.WithMessage("number should be a non-negative int", number1);
            }

            if (number1 > Math.Pow(2, 48) - 1)
            {
                return Error.Num.WithMessage("number should not contain more than 48 bits", number1);
            }

            // The shift amount is checked by magnitude, so -53 and 53 are both the limits.
            if (Math.Abs(number2) > 53)
            {
                return Error.Num.WithMessage("shift should not be less than -53 or more than 53", number2);
            }

            // A negative shift is negated and applied in the opposite direction.
            if (number2 < 0)
            {
                return new Number(number1 >> (-1 * number2));
            }

            if (number2 == 0)
            {
                return new Number(number1);
            }

            return new Number(number1 << number2);
        }

        /// <summary>
        /// BITRSHIFT mirrors BITLSHIFT: a positive shift moves right, so 13 shifted by 2 gives 3,
        /// and a negative shift moves left.
        /// </summary>
        private object BitRShift(Number a, Number b)
        {
            var number1 = Convert.ToInt64(a);
            var number2 = Convert.ToInt32(b);

            if (number1 < 0)
            {
                return Error.Num.WithMessage("number should be a non-negative int", number1);
            }

            if (number1 > Math.Pow(2, 48) - 1)
            {
                return Error.Num.WithMessage("number should not contain more than 48 bits", number1);
            }

            if (Math.Abs(number2) > 53)
            {
                return Error.Num.WithMessage("shift should not be less than -53 or more than 53", number2);
            }

            if (number2 < 0)
            {
                return new Number(number1 << (-1 * number2));
            }

            if (number2 == 0)
            {
                return new Number(number1);
            }

            return new Number(number1 >> number2);
        }

        /// <summary>
        /// BITOR uses the same operand range checks as BITAND and returns the bitwise OR.
        /// </summary>
        private object BitOr(Number a, Number b)
        {
            var number1 = Convert.ToInt64(a);
            var number2 = Convert.ToInt64(b);

            if (number1 < 0)
            {
                return Error.Num.WithMessage("number should be a non-negative int", number1);
            }

            if (number1 > Math.Pow(2, 48) - 1)
            {
                return Error.Num.WithMessage("number should not contain more than 48 bits", number1);
            }

            if (number2 < 0)
            {
                return Error.Num.WithMessage("number should be a non-negative int", number2);
            }

            if (number2 > Math.Pow(2, 48) - 1)
            {
                return Error.Num.WithMessage("number should not contain more than 48 bits", number2);
            }

            return new Number(number1 | number2);
        }

        /// <summary>
        /// BITXOR uses the same operand range checks and returns the bitwise exclusive OR.
        /// </summary>
        private object BitXor(Number a, Number b)
        {
            var number1 = Convert.ToInt64(a);
            var number2 = Convert.ToInt64(b);

            if (number1 < 0)
            {
                return Error.Num.WithMessage("number should be a non-negative int", number1);
            }

            if (number1 > Math.Pow(2, 48) - 1)
            {
                return Error.Num.WithMessage("number should not contain more than 48 bits", number1);
            }

            if (number2 < 0)
            {
                return Error.Num.WithMessage("number should be a non-negative int", number2);
            }

            if (number2 > Math.Pow(2, 48) - 1)
            {
                return Error.Num.WithMessage("number should not contain more than 48 bits", number2);
            }

            return new Number(number1 ^ number2);
        }

        /// <summary>
        /// DATEDIFF subtracts the second date's Value from the first's, so an earlier first date
        /// gives a negative result.
        /// </summary>
        private object DateDifference(Date date1, Date date2)
        {
            return new Number(date1.Value - date2.Value);
        }

        /// <summary>
        /// DEC2BIN(number, [places]): the input, Number or Text, must be a whole number from -512
        /// to 511; Functions.Dec2Bin produces the digits, which may be left-padded to places.
        /// </summary>
        private object Dec2Bin(IList args)
        {
            object arg1 = args[0];
            // A blank input returns #NUM! before places is validated.
            if (arg1 is Blank) return Error.Num.WithMessage("Number between -512 and 511", arg1);

            int? places = null;

            // A null places slot means the argument was omitted; otherwise it must be between 1
            // and 10, checked before the input's type.
            if (args[1] != null)
            {
                places = IntValue(args[1]);

                if (places > 10 || places < 1)
                {
                    return Error.Num.WithMessage("Places should be equal or between 1 and 10 (included)", places);
                }
            }
            
            if (!(arg1 is Text) && !(arg1 is Number))
            {
                return Error.Value.WithMessage("Invalid argument", arg1);
            }

            double decimalAsDouble;

            string decimalString;
            // A Number is turned into text with double.ToString, which uses the current culture,
            // and then parsed back as a whole number.
            if (!(arg1 is Text))
            {
                decimalAsDouble = ((Number)arg1).Value;
                decimalString = decimalAsDouble.ToString();
            }
            else
            {
                decimalString = ((Text)arg1).Value;
            }

            long decimalValue;
            // long.TryParse accepts only whole-number text, so an input such as 5.5 returns
            // #VALUE!.
            if (!long.TryParse(decimalString, out decimalValue))
            {
                return Error.Value.WithMessage("Invalid argument", arg1);
            }

            // The range check runs after parsing: 512 and -513 return #NUM!.
            if (!(decimalValue >= -1d * Math.Pow(2, 9)) || !(decimalValue <= Math.Pow(2, 9) - 1))
            {
                return Error.Num.WithMessage("Number between -512 and 511", arg1);
            }

            // The range check above makes the cast to short lossless.
            var binaryString = Functions.Dec2Bin((short)decimalValue);
            
            // places must cover the digit count, otherwise #NUM!.
            if (places.HasValue)
            {
                if (binaryString.Length > places)
                {
                    return Error.Num.WithMessage("places is smaller than necessary to represent the value", places);
                }

                // Padding is skipped when the input text has exactly 10 characters.
                if (decimalString.Length != 10)
                {
                    binaryString = binaryString.PadLeft(places.Value, '0');
                }
            }

            return new Text(binaryString);
        }

        /// <summary>
        /// DEC2HEX follows the DEC2BIN steps with the range -2^39 to 2^39 - 1 and
        /// Functions.Dec2Hex.
        /// </summary>
        private object Dec2Hex(IList args)
        {
            object arg1 = args[0];
            if (arg1 is Blank) return Error.Num.WithMessage("Number between -549,755,813,888 and 549,755,813,887", arg1);

            int? places = null;

            if (args[1] != null)
            {
                places = IntValue(args[1]);
                if (places > 10 || places < 1)
                {
                    return Error.Num.WithMessage("Places should be equal or between 1 and 10 (included)", places);
                }
            }
            
            if (!(arg1 is Text) && !(arg1 is Number))
            {
                return Error.Value.WithMessage("Invalid argument", arg1);
            }

            double decimalAsDouble;

            string decimalString;
            if (!(arg1 is Text))
            {
                decimalAsDouble = ((Number)arg1).Value;
                decimalString = decimalAsDouble.ToString();
            }
            else
            {
                decimalString = ((Text)arg1).Value;
            }

            long decimalValue;
            if (!long.TryParse(decimalString, out decimalValue))
            {
                return Error.Value.WithMessage("Invalid argument", arg1);
            }

            // Bounds of -549,755,813,888 and 549,755,813,887 are 2^39 compared as doubles.
            if (!(decimalValue >= -1d * Math.Pow(2, 39)) || !(decimalValue <= Math.Pow(2, 39) - 1))
            {
                return Error.Num.WithMessage("Number between -549,755,813,888 and 549,755,813,887", arg1);
            }

            var binaryString = Functions.Dec2Hex(decimalValue);

            if (places.HasValue)
            {
                if (binaryString.Length > places)
                {
                    return Error.Num.WithMessage("places is smaller than necessary to represent the value", places);
                }

                if (decimalString.Length != 10)
                {
                    binaryString = binaryString.PadLeft(places.Value, '0');
                }
            }

            return new Text(binaryString);
        }

        /// <summary>
        /// DEC2OCT follows the DEC2BIN steps with the range -2^29 to 2^29 - 1 and
        /// Functions.Dec2Oct.
        /// </summary>
        private object Dec2Oct(IList args)
        {
            object arg1 = args[0];
            if (arg1 is Blank) return Error.Num.WithMessage("Number between -536,870,912 and 536,870,911", arg1);

            int? places = null;

            if (args[1] != null)
            {
                places = IntValue(args[1]);
                if (places > 10 || places < 1)
                {
                    return Error.Num.WithMessage("Places should be equal or between 1 and 10 (included)", places);
                }
            }
            
            if (!(arg1 is Text) && !(arg1 is Number))
            {
                return Error.Value.WithMessage("Invalid argument", arg1);
            }

            double decimalAsDouble;

            string decimalString;
            if (!(arg1 is Text))
            {
                decimalAsDouble = ((Number)arg1).Value;
                decimalString = decimalAsDouble.ToString();
            }
            else
            {
                decimalString = ((Text)arg1).Value;
            }

            long decimalValue;
            if (!long.TryParse(decimalString, out decimalValue))
            {
                return Error.Value.WithMessage("Invalid argument", arg1);
            }

            // After this check the value fits in an int, so the cast below is lossless.
            if (!(decimalValue >= -1d * Math.Pow(2, 29)) || !(decimalValue <= Math.Pow(2, 29) - 1))
            {
                return Error.Num.WithMessage("Number between -536,870,912 and 536,870,911", arg1);
            }

            var binaryString = Functions.Dec2Oct((int)decimalValue);

            if (places.HasValue)
            {
                if (binaryString.Length > places)
                {
                    return Error.Num.WithMessage("places is smaller than necessary to represent the value", places);
                }

                if (decimalString.Length != 10)
                {
                    binaryString = binaryString.PadLeft(places.Value, '0');
                }
            }

            return new Text(binaryString);
        }

        /// <summary>
        /// DELTA returns whatever Functions.Delta gives for the two numbers.
        /// </summary>
        private object Delta(Number num1, Number num2)
        {
            return new Number(Functions.Delta(num1.Value, num2.Value));
        }

        /// <summary>
        /// GESTEP returns 1 when number is greater than or close to step and 0 otherwise, so
        /// GESTEP(5, 5) gives 1.
        /// </summary>
        private object GeStep(Number number, Number step)
        {
            if (!Util.GreaterThanOrClose(number.Value, step.Value))
                return Number.Zero;
            return Number.One;
        }

        /// <summary>
        /// BIN2DEC: the input, Number or Text, must be at most 10 characters of 0 and 1 only, after
        /// which Functions.Bin2Dec converts it.
        /// </summary>
        private object Bin2Dec(IList args)
        {
            object arg = args[0];
            if (arg is Blank) return Error.Num.WithMessage("Number has at most 10 bits", arg);
            
            if (!(arg is Text) && !(arg is Number))
            {
                return Error.Value.WithMessage("Invalid argument", arg);
            }

            double doubleValue;
            string stringContent;
            if (!(arg is Text))
            {
                doubleValue = ((Number)arg).Value;
                stringContent = doubleValue.ToString();
            }
            else
            {
                stringContent = ((Text)arg).Value;
            }

            // The 10-character limit counts characters of the text form, including any sign or
            // separator.
            if (stringContent.Length > 10)
            {
                return Error.Num.WithMessage("number has at most 10 bits", arg);
            }

            // The pattern matches single 0 or 1 characters; comparing the match count with the
            // length rejects text containing any other character.
            Regex r = new Regex(@"[01]");

            // Example: "1021" has length 4 but three matches, so it returns #VALUE!.
            if (stringContent.Length > r.Matches(stringContent).Count)
            {
                return Error.Value.WithMessage("Number should be number or string and contain only digits", arg);
            }
            
            return new Number(Functions.Bin2Dec(stringContent));
        }

        /// <summary>
        /// BIN2HEX: the input is validated as in BIN2DEC, converted by Functions.Bin2Hex and
        /// optionally padded to places as in DEC2BIN.
        /// </summary>
        private object Bin2Hex(IList args)
        {
            object arg1 = args[0];
            if (arg1 is Blank) return Error.Num.WithMessage("Number has at most 10 bits", arg1);

            int? places = null;

            if (args[1] != null)
            {
                places = IntValue(args[1]);
                if (places > 10 || places < 1)
                {
                    return Error.Num.WithMessage("Places should be equal or between 1 and 10 (included)", places);
                }
            }

            if (!(arg1 is Text) && !(arg1 is Number))
            {
                return Error.Value.WithMessage("Invalid argument", arg1);
            }

            double doubleValue;
            string stringContent;
            if (!(arg1 is Text))
            {
                doubleValue = ((Number)arg1).Value;
                stringContent = doubleValue.ToString();
            }
            else
            {
                stringContent = ((Text)arg1).Value;
            }

            if (stringContent.Length > 10)
            {
                return Error.Num.WithMessage("number has at most 10 bits", arg1);
            }

            Regex r = new Regex(@"[01]");

            if (stringContent.Length > r.Matches(stringContent).Count)
            {
                return Error.Value.WithMessage("Number should be number or string and contain only digits", arg1);
            }

            var hexaDecimalString = Functions.Bin2Hex(stringContent);

            // places must cover the digit count; padding is skipped when the binary input has
            // exactly 10 characters.
            if (places.HasValue)
            {
                if (hexaDecimalString.Length > places)
                {
                    return Error.Num.WithMessage("places is smaller than necessary to represent the value", places);
                }

                if (stringContent.Length != 10)
                {
                    hexaDecimalString = hexaDecimalString.PadLeft(places.Value, '0');
                }
            }

            return new Text(hexaDecimalString);
        }

        /// <summary>
        /// BIN2OCT applies the same validation and padding as BIN2HEX, using Functions.Bin2Oct.
        /// </summary>
        private object Bin2Oct(IList args)
        {
            object arg1 = args[0];
            if (arg1 is Blank) return Error.Num.WithMessage("Number has at most 10 bits", arg1);

            int? places = null;

            if (args[1] != null)
            {
                places = IntValue(args[1]);
                if (places > 10 || places < 1)
                {
                    return Error.Num.WithMessage("Places should be equal or between 1 and 10 (included)", places);
                }
            }

            if (!(arg1 is Text) && !(arg1 is Number))
            {
                return Error.Value.WithMessage("Invalid argument", arg1);
            }

            double doubleValue;
            string stringContent;
            if (!(arg1 is Text))
            {
                doubleValue = ((Number)arg1).Value;
                stringContent = doubleValue.ToString();
            }
            else
            {
                stringContent = ((Text)arg1).Value;
            }

            if (stringContent.Length > 10)
            {
                return Error.Num.WithMessage("number has at most 10 bits", arg1);
            }

            Regex r = new Regex(@"[01]");

            if (stringContent.Length > r.Matches(stringContent).Count)
            {
                return Error.Value.WithMessage("Number should be number or string and contain only digits", arg1);
            }

            var octalString = Functions.Bin2Oct(stringContent);

            if (places.HasValue)
            {
                if (octalString.Length > places)
                {
                    return Error.Num.WithMessage("places is smaller than necessary to represent the value", places);
                }

                if (stringContent.Length != 10)
                {
                    octalString = octalString.PadLeft(places.Value, '0');
                }
            }

            return new Text(octalString);
        }

        /// <summary>
        /// EDATE adds the months reduced by IntAt; AddMonths clamps to the end of a shorter month,
        /// and the time of day is kept.
        /// </summary>
        private object EDate(Date arg1, Number arg2)
        {
            return new Date(((DateTime)arg1).AddMonths(IntAt(arg2)));
        }
        
        /// <summary>
        /// FORMULA: TryGetCell failing gives #NAME?; a cell that exists but has no storage gives
        /// empty text, otherwise its formula string is returned.
        /// </summary>
        private object Formula(Reference a, EvaluationContext evalContext)
        {
            var cellRef = a.Value;

            CellStorage cell;
            // TryGetCell distinguishes an unknown sheet (false) from a known sheet without this
            // cell (true with null).
            if (!evalContext.TryGetCell(cellRef, out cell))
                return Error.Name.WithMessage("Worksheet name not found");
            if (cell == null)
                return Text.Empty;

            return new Text(cell.Formula);
        }

        /// <summary>
        /// ISFORMULA uses the same lookup rules; a present cell counts as a formula when its
        /// Formula text is not null or empty.
        /// </summary>
        private object IsFormula(Reference a, EvaluationContext evalContext)
        {
            var cellRef = a.Value;

            CellStorage cell;
            if (!evalContext.TryGetCell(cellRef, out cell))
                return Error.Name.WithMessage("Worksheet name not found");
            if (cell == null)
                return Logical.False;

            return new Logical(!string.IsNullOrEmpty(cell.Formula));
        }

        /// <summary>
        /// HEX2BIN: the input, Number or Text, must be up to 10 hexadecimal digits;
        /// Functions.Hex2Bin converts it, its ArgumentOutOfRangeException becomes #NUM!, and places
        /// padding follows the DEC2BIN rules.
        /// </summary>
        private object Hex2Bin(IList args)
        {
            object arg1 = args[0];
            if (arg1 is Blank) return Error.Num.WithMessage("Number has at most 10 hexadecimal digits (with the first bit as the sign)", arg1);
            
            int? places = null;

            if (args[1] != null)
            {
                places = IntValue(args[1]);
                if (places > 10 || places < 1)
                {
                    return Error.Num.WithMessage("Places should be equal or between 1 and 10 (included)", places);
                }
            }
            
            if (!(arg1 is Text) && !(arg1 is Number))
            {
                return Error.Value.WithMessage("Invalid argument", arg1);
            }

            double decimalAsDouble;

            string decimalString;
            if (!(arg1 is Text))
            {
                decimalAsDouble = ((Number)arg1).Value;
                decimalString = decimalAsDouble.ToString();
            }
            else
            {
                decimalString = ((Text)arg1).Value;
            }

            // A Number is formatted with double.ToString first, so only values whose text form is
            // hexadecimal digits pass the check below.
            if (decimalString.Length > 10)
            {
                return Error.Num.WithMessage("should contain up to 10 characters", arg1);
            }

            Regex r = new Regex(@"[0-9a-fA-F]");

            if (decimalString.Length > r.Matches(decimalString).Count)
            {
                return Error.Value.WithMessage("Should be number or text and contain only hexadecimal digits", arg1);
            }

            var binaryString = String.Empty;

            // The converter signals a value outside its range with ArgumentOutOfRangeException,
            // reported with the same message as the length check.
            try
            {
                binaryString = Functions.Hex2Bin(decimalString);
            }
            catch (System.ArgumentOutOfRangeException)
            {
                return Error.Num.WithMessage("should contain up to 10 characters", arg1);
            }
            
            if (places.HasValue)
            {
                if (binaryString.Length > places)
                {
                    return Error.Num.WithMessage("places is smaller than necessary to represent the value", places);
                }

                if (decimalString.Length != 10)
                {
                    binaryString = binaryString.PadLeft(places.Value, '0');
                }
            }

            return new Text(binaryString);
        }

        /// <summary>
        /// HEX2DEC applies the same length and digit checks as HEX2BIN and returns
        /// Functions.Hex2Dec's result as a Number, without places.
        /// </summary>
        private object Hex2Dec(IList args)
        {
            object arg1 = args[0];
            if (arg1 is Blank) return Error.Num.WithMessage("Number has at most 10 hexadecimal digits (with the first bit as the sign)", arg1);
            
            if (!(arg1 is Text) && !(arg1 is Number))
            {
                return Error.Value.WithMessage("Invalid argument", arg1);
            }

            double decimalAsDouble;

            string hexaDecimalString;
            if (!(arg1 is Text))
            {
                decimalAsDouble = ((Number)arg1).Value;
                hexaDecimalString = decimalAsDouble.ToString();
            }
            else
            {
                hexaDecimalString = ((Text)arg1).Value;
            }

            if (hexaDecimalString.Length > 10)
            {
                return Error.Num.WithMessage("should contain up to 10 characters", arg1);
            }

            Regex r = new Regex(@"[0-9a-fA-F]");

            if (hexaDecimalString.Length > r.Matches(hexaDecimalString).Count)
            {
                return Error.Value.WithMessage("Should be number or text and contain only hexadecimal digits", arg1);
            }

            return new Number(Functions.Hex2Dec(hexaDecimalString));
        }

        /// <summary>
        /// HEX2OCT applies the HEX2BIN validation, exception handling and padding rules with
        /// Functions.Hex2Oct.
        /// </summary>
        private object Hex2Oct(IList args)
        {
            object arg1 = args[0];
            if (arg1 is Blank) return Error.Num.WithMessage("Number has at most 10 hexadecimal digits (with the first bit as the sign)", arg1);
            
            int? places = null;

            if (args[1] != null)
            {
                places = IntValue(args[1]);
                if (places > 10 || places < 1)
                {
                    return Error.Num.WithMessage("Places should be equal or between 1 and 10 (included)", places);
                }
            }
            
            if (!(arg1 is Text) && !(arg1 is Number))
            {
                return Error.Value.WithMessage("Invalid argument", arg1);
            }

            double decimalAsDouble;

            string hexaDecimalString;
            if (!(arg1 is Text))
            {
                decimalAsDouble = ((Number)arg1).Value;
                hexaDecimalString = decimalAsDouble.ToString();
            }
            else
            {
                hexaDecimalString = ((Text)arg1).Value;
            }

            if (hexaDecimalString.Length > 10)
            {
                return Error.Num.WithMessage("should contain up to 10 characters", arg1);
            }

            Regex r = new Regex(@"[0-9a-fA-F]");

            if (hexaDecimalString.Length > r.Matches(hexaDecimalString).Count)
            {
                return Error.Value.WithMessage("Should be number or text and contain only hexadecimal digits", arg1);
            }

            var octalString = string.Empty;

            try
            {
                octalString = Functions.Hex2Oct(hexaDecimalString);
            }
            catch (System.ArgumentOutOfRangeException)
            {
                return Error.Num.WithMessage("should contain up to 10 characters", arg1);
            }
            
            if (places.HasValue)
            {
                if (octalString.Length > places)
                {
                    return Error.Num.WithMessage("places is smaller than necessary to represent the value", places);
                }

                if (hexaDecimalString.Length != 10)
                {
                    octalString = octalString.PadLeft(places.Value, '0');
                }
            }

            return new Text(octalString);
        }

        /// <summary>
        /// HYPERLINK(location, [friendly_name]): sets a hyperlink on the cell being evaluated, at
        /// CurrentColumn and CurrentRow of the current worksheet, and returns the friendly name
        /// when present or else the location.
        /// </summary>
        private object Hyperlink(Text linkLocation, Text friendlyName, EvaluationContext evalContext)
        {
            if (linkLocation != null)
            {
                // 1. check if the link location is file, internal or external
                Cell location;
                try
                {
                    location = evalContext.CurrentWorksheet.Cells[evalContext.CurrentColumn, evalContext.CurrentRow];
                }
                catch // eliminates possibility to click on column and row headers
                {
                    location = null;
                }

                // No hyperlink is attached when the current position does not resolve to a cell.
                if (location != null)
                {
                    // if link location is an internal sheet reference, it contains '!' (quoted in double braces if contains any whitespace
                    Regex intReferenceRegex = new Regex(@"^(('[A-Za-z0-9]+'|[A-Za-z0-9]+)!)?\$?[A-Za-z]+\$?[0-9]+$");
                    var linkArg = linkLocation.Value;
                    // The pattern accepts an optional sheet name, plain or in single quotes,
                    // followed by '!', then optional '$' markers around letters and digits, so
                    // "Sheet1!A1" and "$B$2" match while a path does not.
                    if (intReferenceRegex.IsMatch(linkArg))
                    {
                        var shortestReference = intReferenceRegex.Match(linkArg).Value;
                        // Both anchors are in the pattern, so a successful match covers the whole
                        // argument.
                        if (shortestReference.Length == linkArg.Length)
                        {
                            // A reference containing '$' gets a '#' prefix, as "#$B$2".
                            if (shortestReference.Contains("$") && !shortestReference.Contains("#")) // although this should never happen
                            {
                                shortestReference = shortestReference.Insert(0, "#");
                            }
                            else if (!shortestReference.Contains("$"))
                            {
                                // Without '$' the prefix is "#!", so "Sheet1!A1" becomes
                                // "#!Sheet1!A1".
                                shortestReference = shortestReference.Insert(0, "#!");
                            }
                            
                            location.SetHyperlinkInternal(shortestReference.StartsWith("#") ? HyperlinkType.Internal : HyperlinkType.File, shortestReference, "", shortestReference);
                        }
                    }
                    else
                    {
                        // Text that does not look like a cell reference is stored as an
                        // ExistingFile link with the raw location.
                        location.SetHyperlinkInternal(HyperlinkType.ExistingFile, linkLocation.Value, "", linkLocation.Value);
                    }
                }
            }
            
            // 2. if successfull return friendly name
            if (friendlyName != null) return friendlyName;
            else return linkLocation;
        }

        /// <summary>
        /// INDIRECT(text): parses the text as a cell address; if that fails, a workbook named range
        /// with exactly that name is used, otherwise #REF!. An address without a sheet is bound to
        /// the current worksheet and registered with AddDynamicDependency before being returned.
        /// </summary>
        private object Indirect(Text refText, IExpressionEvaluatorContext context, EvaluationContext evalContext)
        {
            var cellRef = new CellRef(refText.Value);
            if (!cellRef.IsValid)
            {
                // The named-range path returns the range's CellRef directly without registering a
                // dynamic dependency.
                NamedRange namedRange = context.Workbook.NamedRanges[refText.Value];
                if (namedRange != null)
                    return new Reference(namedRange.CellRef);

                return Error.Ref.WithMessage("Invalid cell address.");
            }

            // Binding the sheet name here keeps the reference pointing at the formula's own sheet
            // wherever it is used later.
            if (string.IsNullOrEmpty(cellRef.SheetRef))
                cellRef = cellRef.RenameSheet(evalContext.CurrentWorksheet.Name);

            evalContext.AddDynamicDependency(cellRef);
            return new Reference(cellRef);
        }

        /// <summary>
        /// ISBLANK compares the argument with the Blank singleton through Blank's Equals.
        /// </summary>
        private object IsBlank(IList args)
        {
            var arg = args[0];
            return new Logical(((Blank)Blank.Instance).Equals(arg));
        }

        /// <summary>
        /// ISERR is true for every Error except #N/A; ISNA below is true only for #N/A.
        /// </summary>
        private object IsErr(IList args)
        {
            var arg = args[0];
            return new Logical(arg is Error && !((Error)Error.NA).Equals(arg));
        }

        private object IsError(IList args)
        {
            var arg = args[0];
            return new Logical(arg is Error);
        }

        private object IsLogical(IList args)
        {
            var arg = args[0];
            return new Logical(arg is Logical);
        }

        private object IsNA(IList args)
        {
            var arg = args[0];
            return new Logical(((Error)Error.NA).Equals(arg));
        }

        /// <summary>
        /// ISNONTEXT is true for everything that is not Text, including blanks and errors.
        /// </summary>
        private object IsNonText(IList args)
        {
            var arg = args[0];
            return new Logical(arg is Text ? false : true);
        }

        private object IsNumber(IList args)
        {
            var arg = args[0];
            return new Logical(arg is Numeric);
        }

        private object IsText(IList args)
        {
            var arg = args[0];
            return new Logical(arg is Text);
        }

        /// <summary>
        /// MAXA keeps only Numeric values; with none found the result is 0.
        /// </summary>
        private object MaxAsNumeric(IEnumerable<object> args)
        {
            double? max = null;
            foreach (var v in args)
            {
                if (v is Numeric)
                {
                    double num = ((Numeric)v).Value;
                    if (max == null)
                        max = num;
                    else
                        max = Math.Max(max.Value, num);
                }
            }

            if (max == null)
                return Number.Zero;

            return new Number(max.Value);
        }

        /// <summary>
        /// MINA counts every non-Numeric value as 0, so MINA over 5 and a text value gives 0; an
        /// empty list gives 0 as well.
        /// </summary>
        private object MinAsNumeric(IEnumerable<object> args)
        {
            double? min = null;
            foreach (var v in args)
            {
                var num = v as Numeric;
                // num is null for a non-Numeric item, which then contributes 0 to the minimum.
                double tst = num != null ? num.Value : 0.0;

                if (min == null)
                    min = tst;
                else
                    min = Math.Min(min.Value, tst);
            }

            if (min == null)
                return Number.Zero;

            return new Number(min.Value);
        }

        /// <summary>
        /// OCT2BIN: the input, Number or Text, must be up to 10 octal digits; Functions.Oct2Bin
        /// converts it, ArgumentOutOfRangeException becomes #NUM!, and places padding follows the
        /// DEC2BIN rules.
        /// </summary>
        private object Oct2Bin(IList args)
        {
            object arg1 = args[0];
            if (arg1 is Blank) return Error.Num.WithMessage("Number has at most 10 octal digits (with the first bit as the sign)", arg1);
            
            int? places = null;

            if (args[1] != null)
            {
                places = IntValue(args[1]);

                if (places > 10 || places < 1)
                {
                    return Error.Num.WithMessage("Places should be equal or between 1 and 10 (included)", places);
                }
            }

            if (!(arg1 is Text) && !(arg1 is Number))
            {
                return Error.Value.WithMessage("Invalid argument", arg1);
            }

            double decimalAsDouble;

            string octalString;
            if (!(arg1 is Text))
            {
                decimalAsDouble = ((Number)arg1).Value;
                octalString = decimalAsDouble.ToString();
            }
            else
            {
                octalString = ((Text)arg1).Value;
            }

            if (octalString.Length > 10)
            {
                return Error.Num.WithMessage("should contain up to 10 characters", arg1);
            }

            Regex r = new Regex(@"[0-7]");

            if (octalString.Length > r.Matches(octalString).Count)
            {
                return Error.Value.WithMessage("Should be number or text and contain only octal digits", arg1);
            }

            var binaryString = String.Empty;

            try
            {
                binaryString = Functions.Oct2Bin(octalString);
            }
            catch (System.ArgumentOutOfRangeException)
            {
                return Error.Num.WithMessage("should contain up to 10 characters", arg1);
            }

            if (places.HasValue)
            {
                if (binaryString.Length > places)
                {
                    return Error.Num.WithMessage("places is smaller than necessary to represent the value", places);
                }

                if (octalString.Length != 10)
                {
                    binaryString = binaryString.PadLeft(places.Value, '0');
                }
            }

            return new Text(binaryString);
        }

        /// <summary>
        /// OCT2DEC applies the same octal length and digit checks and returns Functions.Oct2Dec's
        /// result as a Number.
        /// </summary>
        private object Oct2Dec(IList args)
        {
            object arg1 = args[0];
            if (arg1 is Blank) return Error.Num.WithMessage("Number has at most 10 octal digits (with the first bit as the sign)", arg1);
            
            if (!(arg1 is Text) && !(arg1 is Number))
            {
                return Error.Value.WithMessage("Invalid argument", arg1);
            }

            double decimalAsDouble;

            string octalString;
            if (!(arg1 is Text))
            {
                decimalAsDouble = ((Number)arg1).Value;
                octalString = decimalAsDouble.ToString();
            }
            else
            {
                octalString = ((Text)arg1).Value;
            }

            if (octalString.Length > 10)
            {
                return Error.Num.WithMessage("should contain up to 10 characters", arg1);
            }

            Regex r = new Regex(@"[0-7]");

            if (octalString.Length > r.Matches(octalString).Count)
            {
                return Error.Value.WithMessage("Should be number or text and contain only octal digits", arg1);
            }

            return new Number(Functions.Oct2Dec(octalString));
        }

        /// <summary>
        /// OCT2HEX applies the OCT2BIN validation, exception handling and padding rules with
        /// Functions.Oct2Hex.
        /// </summary>
        private object Oct2Hex(IList args)
        {
            object arg1 = args[0];
            if (arg1 is Blank) return Error.Num.WithMessage("Number has at most 10 octal digits (with the first bit as the sign)", arg1);
            
            int? places = null;

            if (args[1] != null)
            {
                places = IntValue(args[1]);

                if (places > 10 || places < 1)
                {
                    return Error.Num.WithMessage("Places should be equal or between 1 and 10 (included)", places);
                }
            }
            
            if (!(arg1 is Text) && !(arg1 is Number))
            {
                return Error.Value.WithMessage("Invalid argument", arg1);
            }

            double decimalAsDouble;

            string octalString;
            if (!(arg1 is Text))
            {
                decimalAsDouble = ((Number)arg1).Value;
                octalString = decimalAsDouble.ToString();
            }
            else
            {
                octalString = ((Text)arg1).Value;
            }

            if (octalString.Length > 10)
            {
                return Error.Num.WithMessage("should contain up to 10 characters", arg1);
            }

            Regex r = new Regex(@"[0-7]");

            if (octalString.Length > r.Matches(octalString).Count)
            {
                return Error.Value.WithMessage("Should be number or text and contain only octal digits", arg1);
            }

            var hexString = String.Empty;

            try
            {
                hexString = Functions.Oct2Hex(octalString);
            }
            catch (System.ArgumentOutOfRangeException)
            {
                return Error.Num.WithMessage("should contain up to 10 characters", arg1);
            }

            if (places.HasValue)
            {
                if (hexString.Length > places)
                {
                    return Error.Num.WithMessage("places is smaller than necessary to represent the value", places);
                }

                if (octalString.Length != 10)
                {
                    hexString = hexString.PadLeft(places.Value, '0');
                }
            }

            return new Text(hexString);
        }

        /// <summary>
        /// SEARCH is case-insensitive: an ordinal, ignore-case IndexOf from the one-based start.
        /// The search text is matched literally, and a miss returns #VALUE!.
        /// </summary>
        private object Search(Text searchText, Text withinText, Number startPosition)
        {
            int pos = IntAt(startPosition);
            if (pos <= 0)
                return Error.Value.WithMessage("The start position should be greater than zero.", pos);

            // pos - 1 converts the one-based start to IndexOf's zero-based index; the returned
            // index is converted back with + 1.
            int index = withinText.Value.IndexOf(searchText.Value, pos - 1, StringComparison.OrdinalIgnoreCase);
            if (index == -1)
                return Error.Value.WithMessage("The specified substring has not been found", index);

            return new Number(index + 1);
        }

        /// <summary>
        /// FIND is case-sensitive; string.IndexOf(string, int) compares with the current culture.
        /// </summary>
        private object Find(Text searchText, Text withinText, int pos)
        {
            if (pos <= 0)
                return Error.Value.WithMessage("The start position should be greater than zero.", pos);

            // Example: FIND("b", "abcb", 3) searches from index 2 and finds index 3, returning 4.
            int index = withinText.Value.IndexOf(searchText.Value, pos - 1);
            if (index == -1)
                return Error.Value.WithMessage("The specified substring has not been found", index);

            return new Number(index + 1);
        }

        /// <summary>
        /// SHEET([value]): the one-based position of a worksheet in the workbook, taken from a
        /// reference's sheet name, a sheet name, or the sheet of a named range; with no argument
        /// the current worksheet is used.
        /// </summary>
        private object Sheet(string name, IList parameters, EvaluationContext evalContext)
        {
            // IndexOf is zero-based, so the first sheet reports 1.
            if (parameters.Count == 0)
            {
                return new Number(evalContext.Workbook.Worksheets.IndexOf(evalContext.CurrentWorksheet) + 1);
            }

            var arg = evalContext.Evaluate(parameters[0]);

            if (arg is Reference)
            {
                var refArg = arg as Reference;

                // A reference without an explicit sheet name returns #REF!.
                if (!refArg.Value.IsValid || String.IsNullOrEmpty(refArg.Value.SheetRef))
                {
                    return Error.Ref.WithMessage(Errors.Reference);
                }
                
                var sheet = evalContext.Workbook.Worksheets[refArg.Value.SheetRef];
                if (sheet != null) return new Number(evalContext.Workbook.Worksheets.IndexOf(sheet) + 1);
                return Error.NA.WithMessage("Worksheet name not found");
            }

            if (arg is Text)
            {
                var tArg = arg as Text;

                var sheet = evalContext.Workbook.Worksheets[tArg.Value];
                if (sheet != null) return new Number(evalContext.Workbook.Worksheets.IndexOf(sheet) + 1);
                // Text that is not a sheet name is tried as a named range, whose WorksheetName
                // gives the sheet.
                var namedRange = evalContext.Workbook.NamedRanges[tArg.Value];
                if (namedRange != null)
                {
                    sheet = evalContext.Workbook.Worksheets[namedRange.WorksheetName];
                    if (sheet != null) return new Number(evalContext.Workbook.Worksheets.IndexOf(sheet) + 1);
                    return Error.NA.WithMessage("Worksheet name not found");
                }

                return Error.NA.WithMessage("Worksheet name not found");
            }

            return Error.Value.WithMessage("Invalid argument type in {0}() function.", name);
        }
        
        /// <summary>
        /// SHEETS: with no argument (null) the workbook's sheet count; a valid reference gives 1
        /// and an invalid one #REF!.
        /// </summary>
        private object Sheets(Reference reference, EvaluationContext evalContext)
        {
            if (reference == null)
            {
                return new Number(evalContext.Workbook.Worksheets.Count);
            }

            return reference.Value.IsValid ? Number.One : Error.Ref.WithMessage(Errors.Reference);
        }

        #endregion
    }
}
