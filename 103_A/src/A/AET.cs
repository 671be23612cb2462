/*
 * Declares static fields for an expression evaluator, so every instance of the type shares the
 * same values rather than holding its own.
 */
using A;
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using H = A.HCT;

namespace A
{
	internal sealed partial class AET : IExpressionEvaluator
	{
        private static H FN;
        private static Error[] NN;
        private static Dictionary<string, FET> TN;
        private static Dictionary<char, int> PN;
        private static int[] KN;
        private static string[] XN;
    }
}
