/*
 * Resolves a bare identifier in a spreadsheet expression to a value by checking, in order, two
 * fixed names that map to Logical values, then the shared static error table, then the workbook's
 * named ranges, which yield a Reference, and otherwise returning null. The static fields are
 * shared by every instance, and the errors array must be filled before evaluating, since a foreach
 * over a null array throws.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    internal sealed partial class EFC : IxvoTran.Spreadsheet.Wpf.Expressions.IExpressionEvaluator
    {
        private static HWC state;
        private static IxvoTran.Spreadsheet.Wpf.Expressions.Error[] errors;
        private static System.Collections.Generic.Dictionary<string, A.EFC.JEC> functions;

        
        // Methods
        public EFC()
        {
        }

        private static void AddFunction(A.EFC.JEC function)
        {
            // Dictionary.Add throws ArgumentException when a function with the same Name is
            // already registered.
            functions.Add(function.Name, function);
        }

        public object EvaluateIdentifier(IxvoTran.Spreadsheet.Wpf.Expressions.IExpressionEvaluatorContext context, string identifier)
        {
            if (context == null)
            {
                throw new ArgumentNullException(UAC.U(45879));
            }

            // A null identifier throws here, and the lowered name drives both the fixed-name
            // checks and the named-range lookup.
            string name = identifier.ToLower();
            if (name == UAC.U(6098))
            {
                return IxvoTran.Spreadsheet.Wpf.Expressions.Logical.XO;
            }
            if (name == UAC.U(2782))
            {
                return IxvoTran.Spreadsheet.Wpf.Expressions.Logical.OO;
            }

            foreach (IxvoTran.Spreadsheet.Wpf.Expressions.Error error in errors)
            {
                // Compares against the original identifier, so error text matches
                // case-sensitively.
                if (error.ToString() == identifier)
                {
                    return error;
                }
            }

            IxvoTran.Spreadsheet.Wpf.NamedRange range = context.Workbook.NamedRanges[name];
            if (range != null)
            {
                return new IxvoTran.Spreadsheet.Wpf.Expressions.Reference(range.CellRef);
            }
            
            return null;
        }
    }

}
