/*
 * Resolves a bare identifier in a spreadsheet expression. Two case-insensitive keywords map to
 * Logical members, then the identifier is matched against the YY error table, then looked up as a
 * workbook named range; otherwise it yields null.
 */
namespace A
{
    using IxvoTran.Spreadsheet.Wpf;
    using IxvoTran.Spreadsheet.Wpf.Expressions;
    using System;
    using System.Collections.Generic;

    internal sealed partial class UJP : IExpressionEvaluator
    {
        private static QXP QY;
        private static Error[] YY;
        private static Dictionary<string, DJP> PY;

        public UJP()
        {
        }

        private static void EY(DJP P)
        {
            // Dictionary.Add throws on a duplicate name, so each DJP name can be registered only
            // once.
            PY.Add(P.Name, P);
        }

        public object EvaluateIdentifier(IExpressionEvaluatorContext context, string identifier)
        {
            if (context == null)
            {
                throw new ArgumentNullException(IAP.O(0xb337));
            }
            // A null identifier throws here. Only context is checked for null.
            string str = identifier.ToLower();
            if (!(str == IAP.O(0x17d2)))
            {
                if (str == IAP.O(0xade))
                {
                    return Logical.YY;
                }
            }
            else
            {
                return Logical.QY;
            }
            Error[] yy = YY;
            for (int i = 0; i < yy.Length; i++)
            {
                Error error = yy[i];
                // Errors are matched case-sensitively against the original identifier, unlike the
                // keywords above.
                if (error.ToString() == identifier)
                {
                    return error;
                }
            }
            // The named range lookup uses the lower-cased name.
            NamedRange range = context.Workbook.NamedRanges[str];
            if (range != null)
            {
                return new Reference(range.CellRef);
            }
            return null;
        }
    }
}
