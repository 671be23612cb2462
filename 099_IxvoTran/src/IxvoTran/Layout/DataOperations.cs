using System.Linq;

namespace IxvoTran.Layout
{
    /// <summary>
    /// Stores methods that deal with adding and retrieving information from a specified node.
    /// </summary>
	class DataOperations
	{
		#region Add Node Private Data
		/// <summary>
        /// The method adds specified data to a specified node.
        /// </summary>
        /// <param name="a">the node</param>
        /// <param name="b">the object key</param>
        /// <param name="c">the object data</param>
        /// <returns>false if the operation fails</returns>
		public static bool SetData(INode a, object b, object c)
		{
			// A null node reports failure instead of throwing; an existing key is overwritten.
			if (a == null)
				return false;
			a.gob[b] = c;
			return true;
		}
		#endregion

		#region Try Get Private Data
		/// <summary>
        /// The method attempts to retrieve data from a specified node.
        /// </summary>
        /// <param name="a">the node</param>
        /// <param name="b">the object key</param>
        /// <param name="c">the out data object</param>
        /// <returns>false if the operation fails</returns>
		public static bool TryGetData(INode a, object b, out object c)
		{
			// The out value is null whenever false is returned.
			c = null;
			if (a == null)
				return false;
			if (!ake(a, b))
				return false;
			c = a.gob[b];
			return true;
		}
		#endregion

		#region Does Private Contain Key
		/// <summary>
        /// Attempts to retrieve the key from a specified node and returns true or false
        /// </summary>
        /// <param name="a">the node to retrieve information from</param>
        /// <param name="b">the object key to retrieve.</param>
        /// <returns>false if the key doesn't exist</returns>
		public static bool ake(INode a, object b)
		{
			// The node must not be null here; the callers above check for it first.
			return Interop.ContainsKey<object, object>(a.gob, b);
		}
		#endregion
	}
}
