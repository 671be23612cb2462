/*
 * Resolves a bare identifier in a spreadsheet expression: two fixed words map to Logical members,
 * an exact match in the static error table V returns that Error, and otherwise a matching workbook
 * named range becomes a Reference. AC fills the shared static dictionary O, keyed by name.
 */
namespace A
{
    internal sealed partial class VNC : IxvoTran.Spreadsheet.Wpf.Expressions.IExpressionEvaluator
    {
        private static A.UBS
            U;
        private static IxvoTran.Spreadsheet.Wpf.Expressions.Error[]
            V;
        private static System.Collections.Generic.Dictionary<string, A.VNC.JPC>
            O;
        private static System.Func<IxvoTran.Spreadsheet.Wpf.Expressions.Base, double>
            RC;
        private static System.Func<A.BBS, int>
            CC;
        public VNC()
        {
        }
        /// <summary>
        /// Dictionary.Add throws ArgumentException when an entry with the same Name is already
        /// present, so each registered name must be unique.
        /// </summary>
        private static void
            AC(A.VNC.JPC function)
        {
            O.Add(function.Name,
                  function);
        }
        public object EvaluateIdentifier(IxvoTran.Spreadsheet.Wpf.Expressions.IExpressionEvaluatorContext context, string identifier)
        {
            if (context == null)
            {
                throw new System.ArgumentNullException(RMS.V(7398));
            }

            // The fixed-word checks and the named-range lookup use this lowercased form.
            string name = identifier.ToLower();
            IxvoTran.Spreadsheet.Wpf.NamedRange namedRange;
            object result;
            if (name != null)
            {
                if (name == RMS.V(7413))
                {
                    return IxvoTran.Spreadsheet.Wpf.Expressions.Logical.RC;
                }

                if (name == RMS.V(7422))
                {
                    return IxvoTran.Spreadsheet.Wpf.Expressions.Logical.CC;
                }
            }
            // Errors are compared against the original identifier, not the lowercased one, so this
            // match depends on case.
            foreach (IxvoTran.Spreadsheet.Wpf.Expressions.Error error in V)
            {
                if (error.ToString() == identifier)
                {
                    result = error;
                    {
                        return result;
                    }
                }
            }
            namedRange = context.Workbook.NamedRanges[name];
            if (namedRange != null)
            {
                return new IxvoTran.Spreadsheet.Wpf.Expressions.Reference(namedRange.CellRef);
            }

            // Null is returned when none of the three checks matches.
            return null;
        }
    }
}
