using System;
using System.Windows;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Holds information about an occurrence that failed validation.
	/// </summary>
	public class ValidateOccurrenceEventArgs : EventArgs
	{
		/// <summary>
		/// Raised for one occurrence of an item; recurrenceIndex tells which occurrence of the
		/// series failed.
		/// </summary>
		internal ValidateOccurrenceEventArgs(Item item, int recurrenceIndex)
		{
			this.item = item;
			this.recurrenceIndex = recurrenceIndex;
			// Starts false, so an occurrence that failed validation is not skipped unless a
			// handler sets Ignore to true.
			this.ignore = false;
		}

		/// <summary>
		/// The item that failed validation.
		/// </summary>
		public Item Item
		{
			get { return item; }
		}

		/// <summary>
		/// The index of the recurrence.
		/// </summary>
		public int RecurrenceIndex
		{
			get { return recurrenceIndex; }
		}

		/// <summary>
		/// Indicates whether the invalid occurrence must be ignored.
		/// </summary>
		public bool Ignore
		{
			get { return ignore; }
			set { ignore = value; }
		}
		private Item item;
		private int recurrenceIndex;
		private bool ignore;
	}
}
