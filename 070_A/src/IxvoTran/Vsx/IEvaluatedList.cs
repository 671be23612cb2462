/*
 * Gives non-generic access to an evaluated list and its evaluator.
 */
using System.Collections;

namespace IxvoTran.Vsx
{
    internal interface IEvaluatedList : IList, ICollection, IEnumerable
    {
        IExpressionEvaluator Evaluator
        {
            get;
        }
    }
}
