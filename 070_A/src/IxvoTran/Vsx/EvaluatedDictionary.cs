/*
 * Keeps values by string key and also in a separate integer-keyed IdMap of the same value type,
 * along with the evaluator it was built with. GetAllValues merges both maps into one collection
 * without duplicates.
 */
using System.Collections;
using System.Collections.Generic;

namespace IxvoTran.Vsx
{
    internal class EvaluatedDictionary<T> : Dictionary<string, T>, IEvaluatedDictionary, IDictionary, ICollection, IEnumerable
    {
        private IExpressionEvaluator evaluator;

        private Dictionary<int, T> idMap;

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

        /// <summary>
        /// Hands out the same IdMap instance to callers that do not know T.
        /// </summary>
        IDictionary IEvaluatedDictionary.IdMap
        {
            get
            {
                return IdMap;
            }
        }

        public Dictionary<int, T> IdMap
        {
            get
            {
                return idMap;
            }
            private set
            {
                idMap = value;
            }
        }

        public EvaluatedDictionary(IExpressionEvaluator evaluator)
        {
            Evaluator = evaluator;
            // IdMap starts empty and is never replaced, because only the constructor uses its
            // private setter.
            IdMap = new Dictionary<int, T>();
        }

        /// <summary>
        /// A temporary dictionary acts as a set under T's default equality, so a value held in both
        /// maps appears once; a null value throws ArgumentNullException as a key.
        /// </summary>
        public System.Collections.Generic.ICollection<T> GetAllValues()
        {
            Dictionary<T, object> dictionary = new Dictionary<T, object>();
            foreach (T current in base.Values)
            {
                dictionary[current] = null;
            }
            foreach (T current2 in IdMap.Values)
            {
                dictionary[current2] = null;
            }
            return dictionary.Keys;
        }
    }
}
