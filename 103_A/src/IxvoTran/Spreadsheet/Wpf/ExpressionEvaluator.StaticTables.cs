/*
 * Holds static tables shared by every evaluator instance: error values, functions looked up by
 * string, integers per character, and number and text arrays.
 */
using A;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    /// Evaluates spreadsheet expressions.
    /// </summary>
    internal sealed partial class ExpressionEvaluator : IExpressionEvaluator
    {
        /// <summary>
        /// Static, so every evaluator reads and changes the same object.
        /// </summary>
        private static BFF sharedState;

        private static Error[] errorValues;
        private static Dictionary<string, PMX> functions;
        private static Dictionary<char, int> characterValues;
        private static int[] numberTable;
        private static string[] textTable;
    }
}
