using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Linq;
using System.Windows.Documents;
using System.Windows.Converters;
using Spreadsheet = IxvoTran.Spreadsheet;

namespace A
{
    /// <summary>
    ///   Control that represents the view of a worksheet.
    /// </summary>
	[TemplatePart(Name = "PART_RootContainer", Type = typeof(Grid))]
	internal class WorksheetViewControl : Control
	{
		#region Fields

		private Spreadsheet.Wpf.WorkbookView workbookView;
		private Spreadsheet.Wpf.Worksheet worksheet;
		private Grid root;
		private WorksheetCanvas worksheetView;
		private SPA worksheetRowHeaders;
		private WorksheetBorderRenderer worksheetColumnHeaders;
		private QGZ headersView;
		private HLA inplaceElementsView;
		private HOZ cellBorders;
		private XGZ cellTexts;
		private DWA cachedValuesView;
		private Canvas cellMoveIndicatorView;
		private Canvas cellOverlaysView;
		private Spreadsheet.Wpf.StateButton autoFilterComboButton;
		private List<Spreadsheet.Wpf.AutoFilterButton> autoFilterButtons;
		private TextBlock nonLicenseText;
		private Rectangle cellMoveIndicator;
		private Rectangle autoFillIndicator;
		private bool isLayoutLocked;
		private bool drawPartialCells;
		private bool forceFit;
		private int columnCount;
		private int rowCount;
		private int originColumn;
		private int originRow;
		private bool isMainView;

		#endregion

		#region Construction

		/// <summary>
		///   Statically initializes the control.
		/// </summary>
		static WorksheetViewControl()
		{
			// Dependency-property names come from a string table. These names must match the CLR
			// property names below for bindings such as the ShowHeaders binding on the headers
			// view to resolve.
			ShowRowHeadersProperty = DependencyProperty.Register(ERZ.U(49971), typeof(bool), typeof(WorksheetViewControl), new PropertyMetadata(true));
			ShowColumnHeadersProperty = DependencyProperty.Register(ERZ.U(50000), typeof(bool), typeof(WorksheetViewControl), new PropertyMetadata(true));
			ShowGridLinesProperty = DependencyProperty.Register(ERZ.U(47783), typeof(bool), typeof(WorksheetViewControl), new PropertyMetadata(true));
			ShowHeadersProperty = DependencyProperty.Register(ERZ.U(47707), typeof(bool), typeof(WorksheetViewControl), new PropertyMetadata(true));
			FirstRowProperty = DependencyProperty.Register(ERZ.U(50035), typeof(int), typeof(WorksheetViewControl));
			FirstColumnProperty = DependencyProperty.Register(ERZ.U(50052), typeof(int), typeof(WorksheetViewControl));
			LastRowProperty = DependencyProperty.Register(ERZ.U(50075), typeof(int?), typeof(WorksheetViewControl));
			LastColumnProperty = DependencyProperty.Register(ERZ.U(50090), typeof(int?), typeof(WorksheetViewControl));

			DefaultStyleKeyProperty.OverrideMetadata(typeof(WorksheetViewControl),
				new FrameworkPropertyMetadata(typeof(WorksheetViewControl)));
		}

		/// <summary>
		///   Initializes the control.
		/// </summary>
		public WorksheetViewControl(Spreadsheet.Wpf.WorkbookView workbookView) 
		{
			this.workbookView = workbookView;
			this.DrawPartialCells = true;
		}

		#endregion

		#region Event Handling

		/// <summary>
		/// Prepares the child controls of the template.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Clearing the previous root's children detaches the layers created by an earlier
			// template application before new ones are built, so no layer ends up with two
			// parents.
			if(this.root != null)
			{
				this.root.Children.Clear();
			}

			this.root = this.GetTemplateChild(ERZ.U(49807)) as Grid;

			// The control cannot work without its template root grid, so a template lacking it
			// fails immediately.
			if(this.root == null)
			{
				throw new NullReferenceException(ERZ.U(49844));
			}

			this.worksheetRowHeaders = new SPA();
			this.worksheetColumnHeaders = new WorksheetBorderRenderer();
			this.worksheetView = new WorksheetCanvas();
			this.cellBorders = new HOZ();
			this.cellTexts = new XGZ();
			this.headersView = new QGZ();
			this.cachedValuesView = new DWA();
			this.inplaceElementsView = new HLA() { ClipToBounds = true };
			this.cellMoveIndicatorView = new Canvas() { ClipToBounds = true };
			this.cellOverlaysView = new Canvas() { ClipToBounds = true };
			this.autoFilterButtons = new List<Spreadsheet.Wpf.AutoFilterButton>();
			this.autoFilterComboButton = new Spreadsheet.Wpf.StateButton() { Visibility = Visibility.Collapsed };
			// The drop-down button's selection is bound two-way to the workbook view, so opening
			// or closing it from either side keeps both in sync.
			this.autoFilterComboButton.SetBinding(Spreadsheet.Wpf.StateButton.IsSelectedProperty, new Binding(ERZ.U(49009)) { Source = this.workbookView, Mode = BindingMode.TwoWay });
			this.autoFilterComboButton.StateChanged += new EventHandler(this.OnDropDownButtonStateChanged);

			// Display a text that indicates we are not licensed
			this.nonLicenseText = new TextBlock()
			{
				Name = ERZ.U(49933), Text = ERZ.U(49944),
				Foreground = Brushes.Red,
				Opacity = 0.5,
				FontFamily = new FontFamily(ERZ.U(13209)),
				FontSize = 20,
				FontWeight = FontWeights.Bold,
				IsHitTestVisible = false, Visibility = Visibility.Collapsed,
				Margin = new Thickness(10)
			};
			Panel.SetZIndex(this.nonLicenseText, int.MaxValue);
			// The watermark is only shown on the main view of an unlicensed workbook outside
			// design mode. Secondary views never show it.
			if(this.workbookView != null)
			{
				if(!this.workbookView.IsLicensed)
				{
					if(!this.workbookView.IsDesignMode)
					{
						if (this.IsMainView)
						{
							this.nonLicenseText.Visibility = Visibility.Visible;
						}
					}
				}
			}

			// The order in which children are added sets the default stacking order: headers and
			// cells at the bottom, indicators, texts and the drop-down button above them, and the
			// watermark last. Its ZIndex is also int.MaxValue.
			this.root.Children.Add(this.worksheetRowHeaders);
			this.root.Children.Add(this.worksheetColumnHeaders);
			this.root.Children.Add(this.worksheetView);
			this.root.Children.Add(this.cellOverlaysView);
			this.root.Children.Add(this.cellBorders);
			this.root.Children.Add(this.headersView);
			this.root.Children.Add(this.cachedValuesView);
			this.root.Children.Add(this.inplaceElementsView);
			this.root.Children.Add(this.cellMoveIndicatorView);
			this.root.Children.Add(this.cellTexts);
			this.root.Children.Add(this.autoFilterComboButton);
			this.root.Children.Add(this.nonLicenseText);

			this.headersView.SetBinding(UIElement.VisibilityProperty, new Binding(ERZ.U(47707)) { Source = this, Converter = new BooleanToVisibilityConverter() });

			// All scrolling layers share a single transform bound to the headers view offsets, so
			// the cells, headers, borders, texts and overlays always move together.
			TranslateTransform transform = new TranslateTransform();
			transform.SetBinding(TranslateTransform.XProperty, new Binding(ERZ.U(42586)) { Source = this.headersView });
			transform.SetBinding(TranslateTransform.YProperty, new Binding(ERZ.U(42615)) { Source = this.headersView });

			this.worksheetView.RenderTransform = transform;
			this.worksheetColumnHeaders.RenderTransform = transform;
			this.worksheetRowHeaders.RenderTransform = transform;
			this.cellBorders.RenderTransform = transform;
			this.cellTexts.RenderTransform = transform;
			this.cachedValuesView.RenderTransform = transform;
			this.inplaceElementsView.RenderTransform = transform;
			this.cellMoveIndicatorView.RenderTransform = transform;
			this.cellOverlaysView.RenderTransform = transform;
		}

		#endregion

		#region Methods

		/// <summary>
		///   Lays out the children of this control.
		/// </summary>
		public void ArrangeContent(double width, double height, bool finalArrange)
		{
			// Early exit if the spreadsheet is not initialized yet
			if(this.worksheet == null)
			{
				return;
			}

			if (this.isLayoutLocked)
			{
				return;
			}

			if (this.worksheetView != null)
			{
				if(this.headersView != null)
				{
					// Update the headers
					this.headersView.U(this, width, height);
				}

				// Remove the header sizes from the current size
				width -= this.headersView.RowHeaderWidth;
				height -= this.headersView.ColumnHeaderHeight;

				// Arrange the worksheet cells
				this.worksheetView.AA(this, width, height, finalArrange);

				NKA info = this.worksheetView.PaintInfo;
				// Inclusive index range: FirstColumn 3 to LastColumn 7 gives 5 columns.
				this.ColumnCount = info.LastColumn - info.FirstColumn + 1;
				this.RowCount = info.LastRow - info.FirstRow + 1;

				if (this.worksheetRowHeaders != null)
				{
					this.worksheetRowHeaders.GA(this, width, height, info);
				}

				if (this.worksheetColumnHeaders != null)
				{
					this.worksheetColumnHeaders.GA(this, width, height, info);
				}

				if (this.cellBorders != null)
				{
					this.cellBorders.GA(this, info);
				}

				if (this.cellTexts != null)
				{
					this.cellTexts.GA(this);
				}

				if (this.cachedValuesView != null)
				{
					this.cachedValuesView.GA(this, info);
				}

				if (this.inplaceElementsView != null)
				{
					this.inplaceElementsView.O(this, width, height, info);
				}
			}

			if(this.cellMoveIndicatorView != null)
			{
				// Layout invalidates the indicator rectangles, so they are dropped here. The next
				// Show call recreates them at the new positions.
				this.cellMoveIndicatorView.Children.Clear();
			}

			this.cellMoveIndicator = null;
			this.autoFillIndicator = null;

			// When a last row or column is fixed, the control sizes itself to its full content in
			// that direction instead of filling the available space.
			if(this.LastColumn != null || this.LastRow != null)
			{
				Size size = this.GetContentSize();
				if(this.LastColumn != null)
				{
					this.Width = size.Width;
				}
				if(this.LastRow != null)
				{
					this.Height = size.Height;
				}
			}
		}

		/// <summary>
		///   Updates the content of the headers.
		/// </summary>
		public void UpdateHeaders()
		{
			if(this.worksheet == null)
			{
				return;
			}

			if (this.isLayoutLocked)
			{
				return;
			}

			if (this.headersView != null)
			{
				this.headersView.J(this);
			}
		}

		/// <summary>
		///   Updates the column headers.
		/// </summary>
		public void UpdateColumnHeaders()
		{
			if(this.worksheet == null)
			{
				return;
			}

			if (this.isLayoutLocked)
			{
				return;
			}

			if (this.worksheetColumnHeaders == null ||
				this.headersView == null || this.worksheetView == null || 
				this.worksheetView.PaintInfo == null)
			{
				return;
			}

			double width = this.ActualWidth - this.headersView.RowHeaderWidth;
			double height = this.ActualHeight - this.headersView.ColumnHeaderHeight;
			this.worksheetColumnHeaders.GA(this, width, height, this.worksheetView.PaintInfo);
		}

		/// <summary>
		///   Updates the cell borders and the cached values.
		/// </summary>
		public void UpdateCellBorders()
		{
			if(this.worksheet == null)
			{
				return;
			}

			if (this.isLayoutLocked)
			{
				return;
			}

			if (this.worksheetView != null && this.worksheetView.PaintInfo != null)
			{
				if(this.cellBorders != null)
				{
					this.cellBorders.GA(this, this.worksheetView.PaintInfo);
				}
				if (this.cachedValuesView != null)
				{
					this.cachedValuesView.GA(this, this.worksheetView.PaintInfo);
				}
			}
		}

		/// <summary>
		///   Updates the cell texts.
		/// </summary>
		public void UpdateCellTexts()
		{
			if(this.worksheet == null)
			{
				return;
			}

			if (this.isLayoutLocked)
			{
				return;
			}

			if(this.cellTexts != null)
			{
				this.cellTexts.GA(this);
			}
		}

		public void UpdateDropDownButton(bool selectDropDown)
		{
			if(this.worksheet == null)
			{
				return;
			}

			if(this.workbookView == null)
			{
				return;
			}

			Spreadsheet.Wpf.Cell cell = this.workbookView.EffectiveActiveCell;
			Spreadsheet.Wpf.IValidation validation = null;

			if(cell != null)
			{
				validation = cell.GA();
			}

			if(validation != null)
			{
				if(validation.Type == Spreadsheet.Wpf.ValidationType.List)
				{
					if(validation.ShowDropdownList)
					{
						Rect activeCellRect = this.GetActiveCellRect();
						// The button is placed just right of the active cell. The header sizes are
						// added because cell rectangles exclude them.
						double x = (activeCellRect.Right + this.RowHeaderWidth);
						double y = (activeCellRect.Top + this.ColumnHeaderHeight);
						double width = 18;
						// The drop-down button is at most 18 px square. It is kept 1 px shorter
						// than the cell so it does not cover the border below.
						double height = Math.Min(18, activeCellRect.Height - 1);

						this.autoFilterComboButton.HorizontalAlignment = HorizontalAlignment.Left;
						this.autoFilterComboButton.VerticalAlignment = VerticalAlignment.Top;
						this.autoFilterComboButton.Margin = new Thickness(x, y, 0, 0);
						this.autoFilterComboButton.Width = width;
						this.autoFilterComboButton.Height = height;
						this.autoFilterComboButton.Visibility = Visibility.Visible;
						return;
					}
				}
			}
			this.autoFilterComboButton.Visibility = Visibility.Collapsed;
		}

		public void UpdateAutoFilterButtons()
		{
			this.UpdateAutoFilterButtons(false);
		}

		public void UpdateAutoFilterButtons(bool update)
		{
			if(this.worksheet == null || !this.worksheet.AutoFilterMode)
			{
				foreach(Spreadsheet.Wpf.AutoFilterButton button in this.autoFilterButtons)
				{
					this.cellOverlaysView.Children.Remove(button);
				}
				this.autoFilterButtons.Clear();
				return;
			}

			// The buttons are rebuilt only when forced or when the filter count changes. Otherwise
			// the existing buttons are only repositioned.
			if(update || this.autoFilterButtons.Count != this.worksheet.AutoFilter.Filters.Count)
			{
				foreach(Spreadsheet.Wpf.AutoFilterButton button in this.autoFilterButtons)
				{
					this.cellOverlaysView.Children.Remove(button);
				}
				this.autoFilterButtons.Clear();

				for(int i = 0; i < this.worksheet.AutoFilter.Filters.Count; i++)
				{
					Spreadsheet.Wpf.AutoFilterButton button = new Spreadsheet.Wpf.AutoFilterButton(this.worksheet, i);
					button.HorizontalAlignment = HorizontalAlignment.Left;
					button.VerticalAlignment = VerticalAlignment.Top;
					this.autoFilterButtons.Add(button);
					int childIndex = this.cellOverlaysView.Children.Add(button);
				}
			}

			for(int j = 0; j < this.worksheet.AutoFilter.Filters.Count; j++)
			{
				Spreadsheet.Wpf.Filter filter = this.worksheet.AutoFilter.Filters[j];
				int row = this.worksheet.AutoFilter.Range.Top;
				int column = this.worksheet.AutoFilter.Range.Left + j;
				Spreadsheet.Wpf.AutoFilterButton button = this.autoFilterButtons[j];

				Rect r = this.GetCellRect(column, row);
				// The cell rectangle is inset 2 px on the top-left and 1 px on the bottom-right,
				// so the button stays inside the grid lines. The button is then at most 18 px and
				// aligned to the bottom-right corner.
				r.X += 2;
				r.Y += 2;
				r.Width = Math.Max(0, r.Width - 3);
				r.Height = Math.Max(0, r.Height - 3);
				
				double size = Math.Min(Math.Min(r.Width, 18), Math.Min(r.Height, 18));
				Canvas.SetLeft(button, r.Right - size);
				Canvas.SetTop(button, r.Bottom - size);
				button.Width = size;
				button.Height = size;
				button.Visibility = Visibility.Visible;
				// A header cell scrolled out of the non-frozen area still gets a rectangle
				// computed relative to FirstColumn/FirstRow, so its button is hidden instead of
				// drawn over another cell.
				if(column >= this.worksheet.FrozenColumnCount && column < this.FirstColumn)
				{
					button.Visibility = Visibility.Hidden;
				}
				if (row >= this.worksheet.FrozenRowCount)
				{
					if (row < this.FirstRow)
					{
						button.Visibility = Visibility.Hidden;
					}
				}
				if(!filter.ShowButton)
				{
					button.Visibility = Visibility.Hidden;
				}
			}
		}

		/// <summary>
		///   Arranges the inplace editing control displayed above the current cell.
		/// </summary>
		public void ArrangeInplaceElements()
		{
			if(this.worksheet == null)
			{
				return;
			}

			if (this.isLayoutLocked)
			{
				return;
			}

			if (this.inplaceElementsView != null)
			{
				this.inplaceElementsView.J(this);
			}
		}

		/// <summary>
		///   Arranges the inplace editing control displayed at the specified position.
		/// </summary>
		public void ArrangeInplaceElements(double x, double y)
		{
			if(this.worksheet == null)
			{
				return;
			}

			if (this.isLayoutLocked)
			{
				return;
			}

			if (this.worksheetView != null && this.worksheetView.PaintInfo != null)
			{
				if (this.inplaceElementsView != null)
				{
					this.inplaceElementsView.O(this, x, y, this.worksheetView.PaintInfo);
				}
			}
		}

		public void ArrangeInplaceElements(Spreadsheet.Wpf.InteractiveObject io, double x, double y)
		{
			if (this.worksheet == null)
			{
				return;
			}

			if (this.isLayoutLocked)
			{
				return;
			}

			if (this.worksheetView != null && this.worksheetView.PaintInfo != null)
			{
				if (this.inplaceElementsView != null)
				{
					this.inplaceElementsView.U(io, this, x, y, this.worksheetView.PaintInfo);
				}
			}
		}

		/// <summary>
		///   Creates a rectangle about the specified reference.
		/// </summary>
		public void ShowAutoFillIndicator(Spreadsheet.Wpf.CellRef reference)
		{
			if(this.worksheet == null)
			{
				return;
			}

			if (this.cellMoveIndicatorView == null)
			{
				return;
			}

			if (this.autoFillIndicator == null)
			{
				this.autoFillIndicator = new Rectangle();
				this.autoFillIndicator.Stroke = this.workbookView.AutoFillIndicatorBrush;
				this.autoFillIndicator.StrokeThickness = 2;
				Panel.SetZIndex(this.autoFillIndicator, 10);
				this.cellMoveIndicatorView.Children.Add(this.autoFillIndicator);
			}

			Rect rect = this.GetContentRect(reference);
			rect = this.AdjustRect(rect);
			// The auto-fill outline is drawn 1 px further out than the move indicator, so both
			// stay visible when they are shown together.
			rect.Inflate(1, 1);

			this.autoFillIndicator.Width = rect.Width;
			this.autoFillIndicator.Height = rect.Height;
			Canvas.SetLeft(this.autoFillIndicator, rect.X);
			Canvas.SetTop(this.autoFillIndicator, rect.Y);
		}

		/// <summary>
		///   Removes the auto fill indicator.
		/// </summary>
		public void HideAutoFillIndicator()
		{
			if(this.autoFillIndicator == null)
			{
				return;
			}

			if(this.cellMoveIndicatorView == null)
			{
				return;
			}

			this.cellMoveIndicatorView.Children.Remove(this.autoFillIndicator);
			this.autoFillIndicator = null;
		}

		/// <summary>
		///   Creates a rectangle about the specified reference.
		/// </summary>
		public void ShowCellMoveIndicator(Spreadsheet.Wpf.CellRef reference)
		{
			if(this.worksheet == null)
			{
				return;
			}

			if (this.cellMoveIndicatorView == null)
			{
				return;
			}

			if (this.cellMoveIndicator == null)
			{
				this.cellMoveIndicator = new Rectangle();
				this.cellMoveIndicator.Stroke = this.workbookView.CellMoveIndicatorBrush;
				this.cellMoveIndicator.StrokeThickness = 3;
				Panel.SetZIndex(this.cellMoveIndicator, 10);
				int childIndex = this.cellMoveIndicatorView.Children.Add(this.cellMoveIndicator);
			}

			Rect rect = this.GetContentRect(reference);
			rect = this.AdjustRect(rect);

			this.cellMoveIndicator.Width = rect.Width;
			this.cellMoveIndicator.Height = rect.Height;
			Canvas.SetLeft(this.cellMoveIndicator, rect.X);
			Canvas.SetTop(this.cellMoveIndicator, rect.Y);
		}

		/// <summary>
		///   Removes the cell move indicator.
		/// </summary>
		public void HideCellMoveIndicator()
		{
			if(this.cellMoveIndicator == null)
			{
				return;
			}

			if(this.cellMoveIndicatorView == null)
			{
				return;
			}

			this.cellMoveIndicatorView.Children.Remove(this.cellMoveIndicator);
			this.cellMoveIndicator = null;
		}

		private Rect AdjustRect(Rect rect)
		{
			// Grows the rectangle by one pixel up and to the left, so the outline covers the
			// shared grid line.
			rect.X = rect.X - 1;
			rect.Y = rect.Y - 1;
			rect.Width = rect.Width + 1;
			rect.Height = rect.Height + 1;
			return rect;
		}
        
		/// <summary>
		///   Prevents the control from updating the layout.
		/// </summary>
		public void LockLayout()
		{
			// While the layout is locked, all the update and arrange methods return without doing
			// anything. Callers must unlock the layout and trigger a new arrange afterwards.
			this.isLayoutLocked = true;
		}

		/// <summary>
		///   Unlocks the control and allows it to update the layout.
		/// </summary>
		public void UnlockLayout()
		{
			this.isLayoutLocked = false;
		}

		/// <summary>
		///   Gets the layout size of the content of this control.
		/// </summary>
		public Size GetContentSize()
		{
			Size size = new Size();

			// Early exit if the spreadsheet is not initialized yet
			if(this.worksheet == null)
			{
				return size;
			}
			
			// Compute the total width and height of the content
			if(this.worksheetView == null || this.worksheetColumnHeaders == null || 
				this.worksheetRowHeaders == null || this.headersView == null)
			{
				return size;
			}

			// The total content size is the header size plus the full sheet size reported by the
			// worksheet view.
			double width = this.headersView.RowHeaderWidth + this.worksheetView.TotalWidth;
			double height = this.headersView.ColumnHeaderHeight + this.worksheetView.TotalHeight;

			return new Size(width, height);
		}

		/// <summary>
		///   Returns the column at a given point.
		/// </summary>
		public int GetColumnAt(Point point)
		{
			Rect ignoreRect;
			return this.GetColumnAt(point, out ignoreRect);
		}

		/// <summary>
		///   Returns the column at a given point.
		/// </summary>
		private int GetColumnAt(Point point, out Rect columnRect)
		{
			int columnIndex;
			DLA edge = this.GetColumnEdge(point, out columnRect, out columnIndex);
			if(edge != DLA.U)
			{
				// Only a hit near an edge yields a column index. Interior header hits and misses
				// both return -1.
				return -1;
			}
			return columnIndex;
		}

		/// <summary>
		///   Returns the column edge at a given point.
		/// </summary>
		public DLA GetColumnEdge(Point point)
		{
			Rect ignoreRect;
			int ignoreIndex;
			return this.GetColumnEdge(point, out ignoreRect, out ignoreIndex);
		}

		/// <summary>
		///   Returns the column edge at a given point.
		/// </summary>
		public DLA GetColumnEdge(Point point, out Rect columnRect, out int columnIndex)
		{
			columnRect = Rect.Empty;
			columnIndex = -1;

			if(!this.ShowHeaders)
			{
				return DLA.O;
			}

			if(!this.ShowColumnHeaders)
			{
				return DLA.O;
			}

			columnIndex = this.GetVisibleColumnAtX(point.X, out columnRect);
			if (columnIndex == -1)
			{
				return DLA.O;
			}

			// A point counts as a column-header hit only if it is inside the header band
			// vertically. It is on an edge when it lies within 2 px of either side.
			bool inHeaderYRange = (columnRect.Top <= point.Y && point.Y <= columnRect.Bottom);
			bool nearLeftEdge = (point.X <= (columnRect.Left + 2));
			bool nearRightEdge = (point.X >= (columnRect.Right - 2));
			if(inHeaderYRange)
			{
				if(nearLeftEdge || nearRightEdge)
				{
					// Near the left edge, the resize target is the previous visible column rather
					// than this one. Its rectangle is shifted one column width to the left so that
					// callers resize the correct column.
					if(nearLeftEdge)
					{
						columnIndex = this.worksheet.Columns.HA(columnIndex, false);
						if(columnIndex != -1)
						{
							int columnWidth = (int)UUZ.KA(this.worksheet, columnIndex);
							columnRect.X = columnRect.X - columnWidth;
							columnRect.Width = columnWidth;
						}
						else
						{
							// With no previous column, the left edge of the first column cannot be
							// dragged, so the hit is reported as an interior one.
							return DLA.J;
						}
					}

					return DLA.U;
				}
				else
				{
					return DLA.J;
				}
			}
			else
			{
				return DLA.O;
			}
		}

		/// <summary>
		///   Returns the row at a given point.
		/// </summary>
		public int GetRowAt(Point point)
		{
			Rect ignoreRect;
			return this.GetRowAt(point, out ignoreRect);
		}

		/// <summary>
		///   Returns the row at a given point.
		/// </summary>
		private int GetRowAt(Point point, out Rect rowRect)
		{
			int rowIndex;
			DLA edge = this.GetRowEdge(point, out rowRect, out rowIndex);
			if(edge != DLA.U)
			{
				return -1;
			}
			return rowIndex;
		}

		/// <summary>
		///   Returns the row edge at a given point.
		/// </summary>
		public DLA GetRowEdge(Point point)
		{
			Rect ignoreRect;
			int ignoreIndex;
			return this.GetRowEdge(point, out ignoreRect, out ignoreIndex);
		}

		/// <summary>
		///   Returns the row edge at a given point.
		/// </summary>
		public DLA GetRowEdge(Point point, out Rect rowRect, out int rowIndex)
		{
			rowRect = Rect.Empty;
			rowIndex = -1;

			if(!this.ShowHeaders)
			{
				return DLA.O;
			}

			if(!this.ShowRowHeaders)
			{
				return DLA.O;
			}

			rowIndex = this.GetVisibleRowAtY(point.Y, out rowRect);
			if(rowIndex == -1)
			{
				return DLA.O;
			}

			bool inHeaderXRange = (rowRect.Left <= point.X && point.X <= rowRect.Right);
			bool nearTopEdge = (point.Y <= (rowRect.Top + 2));
			bool nearBottomEdge = (point.Y >= (rowRect.Bottom - 2));
			if(inHeaderXRange)
			{
				if(nearTopEdge || nearBottomEdge)
				{
					// This mirrors the column logic. Near the top edge, the row above is the one
					// being resized.
					if(nearTopEdge)
					{
						rowIndex = this.worksheet.Rows.HA(rowIndex, false);
						if(rowIndex != -1)
						{
							int rowHeight = (int)UUZ.LA(this.worksheet, rowIndex);
							rowRect.Y = rowRect.Y - rowHeight;
							rowRect.Height = rowHeight;
						}
						else
						{
							return DLA.J;
						}
					}

					return DLA.U;
				}
				else
				{
					return DLA.J;
				}
			}
			else
			{
				return DLA.O;
			}
		}

		/// <summary>
		///   Returns the column at a given X location.
		/// </summary>
		public int GetVisibleColumnAtX(double x)
		{
			Rect ignoreRect;
			return this.GetVisibleColumnAtX(x, out ignoreRect);
		}

		/// <summary>
		///   Returns the column at a given X location.
		/// </summary>
		private int GetVisibleColumnAtX(double x, out Rect columnRect)
		{
			columnRect = Rect.Empty;

			if (this.worksheet == null)
			{
				return -1;
			}

			if (this.worksheetView == null || this.worksheetView.PaintInfo == null)
			{
				return -1;
			}

			double actualX = this.RowHeaderWidth;

            // Remove the row header width
			x -= actualX;
			if(x < 0)
			{
				return -1;
			}

			NKA info = this.worksheetView.PaintInfo;
			int ownerX = 0;
			for(int i = 0; i < info.Columns.Count; i++)
			{
				int column = info.Columns[i];
				int width;
				if(!info.ColumnWidths.TryGetValue(column, out width))
				{
					return -1;
				}

				// The loop walks the painted columns in order, accumulating their widths. The
				// first column whose right edge passes x is the hit. A column missing from the
				// width map stops the search with -1.
				if(ownerX + width > x)
				{
					// The header rectangle is only filled when column headers are shown; otherwise
					// it stays Rect.Empty.
					if(this.ShowColumnHeaders == true)
					{
						columnRect = new Rect(actualX + ownerX, 0, width, this.ColumnHeaderHeight);
					}
					return column;
				}

				ownerX += width;
			}

			return -1;
		}

		/// <summary>
		///   Gets the column at the specified location.
		/// </summary>
		public int GetColumnAtX(double x)
		{
			if(this.worksheet == null)
			{
				return -1;
			}

			double height = this.RowHeaderWidth;
			
			// Positions right of the row headers scan forward from FirstColumn. Positions inside
			// the header area scan backward through the columns before FirstColumn, for example
			// frozen columns, accumulating negative offsets.
			if(x > height)
			{
				int i = this.FirstColumn;
				// The scan stops when the next-column lookup returns the column count, which
				// signals that there are no more columns.
				while(i != this.worksheet.Columns.Count)
				{
					int columnHeight = (int)UUZ.KA(this.worksheet, i);

					if(height <= x && x <= height + columnHeight)
					{
						return i;
					}

					height += columnHeight;

					i = this.worksheet.Columns.SA(i, false);
				}
			}
			else
			{
				int i = this.worksheet.Columns.HA(this.FirstColumn, false);
				while(i >= 0)
				{
					int columnHeight = (int)UUZ.KA(this.worksheet, i);

					if(height - columnHeight <= x && x <= height)
					{
						return i;
					}

					height -= columnHeight;

					i = this.worksheet.Columns.HA(i, false);
				}
			}

			return -1;
		}

		/// <summary>
		///   Stores the column header widths in the cache.
		/// </summary>
		public void ExtractColumnHeaderWidths(Dictionary<int, double> cache)
		{
			// Only headers with an explicit size are cached, keyed by the index stored in their
			// Tag. Headers with an automatic (NaN) size are left out.
			foreach(object child in this.headersView.Children)
			{
				Spreadsheet.Wpf.ColumnHeader header = child as Spreadsheet.Wpf.ColumnHeader;
				if(header != null)
				{
					if(!double.IsNaN(header.Width))
					{
						cache[(int)header.Tag] = header.Width;
					}
				}
			}
		}

		/// <summary>
		///   Stores the row header heights in the cache.
		/// </summary>
		public void ExtractRowHeaderHeights(Dictionary<int, double> cache)
		{
			foreach(object child in this.headersView.Children)
			{
				Spreadsheet.Wpf.RowHeader header = child as Spreadsheet.Wpf.RowHeader;
				if(header != null)
				{
					if(!double.IsNaN(header.Height))
					{
						cache[(int)header.Tag] = header.Height;
					}
				}
			}
		}

		/// <summary>
		///   Returns the row at the specified location.
		/// </summary>
		public int GetVisibleRowAtY(double y)
		{
			Rect ignoreRect;
			return this.GetVisibleRowAtY(y, out ignoreRect);
		}

		/// <summary>
		///   Returns the row at the specified location.
		/// </summary>
		private int GetVisibleRowAtY(double y, out Rect rowRect)
		{
			rowRect = Rect.Empty;

			if (this.worksheet == null)
			{
				return -1;
			}

			if (this.worksheetView == null || this.worksheetView.PaintInfo == null)
			{
				return -1;
			}

			double actualY = this.ColumnHeaderHeight;

            // Translate the point from the control to the cells
			y -= actualY;
			if(y < 0)
			{
				return -1;
			}

			NKA info = this.worksheetView.PaintInfo;
			int ownerY = 0;
			for(int i = 0; i < info.Rows.Count; i++)
			{
				int row = info.Rows[i];
				int height;
				if (!info.RowHeights.TryGetValue(row, out height))
				{
					return -1;
				}

				if (ownerY + height > y)
				{
					if (this.ShowRowHeaders == true)
					{
						rowRect = new Rect(0, actualY + ownerY, this.RowHeaderWidth, height);
					}
					return row;
				}

				ownerY += height;
			}

			return -1;
		}

		/// <summary>
		///   Gets the row at the specified location.
		/// </summary>
		public int GetRowAtY(double y)
		{
			if (this.worksheet == null)
			{
				return -1;
			}

			double width = this.ColumnHeaderHeight;

			if (y > width)
			{
				int i = this.FirstRow;
				// This is the row equivalent of GetColumnAtX. The local named width actually holds
				// a vertical offset.
				while (i != this.worksheet.Rows.Count)
				{
					int rowHeight = (int)UUZ.LA(this.worksheet, i);

					if (width <= y && y <= width + rowHeight)
					{
						return i;
					}

					width += rowHeight;

					i = this.worksheet.Rows.SA(i, false);
				}
			}
			else
			{
				int i = this.worksheet.Rows.HA(this.FirstRow, false);
				while (i >= 0)
				{
					int rowHeight = (int)UUZ.LA(this.worksheet, i);

					if (width - rowHeight <= y && y <= width)
					{
						return i;
					}

					width -= rowHeight;

					i = this.worksheet.Rows.HA(i, false);
				}
			}

			return -1;
		}

		/// <summary>
		///   Gets the cell at the specified point.
		/// </summary>
		public Spreadsheet.Wpf.Cell GetCellAt(Point point)
		{
			return this.GetCellAt(point.X, point.Y);
		}

		/// <summary>
		///   Gets the cell at the specified location.
		/// </summary>
		public Spreadsheet.Wpf.Cell GetCellAt(double x, double y)
		{
			if(this.worksheet == null)
			{
				return null;
			}

			int columnIndex = this.GetVisibleColumnAtX(x);
			int rowIndex = this.GetVisibleRowAtY(y);

			if(columnIndex == -1 || rowIndex == -1)
			{
				return null;
			}

			return this.worksheet.Cells[columnIndex, rowIndex];
		}

		/// <summary>
		///   Gets the cell at or nearest to the specified location.
		/// </summary>
		public Spreadsheet.Wpf.Cell GetNearestCellAt(Point point)
		{
			Spreadsheet.Wpf.Cell cell = this.GetCellAt(point);
			if(cell != null)
			{
				return cell;
			}

			int columnIndex = this.GetVisibleColumnAtX(point.X);
			int rowIndex = this.GetVisibleRowAtY(point.Y);
			// If the point misses every visible column, it is snapped to the column just after the
			// headers when it lies on the left, or to an edge column otherwise. This lets dragging
			// outside the grid still resolve to a cell.
			if(columnIndex == -1)
			{
				if(point.X <= this.RowHeaderWidth)
				{
					columnIndex = this.worksheet.Columns.SA(this.FirstColumn - 1);
				}
				else
				{
					columnIndex = this.worksheet.Columns.HA(MCA.O);
				}
			}
			if(rowIndex == -1)
			{
				if(point.Y <= this.ColumnHeaderHeight)
				{
					// Above the cells, the point resolves to the first row from FirstRow onward.
					// Below them, it resolves to the row returned by IA.
					rowIndex = this.worksheet.Rows.SA(this.FirstRow - 1);
				}
				else
				{
					rowIndex = this.worksheet.Rows.IA();
				}
			}

			if(columnIndex != -1 && rowIndex != -1)
			{
				return this.worksheet.Cells[columnIndex, rowIndex];
			}

			return null;
		}

		/// <summary>
		///   Gets the rectangle of the cell at the specified reference.
		/// </summary>
		public Rect GetCellRect(Spreadsheet.Wpf.Cell cell)
		{
			return this.GetCellRect(cell.Column, cell.Row);
		}

		/// <summary>
		///   Gets the rectangle of the cell at the specified location.
		/// </summary>
		public Rect GetCellRect(int columnIndex, int rowIndex)
		{
			if(this.worksheet == null)
			{
				return Rect.Empty;
			}

			return this.GetCellRectFromOrigin(columnIndex, rowIndex, this.FirstColumn, this.FirstRow);
		}

		/// <summary>
		///   Gets the rectangle of the cell at the specified location.
		/// </summary>
		public Rect GetCellRectFromOrigin(int xIndex, int yIndex, int originX, int originY)
		{
			if(this.worksheet == null)
			{
				return Rect.Empty;
			}

			double width = 0;
			double height = 0;

			int start = 0;
			int end = 0;
			int multiplier = 0;

			if(xIndex >= originX)
			{
				start = originX;
				end = xIndex;
				multiplier = 1;
			}
			else
			{
				start = xIndex;
				end = originX;
				multiplier = -1;
			}

			// Sums the pixel width of the columns between the origin and the target, excluding the
			// target itself (hence end - 1); the sign is applied afterwards. For example, origin 2
			// and target 5 covers columns 2, 3 and 4; target 0 with origin 2 covers columns 0 and
			// 1 and gives a negative X.
			var ranges = worksheet.Styles.UA(start, end - 1);
			int styleHiddenColumnsCount = 0;

			foreach(var range in ranges)
			{
				int length = range.YA(start, end);
				DCA style = (DCA)range.Data;

				// Skip columns with hidden style
				if(style.IsHidden == true)
				{
					// Hidden columns add no width. They are counted here so that the default-width
					// fill below leaves them out too.
					styleHiddenColumnsCount += length;
					continue;
				}

				Spreadsheet.Wpf.Measure measure = style.Width;
				if(measure != null)
				{
					// Columns with an explicit width are counted as handled, so the default width
					// is only applied to columns that have neither a hidden style nor an explicit
					// width.
					styleHiddenColumnsCount += length;
					width += UUZ.HZ(measure) * length;
				}
			}

			// Every column in [start, end) that no style range accounted for takes the default
			// width. With 3 columns, one of which is 40 px explicit, and a default of 64, this
			// gives 40 + 64 * 2 = 168.
			width += this.worksheet.DefaultColumnWidthInPixels * (end - start - styleHiddenColumnsCount);
			// Cells before the origin lie to the left of it, so their offset is negative.
			width = width * multiplier;

			start = 0;
			end = 0;
			multiplier = 0;

			if(yIndex >= originY)
			{
				start = originY;
				end = yIndex;
				multiplier = 1;
			}
			else
			{
				start = yIndex;
				end = originY;
				multiplier = -1;
			}

			// This is the row counterpart of the column pass above, using the row style ranges.
			// The counter keeps its column-oriented name but counts rows here.
			var visibleRanges = worksheet.Styles.FA(start, end - 1);
			styleHiddenColumnsCount = 0;

			foreach(var range in visibleRanges)
			{
				int length = range.YA(start, end);
				IOZ style = (IOZ)range.Data;

				// Skip rows with hidden style
				if(style.IsHidden == true)
				{
					styleHiddenColumnsCount += length;
					continue;
				}

				Spreadsheet.Wpf.Measure measure = style.Height;
				if(measure != null)
				{
					styleHiddenColumnsCount += length;
					height += UUZ.HZ(measure) * length;
				}
			}
			height += this.worksheet.DefaultRowHeightInPixels * (end - start - styleHiddenColumnsCount);
			height = height * multiplier;

			// The location is relative to the origin cell and excludes the header sizes. The size
			// is the target cell's own width and height.
			return new Rect(width, height, UUZ.KA(this.worksheet, xIndex), UUZ.LA(this.worksheet, yIndex));
		}

		/// <summary>
		///   Gets the rectangle of the cell range from the specified location.
		/// </summary>
		public Rect GetContentRect(Spreadsheet.Wpf.CellRange range)
		{
			return this.GetContentRect(range.Left, range.Top, range.Right, range.Bottom);
		}

		/// <summary>
		///   Gets the rectangle of the cell range from the specified location.
		/// </summary>
		public Rect GetContentRect(Spreadsheet.Wpf.CellRef reference)
		{
			return this.GetContentRect(reference.Left, reference.Top, reference.Right, reference.Bottom);
		}

		/// <summary>
		///   Gets the rectangle of the cell range from the specified location.
		/// </summary>
		public Rect GetContentRect(int x, int y, int right, int bottom)
		{
			if(this.worksheet == null)
			{
				return Rect.Empty;
			}

			// Get the rect of the starting cell
			Rect rect = this.GetCellRect(x, y);
			Rect rightRect = this.GetCellRect(right, bottom);

			// When the end cell lies before the start cell, the end rectangle is clipped so that
			// it begins at the start cell. A resulting negative width or height then keeps it out
			// of the union below.
			if(rightRect.Left < rect.Left)
			{
				rightRect.Width = rightRect.Width - (rect.Left - rightRect.Left);
				rightRect.X = rect.Left;
			}

			if(rightRect.Top < rect.Top)
			{
				rightRect.Height = rightRect.Height - (rect.Top - rightRect.Top);
				rightRect.Y = rect.Top;
			}

			double minX = rect.Left;
			double minY = rect.Top;
			double maxX = rect.Right;
			double maxY = rect.Bottom;

			if(rightRect.Width >= 0)
			{
				minX = Math.Min(minX, rightRect.Left);
				maxX = Math.Max(maxX, rightRect.Right);
			}
			if(rightRect.Height >= 0)
			{
				minY = Math.Min(minY, rightRect.Top);
				maxY = Math.Max(maxY, rightRect.Bottom);
			}

			return new Rect(minX, minY, maxX - minX, maxY - minY);
		}

		/// <summary>
		///   Gets the bounding rectangle of the active cell.
		/// </summary>
		public Rect GetActiveCellRect()
		{
			if(this.worksheet == null)
			{
				return Rect.Empty;
			}

			// Get the rect of the active cell
			Spreadsheet.Wpf.CellRange mergedRange = this.worksheet.GetMergedCell(this.ActiveCell);
			if(mergedRange != null)
			{
				return this.GetContentRect(mergedRange);
			}

			return this.GetCellRect(this.ActiveCell);
		}

		/// <summary>
		///   Gets the rectangle of the current selection.
		/// </summary>
		public Rect GetSelectionRect()
		{
			if(this.worksheet == null || this.Selection == null || this.Selection.Ranges.Count == 0)
			{
				return Rect.Empty;
			}

			Spreadsheet.Wpf.CellRef reference = this.Selection.Ranges[0];
			Point startPoint = this.GetCellRect(reference.Left, reference.Top).Location;

			int right = reference.Right;
			int bottom = reference.Bottom;

			// If the last row of the selection is hidden, the nearest row before it is used
			// instead, so the end rectangle has a real position.
			if(this.worksheet.Rows.TA(bottom))
			{
				bottom = this.worksheet.Rows.HA(bottom);
			}
			if(this.worksheet.Columns.TA(right))
			{
				right = this.worksheet.Columns.HA(right);
			}

			Rect endRect = this.GetCellRect(right, bottom);
			Point endPoint = new Point(endRect.Right, endRect.Bottom);
			// A selection that collapses to no area, or is inverted, for example when it is
			// scrolled past or entirely hidden, yields an empty rectangle instead of a negative
			// one.
			if(endPoint.X <= startPoint.X || endPoint.Y <= startPoint.Y)
			{
				return Rect.Empty;
			}

			return new Rect(startPoint.X, startPoint.Y, endPoint.X - startPoint.X, endPoint.Y - startPoint.Y);
		}

		/// <summary>
		///   Gets the rectangle of the interactive object.
		/// </summary>
		public Rect GetInteractiveRect(Spreadsheet.Wpf.InteractiveObject io)
		{
			int x = io.FromColumn;
			int y = io.FromRow;

			// Unanchored objects are positioned from cell (0, 0), so their offsets act as absolute
			// sheet coordinates.
			if(io.Anchor == Spreadsheet.Wpf.ObjectAnchor.None)
			{
				x = 0;
				y = 0;
			}

			Rect fromCellRect = this.GetCellRect(x, y);

			if(io.Anchor == Spreadsheet.Wpf.ObjectAnchor.ToCell)
			{
				var mergedRange = this.worksheet.GetMergedCell(x, y);
				// A merged range is only used when the object is anchored to a cell and opts in to
				// regarding merged cells.
				if(mergedRange != null && io.RegardsMergedCells == true)
				{
					fromCellRect = this.GetContentRect(mergedRange.Left, mergedRange.Top, mergedRange.Right, mergedRange.Bottom);
				}
			}

			double horizontalOffset = UUZ.HZ(io.HorizontalOffset);
			double verticalOffset = UUZ.HZ(io.VerticalOffset);

			double newWidth = UUZ.HZ(io.RN());
			double newHeight = UUZ.HZ(io.BN());

			// The anchor corner moves the offset origin from the cell's top-left to the chosen
			// corner by adding the cell's width and/or height.
			if(io.AnchorPosition == Spreadsheet.Wpf.ObjectAnchorPosition.TopRight)
			{
				horizontalOffset = horizontalOffset + fromCellRect.Width;
			}
			else if(io.AnchorPosition == Spreadsheet.Wpf.ObjectAnchorPosition.BottomLeft)
			{
				verticalOffset = verticalOffset + fromCellRect.Height;
			}
			else if(io.AnchorPosition == Spreadsheet.Wpf.ObjectAnchorPosition.BottomRight)
			{
				horizontalOffset = horizontalOffset + fromCellRect.Width;
				verticalOffset = verticalOffset + fromCellRect.Height;
			}

			// A negative size means the object cannot be placed, so an empty rectangle is
			// returned.
			if(newWidth >= 0 && newHeight >= 0)
			{
				return new Rect(fromCellRect.Left + horizontalOffset, fromCellRect.Top + verticalOffset, newWidth, newHeight);
			}
			else
			{
				return Rect.Empty;
			}
		}

		#endregion

		#region API

		/// <summary>
		///   Gets or sets the worksheet displayed by the view.
		/// </summary>
		public Spreadsheet.Wpf.Worksheet Worksheet
		{
			get
			{
				return this.worksheet;
			}
			set
			{
				this.worksheet = value;
			}
		}

		/// <summary>
		///   Gets or sets the width of the row headers.
		/// </summary>
		public double RowHeaderWidth
		{
			get
			{
				if(this.headersView != null)
				{
					return this.headersView.RowHeaderWidth;
				}
				return 0;
			}
			set
			{
				if(this.headersView != null)
				{
					this.headersView.RowHeaderWidth = value;
				}
			}
		}

		/// <summary>
		///   Gets or sets the height of the column headers.
		/// </summary>
		public double ColumnHeaderHeight
		{
			get
			{
				if(this.headersView != null)
				{
					return this.headersView.ColumnHeaderHeight;
				}
				return 0;
			}
			set
			{
				if(this.headersView != null)
				{
					this.headersView.ColumnHeaderHeight = value;
				}
			}
		}

		/// <summary>
		///   Gets the current selection.
		/// </summary>
		public Spreadsheet.Wpf.Selection Selection
		{
			get
			{
				if(this.workbookView == null)
				{
					return null;
				}
				return this.workbookView.Selection;
			}
		}

		/// <summary>
		///   Gets the current active cell.
		/// </summary>
		public Spreadsheet.Wpf.Cell ActiveCell
		{
			get
			{
				if(this.workbookView == null)
				{
					return null;
				}
				return this.workbookView.ActiveCell;
			}
		}

		public Spreadsheet.Wpf.CellRef InplaceRangeCurrent
		{
			get
			{
				if(this.workbookView == null)
				{
					return null;
				}
				return this.workbookView.InplaceRangeCurrent;
			}
		}

		/// <summary>
		///   Gets the brush that is used to visualize the selection.
		/// </summary>
		public Brush SelectionBrush
		{
			get
			{
				if(this.workbookView == null)
				{
					return null;
				}
				return this.workbookView.SelectionBrush;
			}
		}

		/// <summary>
		///   Gets whether cell content can be auto filled or not.
		/// </summary>
		public bool AllowAutoFill
		{
			get
			{
				if(this.workbookView == null)
				{
					return false;
				}
				return this.workbookView.AllowAutoFill;
			}
		}

		/// <summary>
		///   Gets the height and width of the adjustment handles.
		/// </summary>
		public double AdjustmentHandleSize
		{
			get
			{
				if(this.workbookView == null)
				{
					return 0;
				}
				return this.workbookView.AdjustmentHandleSize;
			}
		}

		/// <summary>
		///   Gets the brush that is used to fill the adjustment handles.
		/// </summary>
		public Brush AdjustmentHandleBackground
		{
			get
			{
				if(this.workbookView == null)
				{
					return null;
				}
				return this.workbookView.AdjustmentHandleBackground;
			}
		}

		/// <summary>
		///   Gets the brush that is used to outline the adjustment handles.
		/// </summary>
		public Brush AdjustmentHandleBorderBrush
		{
			get
			{
				if(this.workbookView == null)
				{
					return null;
				}
				return this.workbookView.AdjustmentHandleBorderBrush;
			}
		}

		/// <summary>
		///   Gets whether to draw the borders of filled cells or not.
		/// </summary>
		public bool DrawFilledCellBorders
		{
			get
			{
				if(this.workbookView == null)
				{
					return false;
				}
				return this.workbookView.DrawFilledCellBorders;
			}
		}

		/// <summary>
		///   Gets whether to show the hidden header indicators.
		/// </summary>
		public bool ShowHiddenHeaderIndicators
		{
			get
			{
				if(this.workbookView == null)
				{
					return true;
				}
				return this.workbookView.ShowHiddenHeaderIndicators;
			}
		}

		/// <summary>
		///   Gets or sets whether to draw the text partially when it does not fit the assigned cell rectangle or not.
		/// </summary>
		public bool DrawPartialCells
		{
			get
			{
				return this.drawPartialCells;
			}
			set
			{
				this.drawPartialCells = value;
			}
		}

		/// <summary>
		///   Gets or sets whether to force the cells to fit the layout.
		/// </summary>
		public bool ForceFit
		{
			get
			{
				return this.forceFit;
			}
			set
			{
				this.forceFit = value;
			}
		}

		/// <summary>
		///   Gets the number of the visible columns.
		/// </summary>
		public int ColumnCount
		{
			get
			{
				return this.columnCount;
			}
			private set
			{
				this.columnCount = value;
			}
		}

		/// <summary>
		///   Gets the number of the visible rows.
		/// </summary>
		public int RowCount
		{
			get
			{
				return this.rowCount;
			}
			private set
			{
				this.rowCount = value;
			}
		}

		/// <summary>
		///   Gets or sets the origin column index.
		/// </summary>
		public int OriginColumn
		{
			get
			{
				return this.originColumn;
			}
			set
			{
				this.originColumn = value;
			}
		}

		/// <summary>
		///   Gets or sets the origin row index.
		/// </summary>
		public int OriginRow
		{
			get
			{
				return this.originRow;
			}
			set
			{
				this.originRow = value;
			}
		}

		/// <summary>
		///   Gets or sets whether the view is the primary one in the collection. This affects the "nolicense" watermark.
		/// </summary>
		public bool IsMainView
		{
			get
			{
				return this.isMainView;
			}
			set
			{
				this.isMainView = value;
			}
		}

		/// <summary>
		///   Identifies the ShowRowHeaders dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowRowHeadersProperty;

		/// <summary>
		///   Identifies the ShowColumnHeaders dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowColumnHeadersProperty;

		/// <summary>
		///   Identifies the ShowGridLines dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowGridLinesProperty;

		/// <summary>
		///   Identifies the ShowHeaders dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowHeadersProperty;

		/// <summary>
		///   Identifies the FirstRow dependency property.
		/// </summary>
		public static readonly DependencyProperty FirstRowProperty;

		/// <summary>
		///   Identifies the FirstColumn dependency property.
		/// </summary>
		public static readonly DependencyProperty FirstColumnProperty;

		/// <summary>
		///   Identifies the LastRow dependency property.
		/// </summary>
		public static readonly DependencyProperty LastRowProperty;

		/// <summary>
		///   Identifies the LastColumn dependency property.
		/// </summary>
		public static readonly DependencyProperty LastColumnProperty;

		/// <summary>
		///   Gets or sets whether to show row headers.
		/// </summary>
		public bool ShowRowHeaders
		{
			get { return (bool)GetValue(ShowRowHeadersProperty); }
			set { SetValue(ShowRowHeadersProperty, value); }
		}

		/// <summary>
		///   Gets or sets whether to show column headers.
		/// </summary>
		public bool ShowColumnHeaders
		{
			get { return (bool)GetValue(ShowColumnHeadersProperty); }
			set { SetValue(ShowColumnHeadersProperty, value); }
		}

		/// <summary>
		///   Gets or sets whether to show grid lines.
		/// </summary>
		public bool ShowGridLines
		{
			get { return (bool)GetValue(ShowGridLinesProperty); }
			set { SetValue(ShowGridLinesProperty, value); }
		}

		/// <summary>
		///   Gets or sets whether to show headers.
		/// </summary>
		public bool ShowHeaders
		{
			get { return (bool)GetValue(ShowHeadersProperty); }
			set { SetValue(ShowHeadersProperty, value); }
		}

		/// <summary>
		///   Gets or sets the index of the first visible row.
		/// </summary>
		public int FirstRow
		{
			get { return (int)GetValue(FirstRowProperty); }
			set { SetValue(FirstRowProperty, value); }
		}

		/// <summary>
		///   Gets or sets the index of the first visible column.
		/// </summary>
		public int FirstColumn
		{
			get { return (int)GetValue(FirstColumnProperty); }
			set { SetValue(FirstColumnProperty, value); }
		}

		/// <summary>
		///   Gets or sets the index of the last visible row.
		/// </summary>
		public int? LastRow
		{
			get { return (int?)GetValue(LastRowProperty); }
			set { SetValue(LastRowProperty, value); }
		}

		/// <summary>
		///   Gets or sets the index of the last visible column.
		/// </summary>
		public int? LastColumn
		{
			get { return (int?)GetValue(LastColumnProperty); }
			set { SetValue(LastColumnProperty, value); }
		}

		#endregion

		private void OnDropDownButtonStateChanged(object sender, EventArgs e)
		{
			// Selecting the button opens the drop-down for this view, and deselecting it closes
			// the drop-down.
			if(this.autoFilterComboButton.IsSelected)
			{
				this.workbookView.QS(this);
			}
			else
			{
				this.workbookView.AS(false);
			}
		}
	}
}
