using System.ComponentModel;
using System.Drawing.Printing;
using IxvoTran.Reporting;

/// <summary>
/// Print document associated with a report.
/// </summary>
[ToolboxItem(false)]
internal class ReportPrintDocument : PrintDocument
{
  /// <summary>
  /// The report is only held here for printing code to read; assigning it does nothing else.
  /// </summary>
  Report report;

  /// <summary>
  /// Gets or sets the report this print document uses.
  /// </summary>
  public Report Report
  {
    get { return report; }
    set { report = value; }
  }
}
