/*
 * Fills the static tables of UJP and registers its function descriptors inside one static
 * constructor that the runtime runs before UJP is first used. It first builds five small tables: a
 * seven-entry QXP of Logical values, eight Error codes, the parallel KY/LY Roman numeral arrays
 * and the OY letter map. It then creates the empty PY dictionary of string to DJP and passes one
 * DJP at a time to EY. Each DJP combines an IAP.O result, optional integer bounds, flags and an
 * OJP list of parameter types, shapes and defaults, and statements run strictly in source order.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    internal sealed partial class UJP : IExpressionEvaluator
    {
        /// <summary>
        /// Being static, this body runs at most once per application domain, before the first
        /// access to UJP. If any statement here throws, later uses of the type fail with
        /// TypeInitializationException, so every table and registration below must construct
        /// without error.
        /// </summary>
        static UJP()
        {
            // QY wraps seven Logical values in a fixed pattern: Logical.QY at the first and last
            // positions and Logical.YY at the five between. It is assigned first because the
            // IAP.O(47768) registration near the end uses it as the default for its fourth
            // parameter. Moving that registration above this assignment would make it read the
            // field's default value instead.
            QY = new QXP(new Logical[]
            {
                Logical.QY,
                Logical.YY,
                Logical.YY,
                Logical.YY,
                Logical.YY,
                Logical.YY,
                Logical.QY,
            });

            // Error codes.
            YY = new Error[]
            {
                Error.MY,
                Error.AY,
                Error.BY,
                Error.KY,
                Error.OY,
                Error.JY,
                Error.IY,
                Error.LY,
            };

            // Divisors of arabic numbers.
            KY = new int[]
            {
                1000,
                900,
                500,
                400,
                100,
                90,
                50,
                40,
                10,
                9,
                5,
                4,
                1,
            };

            // Representations of arabic numbers.
            LY = new string[]
            {
                "M",
                "CM",
                "D",
                "CD",
                "C",
                "XC",
                "L",
                "XL",
                "X",
                "IX",
                "V",
                "IV",
                "I"
            };

            OY = new Dictionary<char, int>
            {
                {
                    'I', 1
                },
                {
                    'V', 5
                },
                {
                    'X', 10
                },
                {
                    'L', 50
                },
                {
                    'C', 100
                },
                {
                    'D', 500
                },
                {
                    'M', 1000
                }
            };

            // PY is created after the fixed tables and before the first EY call, and it holds the
            // same DJP type that every EY call receives. It is built without a comparer, so its
            // string keys compare ordinally and case-sensitively.
            PY = new Dictionary<string, DJP>();

            // This is the most common entry shape: a DJP built from an IAP.O result, the integer
            // pair 1, 1 and a one-element Params list whose OJP has Type DXP.K. Every entry builds
            // its own new List and OJP objects, so editing one entry never changes another, even
            // when two look identical. Where integers are given, Params usually has as many
            // elements as the second integer. For example, 1, 1 pairs with one OJP here, and 2, 3
            // pairs with three OJPs further down.
            EY(new DJP(IAP.O(46037), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            EY(new DJP(IAP.O(46044), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            EY(new DJP(IAP.O(46053), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            // This entry has neither integers nor Params and relies on IsAggregate with
            // AggregateParamType DXP.U instead of a per-position list. The IAP.O(46878) entry
            // further down is built the same way.
            EY(new DJP(IAP.O(46064)) { IsAggregate = true, AggregateParamType = DXP.U });
            EY(new DJP(IAP.O(46071), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            EY(new DJP(IAP.O(46080), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            EY(new DJP(IAP.O(46091), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            EY(new DJP(IAP.O(46100), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            // Both integers are 2, yet both parameters still carry DefaultValue Number.P. In the
            // 1, 2 entries only the position past the first integer has a default, but here every
            // position lies within both integers and still has one.
            EY(new DJP(IAP.O(46111), 2, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K, DefaultValue = Number.P },
                    new OJP { Type = DXP.K, DefaultValue = Number.P }
                }
            });
            // This pairs a single integer with IsAggregate and no Params. The same one-integer
            // aggregate form recurs, for instance at IAP.O(46906) and IAP.O(47108).
            EY(new DJP(IAP.O(46122), 1) { IsAggregate = true });
            // The integers 2, 3 span three OJPs with EvaluateParams false. The first and third are
            // non-scalar DXP.LY with ElementType DXP.OY, and the middle one is DXP.BY. The
            // IAP.O(47115) entry is built identically, so a change meant for both must be made in
            // both places.
            EY(new DJP(IAP.O(46137), 2, 3)
            {
                EvaluateParams = false,
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.LY, ElementType = DXP.OY, IsScalar = false },
                    new OJP { Type = DXP.BY },
                    new OJP { Type = DXP.LY, ElementType = DXP.OY, IsScalar = false }
                }
            });
            // The one-integer form here uses 2 but pairs it with a single DXP.K OJP, so the
            // integer exceeds the length of Params. EvaluateParams is also false.
            EY(new DJP(IAP.O(46156), 2)
            {
                EvaluateParams = false,
                Params = new List<OJP> { new OJP { Type = DXP.K } }
            });
            // This combines IsVolatile, IsInvariant and EvaluateParams = false on a 1, 1 entry
            // whose only OJP sets IsScalar = false and leaves Type unset. IAP.O(47009) repeats
            // exactly this set of flags and parameter.
            EY(new DJP(IAP.O(46169), 1, 1)
            {
                IsVolatile = true,
                IsInvariant = true,
                EvaluateParams = false,
                Params = new List<OJP> { new OJP { IsScalar = false } }
            });
            EY(new DJP(IAP.O(46184), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            EY(new DJP(IAP.O(46191), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            // This is the only entry that sets AggregateParamType DXP.O, StrictAggregate = false
            // and PropagatesErrors = false together. With no integers or Params, everything about
            // its arguments comes from these aggregate flags.
            EY(new DJP(IAP.O(46200))
            {
                IsAggregate = true,
                AggregateParamType = DXP.O,
                StrictAggregate = false,
                PropagatesErrors = false
            });
            // This aggregate sets PropagatesErrors = false but, unlike the entry just above, sets
            // neither StrictAggregate nor AggregateParamType.
            EY(new DJP(IAP.O(46211)) { IsAggregate = true, PropagatesErrors = false });
            // This entry has neither integers nor Params, only EvaluateParams = false.
            EY(new DJP(IAP.O(46224)) { EvaluateParams = false });
            // This 2, 2 entry has EvaluateParams false, a DXP.LY slot and then a DXP.BY slot.
            // These are the same two types that open the 2, 3 entries above, here without
            // ElementType or IsScalar.
            EY(new DJP(IAP.O(46245), 2, 2)
            {
                EvaluateParams = false,
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.LY },
                    new OJP { Type = DXP.BY }
                }
            });
            EY(new DJP(IAP.O(46260), 3, 3)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K }
                }
            });
            // It has three slots with no defaults: two DXP.J and then a DXP.QY. The next entry
            // starts with the same two DXP.J, but its third slot is a DXP.K defaulting to
            // Number.P, and its integers become 2, 3 to match.
            EY(new DJP(IAP.O(46269), 3, 3)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.J },
                    new OJP { Type = DXP.J },
                    new OJP { Type = DXP.QY }
                }
            });
            EY(new DJP(IAP.O(46284), 2, 3)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.J },
                    new OJP { Type = DXP.J },
                    new OJP { Type = DXP.K, DefaultValue = Number.P }
                }
            });
            // This entry has no integers and three OJPs: non-scalar, unconfigured, then non-scalar
            // again. The same pattern is repeated for eleven more keys (46323, 46336, and 46378
            // through 46468), each with fresh objects, so any of them can be changed individually.
            EY(new DJP(IAP.O(46299))
            {
                Params = new List<OJP>
                {
                    new OJP { IsScalar = false },
                    new OJP(),
                    new OJP { IsScalar = false }
                }
            });
            // It has a single DXP.J slot. The same one-slot pattern appears elsewhere with DXP.I,
            // DXP.QY and DXP.OY.
            EY(new DJP(IAP.O(46316), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.J } } });
            EY(new DJP(IAP.O(46323))
            {
                Params = new List<OJP>
                {
                    new OJP { IsScalar = false },
                    new OJP(),
                    new OJP { IsScalar = false }
                }
            });
            EY(new DJP(IAP.O(46336))
            {
                Params = new List<OJP>
                {
                    new OJP { IsScalar = false },
                    new OJP(),
                    new OJP { IsScalar = false }
                }
            });
            // The integers 4, 5 span five slots: two DXP.O, two DXP.K, and a fifth DXP.K whose
            // default is a new Number of 2. That default is a fresh Number object created here
            // rather than a shared constant such as Number.P.
            EY(new DJP(IAP.O(46351), 4, 5)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.O },
                    new OJP { Type = DXP.O },
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K, DefaultValue = new Number(2d) }
                }
            });
            // This has the same shape as the entry above except that the fifth slot defaults to 12
            // instead of 2. Keep the first four slots of the two entries in step when changing
            // either.
            EY(new DJP(IAP.O(46358), 4, 5)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.O },
                    new OJP { Type = DXP.O },
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K, DefaultValue = new Number(12d) }
                }
            });
            EY(new DJP(IAP.O(46363), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            EY(new DJP(IAP.O(46378))
            {
                Params = new List<OJP>
                {
                    new OJP { IsScalar = false },
                    new OJP(),
                    new OJP { IsScalar = false }
                }
            });
            EY(new DJP(IAP.O(46387))
            {
                Params = new List<OJP>
                {
                    new OJP { IsScalar = false },
                    new OJP(),
                    new OJP { IsScalar = false }
                }
            });
            EY(new DJP(IAP.O(46396))
            {
                Params = new List<OJP>
                {
                    new OJP { IsScalar = false },
                    new OJP(),
                    new OJP { IsScalar = false }
                }
            });
            EY(new DJP(IAP.O(46405))
            {
                Params = new List<OJP>
                {
                    new OJP { IsScalar = false },
                    new OJP(),
                    new OJP { IsScalar = false }
                }
            });
            EY(new DJP(IAP.O(46422))
            {
                Params = new List<OJP>
                {
                    new OJP { IsScalar = false },
                    new OJP(),
                    new OJP { IsScalar = false }
                }
            });
            EY(new DJP(IAP.O(46435))
            {
                Params = new List<OJP>
                {
                    new OJP { IsScalar = false },
                    new OJP(),
                    new OJP { IsScalar = false }
                }
            });
            EY(new DJP(IAP.O(46450))
            {
                Params = new List<OJP>
                {
                    new OJP { IsScalar = false },
                    new OJP(),
                    new OJP { IsScalar = false }
                }
            });
            EY(new DJP(IAP.O(46459))
            {
                Params = new List<OJP>
                {
                    new OJP { IsScalar = false },
                    new OJP(),
                    new OJP { IsScalar = false }
                }
            });
            EY(new DJP(IAP.O(46468))
            {
                Params = new List<OJP>
                {
                    new OJP { IsScalar = false },
                    new OJP(),
                    new OJP { IsScalar = false }
                }
            });
            EY(new DJP(IAP.O(46479), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            // Two DXP.QY slots both default to Text.PY, with integers 2, 2. The same Text.PY
            // default appears on text-typed slots throughout the table.
            EY(new DJP(IAP.O(46488), 2, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.QY, DefaultValue = Text.PY },
                    new OJP { Type = DXP.QY, DefaultValue = Text.PY }
                }
            });
            EY(new DJP(IAP.O(46499), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            EY(new DJP(IAP.O(46506), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            // This zero-parameter entry has integers 0, 0 and no Params. The later 0, 0 entries
            // split into those that set only IsVolatile (IAP.O(46848), 47161, 47566) and those
            // with no flags (46836, 46883, 47181).
            EY(new DJP(IAP.O(46515), 0, 0));
            // It has two DXP.QY slots without defaults and a DXP.K defaulting to Number.O, so the
            // integers are 2, 3. The IAP.O(48284) entry near the end repeats this layout.
            EY(new DJP(IAP.O(46526), 2, 3)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.QY },
                    new OJP { Type = DXP.QY },
                    new OJP { Type = DXP.K, DefaultValue = Number.O }
                }
            });
            // The integers are 1, 3, and only the first DXP.K lacks a default. The second defaults
            // to a new Number of 2, and the third, a DXP.U, defaults to Logical.YY, so each
            // DefaultValue matches its slot's type.
            EY(new DJP(IAP.O(46535), 1, 3)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K, DefaultValue = new Number(2d) },
                    new OJP { Type = DXP.U, DefaultValue = Logical.YY }
                }
            });
            // It has five slots with integers 3, 5, and the last two default to Number.P.
            // IAP.O(46888) and IAP.O(46934) are built the same way, and IAP.O(46954) is a close
            // variant with six slots and a leading DXP.K.
            EY(new DJP(IAP.O(46546), 3, 5)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.O },
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.O },
                    new OJP { Type = DXP.O, DefaultValue = Number.P },
                    new OJP { Type = DXP.K, DefaultValue = Number.P }
                }
            });
            // EvaluateParams is false, and the first OJP sets IsScalar = true without a Type. It
            // is followed by DXP.LY, DXP.K and a DXP.U defaulting to Logical.QY. IAP.O(47239) has
            // exactly this layout.
            EY(new DJP(IAP.O(46551), 3, 4)
            {
                EvaluateParams = false,
                Params = new List<OJP>
                {
                    new OJP { IsScalar = true },
                    new OJP { Type = DXP.LY },
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.U, DefaultValue = Logical.QY }
                }
            });
            EY(new DJP(IAP.O(46566), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.I } } });
            // Slots two and three set MissingValue instead of DefaultValue, both to Text.PY, while
            // the first slot uses DefaultValue Logical.YY. MissingValue is set in only three
            // entries of this table: this one, IAP.O(47047) and IAP.O(48131).
            EY(new DJP(IAP.O(46575), 1, 3)
            {
                EvaluateParams = false,
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.U, DefaultValue = Logical.YY },
                    new OJP { MissingValue = Text.PY },
                    new OJP { MissingValue = Text.PY }
                }
            });
            EY(new DJP(IAP.O(46580), 1, 3)
            {
                EvaluateParams = false,
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.LY },
                    new OJP { Type = DXP.K, DefaultValue = Number.P },
                    new OJP { Type = DXP.K, DefaultValue = Number.P }
                }
            });
            EY(new DJP(IAP.O(46591), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            // A DXP.LY of DXP.O elements is followed by a DXP.O defaulting to a new Number of 0.1.
            // The same 0.1 default ends the six-slot IAP.O(46954) entry.
            EY(new DJP(IAP.O(46598), 1, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.LY, ElementType = DXP.O },
                    new OJP { Type = DXP.O, DefaultValue = new Number(0.1) }
                }
            });
            // A run of 1, 1 entries without Params starts here. Three of them (46620, 46631,
            // 46665) set PropagatesErrors = false, and the rest leave it unset.
            EY(new DJP(IAP.O(46605), 1, 1));
            EY(new DJP(IAP.O(46620), 1, 1) { PropagatesErrors = false });
            EY(new DJP(IAP.O(46631), 1, 1) { PropagatesErrors = false });
            EY(new DJP(IAP.O(46646), 1, 1));
            EY(new DJP(IAP.O(46665), 1, 1) { PropagatesErrors = false });
            EY(new DJP(IAP.O(46674), 1, 1));
            EY(new DJP(IAP.O(46693), 1, 1));
            EY(new DJP(IAP.O(46710), 1, 1));
            EY(new DJP(IAP.O(46723), 1, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.QY, DefaultValue = Text.PY },
                    new OJP { Type = DXP.K, DefaultValue = Number.O }
                }
            });
            EY(new DJP(IAP.O(46732), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.QY } } });
            EY(new DJP(IAP.O(46739), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            // The integers are 1, 2, and the second DXP.K slot defaults to a new Number of 10.
            EY(new DJP(IAP.O(46744), 1, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K, DefaultValue = new Number(10d) }
                }
            });
            EY(new DJP(IAP.O(46751), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            EY(new DJP(IAP.O(46762), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.QY } } });
            // EvaluateParams is false. It has a typeless scalar first slot, a DXP.LY second slot
            // and a DXP.K third slot defaulting to Number.O, and the 2, 3 bounds leave only the
            // third with a default.
            EY(new DJP(IAP.O(46773), 2, 3)
            {
                EvaluateParams = false,
                Params = new List<OJP>
                {
                    new OJP { IsScalar = true },
                    new OJP { Type = DXP.LY },
                    new OJP { Type = DXP.K, DefaultValue = Number.O }
                }
            });
            // This aggregate has one integer and StrictAggregate = false. IAP.O(46798), two
            // entries later, is declared the same way.
            EY(new DJP(IAP.O(46784), 1) { IsAggregate = true, StrictAggregate = false });
            EY(new DJP(IAP.O(46791), 3, 3)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.QY },
                    new OJP { Type = DXP.K, DefaultValue = Number.O },
                    new OJP { Type = DXP.K, DefaultValue = Number.P }
                }
            });
            EY(new DJP(IAP.O(46798), 1) { IsAggregate = true, StrictAggregate = false });
            EY(new DJP(IAP.O(46805), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.I } } });
            EY(new DJP(IAP.O(46818), 2, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K }
                }
            });
            EY(new DJP(IAP.O(46825), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.J } } });
            EY(new DJP(IAP.O(8129), 1, 1));
            EY(new DJP(IAP.O(46836), 0, 0));
            EY(new DJP(IAP.O(46841), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.U } } });
            EY(new DJP(IAP.O(46848), 0, 0) { IsVolatile = true });
            // It has five DXP.K slots with integers 3, 5, and the last two default to Number.P.
            EY(new DJP(IAP.O(46855), 3, 5)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K, DefaultValue = Number.P },
                    new OJP { Type = DXP.K, DefaultValue = Number.P }
                }
            });
            // The integers 2, 31 pair with only two OJPs, a DXP.O and a DXP.LY of DXP.O elements.
            // Here Params does not list one OJP per position up to the second integer.
            EY(new DJP(IAP.O(46864), 2, 31)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.O },
                    new OJP { Type = DXP.LY, ElementType = DXP.O }
                }
            });
            EY(new DJP(IAP.O(46871), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            EY(new DJP(IAP.O(46878)) { IsAggregate = true, AggregateParamType = DXP.U });
            EY(new DJP(IAP.O(46883), 0, 0));
            EY(new DJP(IAP.O(46888), 3, 5)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.O },
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.O },
                    new OJP { Type = DXP.O, DefaultValue = Number.P },
                    new OJP { Type = DXP.K, DefaultValue = Number.P }
                }
            });
            EY(new DJP(IAP.O(46895), 2, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K, DefaultValue = Number.P }
                }
            });
            EY(new DJP(IAP.O(46906), 1) { IsAggregate = true });
            EY(new DJP(IAP.O(46921), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.QY } } });
            EY(new DJP(IAP.O(46934), 3, 5)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.O },
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.O },
                    new OJP { Type = DXP.O, DefaultValue = Number.P },
                    new OJP { Type = DXP.K, DefaultValue = Number.P }
                }
            });
            EY(new DJP(IAP.O(46939), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            // It has six slots with integers 3, 6: a DXP.K, two DXP.O, and then three slots with
            // defaults of Number.P, Number.P and a new Number of 0.1.
            EY(new DJP(IAP.O(46954), 3, 6)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.O },
                    new OJP { Type = DXP.O },
                    new OJP { Type = DXP.O, DefaultValue = Number.P },
                    new OJP { Type = DXP.K, DefaultValue = Number.P },
                    new OJP { Type = DXP.O, DefaultValue = new Number(0.1) }
                }
            });
            // The integers are 4, 4, yet every slot has a DefaultValue: Text.PY on both DXP.QY
            // slots and Number.P on both DXP.K slots.
            EY(new DJP(IAP.O(46963), 4, 4)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.QY, DefaultValue = Text.PY },
                    new OJP { Type = DXP.K, DefaultValue = Number.P },
                    new OJP { Type = DXP.K, DefaultValue = Number.P },
                    new OJP { Type = DXP.QY, DefaultValue = Text.PY }
                }
            });
            EY(new DJP(IAP.O(46978), 2, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.QY, DefaultValue = Text.PY },
                    new OJP { Type = DXP.K, DefaultValue = Number.P }
                }
            });
            EY(new DJP(IAP.O(46987), 1, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.QY, DefaultValue = Text.PY },
                    new OJP { Type = DXP.K, DefaultValue = Number.O }
                }
            });
            EY(new DJP(IAP.O(46998), 1, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K, DefaultValue = Number.P }
                }
            });
            EY(new DJP(IAP.O(47009), 1, 1)
            {
                IsVolatile = true,
                IsInvariant = true,
                EvaluateParams = false,
                Params = new List<OJP> { new OJP { IsScalar = false } }
            });
            EY(new DJP(IAP.O(47018), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.I } } });
            EY(new DJP(IAP.O(47031), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            EY(new DJP(IAP.O(47038), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            // The second DXP.O sets MissingValue = Number.P rather than DefaultValue, and the
            // integers 3, 3 cover all three slots.
            EY(new DJP(IAP.O(47047), 3, 3)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.O },
                    new OJP { Type = DXP.O, MissingValue = Number.P },
                    new OJP { Type = DXP.K }
                }
            });
            EY(new DJP(IAP.O(47054), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            EY(new DJP(IAP.O(47063)) { IsAggregate = true });
            EY(new DJP(IAP.O(47074)) { IsAggregate = true });
            // The integers 3, 4 span four slots. The three DXP.QY slots all default to Text.PY
            // while the final DXP.K has no default, the reverse of the layout where defaults sit
            // at the end.
            EY(new DJP(IAP.O(47087), 3, 4)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.QY, DefaultValue = Text.PY },
                    new OJP { Type = DXP.QY, DefaultValue = Text.PY },
                    new OJP { Type = DXP.QY, DefaultValue = Text.PY },
                    new OJP { Type = DXP.K }
                }
            });
            EY(new DJP(IAP.O(47108), 1) { IsAggregate = true });
            EY(new DJP(IAP.O(47115), 2, 3)
            {
                EvaluateParams = false,
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.LY, ElementType = DXP.OY, IsScalar = false },
                    new OJP { Type = DXP.BY },
                    new OJP { Type = DXP.LY, ElementType = DXP.OY, IsScalar = false }
                }
            });
            EY(new DJP(IAP.O(47126), 4, 4)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.O },
                    new OJP { Type = DXP.O },
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K }
                }
            });
            EY(new DJP(IAP.O(47133), 1, 1));
            EY(new DJP(IAP.O(47136), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            EY(new DJP(IAP.O(47143), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            // All three DXP.K slots default to Number.P even though both integers are 3.
            EY(new DJP(IAP.O(47152), 3, 3)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K, DefaultValue = Number.P },
                    new OJP { Type = DXP.K, DefaultValue = Number.P },
                    new OJP { Type = DXP.K, DefaultValue = Number.P }
                }
            });
            EY(new DJP(IAP.O(47161), 0, 0) { IsVolatile = true });
            EY(new DJP(IAP.O(47172), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.QY } } });
            EY(new DJP(IAP.O(47181), 0, 0));
            EY(new DJP(IAP.O(47190), 1, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K, DefaultValue = Number.P }
                }
            });
            EY(new DJP(IAP.O(47201), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.QY } } });
            EY(new DJP(IAP.O(47212), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.QY } } });
            EY(new DJP(IAP.O(47223)) { IsAggregate = true });
            EY(new DJP(IAP.O(47230)) { IsAggregate = true });
            EY(new DJP(IAP.O(47239), 3, 4)
            {
                EvaluateParams = false,
                Params = new List<OJP>
                {
                    new OJP { IsScalar = true },
                    new OJP { Type = DXP.LY },
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.U, DefaultValue = Logical.QY }
                }
            });
            EY(new DJP(IAP.O(47254), 1, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.J },
                    new OJP { Type = DXP.K, DefaultValue = Number.O }
                }
            });
            EY(new DJP(IAP.O(47269), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.J } } });
            // The integers are 2, 5. Two DXP.K slots have no default, followed by a DXP.K
            // defaulting to Number.O, a DXP.U defaulting to Logical.QY and a DXP.QY defaulting to
            // Text.PY.
            EY(new DJP(IAP.O(47278), 2, 5)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K, DefaultValue = Number.O },
                    new OJP { Type = DXP.U, DefaultValue = Logical.QY },
                    new OJP { Type = DXP.QY, DefaultValue = Text.PY }
                }
            });
            EY(new DJP(IAP.O(47293), 1, 3)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K, DefaultValue = Number.O },
                    new OJP { Type = DXP.K, DefaultValue = Number.P }
                }
            });
            EY(new DJP(IAP.O(47308), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            EY(new DJP(IAP.O(47317), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.QY } } });
            // The integers are 0, 1, with IsInvariant and a single non-scalar DXP.OY slot that has
            // no default. IAP.O(47643) is identical, and IAP.O(48308) differs only by writing
            // DefaultValue = null explicitly.
            EY(new DJP(IAP.O(47326), 0, 1)
            {
                IsInvariant = true,
                Params = new List<OJP> { new OJP { Type = DXP.OY, IsScalar = false } }
            });
            // This aggregate's AggregateParamType is DXP.QY, with StrictAggregate = false. The
            // other typed aggregates in this table use DXP.U or DXP.O.
            EY(new DJP(IAP.O(47339))
            {
                IsAggregate = true,
                AggregateParamType = DXP.QY,
                StrictAggregate = false
            });
            EY(new DJP(IAP.O(47362), 2, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.J },
                    new OJP { Type = DXP.K, DefaultValue = Number.P }
                }
            });
            EY(new DJP(IAP.O(47377), 1, 3)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K, DefaultValue = Number.O },
                    new OJP { Type = DXP.K, DefaultValue = Number.P }
                }
            });
            // This one-integer aggregate is typed DXP.O, and IAP.O(47419), two entries later, is
            // the same.
            EY(new DJP(IAP.O(47388), 1) { IsAggregate = true, AggregateParamType = DXP.O });
            EY(new DJP(IAP.O(47395), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            EY(new DJP(IAP.O(47408), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            EY(new DJP(IAP.O(47419), 1) { IsAggregate = true, AggregateParamType = DXP.O });
            // The third slot, a DXP.LY, sets DefaultValue to null explicitly, within integers 2, 3
            // and with EvaluateParams false.
            EY(new DJP(IAP.O(47426), 2, 3)
            {
                EvaluateParams = false,
                Params = new List<OJP>
                {
                    new OJP { IsScalar = true },
                    new OJP { Type = DXP.LY },
                    new OJP { Type = DXP.LY, DefaultValue = null }
                }
            });
            EY(new DJP(IAP.O(47439), 1) { IsAggregate = true });
            // This is the only entry that uses DXP.KY, on two non-scalar slots with integers 2, 2.
            EY(new DJP(IAP.O(47452), 2, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.KY, IsScalar = false },
                    new OJP { Type = DXP.KY, IsScalar = false }
                }
            });
            EY(new DJP(IAP.O(47463), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            EY(new DJP(IAP.O(47474), 2, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K }
                }
            });
            // The integers 2, 4 span four slots, and neither trailing DXP.LY has a default.
            // IAP.O(47768) further down uses a similar J-then-LY layout but gives its last two
            // slots defaults.
            EY(new DJP(IAP.O(47487), 2, 4)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.J },
                    new OJP { Type = DXP.J },
                    new OJP { Type = DXP.LY, ElementType = DXP.J },
                    new OJP { Type = DXP.LY, ElementType = DXP.U }
                }
            });
            // IsVolatile and IsDynamic are set together, as in IAP.O(48174); these are the only
            // two entries with IsDynamic. It is also the only entry that sets AllowNullValue, on
            // its last two DXP.K slots, whose DefaultValue is null. Its first slot is a non-scalar
            // DXP.OY.
            EY(new DJP(IAP.O(47510), 3, 5)
            {
                IsVolatile = true,
                IsDynamic = true,
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.OY, IsScalar = false },
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K, DefaultValue = null, AllowNullValue = true },
                    new OJP { Type = DXP.K, DefaultValue = null, AllowNullValue = true }
                }
            });
            // Three consecutive entries (this one, IAP.O(47536) and IAP.O(47549)) share two DXP.K
            // slots defaulting to Number.P with integers 2, 2. IAP.O(47575), after the next
            // zero-parameter entry, repeats these slots and adds IsVolatile.
            EY(new DJP(IAP.O(47523), 2, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K, DefaultValue = Number.P },
                    new OJP { Type = DXP.K, DefaultValue = Number.P }
                }
            });
            EY(new DJP(IAP.O(47536), 2, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K, DefaultValue = Number.P },
                    new OJP { Type = DXP.K, DefaultValue = Number.P }
                }
            });
            EY(new DJP(IAP.O(47549), 2, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K, DefaultValue = Number.P },
                    new OJP { Type = DXP.K, DefaultValue = Number.P }
                }
            });
            EY(new DJP(IAP.O(47566), 0, 0) { IsVolatile = true });
            EY(new DJP(IAP.O(47575), 2, 2)
            {
                IsVolatile = true,
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K, DefaultValue = Number.P },
                    new OJP { Type = DXP.K, DefaultValue = Number.P }
                }
            });
            // It uses the one-integer constructor with 1, a single DXP.K slot and no other flags.
            EY(new DJP(IAP.O(47598), 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            EY(new DJP(IAP.O(47609), 1, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K, DefaultValue = Number.P }
                }
            });
            EY(new DJP(IAP.O(47628), 1, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K, DefaultValue = Number.P }
                }
            });
            EY(new DJP(IAP.O(47643), 0, 1)
            {
                IsInvariant = true,
                Params = new List<OJP> { new OJP { Type = DXP.OY, IsScalar = false } }
            });
            EY(new DJP(IAP.O(47650), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            EY(new DJP(IAP.O(47659), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            EY(new DJP(IAP.O(47672), 3, 3)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.O }
                }
            });
            // This is the only aggregate that also has a Params list. It has integer 2,
            // EvaluateParams false, a DXP.K slot and a DXP.LY of DXP.O elements.
            EY(new DJP(IAP.O(47695), 2)
            {
                EvaluateParams = false,
                IsAggregate = true,
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.LY, ElementType = DXP.O }
                }
            });
            EY(new DJP(IAP.O(47712), 1) { EvaluateParams = false });
            // This is the only aggregate that is given two integers, 1 and 30.
            EY(new DJP(IAP.O(47733), 1, 30) { IsAggregate = true });
            EY(new DJP(IAP.O(47744), 1, 1) { PropagatesErrors = false });
            EY(new DJP(IAP.O(47753), 1, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.J },
                    new OJP { Type = DXP.K, DefaultValue = Number.O }
                }
            });
            // The third and fourth slots default to QXP.PY and QY. The bare QY here is UJP's own
            // static field, built at the top of this constructor, not a member of DXP or Logical,
            // which reuse the same short names. This call therefore has to run after that field is
            // assigned.
            EY(new DJP(IAP.O(47768), 2, 4)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.J },
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.LY, ElementType = DXP.J, DefaultValue = QXP.PY },
                    new OJP { Type = DXP.LY, ElementType = DXP.U, DefaultValue = QY }
                }
            });
            EY(new DJP(IAP.O(47783), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.QY } } });
            EY(new DJP(IAP.O(47796), 2, 3)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K, DefaultValue = null }
                }
            });
            EY(new DJP(IAP.O(47805), 2, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.QY },
                    new OJP { Type = DXP.K }
                }
            });
            EY(new DJP(IAP.O(47820), 1, 1));
            // It has an unconfigured first slot and a DXP.K second slot with DefaultValue null,
            // under integers 1, 2. The pattern recurs for IAP.O(47850), 47949, 47964, 47979,
            // 48086, 48116, 48239 and 48269.
            EY(new DJP(IAP.O(47835), 1, 2)
            {
                Params = new List<OJP>
                {
                    new OJP(),
                    new OJP { Type = DXP.K, DefaultValue = null }
                }
            });
            EY(new DJP(IAP.O(47850), 1, 2)
            {
                Params = new List<OJP>
                {
                    new OJP(),
                    new OJP { Type = DXP.K, DefaultValue = null }
                }
            });
            // This starts five consecutive 2, 2 entries, each with two DXP.K slots and no
            // defaults. They are followed by one entry of the same form with two DXP.J slots.
            EY(new DJP(IAP.O(47865), 2, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K }
                }
            });
            EY(new DJP(IAP.O(47878), 2, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K }
                }
            });
            EY(new DJP(IAP.O(47897), 2, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K }
                }
            });
            EY(new DJP(IAP.O(47908), 2, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K }
                }
            });
            EY(new DJP(IAP.O(47927), 2, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K }
                }
            });
            EY(new DJP(IAP.O(47940), 2, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.J },
                    new OJP { Type = DXP.J }
                }
            });
            EY(new DJP(IAP.O(47949), 1, 2)
            {
                Params = new List<OJP>
                {
                    new OJP(),
                    new OJP { Type = DXP.K, DefaultValue = null }
                }
            });
            EY(new DJP(IAP.O(47964), 1, 2)
            {
                Params = new List<OJP>
                {
                    new OJP(),
                    new OJP { Type = DXP.K, DefaultValue = null }
                }
            });
            EY(new DJP(IAP.O(47979), 1, 2)
            {
                Params = new List<OJP>
                {
                    new OJP(),
                    new OJP { Type = DXP.K, DefaultValue = null }
                }
            });
            EY(new DJP(IAP.O(47994), 1, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K, DefaultValue = Number.P }
                }
            });
            EY(new DJP(IAP.O(48005), 1, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.J },
                    new OJP { Type = DXP.K, DefaultValue = Number.P }
                }
            });
            EY(new DJP(IAP.O(48016), 1, 1) { PropagatesErrors = false });
            EY(new DJP(IAP.O(48037), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.K } } });
            EY(new DJP(IAP.O(48058), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.OY } } });
            EY(new DJP(IAP.O(48073), 1, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.K },
                    new OJP { Type = DXP.K, DefaultValue = Number.P }
                }
            });
            EY(new DJP(IAP.O(48086), 1, 2)
            {
                Params = new List<OJP>
                {
                    new OJP(),
                    new OJP { Type = DXP.K, DefaultValue = null }
                }
            });
            EY(new DJP(IAP.O(48101), 1, 1));
            EY(new DJP(IAP.O(48116), 1, 2)
            {
                Params = new List<OJP>
                {
                    new OJP(),
                    new OJP { Type = DXP.K, DefaultValue = null }
                }
            });
            // The second DXP.QY slot uses MissingValue Text.PY rather than DefaultValue, within
            // integers 1, 2.
            EY(new DJP(IAP.O(48131), 1, 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.QY },
                    new OJP { Type = DXP.QY, MissingValue = Text.PY }
                }
            });
            // This and the next entry both have integers 1, 2, EvaluateParams false and no Params.
            EY(new DJP(IAP.O(48150), 1, 2) { EvaluateParams = false });
            EY(new DJP(IAP.O(48165), 1, 2) { EvaluateParams = false });
            // This is the second entry with both IsVolatile and IsDynamic, here over a single
            // DXP.QY slot.
            EY(new DJP(IAP.O(48174), 1, 1)
            {
                IsVolatile = true,
                IsDynamic = true,
                Params = new List<OJP> { new OJP { Type = DXP.QY } }
            });
            EY(new DJP(IAP.O(48191), 1, 1) { Params = new List<OJP> { new OJP { Type = DXP.OY } } });
            // It has the same IsInvariant, EvaluateParams false and typeless non-scalar slot as
            // the IAP.O(46169) entry, but without IsVolatile.
            EY(new DJP(IAP.O(48210), 1, 1)
            {
                IsInvariant = true,
                EvaluateParams = false,
                Params = new List<OJP> { new OJP { IsScalar = false } }
            });
            EY(new DJP(IAP.O(48221), 1) { IsAggregate = true, StrictAggregate = false });
            EY(new DJP(IAP.O(48230)) { IsAggregate = true, StrictAggregate = false });
            EY(new DJP(IAP.O(48239), 1, 2)
            {
                Params = new List<OJP>
                {
                    new OJP(),
                    new OJP { Type = DXP.K, DefaultValue = null }
                }
            });
            EY(new DJP(IAP.O(48254), 1, 1));
            EY(new DJP(IAP.O(48269), 1, 2)
            {
                Params = new List<OJP>
                {
                    new OJP(),
                    new OJP { Type = DXP.K, DefaultValue = null }
                }
            });
            EY(new DJP(IAP.O(48284), 2, 3)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.QY },
                    new OJP { Type = DXP.QY },
                    new OJP { Type = DXP.K, DefaultValue = Number.O }
                }
            });
            // The integers are 0, 1, with IsInvariant, EvaluateParams false and one typeless
            // non-scalar slot. The next entry keeps 0, 1 and IsInvariant, but types its slot
            // DXP.OY and writes DefaultValue = null.
            EY(new DJP(IAP.O(48297), 0, 1)
            {
                IsInvariant = true,
                EvaluateParams = false,
                Params = new List<OJP> { new OJP { IsScalar = false } }
            });
            EY(new DJP(IAP.O(48308), 0, 1)
            {
                IsInvariant = true,
                Params = new List<OJP> { new OJP { Type = DXP.OY, IsScalar = false, DefaultValue = null } }
            });
            // This is the last registration: one integer, 2, over a DXP.O slot and a DXP.QY slot.
            // Anything added after it still runs inside this static constructor, once, before UJP
            // is first used.
            EY(new DJP(IAP.O(48321), 2)
            {
                Params = new List<OJP>
                {
                    new OJP { Type = DXP.O },
                    new OJP { Type = DXP.QY }
                }
            });
        }
    }
}
