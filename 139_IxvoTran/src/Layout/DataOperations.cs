/*
 * Reads and writes values in an INode's RuntimeData store by key. Set and Get return false instead
 * of acting when the node is null, and Get also returns false when the key is absent.
 */
using System;
using System.Linq;
using IxvoTran.Diagramming;

namespace IxvoTran.Layout
{
    internal class DataOperations
    {
        public static bool Set(INode iNode, object key, object value) {
            if (iNode == null)
                return false;

            iNode.RuntimeData[key] = value;
		 
            return true;
	    }

        public static bool Get(INode iNode, object Key, out object Value) {
            Value = null;
            if (iNode == null)
                return false;

            // The key is checked first so that a missing key gives false with Value left null
            // rather than reaching the indexer.
            if (!Contains(iNode, Key))
                return false;

            Value = iNode.RuntimeData[Key];

            return true;
        }

        public static bool Contains(INode iNode, object key) {
            return Interop.Contains(iNode.RuntimeData, key);
        }
    }
}
