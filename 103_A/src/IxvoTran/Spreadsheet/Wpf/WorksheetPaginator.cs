using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Lays one worksheet out on pages and draws each page: the cells from A1 to the last used
	/// cell (or merged range), split at the page width and height and at the columns and rows
	/// marked as page breaks, down the rows first, then over the columns.
	/// </summary>
	/// <remarks>
	/// The WPF counterpart of 037's WorkbookPrinter.PrintWorksheet, written from its callers
	/// (WorkbookPaginator, PdfExporter). A page shows the cell backgrounds, grid lines, borders and
	/// texts, and optionally the column and row headers and the header line. The page count is
	/// reported valid once the last page has been asked for.
	/// </remarks>
	internal class WorksheetPaginator : DocumentPaginator
	{
		private const double HeaderWidth = 40;
		private const double HeaderHeight = 20;

		private readonly Worksheet worksheet;
		private readonly PaginationOptions options;
		private Size pageSize = new Size(816, 1056);
		private List<Int32Rect> pages;
		private int lastPageServed = -1;

		public WorksheetPaginator(Worksheet worksheet)
			: this(worksheet, worksheet.Workbook != null ? worksheet.Workbook.PrintOptions : new PaginationOptions())
		{
		}

		public WorksheetPaginator(Worksheet worksheet, PaginationOptions options)
		{
			this.worksheet = worksheet;
			this.options = options ?? new PaginationOptions();
		}

		/// <summary>
		/// The page number across the workbook, set by WorkbookPaginator; it fills $(PageNumber).
		/// </summary>
		public int GlobalPageNumber { get; set; }

		public override DocumentPage GetPage(int pageNumber)
		{
			EnsureLayout();
			if (pageNumber < 0 || pageNumber >= pages.Count)
				return DocumentPage.Missing;

			lastPageServed = Math.Max(lastPageServed, pageNumber);
			var visual = new DrawingVisual();
			using (DrawingContext dc = visual.RenderOpen())
				DrawPage(dc, pages[pageNumber], pageNumber);
			return new DocumentPage(visual, pageSize, new Rect(pageSize), ContentBox());
		}

		public override bool IsPageCountValid
		{
			get { return pages != null && lastPageServed >= pages.Count - 1; }
		}

		public override int PageCount
		{
			get
			{
				EnsureLayout();
				return IsPageCountValid ? pages.Count : lastPageServed + 1;
			}
		}

		public override Size PageSize
		{
			get { return pageSize; }
			set
			{
				pageSize = value;
				pages = null;
				lastPageServed = -1;
			}
		}

		public override IDocumentPaginatorSource Source
		{
			get { return worksheet.Workbook; }
		}

		private double Zoom
		{
			get { return options.Scale > 0 ? options.Scale / 100 : 1; }
		}

		private Rect ContentBox()
		{
			Thickness m = options.Margins;
			return new Rect(m.Left, m.Top,
				Math.Max(1, pageSize.Width - m.Left - m.Right), Math.Max(1, pageSize.Height - m.Top - m.Bottom));
		}

		/// <summary>
		/// Splits the used part of the worksheet into page ranges (column, row, width, height in cells).
		/// </summary>
		private void EnsureLayout()
		{
			if (pages != null)
				return;

			int lastColumn = worksheet.CellStorage.Columns - 1;
			int lastRow = worksheet.CellStorage.Rows - 1;
			foreach (CellRange range in worksheet.MergedCells)
			{
				lastColumn = Math.Max(lastColumn, range.Right);
				lastRow = Math.Max(lastRow, range.Bottom);
			}

			Rect box = ContentBox();
			double width = box.Width / Zoom - (options.EnableHeaders ? HeaderWidth : 0);
			double height = box.Height / Zoom - (options.EnableHeaders ? HeaderHeight : 0);
			if (!string.IsNullOrEmpty(options.HeaderFormat))
				height -= HeaderHeight;

			var columnBreaks = new HashSet<int>(worksheet.ColumnStorage.Where(c => c.PageBreak).Select(c => c.Index));
			var rowBreaks = new HashSet<int>(worksheet.RowStorage.Where(r => r.PageBreak).Select(r => r.Index));
			List<Tuple<int, int>> columnBands = Split(lastColumn, width, columnBreaks, c => Utilities.GetColumnWidth(worksheet, c));
			List<Tuple<int, int>> rowBands = Split(lastRow, height, rowBreaks, r => Utilities.GetRowHeight(worksheet, r));

			pages = new List<Int32Rect>();
			foreach (var columns in columnBands)
				foreach (var rows in rowBands)
					pages.Add(new Int32Rect(columns.Item1, rows.Item1, columns.Item2 - columns.Item1 + 1, rows.Item2 - rows.Item1 + 1));
		}

		/// <summary>
		/// Bands of consecutive indices (first, last) from 0 to last that fit the extent; a band also
		/// ends at a page break, and holds at least one index however large it is.
		/// </summary>
		private static List<Tuple<int, int>> Split(int last, double extent, HashSet<int> breaks, Func<int, double> size)
		{
			var bands = new List<Tuple<int, int>>();
			int first = 0;
			double used = 0;
			for (int i = 0; i <= last; i++)
			{
				double s = size(i);
				if (i > first && used + s > extent)
				{
					bands.Add(Tuple.Create(first, i - 1));
					first = i;
					used = 0;
				}
				used += s;
				if (breaks.Contains(i) && i < last)
				{
					bands.Add(Tuple.Create(first, i));
					first = i + 1;
					used = 0;
				}
			}
			if (first <= Math.Max(last, 0))
				bands.Add(Tuple.Create(first, Math.Max(last, 0)));
			return bands;
		}

		private void DrawPage(DrawingContext dc, Int32Rect page, int pageNumber)
		{
			Rect box = ContentBox();
			dc.PushTransform(new TranslateTransform(box.X, box.Y));

			double top = 0;
			if (!string.IsNullOrEmpty(options.HeaderFormat))
			{
				string header = options.HeaderFormat
					.Replace("$(DocumentName)", options.DocumentName)
					.Replace("$(WorksheetName)", worksheet.Name)
					.Replace("$(PageNumber)", (GlobalPageNumber + 1).ToString(CultureInfo.CurrentCulture));
				var text = MakeText(header, Style.DefaultStyle, Brushes.Black);
				dc.DrawText(text, new Point((box.Width - text.Width) / 2, 0));
				top = HeaderHeight * Zoom;
			}
			dc.PushTransform(new TranslateTransform(0, top));
			dc.PushTransform(new ScaleTransform(Zoom, Zoom));

			double[] x = Offsets(page.X, page.Width, c => Utilities.GetColumnWidth(worksheet, c), options.EnableHeaders ? HeaderWidth : 0);
			double[] y = Offsets(page.Y, page.Height, r => Utilities.GetRowHeight(worksheet, r), options.EnableHeaders ? HeaderHeight : 0);

			if (options.EnableHeaders)
				DrawHeaders(dc, page, x, y);
			DrawCells(dc, page, x, y);

			dc.Pop();
			dc.Pop();
			dc.Pop();
		}

		/// <summary>
		/// The left (top) edge of each column (row) of the page, and the right (bottom) edge last.
		/// </summary>
		private static double[] Offsets(int first, int count, Func<int, double> size, double start)
		{
			var offsets = new double[count + 1];
			offsets[0] = start;
			for (int i = 0; i < count; i++)
				offsets[i + 1] = offsets[i] + size(first + i);
			return offsets;
		}

		private void DrawHeaders(DrawingContext dc, Int32Rect page, double[] x, double[] y)
		{
			var pen = new Pen(Brushes.Gray, 0.5);
			for (int i = 0; i < page.Width; i++)
			{
				var rect = new Rect(x[i], 0, x[i + 1] - x[i], HeaderHeight);
				if (rect.Width <= 0)
					continue;
				dc.DrawRectangle(Brushes.WhiteSmoke, pen, rect);
				DrawCentered(dc, CellIndex.GetColumnLetter(page.X + i), rect);
			}
			for (int i = 0; i < page.Height; i++)
			{
				var rect = new Rect(0, y[i], HeaderWidth, y[i + 1] - y[i]);
				if (rect.Height <= 0)
					continue;
				dc.DrawRectangle(Brushes.WhiteSmoke, pen, rect);
				DrawCentered(dc, (page.Y + i + 1).ToString(CultureInfo.CurrentCulture), rect);
			}
		}

		private void DrawCentered(DrawingContext dc, string text, Rect rect)
		{
			var formatted = MakeText(text, Style.DefaultStyle, Brushes.Black);
			dc.DrawText(formatted, new Point(rect.X + (rect.Width - formatted.Width) / 2, rect.Y + (rect.Height - formatted.Height) / 2));
		}

		private void DrawCells(DrawingContext dc, Int32Rect page, double[] x, double[] y)
		{
			var merged = worksheet.GetMergedCells(page.X, page.Y, page.X + page.Width - 1, page.Y + page.Height - 1);
			Func<int, int, Rect> cellRect = (column, row) => new Rect(x[column - page.X], y[row - page.Y],
				x[column - page.X + 1] - x[column - page.X], y[row - page.Y + 1] - y[row - page.Y]);

			if (options.EnableGridLines)
			{
				var grid = new Pen(Brushes.LightGray, 0.5);
				for (int i = 0; i <= page.Width; i++)
					dc.DrawLine(grid, new Point(x[i], y[0]), new Point(x[i], y[page.Height]));
				for (int i = 0; i <= page.Height; i++)
					dc.DrawLine(grid, new Point(x[0], y[i]), new Point(x[page.Width], y[i]));
			}

			for (int row = page.Y; row < page.Y + page.Height; row++)
			{
				for (int column = page.X; column < page.X + page.Width; column++)
				{
					Rect rect = cellRect(column, row);
					CellRange range = merged.FirstOrDefault(r => r.Left <= column && column <= r.Right && r.Top <= row && row <= r.Bottom);
					if (range != null)
					{
						// A merged range is drawn once, from its first cell on the page, over all of it.
						if (column != Math.Max(range.Left, page.X) || row != Math.Max(range.Top, page.Y))
							continue;
						rect = Rect.Union(rect, cellRect(Math.Min(range.Right, page.X + page.Width - 1), Math.Min(range.Bottom, page.Y + page.Height - 1)));
					}
					if (rect.Width <= 0 || rect.Height <= 0)
						continue;
					DrawCell(dc, worksheet.Cells[range != null ? range.Left : column, range != null ? range.Top : row], rect);
				}
			}
		}

		private void DrawCell(DrawingContext dc, Cell cell, Rect rect)
		{
			IStyle style = cell.GetStyle();
			if (style.Background != null)
				dc.DrawRectangle(style.Background, null, rect);

			string value = cell.GetDisplayValue();
			if (!string.IsNullOrEmpty(value))
			{
				var text = MakeText(value, style, style.TextBrush ?? Brushes.Black);
				text.MaxTextWidth = Math.Max(1, rect.Width - 4);
				text.MaxTextHeight = Math.Max(1, rect.Height);
				if (style.WrapText != true)
					text.Trimming = TextTrimming.None;

				HorizontalAlignment? alignment = style.HorizontalAlignment;
				if (alignment == null || alignment == HorizontalAlignment.Default)
					alignment = cell.Value is Numeric ? HorizontalAlignment.Right : HorizontalAlignment.Left;
				text.TextAlignment = alignment == HorizontalAlignment.Right ? TextAlignment.Right
					: alignment == HorizontalAlignment.Center ? TextAlignment.Center : TextAlignment.Left;

				double textTop = style.VerticalAlignment == VerticalAlignment.Top ? rect.Top
					: style.VerticalAlignment == VerticalAlignment.Middle ? rect.Top + (rect.Height - text.Height) / 2
					: rect.Bottom - text.Height;
				dc.PushClip(new RectangleGeometry(rect));
				dc.DrawText(text, new Point(rect.Left + 2, Math.Max(rect.Top, textTop)));
				dc.Pop();
			}

			DrawBorder(dc, style.BorderLeftBrush, style.BorderLeftSize, rect.TopLeft, rect.BottomLeft);
			DrawBorder(dc, style.BorderTopBrush, style.BorderTopSize, rect.TopLeft, rect.TopRight);
			DrawBorder(dc, style.BorderRightBrush, style.BorderRightSize, rect.TopRight, rect.BottomRight);
			DrawBorder(dc, style.BorderBottomBrush, style.BorderBottomSize, rect.BottomLeft, rect.BottomRight);
		}

		private static void DrawBorder(DrawingContext dc, Brush brush, Measure size, Point from, Point to)
		{
			if (brush == null)
				return;
			double thickness = size != null ? Math.Max(0.5, size.ConvertToPixels()) : 1;
			dc.DrawLine(new Pen(brush, thickness), from, to);
		}

		private static System.Windows.Media.FormattedText MakeText(string text, IStyle style, Brush brush)
		{
			var typeface = new Typeface(new FontFamily(style.FontName ?? "Arial"),
				style.FontItalic == true ? FontStyles.Italic : FontStyles.Normal,
				style.FontBold == true ? FontWeights.Bold : FontWeights.Normal,
				FontStretches.Normal);
			double size = (style.FontSize ?? 10) * 96 / 72;
			var formatted = new System.Windows.Media.FormattedText(text, CultureInfo.CurrentCulture,
				FlowDirection.LeftToRight, typeface, size, brush);
			if (style.FontUnderline == true)
				formatted.SetTextDecorations(TextDecorations.Underline);
			if (style.FontStrikeout == true)
				formatted.SetTextDecorations(TextDecorations.Strikethrough);
			return formatted;
		}
	}
}
