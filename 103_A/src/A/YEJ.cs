/*
 * Holds the static state for an expression evaluator: a shared context, an error array, a
 * string-keyed map of IEJ entries, character-to-number and column tables, and delegates over Base,
 * NBB and Numeric values.
 */
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    sealed partial class YEJ : IExpressionEvaluator
    {
        #region Fields

        static VBB context;

        static Error[] errors;

        /// <summary>
        /// Static, so every YEJ instance reads and writes this one map.
        /// </summary>
        static Dictionary<string, IEJ> functions;

        static Dictionary<char, int> letterValues;

        static int[] columnLimits;

        static string[] columnNames;

        #endregion

        #region Delegates

        static System.Func<Base, bool> isNumberValue;
        static System.Func<Base, double> numberValue;
        static System.Func<Base, double> numericValue;

        /// <summary>
        /// Four int selectors over the same NBB type.
        /// </summary>
        static System.Func<NBB, int> firstIndexSelector;
        static System.Func<NBB, int> secondIndexSelector;
        static System.Func<NBB, int> thirdIndexSelector;
        static System.Func<NBB, int> fourthIndexSelector;

        static System.Func<Numeric, double> numericToDouble;

        static System.Func<Base, bool> isNumeric;

        #endregion
    }
}
