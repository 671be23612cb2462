using System;
using System.Linq;
using Microsoft.Office.Tools.Excel;
using Microsoft.Office.Tools.Ribbon;
using QuanoRex;

namespace ExcelQuanoRex
{
	/// <summary>
	/// What Excel does with the add-in: it opens a workbook, makes the add-in over its application,
	/// takes the add-in's ribbon and raises its Load; then the user opens the help menu (which
	/// enables the buttons once a workbook is open) and presses "update all".
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main()
		{
			var excel = new Microsoft.Office.Interop.Excel.Application();
			excel.Workbooks.Add();
			var ribbon = (RibbonBase)new ThisAddIn(new ApplicationFactory(), excel).LoadRibbons().Single();
			var group = ribbon.Tabs.Single().Groups.Single();
			group.Items.OfType<RibbonMenu>().Single().Open();
			var updateAll = group.Items.OfType<RibbonSplitButton>().Single().Items.OfType<RibbonButton>().First();
			updateAll.PerformClick();
			Console.WriteLine("{0}: \"{1}\" pressed on {2}", group.Label, updateAll.Label, excel.ActiveWorkbook.Name);
		}
	}
}
