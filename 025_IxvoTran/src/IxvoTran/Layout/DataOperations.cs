using System;

namespace IxvoTran.Layout
{
	//The DataOperations class provides the set of static inherited classes, 
	//working with runtime data structure
	internal class DataOperations
	{
		/// <summary>
		/// Returns false for a null node instead of throwing; an existing key is overwritten.
		/// </summary>
		public static bool Set(INode iNode, Object key, Object value)
		{
			if(iNode == null)
				return false;
			iNode.RuntimeData[key] = value;
			return true;
		}
		/// <summary>
		/// Value is null whenever false is returned, so callers can tell a missing key from a
		/// stored null.
		/// </summary>
		public static bool Get(INode iNode, Object Key, out Object Value)
		{
			Value = null;
			if(iNode == null)
				return false;
			if(!Contains(iNode, Key))
				return false;
			Value = iNode.RuntimeData[Key];
			return true;
		}
		public static bool Contains(INode iNode, Object key)
		{
			// Unlike Set and Get, a null node is not checked here.
			return iNode.RuntimeData.Contains(key); 
		}
	};
}
