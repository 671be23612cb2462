namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Represents a generic pair of items.
	/// </summary>
	/// <typeparam name="T0">The first type of the pair.</typeparam>
	/// <typeparam name="T1">The second type of the pair.</typeparam>
	/// <remarks>Joined from 083's Pair (same members), in the namespace of its spreadsheet callers.</remarks>
	internal class Pair<T0, T1>
	{
		private T0 first;
		private T1 second;

		/// <summary>
		/// Initializes a new instance of the <see cref="Pair{T0, T1}"/> class.
		/// </summary>
		public Pair()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Pair{T0, T1}"/> class.
		/// </summary>
		/// <param name="first">The first item of the pair.</param>
		/// <param name="second">The second item of the pair.</param>
		public Pair(T0 first, T1 second)
		{
			this.first = first;
			this.second = second;
		}

		/// <summary>
		/// Gets or sets the first item of the pair.
		/// </summary>
		public T0 First
		{
			get { return first; }
			set { first = value; }
		}

		/// <summary>
		/// Gets or sets the second item of the pair.
		/// </summary>
		public T1 Second
		{
			get { return second; }
			set { second = value; }
		}
	}
}
