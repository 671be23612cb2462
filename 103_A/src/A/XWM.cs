/*
 * Declares static lookup tables for a partial expression evaluator class; being static, one copy
 * is shared by every instance and every thread.
 */
using System.Windows;
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    internal sealed partial class XWM : IExpressionEvaluator
    {
        private static IDM U;
        private static Error[] YP;
        private static Dictionary<string, KQM> PP;
        private static Dictionary<char, int> MP;
        private static int[] XP;
        private static string[] SP;
    }
}
