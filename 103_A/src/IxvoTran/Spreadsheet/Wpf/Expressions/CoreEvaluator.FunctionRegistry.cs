/*
 * Builds, once and before the class is first used, the shared tables that the evaluator reads.
 * These are a seven-flag Logical sequence, a fixed list of Error values, parallel Roman numeral
 * value and symbol arrays with a letter-to-value map, and the Functions dictionary. Each function
 * entry is a FunctionInfo named by StringTable.Get with a numeric id. It is given zero, one or two
 * integer counts after the name, optional flags (aggregate, volatile, invariant, dynamic, error
 * propagation, parameter evaluation) and usually a typed ParameterInfo list, and is then passed to
 * AddFunction. Order matters in two places: DefaultWeekend is assigned before an entry that uses
 * it as a default, and Functions is created before the first AddFunction call.
 */
using IxvoTran.Common;
using IxvoTran.Common.Wpf;
using System;
using System.Collections.Generic;
namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
    sealed partial class CoreEvaluator : IExpressionEvaluator
    {
        /// <summary>
        /// C# runs a static constructor exactly once, before any instance is created or any static
        /// member is read, so every table filled here is complete before evaluation code can touch
        /// it. If anything here throws, for example Dictionary.Add on a repeated key, the type
        /// fails to initialize and later uses of CoreEvaluator throw TypeInitializationException
        /// instead of running.
        /// </summary>
        static CoreEvaluator()
        {
            // Seven Logical flags: positions 0 and 6 are True and the five between them are False.
            // This object is built first because a later registration passes it as a parameter
            // DefaultValue. If this assignment moved below that registration, the default stored
            // there would be null.
            DefaultWeekend = new Sequence(new Logical[]
            {
                Logical.True,
                Logical.False,
                Logical.False,
                Logical.False,
                Logical.False,
                Logical.False,
                Logical.True,
            });
            // Eight Error values in a fixed order, from Error.Null through Error.General. Any code
            // that scans or indexes this array sees them in exactly this order, so inserting or
            // reordering entries changes what each index yields.
            ErrorValues = new Error[] { Error.Null, Error.Div0, Error.Value, Error.Ref, Error.Name,
                                Error.Num, Error.NA, Error.General };

            // Thirteen values in strictly descending order, including the subtractive amounts 900,
            // 400, 90, 40, 9 and 4. Because of this order, a greedy pass that repeatedly takes the
            // largest value still fitting turns 1994 into 1000 + 900 + 90 + 4. Paired with
            // RomanSymbols, that reads M, CM, XC, IV.
            RomanValues = new int[]
            {
                1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1
            };
            // Symbols paired by index with RomanValues, so RomanSymbols[0] is M for 1000 and
            // RomanSymbols[1] is CM for 900. Both arrays must keep the same length and order;
            // adding a value without its symbol at the same index would shift every later pairing.
            RomanSymbols = new string[]
            {
                "M",  "CM","D","CD","C","XC","L","XL","X","IX","V","IV","I"
            };
            // Maps each of the seven single Roman letters to its value. Two-letter forms such as
            // CM or IV appear in RomanSymbols but are not keys here. Keys are chars compared
            // exactly, so a lowercase letter finds no entry.
            RomanDigits = new Dictionary<char, int>();
            // Dictionary.Add throws ArgumentException on a key already present, so adding a second
            // entry for any of these letters would abort the whole static constructor.
            RomanDigits.Add('I', 1);
            RomanDigits.Add('V', 5);
            RomanDigits.Add('X', 10);
            RomanDigits.Add('L', 50);
            RomanDigits.Add('C', 100);
            RomanDigits.Add('D', 500);
            RomanDigits.Add('M', 1000);
            // Created before any AddFunction call below. With no comparer argument, the dictionary
            // uses the default string comparer, which is ordinal and case-sensitive, so two keys
            // that differ only in letter case are distinct.
            Functions = new Dictionary<string, FunctionInfo>();

            // Reused for most registrations: each block assigns a fresh FunctionInfo, sets its
            // properties and Params, then hands it to AddFunction before the variable is
            // reassigned. A few entries skip the variable and pass a new FunctionInfo straight to
            // AddFunction.
            FunctionInfo com;

            // The name comes from StringTable.Get with a numeric id, so the registered name is
            // whatever text that table returns for the id. This entry declares one Number
            // parameter, and the two integers after the name are 1 and 1, matching that single
            // position.
            com = new FunctionInfo(StringTable.Get(32746), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            // Same shape as the previous entry: one Number parameter with no default and the
            // integers 1, 1.
            com = new FunctionInfo(StringTable.Get(32767), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            // Another one-Number, 1, 1 entry; registrations of this shape differ only in their
            // StringTable id.
            com = new FunctionInfo(StringTable.Get(31746), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            // Built from the name alone, with no integer counts and no Params list. IsAggregate
            // with AggregateParamType Logical is the only description of its arguments.
            com = new FunctionInfo(StringTable.Get(31752));
            com.IsAggregate = true;
            com.AggregateParamType = Types.Logical;
            AddFunction(com);

            // One Number parameter under 1, 1, the most common shape in this table; the next three
            // entries repeat it.
            com = new FunctionInfo(StringTable.Get(31639), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(31642), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(31648), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(31655), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            // Two Number parameters, each declaring DefaultValue Number.Zero, under the integers
            // 2, 2.
            com = new FunctionInfo(StringTable.Get(31661), 2, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
            };
            AddFunction(com);

            // Constructed with a single integer, 1, and IsAggregate set. There is no Params list,
            // and AggregateParamType is left at whatever FunctionInfo starts with.
            com = new FunctionInfo(StringTable.Get(31674), 1);
            com.IsAggregate = true;
            AddFunction(com);

            // EvaluateParams is false. The list mixes a Sequence of Reference elements, a
            // Criterion, and a second Sequence of Reference; both sequences also set IsScalar
            // false. The integers are 2, 3, and the third sequence declares no DefaultValue.
            com = new FunctionInfo(StringTable.Get(31693), 2, 3);
            com.EvaluateParams = false;
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Sequence, ElementType = Types.Reference, IsScalar = false },
                new ParameterInfo() { Type = Types.Criterion },
                new ParameterInfo() { Type = Types.Sequence, ElementType = Types.Reference, IsScalar = false },
            };
            AddFunction(com);

            // EvaluateParams false with one Number parameter listed and a single integer, 2.
            com = new FunctionInfo(StringTable.Get(31703), 2);
            com.EvaluateParams = false;
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            // Sets IsVolatile, IsInvariant and EvaluateParams false together, with one untyped
            // parameter marked IsScalar false. The same four settings appear together on one later
            // entry.
            com = new FunctionInfo(StringTable.Get(31719), 1, 1);
            com.IsVolatile = true;
            com.IsInvariant = true;
            com.EvaluateParams = false;
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { IsScalar = false },
            };
            AddFunction(com);

            // One Number parameter, 1, 1; the next entry has the same shape.
            com = new FunctionInfo(StringTable.Get(30810), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(30843), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            // Aggregate over Numeric arguments, with both StrictAggregate and PropagatesErrors
            // turned off. The next entry also clears PropagatesErrors, but it keeps
            // StrictAggregate as FunctionInfo sets it and names no AggregateParamType.
            com = new FunctionInfo(StringTable.Get(30846));
            com.IsAggregate = true;
            com.AggregateParamType = Types.Numeric;
            com.StrictAggregate = false;
            com.PropagatesErrors = false;
            AddFunction(com);

            // Name-only aggregate with PropagatesErrors false and no AggregateParamType.
            com = new FunctionInfo(StringTable.Get(30852));
            com.IsAggregate = true;
            com.PropagatesErrors = false;
            AddFunction(com);

            // Name only, EvaluateParams false, with no Params, no counts and no aggregate flag.
            com = new FunctionInfo(StringTable.Get(30921));
            com.EvaluateParams = false;
            AddFunction(com);

            // A Sequence followed by a Criterion, with EvaluateParams false and the integers 2, 2.
            com = new FunctionInfo(StringTable.Get(30362), 2, 2);
            com.EvaluateParams = false;
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Sequence },
                new ParameterInfo() { Type = Types.Criterion },
            };
            AddFunction(com);

            // Same Sequence and Criterion list as the previous entry, but built with the single
            // integer 2 instead of the pair 2, 2.
            com = new FunctionInfo(StringTable.Get(30394), 2);
            com.EvaluateParams = false;
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Sequence },
                new ParameterInfo() { Type = Types.Criterion },
            };
            AddFunction(com);

            // Three Number parameters, none with a default, under 3, 3.
            com = new FunctionInfo(StringTable.Get(30412), 3, 3);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            // Two Date parameters and a Text parameter under 3, 3, none with a default.
            com = new FunctionInfo(StringTable.Get(30441), 3, 3);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Date },
                new ParameterInfo() { Type = Types.Date },
                new ParameterInfo() { Type = Types.Text },
            };
            AddFunction(com);

            // Two Dates and a Number declaring DefaultValue Number.Zero. Under 2, 3, the defaulted
            // Number is the position beyond the first integer.
            com = new FunctionInfo(StringTable.Get(30462), 2, 3);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Date },
                new ParameterInfo() { Type = Types.Date },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
            };
            AddFunction(com);

            // Name only, with a three-position list: a non-scalar parameter, one that sets no
            // property at all, and another non-scalar parameter. The bare middle ParameterInfo
            // carries whatever values that class starts with.
            com = new FunctionInfo(StringTable.Get(30470));
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { IsScalar = false },
                new ParameterInfo(),
                new ParameterInfo() { IsScalar = false },
            };
            AddFunction(com);

            // One Date parameter under 1, 1.
            com = new FunctionInfo(StringTable.Get(30481), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Date },
            };
            AddFunction(com);

            // Same non-scalar, bare, non-scalar list as the previous name-only entry. This list
            // repeats unchanged across the next several registrations, which differ only by id.
            com = new FunctionInfo(StringTable.Get(30485));
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { IsScalar = false },
                new ParameterInfo(),
                new ParameterInfo() { IsScalar = false },
            };
            AddFunction(com);

            // Same three-position list again, with no counts and no flags.
            com = new FunctionInfo(StringTable.Get(30490));
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { IsScalar = false },
                new ParameterInfo(),
                new ParameterInfo() { IsScalar = false },
            };
            AddFunction(com);

            // Two Numeric parameters, then two Number parameters, plus a fifth Number declaring
            // DefaultValue new Number(2). The integers 4, 5 match four positions without defaults
            // and one with.
            com = new FunctionInfo(StringTable.Get(30498), 4, 5);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Numeric },
                new ParameterInfo() { Type = Types.Numeric },
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number, DefaultValue = new Number(2) },
            };
            AddFunction(com);

            // Identical layout to the previous entry, except that the fifth parameter's
            // DefaultValue is new Number(12) instead of 2.
            com = new FunctionInfo(StringTable.Get(30502), 4, 5);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Numeric },
                new ParameterInfo() { Type = Types.Numeric },
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number, DefaultValue = new Number(12) },
            };
            AddFunction(com);

            // One Number parameter, 1, 1.
            com = new FunctionInfo(StringTable.Get(30507), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            // Same non-scalar, bare, non-scalar list; the entries through the next several blocks
            // keep this shape.
            com = new FunctionInfo(StringTable.Get(30515));
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { IsScalar = false },
                new ParameterInfo(),
                new ParameterInfo() { IsScalar = false },
            };
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(30547));
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { IsScalar = false },
                new ParameterInfo(),
                new ParameterInfo() { IsScalar = false },
            };
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(30705));
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { IsScalar = false },
                new ParameterInfo(),
                new ParameterInfo() { IsScalar = false },
            };
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(30708));
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { IsScalar = false },
                new ParameterInfo(),
                new ParameterInfo() { IsScalar = false },
            };
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(30719));
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { IsScalar = false },
                new ParameterInfo(),
                new ParameterInfo() { IsScalar = false },
            };
            AddFunction(com);

            // Same three-position list once more; like its neighbours it sets no flags and passes
            // no counts.
            com = new FunctionInfo(StringTable.Get(29700));
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { IsScalar = false },
                new ParameterInfo(),
                new ParameterInfo() { IsScalar = false },
            };
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(29758));
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { IsScalar = false },
                new ParameterInfo(),
                new ParameterInfo() { IsScalar = false },
            };
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(29863));
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { IsScalar = false },
                new ParameterInfo(),
                new ParameterInfo() { IsScalar = false },
            };
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(29866));
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { IsScalar = false },
                new ParameterInfo(),
                new ParameterInfo() { IsScalar = false },
            };
            AddFunction(com);

            // One Number parameter, 1, 1.
            com = new FunctionInfo(StringTable.Get(29874), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            // Two Text parameters, each declaring DefaultValue Text.Empty, under 2, 2.
            com = new FunctionInfo(StringTable.Get(29881), 2, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Text, DefaultValue = Text.Empty },
                new ParameterInfo() { Type = Types.Text, DefaultValue = Text.Empty },
            };
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(29889), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(29903), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            // Registered in a single call with integers 0, 0 and no Params, so nothing but the
            // name and counts is set.
            AddFunction(new FunctionInfo(StringTable.Get(29906), 0, 0));

            // Two Text parameters, then a Number declaring DefaultValue Number.One, under 2, 3. A
            // later entry repeats this exact list.
            com = new FunctionInfo(StringTable.Get(29912), 2, 3);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Text },
                new ParameterInfo() { Type = Types.Text },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.One },
            };
            AddFunction(com);

            // A Number, a Number defaulting to new Number(2), and a Logical defaulting to
            // Logical.False. Under 1, 3, only the first position lacks a default.
            com = new FunctionInfo(StringTable.Get(29921), 1, 3);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number, DefaultValue = new Number(2) },
                new ParameterInfo() { Type = Types.Logical, DefaultValue = Logical.False },
            };
            AddFunction(com);

            // Five positions mixing Numeric and Number. The first three have no default and the
            // last two default to Number.Zero, matching the integers 3, 5. The same list recurs in
            // later entries.
            com = new FunctionInfo(StringTable.Get(29931), 3, 5);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Numeric },
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Numeric },
                new ParameterInfo() { Type = Types.Numeric, DefaultValue = Number.Zero },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
            };
            AddFunction(com);

            // EvaluateParams false. The first parameter explicitly sets IsScalar true, followed by
            // a Sequence, a Number, and a Logical defaulting to Logical.True. Under 3, 4, only the
            // Logical has a default.
            com = new FunctionInfo(StringTable.Get(29934), 3, 4);
            com.EvaluateParams = false;
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { IsScalar = true },
                new ParameterInfo() { Type = Types.Sequence },
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Logical, DefaultValue = Logical.True },
            };
            AddFunction(com);

            // One Time parameter under 1, 1.
            com = new FunctionInfo(StringTable.Get(29944), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Time },
            };
            AddFunction(com);

            // A Logical defaulting to False, then two untyped parameters that set MissingValue,
            // not DefaultValue, to Text.Empty; EvaluateParams is false. MissingValue and
            // DefaultValue are separate properties, so setting one leaves the other as
            // ParameterInfo starts it.
            com = new FunctionInfo(StringTable.Get(29951), 1, 3);
            com.EvaluateParams = false;
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Logical, DefaultValue = Logical.False },
                new ParameterInfo() { MissingValue = Text.Empty },
                new ParameterInfo() { MissingValue = Text.Empty },
            };
            AddFunction(com);

            // A Sequence followed by two Numbers defaulting to Number.Zero, with EvaluateParams
            // false and integers 1, 3.
            com = new FunctionInfo(StringTable.Get(29971), 1, 3);
            com.EvaluateParams = false;
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Sequence },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
            };
            AddFunction(com);

            // One Number parameter, 1, 1.
            com = new FunctionInfo(StringTable.Get(29988), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            // A Sequence whose elements are Numeric, then a Numeric declaring DefaultValue new
            // Number(0.1), under 1, 2.
            com = new FunctionInfo(StringTable.Get(30003), 1, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Sequence, ElementType = Types.Numeric },
                new ParameterInfo() { Type = Types.Numeric, DefaultValue = new Number(0.1) },
            };
            AddFunction(com);

            // Integers 1, 1 with no Params list, so the single argument's type is not declared in
            // this table.
            AddFunction(new FunctionInfo(StringTable.Get(30010), 1, 1));

            // One argument, no Params, and PropagatesErrors false; the next entry repeats these
            // settings exactly.
            com = new FunctionInfo(StringTable.Get(30027), 1, 1);
            com.PropagatesErrors = false;
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(30035), 1, 1);
            com.PropagatesErrors = false;
            AddFunction(com);

            // Same one-argument, no-Params form, but PropagatesErrors is left as FunctionInfo sets
            // it.
            AddFunction(new FunctionInfo(StringTable.Get(29230), 1, 1));

            // One argument with PropagatesErrors false, like the pair of entries just above.
            com = new FunctionInfo(StringTable.Get(29252), 1, 1);
            com.PropagatesErrors = false;
            AddFunction(com);

            // Three one-argument registrations in single calls, with no Params and no flags.
            AddFunction(new FunctionInfo(StringTable.Get(29361), 1, 1));
            AddFunction(new FunctionInfo(StringTable.Get(29444), 1, 1));
            AddFunction(new FunctionInfo(StringTable.Get(29458), 1, 1));

            // A Text defaulting to Text.Empty and a Number defaulting to Number.One, under 1, 2,
            // even though the first position also declares a default.
            com = new FunctionInfo(StringTable.Get(29472), 1, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Text, DefaultValue = Text.Empty },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.One },
            };
            AddFunction(com);

            // One Text parameter under 1, 1.
            com = new FunctionInfo(StringTable.Get(29482), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Text },
            };
            AddFunction(com);

            // One Number parameter, 1, 1.
            com = new FunctionInfo(StringTable.Get(29493), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            // A Number and a second Number declaring DefaultValue new Number(10), under 1, 2.
            com = new FunctionInfo(StringTable.Get(29089), 1, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number, DefaultValue = new Number(10) },
            };
            AddFunction(com);

            // One Number parameter; the next entry takes one Text parameter instead.
            com = new FunctionInfo(StringTable.Get(28163), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(28175), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Text },
            };
            AddFunction(com);

            // EvaluateParams false. A scalar first parameter, a Sequence, and a Number defaulting
            // to Number.One are listed, so under 2, 3 only the Number has a default.
            com = new FunctionInfo(StringTable.Get(28208), 2, 3);
            com.EvaluateParams = false;
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { IsScalar = true },
                new ParameterInfo() { Type = Types.Sequence },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.One },
            };
            AddFunction(com);

            // Aggregate with StrictAggregate false and the single integer 1; the entry two blocks
            // down uses the same settings.
            com = new FunctionInfo(StringTable.Get(28230), 1);
            com.IsAggregate = true;
            com.StrictAggregate = false;
            AddFunction(com);

            // A Text and two Numbers under 3, 3. The two Numbers still declare defaults,
            // Number.One and Number.Zero.
            com = new FunctionInfo(StringTable.Get(27833), 3, 3);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Text },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.One },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
            };
            AddFunction(com);

            // Non-strict aggregate with the single integer 1, matching the settings two blocks up.
            com = new FunctionInfo(StringTable.Get(27851), 1);
            com.IsAggregate = true;
            com.StrictAggregate = false;
            AddFunction(com);

            // One Time parameter under 1, 1.
            com = new FunctionInfo(StringTable.Get(27869), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Time },
            };
            AddFunction(com);

            // Two Number parameters, both without defaults, under 2, 2.
            com = new FunctionInfo(StringTable.Get(27886), 2, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            // One Date parameter under 1, 1.
            com = new FunctionInfo(StringTable.Get(27905), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Date },
            };
            AddFunction(com);

            // A one-argument and a zero-argument registration, both with no Params and no flags.
            AddFunction(new FunctionInfo(StringTable.Get(28073), 1, 1));
            AddFunction(new FunctionInfo(StringTable.Get(28087), 0, 0));

            // One Logical parameter under 1, 1.
            com = new FunctionInfo(StringTable.Get(28099), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Logical },
            };
            AddFunction(com);

            // Zero arguments with IsVolatile set and nothing else configured.
            com = new FunctionInfo(StringTable.Get(28103), 0, 0);
            com.IsVolatile = true;
            AddFunction(com);

            // Five Number positions, with the last two defaulting to Number.Zero, under 3, 5.
            com = new FunctionInfo(StringTable.Get(27142), 3, 5);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
            };
            AddFunction(com);

            // A Numeric followed by a Sequence of Numeric elements; the integers 2, 31 go well
            // past the two listed positions.
            com = new FunctionInfo(StringTable.Get(26925), 2, 31);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Numeric },
                new ParameterInfo() { Type = Types.Sequence, ElementType = Types.Numeric },
            };
            AddFunction(com);

            // One Number parameter, 1, 1.
            com = new FunctionInfo(StringTable.Get(26946), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            // Name-only aggregate with AggregateParamType Logical, the same settings as the
            // earlier Logical aggregate.
            com = new FunctionInfo(StringTable.Get(26959));
            com.IsAggregate = true;
            com.AggregateParamType = Types.Logical;
            AddFunction(com);

            // Zero-argument registration in a single call with no flags.
            AddFunction(new FunctionInfo(StringTable.Get(26968), 0, 0));

            // The same five-position Numeric, Number, Numeric list, with Number.Zero defaults on
            // the last two and integers 3, 5, as the earlier entry of that shape.
            com = new FunctionInfo(StringTable.Get(27134), 3, 5);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Numeric },
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Numeric },
                new ParameterInfo() { Type = Types.Numeric, DefaultValue = Number.Zero },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
            };
            AddFunction(com);

            // A Number and a Number defaulting to Number.Zero under 2, 2.
            com = new FunctionInfo(StringTable.Get(26114), 2, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
            };
            AddFunction(com);

            // Aggregate with the single integer 1 and no AggregateParamType.
            com = new FunctionInfo(StringTable.Get(26135), 1);
            com.IsAggregate = true;
            AddFunction(com);

            // One Text parameter under 1, 1.
            com = new FunctionInfo(StringTable.Get(26212), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Text },
            };
            AddFunction(com);

            // Same Numeric, Number, Numeric list with two zero defaults under 3, 5, repeated a
            // third time.
            com = new FunctionInfo(StringTable.Get(26226), 3, 5);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Numeric },
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Numeric },
                new ParameterInfo() { Type = Types.Numeric, DefaultValue = Number.Zero },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
            };
            AddFunction(com);

            // One Number parameter, 1, 1.
            com = new FunctionInfo(StringTable.Get(26239), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            // Six positions: a Number and two Numerics without defaults, then a Numeric and a
            // Number defaulting to Number.Zero and a Numeric defaulting to new Number(0.1). The
            // integers 3, 6 match the three undefaulted positions.
            com = new FunctionInfo(StringTable.Get(26255), 3, 6);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Numeric },
                new ParameterInfo() { Type = Types.Numeric },
                new ParameterInfo() { Type = Types.Numeric, DefaultValue = Number.Zero },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
                new ParameterInfo() { Type = Types.Numeric, DefaultValue = new Number(0.1) },
            };
            AddFunction(com);

            // Four positions under 4, 4, each declaring a default: Text.Empty, Number.Zero,
            // Number.Zero, Text.Empty.
            com = new FunctionInfo(StringTable.Get(26267), 4, 4);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Text, DefaultValue = Text.Empty },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
                new ParameterInfo() { Type = Types.Text, DefaultValue = Text.Empty },
            };
            AddFunction(com);

            // A Text defaulting to Text.Empty and a Number defaulting to Number.Zero, under 2, 2.
            com = new FunctionInfo(StringTable.Get(26275), 2, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Text, DefaultValue = Text.Empty },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
            };
            AddFunction(com);

            // A Text defaulting to Text.Empty and a Number defaulting to Number.One, under 1, 2.
            com = new FunctionInfo(StringTable.Get(26278), 1, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Text, DefaultValue = Text.Empty },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.One },
            };
            AddFunction(com);

            // A Number and a Number defaulting to Number.Zero, under 1, 2.
            com = new FunctionInfo(StringTable.Get(26337), 1, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
            };
            AddFunction(com);

            // Same IsVolatile, IsInvariant, EvaluateParams false and single non-scalar parameter
            // combination as the earlier entry with all three settings.
            com = new FunctionInfo(StringTable.Get(26351), 1, 1);
            com.IsVolatile = true;
            com.IsInvariant = true;
            com.EvaluateParams = false;
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { IsScalar = false },
            };
            AddFunction(com);

            // One Time parameter under 1, 1.
            com = new FunctionInfo(StringTable.Get(26401), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Time },
            };
            AddFunction(com);

            // One Number parameter, 1, 1; the next entry has the same shape.
            com = new FunctionInfo(StringTable.Get(26414), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(25150), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            // A Numeric, a Numeric whose MissingValue is Number.Zero, and a Number, under 3, 3.
            // The middle position uses MissingValue where most entries use DefaultValue.
            com = new FunctionInfo(StringTable.Get(25181), 3, 3);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Numeric },
                new ParameterInfo() { Type = Types.Numeric, MissingValue = Number.Zero },
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            // One Number parameter, 1, 1.
            com = new FunctionInfo(StringTable.Get(25191), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            // Two name-only aggregates in a row, with no AggregateParamType and no other flag.
            com = new FunctionInfo(StringTable.Get(25204));
            com.IsAggregate = true;
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(25210));
            com.IsAggregate = true;
            AddFunction(com);

            // Three Text parameters defaulting to Text.Empty, followed by a Number with no
            // default, under 3, 4.
            com = new FunctionInfo(StringTable.Get(25219), 3, 4);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Text, DefaultValue = Text.Empty },
                new ParameterInfo() { Type = Types.Text, DefaultValue = Text.Empty },
                new ParameterInfo() { Type = Types.Text, DefaultValue = Text.Empty },
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            // Aggregate with the single integer 1.
            com = new FunctionInfo(StringTable.Get(24792), 1);
            com.IsAggregate = true;
            AddFunction(com);

            // Same unevaluated Sequence of Reference, Criterion, Sequence of Reference list with
            // integers 2, 3 as the earlier criterion entry of that shape.
            com = new FunctionInfo(StringTable.Get(24810), 2, 3);
            com.EvaluateParams = false;
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Sequence, ElementType = Types.Reference, IsScalar = false },
                new ParameterInfo() { Type = Types.Criterion },
                new ParameterInfo() { Type = Types.Sequence, ElementType = Types.Reference, IsScalar = false },
            };
            AddFunction(com);

            // EvaluateParams false. Here the two non-scalar Sequences of Reference come before the
            // Criterion, the reverse of the previous entry's order, and the count is the single
            // integer 3.
            com = new FunctionInfo(StringTable.Get(24830), 3);
            com.EvaluateParams = false;
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Sequence, ElementType = Types.Reference, IsScalar = false },
                new ParameterInfo() { Type = Types.Sequence, ElementType = Types.Reference, IsScalar = false },
                new ParameterInfo() { Type = Types.Criterion },
            };
            AddFunction(com);

            // Two Numerics then two Numbers, all without defaults, under 4, 4. These are the same
            // first four positions as the earlier 4, 5 entries, without their defaulted fifth.
            com = new FunctionInfo(StringTable.Get(24853), 4, 4);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Numeric },
                new ParameterInfo() { Type = Types.Numeric },
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            // One-argument registration with no Params.
            AddFunction(new FunctionInfo(StringTable.Get(24873), 1, 1));

            // One Number parameter; the next entry has the same shape.
            com = new FunctionInfo(StringTable.Get(24892), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(24917), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            // Three Numbers, each defaulting to Number.Zero, under 3, 3.
            com = new FunctionInfo(StringTable.Get(24937), 3, 3);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
            };
            AddFunction(com);

            // Zero arguments with IsVolatile set.
            com = new FunctionInfo(StringTable.Get(40568), 0, 0);
            com.IsVolatile = true;
            AddFunction(com);

            // One Text parameter under 1, 1.
            com = new FunctionInfo(StringTable.Get(40574), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Text },
            };
            AddFunction(com);

            // Zero-argument registration with no flags.
            AddFunction(new FunctionInfo(StringTable.Get(40585), 0, 0));

            // A Number and a Number defaulting to Number.Zero, under 1, 2.
            com = new FunctionInfo(StringTable.Get(40588), 1, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
            };
            AddFunction(com);

            // One Text parameter; the next entry has the same shape.
            com = new FunctionInfo(StringTable.Get(40619), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Text },
            };
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(40827), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Text },
            };
            AddFunction(com);

            // Two name-only aggregates with no AggregateParamType.
            com = new FunctionInfo(StringTable.Get(40854));
            com.IsAggregate = true;
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(40161));
            com.IsAggregate = true;
            AddFunction(com);

            // Same unevaluated scalar, Sequence, Number, and Logical-defaulting-to-True list under
            // 3, 4 as the earlier entry of that shape.
            com = new FunctionInfo(StringTable.Get(40421), 3, 4);
            com.EvaluateParams = false;
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { IsScalar = true },
                new ParameterInfo() { Type = Types.Sequence },
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Logical, DefaultValue = Logical.True },
            };
            AddFunction(com);

            // A Date and a Number defaulting to Number.One, under 1, 2.
            com = new FunctionInfo(StringTable.Get(39425), 1, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Date },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.One },
            };
            AddFunction(com);

            // One Date parameter under 1, 1.
            com = new FunctionInfo(StringTable.Get(39453), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Date },
            };
            AddFunction(com);

            // Two Numbers without defaults, then a Number defaulting to Number.One, a Logical
            // defaulting to Logical.True, and a Text defaulting to Text.Empty, under 2, 5.
            com = new FunctionInfo(StringTable.Get(39474), 2, 5);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.One },
                new ParameterInfo() { Type = Types.Logical, DefaultValue = Logical.True },
                new ParameterInfo() { Type = Types.Text, DefaultValue = Text.Empty },
            };
            AddFunction(com);

            // A Number followed by Numbers defaulting to Number.One and Number.Zero, under 1, 3.
            com = new FunctionInfo(StringTable.Get(39495), 1, 3);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.One },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
            };
            AddFunction(com);

            // One Number parameter; the next entry takes one Text instead.
            com = new FunctionInfo(StringTable.Get(39521), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(39610), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Text },
            };
            AddFunction(com);

            // IsInvariant with a single non-scalar Reference parameter and integers 0, 1. A later
            // entry repeats this exactly.
            com = new FunctionInfo(StringTable.Get(39647), 0, 1);
            com.IsInvariant = true;
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Reference, IsScalar = false },
            };
            AddFunction(com);

            // EvaluateParams false, the single integer 1, and no Params list.
            com = new FunctionInfo(StringTable.Get(39658), 1);
            com.EvaluateParams = false;
            AddFunction(com);

            // Name-only aggregate over Text with StrictAggregate false.
            com = new FunctionInfo(StringTable.Get(39681));
            com.IsAggregate = true;
            com.AggregateParamType = Types.Text;
            com.StrictAggregate = false;
            AddFunction(com);

            // A Date and a Number defaulting to Number.Zero, under 2, 2.
            com = new FunctionInfo(StringTable.Get(39704), 2, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Date },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
            };
            AddFunction(com);

            // Same Number, Number defaulting to One, Number defaulting to Zero list under 1, 3 as
            // an earlier entry.
            com = new FunctionInfo(StringTable.Get(39726), 1, 3);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.One },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
            };
            AddFunction(com);

            // Aggregate over Numeric with the single integer 1; the entry two blocks down repeats
            // these settings.
            com = new FunctionInfo(StringTable.Get(39751), 1);
            com.IsAggregate = true;
            com.AggregateParamType = Types.Numeric;
            AddFunction(com);

            // One Number parameter; the next entry has the same shape.
            com = new FunctionInfo(StringTable.Get(39771), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(38949), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            // Numeric aggregate with the single integer 1, matching the settings two blocks up.
            com = new FunctionInfo(StringTable.Get(38976), 1);
            com.IsAggregate = true;
            com.AggregateParamType = Types.Numeric;
            AddFunction(com);

            // EvaluateParams false. A scalar, a Sequence, and a Sequence whose DefaultValue is set
            // explicitly to null are listed, under 2, 3.
            com = new FunctionInfo(StringTable.Get(38980), 2, 3);
            com.EvaluateParams = false;
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { IsScalar = true },
                new ParameterInfo() { Type = Types.Sequence },
                new ParameterInfo() { Type = Types.Sequence, DefaultValue = null },
            };
            AddFunction(com);

            // Aggregate with the single integer 1.
            com = new FunctionInfo(StringTable.Get(38989), 1);
            com.IsAggregate = true;
            AddFunction(com);

            // Two non-scalar Matrix parameters, both without defaults, under 2, 2.
            com = new FunctionInfo(StringTable.Get(38994), 2, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Matrix, IsScalar = false },
                new ParameterInfo() { Type = Types.Matrix, IsScalar = false },
            };
            AddFunction(com);

            // One Number parameter, 1, 1.
            com = new FunctionInfo(StringTable.Get(39004), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            // Two Number parameters under 2, 2.
            com = new FunctionInfo(StringTable.Get(39202), 2, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            // Two Dates, then a Sequence of Date elements and a Sequence of Logical elements,
            // neither declaring a default, under 2, 4. A later entry with a similar
            // Date-and-Sequence tail supplies Sequence.Empty and DefaultWeekend as defaults
            // instead.
            com = new FunctionInfo(StringTable.Get(39217), 2, 4);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Date },
                new ParameterInfo() { Type = Types.Date },
                new ParameterInfo() { Type = Types.Sequence, ElementType = Types.Date },
                new ParameterInfo() { Type = Types.Sequence, ElementType = Types.Logical },
            };
            AddFunction(com);

            // IsVolatile and IsDynamic together. The list holds a non-scalar Reference, two
            // Numbers, and two Numbers whose DefaultValue is null with AllowNullValue true, under
            // 3, 5. These are the positions in this table that set AllowNullValue, and each pairs
            // it with a null default.
            com = new FunctionInfo(StringTable.Get(39342), 3, 5);
            com.IsVolatile = true;
            com.IsDynamic = true;
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Reference, IsScalar = false },
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number, DefaultValue = null, AllowNullValue = true },
                new ParameterInfo() { Type = Types.Number, DefaultValue = null, AllowNullValue = true },
            };
            AddFunction(com);

            // Two Numbers, both defaulting to Number.Zero, under 2, 2; the next two entries use
            // the same list.
            com = new FunctionInfo(StringTable.Get(37927), 2, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
            };
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(37950), 2, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
            };
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(37788), 2, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
            };
            AddFunction(com);

            // Zero arguments with IsVolatile set.
            com = new FunctionInfo(StringTable.Get(37814), 0, 0);
            com.IsVolatile = true;
            AddFunction(com);

            // Two Numbers defaulting to Number.Zero under 2, 2, the same list as the three earlier
            // entries, but this one also sets IsVolatile.
            com = new FunctionInfo(StringTable.Get(37845), 2, 2);
            com.IsVolatile = true;
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
            };
            AddFunction(com);

            // The single integer 1 with one Number parameter.
            com = new FunctionInfo(StringTable.Get(37872), 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            // A Number and a Number defaulting to Number.Zero under 1, 2; the next entry is the
            // same.
            com = new FunctionInfo(StringTable.Get(36869), 1, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
            };
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(36914), 1, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
            };
            AddFunction(com);

            // Same IsInvariant, non-scalar Reference, 0, 1 registration as the earlier one.
            com = new FunctionInfo(StringTable.Get(36952), 0, 1);
            com.IsInvariant = true;
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Reference, IsScalar = false },
            };
            AddFunction(com);

            // One Number parameter; the next entry has the same shape.
            com = new FunctionInfo(StringTable.Get(37111), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(37147), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            // Two Numbers and a Numeric, all without defaults, under 3, 3.
            com = new FunctionInfo(StringTable.Get(37178), 3, 3);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Numeric },
            };
            AddFunction(com);

            // Aggregate with EvaluateParams false that still lists parameters: a Number, then a
            // Sequence of Numeric elements, under the single integer 2.
            com = new FunctionInfo(StringTable.Get(37204), 2);
            com.EvaluateParams = false;
            com.IsAggregate = true;
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Sequence, ElementType = Types.Numeric },
            };
            AddFunction(com);

            // EvaluateParams false, the single integer 1, and no Params list.
            com = new FunctionInfo(StringTable.Get(37232), 1);
            com.EvaluateParams = false;
            AddFunction(com);

            // Aggregate given the pair 1, 30 rather than a single integer.
            com = new FunctionInfo(StringTable.Get(37258), 1, 30);
            com.IsAggregate = true;
            AddFunction(com);

            // One argument, no Params, and PropagatesErrors false.
            com = new FunctionInfo(StringTable.Get(37282), 1, 1);
            com.PropagatesErrors = false;
            AddFunction(com);

            // A Date and a Number defaulting to Number.One, under 1, 2.
            com = new FunctionInfo(StringTable.Get(37313), 1, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Date },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.One },
            };
            AddFunction(com);

            // A Date, a Number, a Sequence of Date defaulting to Sequence.Empty, and a Sequence of
            // Logical defaulting to DefaultWeekend, under 2, 4. DefaultWeekend is read here as the
            // constructor runs, so its assignment at the top must stay ahead of this block.
            com = new FunctionInfo(StringTable.Get(37349), 2, 4);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Date },
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Sequence, ElementType = Types.Date, DefaultValue = Sequence.Empty },
                new ParameterInfo() { Type = Types.Sequence, ElementType = Types.Logical, DefaultValue = DefaultWeekend },
            };
            AddFunction(com);

            // One Text parameter under 1, 1.
            com = new FunctionInfo(StringTable.Get(36366), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Text },
            };
            AddFunction(com);

            // Two Numbers and a third Number whose DefaultValue is explicitly null, under 2, 3.
            com = new FunctionInfo(StringTable.Get(36409), 2, 3);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number, DefaultValue = null },
            };
            AddFunction(com);

            // A Text and a Number, neither with a default, under 2, 2.
            com = new FunctionInfo(StringTable.Get(36433), 2, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Text },
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            // One-argument registration with no Params.
            AddFunction(new FunctionInfo(StringTable.Get(36455), 1, 1));

            // An untyped first parameter and a Number with DefaultValue null, under 1, 2; the next
            // entry repeats this list.
            com = new FunctionInfo(StringTable.Get(36463), 1, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo(),
                new ParameterInfo() { Type = Types.Number, DefaultValue = null },
            };
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(36471), 1, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo(),
                new ParameterInfo() { Type = Types.Number, DefaultValue = null },
            };
            AddFunction(com);

            // Two Numbers under 2, 2; the four entries that follow use this same list.
            com = new FunctionInfo(StringTable.Get(36479), 2, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(36508), 2, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(36535), 2, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(36559), 2, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(36569), 2, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            // Two Date parameters under 2, 2.
            com = new FunctionInfo(StringTable.Get(36574), 2, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Date },
                new ParameterInfo() { Type = Types.Date },
            };
            AddFunction(com);

            // Untyped parameter plus a Number with a null default, under 1, 2, repeated for the
            // next two entries as well.
            com = new FunctionInfo(StringTable.Get(36581), 1, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo(),
                new ParameterInfo() { Type = Types.Number, DefaultValue = null },
            };
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(36595), 1, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo(),
                new ParameterInfo() { Type = Types.Number, DefaultValue = null },
            };
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(36614), 1, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo(),
                new ParameterInfo() { Type = Types.Number, DefaultValue = null },
            };
            AddFunction(com);

            // A Number and a Number defaulting to Number.Zero, under 1, 2.
            com = new FunctionInfo(StringTable.Get(36655), 1, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
            };
            AddFunction(com);

            // A Date and a Number defaulting to Number.Zero, under 1, 2.
            com = new FunctionInfo(StringTable.Get(36695), 1, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Date },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
            };
            AddFunction(com);

            // One argument, no Params, and PropagatesErrors false.
            com = new FunctionInfo(StringTable.Get(36727), 1, 1);
            com.PropagatesErrors = false;
            AddFunction(com);

            // One Number parameter, 1, 1.
            com = new FunctionInfo(StringTable.Get(36768), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
            };
            AddFunction(com);

            // One Reference parameter with IsScalar left unset, unlike the non-scalar Reference
            // parameters elsewhere in the table.
            com = new FunctionInfo(StringTable.Get(36818), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Reference },
            };
            AddFunction(com);

            // A Number and a Number defaulting to Number.Zero, under 1, 2.
            com = new FunctionInfo(StringTable.Get(36856), 1, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Number },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
            };
            AddFunction(com);

            // Untyped parameter plus a Number with a null default, under 1, 2.
            com = new FunctionInfo(StringTable.Get(35860), 1, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo(),
                new ParameterInfo() { Type = Types.Number, DefaultValue = null },
            };
            AddFunction(com);

            // One-argument registration with no Params.
            AddFunction(new FunctionInfo(StringTable.Get(35885), 1, 1));

            // Same untyped plus null-default Number list under 1, 2.
            com = new FunctionInfo(StringTable.Get(35906), 1, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo(),
                new ParameterInfo() { Type = Types.Number, DefaultValue = null },
            };
            AddFunction(com);

            // A Text and a Text whose MissingValue is Text.Empty, under 1, 2.
            com = new FunctionInfo(StringTable.Get(35924), 1, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Text },
                new ParameterInfo() { Type = Types.Text, MissingValue = Text.Empty },
            };
            AddFunction(com);

            // EvaluateParams false and integers 1, 2 with no Params list; the next entry is
            // identical apart from its id.
            com = new FunctionInfo(StringTable.Get(35942), 1, 2);
            com.EvaluateParams = false;
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(35972), 1, 2);
            com.EvaluateParams = false;
            AddFunction(com);

            // IsVolatile and IsDynamic with a single Text parameter. The other entry with both
            // flags takes a Reference and Numbers instead.
            com = new FunctionInfo(StringTable.Get(35998), 1, 1);
            com.IsVolatile = true;
            com.IsDynamic = true;
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Text },
            };
            AddFunction(com);

            // Same single Reference parameter, with IsScalar unset, as the earlier one-Reference
            // entry.
            com = new FunctionInfo(StringTable.Get(36029), 1, 1);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Reference },
            };
            AddFunction(com);

            // IsInvariant and EvaluateParams false with one non-scalar parameter, but not
            // IsVolatile, unlike the two entries that set all three.
            com = new FunctionInfo(StringTable.Get(36061), 1, 1);
            com.IsInvariant = true;
            com.EvaluateParams = false;
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { IsScalar = false },
            };
            AddFunction(com);

            // Non-strict aggregate with the single integer 1; the next entry has the same flags
            // but is built from the name alone.
            com = new FunctionInfo(StringTable.Get(36085), 1);
            com.IsAggregate = true;
            com.StrictAggregate = false;
            AddFunction(com);

            com = new FunctionInfo(StringTable.Get(36114));
            com.IsAggregate = true;
            com.StrictAggregate = false;
            AddFunction(com);

            // Untyped parameter plus a Number with a null default, under 1, 2.
            com = new FunctionInfo(StringTable.Get(36175), 1, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo(),
                new ParameterInfo() { Type = Types.Number, DefaultValue = null },
            };
            AddFunction(com);

            // One-argument registration with no Params.
            AddFunction(new FunctionInfo(StringTable.Get(36183), 1, 1));

            // Same untyped plus null-default Number list under 1, 2.
            com = new FunctionInfo(StringTable.Get(36209), 1, 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo(),
                new ParameterInfo() { Type = Types.Number, DefaultValue = null },
            };
            AddFunction(com);

            // Two Texts and a Number defaulting to Number.One, under 2, 3, the same list as an
            // earlier entry.
            com = new FunctionInfo(StringTable.Get(36231), 2, 3);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Text },
                new ParameterInfo() { Type = Types.Text },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.One },
            };
            AddFunction(com);

            // IsInvariant, EvaluateParams false, and one non-scalar untyped parameter under 0, 1.
            com = new FunctionInfo(StringTable.Get(36256), 0, 1);
            com.IsInvariant = true;
            com.EvaluateParams = false;
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { IsScalar = false },
            };
            AddFunction(com);

            // IsInvariant with one non-scalar Reference whose DefaultValue is explicitly null,
            // under 0, 1. The earlier 0, 1 Reference entries leave DefaultValue unset.
            com = new FunctionInfo(StringTable.Get(36298), 0, 1);
            com.IsInvariant = true;
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Reference, IsScalar = false, DefaultValue = null },
            };
            AddFunction(com);

            // A Numeric and a Text with the single integer 2.
            com = new FunctionInfo(StringTable.Get(36311), 2);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Numeric },
                new ParameterInfo() { Type = Types.Text },
            };
            AddFunction(com);

            // EvaluateParams false with a Text and a Logical listed and the single integer 3.
            com = new FunctionInfo(StringTable.Get(35331), 3);
            com.EvaluateParams = false;
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Text },
                new ParameterInfo() { Type = Types.Logical },
            };
            AddFunction(com);

            // EvaluateParams false. A Sequence, two Numbers defaulting to Number.One, and a
            // Logical defaulting to Logical.False are listed, under 1, 4.
            com = new FunctionInfo(StringTable.Get(35349), 1, 4);
            com.EvaluateParams = false;
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Sequence },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.One },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.One },
                new ParameterInfo() { Type = Types.Logical, DefaultValue = Logical.False },
            };
            AddFunction(com);

            // EvaluateParams false. Two Sequences and an explicitly scalar third position with no
            // default are listed, under 2, 3.
            com = new FunctionInfo(StringTable.Get(35365), 2, 3);
            com.EvaluateParams = false;
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Sequence },
                new ParameterInfo() { Type = Types.Sequence },
                new ParameterInfo() { IsScalar = true },
            };
            AddFunction(com);

            // EvaluateParams false. A Sequence and two Logicals defaulting to Logical.False are
            // listed, under 1, 3.
            com = new FunctionInfo(StringTable.Get(35372), 1, 3);
            com.EvaluateParams = false;
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Sequence },
                new ParameterInfo() { Type = Types.Logical, DefaultValue = Logical.False },
                new ParameterInfo() { Type = Types.Logical, DefaultValue = Logical.False },
            };
            AddFunction(com);

            // EvaluateParams false with six positions: a scalar, two Sequences, a second scalar,
            // then Numbers defaulting to Number.Zero and Number.One, under 3, 6.
            com = new FunctionInfo(StringTable.Get(35387), 3, 6);
            com.EvaluateParams = false;
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { IsScalar = true },
                new ParameterInfo() { Type = Types.Sequence },
                new ParameterInfo() { Type = Types.Sequence },
                new ParameterInfo() { IsScalar = true },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.One },
            };
            AddFunction(com);

            // Two Dates and a Number defaulting to Number.Zero, under 2, 3. This is the last
            // AddFunction call, so Functions receives no more entries once the constructor
            // returns.
            com = new FunctionInfo(StringTable.Get(35410), 2, 3);
            com.Params = new List<ParameterInfo>() {
                new ParameterInfo() { Type = Types.Date },
                new ParameterInfo() { Type = Types.Date },
                new ParameterInfo() { Type = Types.Number, DefaultValue = Number.Zero },
            };
            AddFunction(com);
        }
    }
}
