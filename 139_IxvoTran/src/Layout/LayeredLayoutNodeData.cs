namespace IxvoTran.Layout
{
	internal class LayeredLayoutNodeData
	{
		internal int _Layer;
		internal int _IndexInLayer;
		internal double _UBaryCenter;
		internal double _DBaryCenter;
		internal double _UPriority;
		internal double _DPriority;
		internal int _ULinkCount;
		internal int _DLinkCount;
		internal double _GridPosition;
		internal bool _Dummy;
		internal long _UniqueGlobalIndex;	// Used when sorting nodes by node index (comparing positions in layers)
		
		/// <summary>
		/// Shared across all instances and never reset, so each new data object gets a larger index
		/// than every earlier one in the process.
		/// </summary>
		private static long Seed = 0;

		public LayeredLayoutNodeData()
		{
			// Post-increment: the first instance gets 0, the next 1, and so on, giving a stable
			// tie-break order when sorting nodes.
			_UniqueGlobalIndex = Seed++;
		}

	}
}
