/*
 * Declares static lookup tables and arrays that every instance of this partial expression
 * evaluator class shares.
 */
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System.Collections.Generic;

namespace A
{
    internal sealed partial class EFC : IExpressionEvaluator
    {
        private static HWC XO;
        private static Error[] OO;
        private static Dictionary<string, EFC.JEC> CO;
        private static Dictionary<char, int> LO;
        private static int[] UO;
        private static string[] SO;
    }
}
