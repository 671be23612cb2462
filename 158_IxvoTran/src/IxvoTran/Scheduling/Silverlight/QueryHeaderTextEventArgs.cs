using System;

namespace IxvoTran.Scheduling.Silverlight
{
	/// <summary>
	/// Used as a parameter in the QueryHeaderText event.
	/// </summary>
	public class QueryHeaderTextEventArgs : EventArgs
	{
		private DateTime date;
		private string text;

		/// <summary>
		/// Internal so only the control raises it; text starts as the header the control would
		/// show.
		/// </summary>
		internal QueryHeaderTextEventArgs(DateTime date, string text)
		{
			this.date = date;
			this.text = text;
		}

		/// <summary>
		/// Gets the date associated with the column which header text is queried.
		/// </summary>
		public DateTime Date
		{
			get { return date; }
		}

		/// <summary>
		/// Gets or sets the overriden header text.
		/// </summary>
		public string Text
		{
			get { return text; }
			// Handlers overwrite this to replace that column's header text.
			set { text = value; }
		}
	}
}
