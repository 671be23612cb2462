/*
 * A List<T> that also keeps the evaluator it was created with and exposes both through the
 * non-generic IEvaluatedList interface.
 */
using System.Collections;
using System.Collections.Generic;

namespace IxvoTran.Vsx
{
    internal class EvaluatedList<T> : List<T>, IEvaluatedList, IList, ICollection, IEnumerable
    {
        private IExpressionEvaluator evaluator;

        public IExpressionEvaluator Evaluator
        {
            get
            {
                return evaluator;
            }
            private set
            {
                evaluator = value;
            }
        }

        public EvaluatedList(IExpressionEvaluator evaluator)
        {
            Evaluator = evaluator;
        }
    }
}
