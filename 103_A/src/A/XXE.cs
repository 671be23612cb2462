using System;
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf.Expressions;

#pragma warning disable 1591

namespace A
{
   internal sealed partial class XXE : IExpressionEvaluator
   {
      /// <summary>
      /// The runtime runs this constructor once, before the first instance is created or the first
      /// static member is used. If any step throws, for example a WSH.I lookup or a duplicate key
      /// in V, the type stays uninitialised. Every later use of XXE then throws
      /// TypeInitializationException for the rest of the process. Each NE call passes a fully built
      /// KXE. Properties set inside the braces are applied after the KXE constructor returns, so
      /// they overwrite anything that constructor set.
      /// </summary>
      static XXE()
      {
         // Holds seven Logical values, with FE at both ends and EE in the five middle places. It
         // is read again as the DefaultValue of the last ZXE in the registration named by
         // WSH.I(9289). That use is why it is built before the NE calls. If this assignment moved
         // below that registration, the descriptor would capture the field's unassigned default
         // instead of this DLH.
         J = new DLH(new Logical[]
         {
            Logical.FE, Logical.EE, Logical.EE, Logical.EE,
            Logical.EE, Logical.EE, Logical.FE
         });
         // Holds eight Error values in this fixed order. Any code that picks one by index depends
         // on this order, so reordering the entries changes which Error such an index yields.
         I = new Error[]
         {
            Error.KE, Error.TE, Error.GE, Error.JE,
            Error.CE, Error.SE, Error.IE, Error.LE
         };
         // These are the values of the Roman-numeral symbols and subtractive pairs: M, CM, D, CD,
         // C, XC, L, XL, X, IX, V, IV and I. They are kept in strictly descending order. A
         // largest-fits-first walk therefore splits 1994 into 1000 + 900 + 90 + 4, and 3888 into
         // 1000 + 1000 + 1000 + 500 + 100 + 100 + 100 + 50 + 10 + 10 + 10 + 5 + 1 + 1 + 1.
         W = new int[] { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
         // Has thirteen entries, the same count as W, so code that walks the two arrays by one
         // shared index stays in bounds only while the lengths match. The strings are resolved
         // through WSH.I when the type is initialised. The ninth entry takes its id, 2709, from
         // outside the 11796 to 11841 run that the other twelve ids use.
         O = new string[]
         {
            WSH.I(11796), WSH.I(11799), WSH.I(11804), WSH.I(11807),
            WSH.I(11812), WSH.I(11815), WSH.I(11820), WSH.I(11823),
            WSH.I(2709), WSH.I(11828), WSH.I(11833), WSH.I(11836),
            WSH.I(11841)
         };
         // Maps each of the seven Roman-numeral letters to its value. The dictionary uses the
         // default char comparer, which is case-sensitive, so 'i' or 'm' are not found.
         // TryGetValue returns false for them and the indexer throws KeyNotFoundException.
         // Dictionary.Add throws on a repeated key, so each letter may appear only once.
         V = new Dictionary<char, int>();
         V.Add('I', 1);
         V.Add('V', 5);
         V.Add('X', 10);
         V.Add('L', 50);
         V.Add('C', 100);
         V.Add('D', 500);
         V.Add('M', 1000);
         // Created empty here, after the other tables and before the first NE call below.
         K = new Dictionary<string, KXE>();

         // This is the most common shape in the table: one integer pair of 1 and 1 and one ZXE of
         // Type XLH.K. Each registration builds its own List and its own ZXE objects. Editing one
         // entry therefore never changes another entry that happens to look the same.
         NE(new KXE(WSH.I(7555), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         NE(new KXE(WSH.I(7562), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         NE(new KXE(WSH.I(7571), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         // Passes only the name id, with no integers and no Params list. IsAggregate and
         // AggregateParamType XLH.O are set instead. The registration named by WSH.I(8399) has
         // exactly the same settings.
         NE(new KXE(WSH.I(7582)) { IsAggregate = true, AggregateParamType = XLH.O });
         NE(new KXE(WSH.I(7589), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         NE(new KXE(WSH.I(7598), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         NE(new KXE(WSH.I(7609), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         NE(new KXE(WSH.I(7618), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         // Both ZXE entries carry the default Number.J even though the two integers are 2 and 2.
         // The registrations named by WSH.I(9044), WSH.I(9057) and WSH.I(9070) repeat this pair of
         // defaults. The one named by WSH.I(9096) adds IsVolatile.
         NE(new KXE(WSH.I(7629), 2, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K, DefaultValue = Number.J },
               new ZXE { Type = XLH.K, DefaultValue = Number.J }
            }
         });
         // Uses the constructor that takes one integer after the name. That form also appears with
         // the value 2, in the registrations named by WSH.I(7674), WSH.I(9216) and WSH.I(9842).
         NE(new KXE(WSH.I(7640), 1) { IsAggregate = true });
         // Sets EvaluateParams to false. It lists three entries: two non-scalar XLH.LE entries
         // with ElementType XLH.CE on either side of an XLH.GE entry. The integers 2 and 3 let the
         // third entry be left out. The registration named by WSH.I(8636) has exactly the same
         // settings.
         NE(new KXE(WSH.I(7655), 2, 3)
         {
            EvaluateParams = false,
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.LE, ElementType = XLH.CE, IsScalar = false },
               new ZXE { Type = XLH.GE },
               new ZXE { Type = XLH.LE, ElementType = XLH.CE, IsScalar = false }
            }
         });
         // Gives the single integer 2 but lists only one XLH.K entry, with EvaluateParams false.
         NE(new KXE(WSH.I(7674), 2)
         {
            EvaluateParams = false,
            Params = new List<ZXE> { new ZXE { Type = XLH.K } }
         });
         // Combines IsVolatile, IsInvariant and EvaluateParams false with one non-scalar ZXE that
         // has no Type. The registration named by WSH.I(8530) matches it exactly. The one named by
         // WSH.I(9731) drops only IsVolatile.
         NE(new KXE(WSH.I(7687), 1, 1)
         {
            IsVolatile = true,
            IsInvariant = true,
            EvaluateParams = false,
            Params = new List<ZXE> { new ZXE { IsScalar = false } }
         });
         NE(new KXE(WSH.I(7702), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         NE(new KXE(WSH.I(7709), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         // This aggregate entry sets AggregateParamType to XLH.I and turns off both
         // StrictAggregate and PropagatesErrors. The next registration keeps only IsAggregate and
         // PropagatesErrors false.
         NE(new KXE(WSH.I(7718))
         {
            IsAggregate = true,
            AggregateParamType = XLH.I,
            StrictAggregate = false,
            PropagatesErrors = false
         });
         NE(new KXE(WSH.I(7729)) { IsAggregate = true, PropagatesErrors = false });
         // Gives no integers and no Params and sets only EvaluateParams to false. The WSH.I(9233)
         // entry sets the same flag but passes the integer 1.
         NE(new KXE(WSH.I(7742)) { EvaluateParams = false });
         // Has exactly two entries, XLH.LE then XLH.GE, and argument evaluation is turned off.
         NE(new KXE(WSH.I(7763), 2, 2)
         {
            EvaluateParams = false,
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.LE },
               new ZXE { Type = XLH.GE }
            }
         });
         NE(new KXE(WSH.I(7778), 3, 3)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K }
            }
         });
         // Requires exactly three entries: two of Type XLH.V and a final XLH.FE, none with a
         // default.
         NE(new KXE(WSH.I(7787), 3, 3)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.V },
               new ZXE { Type = XLH.V },
               new ZXE { Type = XLH.FE }
            }
         });
         // Has the same two leading XLH.V entries as the previous registration. The third entry is
         // an XLH.K defaulting to Number.J, and the integers 2 and 3 make it optional.
         NE(new KXE(WSH.I(7802), 2, 3)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.V },
               new ZXE { Type = XLH.V },
               new ZXE { Type = XLH.K, DefaultValue = Number.J }
            }
         });
         // Passes no integers. It lists a non-scalar entry, a plain ZXE with only the class
         // defaults, and another non-scalar entry. This three-entry shape is used for twelve
         // registrations: those named by WSH.I(7817), 7841, 7854, 7896, 7905, 7914, 7923, 7940,
         // 7953, 7968, 7977 and 7986.
         NE(new KXE(WSH.I(7817))
         {
            Params = new List<ZXE>
            {
               new ZXE { IsScalar = false },
               new ZXE(),
               new ZXE { IsScalar = false }
            }
         });
         NE(new KXE(WSH.I(7834), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.V } } });
         NE(new KXE(WSH.I(7841))
         {
            Params = new List<ZXE>
            {
               new ZXE { IsScalar = false },
               new ZXE(),
               new ZXE { IsScalar = false }
            }
         });
         NE(new KXE(WSH.I(7854))
         {
            Params = new List<ZXE>
            {
               new ZXE { IsScalar = false },
               new ZXE(),
               new ZXE { IsScalar = false }
            }
         });
         // Lists two XLH.I entries followed by three XLH.K entries, and the fifth is optional with
         // a default of 2. The WSH.I(7876) registration below is identical except that its fifth
         // default is 12. The WSH.I(8647) registration keeps the same first four entries without a
         // fifth.
         NE(new KXE(WSH.I(7869), 4, 5)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.I },
               new ZXE { Type = XLH.I },
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K, DefaultValue = new Number(2d) }
            }
         });
         NE(new KXE(WSH.I(7876), 4, 5)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.I },
               new ZXE { Type = XLH.I },
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K, DefaultValue = new Number(12d) }
            }
         });
         NE(new KXE(WSH.I(7881), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         NE(new KXE(WSH.I(7896))
         {
            Params = new List<ZXE>
            {
               new ZXE { IsScalar = false },
               new ZXE(),
               new ZXE { IsScalar = false }
            }
         });
         NE(new KXE(WSH.I(7905))
         {
            Params = new List<ZXE>
            {
               new ZXE { IsScalar = false },
               new ZXE(),
               new ZXE { IsScalar = false }
            }
         });
         NE(new KXE(WSH.I(7914))
         {
            Params = new List<ZXE>
            {
               new ZXE { IsScalar = false },
               new ZXE(),
               new ZXE { IsScalar = false }
            }
         });
         NE(new KXE(WSH.I(7923))
         {
            Params = new List<ZXE>
            {
               new ZXE { IsScalar = false },
               new ZXE(),
               new ZXE { IsScalar = false }
            }
         });
         NE(new KXE(WSH.I(7940))
         {
            Params = new List<ZXE>
            {
               new ZXE { IsScalar = false },
               new ZXE(),
               new ZXE { IsScalar = false }
            }
         });
         NE(new KXE(WSH.I(7953))
         {
            Params = new List<ZXE>
            {
               new ZXE { IsScalar = false },
               new ZXE(),
               new ZXE { IsScalar = false }
            }
         });
         NE(new KXE(WSH.I(7968))
         {
            Params = new List<ZXE>
            {
               new ZXE { IsScalar = false },
               new ZXE(),
               new ZXE { IsScalar = false }
            }
         });
         NE(new KXE(WSH.I(7977))
         {
            Params = new List<ZXE>
            {
               new ZXE { IsScalar = false },
               new ZXE(),
               new ZXE { IsScalar = false }
            }
         });
         NE(new KXE(WSH.I(7986))
         {
            Params = new List<ZXE>
            {
               new ZXE { IsScalar = false },
               new ZXE(),
               new ZXE { IsScalar = false }
            }
         });
         NE(new KXE(WSH.I(7997), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         // Both XLH.FE entries default to Text.HE, although the integers 2 and 2 give no room for
         // an optional one. The WSH.I(8484) and WSH.I(8499) registrations likewise give defaults
         // to entries that their equal integers do not leave optional.
         NE(new KXE(WSH.I(8006), 2, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.FE, DefaultValue = Text.HE },
               new ZXE { Type = XLH.FE, DefaultValue = Text.HE }
            }
         });
         NE(new KXE(WSH.I(8017), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         NE(new KXE(WSH.I(8024), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         // Uses integers 0 and 0 with no Params. The registrations named by WSH.I(8357),
         // WSH.I(8404) and WSH.I(8702) match it. The ones named by WSH.I(8369), WSH.I(8682) and
         // WSH.I(9087) add IsVolatile.
         NE(new KXE(WSH.I(8033), 0, 0));
         // Lists two XLH.FE entries and an optional XLH.K defaulting to Number.I. The WSH.I(9805)
         // registration has exactly the same settings.
         NE(new KXE(WSH.I(8044), 2, 3)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.FE },
               new ZXE { Type = XLH.FE },
               new ZXE { Type = XLH.K, DefaultValue = Number.I }
            }
         });
         // Only the first XLH.K entry lacks a default. The second defaults to 2 and the third, of
         // Type XLH.O, defaults to Logical.EE.
         NE(new KXE(WSH.I(8053), 1, 3)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K, DefaultValue = new Number(2d) },
               new ZXE { Type = XLH.O, DefaultValue = Logical.EE }
            }
         });
         // Has the pattern XLH.I, XLH.K, XLH.I, then two optional entries that both default to
         // Number.J. The registrations named by WSH.I(8409) and WSH.I(8455) have exactly the same
         // settings.
         NE(new KXE(WSH.I(8064), 3, 5)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.I },
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.I },
               new ZXE { Type = XLH.I, DefaultValue = Number.J },
               new ZXE { Type = XLH.K, DefaultValue = Number.J }
            }
         });
         // Turns off argument evaluation. It lists a scalar entry, an XLH.LE entry, an XLH.K entry
         // and an optional XLH.O entry defaulting to Logical.FE. The WSH.I(8760) registration has
         // exactly the same settings.
         NE(new KXE(WSH.I(8069), 3, 4)
         {
            EvaluateParams = false,
            Params = new List<ZXE>
            {
               new ZXE { IsScalar = true },
               new ZXE { Type = XLH.LE },
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.O, DefaultValue = Logical.FE }
            }
         });
         NE(new KXE(WSH.I(8084), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.W } } });
         // The first entry uses DefaultValue. The second and third use the separate MissingValue
         // property, both set to Text.HE, and have no Type. Moving a value from one property to
         // the other changes which setting the entry carries.
         NE(new KXE(WSH.I(8093), 1, 3)
         {
            EvaluateParams = false,
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.O, DefaultValue = Logical.EE },
               new ZXE { MissingValue = Text.HE },
               new ZXE { MissingValue = Text.HE }
            }
         });
         // Turns off evaluation. It lists an XLH.LE entry and two optional XLH.K entries, each
         // defaulting to Number.J.
         NE(new KXE(WSH.I(8098), 1, 3)
         {
            EvaluateParams = false,
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.LE },
               new ZXE { Type = XLH.K, DefaultValue = Number.J },
               new ZXE { Type = XLH.K, DefaultValue = Number.J }
            }
         });
         NE(new KXE(WSH.I(8109), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         // The second entry defaults to 0.1. The WSH.I(8475) registration uses the same 0.1
         // default for its sixth entry.
         NE(new KXE(WSH.I(8116), 1, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.LE, ElementType = XLH.I },
               new ZXE { Type = XLH.I, DefaultValue = new Number(0.1) }
            }
         });
         // Starts a run of eight registrations that each pass integers 1 and 1 with no Params
         // list. Of these, the ones named by WSH.I(8138), WSH.I(8149) and WSH.I(8183) also set
         // PropagatesErrors to false.
         NE(new KXE(WSH.I(8123), 1, 1));
         NE(new KXE(WSH.I(8138), 1, 1) { PropagatesErrors = false });
         NE(new KXE(WSH.I(8149), 1, 1) { PropagatesErrors = false });
         NE(new KXE(WSH.I(8164), 1, 1));
         NE(new KXE(WSH.I(8183), 1, 1) { PropagatesErrors = false });
         NE(new KXE(WSH.I(8192), 1, 1));
         NE(new KXE(WSH.I(8211), 1, 1));
         NE(new KXE(WSH.I(8228), 1, 1));
         // Lists an XLH.FE entry defaulting to Text.HE and an optional XLH.K defaulting to
         // Number.I. The WSH.I(8508) registration has exactly the same settings.
         NE(new KXE(WSH.I(8241), 1, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.FE, DefaultValue = Text.HE },
               new ZXE { Type = XLH.K, DefaultValue = Number.I }
            }
         });
         NE(new KXE(WSH.I(8250), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.FE } } });
         NE(new KXE(WSH.I(8257), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         // The second XLH.K entry is optional and defaults to 10.
         NE(new KXE(WSH.I(8262), 1, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K, DefaultValue = new Number(10d) }
            }
         });
         NE(new KXE(WSH.I(8269), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         NE(new KXE(WSH.I(8280), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.FE } } });
         // Turns off evaluation. It lists a scalar entry, an XLH.LE entry and an optional XLH.K
         // defaulting to Number.I.
         NE(new KXE(WSH.I(8291), 2, 3)
         {
            EvaluateParams = false,
            Params = new List<ZXE>
            {
               new ZXE { IsScalar = true },
               new ZXE { Type = XLH.LE },
               new ZXE { Type = XLH.K, DefaultValue = Number.I }
            }
         });
         // This is an aggregate with the integer 1 and StrictAggregate off. The WSH.I(8316)
         // registration has exactly the same settings.
         NE(new KXE(WSH.I(8302), 1) { IsAggregate = true, StrictAggregate = false });
         NE(new KXE(WSH.I(8309), 3, 3)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.FE },
               new ZXE { Type = XLH.K, DefaultValue = Number.I },
               new ZXE { Type = XLH.K, DefaultValue = Number.J }
            }
         });
         NE(new KXE(WSH.I(8316), 1) { IsAggregate = true, StrictAggregate = false });
         NE(new KXE(WSH.I(8323), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.W } } });
         // Two required XLH.K entries. The registrations named by WSH.I(8336), 8995, 9386, 9399,
         // 9418, 9429 and 9448 share this shape. The WSH.I(9461) registration uses XLH.V for both
         // entries.
         NE(new KXE(WSH.I(8336), 2, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K }
            }
         });
         NE(new KXE(WSH.I(8343), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.V } } });
         NE(new KXE(WSH.I(8354), 1, 1));
         NE(new KXE(WSH.I(8357), 0, 0));
         NE(new KXE(WSH.I(8362), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.O } } });
         NE(new KXE(WSH.I(8369), 0, 0) { IsVolatile = true });
         // All five entries are XLH.K. The last two are optional with a default of Number.J, which
         // leaves three required.
         NE(new KXE(WSH.I(8376), 3, 5)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K, DefaultValue = Number.J },
               new ZXE { Type = XLH.K, DefaultValue = Number.J }
            }
         });
         // The upper integer is 31 while only two entries are listed: an XLH.I and an XLH.LE whose
         // ElementType is XLH.I.
         NE(new KXE(WSH.I(8385), 2, 31)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.I },
               new ZXE { Type = XLH.LE, ElementType = XLH.I }
            }
         });
         NE(new KXE(WSH.I(8392), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         NE(new KXE(WSH.I(8399)) { IsAggregate = true, AggregateParamType = XLH.O });
         NE(new KXE(WSH.I(8404), 0, 0));
         NE(new KXE(WSH.I(8409), 3, 5)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.I },
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.I },
               new ZXE { Type = XLH.I, DefaultValue = Number.J },
               new ZXE { Type = XLH.K, DefaultValue = Number.J }
            }
         });
         NE(new KXE(WSH.I(8416), 2, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K, DefaultValue = Number.J }
            }
         });
         NE(new KXE(WSH.I(8427), 1) { IsAggregate = true });
         NE(new KXE(WSH.I(8442), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.FE } } });
         NE(new KXE(WSH.I(8455), 3, 5)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.I },
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.I },
               new ZXE { Type = XLH.I, DefaultValue = Number.J },
               new ZXE { Type = XLH.K, DefaultValue = Number.J }
            }
         });
         NE(new KXE(WSH.I(8460), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         // This is the largest upper bound paired with a full Params list here. Three entries are
         // required, and the last three default to Number.J, Number.J and 0.1.
         NE(new KXE(WSH.I(8475), 3, 6)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.I },
               new ZXE { Type = XLH.I },
               new ZXE { Type = XLH.I, DefaultValue = Number.J },
               new ZXE { Type = XLH.K, DefaultValue = Number.J },
               new ZXE { Type = XLH.I, DefaultValue = new Number(0.1) }
            }
         });
         // Every entry has a default, two Text.HE and two Number.J.
         NE(new KXE(WSH.I(8484), 4, 4)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.FE, DefaultValue = Text.HE },
               new ZXE { Type = XLH.K, DefaultValue = Number.J },
               new ZXE { Type = XLH.K, DefaultValue = Number.J },
               new ZXE { Type = XLH.FE, DefaultValue = Text.HE }
            }
         });
         NE(new KXE(WSH.I(8499), 2, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.FE, DefaultValue = Text.HE },
               new ZXE { Type = XLH.K, DefaultValue = Number.J }
            }
         });
         NE(new KXE(WSH.I(8508), 1, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.FE, DefaultValue = Text.HE },
               new ZXE { Type = XLH.K, DefaultValue = Number.I }
            }
         });
         NE(new KXE(WSH.I(8519), 1, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K, DefaultValue = Number.J }
            }
         });
         NE(new KXE(WSH.I(8530), 1, 1)
         {
            IsVolatile = true,
            IsInvariant = true,
            EvaluateParams = false,
            Params = new List<ZXE> { new ZXE { IsScalar = false } }
         });
         NE(new KXE(WSH.I(8539), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.W } } });
         NE(new KXE(WSH.I(8552), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         NE(new KXE(WSH.I(8559), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         // Exactly three entries. The second carries MissingValue Number.J rather than a
         // DefaultValue.
         NE(new KXE(WSH.I(8568), 3, 3)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.I },
               new ZXE { Type = XLH.I, MissingValue = Number.J },
               new ZXE { Type = XLH.K }
            }
         });
         NE(new KXE(WSH.I(8575), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         NE(new KXE(WSH.I(8584)) { IsAggregate = true });
         NE(new KXE(WSH.I(8595)) { IsAggregate = true });
         // The three XLH.FE entries default to Text.HE. The fourth entry, of Type XLH.K, is the
         // only one without a default.
         NE(new KXE(WSH.I(8608), 3, 4)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.FE, DefaultValue = Text.HE },
               new ZXE { Type = XLH.FE, DefaultValue = Text.HE },
               new ZXE { Type = XLH.FE, DefaultValue = Text.HE },
               new ZXE { Type = XLH.K }
            }
         });
         NE(new KXE(WSH.I(8629), 1) { IsAggregate = true });
         NE(new KXE(WSH.I(8636), 2, 3)
         {
            EvaluateParams = false,
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.LE, ElementType = XLH.CE, IsScalar = false },
               new ZXE { Type = XLH.GE },
               new ZXE { Type = XLH.LE, ElementType = XLH.CE, IsScalar = false }
            }
         });
         NE(new KXE(WSH.I(8647), 4, 4)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.I },
               new ZXE { Type = XLH.I },
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K }
            }
         });
         NE(new KXE(WSH.I(8654), 1, 1));
         NE(new KXE(WSH.I(8657), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         NE(new KXE(WSH.I(8664), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         // All three XLH.K entries default to Number.J.
         NE(new KXE(WSH.I(8673), 3, 3)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K, DefaultValue = Number.J },
               new ZXE { Type = XLH.K, DefaultValue = Number.J },
               new ZXE { Type = XLH.K, DefaultValue = Number.J }
            }
         });
         NE(new KXE(WSH.I(8682), 0, 0) { IsVolatile = true });
         NE(new KXE(WSH.I(8693), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.FE } } });
         NE(new KXE(WSH.I(8702), 0, 0));
         NE(new KXE(WSH.I(8711), 1, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K, DefaultValue = Number.J }
            }
         });
         NE(new KXE(WSH.I(8722), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.FE } } });
         NE(new KXE(WSH.I(8733), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.FE } } });
         NE(new KXE(WSH.I(8744)) { IsAggregate = true });
         NE(new KXE(WSH.I(8751)) { IsAggregate = true });
         NE(new KXE(WSH.I(8760), 3, 4)
         {
            EvaluateParams = false,
            Params = new List<ZXE>
            {
               new ZXE { IsScalar = true },
               new ZXE { Type = XLH.LE },
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.O, DefaultValue = Logical.FE }
            }
         });
         NE(new KXE(WSH.I(8775), 1, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.V },
               new ZXE { Type = XLH.K, DefaultValue = Number.I }
            }
         });
         NE(new KXE(WSH.I(8790), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.V } } });
         // Two entries are required. The three optional ones default in turn to Number.I,
         // Logical.FE and Text.HE.
         NE(new KXE(WSH.I(8799), 2, 5)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K, DefaultValue = Number.I },
               new ZXE { Type = XLH.O, DefaultValue = Logical.FE },
               new ZXE { Type = XLH.FE, DefaultValue = Text.HE }
            }
         });
         NE(new KXE(WSH.I(8814), 1, 3)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K, DefaultValue = Number.I },
               new ZXE { Type = XLH.K, DefaultValue = Number.J }
            }
         });
         NE(new KXE(WSH.I(8829), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         NE(new KXE(WSH.I(8838), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.FE } } });
         // Accepts zero or one argument, takes a non-scalar XLH.CE entry and sets IsInvariant. The
         // WSH.I(9164) registration has exactly the same settings. The WSH.I(9829) registration
         // adds an explicit null DefaultValue.
         NE(new KXE(WSH.I(8847), 0, 1)
         {
            IsInvariant = true,
            Params = new List<ZXE> { new ZXE { Type = XLH.CE, IsScalar = false } }
         });
         // This aggregate takes XLH.FE as its AggregateParamType and turns off StrictAggregate.
         NE(new KXE(WSH.I(8860))
         {
            IsAggregate = true,
            AggregateParamType = XLH.FE,
            StrictAggregate = false
         });
         NE(new KXE(WSH.I(8883), 2, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.V },
               new ZXE { Type = XLH.K, DefaultValue = Number.J }
            }
         });
         NE(new KXE(WSH.I(8898), 1, 3)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K, DefaultValue = Number.I },
               new ZXE { Type = XLH.K, DefaultValue = Number.J }
            }
         });
         NE(new KXE(WSH.I(8909), 1) { IsAggregate = true, AggregateParamType = XLH.I });
         NE(new KXE(WSH.I(8916), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         NE(new KXE(WSH.I(8929), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         NE(new KXE(WSH.I(8940), 1) { IsAggregate = true, AggregateParamType = XLH.I });
         // The third entry sets DefaultValue to null explicitly.
         NE(new KXE(WSH.I(8947), 2, 3)
         {
            EvaluateParams = false,
            Params = new List<ZXE>
            {
               new ZXE { IsScalar = true },
               new ZXE { Type = XLH.LE },
               new ZXE { Type = XLH.LE, DefaultValue = null }
            }
         });
         NE(new KXE(WSH.I(8960), 1) { IsAggregate = true });
         // Both required entries are non-scalar XLH.JE entries.
         NE(new KXE(WSH.I(8973), 2, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.JE, IsScalar = false },
               new ZXE { Type = XLH.JE, IsScalar = false }
            }
         });
         NE(new KXE(WSH.I(8984), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         NE(new KXE(WSH.I(8995), 2, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K }
            }
         });
         // Two XLH.V entries are followed by two optional XLH.LE entries with element types XLH.V
         // and XLH.O, and neither has a default. The WSH.I(9289) registration uses the same last
         // two entry types but gives them defaults of DLH.HE and J.
         NE(new KXE(WSH.I(9008), 2, 4)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.V },
               new ZXE { Type = XLH.V },
               new ZXE { Type = XLH.LE, ElementType = XLH.V },
               new ZXE { Type = XLH.LE, ElementType = XLH.O }
            }
         });
         // Combines IsVolatile and IsDynamic. The two optional XLH.K entries pair a null
         // DefaultValue with AllowNullValue true, which is the only use of AllowNullValue in this
         // table. The WSH.I(9695) registration also sets IsVolatile and IsDynamic.
         NE(new KXE(WSH.I(9031), 3, 5)
         {
            IsVolatile = true,
            IsDynamic = true,
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.CE, IsScalar = false },
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K, DefaultValue = null, AllowNullValue = true },
               new ZXE { Type = XLH.K, DefaultValue = null, AllowNullValue = true }
            }
         });
         NE(new KXE(WSH.I(9044), 2, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K, DefaultValue = Number.J },
               new ZXE { Type = XLH.K, DefaultValue = Number.J }
            }
         });
         NE(new KXE(WSH.I(9057), 2, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K, DefaultValue = Number.J },
               new ZXE { Type = XLH.K, DefaultValue = Number.J }
            }
         });
         NE(new KXE(WSH.I(9070), 2, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K, DefaultValue = Number.J },
               new ZXE { Type = XLH.K, DefaultValue = Number.J }
            }
         });
         NE(new KXE(WSH.I(9087), 0, 0) { IsVolatile = true });
         // Same two Number.J defaults as the registration named by WSH.I(7629), with IsVolatile
         // set.
         NE(new KXE(WSH.I(9096), 2, 2)
         {
            IsVolatile = true,
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K, DefaultValue = Number.J },
               new ZXE { Type = XLH.K, DefaultValue = Number.J }
            }
         });
         // Passes a single integer, 1, and lists one XLH.K entry.
         NE(new KXE(WSH.I(9119), 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         NE(new KXE(WSH.I(9130), 1, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K, DefaultValue = Number.J }
            }
         });
         NE(new KXE(WSH.I(9149), 1, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K, DefaultValue = Number.J }
            }
         });
         NE(new KXE(WSH.I(9164), 0, 1)
         {
            IsInvariant = true,
            Params = new List<ZXE> { new ZXE { Type = XLH.CE, IsScalar = false } }
         });
         NE(new KXE(WSH.I(9171), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         NE(new KXE(WSH.I(9180), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         NE(new KXE(WSH.I(9193), 3, 3)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.I }
            }
         });
         // Sets both EvaluateParams false and IsAggregate and passes the single integer 2. Its two
         // entries are an XLH.K and an XLH.LE of XLH.I.
         NE(new KXE(WSH.I(9216), 2)
         {
            EvaluateParams = false,
            IsAggregate = true,
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.LE, ElementType = XLH.I }
            }
         });
         NE(new KXE(WSH.I(9233), 1) { EvaluateParams = false });
         // This aggregate has integers 1 and 30 and no Params list.
         NE(new KXE(WSH.I(9254), 1, 30) { IsAggregate = true });
         NE(new KXE(WSH.I(9265), 1, 1) { PropagatesErrors = false });
         NE(new KXE(WSH.I(9274), 1, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.V },
               new ZXE { Type = XLH.K, DefaultValue = Number.I }
            }
         });
         // The fourth entry's default is the static J built at the top of this constructor. That
         // reference is why J is assigned before this registration runs. DLH.HE is read at this
         // point too, which requires DLH to be initialised.
         NE(new KXE(WSH.I(9289), 2, 4)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.V },
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.LE, ElementType = XLH.V, DefaultValue = DLH.HE },
               new ZXE { Type = XLH.LE, ElementType = XLH.O, DefaultValue = J }
            }
         });
         NE(new KXE(WSH.I(9304), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.FE } } });
         // The optional third XLH.K entry sets its default to null explicitly.
         NE(new KXE(WSH.I(9317), 2, 3)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K, DefaultValue = null }
            }
         });
         NE(new KXE(WSH.I(9326), 2, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.FE },
               new ZXE { Type = XLH.K }
            }
         });
         NE(new KXE(WSH.I(9341), 1, 1));
         // Lists a plain ZXE followed by an optional XLH.K with an explicit null default. The
         // registrations named by WSH.I(9371), 9470, 9485, 9500, 9607, 9637, 9760 and 9790 share
         // this shape.
         NE(new KXE(WSH.I(9356), 1, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE(),
               new ZXE { Type = XLH.K, DefaultValue = null }
            }
         });
         NE(new KXE(WSH.I(9371), 1, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE(),
               new ZXE { Type = XLH.K, DefaultValue = null }
            }
         });
         NE(new KXE(WSH.I(9386), 2, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K }
            }
         });
         NE(new KXE(WSH.I(9399), 2, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K }
            }
         });
         NE(new KXE(WSH.I(9418), 2, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K }
            }
         });
         NE(new KXE(WSH.I(9429), 2, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K }
            }
         });
         NE(new KXE(WSH.I(9448), 2, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K }
            }
         });
         NE(new KXE(WSH.I(9461), 2, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.V },
               new ZXE { Type = XLH.V }
            }
         });
         NE(new KXE(WSH.I(9470), 1, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE(),
               new ZXE { Type = XLH.K, DefaultValue = null }
            }
         });
         NE(new KXE(WSH.I(9485), 1, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE(),
               new ZXE { Type = XLH.K, DefaultValue = null }
            }
         });
         NE(new KXE(WSH.I(9500), 1, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE(),
               new ZXE { Type = XLH.K, DefaultValue = null }
            }
         });
         // Lists an XLH.K entry and an optional XLH.K defaulting to Number.J. The registrations
         // named by WSH.I(8519), 8711, 9130, 9149 and 9594 share this shape.
         NE(new KXE(WSH.I(9515), 1, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K, DefaultValue = Number.J }
            }
         });
         // Same as the previous registration except that the first entry has Type XLH.V.
         NE(new KXE(WSH.I(9526), 1, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.V },
               new ZXE { Type = XLH.K, DefaultValue = Number.J }
            }
         });
         NE(new KXE(WSH.I(9537), 1, 1) { PropagatesErrors = false });
         NE(new KXE(WSH.I(9558), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.K } } });
         // One required entry of Type XLH.CE. The WSH.I(9712) registration has exactly the same
         // settings.
         NE(new KXE(WSH.I(9579), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.CE } } });
         NE(new KXE(WSH.I(9594), 1, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.K },
               new ZXE { Type = XLH.K, DefaultValue = Number.J }
            }
         });
         NE(new KXE(WSH.I(9607), 1, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE(),
               new ZXE { Type = XLH.K, DefaultValue = null }
            }
         });
         NE(new KXE(WSH.I(9622), 1, 1));
         NE(new KXE(WSH.I(9637), 1, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE(),
               new ZXE { Type = XLH.K, DefaultValue = null }
            }
         });
         // The second XLH.FE entry supplies MissingValue Text.HE instead of a DefaultValue.
         NE(new KXE(WSH.I(9652), 1, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.FE },
               new ZXE { Type = XLH.FE, MissingValue = Text.HE }
            }
         });
         // Passes integers 1 and 2, sets EvaluateParams false and lists no entries. The next
         // registration matches it.
         NE(new KXE(WSH.I(9671), 1, 2) { EvaluateParams = false });
         NE(new KXE(WSH.I(9686), 1, 2) { EvaluateParams = false });
         NE(new KXE(WSH.I(9695), 1, 1)
         {
            IsVolatile = true,
            IsDynamic = true,
            Params = new List<ZXE> { new ZXE { Type = XLH.FE } }
         });
         NE(new KXE(WSH.I(9712), 1, 1) { Params = new List<ZXE> { new ZXE { Type = XLH.CE } } });
         NE(new KXE(WSH.I(9731), 1, 1)
         {
            IsInvariant = true,
            EvaluateParams = false,
            Params = new List<ZXE> { new ZXE { IsScalar = false } }
         });
         // Both this aggregate and the next turn off StrictAggregate. Only this one passes the
         // integer 1.
         NE(new KXE(WSH.I(9742), 1) { IsAggregate = true, StrictAggregate = false });
         NE(new KXE(WSH.I(9751)) { IsAggregate = true, StrictAggregate = false });
         NE(new KXE(WSH.I(9760), 1, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE(),
               new ZXE { Type = XLH.K, DefaultValue = null }
            }
         });
         NE(new KXE(WSH.I(9775), 1, 1));
         NE(new KXE(WSH.I(9790), 1, 2)
         {
            Params = new List<ZXE>
            {
               new ZXE(),
               new ZXE { Type = XLH.K, DefaultValue = null }
            }
         });
         NE(new KXE(WSH.I(9805), 2, 3)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.FE },
               new ZXE { Type = XLH.FE },
               new ZXE { Type = XLH.K, DefaultValue = Number.I }
            }
         });
         // Accepts zero or one argument with IsInvariant and EvaluateParams false. It lists one
         // non-scalar entry that has no Type.
         NE(new KXE(WSH.I(9818), 0, 1)
         {
            IsInvariant = true,
            EvaluateParams = false,
            Params = new List<ZXE> { new ZXE { IsScalar = false } }
         });
         NE(new KXE(WSH.I(9829), 0, 1)
         {
            IsInvariant = true,
            Params = new List<ZXE> { new ZXE { Type = XLH.CE, IsScalar = false, DefaultValue = null } }
         });
         // Passes the single integer 2 and lists an XLH.I entry followed by an XLH.FE entry. It is
         // the last descriptor handed to NE.
         NE(new KXE(WSH.I(9842), 2)
         {
            Params = new List<ZXE>
            {
               new ZXE { Type = XLH.I },
               new ZXE { Type = XLH.FE }
            }
         });
      }
   }
}
