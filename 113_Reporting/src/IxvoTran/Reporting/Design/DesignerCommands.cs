using System;
using System.ComponentModel.Design;

namespace IxvoTran.Reporting.Design
{
	/// <summary>
	/// Command ids of the report root designer's verbs.
	/// </summary>
	internal static class DesignerCommands
	{
		/// <summary>
		/// Like MenuCommands, the command set is created anew in each process.
		/// </summary>
		private static readonly Guid reportDesignerCommandSet = Guid.NewGuid();

		/// <summary>
		/// The "Report Pages" verb.
		/// </summary>
		public static readonly CommandID CommandOne = new CommandID(reportDesignerCommandSet, 0);
	}
}
