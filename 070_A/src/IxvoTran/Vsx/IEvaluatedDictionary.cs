/*
 * Gives non-generic access to an evaluated dictionary's evaluator and integer-keyed map, without
 * naming the value type.
 */
using System.Collections;
using System.Collections.Generic;

namespace IxvoTran.Vsx
{
    internal interface IEvaluatedDictionary : IDictionary, ICollection, IEnumerable
    {
        IExpressionEvaluator Evaluator
        {
            get;
        }

        IDictionary IdMap
        {
            get;
        }
    }
}
