/*
 * Holds static state for an expression evaluator; because the fields are static, all instances
 * share them.
 */
using System.Collections.Generic;
using System.Reflection.Emit;

using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
internal sealed partial class NPU : IExpressionEvaluator
{
private static AIU W;
private static Error[] JH;
private static Dictionary<string, WRU> HH;
private static Dictionary<char, int> UH;
private static int[] VH;
private static string[] CH;
}
}
