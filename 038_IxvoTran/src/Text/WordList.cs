using System;
using System.Collections;

namespace IxvoTran.Text
{
	/// <summary>
	/// A strongly-typed ArrayList of Word-s.
	/// </summary>
	public class WordList : ReadOnlyCollectionBase
	{
		/// <summary>
		/// Creates a new WordList.
		/// </summary>
		/// <param name="values">Initial values for the ArrayList.</param>
		public WordList(ICollection values)
		{
			// The values are copied at construction, so later changes to the source collection are
			// not seen here.
			InnerList.AddRange(values);
		}	

		/// <summary>
		/// Checkes for the presence of a Word in the WordList.
		/// </summary>
		/// <param name="word">The Word to check for.</param>
		public bool Contains(Word word)
		{
			return InnerList.Contains(word);
		}

		/// <summary>
		/// Gets a specific Word in the WordList.
		/// </summary>
		public Word this[int index]
		{
			// An item that is not a Word yields null rather than throwing.
			get { return InnerList[index] as Word; }
		}
	}
}
