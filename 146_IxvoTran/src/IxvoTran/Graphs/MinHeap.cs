namespace IxvoTran.Graphs
{
	/// <summary>
	/// The indexed min-heap of 023 (IndexedHeap) under the names the shortest-path code uses:
	/// entries are indices into the shared keys array, and a key may only be lowered.
	/// </summary>
	internal class MinHeap : IndexedHeap
	{
		public MinHeap(int capacity, double[] keys)
			: base(capacity, keys)
		{
		}

		public void InitializeEntry(int index)
		{
			Insert(index);
		}

		public void UpdateKey(int index)
		{
			DecreaseKey(index);
		}

		public int EliminateMin()
		{
			return Pop();
		}
	}
}
