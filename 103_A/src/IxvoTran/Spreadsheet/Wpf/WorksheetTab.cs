using System.Windows.Controls;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// The tab of a worksheet in the workbook view's tab strip; its content is the worksheet's name.
	/// Written from its callers (the tab mouse events); no part holds it.
	/// </summary>
	public class WorksheetTab : ContentControl
	{
		internal WorksheetTab(Worksheet worksheet)
		{
			Worksheet = worksheet;
			Content = worksheet.Name;
		}

		/// <summary>
		/// The worksheet that the tab shows.
		/// </summary>
		public Worksheet Worksheet { get; private set; }
	}
}
