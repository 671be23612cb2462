/*
 * Fills ZUB's static tables once and then describes a long series of entries, each a PUB named by
 * a CPK.P string, handing each one to GB as soon as it is complete. The first part builds fixed
 * lookup data: a Logical list K, an Error array P, thirteen descending integers J beside thirteen
 * strings I, a character map V for the seven Roman numeral letters, and an empty PUB dictionary W.
 * Each later block creates a PUB, optionally with one or two counts, sets flags such as
 * IsAggregate, IsVolatile or EvaluateParams, attaches SUB parameter descriptions with types and
 * defaults, and then calls GB. All of this runs in one static constructor, so the order of
 * statements is the only order there is, and K must exist before the entry near the end that uses
 * it as a default.
 */
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    internal sealed partial class ZUB : IExpressionEvaluator
    {
        /// <summary>
        /// Runs once, before the first access to a static member or the first instance of ZUB. If
        /// any statement here throws, whether a GB call or a V.Add, the runtime raises
        /// TypeInitializationException and ZUB stays unusable for the rest of the process. A
        /// failure therefore disables the whole class, not just the entry that caused it.
        /// </summary>
        static ZUB()
        {
            // Reused for every entry: each block assigns a fresh PUB, sets its properties, then
            // passes it to GB. A property line moved below the next `new PUB` would change the
            // following entry instead of the intended one.
            PUB function;

            // Seven Logical values: YB at both ends and BB at the five positions between. It is
            // assigned first because the CPK.P(9289) entry near the end uses K as a DefaultValue.
            // A static field read before its assignment here would still be null.
            K = new VQK(new Logical[]
            {
                Logical.YB, Logical.BB, Logical.BB, Logical.BB,
                Logical.BB, Logical.BB, Logical.YB
            });
            // Eight Error values in a fixed order. Each value's position is part of the array's
            // content, so reordering the list changes what any index into P returns.
            P = new Error[]
            {
                Error.WB, Error.MB, Error.DB, Error.FB, Error.XB, Error.PB,
                Error.SB, Error.QB
            };
            // Thirteen values in strictly descending order. Seven of them are the letter values
            // held in V: 1000, 500, 100, 50, 10, 5 and 1. Each of the other six is one V value
            // minus a smaller one: 900 = 1000 − 100, 400 = 500 − 100, 90 = 100 − 10, 40 = 50 − 10,
            // 9 = 10 − 1 and 4 = 5 − 1.
            J = new int[]
            {
                1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4,
                1
            };
            // Thirteen strings fetched through CPK.P, the same count as J. The ninth comes from
            // CPK.P(2709) instead of continuing the run of nearby numbers. The position in this
            // array, not the CPK.P number, fixes where each string sits.
            I = new string[]
            {
                CPK.P(11796), CPK.P(11799), CPK.P(11804), CPK.P(11807),
                CPK.P(11812), CPK.P(11815), CPK.P(11820), CPK.P(11823), CPK.P(2709),
                CPK.P(11828), CPK.P(11833), CPK.P(11836), CPK.P(11841)
            };
            // Maps the seven upper-case Roman numeral letters to their values.
            // Dictionary<char,int> compares keys exactly, so lower-case letters and all other
            // characters are absent.
            V = new Dictionary<char, int>();
            // Add throws ArgumentException on a repeated key. Because this runs inside the static
            // constructor, adding a second entry for a letter already present would stop ZUB from
            // initialising.
            V.Add('I', 1);
            V.Add('V', 5);
            V.Add('X', 10);
            V.Add('L', 50);
            V.Add('C', 100);
            V.Add('D', 500);
            // M, at 1000, is the largest value in V and equals J's first value.
            V.Add('M', 1000);
            // Created empty after the other tables and before the first GB call. Nothing in this
            // constructor adds to it directly.
            W = new Dictionary<string, PUB>();

            // The most common shape: counts 1 and 1 with one SUB typed ZQK.W and no default. Each
            // repetition below creates its own PUB and SUB, so editing one entry leaves the others
            // unchanged.
            function = new PUB(CPK.P(7555), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            // GB receives the finished object. Every setting for this entry is made before this
            // call.
            GB(function);

            function = new PUB(CPK.P(7562), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            function = new PUB(CPK.P(7571), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            // Built with only a name, so no counts are passed. It is marked aggregate with
            // AggregateParamType ZQK.I and has no Params list. The CPK.P(8399) entry is configured
            // the same way.
            function = new PUB(CPK.P(7582));
            function.IsAggregate = true;
            function.AggregateParamType = ZQK.I;
            GB(function);

            function = new PUB(CPK.P(7589), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            function = new PUB(CPK.P(7598), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            function = new PUB(CPK.P(7609), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            function = new PUB(CPK.P(7618), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            // Both counts are 2, yet both parameters still carry Number.K as DefaultValue. Every
            // SUB below that names Number.K refers to that same static member rather than to a new
            // Number.
            function = new PUB(CPK.P(7629), 2, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W, DefaultValue = Number.K },
                new SUB { Type = ZQK.W, DefaultValue = Number.K }
            };
            GB(function);

            // Given a single count of 1 and IsAggregate, with no AggregateParamType set. This
            // differs from the CPK.P(7582) entry, which names ZQK.I.
            function = new PUB(CPK.P(7640), 1);
            function.IsAggregate = true;
            GB(function);

            // EvaluateParams is false. A DB slot sits between two non-scalar QB slots whose
            // ElementType is XB. The CPK.P(8636) entry repeats this exact setup as a separate
            // object, so a change here does not reach it.
            function = new PUB(CPK.P(7655), 2, 3);
            function.EvaluateParams = false;
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.QB, ElementType = ZQK.XB, IsScalar = false },
                new SUB { Type = ZQK.DB },
                new SUB { Type = ZQK.QB, ElementType = ZQK.XB, IsScalar = false }
            };
            GB(function);

            // A single count of 2 is passed, while Params lists only one ZQK.W SUB. EvaluateParams
            // is turned off.
            function = new PUB(CPK.P(7674), 2);
            function.EvaluateParams = false;
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            // Volatile and invariant at once, with unevaluated parameters and one non-scalar SUB
            // that has no Type. The CPK.P(8530) entry repeats all four settings.
            function = new PUB(CPK.P(7687), 1, 1);
            function.IsVolatile = true;
            function.IsInvariant = true;
            function.EvaluateParams = false;
            function.Params = new List<SUB> { new SUB { IsScalar = false } };
            GB(function);

            function = new PUB(CPK.P(7702), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            function = new PUB(CPK.P(7709), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            // Aggregate over ZQK.P with both StrictAggregate and PropagatesErrors set to false.
            // The next entry, CPK.P(7729), turns off only PropagatesErrors and leaves
            // AggregateParamType and StrictAggregate as the constructor sets them.
            function = new PUB(CPK.P(7718));
            function.IsAggregate = true;
            function.AggregateParamType = ZQK.P;
            function.StrictAggregate = false;
            function.PropagatesErrors = false;
            GB(function);

            function = new PUB(CPK.P(7729));
            function.IsAggregate = true;
            function.PropagatesErrors = false;
            GB(function);

            // Name only, with EvaluateParams false and neither counts nor Params.
            function = new PUB(CPK.P(7742));
            function.EvaluateParams = false;
            GB(function);

            // Two unevaluated slots: a QB slot followed by a DB slot. The QB slot has no
            // ElementType, unlike the QB slots in the CPK.P(7655) entry.
            function = new PUB(CPK.P(7763), 2, 2);
            function.EvaluateParams = false;
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.QB },
                new SUB { Type = ZQK.DB }
            };
            GB(function);

            // Three ZQK.W slots with counts 3 and 3 and no defaults.
            function = new PUB(CPK.P(7778), 3, 3);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W }
            };
            GB(function);

            // Two ZQK.V slots and one ZQK.YB slot. None has a default, and both counts are 3.
            function = new PUB(CPK.P(7787), 3, 3);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.V },
                new SUB { Type = ZQK.V },
                new SUB { Type = ZQK.YB }
            };
            GB(function);

            // The first two slots match the previous entry. The third is ZQK.W with Number.K as
            // its default, and the lower count drops to 2.
            function = new PUB(CPK.P(7802), 2, 3);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.V },
                new SUB { Type = ZQK.V },
                new SUB { Type = ZQK.W, DefaultValue = Number.K }
            };
            GB(function);

            // A three-slot shape with no counts: a non-scalar SUB, a plain SUB left exactly as
            // constructed, and another non-scalar SUB. The entries for CPK.P 7841, 7854, 7896,
            // 7905, 7914, 7923, 7940, 7953, 7968, 7977 and 7986 repeat it, each with its own SUB
            // objects.
            function = new PUB(CPK.P(7817));
            function.Params = new List<SUB>
            {
                new SUB { IsScalar = false },
                new SUB(),
                new SUB { IsScalar = false }
            };
            GB(function);

            // A single ZQK.V slot with counts 1 and 1.
            function = new PUB(CPK.P(7834), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.V } };
            GB(function);

            function = new PUB(CPK.P(7841));
            function.Params = new List<SUB>
            {
                new SUB { IsScalar = false },
                new SUB(),
                new SUB { IsScalar = false }
            };
            GB(function);

            function = new PUB(CPK.P(7854));
            function.Params = new List<SUB>
            {
                new SUB { IsScalar = false },
                new SUB(),
                new SUB { IsScalar = false }
            };
            GB(function);

            // Two ZQK.P slots followed by three ZQK.W slots, with counts 4 and 5. Only the fifth
            // slot has a default, new Number(2).
            function = new PUB(CPK.P(7869), 4, 5);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.P },
                new SUB { Type = ZQK.P },
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W, DefaultValue = new Number(2) }
            };
            GB(function);

            // Same layout as the previous entry, except that the fifth default is new Number(12).
            // Each `new Number` here creates its own object rather than sharing one.
            function = new PUB(CPK.P(7876), 4, 5);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.P },
                new SUB { Type = ZQK.P },
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W, DefaultValue = new Number(12) }
            };
            GB(function);

            function = new PUB(CPK.P(7881), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            function = new PUB(CPK.P(7896));
            function.Params = new List<SUB>
            {
                new SUB { IsScalar = false },
                new SUB(),
                new SUB { IsScalar = false }
            };
            GB(function);

            function = new PUB(CPK.P(7905));
            function.Params = new List<SUB>
            {
                new SUB { IsScalar = false },
                new SUB(),
                new SUB { IsScalar = false }
            };
            GB(function);

            function = new PUB(CPK.P(7914));
            function.Params = new List<SUB>
            {
                new SUB { IsScalar = false },
                new SUB(),
                new SUB { IsScalar = false }
            };
            GB(function);

            function = new PUB(CPK.P(7923));
            function.Params = new List<SUB>
            {
                new SUB { IsScalar = false },
                new SUB(),
                new SUB { IsScalar = false }
            };
            GB(function);

            function = new PUB(CPK.P(7940));
            function.Params = new List<SUB>
            {
                new SUB { IsScalar = false },
                new SUB(),
                new SUB { IsScalar = false }
            };
            GB(function);

            function = new PUB(CPK.P(7953));
            function.Params = new List<SUB>
            {
                new SUB { IsScalar = false },
                new SUB(),
                new SUB { IsScalar = false }
            };
            GB(function);

            function = new PUB(CPK.P(7968));
            function.Params = new List<SUB>
            {
                new SUB { IsScalar = false },
                new SUB(),
                new SUB { IsScalar = false }
            };
            GB(function);

            function = new PUB(CPK.P(7977));
            function.Params = new List<SUB>
            {
                new SUB { IsScalar = false },
                new SUB(),
                new SUB { IsScalar = false }
            };
            GB(function);

            function = new PUB(CPK.P(7986));
            function.Params = new List<SUB>
            {
                new SUB { IsScalar = false },
                new SUB(),
                new SUB { IsScalar = false }
            };
            GB(function);

            function = new PUB(CPK.P(7997), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            // Both ZQK.YB slots default to Text.KB, although both counts are 2.
            function = new PUB(CPK.P(8006), 2, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.YB, DefaultValue = Text.KB },
                new SUB { Type = ZQK.YB, DefaultValue = Text.KB }
            };
            GB(function);

            function = new PUB(CPK.P(8017), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            function = new PUB(CPK.P(8024), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            // Counts 0 and 0, with no Params or flags. It is passed to GB directly without going
            // through the local.
            GB(new PUB(CPK.P(8033), 0, 0));

            // Two ZQK.YB slots and a ZQK.W slot that defaults to Number.P, with counts 2 and 3.
            function = new PUB(CPK.P(8044), 2, 3);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.YB },
                new SUB { Type = ZQK.YB },
                new SUB { Type = ZQK.W, DefaultValue = Number.P }
            };
            GB(function);

            // Counts 1 and 3. The first ZQK.W slot has no default, the second defaults to new
            // Number(2), and the third, typed ZQK.I, defaults to Logical.BB.
            function = new PUB(CPK.P(8053), 1, 3);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W, DefaultValue = new Number(2) },
                new SUB { Type = ZQK.I, DefaultValue = Logical.BB }
            };
            GB(function);

            // ZQK.P, ZQK.W and ZQK.P slots, then two defaulted slots that both use Number.K. The
            // CPK.P(8409) and CPK.P(8455) entries use the identical five-slot layout and counts 3
            // and 5.
            function = new PUB(CPK.P(8064), 3, 5);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.P },
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.P },
                new SUB { Type = ZQK.P, DefaultValue = Number.K },
                new SUB { Type = ZQK.W, DefaultValue = Number.K }
            };
            GB(function);

            // Unevaluated parameters: a scalar SUB with no Type, a QB slot, a ZQK.W slot, and a
            // ZQK.I slot defaulting to Logical.YB. The CPK.P(8760) entry repeats this exactly.
            function = new PUB(CPK.P(8069), 3, 4);
            function.EvaluateParams = false;
            function.Params = new List<SUB>
            {
                new SUB { IsScalar = true },
                new SUB { Type = ZQK.QB },
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.I, DefaultValue = Logical.YB }
            };
            GB(function);

            // A single ZQK.J slot. CPK.P 8323 and 8539 use the same one-slot form.
            function = new PUB(CPK.P(8084), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.J } };
            GB(function);

            // The first slot, typed ZQK.I, has a DefaultValue of Logical.BB. The second and third
            // set MissingValue to Text.KB instead. These are the only SUBs here that set
            // MissingValue without also setting a Type.
            function = new PUB(CPK.P(8093), 1, 3);
            function.EvaluateParams = false;
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.I, DefaultValue = Logical.BB },
                new SUB { MissingValue = Text.KB },
                new SUB { MissingValue = Text.KB }
            };
            GB(function);

            // Unevaluated, with a QB slot followed by two ZQK.W slots that each default to
            // Number.K, and counts 1 and 3.
            function = new PUB(CPK.P(8098), 1, 3);
            function.EvaluateParams = false;
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.QB },
                new SUB { Type = ZQK.W, DefaultValue = Number.K },
                new SUB { Type = ZQK.W, DefaultValue = Number.K }
            };
            GB(function);

            function = new PUB(CPK.P(8109), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            // A QB slot with ZQK.P elements, followed by a ZQK.P slot that defaults to new
            // Number(0.1). The counts are 1 and 2.
            function = new PUB(CPK.P(8116), 1, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.QB, ElementType = ZQK.P },
                new SUB { Type = ZQK.P, DefaultValue = new Number(0.1) }
            };
            GB(function);

            // Counts only. Params, flags and defaults stay as the PUB constructor leaves them.
            GB(new PUB(CPK.P(8123), 1, 1));

            // PropagatesErrors is the only setting changed. The same holds for the CPK.P 8149,
            // 8183, 9265 and 9537 entries, all with counts 1 and 1.
            function = new PUB(CPK.P(8138), 1, 1);
            function.PropagatesErrors = false;
            GB(function);

            function = new PUB(CPK.P(8149), 1, 1);
            function.PropagatesErrors = false;
            GB(function);

            GB(new PUB(CPK.P(8164), 1, 1));

            function = new PUB(CPK.P(8183), 1, 1);
            function.PropagatesErrors = false;
            GB(function);

            // Three consecutive entries with counts 1 and 1 and nothing else set.
            GB(new PUB(CPK.P(8192), 1, 1));
            GB(new PUB(CPK.P(8211), 1, 1));
            GB(new PUB(CPK.P(8228), 1, 1));

            // A ZQK.YB slot defaulting to Text.KB and a ZQK.W slot defaulting to Number.P, with
            // counts 1 and 2. The CPK.P(8508) entry uses the same pair.
            function = new PUB(CPK.P(8241), 1, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.YB, DefaultValue = Text.KB },
                new SUB { Type = ZQK.W, DefaultValue = Number.P }
            };
            GB(function);

            function = new PUB(CPK.P(8250), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.YB } };
            GB(function);

            function = new PUB(CPK.P(8257), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            // The second ZQK.W slot defaults to new Number(10), so that object belongs to this
            // entry alone.
            function = new PUB(CPK.P(8262), 1, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W, DefaultValue = new Number(10) }
            };
            GB(function);

            function = new PUB(CPK.P(8269), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            function = new PUB(CPK.P(8280), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.YB } };
            GB(function);

            // Unevaluated, with a scalar first SUB, a QB slot, and a ZQK.W slot that defaults to
            // Number.P. It is close to the CPK.P(8069) layout but has no ZQK.I slot, and its ZQK.W
            // slot has a default.
            function = new PUB(CPK.P(8291), 2, 3);
            function.EvaluateParams = false;
            function.Params = new List<SUB>
            {
                new SUB { IsScalar = true },
                new SUB { Type = ZQK.QB },
                new SUB { Type = ZQK.W, DefaultValue = Number.P }
            };
            GB(function);

            // Aggregate with a count of 1 and StrictAggregate false. CPK.P 8316 and 9742 share
            // this setup, and CPK.P(9751) does the same without passing any count.
            function = new PUB(CPK.P(8302), 1);
            function.IsAggregate = true;
            function.StrictAggregate = false;
            GB(function);

            // Counts 3 and 3, even though the second and third slots carry defaults, Number.P and
            // Number.K.
            function = new PUB(CPK.P(8309), 3, 3);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.YB },
                new SUB { Type = ZQK.W, DefaultValue = Number.P },
                new SUB { Type = ZQK.W, DefaultValue = Number.K }
            };
            GB(function);

            function = new PUB(CPK.P(8316), 1);
            function.IsAggregate = true;
            function.StrictAggregate = false;
            GB(function);

            function = new PUB(CPK.P(8323), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.J } };
            GB(function);

            // Two ZQK.W slots with counts 2 and 2 and no defaults. CPK.P(8995) matches this
            // layout.
            function = new PUB(CPK.P(8336), 2, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W }
            };
            GB(function);

            function = new PUB(CPK.P(8343), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.V } };
            GB(function);

            GB(new PUB(CPK.P(8354), 1, 1));
            GB(new PUB(CPK.P(8357), 0, 0));

            // A single ZQK.I slot with counts 1 and 1.
            function = new PUB(CPK.P(8362), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.I } };
            GB(function);

            // Zero counts and volatile. The CPK.P 8682 and 9087 entries are built the same way.
            function = new PUB(CPK.P(8369), 0, 0);
            function.IsVolatile = true;
            GB(function);

            // Five ZQK.W slots; the last two default to Number.K. The counts are 3 and 5.
            function = new PUB(CPK.P(8376), 3, 5);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W, DefaultValue = Number.K },
                new SUB { Type = ZQK.W, DefaultValue = Number.K }
            };
            GB(function);

            // Counts 2 and 31, with only two Params entries: a ZQK.P slot and a QB slot of ZQK.P
            // elements.
            function = new PUB(CPK.P(8385), 2, 31);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.P },
                new SUB { Type = ZQK.QB, ElementType = ZQK.P }
            };
            GB(function);

            function = new PUB(CPK.P(8392), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            function = new PUB(CPK.P(8399));
            function.IsAggregate = true;
            function.AggregateParamType = ZQK.I;
            GB(function);

            GB(new PUB(CPK.P(8404), 0, 0));

            function = new PUB(CPK.P(8409), 3, 5);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.P },
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.P },
                new SUB { Type = ZQK.P, DefaultValue = Number.K },
                new SUB { Type = ZQK.W, DefaultValue = Number.K }
            };
            GB(function);

            // Counts 2 and 2, and the second ZQK.W slot defaults to Number.K.
            function = new PUB(CPK.P(8416), 2, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W, DefaultValue = Number.K }
            };
            GB(function);

            function = new PUB(CPK.P(8427), 1);
            function.IsAggregate = true;
            GB(function);

            function = new PUB(CPK.P(8442), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.YB } };
            GB(function);

            function = new PUB(CPK.P(8455), 3, 5);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.P },
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.P },
                new SUB { Type = ZQK.P, DefaultValue = Number.K },
                new SUB { Type = ZQK.W, DefaultValue = Number.K }
            };
            GB(function);

            function = new PUB(CPK.P(8460), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            // Six slots with counts 3 and 6. The last three carry Number.K, Number.K and new
            // Number(0.1) as defaults.
            function = new PUB(CPK.P(8475), 3, 6);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.P },
                new SUB { Type = ZQK.P },
                new SUB { Type = ZQK.P, DefaultValue = Number.K },
                new SUB { Type = ZQK.W, DefaultValue = Number.K },
                new SUB { Type = ZQK.P, DefaultValue = new Number(0.1) }
            };
            GB(function);

            // All four slots have defaults while both counts are 4. The order is text, number,
            // number, text.
            function = new PUB(CPK.P(8484), 4, 4);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.YB, DefaultValue = Text.KB },
                new SUB { Type = ZQK.W, DefaultValue = Number.K },
                new SUB { Type = ZQK.W, DefaultValue = Number.K },
                new SUB { Type = ZQK.YB, DefaultValue = Text.KB }
            };
            GB(function);

            // Both counts are 2, and both slots have defaults, Text.KB and Number.K.
            function = new PUB(CPK.P(8499), 2, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.YB, DefaultValue = Text.KB },
                new SUB { Type = ZQK.W, DefaultValue = Number.K }
            };
            GB(function);

            function = new PUB(CPK.P(8508), 1, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.YB, DefaultValue = Text.KB },
                new SUB { Type = ZQK.W, DefaultValue = Number.P }
            };
            GB(function);

            function = new PUB(CPK.P(8519), 1, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W, DefaultValue = Number.K }
            };
            GB(function);

            function = new PUB(CPK.P(8530), 1, 1);
            function.IsVolatile = true;
            function.IsInvariant = true;
            function.EvaluateParams = false;
            function.Params = new List<SUB> { new SUB { IsScalar = false } };
            GB(function);

            function = new PUB(CPK.P(8539), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.J } };
            GB(function);

            function = new PUB(CPK.P(8552), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            function = new PUB(CPK.P(8559), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            // The second ZQK.P slot sets MissingValue to Number.K rather than DefaultValue. It is
            // the only ZQK.P slot in this constructor that uses MissingValue.
            function = new PUB(CPK.P(8568), 3, 3);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.P },
                new SUB { Type = ZQK.P, MissingValue = Number.K },
                new SUB { Type = ZQK.W }
            };
            GB(function);

            function = new PUB(CPK.P(8575), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            function = new PUB(CPK.P(8584));
            function.IsAggregate = true;
            GB(function);

            function = new PUB(CPK.P(8595));
            function.IsAggregate = true;
            GB(function);

            // Three ZQK.YB slots, each defaulting to Text.KB, then a ZQK.W slot with no default.
            // The counts are 3 and 4.
            function = new PUB(CPK.P(8608), 3, 4);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.YB, DefaultValue = Text.KB },
                new SUB { Type = ZQK.YB, DefaultValue = Text.KB },
                new SUB { Type = ZQK.YB, DefaultValue = Text.KB },
                new SUB { Type = ZQK.W }
            };
            GB(function);

            function = new PUB(CPK.P(8629), 1);
            function.IsAggregate = true;
            GB(function);

            function = new PUB(CPK.P(8636), 2, 3);
            function.EvaluateParams = false;
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.QB, ElementType = ZQK.XB, IsScalar = false },
                new SUB { Type = ZQK.DB },
                new SUB { Type = ZQK.QB, ElementType = ZQK.XB, IsScalar = false }
            };
            GB(function);

            // Same first four slots as the CPK.P(7869) and CPK.P(7876) entries, but with no fifth
            // slot and both counts fixed at 4.
            function = new PUB(CPK.P(8647), 4, 4);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.P },
                new SUB { Type = ZQK.P },
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W }
            };
            GB(function);

            GB(new PUB(CPK.P(8654), 1, 1));

            function = new PUB(CPK.P(8657), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            function = new PUB(CPK.P(8664), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            // Three ZQK.W slots, all defaulting to Number.K, with both counts at 3.
            function = new PUB(CPK.P(8673), 3, 3);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W, DefaultValue = Number.K },
                new SUB { Type = ZQK.W, DefaultValue = Number.K },
                new SUB { Type = ZQK.W, DefaultValue = Number.K }
            };
            GB(function);

            function = new PUB(CPK.P(8682), 0, 0);
            function.IsVolatile = true;
            GB(function);

            function = new PUB(CPK.P(8693), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.YB } };
            GB(function);

            GB(new PUB(CPK.P(8702), 0, 0));

            // The second ZQK.W slot defaults to Number.K, with counts 1 and 2.
            function = new PUB(CPK.P(8711), 1, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W, DefaultValue = Number.K }
            };
            GB(function);

            function = new PUB(CPK.P(8722), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.YB } };
            GB(function);

            function = new PUB(CPK.P(8733), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.YB } };
            GB(function);

            function = new PUB(CPK.P(8744));
            function.IsAggregate = true;
            GB(function);

            function = new PUB(CPK.P(8751));
            function.IsAggregate = true;
            GB(function);

            function = new PUB(CPK.P(8760), 3, 4);
            function.EvaluateParams = false;
            function.Params = new List<SUB>
            {
                new SUB { IsScalar = true },
                new SUB { Type = ZQK.QB },
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.I, DefaultValue = Logical.YB }
            };
            GB(function);

            // A ZQK.V slot, then a ZQK.W slot that defaults to Number.P. CPK.P(9274) uses the same
            // pair.
            function = new PUB(CPK.P(8775), 1, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.V },
                new SUB { Type = ZQK.W, DefaultValue = Number.P }
            };
            GB(function);

            function = new PUB(CPK.P(8790), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.V } };
            GB(function);

            // Counts 2 and 5 across five slots of three types. The last three default to Number.P,
            // Logical.YB and Text.KB.
            function = new PUB(CPK.P(8799), 2, 5);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W, DefaultValue = Number.P },
                new SUB { Type = ZQK.I, DefaultValue = Logical.YB },
                new SUB { Type = ZQK.YB, DefaultValue = Text.KB }
            };
            GB(function);

            // Three ZQK.W slots, the second defaulting to Number.P and the third to Number.K.
            // CPK.P(8898) is built the same way.
            function = new PUB(CPK.P(8814), 1, 3);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W, DefaultValue = Number.P },
                new SUB { Type = ZQK.W, DefaultValue = Number.K }
            };
            GB(function);

            function = new PUB(CPK.P(8829), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            function = new PUB(CPK.P(8838), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.YB } };
            GB(function);

            // Counts 0 and 1, invariant, with one non-scalar ZQK.XB slot. CPK.P(9164) is
            // identical, and CPK.P(9829) adds an explicit null default.
            function = new PUB(CPK.P(8847), 0, 1);
            function.IsInvariant = true;
            function.Params = new List<SUB> { new SUB { Type = ZQK.XB, IsScalar = false } };
            GB(function);

            // Aggregate typed ZQK.YB with StrictAggregate false and no counts.
            function = new PUB(CPK.P(8860));
            function.IsAggregate = true;
            function.AggregateParamType = ZQK.YB;
            function.StrictAggregate = false;
            GB(function);

            // Both counts are 2, yet the second slot still defaults to Number.K.
            function = new PUB(CPK.P(8883), 2, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.V },
                new SUB { Type = ZQK.W, DefaultValue = Number.K }
            };
            GB(function);

            function = new PUB(CPK.P(8898), 1, 3);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W, DefaultValue = Number.P },
                new SUB { Type = ZQK.W, DefaultValue = Number.K }
            };
            GB(function);

            // Aggregate over ZQK.P with a count of 1. The CPK.P(8940) entry is identical.
            function = new PUB(CPK.P(8909), 1);
            function.IsAggregate = true;
            function.AggregateParamType = ZQK.P;
            GB(function);

            function = new PUB(CPK.P(8916), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            function = new PUB(CPK.P(8929), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            function = new PUB(CPK.P(8940), 1);
            function.IsAggregate = true;
            function.AggregateParamType = ZQK.P;
            GB(function);

            // Unevaluated, and the third slot's DefaultValue is written out as null.
            function = new PUB(CPK.P(8947), 2, 3);
            function.EvaluateParams = false;
            function.Params = new List<SUB>
            {
                new SUB { IsScalar = true },
                new SUB { Type = ZQK.QB },
                new SUB { Type = ZQK.QB, DefaultValue = null }
            };
            GB(function);

            function = new PUB(CPK.P(8960), 1);
            function.IsAggregate = true;
            GB(function);

            // Both slots are non-scalar ZQK.FB. This is the only entry that uses that type.
            function = new PUB(CPK.P(8973), 2, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.FB, IsScalar = false },
                new SUB { Type = ZQK.FB, IsScalar = false }
            };
            GB(function);

            function = new PUB(CPK.P(8984), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            function = new PUB(CPK.P(8995), 2, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W }
            };
            GB(function);

            // Counts 2 and 4 with four slots. The third and fourth slots, a QB of ZQK.V and a QB
            // of ZQK.I, carry no default. The matching slots in the CPK.P(9289) entry default to
            // VQK.KB and K.
            function = new PUB(CPK.P(9008), 2, 4);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.V },
                new SUB { Type = ZQK.V },
                new SUB { Type = ZQK.QB, ElementType = ZQK.V },
                new SUB { Type = ZQK.QB, ElementType = ZQK.I }
            };
            GB(function);

            // Volatile and dynamic, with a non-scalar ZQK.XB first slot. The last two ZQK.W slots
            // default to null and set AllowNullValue; no other SUB in this constructor sets that
            // property.
            function = new PUB(CPK.P(9031), 3, 5);
            function.IsVolatile = true;
            function.IsDynamic = true;
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.XB, IsScalar = false },
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W, DefaultValue = null, AllowNullValue = true },
                new SUB { Type = ZQK.W, DefaultValue = null, AllowNullValue = true }
            };
            GB(function);

            // First of three consecutive entries with identical two-slot ZQK.W layouts, both slots
            // defaulting to Number.K, and counts 2 and 2. CPK.P(9096) adds IsVolatile to the same
            // layout.
            function = new PUB(CPK.P(9044), 2, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W, DefaultValue = Number.K },
                new SUB { Type = ZQK.W, DefaultValue = Number.K }
            };
            GB(function);

            function = new PUB(CPK.P(9057), 2, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W, DefaultValue = Number.K },
                new SUB { Type = ZQK.W, DefaultValue = Number.K }
            };
            GB(function);

            function = new PUB(CPK.P(9070), 2, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W, DefaultValue = Number.K },
                new SUB { Type = ZQK.W, DefaultValue = Number.K }
            };
            GB(function);

            function = new PUB(CPK.P(9087), 0, 0);
            function.IsVolatile = true;
            GB(function);

            function = new PUB(CPK.P(9096), 2, 2);
            function.IsVolatile = true;
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W, DefaultValue = Number.K },
                new SUB { Type = ZQK.W, DefaultValue = Number.K }
            };
            GB(function);

            // A single count of 1 and one ZQK.W slot, without IsAggregate.
            function = new PUB(CPK.P(9119), 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            function = new PUB(CPK.P(9130), 1, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W, DefaultValue = Number.K }
            };
            GB(function);

            function = new PUB(CPK.P(9149), 1, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W, DefaultValue = Number.K }
            };
            GB(function);

            function = new PUB(CPK.P(9164), 0, 1);
            function.IsInvariant = true;
            function.Params = new List<SUB> { new SUB { Type = ZQK.XB, IsScalar = false } };
            GB(function);

            function = new PUB(CPK.P(9171), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            function = new PUB(CPK.P(9180), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            // Two ZQK.W slots and a ZQK.P slot, none with a default, and counts 3 and 3.
            function = new PUB(CPK.P(9193), 3, 3);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.P }
            };
            GB(function);

            // Aggregate with unevaluated parameters and a single count of 2. It has a ZQK.W slot
            // followed by a QB of ZQK.P.
            function = new PUB(CPK.P(9216), 2);
            function.EvaluateParams = false;
            function.IsAggregate = true;
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.QB, ElementType = ZQK.P }
            };
            GB(function);

            // Unevaluated, with a single count of 1 and no Params.
            function = new PUB(CPK.P(9233), 1);
            function.EvaluateParams = false;
            GB(function);

            // Aggregate with counts 1 and 30 and no Params.
            function = new PUB(CPK.P(9254), 1, 30);
            function.IsAggregate = true;
            GB(function);

            function = new PUB(CPK.P(9265), 1, 1);
            function.PropagatesErrors = false;
            GB(function);

            function = new PUB(CPK.P(9274), 1, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.V },
                new SUB { Type = ZQK.W, DefaultValue = Number.P }
            };
            GB(function);

            // The third slot defaults to VQK.KB and the fourth to the static K built at the top of
            // this constructor. This is why K must be assigned before this point.
            function = new PUB(CPK.P(9289), 2, 4);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.V },
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.QB, ElementType = ZQK.V, DefaultValue = VQK.KB },
                new SUB { Type = ZQK.QB, ElementType = ZQK.I, DefaultValue = K }
            };
            GB(function);

            function = new PUB(CPK.P(9304), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.YB } };
            GB(function);

            // Counts 2 and 3, and the third ZQK.W slot defaults to null explicitly.
            function = new PUB(CPK.P(9317), 2, 3);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W, DefaultValue = null }
            };
            GB(function);

            // A ZQK.YB slot followed by a ZQK.W slot, counts 2 and 2, no defaults.
            function = new PUB(CPK.P(9326), 2, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.YB },
                new SUB { Type = ZQK.W }
            };
            GB(function);

            GB(new PUB(CPK.P(9341), 1, 1));

            // A two-slot shape: a plain SUB, then a ZQK.W slot defaulting to null, with counts 1
            // and 2. The CPK.P 9371, 9470, 9485, 9500, 9607, 9637, 9760 and 9790 entries repeat
            // it.
            function = new PUB(CPK.P(9356), 1, 2);
            function.Params = new List<SUB>
            {
                new SUB(),
                new SUB { Type = ZQK.W, DefaultValue = null }
            };
            GB(function);

            function = new PUB(CPK.P(9371), 1, 2);
            function.Params = new List<SUB>
            {
                new SUB(),
                new SUB { Type = ZQK.W, DefaultValue = null }
            };
            GB(function);

            // Five consecutive entries share two ZQK.W slots with counts 2 and 2 and no defaults.
            // They run through CPK.P(9448); CPK.P(9461) then switches to two ZQK.V slots.
            function = new PUB(CPK.P(9386), 2, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W }
            };
            GB(function);

            function = new PUB(CPK.P(9399), 2, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W }
            };
            GB(function);

            function = new PUB(CPK.P(9418), 2, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W }
            };
            GB(function);

            function = new PUB(CPK.P(9429), 2, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W }
            };
            GB(function);

            function = new PUB(CPK.P(9448), 2, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W }
            };
            GB(function);

            function = new PUB(CPK.P(9461), 2, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.V },
                new SUB { Type = ZQK.V }
            };
            GB(function);

            function = new PUB(CPK.P(9470), 1, 2);
            function.Params = new List<SUB>
            {
                new SUB(),
                new SUB { Type = ZQK.W, DefaultValue = null }
            };
            GB(function);

            function = new PUB(CPK.P(9485), 1, 2);
            function.Params = new List<SUB>
            {
                new SUB(),
                new SUB { Type = ZQK.W, DefaultValue = null }
            };
            GB(function);

            function = new PUB(CPK.P(9500), 1, 2);
            function.Params = new List<SUB>
            {
                new SUB(),
                new SUB { Type = ZQK.W, DefaultValue = null }
            };
            GB(function);

            // The second ZQK.W slot defaults to Number.K, with counts 1 and 2. CPK.P(9594) is
            // built the same way.
            function = new PUB(CPK.P(9515), 1, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W, DefaultValue = Number.K }
            };
            GB(function);

            // A ZQK.V slot, then a ZQK.W slot that defaults to Number.K, with counts 1 and 2.
            function = new PUB(CPK.P(9526), 1, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.V },
                new SUB { Type = ZQK.W, DefaultValue = Number.K }
            };
            GB(function);

            function = new PUB(CPK.P(9537), 1, 1);
            function.PropagatesErrors = false;
            GB(function);

            function = new PUB(CPK.P(9558), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.W } };
            GB(function);

            // A single scalar ZQK.XB slot, unlike the non-scalar ZQK.XB slots elsewhere. The
            // CPK.P(9712) entry is the same.
            function = new PUB(CPK.P(9579), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.XB } };
            GB(function);

            function = new PUB(CPK.P(9594), 1, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.W },
                new SUB { Type = ZQK.W, DefaultValue = Number.K }
            };
            GB(function);

            function = new PUB(CPK.P(9607), 1, 2);
            function.Params = new List<SUB>
            {
                new SUB(),
                new SUB { Type = ZQK.W, DefaultValue = null }
            };
            GB(function);

            GB(new PUB(CPK.P(9622), 1, 1));

            function = new PUB(CPK.P(9637), 1, 2);
            function.Params = new List<SUB>
            {
                new SUB(),
                new SUB { Type = ZQK.W, DefaultValue = null }
            };
            GB(function);

            // The second ZQK.YB slot uses MissingValue Text.KB instead of DefaultValue.
            function = new PUB(CPK.P(9652), 1, 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.YB },
                new SUB { Type = ZQK.YB, MissingValue = Text.KB }
            };
            GB(function);

            // Counts 1 and 2 with EvaluateParams false and no Params. The next entry matches it.
            function = new PUB(CPK.P(9671), 1, 2);
            function.EvaluateParams = false;
            GB(function);

            function = new PUB(CPK.P(9686), 1, 2);
            function.EvaluateParams = false;
            GB(function);

            // Volatile and dynamic like CPK.P(9031), but with a single ZQK.YB slot.
            function = new PUB(CPK.P(9695), 1, 1);
            function.IsVolatile = true;
            function.IsDynamic = true;
            function.Params = new List<SUB> { new SUB { Type = ZQK.YB } };
            GB(function);

            function = new PUB(CPK.P(9712), 1, 1);
            function.Params = new List<SUB> { new SUB { Type = ZQK.XB } };
            GB(function);

            // Invariant and unevaluated with one non-scalar SUB, but not volatile. This differs
            // from the CPK.P(7687) and CPK.P(8530) entries.
            function = new PUB(CPK.P(9731), 1, 1);
            function.IsInvariant = true;
            function.EvaluateParams = false;
            function.Params = new List<SUB> { new SUB { IsScalar = false } };
            GB(function);

            function = new PUB(CPK.P(9742), 1);
            function.IsAggregate = true;
            function.StrictAggregate = false;
            GB(function);

            function = new PUB(CPK.P(9751));
            function.IsAggregate = true;
            function.StrictAggregate = false;
            GB(function);

            function = new PUB(CPK.P(9760), 1, 2);
            function.Params = new List<SUB>
            {
                new SUB(),
                new SUB { Type = ZQK.W, DefaultValue = null }
            };
            GB(function);

            GB(new PUB(CPK.P(9775), 1, 1));

            function = new PUB(CPK.P(9790), 1, 2);
            function.Params = new List<SUB>
            {
                new SUB(),
                new SUB { Type = ZQK.W, DefaultValue = null }
            };
            GB(function);

            // Two ZQK.YB slots and a ZQK.W slot that defaults to Number.P. This is the same layout
            // as the CPK.P(8044) entry.
            function = new PUB(CPK.P(9805), 2, 3);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.YB },
                new SUB { Type = ZQK.YB },
                new SUB { Type = ZQK.W, DefaultValue = Number.P }
            };
            GB(function);

            // Counts 0 and 1, invariant and unevaluated, with one non-scalar SUB that has no Type.
            function = new PUB(CPK.P(9818), 0, 1);
            function.IsInvariant = true;
            function.EvaluateParams = false;
            function.Params = new List<SUB> { new SUB { IsScalar = false } };
            GB(function);

            // Same as the CPK.P(8847) entry, except that the slot's DefaultValue is written out as
            // null.
            function = new PUB(CPK.P(9829), 0, 1);
            function.IsInvariant = true;
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.XB, IsScalar = false, DefaultValue = null }
            };
            GB(function);

            // The last entry: a single count of 2, with a ZQK.P slot and a ZQK.YB slot. The static
            // constructor ends after this GB call, so a block appended here reaches GB after every
            // other entry.
            function = new PUB(CPK.P(9842), 2);
            function.Params = new List<SUB>
            {
                new SUB { Type = ZQK.P },
                new SUB { Type = ZQK.YB }
            };
            GB(function);
        }
    }
}
