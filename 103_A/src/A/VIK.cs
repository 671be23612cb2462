/*
 * Declares the static state of a partial class that implements IExpressionEvaluator: dictionaries
 * keyed by string and by char, plus arrays, all shared by every instance because each field is
 * static.
 */
namespace A
{
    using System.Collections.Generic;
    using IxvoTran.Spreadsheet.Wpf.Expressions;
    using IxvoTran.Spreadsheet.Wpf.Functions;

    /// <summary>
    /// Evaluates a compound expression.
    /// </summary>
    internal sealed partial class VIK : IExpressionEvaluator
    {
        private static WFK NE;
        private static Error[] EE;
        private static Dictionary<string, JDK> KE;
        private static Dictionary<char, int> PE;
        private static int[] BE;
        private static string[] OE;
    }
}
