/*
 * Command IDs for report designer verbs, all in one command set. The set's GUID is created anew
 * each time the type initializes, so the set's identity differs from run to run, and within it the
 * IDs are told apart only by their numbers 0 to 5.
 */
using System;
using System.ComponentModel.Design;

namespace IxvoTran.Reporting.Design
{
	internal static class MenuCommands
	{
		private static readonly Guid mfReportCommandSet = Guid.NewGuid();

		public static readonly CommandID DesignBorder = new CommandID(mfReportCommandSet, 0);
		public static readonly CommandID EditText = new CommandID(mfReportCommandSet, 4);
		public static readonly CommandID GoToPage = new CommandID(mfReportCommandSet, 1);
		public static readonly CommandID PageHeader = new CommandID(mfReportCommandSet, 2);
		public static readonly CommandID PageFooter = new CommandID(mfReportCommandSet, 3);
		public static readonly CommandID CreateDataRange = new CommandID(mfReportCommandSet, 5);
	}
}
