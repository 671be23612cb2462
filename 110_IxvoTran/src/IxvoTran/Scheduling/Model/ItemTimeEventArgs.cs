using System;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Provides data for the events raised when the start or end time of an item changes.
	/// </summary>
	public class ItemTimeEventArgs : ItemEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the ItemTimeEventArgs class.
		/// </summary>
		/// <param name="item">The item whose time changed.</param>
		/// <param name="time">The value the time had before the change.</param>
		public ItemTimeEventArgs(Item item, DateTime time)
			: base(item)
		{
			this.time = time;
		}

		/// <summary>
		/// Gets the value the changed time had before the change.
		/// </summary>
		public DateTime Time
		{
			get { return time; }
		}

		private DateTime time;
	}
}
