/*
 * Resolves a bare identifier in a spreadsheet expression to a value, trying in turn two fixed
 * keywords that map to logical constants, then an error's text, then a workbook named range, and
 * otherwise returning null.
 */
namespace A
{
    using IxvoTran.Spreadsheet.Wpf.Expressions;
    using IxvoTran.Spreadsheet.Wpf;
    using System;
    using System.Collections.Generic;

    internal sealed partial class RFD : IExpressionEvaluator
    {
        private static QLD WB;
        private static Error[] BB;
        private static Dictionary<string, NFD> DB;

        public RFD()
        {
        }

        /// <summary>
        /// Registers a function under its Name; Dictionary.Add throws if that name is already
        /// registered.
        /// </summary>
        private static void YB(NFD function)
        {
            DB.Add(function.Name, function);
        }

        public object EvaluateIdentifier(IExpressionEvaluatorContext context, string identifier)
        {
            if (context == null)
            {
                throw new ArgumentNullException(OED.K(0xb337));
            }
            // The lowercased copy is used for the keyword and named-range lookups.
            string name = identifier.ToLower();
            if (name == OED.K(0x17d2))
            {
                return Logical.WB;
            }
            if (name == OED.K(0xade))
            {
                return Logical.BB;
            }
            // Errors are matched against the original, case-preserved identifier, not the
            // lowercased name.
            foreach (Error error in BB)
            {
                if (error.ToString() == identifier)
                {
                    return error;
                }
            }
            // When this lookup gives null, the method falls through to return null.
            NamedRange range = context.Workbook.NamedRanges[name];
            if (range != null)
            {
                return new Reference(range.CellRef);
            }
            return null;
        }
    }
}
