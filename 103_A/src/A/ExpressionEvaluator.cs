/*
 * Holds static state that every evaluator instance shares: a string-keyed BDV dictionary, a
 * char-to-int map, and several arrays.
 */
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    sealed partial class ExpressionEvaluator : IExpressionEvaluator
    {
        static JWV sharedContext;
    	static Error[] errorValues;
	static Dictionary<string , ExpressionEvaluator . BDV> functions;
	static Dictionary<char , int> operatorPrecedence;
	static int[] lookupTable;
	static string[] names;
    }
}
