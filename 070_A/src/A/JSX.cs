/*
 * A list of items that also implements SSX and keeps the KSX evaluator given at construction.
 */
using IxvoTran.Vsx;
using System.Collections.Generic;

namespace A
{
    class JSX<I> : List<I>, SSX
    {
        private KSX evaluator;

        public JSX(KSX evaluator) { Evaluator = evaluator; }

        public KSX Evaluator
        {
            get { return evaluator; }
            private set { evaluator = value; }
        }
    }
}
