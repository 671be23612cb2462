using System;
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Provides an implementation of the IEnumerator interface 
	/// that enumerates nothing (i.e. empty).
	/// </summary>
	internal sealed class EmptyEnumerator : IEnumerator<IConditionalFormat>
	{
		// singleton, not perf-critical
		private static EmptyEnumerator singleton;

		/// <summary>
		/// Private constructor, so the enumerator is reached only through Instance.
		/// </summary>
		private EmptyEnumerator()
		{ }

		public static EmptyEnumerator Instance
		{
			get
			{
				// Created lazily without locking. Racing threads may create separate instances,
				// which behave the same because the enumerator holds no state.
				if (singleton == null)
					singleton = new EmptyEnumerator();
				return singleton;
			}
		}

		/// <summary>
		/// Releases resources associated with this enumerator.
		/// </summary>
		public void Dispose()
		{

		}

		/// <summary>
		/// Moves to the next item in the enumerator.
		/// </summary>
		public bool MoveNext()
		{
			// Always false, so a loop over it runs zero times and Current is never read.
			return false;
		}

		/// <summary>
		/// Resets the enumerator to the beginning of the collection.
		/// </summary>
		public void Reset()
		{ }

		/// <summary>
		/// Gets the current item in the enumerator.  This property
		/// always throws an InvalidOperationException.
		/// </summary>
		/// <value>
		/// Always throws an InvalidOperationException.
		/// </value>
		public IConditionalFormat Current
		{
			get { throw new InvalidOperationException(); }
		}

		/// <summary>
		/// Gets the current item in the enumerator.  This property
		/// always throws an InvalidOperationException.
		/// </summary>
		/// <value>
		/// Always throws an InvalidOperationException.
		/// </value>
		object System.Collections.IEnumerator.Current // explicit interface member implementation
		{
			get { throw new InvalidOperationException(); }
		}
	}
}
