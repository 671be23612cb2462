/*
 * Holds part of the expression evaluator's static state: a parser, errors, function lookup and
 * code and name tables, shared by all instances.
 */
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
    internal sealed partial class ExpressionEvaluator : IExpressionEvaluator
    {
        private static ExpressionParser parser;
        private static Error[] errors;
        private static Dictionary<string, FunctionInfo> functions;
        /// <summary>
        /// Maps each operator character to an integer code.
        /// </summary>
        private static Dictionary<char, int> operatorCodes;
        private static int[] codeTable;
        private static string[] nameTable;
    }
}
