/*
 * A PrintDocument that carries a Report through its Report property; it overrides none of the
 * printing steps.
 */
using System.Drawing.Printing;

namespace IxvoTran.Reporting.Design
{
	[System.ComponentModel.ToolboxItem(false)]
	internal class ReportPrinter : PrintDocument
	{
		public IxvoTran.Reporting.Report Report
		{
			get { return this.report; }
			set { this.report = value; }
		}
		IxvoTran.Reporting.Report report;

		public ReportPrinter()
		{
		}
	}
}
