/*
 * Builds, once for the type, the static tables that ExpressionEvaluator reads. These are a
 * seven-entry weekend mask, an ordered list of error values, two Roman numeral tables that run in
 * parallel, and a map from letters to values. It then creates the Functions dictionary and makes
 * one Register call per FunctionInfo. Every function name comes from StringTable.Get by numeric
 * key. Each FunctionInfo records argument counts, the type of each parameter, default or missing
 * values, and flags such as IsAggregate, EvaluateParams, IsVolatile and PropagatesErrors. Because
 * all of this runs in a static constructor, an exception anywhere here leaves the whole type
 * unusable.
 */
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
    internal sealed partial class ExpressionEvaluator : IExpressionEvaluator
    {
        /// <summary>
        /// The runtime runs a static constructor once, under its own lock, before any static member
        /// is read or any instance is built. All the tables and every registration below are
        /// therefore paid for at first touch and never again. An exception here surfaces as
        /// TypeInitializationException on that use and on every later one.
        /// </summary>
        static ExpressionEvaluator()
        {
            // Seven Logical flags, True only at index 0 and index 6. This array is the default for
            // the last parameter of the later registration that takes a Date, a Number and two
            // optional arrays. It must be assigned before that Register call, or that default
            // would be read while still null.
            DefaultWeekend = new ValueArray(new Logical[]
            {
                Logical.True, Logical.False, Logical.False, Logical.False,
                Logical.False, Logical.False, Logical.True
            });

            // Eight error values in a fixed order. Any lookup by position into this array depends
            // on that order, so inserting or reordering an entry shifts every later index.
            ErrorTypes = new Error[]
            {
                Error.Null, Error.DivideByZero, Error.Value, Error.Reference,
                Error.Name, Error.Number, Error.NotAvailable, Error.GettingData
            };

            // Thirteen values in strictly descending order, including the pairs 900, 400, 90, 40,
            // 9 and 4. Because of the order, the first entry not larger than a number is the
            // largest that fits. For 1994 that gives 1000, then 900 from the remaining 994, then
            // 90 from 94, then 4.
            RomanValues = new int[] { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };

            // Holds exactly 13 entries, the same count as RomanValues, so index i in one table
            // lines up with index i in the other. An entry added to or removed from either table
            // needs the matching change in the other. The texts come from StringTable keys and are
            // not visible here.
            RomanSymbols = new string[]
            {
                StringTable.Get(8738),
                StringTable.Get(50204),
                StringTable.Get(50209),
                StringTable.Get(50212),
                StringTable.Get(13966),
                StringTable.Get(50217),
                StringTable.Get(50222),
                StringTable.Get(50225),
                StringTable.Get(16331),
                StringTable.Get(50230),
                StringTable.Get(50235),
                StringTable.Get(50238),
                StringTable.Get(50243)
            };

            // Keys are the seven uppercase letters only, compared as chars. A lookup of a
            // lowercase letter or of any other char therefore finds nothing. Dictionary.Add throws
            // ArgumentException on a repeated key, and inside this static constructor that would
            // make the type fail to initialize.
            RomanDigits = new Dictionary<char, int>();
            RomanDigits.Add('I', 1);
            RomanDigits.Add('V', 5);
            RomanDigits.Add('X', 10);
            RomanDigits.Add('L', 50);
            RomanDigits.Add('C', 100);
            RomanDigits.Add('D', 500);
            RomanDigits.Add('M', 1000);

            // Created with the default string comparer, which is ordinal and case-sensitive, so
            // names differing only in letter case are distinct keys. It must exist before the
            // first Register call below.
            Functions = new Dictionary<string, FunctionInfo>();

            // The first of many entries with counts 1 and 1 and one Number parameter. Read against
            // the Params lists throughout, the two numeric constructor arguments act as the least
            // and greatest argument counts. For example, 2 and 3 go with parameter lists where
            // only the third entry carries a default.
            Register(new FunctionInfo(StringTable.Get(46037), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            Register(new FunctionInfo(StringTable.Get(46044), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            Register(new FunctionInfo(StringTable.Get(46053), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            // Aggregate with no counts and no Params list; only the element type is set, as
            // Logical. One later aggregate is registered with exactly these two settings.
            Register(new FunctionInfo(StringTable.Get(46064))
            {
                IsAggregate = true,
                AggregateParamType = ParamType.Logical
            });
            Register(new FunctionInfo(StringTable.Get(46071), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            Register(new FunctionInfo(StringTable.Get(46080), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            Register(new FunctionInfo(StringTable.Get(46091), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            Register(new FunctionInfo(StringTable.Get(46100), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            // Exactly two Number arguments, yet both parameters also carry Number.Zero as
            // DefaultValue. This same shape recurs in three back-to-back registrations further
            // down, and once more with IsVolatile set.
            Register(new FunctionInfo(StringTable.Get(46111), 2, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero }
                }
            });
            // Aggregate given only the single count 1 and no element type. Compare it with the
            // aggregate just above, which passes no count but sets AggregateParamType.
            Register(new FunctionInfo(StringTable.Get(46122), 1)
            {
                IsAggregate = true
            });
            // Two or three arguments: a non-scalar Array of Reference, a Criteria, then an
            // optional third of the same kind as the first. All three registrations that use
            // ParamType.Criteria also set EvaluateParams = false. Another registration later in
            // the list repeats this one field for field.
            Register(new FunctionInfo(StringTable.Get(46137), 2, 3)
            {
                EvaluateParams = false,
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Array, ElementType = ParamType.Reference, IsScalar = false },
                    new ParamInfo { Type = ParamType.Criteria },
                    new ParamInfo { Type = ParamType.Array, ElementType = ParamType.Reference, IsScalar = false }
                }
            });
            // Passes the single count 2 but lists only one Number parameter, with EvaluateParams
            // turned off.
            Register(new FunctionInfo(StringTable.Get(46156), 2)
            {
                EvaluateParams = false,
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            // Sets IsVolatile, IsInvariant and EvaluateParams = false over one non-scalar
            // parameter of unspecified Type. A later registration carries exactly the same four
            // settings and the same 1, 1 counts.
            Register(new FunctionInfo(StringTable.Get(46169), 1, 1)
            {
                IsVolatile = true,
                IsInvariant = true,
                EvaluateParams = false,
                Params = new List<ParamInfo> { new ParamInfo { IsScalar = false } }
            });
            // Plain one-Number entry, like the first block of registrations.
            Register(new FunctionInfo(StringTable.Get(46184), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            Register(new FunctionInfo(StringTable.Get(46191), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            // The only aggregate that combines AggregateParamType = Real with StrictAggregate =
            // false and PropagatesErrors = false. The next entry also turns PropagatesErrors off
            // but keeps the default element type and strictness.
            Register(new FunctionInfo(StringTable.Get(46200))
            {
                IsAggregate = true,
                AggregateParamType = ParamType.Real,
                StrictAggregate = false,
                PropagatesErrors = false
            });
            Register(new FunctionInfo(StringTable.Get(46211))
            {
                IsAggregate = true,
                PropagatesErrors = false
            });
            // No counts and no Params; the only setting is EvaluateParams = false. The other
            // entries that turn evaluation off without listing parameters are one with the single
            // count 1 and two with counts 1 and 2 near the end.
            Register(new FunctionInfo(StringTable.Get(46224))
            {
                EvaluateParams = false
            });
            // Exactly two arguments, an Array and then a Criteria. Here the Array has no
            // ElementType and keeps its default IsScalar, unlike the three-parameter Criteria
            // entries.
            Register(new FunctionInfo(StringTable.Get(46245), 2, 2)
            {
                EvaluateParams = false,
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Array },
                    new ParamInfo { Type = ParamType.Criteria }
                }
            });
            // Exactly three Number arguments, none with a default.
            Register(new FunctionInfo(StringTable.Get(46260), 3, 3)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number }
                }
            });
            // Two Date arguments followed by a required Text, with exactly three arguments.
            Register(new FunctionInfo(StringTable.Get(46269), 3, 3)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Date },
                    new ParamInfo { Type = ParamType.Date },
                    new ParamInfo { Type = ParamType.Text }
                }
            });
            // Two required Dates and an optional Number whose DefaultValue is Number.Zero. With
            // counts 2 and 3, a two-argument call leaves only the third slot to that default.
            Register(new FunctionInfo(StringTable.Get(46284), 2, 3)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Date },
                    new ParamInfo { Type = ParamType.Date },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero }
                }
            });
            // No counts, then three parameters: non-scalar, an untyped default ParamInfo, and
            // non-scalar again. Twelve registrations use exactly this shape, this one and eleven
            // more just below.
            Register(new FunctionInfo(StringTable.Get(46299))
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { IsScalar = false },
                    new ParamInfo(),
                    new ParamInfo { IsScalar = false }
                }
            });
            // One Date argument.
            Register(new FunctionInfo(StringTable.Get(46316), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Date } }
            });
            Register(new FunctionInfo(StringTable.Get(46323))
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { IsScalar = false },
                    new ParamInfo(),
                    new ParamInfo { IsScalar = false }
                }
            });
            Register(new FunctionInfo(StringTable.Get(46336))
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { IsScalar = false },
                    new ParamInfo(),
                    new ParamInfo { IsScalar = false }
                }
            });
            // Two Reals, two Numbers, and an optional fifth Number whose DefaultValue is
            // Number(2d). The next registration is identical except that its fifth parameter
            // defaults to Number(12d). A later entry repeats the first four types with a fixed
            // count of four.
            Register(new FunctionInfo(StringTable.Get(46351), 4, 5)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Real },
                    new ParamInfo { Type = ParamType.Real },
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = new Number(2d) }
                }
            });
            Register(new FunctionInfo(StringTable.Get(46358), 4, 5)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Real },
                    new ParamInfo { Type = ParamType.Real },
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = new Number(12d) }
                }
            });
            // One Number argument.
            Register(new FunctionInfo(StringTable.Get(46363), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            Register(new FunctionInfo(StringTable.Get(46378))
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { IsScalar = false },
                    new ParamInfo(),
                    new ParamInfo { IsScalar = false }
                }
            });
            Register(new FunctionInfo(StringTable.Get(46387))
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { IsScalar = false },
                    new ParamInfo(),
                    new ParamInfo { IsScalar = false }
                }
            });
            Register(new FunctionInfo(StringTable.Get(46396))
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { IsScalar = false },
                    new ParamInfo(),
                    new ParamInfo { IsScalar = false }
                }
            });
            Register(new FunctionInfo(StringTable.Get(46405))
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { IsScalar = false },
                    new ParamInfo(),
                    new ParamInfo { IsScalar = false }
                }
            });
            Register(new FunctionInfo(StringTable.Get(46422))
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { IsScalar = false },
                    new ParamInfo(),
                    new ParamInfo { IsScalar = false }
                }
            });
            Register(new FunctionInfo(StringTable.Get(46435))
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { IsScalar = false },
                    new ParamInfo(),
                    new ParamInfo { IsScalar = false }
                }
            });
            Register(new FunctionInfo(StringTable.Get(46450))
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { IsScalar = false },
                    new ParamInfo(),
                    new ParamInfo { IsScalar = false }
                }
            });
            Register(new FunctionInfo(StringTable.Get(46459))
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { IsScalar = false },
                    new ParamInfo(),
                    new ParamInfo { IsScalar = false }
                }
            });
            Register(new FunctionInfo(StringTable.Get(46468))
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { IsScalar = false },
                    new ParamInfo(),
                    new ParamInfo { IsScalar = false }
                }
            });
            // One Number argument.
            Register(new FunctionInfo(StringTable.Get(46479), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            // Exactly two Text arguments, each with Text.Empty as DefaultValue.
            Register(new FunctionInfo(StringTable.Get(46488), 2, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Text, DefaultValue = Text.Empty },
                    new ParamInfo { Type = ParamType.Text, DefaultValue = Text.Empty }
                }
            });
            Register(new FunctionInfo(StringTable.Get(46499), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            Register(new FunctionInfo(StringTable.Get(46506), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            // Takes no arguments and sets no flag, unlike the three zero-argument entries that set
            // IsVolatile.
            Register(new FunctionInfo(StringTable.Get(46515), 0, 0));
            // Two required Texts and an optional Number whose DefaultValue is Number.One, so a
            // two-argument call has 1 in the third slot. The same parameter shape and counts are
            // registered again near the end.
            Register(new FunctionInfo(StringTable.Get(46526), 2, 3)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Text },
                    new ParamInfo { Type = ParamType.Text },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.One }
                }
            });
            // One required Number, then a Number defaulting to Number(2d) and a Logical defaulting
            // to Logical.False. One to three arguments are accepted, so a one-argument call takes
            // both defaults.
            Register(new FunctionInfo(StringTable.Get(46535), 1, 3)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = new Number(2d) },
                    new ParamInfo { Type = ParamType.Logical, DefaultValue = Logical.False }
                }
            });
            // Three required parameters (Real, Number, Real), then an optional Real and an
            // optional Number, both defaulting to zero. This five-parameter shape with counts 3
            // and 5 appears three times in the registry.
            Register(new FunctionInfo(StringTable.Get(46546), 3, 5)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Real },
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Real },
                    new ParamInfo { Type = ParamType.Real, DefaultValue = Number.Zero },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero }
                }
            });
            // First parameter IsScalar = true with no Type, then an Array, a Number, and an
            // optional Logical defaulting to Logical.True. Evaluation is off, and a later
            // registration copies this one exactly.
            Register(new FunctionInfo(StringTable.Get(46551), 3, 4)
            {
                EvaluateParams = false,
                Params = new List<ParamInfo>
                {
                    new ParamInfo { IsScalar = true },
                    new ParamInfo { Type = ParamType.Array },
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Logical, DefaultValue = Logical.True }
                }
            });
            // One argument of ParamType.Any; two later single-argument entries use Any as well.
            Register(new FunctionInfo(StringTable.Get(46566), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Any } }
            });
            // Evaluation is off. It takes an optional Logical defaulting to False, then two
            // parameters with no Type that set MissingValue = Text.Empty rather than DefaultValue.
            // MissingValue appears on only three registrations: this one, one Real parameter set
            // to Number.Zero, and one Text parameter near the end.
            Register(new FunctionInfo(StringTable.Get(46575), 1, 3)
            {
                EvaluateParams = false,
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Logical, DefaultValue = Logical.False },
                    new ParamInfo { MissingValue = Text.Empty },
                    new ParamInfo { MissingValue = Text.Empty }
                }
            });
            // One to three arguments with evaluation off: an Array, then two Numbers, each
            // defaulting to Number.Zero.
            Register(new FunctionInfo(StringTable.Get(46580), 1, 3)
            {
                EvaluateParams = false,
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Array },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero }
                }
            });
            // One Number argument.
            Register(new FunctionInfo(StringTable.Get(46591), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            // An Array whose ElementType is Real, then an optional Real whose DefaultValue is
            // Number(0.1). The same 0.1 default appears again as the sixth parameter of the
            // six-parameter registration further down.
            Register(new FunctionInfo(StringTable.Get(46598), 1, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Array, ElementType = ParamType.Real },
                    new ParamInfo { Type = ParamType.Real, DefaultValue = new Number(0.1) }
                }
            });
            // A bare single-argument entry with no Params list and no flags. Ten registrations
            // take this exact form.
            Register(new FunctionInfo(StringTable.Get(46605), 1, 1));
            // PropagatesErrors = false on an otherwise bare single-argument entry. Five
            // registrations share exactly this form, three of them here and two near the end.
            Register(new FunctionInfo(StringTable.Get(46620), 1, 1)
            {
                PropagatesErrors = false
            });
            Register(new FunctionInfo(StringTable.Get(46631), 1, 1)
            {
                PropagatesErrors = false
            });
            Register(new FunctionInfo(StringTable.Get(46646), 1, 1));
            Register(new FunctionInfo(StringTable.Get(46665), 1, 1)
            {
                PropagatesErrors = false
            });
            Register(new FunctionInfo(StringTable.Get(46674), 1, 1));
            Register(new FunctionInfo(StringTable.Get(46693), 1, 1));
            Register(new FunctionInfo(StringTable.Get(46710), 1, 1));
            // A Text defaulting to Text.Empty and an optional Number defaulting to Number.One,
            // with one or two arguments. The same shape is registered again a little further down.
            Register(new FunctionInfo(StringTable.Get(46723), 1, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Text, DefaultValue = Text.Empty },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.One }
                }
            });
            // One Text argument.
            Register(new FunctionInfo(StringTable.Get(46732), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Text } }
            });
            Register(new FunctionInfo(StringTable.Get(46739), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            // A required Number and an optional Number whose DefaultValue is Number(10d). A
            // one-argument call therefore pairs the first value with 10.
            Register(new FunctionInfo(StringTable.Get(46744), 1, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = new Number(10d) }
                }
            });
            Register(new FunctionInfo(StringTable.Get(46751), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            // One Text argument.
            Register(new FunctionInfo(StringTable.Get(46762), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Text } }
            });
            // Evaluation is off. It takes a scalar first parameter of no Type, an Array, and an
            // optional Number defaulting to Number.One, with two or three arguments. It is the
            // three-parameter sibling of the two four-parameter entries that end in a Logical.
            Register(new FunctionInfo(StringTable.Get(46773), 2, 3)
            {
                EvaluateParams = false,
                Params = new List<ParamInfo>
                {
                    new ParamInfo { IsScalar = true },
                    new ParamInfo { Type = ParamType.Array },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.One }
                }
            });
            // Aggregate with a lower count of 1 and StrictAggregate = false; the next aggregate
            // but one is set up the same way.
            Register(new FunctionInfo(StringTable.Get(46784), 1)
            {
                IsAggregate = true,
                StrictAggregate = false
            });
            // Both counts are 3. The second and third parameters still carry defaults, Number.One
            // and Number.Zero.
            Register(new FunctionInfo(StringTable.Get(46791), 3, 3)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Text },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.One },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero }
                }
            });
            Register(new FunctionInfo(StringTable.Get(46798), 1)
            {
                IsAggregate = true,
                StrictAggregate = false
            });
            // One argument of ParamType.Any.
            Register(new FunctionInfo(StringTable.Get(46805), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Any } }
            });
            // Exactly two Number arguments with no defaults. Seven registrations use this shape,
            // five of them in one run near the end.
            Register(new FunctionInfo(StringTable.Get(46818), 2, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number }
                }
            });
            // One Date argument.
            Register(new FunctionInfo(StringTable.Get(46825), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Date } }
            });
            Register(new FunctionInfo(StringTable.Get(8129), 1, 1));
            Register(new FunctionInfo(StringTable.Get(46836), 0, 0));
            // One Logical argument.
            Register(new FunctionInfo(StringTable.Get(46841), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Logical } }
            });
            // No arguments and IsVolatile. Three registrations combine counts 0 and 0 with
            // IsVolatile, and they are the only zero-argument entries that set any flag.
            Register(new FunctionInfo(StringTable.Get(46848), 0, 0)
            {
                IsVolatile = true
            });
            // Five Number parameters, the last two defaulting to Number.Zero, so three to five
            // arguments are accepted.
            Register(new FunctionInfo(StringTable.Get(46855), 3, 5)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero }
                }
            });
            // Accepts 2 to 31 arguments but lists only two parameters, a Real and an Array of
            // Real.
            Register(new FunctionInfo(StringTable.Get(46864), 2, 31)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Real },
                    new ParamInfo { Type = ParamType.Array, ElementType = ParamType.Real }
                }
            });
            Register(new FunctionInfo(StringTable.Get(46871), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            // Logical aggregate with no counts, registered the same way as the first aggregate.
            Register(new FunctionInfo(StringTable.Get(46878))
            {
                IsAggregate = true,
                AggregateParamType = ParamType.Logical
            });
            // Takes no arguments and sets no flag.
            Register(new FunctionInfo(StringTable.Get(46883), 0, 0));
            // Second use of the five-parameter shape Real, Number, Real, Real (zero), Number
            // (zero) with counts 3 and 5.
            Register(new FunctionInfo(StringTable.Get(46888), 3, 5)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Real },
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Real },
                    new ParamInfo { Type = ParamType.Real, DefaultValue = Number.Zero },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero }
                }
            });
            // Exactly two arguments: a Number, and a Number that also carries Number.Zero as
            // DefaultValue.
            Register(new FunctionInfo(StringTable.Get(46895), 2, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero }
                }
            });
            // Aggregate with a lower count of 1 and no other setting.
            Register(new FunctionInfo(StringTable.Get(46906), 1)
            {
                IsAggregate = true
            });
            Register(new FunctionInfo(StringTable.Get(46921), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Text } }
            });
            // Third use of the Real, Number, Real, Real, Number shape with zero defaults on the
            // last two.
            Register(new FunctionInfo(StringTable.Get(46934), 3, 5)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Real },
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Real },
                    new ParamInfo { Type = ParamType.Real, DefaultValue = Number.Zero },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero }
                }
            });
            Register(new FunctionInfo(StringTable.Get(46939), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            // Three to six arguments. The last three carry defaults: Number.Zero, Number.Zero and
            // Number(0.1).
            Register(new FunctionInfo(StringTable.Get(46954), 3, 6)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Real },
                    new ParamInfo { Type = ParamType.Real },
                    new ParamInfo { Type = ParamType.Real, DefaultValue = Number.Zero },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero },
                    new ParamInfo { Type = ParamType.Real, DefaultValue = new Number(0.1) }
                }
            });
            // Both counts are 4, yet all four parameters carry a DefaultValue: Text.Empty,
            // Number.Zero, Number.Zero, Text.Empty.
            Register(new FunctionInfo(StringTable.Get(46963), 4, 4)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Text, DefaultValue = Text.Empty },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero },
                    new ParamInfo { Type = ParamType.Text, DefaultValue = Text.Empty }
                }
            });
            // Exactly two arguments: a Text defaulting to Text.Empty and a Number defaulting to
            // Number.Zero.
            Register(new FunctionInfo(StringTable.Get(46978), 2, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Text, DefaultValue = Text.Empty },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero }
                }
            });
            // Same shape and counts as the Text and Number.One entry registered above.
            Register(new FunctionInfo(StringTable.Get(46987), 1, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Text, DefaultValue = Text.Empty },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.One }
                }
            });
            // A required Number and an optional Number defaulting to Number.Zero. Six
            // registrations share this 1-to-2 shape.
            Register(new FunctionInfo(StringTable.Get(46998), 1, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero }
                }
            });
            // Same four settings and counts as the volatile, invariant, unevaluated entry near the
            // top.
            Register(new FunctionInfo(StringTable.Get(47009), 1, 1)
            {
                IsVolatile = true,
                IsInvariant = true,
                EvaluateParams = false,
                Params = new List<ParamInfo> { new ParamInfo { IsScalar = false } }
            });
            // One argument of ParamType.Any.
            Register(new FunctionInfo(StringTable.Get(47018), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Any } }
            });
            Register(new FunctionInfo(StringTable.Get(47031), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            Register(new FunctionInfo(StringTable.Get(47038), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            // Exactly three arguments. The middle Real sets MissingValue = Number.Zero rather than
            // a DefaultValue.
            Register(new FunctionInfo(StringTable.Get(47047), 3, 3)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Real },
                    new ParamInfo { Type = ParamType.Real, MissingValue = Number.Zero },
                    new ParamInfo { Type = ParamType.Number }
                }
            });
            Register(new FunctionInfo(StringTable.Get(47054), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            // Aggregate with no counts and no other setting; the next registration is identical in
            // form.
            Register(new FunctionInfo(StringTable.Get(47063))
            {
                IsAggregate = true
            });
            Register(new FunctionInfo(StringTable.Get(47074))
            {
                IsAggregate = true
            });
            // Three or four arguments. Three Texts each default to Text.Empty, and the fourth, a
            // Number, has no default.
            Register(new FunctionInfo(StringTable.Get(47087), 3, 4)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Text, DefaultValue = Text.Empty },
                    new ParamInfo { Type = ParamType.Text, DefaultValue = Text.Empty },
                    new ParamInfo { Type = ParamType.Text, DefaultValue = Text.Empty },
                    new ParamInfo { Type = ParamType.Number }
                }
            });
            // Aggregate with a lower count of 1.
            Register(new FunctionInfo(StringTable.Get(47108), 1)
            {
                IsAggregate = true
            });
            // Field-for-field copy of the earlier Criteria entry with a non-scalar reference Array
            // on both sides.
            Register(new FunctionInfo(StringTable.Get(47115), 2, 3)
            {
                EvaluateParams = false,
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Array, ElementType = ParamType.Reference, IsScalar = false },
                    new ParamInfo { Type = ParamType.Criteria },
                    new ParamInfo { Type = ParamType.Array, ElementType = ParamType.Reference, IsScalar = false }
                }
            });
            // Exactly four arguments, Real, Real, Number, Number: the first four types of the two
            // five-parameter entries above, without an optional fifth.
            Register(new FunctionInfo(StringTable.Get(47126), 4, 4)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Real },
                    new ParamInfo { Type = ParamType.Real },
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number }
                }
            });
            // Bare single-argument entry.
            Register(new FunctionInfo(StringTable.Get(47133), 1, 1));
            Register(new FunctionInfo(StringTable.Get(47136), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            Register(new FunctionInfo(StringTable.Get(47143), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            // Exactly three Number arguments, each also carrying Number.Zero as DefaultValue.
            Register(new FunctionInfo(StringTable.Get(47152), 3, 3)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero }
                }
            });
            // Second zero-argument volatile entry.
            Register(new FunctionInfo(StringTable.Get(47161), 0, 0)
            {
                IsVolatile = true
            });
            Register(new FunctionInfo(StringTable.Get(47172), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Text } }
            });
            // Takes no arguments and sets no flag.
            Register(new FunctionInfo(StringTable.Get(47181), 0, 0));
            // One or two arguments: a Number and an optional Number defaulting to Number.Zero.
            Register(new FunctionInfo(StringTable.Get(47190), 1, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero }
                }
            });
            Register(new FunctionInfo(StringTable.Get(47201), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Text } }
            });
            Register(new FunctionInfo(StringTable.Get(47212), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Text } }
            });
            // Aggregate with no counts; the next registration is identical in form.
            Register(new FunctionInfo(StringTable.Get(47223))
            {
                IsAggregate = true
            });
            Register(new FunctionInfo(StringTable.Get(47230))
            {
                IsAggregate = true
            });
            // Exact copy of the earlier four-parameter entry that starts with a scalar parameter
            // and ends with a Logical defaulting to True.
            Register(new FunctionInfo(StringTable.Get(47239), 3, 4)
            {
                EvaluateParams = false,
                Params = new List<ParamInfo>
                {
                    new ParamInfo { IsScalar = true },
                    new ParamInfo { Type = ParamType.Array },
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Logical, DefaultValue = Logical.True }
                }
            });
            // A Date and an optional Number defaulting to Number.One. The same shape is registered
            // again near the end.
            Register(new FunctionInfo(StringTable.Get(47254), 1, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Date },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.One }
                }
            });
            Register(new FunctionInfo(StringTable.Get(47269), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Date } }
            });
            // Two to five arguments. Two required Numbers are followed by a Number defaulting to
            // One, a Logical defaulting to True and a Text defaulting to Empty.
            Register(new FunctionInfo(StringTable.Get(47278), 2, 5)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.One },
                    new ParamInfo { Type = ParamType.Logical, DefaultValue = Logical.True },
                    new ParamInfo { Type = ParamType.Text, DefaultValue = Text.Empty }
                }
            });
            // A required Number, then Numbers defaulting to One and to Zero. A later registration
            // has the same shape and counts.
            Register(new FunctionInfo(StringTable.Get(47293), 1, 3)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.One },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero }
                }
            });
            Register(new FunctionInfo(StringTable.Get(47308), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            Register(new FunctionInfo(StringTable.Get(47317), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Text } }
            });
            // Zero or one argument, IsInvariant, with one non-scalar Reference parameter. A later
            // registration is identical, and a third differs only by an explicit DefaultValue =
            // null.
            Register(new FunctionInfo(StringTable.Get(47326), 0, 1)
            {
                IsInvariant = true,
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Reference, IsScalar = false } }
            });
            // The only aggregate with AggregateParamType = Text; it also sets StrictAggregate =
            // false.
            Register(new FunctionInfo(StringTable.Get(47339))
            {
                IsAggregate = true,
                AggregateParamType = ParamType.Text,
                StrictAggregate = false
            });
            // Exactly two arguments: a Date and a Number that carries Number.Zero as DefaultValue.
            Register(new FunctionInfo(StringTable.Get(47362), 2, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Date },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero }
                }
            });
            // Same shape and counts as the Number, One, Zero entry above.
            Register(new FunctionInfo(StringTable.Get(47377), 1, 3)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.One },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero }
                }
            });
            // Aggregate with a lower count of 1 and Real elements; the next aggregate but one
            // repeats these settings.
            Register(new FunctionInfo(StringTable.Get(47388), 1)
            {
                IsAggregate = true,
                AggregateParamType = ParamType.Real
            });
            Register(new FunctionInfo(StringTable.Get(47395), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            Register(new FunctionInfo(StringTable.Get(47408), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            Register(new FunctionInfo(StringTable.Get(47419), 1)
            {
                IsAggregate = true,
                AggregateParamType = ParamType.Real
            });
            // Evaluation is off. A scalar first parameter and an Array come first, then an
            // optional Array whose DefaultValue is set to null.
            Register(new FunctionInfo(StringTable.Get(47426), 2, 3)
            {
                EvaluateParams = false,
                Params = new List<ParamInfo>
                {
                    new ParamInfo { IsScalar = true },
                    new ParamInfo { Type = ParamType.Array },
                    new ParamInfo { Type = ParamType.Array, DefaultValue = null }
                }
            });
            Register(new FunctionInfo(StringTable.Get(47439), 1)
            {
                IsAggregate = true
            });
            // The only registration that uses ParamType.Matrix: exactly two non-scalar Matrix
            // arguments.
            Register(new FunctionInfo(StringTable.Get(47452), 2, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Matrix, IsScalar = false },
                    new ParamInfo { Type = ParamType.Matrix, IsScalar = false }
                }
            });
            Register(new FunctionInfo(StringTable.Get(47463), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            Register(new FunctionInfo(StringTable.Get(47474), 2, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number }
                }
            });
            // Two required Dates and two optional arrays, of Date and of Logical, with no defaults
            // given. A later Date-based entry gives the same two array types the defaults
            // ValueArray.Empty and DefaultWeekend.
            Register(new FunctionInfo(StringTable.Get(47487), 2, 4)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Date },
                    new ParamInfo { Type = ParamType.Date },
                    new ParamInfo { Type = ParamType.Array, ElementType = ParamType.Date },
                    new ParamInfo { Type = ParamType.Array, ElementType = ParamType.Logical }
                }
            });
            // Both IsVolatile and IsDynamic. It takes a non-scalar Reference, two required Numbers
            // and two optional Numbers whose DefaultValue is null. This is the only place that
            // sets AllowNullValue = true. One other registration sets IsDynamic, and it too is
            // volatile.
            Register(new FunctionInfo(StringTable.Get(47510), 3, 5)
            {
                IsVolatile = true,
                IsDynamic = true,
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Reference, IsScalar = false },
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = null, AllowNullValue = true },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = null, AllowNullValue = true }
                }
            });
            // Exactly two Numbers, both carrying Number.Zero defaults; the next two registrations
            // repeat this shape.
            Register(new FunctionInfo(StringTable.Get(47523), 2, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero }
                }
            });
            Register(new FunctionInfo(StringTable.Get(47536), 2, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero }
                }
            });
            Register(new FunctionInfo(StringTable.Get(47549), 2, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero }
                }
            });
            // Third zero-argument volatile entry.
            Register(new FunctionInfo(StringTable.Get(47566), 0, 0)
            {
                IsVolatile = true
            });
            // The same two-Number, zero-default shape as the three entries above, but with
            // IsVolatile set.
            Register(new FunctionInfo(StringTable.Get(47575), 2, 2)
            {
                IsVolatile = true,
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero }
                }
            });
            // Passes only the lower count 1 and lists a single Number parameter.
            Register(new FunctionInfo(StringTable.Get(47598), 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            Register(new FunctionInfo(StringTable.Get(47609), 1, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero }
                }
            });
            Register(new FunctionInfo(StringTable.Get(47628), 1, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero }
                }
            });
            // Identical to the earlier zero-or-one-argument invariant Reference entry.
            Register(new FunctionInfo(StringTable.Get(47643), 0, 1)
            {
                IsInvariant = true,
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Reference, IsScalar = false } }
            });
            Register(new FunctionInfo(StringTable.Get(47650), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            Register(new FunctionInfo(StringTable.Get(47659), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            // Exactly three arguments: Number, Number, Real.
            Register(new FunctionInfo(StringTable.Get(47672), 3, 3)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Real }
                }
            });
            // The only aggregate that lists Params: a Number followed by an Array of Real, with a
            // lower count of 2 and evaluation off.
            Register(new FunctionInfo(StringTable.Get(47695), 2)
            {
                EvaluateParams = false,
                IsAggregate = true,
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Array, ElementType = ParamType.Real }
                }
            });
            // Lower count 1, evaluation off, no Params list.
            Register(new FunctionInfo(StringTable.Get(47712), 1)
            {
                EvaluateParams = false
            });
            // The only aggregate with an explicit upper count, allowing 1 to 30 arguments.
            Register(new FunctionInfo(StringTable.Get(47733), 1, 30)
            {
                IsAggregate = true
            });
            // Bare single-argument entry with PropagatesErrors = false.
            Register(new FunctionInfo(StringTable.Get(47744), 1, 1)
            {
                PropagatesErrors = false
            });
            // Same Date and Number.One shape as the earlier one-or-two-argument Date entry.
            Register(new FunctionInfo(StringTable.Get(47753), 1, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Date },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.One }
                }
            });
            // The only registration that reads DefaultWeekend. When the fourth argument is not
            // given, its DefaultValue is the mask that is True at indexes 0 and 6, and an omitted
            // third argument defaults to ValueArray.Empty.
            Register(new FunctionInfo(StringTable.Get(47768), 2, 4)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Date },
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Array, ElementType = ParamType.Date, DefaultValue = ValueArray.Empty },
                    new ParamInfo { Type = ParamType.Array, ElementType = ParamType.Logical, DefaultValue = DefaultWeekend }
                }
            });
            Register(new FunctionInfo(StringTable.Get(47783), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Text } }
            });
            // Two required Numbers and a third Number whose DefaultValue is explicitly null.
            Register(new FunctionInfo(StringTable.Get(47796), 2, 3)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = null }
                }
            });
            // Exactly two arguments: a Text and a Number.
            Register(new FunctionInfo(StringTable.Get(47805), 2, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Text },
                    new ParamInfo { Type = ParamType.Number }
                }
            });
            Register(new FunctionInfo(StringTable.Get(47820), 1, 1));
            // One or two arguments: an untyped default ParamInfo, then a Number with DefaultValue
            // = null. Nine registrations share this exact shape.
            Register(new FunctionInfo(StringTable.Get(47835), 1, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo(),
                    new ParamInfo { Type = ParamType.Number, DefaultValue = null }
                }
            });
            Register(new FunctionInfo(StringTable.Get(47850), 1, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo(),
                    new ParamInfo { Type = ParamType.Number, DefaultValue = null }
                }
            });
            Register(new FunctionInfo(StringTable.Get(47865), 2, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number }
                }
            });
            Register(new FunctionInfo(StringTable.Get(47878), 2, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number }
                }
            });
            Register(new FunctionInfo(StringTable.Get(47897), 2, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number }
                }
            });
            Register(new FunctionInfo(StringTable.Get(47908), 2, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number }
                }
            });
            Register(new FunctionInfo(StringTable.Get(47927), 2, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number }
                }
            });
            // Exactly two Date arguments.
            Register(new FunctionInfo(StringTable.Get(47940), 2, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Date },
                    new ParamInfo { Type = ParamType.Date }
                }
            });
            Register(new FunctionInfo(StringTable.Get(47949), 1, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo(),
                    new ParamInfo { Type = ParamType.Number, DefaultValue = null }
                }
            });
            Register(new FunctionInfo(StringTable.Get(47964), 1, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo(),
                    new ParamInfo { Type = ParamType.Number, DefaultValue = null }
                }
            });
            Register(new FunctionInfo(StringTable.Get(47979), 1, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo(),
                    new ParamInfo { Type = ParamType.Number, DefaultValue = null }
                }
            });
            // Another one-or-two-argument Number entry whose second parameter defaults to
            // Number.Zero.
            Register(new FunctionInfo(StringTable.Get(47994), 1, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero }
                }
            });
            // A Date and an optional Number defaulting to Number.Zero.
            Register(new FunctionInfo(StringTable.Get(48005), 1, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Date },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero }
                }
            });
            // Bare single-argument entry with PropagatesErrors = false.
            Register(new FunctionInfo(StringTable.Get(48016), 1, 1)
            {
                PropagatesErrors = false
            });
            Register(new FunctionInfo(StringTable.Get(48037), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Number } }
            });
            // One scalar Reference argument; a later registration has the same single parameter.
            Register(new FunctionInfo(StringTable.Get(48058), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Reference } }
            });
            Register(new FunctionInfo(StringTable.Get(48073), 1, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Number },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.Zero }
                }
            });
            Register(new FunctionInfo(StringTable.Get(48086), 1, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo(),
                    new ParamInfo { Type = ParamType.Number, DefaultValue = null }
                }
            });
            Register(new FunctionInfo(StringTable.Get(48101), 1, 1));
            Register(new FunctionInfo(StringTable.Get(48116), 1, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo(),
                    new ParamInfo { Type = ParamType.Number, DefaultValue = null }
                }
            });
            // A required Text and an optional Text that uses MissingValue = Text.Empty instead of
            // DefaultValue.
            Register(new FunctionInfo(StringTable.Get(48131), 1, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Text },
                    new ParamInfo { Type = ParamType.Text, MissingValue = Text.Empty }
                }
            });
            // One or two arguments, evaluation off, no Params list; the next registration is
            // identical in form.
            Register(new FunctionInfo(StringTable.Get(48150), 1, 2)
            {
                EvaluateParams = false
            });
            Register(new FunctionInfo(StringTable.Get(48165), 1, 2)
            {
                EvaluateParams = false
            });
            // IsVolatile and IsDynamic over a single Text argument.
            Register(new FunctionInfo(StringTable.Get(48174), 1, 1)
            {
                IsVolatile = true,
                IsDynamic = true,
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Text } }
            });
            Register(new FunctionInfo(StringTable.Get(48191), 1, 1)
            {
                Params = new List<ParamInfo> { new ParamInfo { Type = ParamType.Reference } }
            });
            // IsInvariant with evaluation off over one non-scalar parameter of no Type. A later
            // zero-or-one-argument entry uses the same settings.
            Register(new FunctionInfo(StringTable.Get(48210), 1, 1)
            {
                IsInvariant = true,
                EvaluateParams = false,
                Params = new List<ParamInfo> { new ParamInfo { IsScalar = false } }
            });
            // Non-strict aggregate with a lower count of 1; the next entry is non-strict with no
            // count.
            Register(new FunctionInfo(StringTable.Get(48221), 1)
            {
                IsAggregate = true,
                StrictAggregate = false
            });
            Register(new FunctionInfo(StringTable.Get(48230))
            {
                IsAggregate = true,
                StrictAggregate = false
            });
            Register(new FunctionInfo(StringTable.Get(48239), 1, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo(),
                    new ParamInfo { Type = ParamType.Number, DefaultValue = null }
                }
            });
            Register(new FunctionInfo(StringTable.Get(48254), 1, 1));
            Register(new FunctionInfo(StringTable.Get(48269), 1, 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo(),
                    new ParamInfo { Type = ParamType.Number, DefaultValue = null }
                }
            });
            // Same Text, Text, Number.One shape and counts as the earlier two-to-three-argument
            // Text entry.
            Register(new FunctionInfo(StringTable.Get(48284), 2, 3)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Text },
                    new ParamInfo { Type = ParamType.Text },
                    new ParamInfo { Type = ParamType.Number, DefaultValue = Number.One }
                }
            });
            // The same invariant, unevaluated, non-scalar setup as the entry above, but allowing
            // zero arguments.
            Register(new FunctionInfo(StringTable.Get(48297), 0, 1)
            {
                IsInvariant = true,
                EvaluateParams = false,
                Params = new List<ParamInfo> { new ParamInfo { IsScalar = false } }
            });
            // Zero or one non-scalar Reference argument, IsInvariant, with an explicit
            // DefaultValue = null. Otherwise it matches the two earlier invariant Reference
            // entries.
            Register(new FunctionInfo(StringTable.Get(48308), 0, 1)
            {
                IsInvariant = true,
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Reference, IsScalar = false, DefaultValue = null }
                }
            });
            // The last registration: lower count 2, with a Real and then a Text parameter.
            Register(new FunctionInfo(StringTable.Get(48321), 2)
            {
                Params = new List<ParamInfo>
                {
                    new ParamInfo { Type = ParamType.Real },
                    new ParamInfo { Type = ParamType.Text }
                }
            });
        }
    }
}
