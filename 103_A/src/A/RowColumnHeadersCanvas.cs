/*
 * Lays out the row and column header elements of a worksheet view on a Canvas and keeps their
 * selected look up to date. K collapses all children and reuses them from per-type stacks,
 * creating new ones only when a stack runs dry. It places headers from the view's first row and
 * column until the available size, or the view's last row or column, is passed. At the end it
 * stores the row header width and column header height in dependency properties. Setting
 * RowHeaderWidth moves column headers right by the change and widens all other children. J and
 * UpdateSelectionState switch headers between the normal and selected templates.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace A {
	using F;
	
	// Displays the row and column headers.
	internal class RowColumnHeadersCanvas : Canvas
	{
		/// <summary>
		/// NaN is the default and means 'not yet laid out'; the change callback ignores a new NaN
		/// and counts an old NaN as 0.
		/// </summary>
		public static readonly DependencyProperty RowHeaderWidthProperty =
			DependencyProperty.Register("RowHeaderWidth", typeof(double),
			typeof(RowColumnHeadersCanvas), new PropertyMetadata(double.NaN, OnRowHeaderWidthChanged));

		public static readonly DependencyProperty ColumnHeaderHeightProperty =
			DependencyProperty.Register("ColumnHeaderHeight", typeof(double),
			typeof(RowColumnHeadersCanvas), new PropertyMetadata(double.NaN));

		public static readonly DependencyProperty ContentTemplateProperty =
			DependencyProperty.Register("ContentTemplate", typeof(DataTemplate),
			typeof(RowColumnHeadersCanvas));

		public static readonly DependencyProperty SelectedContentTemplateProperty =
			DependencyProperty.Register("SelectedContentTemplate", typeof(DataTemplate),
			typeof(RowColumnHeadersCanvas));

		/// <summary>
		/// Measuring against infinite space gives each row header its natural width.
		/// </summary>
		private static Size InfiniteSize = new Size(Double.PositiveInfinity, Double.PositiveInfinity);
		
		/// <summary>
		/// Created on the first K call and kept as a child afterwards.
		/// </summary>
		private IxvoTran.Spreadsheet.Wpf.CornerHeader cornerHeader;

		static RowColumnHeadersCanvas()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(RowColumnHeadersCanvas), 
				new FrameworkPropertyMetadata(typeof(RowColumnHeadersCanvas)));
		}

		public RowColumnHeadersCanvas()
		{}

		/// <summary>
		/// width and height are the full pixel size, headers included. Every child is first
		/// collapsed and has its explicit size cleared, so children left unused stay collapsed. The
		/// corner header is collapsed too but is not pooled.
		/// </summary>
		public void K(VDV view, double width, double height)
		{
			System.
				Collections.Generic.Stack<IxvoTran.Spreadsheet.Wpf.RowHeader>
				rowHeaderPool = new
				System.Collections.Generic.Stack<IxvoTran.Spreadsheet.Wpf.RowHeader>();
			System.
				Collections.Generic.Stack<IxvoTran.Spreadsheet.Wpf.ColumnHeader>
				columnHeaderPool = new
				System.Collections.Generic.Stack<IxvoTran.Spreadsheet.Wpf.ColumnHeader>();
			foreach (FrameworkElement child in Children)
			{
				child.Visibility = Visibility.Collapsed;
				child.ClearValue(FrameworkElement.WidthProperty);
				child.ClearValue(FrameworkElement.HeightProperty);
				if (child is IxvoTran.Spreadsheet.Wpf.RowHeader)
				{
					rowHeaderPool.Push((IxvoTran.Spreadsheet.Wpf.RowHeader)child);
				}
				else if (child is IxvoTran.Spreadsheet.Wpf.ColumnHeader)
				{
					columnHeaderPool.Push((IxvoTran.Spreadsheet.Wpf.ColumnHeader)child);
				}
			}

			IxvoTran.Spreadsheet.Wpf.Worksheet worksheet =
				view.Worksheet;
			int firstColumn = view.FirstColumn;
			int firstRow = view.FirstRow;

			// Clearing to the NaN default makes the final sets below always change the value, so
			// the width callback sees an old width of 0 and shifts the column headers by the full
			// new width.
			ClearValue(RowHeaderWidthProperty);
			ClearValue(ColumnHeaderHeightProperty);
			// The starting sizes are 40 wide and 20 high when headers are shown, otherwise 0; the
			// row header width only grows from here.
			double rowHeaderWidth = !view.ShowHeaders || !view.ShowRowHeaders ? 0 : 40;
			double columnHeaderHeight = !view.ShowHeaders || !view.ShowColumnHeaders ? 0 : 20;
			if (view.ShowRowHeaders)
			{
				if (view.ShowHeaders)
				{
					System.Collections.Generic.Dictionary<int,
						IxvoTran.Spreadsheet.Wpf.RowHeader> rowHeaders =
						new System.Collections.Generic.Dictionary<int, 
						IxvoTran.Spreadsheet.Wpf.RowHeader>();
					int top = 0;
					// Iteration starts at Rows.KQ(firstRow - 1) and advances with
					// Rows.KQ(rowIndex, false); top is the running pixel offset below the column
					// header.
					int rowIndex = worksheet.Rows.KQ(firstRow - 1);
					while (rowIndex < worksheet.Rows.Count)
					{
						IxvoTran.Spreadsheet.Wpf.Row row = worksheet.Rows[rowIndex];
						// Heights are truncated to whole pixels, so offsets accumulate as
						// integers.
						int rowHeight = (int)
							Utilities.GetRowHeight(worksheet, rowIndex);
						IxvoTran.Spreadsheet.Wpf.RowHeader rowHeader;
						if (rowHeaderPool.Count > 0)
						{
							rowHeader = rowHeaderPool.Pop();
							rowHeader.Visibility = Visibility.Visible;
						}
						else
						{
							rowHeader = new IxvoTran.Spreadsheet.Wpf.RowHeader();
							Children.Add(rowHeader);
						}
						SetLeft(rowHeader, 0);
						SetTop(rowHeader, columnHeaderHeight + top);
						rowHeader.Content = row.Title;
						rowHeader.VerticalContentAlignment =
							System.Windows.VerticalAlignment.Bottom;
						rowHeader.Tag = rowIndex;
						rowHeader.Measure(InfiniteSize);
						Size desiredSize = rowHeader.DesiredSize;
						// e.g. titles measuring 27.3 and 41.2 pixels give Ceiling(Max(41.2, 40)) =
						// 42.
						rowHeaderWidth = System.Math.Ceiling(
							System.Math.Max(desiredSize.Width, 
							rowHeaderWidth));
						rowHeader.Height = rowHeight;
						// The hidden-neighbour markers are on only if the adjacent row exists, is
						// hidden, and ShowHiddenHeaderIndicators is set.
						rowHeader.HasHiddenBefore = rowIndex > 0 &&
							worksheet.Rows[rowIndex - 1].IsHidden ? view
							.ShowHiddenHeaderIndicators : 
							false;
						rowHeader.HasHiddenAfter = rowIndex < worksheet.Rows.Count
							- 1 && worksheet.Rows[rowIndex + 1].IsHidden 
							? view.ShowHiddenHeaderIndicators
							: false;
						UpdateSelectionState(view, rowHeader);
						top += rowHeight;
						rowIndex = worksheet.Rows.KQ(rowIndex, false);
						rowHeaders.Add(rowIndex, rowHeader);
						// A header whose bottom passes the space below the column header is
						// removed from Children unless the view draws partial cells.
						if (top > height - columnHeaderHeight)
						{
							if (!view.DrawPartialCells)
							{
								Children.Remove(rowHeader);
							}
						}

						// With LastRow set, the loop stops once the next index passes it;
						// otherwise it stops when top exceeds the full height. In either case it
						// also stops when indexes run out.
						if (view.LastRow != null)
						{
							if (rowIndex > view.LastRow)
							{
								break;
							}
						}
						else if (top > height)
						{
							break;
						}
					}
				}
			}
			if (view.ShowColumnHeaders)
			{
				if (view.ShowHeaders)
				{
					System.
						Collections.Generic.Dictionary<int, 
						IxvoTran.Spreadsheet.Wpf.ColumnHeader>
						columnHeaders = new
						System.
						Collections.Generic.Dictionary<int, IxvoTran.Spreadsheet.Wpf.ColumnHeader>();
					// Column headers start at left 0, not at the row header width; setting
					// RowHeaderWidth at the end adds that width.
					int left = 0;
					int columnIndex = worksheet.Columns.KQ(firstColumn - 1);
					while (columnIndex < worksheet.Columns.Count)
					{
						IxvoTran.Spreadsheet.Wpf.Column column = worksheet.Columns[columnIndex];
						// Each column header gets its truncated width and the final column header
						// height explicitly. Row headers instead get their width through the
						// RowHeaderWidth callback.
						int columnWidth = (int)
							Utilities.GetColumnWidth(worksheet, columnIndex);
						IxvoTran.Spreadsheet.Wpf.ColumnHeader columnHeader;
						if (columnHeaderPool.Count > 0)
						{
							columnHeader = columnHeaderPool.Pop();
							columnHeader.Visibility = Visibility.Visible;
						}
						else
						{
							columnHeader = new IxvoTran.Spreadsheet.Wpf.ColumnHeader();
							Children.Add(columnHeader);
						}
						SetLeft(columnHeader, left);
						SetTop(columnHeader, 0);
						columnHeader.Content = column.Title;
						columnHeader.Tag = columnIndex;
						columnHeader.Width = columnWidth;
						columnHeader.Height = columnHeaderHeight;
						columnHeader.HasHiddenBefore = columnIndex > 0 &&
							worksheet.Columns[columnIndex - 1].IsHidden
							? view
							.ShowHiddenHeaderIndicators : false;
						columnHeader.HasHiddenAfter = columnIndex < worksheet.Columns
							.Count - 1 && worksheet.Columns[columnIndex + 1]
							.IsHidden ? view.ShowHiddenHeaderIndicators
							: false;
						UpdateSelectionState(view, columnHeader);
						left += columnWidth;
						columnIndex = worksheet.Columns.KQ(columnIndex, false);
						columnHeaders.Add(columnIndex, columnHeader);
						// The width test uses rowHeaderWidth as measured by the row loop, so rows
						// must be laid out before columns.
						if (left > width - rowHeaderWidth)
						{
							if (!view.DrawPartialCells)
							{
								Children.Remove(columnHeader);
							}
						}

						if (view.LastColumn != null)
						{
							if (columnIndex > view.LastColumn)
							{
								break;
							}
						}
						else if (left > width)
						{
							break;
						}
					}
				}
			}

			// A new corner header stays visible; an existing one is shown again only when row,
			// column and general headers are all on.
			if (cornerHeader == null)
			{
				cornerHeader = new IxvoTran.Spreadsheet.Wpf.CornerHeader();
				Children.Add(cornerHeader);
			}
			else if (view.ShowRowHeaders)
			{
				if (view.ShowColumnHeaders && view.ShowHeaders)
				{
					cornerHeader.Visibility = Visibility.Visible;
				}
			}
			cornerHeader.Height = columnHeaderHeight;

			// The change from NaN fires OnRowHeaderWidthChanged, which moves column headers right
			// and sizes row headers and the corner header to the new width.
			RowHeaderWidth = rowHeaderWidth;
			ColumnHeaderHeight = columnHeaderHeight;
		}

		/// <summary>
		/// Refreshes only the selected look of visible headers, without relayout, and does nothing
		/// when headers are off.
		/// </summary>
		public void J(VDV view)
		{
			if (!view.ShowHeaders)
			{
				return;
			}
			
			foreach (FrameworkElement child in Children)
			{
				if (child.Visibility == Visibility.Visible)
				{
					UpdateSelectionState(view, child);
				}
			}
		}

		private void UpdateSelectionState(VDV view, FrameworkElement header)
		{
			Selection selection = view.Selection;

			if (header is IxvoTran.Spreadsheet.Wpf.RowHeader)
			{
				// The Tag set in K holds the header's row or column index.
				int rowIndex = (int)header.Tag;
				IxvoTran.Spreadsheet.Wpf.RowHeader rowHeader =
					(IxvoTran.Spreadsheet.Wpf.RowHeader)header;
				// A null Selection counts as nothing selected.
				bool selected = selection != null && selection.InRow(rowIndex);
				// Template and z-order change when the selected state flips or the unselected
				// template is not yet applied. Selected headers are drawn above their neighbours.
				if (rowHeader.IsSelected != selected ||
					(!selected && rowHeader.ContentTemplate != ContentTemplate))
				{
					rowHeader.IsSelected = selected;
					if (rowHeader.IsSelected)
					{
						rowHeader.ContentTemplate = SelectedContentTemplate;
						Panel.SetZIndex(rowHeader, 1);
					}
					else
					{
						rowHeader.ContentTemplate = ContentTemplate;
						Panel.SetZIndex(rowHeader, 0);
					}
				}
			}
			else if (header is IxvoTran.Spreadsheet.Wpf.ColumnHeader)
			{
				int columnIndex = (int)header.Tag;
				IxvoTran.Spreadsheet.Wpf.ColumnHeader columnHeader =
					(IxvoTran.Spreadsheet.Wpf.ColumnHeader)header;
				// Uses the same rule as rows, with InColumn.
				bool selected = selection != null && selection.InColumn(columnIndex);
				if (columnHeader.IsSelected != selected ||
					(!selected && columnHeader.ContentTemplate != ContentTemplate))
				{
					columnHeader.IsSelected = selected;
					if (columnHeader.IsSelected)
					{
						columnHeader.ContentTemplate = SelectedContentTemplate;
						Panel.SetZIndex(columnHeader, 1);
					}
					else
					{
						columnHeader.ContentTemplate = ContentTemplate;
						Panel.SetZIndex(columnHeader, 0);
					}
				}
			}
		}

		public double RowHeaderWidth
		{
			get
			{
				return (double)GetValue(RowHeaderWidthProperty); 
			}
			set
			{ 
				SetValue(RowHeaderWidthProperty, value); 
			}
		}
		
		private static void OnRowHeaderWidthChanged(
			DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((RowColumnHeadersCanvas)d).OnRowHeaderWidthChanged((double) e.OldValue, (double) e.NewValue);
		}

		/// <summary>
		/// e.g. going from NaN to 42 moves column headers at 0, 64 and 128 to 42, 106 and 170.
		/// Every child that is not a column header is given width 42.
		/// </summary>
		private void OnRowHeaderWidthChanged(double oldWidth, double newWidth)
		{
			if (double.IsNaN(newWidth))
			{
				return;
			}
			if (double.IsNaN(oldWidth))
			{
				oldWidth = 0;
			}

			foreach (object child in Children)
			{
				if (child is IxvoTran.Spreadsheet.Wpf.ColumnHeader)
				{
					IxvoTran.Spreadsheet.Wpf.ColumnHeader columnHeader =
						(IxvoTran.Spreadsheet.Wpf.ColumnHeader)child;
					double left = GetLeft(columnHeader);
					SetLeft(columnHeader, left + (newWidth - oldWidth));
				}
				else
				{
					((FrameworkElement)child).Width = newWidth;
				}
			}
		}

		/// <summary>
		/// Set by K and has no change callback, so changing it moves no child.
		/// </summary>
		public double ColumnHeaderHeight
		{
			get 
			{ 
				return (double)GetValue(ColumnHeaderHeightProperty); 
			}
			set 
			{
				SetValue(ColumnHeaderHeightProperty, value); 
			}
		}
		
		public DataTemplate ContentTemplate
		{
			get 
			{
				return (DataTemplate)GetValue(ContentTemplateProperty);
			}
			set 
			{
				SetValue(ContentTemplateProperty, value); 
			}
		}

		public DataTemplate SelectedContentTemplate
		{
			get 
			{
				return (DataTemplate)GetValue(SelectedContentTemplateProperty);
			}
			set 
			{
				SetValue(SelectedContentTemplateProperty, value); 
			}
		}
	}
}
