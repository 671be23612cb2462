using System;

namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Represents the event arguments sent to the Calendar.BeginPrint event.
	/// </summary>
	/// <remarks>
	/// The <see cref="ContinuePrinting"/> method allows you to print additional pages per 
	/// PrintPage event or to adjust printing related settings before the 
	/// print process starts.
	/// </remarks>
	public class ContinuePrintingEventArgs : EventArgs
	{
		Calendar calendar;

		System.Drawing.Printing.PrintDocument pd;
		bool shouldContinue;

		/// <summary>
		/// ShouldContinuePrinting starts false, so it reports true only after a handler calls
		/// ContinuePrinting.
		/// </summary>
		internal ContinuePrintingEventArgs(Calendar calendar, System.Drawing.Printing.PrintDocument pd)
		{
			this.calendar = calendar;

			this.pd = pd;
			this.shouldContinue = false;
		}

		/// <summary>
		/// Continues the print process.
		/// </summary>
		public void ContinuePrinting()
		{
			calendar.print(pd);

			shouldContinue = true;
		}

		/// <summary>
		/// Gets the Calendar being printed.
		/// </summary>
		public Calendar Calendar
		{
			get
			{
				return calendar;
			}
		}

		internal bool ShouldContinuePrinting
		{
			get
			{
				return shouldContinue;
			}
		}
	}
}
