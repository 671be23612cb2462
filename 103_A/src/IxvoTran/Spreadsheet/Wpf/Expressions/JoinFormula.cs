/*
 * Holds evaluator state as static fields, typed as an error array, a function table keyed by
 * string, an int priority per operator character, argument counts and operator strings.
 */
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
    internal sealed partial class JoinFormula : IExpressionEvaluator
    {
        #region Instance Variables
        #region EvaluatorVariables
        /// <summary>
        /// Static, so every JoinFormula instance shares this processor and these tables, and a
        /// change made through one instance is seen by all.
        /// </summary>
        private static Evaluator processor;
        private static Error[] errors;
        private static Dictionary<string, ExpressionFunctions> functions;
        private static Dictionary<char, int> priority;
        private static int[] argumentCounts;
        private static string[] operators;

        #endregion EvaluatorVariables
        #endregion
    }
}
