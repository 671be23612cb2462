/*
 * Lays out a Report's rows as a sequence of printed WPF pages. The constructor picks a
 * letter-sized page, and setting PageSize resets the print cursor and recomputes column widths
 * through Invalidate. Each GetPage call ignores its page number and renders the next page from the
 * printRow/printColumn cursor. It fits as many columns as the content width allows, estimates the
 * rows, and draws header, group-header and data cells onto a Canvas. It then advances the cursor
 * across column bands before moving down to the next rows, so pages must be requested in order.
 * RowData holds one data or group-header row with its per-column values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IxvoTran.Scheduling.Reporting
{
    /// <summary>
    /// Paginator whose state is a cursor, not a page index: the same pageNumber can yield different
    /// pages depending on how many calls came before.
    /// </summary>
    class ReportPaginator : DocumentPaginator
    {

	#region Fields

		/// <summary>
		/// Also serves as the paginator's Source, so the report is the document being printed.
		/// </summary>
		private Report report;
		private Size pageSize;
		/// <summary>
		/// Becomes true only through UpdatePageCountValid, once the cursor passes the last row or
		/// the report has no columns.
		/// </summary>
		private bool paginationComplete;
		/// <summary>
		/// Number of pages produced so far, reported as PageCount; it grows by one with each
		/// rendered page.
		/// </summary>
		private int currentPageCount;
		/// <summary>
		/// Parallel to report.Columns by index, with 0 for hidden columns, so column indexes can be
		/// shared between both lists.
		/// </summary>
		private List<double> columnWidths;
		/// <summary>
		/// First row of RowData not yet printed; it advances only after every column band of the
		/// current rows has been printed.
		/// </summary>
		private int printRow;
		/// <summary>
		/// First column index of the next column band across the same rows.
		/// </summary>
		private int printColumn;

	#endregion


	#region Constructors

		public ReportPaginator(Report report)
		{
			this.report = report;

			// At 96 units per inch this gives 816 by 1056 for portrait and 1056 by 816 for
			// landscape. Assigning the property rather than the field runs Invalidate, which fills
			// columnWidths.
			if (this.report.Options.Landscape)
				this.PageSize = new Size(96 * 11, 96 * 8.5);
			else
				this.PageSize = new Size(96 * 8.5, 96 * 11);
		}

	#endregion


	#region Methods

		/// <summary>
		/// Restarts pagination from the first row and column, and refits widths to the current
		/// content width.
		/// </summary>
		private void Invalidate()
		{
			this.currentPageCount = 0;
			this.paginationComplete = false;
			this.printRow = 0;
			this.printColumn = 0;

			this.CalculateColumnWidths(this.PageContentSize.Width, this.report.Options.ColumnSpacing);
		}

		/// <summary>
		/// Absolute mode takes column widths as given. Otherwise widths act as weights that share
		/// the width left after inter-column spacing.
		/// </summary>
		private void CalculateColumnWidths(double pageWidth, double columnSpacing)
		{
			this.columnWidths = new List<double>();

			if (this.report.Options.AbsoluteColumnWidth)
			{
				foreach (ReportColumn column in this.report.Columns)
				{
					if (column.Visible)
						this.columnWidths.Add(column.Width);
					else
						this.columnWidths.Add(0);
				}
			}
			else
			{
				double totalWeight = 0;
				foreach (ReportColumn column in this.report.Columns)
				{
					if (column.Visible)
						totalWeight += column.Width;
				}

				foreach (ReportColumn column in this.report.Columns)
				{
					if (column.Visible)
					{
						double weight = column.Width / totalWeight;
						// Example: content width 720, spacing 10 and three columns weighted 1, 1
						// and 2 leave 700, giving 175, 175 and 350. The spacing count uses
						// report.ColumnCount whether or not columns are hidden.
						double width = (pageWidth - columnSpacing * (this.report.ColumnCount - 1)) * weight;
						this.columnWidths.Add((double)width);
					}
					else
						this.columnWidths.Add(0);
				}
			}
		}

		/// <summary>
		/// Builds the page at the cursor. It first fits columns, then estimates rows, draws the
		/// header, then draws rows until one no longer fits. Finally it advances the cursor and
		/// marks completion.
		/// </summary>
		public override DocumentPage GetPage(int pageNumber)
		{
			List<ReportColumn> columns = new List<ReportColumn>(this.report.Columns);
			ReportOptions options = this.report.Options;

			int columnCount = 0;
			double pageWidth = 0;
			// Example: content width 720, spacing 10, widths 300 each. After the first column the
			// running width is 310, after the second 620, and the third reaches 920 and stops, so
			// columnCount is 2. Hidden columns are counted but add no width, so the band's index
			// range still covers them.
			for (int i = printColumn; i < columns.Count; i++)
			{
				ReportColumn column = columns[i];
				double width = this.columnWidths[i];

				if (!column.Visible)
				{
					columnCount++;
					continue;
				}

				pageWidth += width;
				if (pageWidth > this.PageContentSize.Width)
					break;

				columnCount++;
				pageWidth += options.ColumnSpacing;
			}

			// A single visible column wider than the page still gets its own band; its cells are
			// clipped to the content width when drawn.
			if (columnCount < 1)
				columnCount = 1;

			// With no columns the count is clamped from 0 to 1 and exceeds ColumnCount, so a blank
			// page is returned and PageCount is not raised.
			if (columnCount > this.report.ColumnCount)
			{
				UpdatePageCountValid();
				return new DocumentPage(new Border(), this.pageSize, new Rect(this.pageSize), new Rect(this.pageSize));
			}

			// Compute row count
			int rowCount = 0;
			double pageHeight = 0;

			// Header space is reserved on the first row band, or on every page when
			// ShowHeadersOnAllPages is set.
			if (options.ShowHeader)
			{
				if ((printRow == 0) || options.ShowHeadersOnAllPages)
				{
					pageHeight += options.HeaderHeight;
					pageHeight += options.HeaderSpacing;
				}
			}

			// This estimate assumes every row is RowHeight tall. The drawing loop below can shrink
			// rowCount when variable-height rows or group headers need more room.
			for (int i = this.printRow; i < this.report.RowData.Count; i++)
			{
				pageHeight += options.RowHeight;
				if (pageHeight > this.PageContentSize.Height)
					break;

				rowCount++;
				pageHeight += options.RowSpacing;
			}

			// Forces progress so a row taller than the page still gets printed and the cursor can
			// move on.
			if (rowCount < 1)
				rowCount = 1;

			Canvas canvas = new Canvas()
			{
				Width = this.PageContentSize.Width,
				Height = this.PageContentSize.Height
			};

			double y = 0;

			if (options.ShowHeader)
			{
				if ((printRow == 0) || options.ShowHeadersOnAllPages)
				{
					double x = 0;
					for (int i = printColumn; i < printColumn + columnCount; i++)
					{
						ReportColumn column = columns[i];
						double width = this.columnWidths[i];

						if (column.Visible)
						{
							Rect bounds = new Rect(x, y, width, options.HeaderHeight);
							if (bounds.Right > this.PageContentSize.Width)
								bounds.Width = this.PageContentSize.Width - bounds.X;

							ReportStyle style = column.HeaderStyle;
							this.RenderJaggedRectangle(canvas, bounds, style);
				
							Rect textRect = bounds;
							if (textRect.Width > options.CellPadding * 2 && textRect.Height > options.CellPadding * 2)
							{
								textRect.Inflate(-options.CellPadding, -options.CellPadding);
								FormattedText formattedText = this.FormatText(this.report.GetItemPropertyName(column), textRect, style);
								double offset = CalculateVerticalOffset(formattedText, style.VerticalContentAlignment, textRect);
								textRect.Y += offset;

								if (textRect.Bottom > bounds.Bottom)
									textRect.Height = bounds.Bottom - textRect.Top;

								this.RenderText(canvas, formattedText, style, textRect);
							}

							x += width;
							x += options.ColumnSpacing;
						}
					}

					y += options.HeaderHeight;
					y += options.HeaderSpacing;
				}
			}

			// Print out of row data
			if (rowCount > this.report.RowData.Count)
			{
				// Reached only when RowData is empty, because rowCount is clamped to 1. The page
				// then carries just the header, and completion is set since printRow 0 is not
				// below a count of 0.
				UpdatePageCountValid();
				this.currentPageCount++;

				canvas.Measure(this.PageContentSize);
				canvas.Arrange(new Rect(
					options.PageMargins.Left,
					options.PageMargins.Top,
					this.PageContentSize.Width,
					this.PageContentSize.Height));

				return new DocumentPage(canvas, this.pageSize,
					new Rect(this.pageSize), new Rect(this.pageSize));
			}

			// Print actual row data
			for (int row = printRow; row < printRow + rowCount; row++)
			{
				// The loop bound uses rowCount, so lowering rowCount inside the body also ends the
				// loop.
				RowData rowData = this.report.RowData[row];
				List<Pair<object, string>> columnValues = rowData.Values;
				Item item = rowData.Item;

				// A drawn header is already counted in y.
				double pageContentHeight = this.PageContentSize.Height;

				// A row without an Item is a group header for its Resource, drawn as one cell
				// across the whole column band.
				if (item == null)
				{
					Resource resource = rowData.Resource;
					// A group header that does not fit is left for the next page, unless it is the
					// first row on the page; then it is clipped instead of looping forever.
					if (y + options.HeaderHeight > pageContentHeight && row != printRow)
					{
						// No room for row header
						rowCount = row - printRow;
						break;
					}

					// Compute bounds for row header
					double rowHeaderWidth = 0;
					// The span includes hidden columns' spacing because it walks every index in
					// the band, visible or not.
					for (int i = printColumn; i < printColumn + columnCount; i++)
					{
						rowHeaderWidth += this.columnWidths[i];
						if (i != printColumn + columnCount - 1)
						{
							// Don't add spacing for last column
							rowHeaderWidth += options.ColumnSpacing;
						}
					}

					Rect bounds = new Rect(0, y, rowHeaderWidth, options.HeaderHeight);
					if (bounds.Right > this.PageContentSize.Width)
						bounds.Width = this.PageContentSize.Width - bounds.X;
					if (bounds.Bottom > this.PageContentSize.Height)
						bounds.Height = this.PageContentSize.Height - bounds.Y;

					ReportStyle style = options.GroupHeaderStyle;
					this.RenderJaggedRectangle(canvas, bounds, style);
			
					Rect textRect = bounds;
					if (textRect.Width > options.CellPadding * 2 && textRect.Height > options.CellPadding * 2)
					{
						textRect.Inflate(-options.CellPadding, -options.CellPadding);
						System.Windows.Media.FormattedText formattedText = this.FormatText(report.GetResourceName(resource), textRect, style);
						double offset = CalculateVerticalOffset(formattedText, style.VerticalContentAlignment, textRect);
						textRect.Y += offset;

						if (textRect.Bottom > bounds.Bottom)
							textRect.Height = bounds.Bottom - textRect.Top;

						this.RenderText(canvas, formattedText, style, textRect);
					}

					y += options.HeaderHeight;
					y += options.RowSpacing;
				}
				else
				{
					// Compute row styles
					ReportStyle[] rowStyles = new ReportStyle[columnCount];
					// Styles are indexed relative to printColumn. Hidden columns get a style too,
					// though it is never used for them.
					for (int i = printColumn; i < printColumn + columnCount; i++)
					{
						ReportColumn column = columns[i];
						object value = columnValues[i].First;

						ReportStyle contentStyle = column.ContentStyle;
						// Parity uses the absolute RowData index, so group-header rows also shift
						// the alternation.
						if (row % 2 == 1)
							contentStyle = column.AlternativeContentStyle;

						// A per-cell style from the report, if any, is combined with the base
						// style rather than replacing it.
						ReportStyle queriedStyle = this.report.DoQueryStyle(column, item, value);
						if (queriedStyle != null)
							contentStyle = new ReportStyle(queriedStyle, contentStyle);

						rowStyles[i - printColumn] = contentStyle;
					}

					// Compute row height
					double rowHeight = options.RowHeight;
					// Each visible cell's text is measured with an effectively unbounded height.
					// The tallest cell plus padding sets the row height, never below RowHeight.
					if (!options.FixedRowHeight)
					{
						for (int i = printColumn; i < printColumn + columnCount; i++)
						{
							double width = this.columnWidths[i];
							string value = columnValues[i].Second;
							if (!columns[i].Visible)
								continue;

							width -= options.CellPadding * 2;
							ReportStyle style = rowStyles[i - printColumn];

							double contentHeight = this.FormatText(value, new Rect(new Size(width, 100000)), style).Height;
							contentHeight += 2 * options.CellPadding;
							rowHeight = Math.Max(rowHeight, contentHeight);
						}
					}

					// A row that overflows is deferred to the next page, except for the first row
					// on a page, which is cut to the remaining height.
					if (y + rowHeight > pageContentHeight)
					{
						if (row == this.printRow)
						{
							// Don't start a new page for a row which is too large
							rowHeight = pageContentHeight - y;
							// Setting rowCount to 1 here also makes this the last iteration, since
							// the loop ends at printRow + 1.
							rowCount = 1;
						}
						else
						{
							// No more room for this row; start a new page
							rowCount = row - this.printRow;
							break;
						}
					}

					// Render row
					double x = 0;
					// Cells are placed left to right from x = 0. Hidden columns are skipped
					// without consuming spacing, matching the header layout.
					for (int i = printColumn; i < printColumn + columnCount; i++)
					{
						if (!columns[i].Visible)
							continue;

						double width = this.columnWidths[i];
						string value = columnValues[i].Second;

						Rect bounds = new Rect(x, y, width, rowHeight);
						if (bounds.Right > this.PageContentSize.Width)
							bounds.Width = this.PageContentSize.Width - bounds.X;
						if (bounds.Bottom > this.PageContentSize.Height)
							bounds.Height = this.PageContentSize.Height - bounds.Y;
						ReportStyle style = rowStyles[i - printColumn];

						this.RenderJaggedRectangle(canvas, bounds, style);
				
						Rect textRect = bounds;
						if (textRect.Width > options.CellPadding * 2 && textRect.Height > options.CellPadding * 2)
						{
							textRect.Inflate(-options.CellPadding, -options.CellPadding);
							FormattedText formattedText = this.FormatText(value, textRect, style);
							double offset = CalculateVerticalOffset(formattedText, style.VerticalContentAlignment, textRect);
							textRect.Y += offset;

							if (textRect.Bottom > bounds.Bottom)
								textRect.Height = bounds.Bottom - textRect.Top;

							this.RenderText(canvas, formattedText, style, textRect);
						}

						x += width;
						x += options.ColumnSpacing;
					}

					y += rowHeight;
					y += options.RowSpacing;
				}
			}

			// Moves to the next column band. When every column has been printed, it drops down by
			// the rows just printed and starts again at column 0.
			this.printColumn += columnCount;
			if (this.printColumn >= this.report.ColumnCount)
			{
				this.printRow += rowCount;
				this.printColumn = 0;
			}

			// Completion is checked after the cursor moves, so the final page already reports
			// IsPageCountValid as true.
			UpdatePageCountValid();
			this.currentPageCount++;

			// The canvas has the content size and is arranged at the top-left margin, which places
			// it inside the full page visual.
			canvas.Measure(this.PageContentSize);
			canvas.Arrange(new Rect(
				options.PageMargins.Left, 
				options.PageMargins.Top, 
				this.PageContentSize.Width, 
				this.PageContentSize.Height));

			return new DocumentPage(canvas, this.pageSize,
				new Rect(this.pageSize), new Rect(this.pageSize));
		}

		/// <summary>
		/// A Border has one brush for all four sides, so four nested Borders, each with a single
		/// side, let every side use its own brush and thickness. The innermost Border paints the
		/// background inside them.
		/// </summary>
		private void RenderJaggedRectangle(Canvas canvas, Rect rect, ReportStyle style)
		{
			// Render 4 embedded borders
			Border leftBorder = new Border()
			{
				BorderBrush = style.LeftBorderBrush,
				BorderThickness = new Thickness(style.LeftBorderThickness, 0, 0, 0)
			};

			Border topBorder = new Border()
			{
				BorderBrush = style.TopBorderBrush,
				BorderThickness = new Thickness(0, style.TopBorderThickness, 0, 0)
			};

			Border rightBorder = new Border()
			{
				BorderBrush = style.RightBorderBrush,
				BorderThickness = new Thickness(0, 0, style.RightBorderThickness, 0)
			};

			Border bottomBorder = new Border()
			{
				BorderBrush = style.BottomBorderBrush,
				BorderThickness = new Thickness(0, 0, 0, style.BottomBorderThickness)
			};

			Border cell = new Border()
			{
				Background = style.Background
			};

			leftBorder.Child = topBorder;
			topBorder.Child = rightBorder;
			rightBorder.Child = bottomBorder;
			bottomBorder.Child = cell;

			leftBorder.Width = rect.Width;
			leftBorder.Height = rect.Height;
			Canvas.SetLeft(leftBorder, rect.Left);
			Canvas.SetTop(leftBorder, rect.Top);
			canvas.Children.Add(leftBorder);
		}

		/// <summary>
		/// The FormattedText is used only for its string. The TextBlock re-applies the style and
		/// wraps within the fixed rect, ending with a word ellipsis where text overflows.
		/// </summary>
		private void RenderText(Canvas canvas, FormattedText text, ReportStyle style, Rect rect)
		{
			TextBlock textBlock = new TextBlock()
			{
				Text = text.Text,
				FontFamily = new FontFamily(style.FontFamily),
				FontSize = style.FontSize,
				FontWeight = style.FontWeight,
				FontStyle = style.FontStyle,
				Foreground = style.Foreground,
				Padding = new Thickness(0),
				TextWrapping = TextWrapping.Wrap,
				TextTrimming = TextTrimming.WordEllipsis
			};

			switch (style.HorizontalContentAlignment)
			{
			case System.Windows.Media.AlignmentX.Left:
				textBlock.TextAlignment = TextAlignment.Left;
				break;
			case System.Windows.Media.AlignmentX.Right:
				textBlock.TextAlignment = TextAlignment.Right;
				break;
			case System.Windows.Media.AlignmentX.Center:
				textBlock.TextAlignment = TextAlignment.Center;
				break;
			};

			textBlock.Width = rect.Width;
			textBlock.Height = rect.Height;

			Canvas.SetLeft(textBlock, rect.X);
			Canvas.SetTop(textBlock, rect.Y);
			canvas.Children.Add(textBlock);
		}

		/// <summary>
		/// Builds text used for measuring and vertical placement. MaxTextWidth and MaxTextHeight
		/// make its Height reflect wrapping and the available height.
		/// </summary>
		private FormattedText FormatText(string text, Rect bounds, ReportStyle style)
		{
			FormattedText formattedText = new FormattedText(
				text, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
				new Typeface(new FontFamily(style.FontFamily), style.FontStyle, style.FontWeight, FontStretches.Normal),
				style.FontSize, style.Foreground);

			switch (style.HorizontalContentAlignment)
			{
			case System.Windows.Media.AlignmentX.Left:
				formattedText.TextAlignment = System.Windows.TextAlignment.Left;
				break;
			case System.Windows.Media.AlignmentX.Center:
				formattedText.TextAlignment = System.Windows.TextAlignment.Center;
				break;
			case System.Windows.Media.AlignmentX.Right:
				formattedText.TextAlignment = System.Windows.TextAlignment.Right;
				break;
			}

			formattedText.MaxTextWidth = bounds.Width;
			formattedText.MaxTextHeight = bounds.Height;
			return formattedText;
		}

		/// <summary>
		/// Example: bounds 20 high and text 12 high give 0 for Top, 4 for Center and 8 for Bottom.
		/// Taller text gives a negative offset, which callers follow by trimming the rect to the
		/// cell bottom.
		/// </summary>
		private double CalculateVerticalOffset(FormattedText text, AlignmentY alignment, Rect bounds)
		{
			switch (alignment)
			{
			case System.Windows.Media.AlignmentY.Top:
				return 0;
			case System.Windows.Media.AlignmentY.Center:
				return bounds.Height / 2 - text.Height / 2;
			case System.Windows.Media.AlignmentY.Bottom:
				return bounds.Height - text.Height;
			default:
				return 0;
			}
		}

		/// <summary>
		/// Completion flips on once the cursor is past the last row, or when there are no columns
		/// at all, and it is never cleared except by Invalidate.
		/// </summary>
		private void UpdatePageCountValid()
		{
			if (this.printRow >= this.report.RowData.Count)
				paginationComplete = true;
			if (this.report.ColumnCount == 0)
				paginationComplete = true;
		}

	#endregion


	#region Properties

		/// <summary>
		/// Stays false while more pages can still be produced, so consumers keep requesting pages.
		/// </summary>
		public override bool IsPageCountValid
		{
			get { return this.paginationComplete; }
		}

		public override int PageCount
		{
			get { return this.currentPageCount; }
		}

		/// <summary>
		/// Page size minus margins. Example: 816 by 1056 with 48 on every side gives 720 by 960.
		/// </summary>
		private Size PageContentSize
		{
			get 
			{
				Thickness margins = this.report.Options.PageMargins;
				return new Size(
					this.pageSize.Width - margins.Left - margins.Right,
					this.pageSize.Height - margins.Top - margins.Bottom);
			}
		}

		public override Size PageSize
		{
			get { return pageSize; }
			// Any new size discards progress and recomputes column widths for the new content
			// width.
			set
			{
				pageSize = value;
				this.Invalidate();
			}
		}

		public override IDocumentPaginatorSource Source
		{
			get { return this.report; }
		}

	#endregion

    }

    /// <summary>
    /// One printed line: an Item row or, when the Item is null, a group header for the Resource.
    /// </summary>
    class RowData
    {
        private Item _item;
        private Resource _resource;
        /// <summary>
        /// One entry per report column, by column index. First is the raw value passed to
        /// DoQueryStyle, and Second is the text that is measured and drawn.
        /// </summary>
        private List<Pair<object, string>> _values;

        /// <summary>
        /// Creates a data row with no Resource.
        /// </summary>
        public RowData(Item item)
            : this(item, null)
        {

        }

        public RowData(Item item, Resource resource)
        {
            this._item = item;
            this._resource = resource;
            this._values = new List<Pair<object, string>>();
        }

        public Item Item
        {
            get { return this._item; }
        }

        public Resource Resource
        {
            get { return this._resource; }
        }

        public List<Pair<object, string>> Values
        {
            get { return this._values; }
        }
    }
}
