/*
 * Holds the static state behind an expression evaluator split across partial class files: one SVJ
 * reference, an error array, string- and char-keyed lookup tables, and integer and string arrays.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using IxvoTran.Spreadsheet.Wpf.Expressions;

using IxvoTran.Drawing;
using IxvoTran.Charting.Wpf;
using IxvoTran.Charting.Wpf.Drawing;
using System.Windows;

namespace A
{
    internal sealed partial class BCJ : IExpressionEvaluator
    {
        /// <summary>
        /// All these fields are static, so every BCJ instance shares them.
        /// </summary>
        private static SVJ AY;
        private static Error[] YY;
        private static Dictionary<string, BCJ.IWJ> JY;
        private static Dictionary<char, int> HY;
        private static int[] UY;
        private static string[] QY;
    }
}
