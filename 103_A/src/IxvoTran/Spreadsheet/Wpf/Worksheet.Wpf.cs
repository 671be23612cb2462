namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// The WPF part of the worksheet (the rest is 037's Worksheet.cs, built as its WPF twin).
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

		/// <summary>
		/// Grows a range to the merged areas whose edges lie in it (the WinForms view's
		/// UnionMergedCells; the WPF selection calls it on the worksheet).
		/// </summary>
		internal CellRef UnionMergedCells(int left, int top, int right, int bottom)
		{
			foreach (CellRange range in System.Linq.Enumerable.ToList(MergedCells))
			{
				if (((left <= range.Left && range.Left <= right) || (left <= range.Right && range.Right <= right)) &&
					((top <= range.Top && range.Top <= bottom) || (top <= range.Bottom && range.Bottom <= bottom)))
				{
					left = System.Math.Min(left, range.Left);
					top = System.Math.Min(top, range.Top);
					right = System.Math.Max(right, range.Right);
					bottom = System.Math.Max(bottom, range.Bottom);
				}
			}

			return new CellRef(left, top, right, bottom);
		}

		/// <summary>
		/// Whether a range is a single cell or exactly one merged area.
		/// </summary>
		internal bool IsMergedCell(CellRef cell)
		{
			if (cell.IsPoint)
				return true;

			CellRange range = GetMergedCell(Cells[cell.Left, cell.Top]);
			if (range == null)
				return false;

			return range.Left == cell.Left && range.Top == cell.Top && range.Right == cell.Right && range.Bottom == cell.Bottom;
		}
	}
}
