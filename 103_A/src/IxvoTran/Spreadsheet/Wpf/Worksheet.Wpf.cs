namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// The WPF part of the worksheet (the rest is 037's Worksheet.2.cs, built as its WPF twin).
	/// </summary>
	public partial class Worksheet
	{
		/// <summary>
		/// The default column width in whole device-independent pixels (96 per inch).
		/// </summary>
		internal int DefaultColumnWidthInPixels
		{
			get { return (int)System.Math.Round(DefaultColumnWidth.ConvertToPixels()); }
		}

		/// <summary>
		/// The default row height in whole device-independent pixels (96 per inch).
		/// </summary>
		internal int DefaultRowHeightInPixels
		{
			get { return (int)System.Math.Round(DefaultRowHeight.ConvertToPixels()); }
		}
	}
}
