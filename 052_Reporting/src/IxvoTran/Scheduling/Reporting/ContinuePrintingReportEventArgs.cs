using System;
using System.Drawing.Imaging;
using System.Drawing.Printing;

namespace IxvoTran.Scheduling.Reporting
{
	/// <summary>
	/// Event argument for the Report.BeginReport event.
	/// </summary>
	public class ContinuePrintingReportEventArgs : EventArgs 
	{
		internal ContinuePrintingReportEventArgs(Report r, PrintDocument doc)
		{			
			this.report = r;
			this.printDocument = doc;
			// Stays false unless a handler calls ContinuePrinting.
			this.shouldContinue = false;
		}		

		/// <summary>
		/// Makes the report continue to print.
		/// </summary>
		/// <remarks>This method is called inside the Report.BeginPrint event handler.</remarks>
		public void ContinuePrinting()
		{
			// Prints before the flag is set, so if printing throws, ShouldContinuePrinting stays
			// false.
			this.report.printOnGraphics(this.printDocument);
			this.shouldContinue = true;
		}	
	
		private Report report;
		private PrintDocument printDocument;
		private bool shouldContinue;
		
		/// <summary>
		/// Gets the report that raised the event.
		/// </summary>
		public Report Report
		{
			get
			{
				return this.report;
			}
		}

		/// <summary>
		/// True only after ContinuePrinting has finished printing the report.
		/// </summary>
		internal bool ShouldContinuePrinting
		{
			get
			{
				return this.shouldContinue;
			}
		}
	}
}
