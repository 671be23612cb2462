/*
 * Builds the static lookup data that every CoreEvaluator shares. It fills a seven-entry logical
 * sequence, an ordered array of error values, a pair of Roman numeral tables and a letter-to-value
 * map. It then creates imap, a string-keyed dictionary of Internal descriptors, just before a long
 * run of blocks. Each block builds one descriptor from a StringTable entry and optional arity
 * bounds, sets flags, attaches a per-position Param list, and passes the result to Add. All of
 * this runs in the static constructor, so it finishes before any member can read these fields. The
 * order of statements matters wherever a later block reads a field assigned earlier.
 */
namespace IxvoTran.Spreadsheet.Expressions
{
	using System;
	using System.Collections.Generic;
	using Calculating;

	internal sealed partial class CoreEvaluator : IExpressionEvaluator
	{
		/// <summary>
		/// The runtime calls this once, before the first static member access or the first
		/// instance. If any statement here throws, such as a duplicate key in char_to_int.Add, type
		/// initialization fails and every later use of CoreEvaluator raises
		/// TypeInitializationException, not just the use that hit the bad statement.
		/// </summary>
		static CoreEvaluator()
		{
			// The sequence holds seven Logical values: True at positions 0 and 6 and False at
			// positions 1 through 5. It must be assigned before the registration block that uses
			// trues as a DefaultValue. If this line moved after that block, the Param would
			// capture null, because a static readonly reference field stays null until its
			// assignment runs.
			trues = new Sequence(new Logical[] { Logical.True, Logical.False, Logical.False, Logical.False, Logical.False, Logical.False, Logical.True });
			// Index 0 is Error.Null and index 7 is Error.General, with the other six values in
			// between in this exact order. Any lookup by position depends on that order: inserting
			// a value at the front would push Error.Div0 from index 1 to index 2 and shift every
			// later entry too.
			errors = new Error[] { Error.Null, Error.Div0, Error.Value, Error.Ref, Error.Name, Error.Num, Error.NA, Error.General };

			// The values are in strictly descending order and include the six subtractive amounts
			// (900, 400, 90, 40, 9, 4) alongside the seven single-letter ones. Every whole number
			// from 1 to 3999 can therefore be written by taking the largest entry that fits, over
			// and over. For example, 1994 splits as 1000 + 900 + 90 + 4, which gives M, CM, XC,
			// IV.
			romanValues = new int[] { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
			// This array must keep the same length and order as romanValues, because a value and
			// its numeral share an index. For example, romanValues[3] is 400 and romanNumerals[3]
			// is CD, and romanValues[11] is 4 and romanNumerals[11] is IV. Reordering only one of
			// the two arrays would silently pair amounts with the wrong letters.
			romanNumerals = new string[] { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };

			// Only the seven single letters are mapped; the two-letter subtractive forms live only
			// in romanNumerals. The dictionary uses the default char comparer, so lookups are
			// case-sensitive: 'X' finds 10, but 'x' finds no key.
			char_to_int = new Dictionary<char, int>();
			// Dictionary.Add throws ArgumentException on a repeated key. Adding a second entry for
			// any of these letters would therefore abort the static constructor rather than
			// overwrite the first value.
			char_to_int.Add('I', 1);
			char_to_int.Add('V', 5);
			char_to_int.Add('X', 10);
			char_to_int.Add('L', 50);
			char_to_int.Add('C', 100);
			char_to_int.Add('D', 500);
			char_to_int.Add('M', 1000);

			// imap must exist before the first registration block below runs. It is created
			// without a comparer, so its string keys use the default equality, which is ordinal
			// and case-sensitive: two names that differ only in letter case are different keys.
			imap = new Dictionary<string, Internal>();
			{
				// Each braced block declares its own local named function, so the same identifier
				// can be reused from block to block without a clash. The pattern is always:
				// construct with a StringTable name and optional bounds, set flags, set Params,
				// then call Add last, so the descriptor is fully configured before it is handed
				// over.
				var function = new Internal(StringTable.Get(3833), minparams: 1, maxparams: 1);
				// There is one Param entry for the one position allowed by minparams 1 and
				// maxparams 1; its Type is Types.Number. Many single-argument blocks below repeat
				// this exact shape, differing only in the StringTable entry.
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(3754), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(3459), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				// No minparams or maxparams are passed, so the arity comes from whatever the
				// Internal constructor supplies when they are omitted. Instead of a Params list,
				// the descriptor is flagged IsAggregate, with Types.Logical as its
				// AggregateParamType.
				var function = new Internal(StringTable.Get(3447));
				function.IsAggregate = true;
				function.AggregateParamType = Types.Logical;
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(945), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(938), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(796), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(1261), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				// Both bounds are 2, so neither argument is optional by count. Even so, each of
				// the two Number Params also carries Number.Zero as its DefaultValue; the bounds
				// and the defaults are set independently of each other.
				var function = new Internal(StringTable.Get(1250), minparams: 2, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
				};
				Add(function);
			}

			{
				// This aggregate registration sets a lower bound of one argument but passes no
				// upper bound, and leaves AggregateParamType unset.
				var function = new Internal(StringTable.Get(1174), minparams: 1);
				function.IsAggregate = true;
				Add(function);
			}

			{
				// EvaluateParams is false, and positions 0 and 2 are non-scalar Sequences whose
				// elements are Types.Reference, with a Criterion in between. The range is 2 to 3,
				// so the third position is optional by count, but it has no DefaultValue set here.
				var function = new Internal(StringTable.Get(1208), minparams: 2, maxparams: 3);
				function.EvaluateParams = false;
				function.Params = new List<Param>
				{
					new Param { Type = Types.Sequence, ElementType = Types.Reference, IsScalar = false },
					new Param { Type = Types.Criterion },
					new Param { Type = Types.Sequence, ElementType = Types.Reference, IsScalar = false },
				};
				Add(function);
			}

			{
				// At least two arguments are required, with no upper bound passed. The Params list
				// describes only position 0, as a Number, and EvaluateParams is false.
				var function = new Internal(StringTable.Get(1189), minparams: 2);
				function.EvaluateParams = false;
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				// This block sets IsVolatile and IsInvariant together and turns off
				// EvaluateParams. The single Param is marked non-scalar but given no Type.
				var function = new Internal(StringTable.Get(1113), minparams: 1, maxparams: 1);
				function.IsVolatile = true;
				function.IsInvariant = true;
				function.EvaluateParams = false;
				function.Params = new List<Param> { new Param { IsScalar = false } };
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(1097), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(1047), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				// Four settings are combined here: aggregate with Types.Numeric as the
				// AggregateParamType, StrictAggregate off and PropagatesErrors off. No arity
				// bounds are passed.
				var function = new Internal(StringTable.Get(63685));
				function.IsAggregate = true;
				function.AggregateParamType = Types.Numeric;
				function.StrictAggregate = false;
				function.PropagatesErrors = false;
				Add(function);
			}

			{
				// This aggregate also turns PropagatesErrors off, but it leaves AggregateParamType
				// and StrictAggregate at whatever Internal starts with.
				var function = new Internal(StringTable.Get(63722));
				function.IsAggregate = true;
				function.PropagatesErrors = false;
				Add(function);
			}

			{
				// The only setting changed is EvaluateParams = false; there are no bounds and no
				// Params list.
				var function = new Internal(StringTable.Get(63633));
				function.EvaluateParams = false;
				Add(function);
			}

			{
				// Exactly two arguments are required: a Sequence at position 0 and a Criterion at
				// position 1. EvaluateParams is off.
				var function = new Internal(StringTable.Get(63666), minparams: 2, maxparams: 2);
				function.EvaluateParams = false;
				function.Params = new List<Param>
				{
					new Param { Type = Types.Sequence },
					new Param { Type = Types.Criterion },
				};
				Add(function);
			}

			{
				// The two Params are the same as in the previous block, but only a minimum of 2 is
				// passed and no maximum, so the arity range differs while the first two positions
				// are described identically.
				var function = new Internal(StringTable.Get(63583), minparams: 2);
				function.EvaluateParams = false;
				function.Params = new List<Param>
				{
					new Param { Type = Types.Sequence },
					new Param { Type = Types.Criterion },
				};
				Add(function);
			}

			{
				// Exactly three Number arguments are required, and none of them has a
				// DefaultValue.
				var function = new Internal(StringTable.Get(63557), minparams: 3, maxparams: 3);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number },
					new Param { Type = Types.Number },
					new Param { Type = Types.Number },
				};
				Add(function);
			}

			{
				// Positions 0 and 1 are Types.Date and position 2 is Types.Text; all three are
				// required by the 3..3 bounds.
				var function = new Internal(StringTable.Get(63552), minparams: 3, maxparams: 3);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Date },
					new Param { Type = Types.Date },
					new Param { Type = Types.Text },
				};
				Add(function);
			}

			{
				// The range is 2 to 3, and only the optional third position, a Number, carries a
				// DefaultValue (Number.Zero). The two Date positions have no default.
				var function = new Internal(StringTable.Get(63596), minparams: 2, maxparams: 3);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Date },
					new Param { Type = Types.Date },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
				};
				Add(function);
			}

			{
				// No bounds are passed. The Params are non-scalar, then a default Param with
				// nothing set, then non-scalar again. Several later blocks repeat this same
				// three-Param pattern, differing only in the StringTable entry.
				var function = new Internal(StringTable.Get(63588));
				function.Params = new List<Param>
				{
					new Param { IsScalar = false },
					new Param(),
					new Param { IsScalar = false },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(63515), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Date } };
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(63550));
				function.Params = new List<Param>
				{
					new Param { IsScalar = false },
					new Param(),
					new Param { IsScalar = false },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(63543));
				function.Params = new List<Param>
				{
					new Param { IsScalar = false },
					new Param(),
					new Param { IsScalar = false },
				};
				Add(function);
			}

			{
				// Arguments four and five are optional by count (range 4 to 5). The fifth, a
				// Number, defaults to new Number(2), while the first two positions take
				// Types.Numeric rather than Types.Number.
				var function = new Internal(StringTable.Get(63530), minparams: 4, maxparams: 5);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Numeric },
					new Param { Type = Types.Numeric },
					new Param { Type = Types.Number },
					new Param { Type = Types.Number },
					new Param { Type = Types.Number, DefaultValue = new Number(2) },
				};
				Add(function);
			}

			{
				// This has the same shape as the previous block: two Numeric, two Number and an
				// optional fifth Number. The only difference is the fifth DefaultValue, which is
				// new Number(12) instead of 2.
				var function = new Internal(StringTable.Get(64521), minparams: 4, maxparams: 5);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Numeric },
					new Param { Type = Types.Numeric },
					new Param { Type = Types.Number },
					new Param { Type = Types.Number },
					new Param { Type = Types.Number, DefaultValue = new Number(12) },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(64518), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(64568));
				function.Params = new List<Param>
				{
					new Param { IsScalar = false },
					new Param(),
					new Param { IsScalar = false },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(62418));
				function.Params = new List<Param>
				{
					new Param { IsScalar = false },
					new Param(),
					new Param { IsScalar = false },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(62299));
				function.Params = new List<Param>
				{
					new Param { IsScalar = false },
					new Param(),
					new Param { IsScalar = false },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(62228));
				function.Params = new List<Param>
				{
					new Param { IsScalar = false },
					new Param(),
					new Param { IsScalar = false },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(62271));
				function.Params = new List<Param>
				{
					new Param { IsScalar = false },
					new Param(),
					new Param { IsScalar = false },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(62251));
				function.Params = new List<Param>
				{
					new Param { IsScalar = false },
					new Param(),
					new Param { IsScalar = false },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(62200));
				function.Params = new List<Param>
				{
					new Param { IsScalar = false },
					new Param(),
					new Param { IsScalar = false },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(62129));
				function.Params = new List<Param>
				{
					new Param { IsScalar = false },
					new Param(),
					new Param { IsScalar = false },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(62036));
				function.Params = new List<Param>
				{
					new Param { IsScalar = false },
					new Param(),
					new Param { IsScalar = false },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(62030), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				// Both Text positions default to Text.Empty, even though the 2..2 bounds make both
				// arguments required by count.
				var function = new Internal(StringTable.Get(62025), minparams: 2, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Text, DefaultValue = Text.Empty },
					new Param { Type = Types.Text, DefaultValue = Text.Empty },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(62019), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(62079), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			// The function is registered bare, with both bounds at 0, no Params and no flags.
			Add(new Internal(StringTable.Get(62074), minparams: 0, maxparams: 0));

			{
				// A call with two Text arguments leaves the third position, a Number, at its
				// DefaultValue of Number.One; a call with three supplies it.
				var function = new Internal(StringTable.Get(62068), minparams: 2, maxparams: 3);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Text },
					new Param { Type = Types.Text },
					new Param { Type = Types.Number, DefaultValue = Number.One },
				};
				Add(function);
			}

			{
				// Only the first Number is required (range 1 to 3). The second position defaults
				// to new Number(2) and the third, a Logical, defaults to Logical.False.
				var function = new Internal(StringTable.Get(62063), minparams: 1, maxparams: 3);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number },
					new Param { Type = Types.Number, DefaultValue = new Number(2) },
					new Param { Type = Types.Logical, DefaultValue = Logical.False },
				};
				Add(function);
			}

			{
				// The range is 3 to 5, with positions typed Numeric, Number, Numeric, Numeric and
				// Number. Only the two optional tail positions have defaults, both Number.Zero.
				// The same five-Param shape is registered again in two later blocks.
				var function = new Internal(StringTable.Get(62052), minparams: 3, maxparams: 5);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Numeric },
					new Param { Type = Types.Number },
					new Param { Type = Types.Numeric },
					new Param { Type = Types.Numeric, DefaultValue = Number.Zero },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
				};
				Add(function);
			}

			{
				// EvaluateParams is off. Position 0 is marked IsScalar = true with no Type,
				// position 1 is a Sequence, position 2 a Number, and the optional fourth position
				// is a Logical defaulting to Logical.True. A later block repeats this layout
				// exactly.
				var function = new Internal(StringTable.Get(62008), minparams: 3, maxparams: 4);
				function.EvaluateParams = false;
				function.Params = new List<Param>
				{
					new Param { IsScalar = true },
					new Param { Type = Types.Sequence },
					new Param { Type = Types.Number },
					new Param { Type = Types.Logical, DefaultValue = Logical.True },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(61993), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Time } };
				Add(function);
			}

			{
				// Parameters 2 and 3 set MissingValue to Text.Empty rather than DefaultValue.
				// Param has both properties, and this block uses only MissingValue for them, while
				// the first position uses DefaultValue (Logical.False).
				var function = new Internal(StringTable.Get(61911), minparams: 1, maxparams: 3);
				function.EvaluateParams = false;
				function.Params = new List<Param>
				{
					new Param { Type = Types.Logical, DefaultValue = Logical.False },
					new Param { MissingValue = Text.Empty },
					new Param { MissingValue = Text.Empty },
				};
				Add(function);
			}

			{
				// A Sequence is followed by two optional Number positions, both defaulting to
				// Number.Zero. EvaluateParams is off.
				var function = new Internal(StringTable.Get(61837), minparams: 1, maxparams: 3);
				function.EvaluateParams = false;
				function.Params = new List<Param>
				{
					new Param { Type = Types.Sequence },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(61886), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				// Position 0 is a Sequence whose ElementType is Types.Numeric. The optional second
				// position is Numeric and defaults to new Number(0.1), a fractional default rather
				// than one of the Number constants.
				var function = new Internal(StringTable.Get(61873), minparams: 1, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Sequence, ElementType = Types.Numeric },
					new Param { Type = Types.Numeric, DefaultValue = new Number(0.1) },
				};
				Add(function);
			}

			// This registration fixes the arity at exactly one argument and sets nothing else, so
			// the Param settings for that argument are left to whatever Internal starts with.
			Add(new Internal(StringTable.Get(61860), minparams: 1, maxparams: 1));

			{
				// PropagatesErrors is turned off for this single-argument function with no Params.
				// Neighbouring single-argument registrations differ only in whether they include
				// this line.
				var function = new Internal(StringTable.Get(63126), minparams: 1, maxparams: 1);
				function.PropagatesErrors = false;
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(63159), minparams: 1, maxparams: 1);
				function.PropagatesErrors = false;
				Add(function);
			}

			// This is the same 1..1 registration as the blocks around it, but without the
			// PropagatesErrors change.
			Add(new Internal(StringTable.Get(63137), minparams: 1, maxparams: 1));

			{
				// This block follows the 1..1 pattern with PropagatesErrors off, as in the earlier
				// blocks that set it.
				var function = new Internal(StringTable.Get(63061), minparams: 1, maxparams: 1);
				function.PropagatesErrors = false;
				Add(function);
			}

			// These three consecutive lines register single-argument functions bare, with no flags
			// and no Params.
			Add(new Internal(StringTable.Get(63056), minparams: 1, maxparams: 1));
			Add(new Internal(StringTable.Get(63046), minparams: 1, maxparams: 1));
			Add(new Internal(StringTable.Get(63089), minparams: 1, maxparams: 1));

			{
				// Only the first argument is required; when it is supplied alone, the second
				// position, a Number, falls back to Number.One. The Text position itself also
				// carries Text.Empty as its DefaultValue.
				var function = new Internal(StringTable.Get(63005), minparams: 1, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Text, DefaultValue = Text.Empty },
					new Param { Type = Types.Number, DefaultValue = Number.One },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(62989), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Text } };
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(62979), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				// The optional second Number defaults to new Number(10), so a one-argument call
				// carries 10 in that position.
				var function = new Internal(StringTable.Get(63027), minparams: 1, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number },
					new Param { Type = Types.Number, DefaultValue = new Number(10) },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(63012), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(62933), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Text } };
				Add(function);
			}

			{
				// EvaluateParams is off, and position 0 is marked IsScalar = true with no Type.
				// When only two arguments are given, the third position, a Number, takes
				// Number.One.
				var function = new Internal(StringTable.Get(62920), minparams: 2, maxparams: 3);
				function.EvaluateParams = false;
				function.Params = new List<Param>
				{
					new Param { IsScalar = true },
					new Param { Type = Types.Sequence },
					new Param { Type = Types.Number, DefaultValue = Number.One },
				};
				Add(function);
			}

			{
				// This is a non-strict aggregate with at least one argument required and no upper
				// bound passed.
				var function = new Internal(StringTable.Get(62968), minparams: 1);
				function.IsAggregate = true;
				function.StrictAggregate = false;
				Add(function);
			}

			{
				// Both bounds are 3, yet positions 1 and 2 still carry defaults of Number.One and
				// Number.Zero.
				var function = new Internal(StringTable.Get(62945), minparams: 3, maxparams: 3);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Text },
					new Param { Type = Types.Number, DefaultValue = Number.One },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
				};
				Add(function);
			}

			{
				// This uses the same settings as the earlier non-strict aggregate: minimum 1,
				// IsAggregate set and StrictAggregate off.
				var function = new Internal(StringTable.Get(62874), minparams: 1);
				function.IsAggregate = true;
				function.StrictAggregate = false;
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(62854), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Time } };
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(62896), minparams: 2, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number },
					new Param { Type = Types.Number },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(62564), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Date } };
				Add(function);
			}

			// These two adjacent registrations are bare: one takes exactly one argument and the
			// other takes none.
			Add(new Internal(StringTable.Get(62484), minparams: 1, maxparams: 1));
			Add(new Internal(StringTable.Get(62482), minparams: 0, maxparams: 0));

			{
				var function = new Internal(StringTable.Get(62469), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Logical } };
				Add(function);
			}

			{
				// IsVolatile is the only flag on this zero-argument function. Two later
				// zero-argument registrations set it the same way.
				var function = new Internal(StringTable.Get(62465), minparams: 0, maxparams: 0);
				function.IsVolatile = true;
				Add(function);
			}

			{
				// The three required positions and both optional ones are all Types.Number, and
				// the optional ones default to Number.Zero.
				var function = new Internal(StringTable.Get(62519), minparams: 3, maxparams: 5);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number },
					new Param { Type = Types.Number },
					new Param { Type = Types.Number },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
				};
				Add(function);
			}

			{
				// The bounds allow from 2 up to 31 arguments, but the list has only two Params: a
				// Numeric, then a Sequence whose elements are Numeric.
				var function = new Internal(StringTable.Get(62502), minparams: 2, maxparams: 31);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Numeric },
					new Param { Type = Types.Sequence, ElementType = Types.Numeric },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(60381), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				// This block has the same settings as the earlier Logical aggregate: no bounds,
				// IsAggregate set and AggregateParamType Types.Logical.
				var function = new Internal(StringTable.Get(60377));
				function.IsAggregate = true;
				function.AggregateParamType = Types.Logical;
				Add(function);
			}

			Add(new Internal(StringTable.Get(60374), minparams: 0, maxparams: 0));

			{
				// This repeats the Numeric, Number, Numeric, Numeric, Number layout with
				// Number.Zero defaults on the two optional tail positions.
				var function = new Internal(StringTable.Get(60361), minparams: 3, maxparams: 5);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Numeric },
					new Param { Type = Types.Number },
					new Param { Type = Types.Numeric },
					new Param { Type = Types.Numeric, DefaultValue = Number.Zero },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
				};
				Add(function);
			}

			{
				// The second Number defaults to Number.Zero, even though the 2..2 bounds make it
				// required by count.
				var function = new Internal(StringTable.Get(60357), minparams: 2, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
				};
				Add(function);
			}

			{
				// This aggregate requires at least one argument and passes no upper bound.
				var function = new Internal(StringTable.Get(60413), minparams: 1);
				function.IsAggregate = true;
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(60394), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Text } };
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(60387), minparams: 3, maxparams: 5);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Numeric },
					new Param { Type = Types.Number },
					new Param { Type = Types.Numeric },
					new Param { Type = Types.Numeric, DefaultValue = Number.Zero },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(60309), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				// Up to six arguments are accepted. Position 5 defaults to new Number(0.1), as in
				// the earlier Sequence-based block, and positions 3 and 4 default to Number.Zero.
				var function = new Internal(StringTable.Get(61395), minparams: 3, maxparams: 6);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number },
					new Param { Type = Types.Numeric },
					new Param { Type = Types.Numeric },
					new Param { Type = Types.Numeric, DefaultValue = Number.Zero },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
					new Param { Type = Types.Numeric, DefaultValue = new Number(0.1) },
				};
				Add(function);
			}

			{
				// All four positions carry defaults (Text.Empty, Number.Zero, Number.Zero,
				// Text.Empty), while the 4..4 bounds still require four arguments by count.
				var function = new Internal(StringTable.Get(61379), minparams: 4, maxparams: 4);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Text, DefaultValue = Text.Empty },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
					new Param { Type = Types.Text, DefaultValue = Text.Empty },
				};
				Add(function);
			}

			{
				// This is a two-position version of the same shape: Text with a Text.Empty
				// default, then Number with a Number.Zero default, and exactly two arguments.
				var function = new Internal(StringTable.Get(61423), minparams: 2, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Text, DefaultValue = Text.Empty },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(60571), minparams: 1, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Text, DefaultValue = Text.Empty },
					new Param { Type = Types.Number, DefaultValue = Number.One },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(59167), minparams: 1, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
				};
				Add(function);
			}

			{
				// This block repeats the earlier volatile-and-invariant layout: EvaluateParams is
				// off and there is a single untyped non-scalar Param.
				var function = new Internal(StringTable.Get(59161), minparams: 1, maxparams: 1);
				function.IsVolatile = true;
				function.IsInvariant = true;
				function.EvaluateParams = false;
				function.Params = new List<Param> { new Param { IsScalar = false } };
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(59156), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Time } };
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(59149), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(59145), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				// Position 1 sets MissingValue to Number.Zero instead of a DefaultValue. The other
				// two positions have neither, and all three are required by the 3..3 bounds.
				var function = new Internal(StringTable.Get(59195), minparams: 3, maxparams: 3);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Numeric },
					new Param { Type = Types.Numeric, MissingValue = Number.Zero },
					new Param { Type = Types.Number },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(59188), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(59181));
				function.IsAggregate = true;
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(59170));
				function.IsAggregate = true;
				Add(function);
			}

			{
				// Three Text positions default to Text.Empty. The optional fourth position, a
				// Number, has no DefaultValue, so nothing here supplies a value when it is
				// omitted.
				var function = new Internal(StringTable.Get(57209), minparams: 3, maxparams: 4);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Text, DefaultValue = Text.Empty },
					new Param { Type = Types.Text, DefaultValue = Text.Empty },
					new Param { Type = Types.Text, DefaultValue = Text.Empty },
					new Param { Type = Types.Number },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(57184), minparams: 1);
				function.IsAggregate = true;
				Add(function);
			}

			{
				// This uses the same Reference-Sequence, Criterion, Reference-Sequence layout and
				// 2..3 range as the earlier block with EvaluateParams off.
				var function = new Internal(StringTable.Get(57102), minparams: 2, maxparams: 3);
				function.EvaluateParams = false;
				function.Params = new List<Param>
				{
					new Param { Type = Types.Sequence, ElementType = Types.Reference, IsScalar = false },
					new Param { Type = Types.Criterion },
					new Param { Type = Types.Sequence, ElementType = Types.Reference, IsScalar = false },
				};
				Add(function);
			}

			{
				// At least three arguments are required, with no upper bound. The first two
				// positions are non-scalar Reference Sequences and the third is a Criterion, which
				// reverses the order used in the two-to-three-argument blocks.
				var function = new Internal(StringTable.Get(57144), minparams: 3);
				function.EvaluateParams = false;
				function.Params = new List<Param>
				{
					new Param { Type = Types.Sequence, ElementType = Types.Reference, IsScalar = false },
					new Param { Type = Types.Sequence, ElementType = Types.Reference, IsScalar = false },
					new Param { Type = Types.Criterion },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(57054), minparams: 4, maxparams: 4);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Numeric },
					new Param { Type = Types.Numeric },
					new Param { Type = Types.Number },
					new Param { Type = Types.Number },
				};
				Add(function);
			}

			Add(new Internal(StringTable.Get(57031), minparams: 1, maxparams: 1));

			{
				var function = new Internal(StringTable.Get(57078), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(57066), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				// All three Numbers default to Number.Zero, even though the bounds require exactly
				// three arguments.
				var function = new Internal(StringTable.Get(57061), minparams: 3, maxparams: 3);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
				};
				Add(function);
			}

			{
				// This is the second zero-argument registration marked IsVolatile.
				var function = new Internal(StringTable.Get(56976), minparams: 0, maxparams: 0);
				function.IsVolatile = true;
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(56558), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Text } };
				Add(function);
			}

			Add(new Internal(StringTable.Get(56553), minparams: 0, maxparams: 0));

			{
				var function = new Internal(StringTable.Get(56546), minparams: 1, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(56471), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Text } };
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(56457), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Text } };
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(56493));
				function.IsAggregate = true;
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(56480));
				function.IsAggregate = true;
				Add(function);
			}

			{
				// This block is identical in layout to the earlier one: a scalar, a Sequence, a
				// Number, and a Logical defaulting to True, with EvaluateParams off.
				var function = new Internal(StringTable.Get(56406), minparams: 3, maxparams: 4);
				function.EvaluateParams = false;
				function.Params = new List<Param>
				{
					new Param { IsScalar = true },
					new Param { Type = Types.Sequence },
					new Param { Type = Types.Number },
					new Param { Type = Types.Logical, DefaultValue = Logical.True },
				};
				Add(function);
			}

			{
				// A Date is required; the second position, a Number, defaults to Number.One when
				// only one argument is supplied.
				var function = new Internal(StringTable.Get(56391), minparams: 1, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Date },
					new Param { Type = Types.Number, DefaultValue = Number.One },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(56437), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Date } };
				Add(function);
			}

			{
				// From two to five arguments are accepted. The three optional positions default to
				// Number.One, Logical.True and Text.Empty in that order, so a call with two
				// arguments takes all three defaults.
				var function = new Internal(StringTable.Get(56422), minparams: 2, maxparams: 5);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number },
					new Param { Type = Types.Number },
					new Param { Type = Types.Number, DefaultValue = Number.One },
					new Param { Type = Types.Logical, DefaultValue = Logical.True },
					new Param { Type = Types.Text, DefaultValue = Text.Empty },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(56346), minparams: 1, maxparams: 3);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number },
					new Param { Type = Types.Number, DefaultValue = Number.One },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(53852), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(53558), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Text } };
				Add(function);
			}

			{
				// Zero or one argument is accepted. The single Param is a non-scalar Reference
				// with no DefaultValue set, and IsInvariant is turned on.
				var function = new Internal(StringTable.Get(53553), minparams: 0, maxparams: 1);
				function.IsInvariant = true;
				function.Params = new List<Param> { new Param { Type = Types.Reference, IsScalar = false } };
				Add(function);
			}

			{
				// EvaluateParams is off and at least one argument is required; there is no Params
				// list and no upper bound.
				var function = new Internal(StringTable.Get(53546), minparams: 1);
				function.EvaluateParams = false;
				Add(function);
			}

			{
				// This is a non-strict aggregate whose AggregateParamType is Types.Text, with no
				// bounds passed.
				var function = new Internal(StringTable.Get(53447));
				function.IsAggregate = true;
				function.AggregateParamType = Types.Text;
				function.StrictAggregate = false;
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(53321), minparams: 2, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Date },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(53313), minparams: 1, maxparams: 3);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number },
					new Param { Type = Types.Number, DefaultValue = Number.One },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
				};
				Add(function);
			}

			{
				// This aggregate has AggregateParamType Types.Numeric and a minimum of one
				// argument. It keeps StrictAggregate and PropagatesErrors at their starting
				// values, unlike the earlier Numeric aggregate that changed both.
				var function = new Internal(StringTable.Get(53371), minparams: 1);
				function.IsAggregate = true;
				function.AggregateParamType = Types.Numeric;
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(53367), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(53360), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(53354), minparams: 1);
				function.IsAggregate = true;
				function.AggregateParamType = Types.Numeric;
				Add(function);
			}

			{
				// The third position sets DefaultValue = null explicitly, so omitting it leaves a
				// null default rather than an empty Sequence. Position 0 is scalar and untyped,
				// and EvaluateParams is off.
				var function = new Internal(StringTable.Get(53350), minparams: 2, maxparams: 3);
				function.EvaluateParams = false;
				function.Params = new List<Param>
				{
					new Param { IsScalar = true },
					new Param { Type = Types.Sequence },
					new Param { Type = Types.Sequence, DefaultValue = null },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(53279), minparams: 1);
				function.IsAggregate = true;
				Add(function);
			}

			{
				// Both arguments are required and both are typed Types.Matrix and marked
				// non-scalar.
				var function = new Internal(StringTable.Get(53272), minparams: 2, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Matrix, IsScalar = false },
					new Param { Type = Types.Matrix, IsScalar = false },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(53266), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(53260), minparams: 2, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number },
					new Param { Type = Types.Number },
				};
				Add(function);
			}

			{
				// From two to four arguments are accepted: two Dates, then a Sequence of Dates and
				// a Sequence of Logicals. Neither optional Sequence has a DefaultValue, unlike the
				// similar later block that defaults them to Sequence.Empty and trues.
				var function = new Internal(StringTable.Get(53253), minparams: 2, maxparams: 4);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Date },
					new Param { Type = Types.Date },
					new Param { Type = Types.Sequence, ElementType = Types.Date },
					new Param { Type = Types.Sequence, ElementType = Types.Logical },
				};
				Add(function);
			}

			{
				// This block sets both IsVolatile and IsDynamic. Position 0 is a non-scalar
				// Reference, two Numbers are required, and the last two Numbers default to null
				// with AllowNullValue = true, so a null in those positions is allowed by the
				// descriptor.
				var function = new Internal(StringTable.Get(53298), minparams: 3, maxparams: 5);
				function.IsVolatile = true;
				function.IsDynamic = true;
				function.Params = new List<Param>
				{
					new Param { Type = Types.Reference, IsScalar = false },
					new Param { Type = Types.Number },
					new Param { Type = Types.Number },
					new Param { Type = Types.Number, DefaultValue = null, AllowNullValue = true },
					new Param { Type = Types.Number, DefaultValue = null, AllowNullValue = true },
				};
				Add(function);
			}

			{
				// This block and the next two share one shape: exactly two Number arguments, each
				// defaulting to Number.Zero.
				var function = new Internal(StringTable.Get(53287), minparams: 2, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(53280), minparams: 2, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(55250), minparams: 2, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
				};
				Add(function);
			}

			{
				// This is the third zero-argument function flagged IsVolatile.
				var function = new Internal(StringTable.Get(55238), minparams: 0, maxparams: 0);
				function.IsVolatile = true;
				Add(function);
			}

			{
				// IsVolatile is set on a function that takes exactly two Number arguments, each
				// defaulting to Number.Zero, the same parameter shape as the three blocks before
				// it.
				var function = new Internal(StringTable.Get(55233), minparams: 2, maxparams: 2);
				function.IsVolatile = true;
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
				};
				Add(function);
			}

			{
				// At least one argument is required, with no upper bound passed; only position 0
				// is described, as a Number.
				var function = new Internal(StringTable.Get(55285), minparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(55279), minparams: 1, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(55195), minparams: 1, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
				};
				Add(function);
			}

			{
				// This repeats the optional non-scalar Reference layout with IsInvariant on and
				// arity 0 to 1.
				var function = new Internal(StringTable.Get(55187), minparams: 0, maxparams: 1);
				function.IsInvariant = true;
				function.Params = new List<Param> { new Param { Type = Types.Reference, IsScalar = false } };
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(55174), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(55221), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				// Positions 0 and 1 are Number and position 2 is Numeric; all three are required.
				var function = new Internal(StringTable.Get(55205), minparams: 3, maxparams: 3);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number },
					new Param { Type = Types.Number },
					new Param { Type = Types.Numeric },
				};
				Add(function);
			}

			{
				// Unlike the other aggregate registrations here, this one also has a Params list:
				// a Number followed by a Sequence of Numeric. It also turns off EvaluateParams and
				// requires at least two arguments.
				var function = new Internal(StringTable.Get(55119), minparams: 2);
				function.EvaluateParams = false;
				function.IsAggregate = true;
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number },
					new Param { Type = Types.Sequence, ElementType = Types.Numeric },
				};
				Add(function);
			}

			{
				// EvaluateParams is off and at least one argument is required; nothing else is
				// configured.
				var function = new Internal(StringTable.Get(55163), minparams: 1);
				function.EvaluateParams = false;
				Add(function);
			}

			{
				// This aggregate gives an explicit upper bound of 30 arguments and a lower bound
				// of 1.
				var function = new Internal(StringTable.Get(55139), minparams: 1, maxparams: 30);
				function.IsAggregate = true;
				Add(function);
			}

			{
				// This is another single-argument registration with PropagatesErrors off and no
				// Params.
				var function = new Internal(StringTable.Get(55063), minparams: 1, maxparams: 1);
				function.PropagatesErrors = false;
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(55051), minparams: 1, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Date },
					new Param { Type = Types.Number, DefaultValue = Number.One },
				};
				Add(function);
			}

			{
				// The optional third and fourth positions default to Sequence.Empty and to trues.
				// This block is why trues must be assigned at the top of the constructor: the
				// Param object stores the field's current value when it is built here.
				var function = new Internal(StringTable.Get(55043), minparams: 2, maxparams: 4);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Date },
					new Param { Type = Types.Number },
					new Param { Type = Types.Sequence, ElementType = Types.Date, DefaultValue = Sequence.Empty },
					new Param { Type = Types.Sequence, ElementType = Types.Logical, DefaultValue = trues },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(55099), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Text } };
				Add(function);
			}

			{
				// The optional third Number has DefaultValue = null explicitly, and, unlike the
				// earlier null-default Numbers, it does not set AllowNullValue.
				var function = new Internal(StringTable.Get(55092), minparams: 2, maxparams: 3);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number },
					new Param { Type = Types.Number },
					new Param { Type = Types.Number, DefaultValue = null },
				};
				Add(function);
			}

			{
				// A Text and a Number are both required, with no defaults.
				var function = new Internal(StringTable.Get(55087), minparams: 2, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Text },
					new Param { Type = Types.Number },
				};
				Add(function);
			}

			Add(new Internal(StringTable.Get(55079), minparams: 1, maxparams: 1));

			{
				// Position 0 is a Param with nothing set, and the optional second Number defaults
				// to null. Several later blocks use this same two-Param pattern.
				var function = new Internal(StringTable.Get(55002), minparams: 1, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param(),
					new Param { Type = Types.Number, DefaultValue = null },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(54987), minparams: 1, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param(),
					new Param { Type = Types.Number, DefaultValue = null },
				};
				Add(function);
			}

			{
				// This block and the next four each require exactly two Number arguments with no
				// defaults.
				var function = new Internal(StringTable.Get(54278), minparams: 2, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number },
					new Param { Type = Types.Number },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(54335), minparams: 2, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number },
					new Param { Type = Types.Number },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(54325), minparams: 2, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number },
					new Param { Type = Types.Number },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(52189), minparams: 2, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number },
					new Param { Type = Types.Number },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(52208), minparams: 2, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number },
					new Param { Type = Types.Number },
				};
				Add(function);
			}

			{
				// Two Date arguments are required, with no defaults.
				var function = new Internal(StringTable.Get(51983), minparams: 2, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Date },
					new Param { Type = Types.Date },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(52026), minparams: 1, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param(),
					new Param { Type = Types.Number, DefaultValue = null },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(52018), minparams: 1, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param(),
					new Param { Type = Types.Number, DefaultValue = null },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(52010), minparams: 1, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param(),
					new Param { Type = Types.Number, DefaultValue = null },
				};
				Add(function);
			}

			{
				// The second Number defaults to Number.Zero when the caller passes only one
				// argument.
				var function = new Internal(StringTable.Get(52002), minparams: 1, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
				};
				Add(function);
			}

			{
				// A Date is required; the optional Number after it defaults to Number.Zero,
				// whereas the earlier Date-plus-Number blocks default it to Number.One.
				var function = new Internal(StringTable.Get(51956), minparams: 1, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Date },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
				};
				Add(function);
			}

			{
				// This is a single-argument registration with PropagatesErrors off.
				var function = new Internal(StringTable.Get(51862), minparams: 1, maxparams: 1);
				function.PropagatesErrors = false;
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(51898), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Number } };
				Add(function);
			}

			{
				// The one required argument is typed Types.Reference, without setting IsScalar.
				var function = new Internal(StringTable.Get(51800), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Reference } };
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(51780), minparams: 1, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Number },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
				};
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(51826), minparams: 1, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param(),
					new Param { Type = Types.Number, DefaultValue = null },
				};
				Add(function);
			}

			Add(new Internal(StringTable.Get(51808), minparams: 1, maxparams: 1));

			{
				var function = new Internal(StringTable.Get(51718), minparams: 1, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param(),
					new Param { Type = Types.Number, DefaultValue = null },
				};
				Add(function);
			}

			{
				// The optional second Text uses MissingValue = Text.Empty instead of DefaultValue.
				var function = new Internal(StringTable.Get(51760), minparams: 1, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Text },
					new Param { Type = Types.Text, MissingValue = Text.Empty },
				};
				Add(function);
			}

			{
				// EvaluateParams is off with a 1..2 range and no Params. The next block is
				// configured identically apart from its name.
				var function = new Internal(StringTable.Get(51656), minparams: 1, maxparams: 2);
				function.EvaluateParams = false;
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(51693), minparams: 1, maxparams: 2);
				function.EvaluateParams = false;
				Add(function);
			}

			{
				// IsVolatile and IsDynamic are both set, as in the earlier Reference-offset block,
				// but here the single required argument is Text.
				var function = new Internal(StringTable.Get(51470), minparams: 1, maxparams: 1);
				function.IsVolatile = true;
				function.IsDynamic = true;
				function.Params = new List<Param> { new Param { Type = Types.Text } };
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(51457), minparams: 1, maxparams: 1);
				function.Params = new List<Param> { new Param { Type = Types.Reference } };
				Add(function);
			}

			{
				// IsInvariant is set with EvaluateParams off and an untyped non-scalar Param, as
				// in the volatile pair above, but IsVolatile is not set.
				var function = new Internal(StringTable.Get(51507), minparams: 1, maxparams: 1);
				function.IsInvariant = true;
				function.EvaluateParams = false;
				function.Params = new List<Param> { new Param { IsScalar = false } };
				Add(function);
			}

			{
				// This non-strict aggregate has a minimum of one argument; the next block is the
				// same without the minimum.
				var function = new Internal(StringTable.Get(51495), minparams: 1);
				function.IsAggregate = true;
				function.StrictAggregate = false;
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(51422));
				function.IsAggregate = true;
				function.StrictAggregate = false;
				Add(function);
			}

			{
				var function = new Internal(StringTable.Get(51412), minparams: 1, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param(),
					new Param { Type = Types.Number, DefaultValue = null },
				};
				Add(function);
			}

			Add(new Internal(StringTable.Get(51397), minparams: 1, maxparams: 1));

			{
				var function = new Internal(StringTable.Get(51451), minparams: 1, maxparams: 2);
				function.Params = new List<Param>
				{
					new Param(),
					new Param { Type = Types.Number, DefaultValue = null },
				};
				Add(function);
			}

			{
				// The third Number defaults to Number.One, giving the same Text, Text, Number
				// layout and 2..3 range as the earlier block.
				var function = new Internal(StringTable.Get(51441), minparams: 2, maxparams: 3);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Text },
					new Param { Type = Types.Text },
					new Param { Type = Types.Number, DefaultValue = Number.One },
				};
				Add(function);
			}

			{
				// Zero or one argument is accepted, with IsInvariant set, EvaluateParams off and
				// one untyped non-scalar Param.
				var function = new Internal(StringTable.Get(51429), minparams: 0, maxparams: 1);
				function.IsInvariant = true;
				function.EvaluateParams = false;
				function.Params = new List<Param> { new Param { IsScalar = false } };
				Add(function);
			}

			{
				// This matches the other optional Reference blocks but states DefaultValue = null
				// explicitly on the non-scalar Reference Param.
				var function = new Internal(StringTable.Get(51352), minparams: 0, maxparams: 1);
				function.IsInvariant = true;
				function.Params = new List<Param> { new Param { Type = Types.Reference, IsScalar = false, DefaultValue = null } };
				Add(function);
			}

			{
				// At least two arguments are required, with no upper bound. The Params describe
				// position 0 as Numeric and position 1 as Text.
				var function = new Internal(StringTable.Get(51342), minparams: 2);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Numeric },
					new Param { Type = Types.Text },
				};
				Add(function);
			}

			{
				// At least three arguments are required, with EvaluateParams off. The Params list
				// describes position 0 as Text and position 1 as Logical.
				var function = new Internal(StringTable.Get(51337), minparams: 3);
				function.EvaluateParams = false;
				function.Params = new List<Param>
				{
					new Param { Type = Types.Text },
					new Param { Type = Types.Logical },
				};
				Add(function);
			}

			{
				// Only the Sequence is required. A one-argument call leaves positions 1 and 2 at
				// Number.One and position 3 at Logical.False.
				var function = new Internal(StringTable.Get(51390), minparams: 1, maxparams: 4);
				function.EvaluateParams = false;
				function.Params = new List<Param>
				{
					new Param { Type = Types.Sequence },
					new Param { Type = Types.Number, DefaultValue = Number.One },
					new Param { Type = Types.Number, DefaultValue = Number.One },
					new Param { Type = Types.Logical, DefaultValue = Logical.False },
				};
				Add(function);
			}

			{
				// Two Sequences come first, then an optional scalar with no Type, and
				// EvaluateParams is off.
				var function = new Internal(StringTable.Get(51383), minparams: 2, maxparams: 3);
				function.EvaluateParams = false;
				function.Params = new List<Param>
				{
					new Param { Type = Types.Sequence },
					new Param { Type = Types.Sequence },
					new Param { IsScalar = true },
				};
				Add(function);
			}

			{
				// The two optional Logical positions after the Sequence both default to
				// Logical.False.
				var function = new Internal(StringTable.Get(51365), minparams: 1, maxparams: 3);
				function.EvaluateParams = false;
				function.Params = new List<Param>
				{
					new Param { Type = Types.Sequence },
					new Param { Type = Types.Logical, DefaultValue = Logical.False },
					new Param { Type = Types.Logical, DefaultValue = Logical.False },
				};
				Add(function);
			}

			{
				// From three to six arguments are accepted. Positions 0 and 3 are scalars with no
				// Type, positions 1 and 2 are Sequences, and the optional fifth and sixth default
				// to Number.Zero and Number.One.
				var function = new Internal(StringTable.Get(51287), minparams: 3, maxparams: 6);
				function.EvaluateParams = false;
				function.Params = new List<Param>
				{
					new Param { IsScalar = true },
					new Param { Type = Types.Sequence },
					new Param { Type = Types.Sequence },
					new Param { IsScalar = true },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
					new Param { Type = Types.Number, DefaultValue = Number.One },
				};
				Add(function);
			}

			{
				// This is the last registration: two Dates and an optional Number defaulting to
				// Number.Zero, the same layout as the earlier 2..3 Date block.
				var function = new Internal(StringTable.Get(51274), minparams: 2, maxparams: 3);
				function.Params = new List<Param>
				{
					new Param { Type = Types.Date },
					new Param { Type = Types.Date },
					new Param { Type = Types.Number, DefaultValue = Number.Zero },
				};
				Add(function);
			}
		}

		/// <summary>
		/// Being static readonly, trues can be assigned only in the static constructor above. Code
		/// elsewhere can still read it and pass it along, as the DefaultValue in the registration
		/// block does.
		/// </summary>
		internal static readonly Sequence trues;
		/// <summary>
		/// This is also readonly, so the array reference cannot be replaced after initialization,
		/// although its eight elements remain writable through the reference.
		/// </summary>
		internal static readonly Error[] errors;

		/// <summary>
		/// romanValues and romanNumerals below are not readonly; their index alignment holds only
		/// while both keep the contents assigned in the static constructor.
		/// </summary>
		internal static int[] romanValues;
		internal static string[] romanNumerals;
		/// <summary>
		/// This map is filled with the seven uppercase Roman letters during type initialization.
		/// </summary>
		internal static Dictionary<char, int> char_to_int;

		/// <summary>
		/// This is the string-keyed table of Internal descriptors created in the static constructor
		/// before any registration block runs.
		/// </summary>
		internal static Dictionary<string, Internal> imap;
	}
}
