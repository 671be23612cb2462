namespace IxvoTran.Graphs
{
	internal class MultiIndexer
	{
		public MultiIndexer(int[] dimensions)
		{
			this.dimensions = dimensions;
			current = new int[dimensions.Length];
		}

		/// <summary>
		/// Moves to the next set of indices and returns true,
		/// if possible, otherwise moves to the first one and
		/// returns false.
		/// </summary>
		public bool Increment()
		{
			// An empty dimensions array would make current[-1] throw.
			int i = dimensions.Length;
			do
			{
				i--;
				current[i]++;
				if (current[i] >= dimensions[i])
					current[i] = 0;
				else
					return true;

			} while (i > 0);

			return false;
		}

		public int[] Current
		{
			get { return current; }
		}

		private int[] dimensions;
		private int[] current;
	}
}
