/*
 * A struct that pairs an ActionEnum operation with two integers, an index and a value, set
 * together by its constructor.
 */
using System;

namespace IxvoTran.Diagramming
{
    internal struct RedimAction
    {
        internal RedimAction(ActionEnum operation, int index, int values)
        {
            Operation = operation;
            Index = index;
            Values = values;
        }

        internal ActionEnum Operation;
        internal int Index;
        internal int Values;
    }
}
