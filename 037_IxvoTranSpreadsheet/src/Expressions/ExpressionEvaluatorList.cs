/*
 * Chains evaluators: identifier lookups and function calls try each in list order, and the first
 * non-null result wins.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace IxvoTran.Spreadsheet.Expressions
{
	public class ExpressionEvaluatorList: Collection<IExpressionEvaluator>, IExpressionEvaluator    
	{
		public object EvaluateIdentifier(IExpressionEvaluatorContext context, string identifier)
		{
			object identifierValue = null;
			foreach (var item in this)
			{
				// A null entry stops the search and returns null, skipping later evaluators.
				if (item == null)
					return null;
				identifierValue = item.EvaluateIdentifier(context, identifier);
				if (identifierValue != null)
					return identifierValue;
			}
			return null;
		}

		public object InvokeFunction(IExpressionEvaluatorContext context, string name, IList parameters)
		{
			object result = null;
			foreach (var item in this)
			{
				if (item == null)
					return null;
				// As above, null means unhandled, so the next evaluator is asked.
				result = item.InvokeFunction(context, name, parameters);
				if (result != null)
					return result;
			}
			return null;
		}
	}
}
