using System.Collections.Generic;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Comparer class, which compares by weight. Used to sort children of a node by their weight, in order to
	/// obtain a balanced layout.
	/// </summary>
	[Access(AccessType.Internal)]
	internal class WeightComparer : IComparer<TreeNode>
	{
		private TreeLayoutBalance _balance;


		/// <summary>
		/// Initializes a new instance of the WeightComparer class.
		/// </summary>
		/// <param name="balance">Value specifying the type of balance required.</param>
		public WeightComparer(TreeLayoutBalance balance)
		{
			_balance = balance;
		}


		/// <summary>
		/// Compares two TreeNodes and determines which node is greater, according to the specified balance of the layout.
		/// </summary>
		/// <param name="x">First node.</param>
		/// <param name="y">Second node.</param>
		/// <returns>A negative value if the first node should be visited first, a positive value if the second one should, and 0 otherwise.</returns>
		public int Compare(TreeNode x, TreeNode y)
		{
			// LeftHeavy sorts heaviest first, while RightHeavy and Reversed sort lightest first:
			// weights 3, 1, 5 become 5, 3, 1 or 1, 3, 5. Any other balance treats all as equal,
			// and List.Sort is unstable, so the order may still change.
			if (_balance == TreeLayoutBalance.LeftHeavy)
				return -Comparer<int>.Default.Compare(x.Weight, y.Weight);
			else if (_balance == TreeLayoutBalance.RightHeavy || _balance == TreeLayoutBalance.Reversed)
				return Comparer<int>.Default.Compare(x.Weight, y.Weight);
			else
				return 0;
		}
	}
}
