using System;

namespace IxvoTran.Charting
{
    /// <summary>
    /// Represents a pair of values.
    /// </summary>
    /// <typeparam name="T1">The type of the first item in the pair.</typeparam>
    /// <typeparam name="T2">The type of the second item in the pair.</typeparam>
	public class Pair<T1, T2>
	{
        /// <summary>
        /// Initializes a new instance of the Pair class.
        /// </summary>
		public Pair()
		{
		}

        /// <summary>
        /// Initializes a new instance of the Pair class. 
        /// </summary>
        /// <param name="first">The value of the first item in the pair.</param>
        /// <param name="second">The value of the second item in the pair.</param>
		public Pair(T1 first, T2 second)
		{
			// Both items are stored as given; the parameterless constructor leaves them at their
			// type defaults.
			First = first;
			Second = second;
		}

        /// <summary>
        /// Returns the string representation of the pair.
        /// </summary>
        /// <returns>Pair, represented as a string.</returns>
		public override string ToString()
		{
			// Null items format as empty text, so a pair of two nulls prints as "<,>".
			return String.Format("<{0},{1}>", First, Second);
		}

        /// <summary>
        /// Gets or sets the first item in the pair.
        /// </summary>
		public T1 First
		{
			get;
			set;
		}

        /// <summary>
        /// Gets or sets the second item in the pair.
        /// </summary>
		public T2 Second
		{
			get;
			set;
		}
	}
}
