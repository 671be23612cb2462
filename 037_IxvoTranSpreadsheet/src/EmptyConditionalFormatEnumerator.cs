using System;
using System.Collections;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Represents a ConditionalFormat enumerator with no elements.
	/// </summary>
	internal sealed class EmptyConditionalFormatEnumerator : IEnumerator<IConditionalFormat>
	{
		private EmptyConditionalFormatEnumerator() { }

		private static EmptyConditionalFormatEnumerator instance;

		/// <summary>
		/// Gets the single instance of the class.
		/// </summary>
		public static EmptyConditionalFormatEnumerator Instance
		{
			// Lazy creation without locking; concurrent first calls may create separate instances,
			// which is harmless because they hold no state.
			get 
			{
				if (instance == null)
					instance = new EmptyConditionalFormatEnumerator();
				return instance;
			}
		}

		#region IEnumerator<IConditionalFormat> implementation
		/// <summary>
		/// Releases the resouces used to maintain the source collection.
		/// </summary>
		public void Dispose() { }

		/// <summary>
		/// Moves to the next item.
		/// </summary>
		/// <returns>
		/// A value indicating whether the enumerator has advanced to the 
		/// next item in the collection.
		/// </returns>
		public bool MoveNext()
		{
			return false;
		}

		/// <summary>
		/// Resets the enumeration state when the items are retrieved 
		/// from a generic collection.
		/// </summary>
		public void Reset() { }
		
		/// <summary>
		/// Gets the current item in the collection.
		/// </summary>
		public IConditionalFormat Current
		{
			// Current is never valid because MoveNext never succeeds.
			get { throw new InvalidOperationException(); }
		}

		object IEnumerator.Current
		{
			get { throw new InvalidOperationException(); }
		}
		#endregion
	}
}
