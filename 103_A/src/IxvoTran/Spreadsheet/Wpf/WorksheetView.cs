/*
 * Hosts one scrollable worksheet pane as a templated WPF control and keeps a stack of presenter
 * layers in step with it. OnApplyTemplate builds the layers inside PART_RootContainer and shares
 * one TranslateTransform among the cell layers, so cell geometry is expressed relative to the cell
 * area rather than the control. Update runs the headers presenter first, then the cells presenter,
 * whose PaintInfo the background, border, selection, active-cell and drawing presenters all read.
 * The narrower Update* methods refresh single layers from the last PaintInfo, and SuspendUpdates
 * blocks most of them. The rest converts between pixel points and worksheet columns, rows, cells
 * and rectangles for hit testing, indicators, filter buttons and drawing objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// A pane of the workbook view; the template must supply a Grid named PART_RootContainer or
	/// OnApplyTemplate throws.
	/// </summary>
	[TemplatePart(Name="PART_RootContainer", Type=typeof(Grid))]
	internal class WorksheetView : Control
	{
		/// <summary>
		/// Plain backing fields for the CLR properties below; ColumnCount and RowCount are written
		/// only by Update, from the cells presenter's paint info.
		/// </summary>
		bool _drawPartialCells;
		bool _forceFit;
		int _columnCount;
		int _rowCount;
		int _originColumn;
		int _originRow;
		bool _isMainView;

		/// <summary>
		/// The four Show* flags default to true. ShowHeaders drives the headers presenter's
		/// visibility through a binding, and both it and the per-axis flag must be true for header
		/// hit testing to report anything.
		/// </summary>
		public static readonly DependencyProperty ShowRowHeadersProperty = DependencyProperty.Register(
			"ShowRowHeaders",
			typeof(bool),
			typeof(WorksheetView),
			new PropertyMetadata(true));

		public static readonly DependencyProperty ShowColumnHeadersProperty = DependencyProperty.Register(
			"ShowColumnHeaders",
			typeof(bool),
			typeof(WorksheetView),
			new PropertyMetadata(true));

		public static readonly DependencyProperty ShowGridLinesProperty = DependencyProperty.Register(
			"ShowGridLines",
			typeof(bool),
			typeof(WorksheetView),
			new PropertyMetadata(true));

		public static readonly DependencyProperty ShowHeadersProperty = DependencyProperty.Register(
			"ShowHeaders",
			typeof(bool),
			typeof(WorksheetView),
			new PropertyMetadata(true));

		/// <summary>
		/// Index of the first scrollable row shown; with no default given it starts at 0. Cell
		/// rectangles and the row walks in GetRowAt are measured from it.
		/// </summary>
		public static readonly DependencyProperty FirstRowProperty = DependencyProperty.Register(
			"FirstRow",
			typeof(int),
			typeof(WorksheetView));

		public static readonly DependencyProperty FirstColumnProperty = DependencyProperty.Register(
			"FirstColumn",
			typeof(int),
			typeof(WorksheetView));

		/// <summary>
		/// Null by default. When either LastRow or LastColumn is non-null, Update sizes the control
		/// to its desired content size on that axis.
		/// </summary>
		public static readonly DependencyProperty LastRowProperty = DependencyProperty.Register(
			"LastRow",
			typeof(int?),
			typeof(WorksheetView));

		public static readonly DependencyProperty LastColumnProperty = DependencyProperty.Register(
			"LastColumn",
			typeof(int?),
			typeof(WorksheetView));

		static WorksheetView()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(WorksheetView),
				new FrameworkPropertyMetadata(typeof(WorksheetView)));
		}

		/// <summary>
		/// The parent may be null; every member that reads the workbook view checks for that first.
		/// Partial cells are drawn by default.
		/// </summary>
		public WorksheetView(WorkbookView parent)
		{
			this._workbookView = parent;
			DrawPartialCells = true;
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.FrameworkElement.ApplyTemplate"></see>
		/// event. This method is invoked whenever the binding engine breaks a binding
		/// to the currently applied template's <see cref="P:System.Windows.Controls.Control.Template"></see>
		/// property. <see cref="P:System.Windows.Controls.Control.Template"></see>
		/// can be broken by a change in the inheritance tree when a different
		/// template is applied to a parent element, or when the control is taken out
		/// of the inheritance tree.
		/// </summary>
		public override void OnApplyTemplate()
		{
			// Rebuilding on a re-applied template: the old layers are removed from the previous
			// container first, so each layer belongs to only one panel.
			base.OnApplyTemplate();

			if (this._rootContainer != null)
				this._rootContainer.Children.Clear();

			this._rootContainer = this.GetTemplateChild("PART_RootContainer") as Grid;
			if (this._rootContainer == null)
			{
				throw new NullReferenceException("PART_RootContainer must be present in the ControlTemplate.");
			}

			// Fresh presenters are created on each template application, so any state held by the
			// previous ones is dropped.
			this._cellBackgroundPresenter = new CellBackgroundPresenter();
			this._cellBordersPresenter = new CellBordersPresenter();
			this._cellsPresenter = new CellsPresenter();
			this._selectionPresenter = new SelectionPresenter();
			this._inplaceSelectionPresenter = new InplaceSelectionPresenter();
			this._headersPresenter = new HeadersPresenter();
			this._activeCellPresenter = new ActiveCellPresenter();
			this._drawingPresenter = new DrawingPresenter
				{
					ClipToBounds = true
				};
			this._drawingCanvas = new Canvas { ClipToBounds = true };
			this._autoFillCanvas = new Canvas { ClipToBounds = true };

			// The validation button's IsSelected is bound two-way to the workbook view's
			// IsValidationListOpened, so opening the list elsewhere selects the button and
			// clicking the button raises StateChanged, which opens or closes the list.
			this._autoFilterButtons = new List<AutoFilterButton>();
			this._validationListButton = new StateButton();
			this._validationListButton.Visibility = Visibility.Collapsed;
			this._validationListButton.SetBinding(StateButton.IsSelectedProperty, new System.Windows.Data.Binding("IsValidationListOpened")
			{
				Source = this._workbookView,
				Mode = System.Windows.Data.BindingMode.TwoWay
			});
			this._validationListButton.StateChanged += OnValidationListChanged;

			this._noLicenseLabel = new TextBlock()
			{
				Name = "NoLicenseLabel",
				Text = "unlicensed",
				Foreground = Brushes.Red,
				Opacity = 0.5f,
				FontFamily = new System.Windows.Media.FontFamily("Century Gothic"),
				FontSize = 20,
				FontWeight = FontWeights.Bold,
				IsHitTestVisible = false,
				Visibility = Visibility.Collapsed,
				Margin = new Thickness(10),
				HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
				VerticalAlignment = System.Windows.VerticalAlignment.Bottom,
			};
			// The label is placed above every other layer and ignores hit testing, so it never
			// blocks clicks on cells beneath it.
			Panel.SetZIndex(this._noLicenseLabel, int.MaxValue);

			// The label is shown only for the main pane, when the workbook view exists, is not
			// licensed and is not in design mode.
			if (this._workbookView != null && 
				!this._workbookView.IsLicensed &&
				!this._workbookView.IsDesignMode &&
				this.IsMainView)
				this._noLicenseLabel.Visibility = Visibility.Visible;

			// Insertion order sets the drawing order in the Grid: later children paint over
			// earlier ones, so backgrounds sit lowest, then borders, text, the auto-fill canvas,
			// selection, headers, active cell, drawings, indicators, in-place selection and the
			// validation button.
			this._rootContainer.Children.Add(this._cellBackgroundPresenter);
			this._rootContainer.Children.Add(this._cellBordersPresenter);
			this._rootContainer.Children.Add(this._cellsPresenter);
			this._rootContainer.Children.Add(this._autoFillCanvas);
			this._rootContainer.Children.Add(this._selectionPresenter);
			this._rootContainer.Children.Add(this._headersPresenter);
			this._rootContainer.Children.Add(this._activeCellPresenter);
			this._rootContainer.Children.Add(this._drawingPresenter);
			this._rootContainer.Children.Add(this._drawingCanvas);
			this._rootContainer.Children.Add(this._inplaceSelectionPresenter);
			this._rootContainer.Children.Add(this._validationListButton);
			this._rootContainer.Children.Add(this._noLicenseLabel);

			this._headersPresenter.SetBinding(HeadersPresenter.VisibilityProperty, new System.Windows.Data.Binding("ShowHeaders")
			{
				Source = this,
				Converter = new System.Windows.Controls.BooleanToVisibilityConverter()
			});

			// One shared transform, bound to the header sizes, shifts every cell-area layer right
			// by the row header width and down by the column header height. This is why
			// GetCellRect and friends return coordinates without the headers, and why callers that
			// place elements in the root grid add RowHeaderWidth and ColumnHeaderHeight back.
			TranslateTransform tr = new TranslateTransform();
			System.Windows.Data.BindingOperations.SetBinding(tr, TranslateTransform.XProperty, new System.Windows.Data.Binding("RowHeaderWidth")
			{
				Source = this._headersPresenter,
			});
			System.Windows.Data.BindingOperations.SetBinding(tr, TranslateTransform.YProperty, new System.Windows.Data.Binding("ColumnHeaderHeight")
			{
				Source = this._headersPresenter,
			});
			this._cellsPresenter.RenderTransform = tr;
			this._cellBordersPresenter.RenderTransform = tr;
			this._cellBackgroundPresenter.RenderTransform = tr;
			this._selectionPresenter.RenderTransform = tr;
			this._inplaceSelectionPresenter.RenderTransform = tr;
			this._activeCellPresenter.RenderTransform = tr;
			this._drawingPresenter.RenderTransform = tr;
			this._drawingCanvas.RenderTransform = tr;
			this._autoFillCanvas.RenderTransform = tr;
		}

		/// <summary>
		/// Full refresh of all layers; does nothing without a worksheet or while updates are
		/// suspended.
		/// </summary>
		public void Update(double availableWidth, double availableHeight, bool forceRebuild)
		{
			if (Worksheet == null)
				return;

			if (this._suspendedUpdates)
				return;

			if (this._cellsPresenter != null)
			{
				// Headers are laid out first because their measured sizes are subtracted from the
				// space left for cells. For example, 800 by 600 with a 40-pixel row header and
				// 20-pixel column header leaves 760 by 580.
				if (this._headersPresenter != null)
					this._headersPresenter.Update(this, availableWidth, availableHeight);

				availableWidth -= this._headersPresenter.RowHeaderWidth;
				availableHeight -= this._headersPresenter.ColumnHeaderHeight;
				this._cellsPresenter.Update(this, availableWidth, availableHeight, forceRebuild);

				// PaintInfo describes the cells just laid out; every later presenter in this
				// method reads it. With FirstColumn 3 and LastColumn 10 the pane holds 8 columns.
				var paintInfo = this._cellsPresenter.PaintInfo;
				this.ColumnCount = paintInfo.LastColumn - paintInfo.FirstColumn + 1;
				this.RowCount = paintInfo.LastRow - paintInfo.FirstRow + 1;

				if (this._cellBackgroundPresenter != null)
					this._cellBackgroundPresenter.Update(this, availableWidth, availableHeight, paintInfo);
				if (this._cellBordersPresenter != null)
					this._cellBordersPresenter.Update(this, availableWidth, availableHeight, paintInfo);

				if (this._selectionPresenter != null)
					this._selectionPresenter.Update(this, paintInfo);

				if (this._inplaceSelectionPresenter != null)
					this._inplaceSelectionPresenter.Update(this);

				if (this._activeCellPresenter != null)
					this._activeCellPresenter.Update(this, paintInfo);

				if (this._drawingPresenter != null)
					this._drawingPresenter.Update(this, availableWidth, availableHeight, paintInfo);
			}

			// Clearing the drawing canvas removes any auto-fill or cell-move indicator, so their
			// fields are reset and the next Show* call builds a new rectangle.
			if (this._drawingCanvas != null)
				this._drawingCanvas.Children.Clear();

			this._autoFillIndicatorElement = null;
			this._cellMoveIndicatorElement = null;

			if (LastColumn != null ||
				LastRow != null)
			{
				var size = GetDesiredSize();
				if (LastColumn != null)
					this.Width = size.Width;
				if (LastRow != null)
					this.Height = size.Height;
			}
		}

		/// <summary>
		/// Refreshes only the header state, with the same worksheet and suspension checks as
		/// Update.
		/// </summary>
		public void UpdateHeaders()
		{
			if (Worksheet == null)
				return;

			if (this._suspendedUpdates)
				return;

			if (this._headersPresenter != null)
				this._headersPresenter.UpdateState(this);
		}

		/// <summary>
		/// Redraws borders from the last PaintInfo using the current ActualWidth and ActualHeight
		/// minus the header sizes; does nothing before the first full Update has produced paint
		/// info.
		/// </summary>
		public void UpdateBorders()
		{
			if (Worksheet == null)
				return;

			if (this._suspendedUpdates)
				return;

			if (this._cellBordersPresenter == null ||
				this._headersPresenter == null ||
				this._cellsPresenter == null ||
				this._cellsPresenter.PaintInfo == null)
				return;

			var availableWidth = ActualWidth - this._headersPresenter.RowHeaderWidth;
			var availableHeight = ActualHeight - this._headersPresenter.ColumnHeaderHeight;
			var paintInfo = this._cellsPresenter.PaintInfo;
			this._cellBordersPresenter.Update(this, availableWidth, availableHeight, paintInfo);
		}

		/// <summary>
		/// Refreshes the selection and active-cell layers from the existing PaintInfo without
		/// re-laying out cells.
		/// </summary>
		public void UpdateSelection()
		{
			if (Worksheet == null)
				return;

			if (this._suspendedUpdates)
				return;

			if (this._cellsPresenter != null &&
				this._cellsPresenter.PaintInfo != null)
			{
				if (this._selectionPresenter != null)
					this._selectionPresenter.Update(this, this._cellsPresenter.PaintInfo);

				if (this._activeCellPresenter != null)
					this._activeCellPresenter.Update(this, this._cellsPresenter.PaintInfo);
			}
		}

		public void UpdateInplaceSelection()
		{
			if (Worksheet == null)
				return;

			if (this._suspendedUpdates)
				return;

			if (this._inplaceSelectionPresenter != null)
				this._inplaceSelectionPresenter.Update(this);
		}

		/// <summary>
		/// Shows the drop-down button for the effective active cell when its validation is a list
		/// with ShowDropdownList set, and collapses it otherwise; this method does not check
		/// SuspendUpdates.
		/// </summary>
		public void UpdateActiveControls(bool updateData)
		{
			if (Worksheet == null)
				return;

			if (this._workbookView == null)
				return;

			var activeCell = this._workbookView.EffectiveActiveCell;
			IValidation validation = null;
			if (activeCell != null)
				validation = activeCell.GetValidation();

			if (validation != null &&
				validation.Type == ValidationType.List &&
				validation.ShowDropdownList)
			{
				// The cell rectangle is in cell-area coordinates, so the header sizes are added to
				// place the button in the root grid. For a cell at (64, 40) sized 64 by 20 with a
				// 40 by 20 header, the button goes at (168, 60) with width 18 and height min(18,
				// 19) = 18.
				var cellRect = GetActiveCellRect();
				var x = cellRect.Right + RowHeaderWidth;
				var y = cellRect.Top + ColumnHeaderHeight;
				var standardWidth = 18;
				var standardHeight = Math.Min(18, cellRect.Height - 1);

				this._validationListButton.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
				this._validationListButton.VerticalAlignment = System.Windows.VerticalAlignment.Top;
				this._validationListButton.Margin = new Thickness(x, y, 0, 0);
				this._validationListButton.Width = standardWidth;
				this._validationListButton.Height = standardHeight;
				this._validationListButton.Visibility = Visibility.Visible;
			}
			else
			{
				this._validationListButton.Visibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Repositions the auto-filter buttons, rebuilding them only when the filter count has
		/// changed.
		/// </summary>
		public void UpdateAutoFilterButtons()
		{
			UpdateAutoFilterButtons(false);
		}

		public void UpdateAutoFilterButtons(bool force)
		{
			// With no worksheet or auto-filter mode off, all buttons are taken off the canvas and
			// forgotten.
			if (Worksheet == null || 
				!Worksheet.AutoFilterMode)
			{
				foreach (var button in this._autoFilterButtons)
				{
					this._autoFillCanvas.Children.Remove(button);
				}

				this._autoFilterButtons.Clear();
				return;
			}

			// Buttons are rebuilt from scratch when forced or when their count no longer matches
			// the filters, so index i always pairs with filter i and with column Range.Left + i.
			if (force ||
				this._autoFilterButtons.Count != Worksheet.AutoFilter.Filters.Count)
			{
				foreach (var button in this._autoFilterButtons)
				{
					this._autoFillCanvas.Children.Remove(button);
				}

				this._autoFilterButtons.Clear();

				for (int i = 0; i < Worksheet.AutoFilter.Filters.Count; i++)
				{
					var button = new AutoFilterButton(this.Worksheet, i);
					button.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
					button.VerticalAlignment = System.Windows.VerticalAlignment.Top;
					this._autoFilterButtons.Add(button);
					this._autoFillCanvas.Children.Add(button);
				}
			}

			// Each button sits in the bottom-right corner of its header cell, inset by the code
			// below. A 64 by 20 cell at (0, 0) becomes (2, 2, 61, 17), side is min(61, 18, 17, 18)
			// = 17, and the button lands at left 46, top 2.
			for (int i = 0; i < Worksheet.AutoFilter.Filters.Count; i++)
			{
				var filter = Worksheet.AutoFilter.Filters[i];
				var row = Worksheet.AutoFilter.Range.Top;
				var col = Worksheet.AutoFilter.Range.Left + i;
				var button = this._autoFilterButtons[i];

				var rect = this.GetCellRect(col, row);
				rect.X += 2;
				rect.Y += 2;
				// Clamping at zero keeps a very narrow or hidden cell from producing a negative
				// size, which Rect would reject.
				rect.Width = Math.Max(0, rect.Width - 3);
				rect.Height = Math.Max(0, rect.Height - 3);
				var side = Math.Min(Math.Min(rect.Width, 18), Math.Min(rect.Height, 18));

				Canvas.SetLeft(button, rect.Right - side);
				Canvas.SetTop(button, rect.Bottom - side);
				button.Width = side;
				button.Height = side;
				button.Visibility = Visibility.Visible;

				// A button whose column is past the frozen columns but before the first scrolled
				// column is scrolled out of view, so it is hidden; the row test below does the
				// same vertically. Hidden keeps its layout slot, unlike Collapsed.
				if (col >= Worksheet.FrozenColumnCount &&
					col < this.FirstColumn)
					button.Visibility = Visibility.Hidden;

				if (row >= Worksheet.FrozenRowCount &&
					row < this.FirstRow)
					button.Visibility = Visibility.Hidden;

				if (!filter.ShowButton)
					button.Visibility = Visibility.Hidden;
			}
		}

		/// <summary>
		/// Refreshes only the selection state of drawing objects.
		/// </summary>
		public void UpdateObjectSelection()
		{
			if (Worksheet == null)
				return;

			if (this._suspendedUpdates)
				return;

			if (this._drawingPresenter != null)
				this._drawingPresenter.UpdateSelection(this);
		}

		/// <summary>
		/// Redraws drawing objects against the last PaintInfo; the caller supplies the available
		/// size, unlike UpdateBorders, which derives it.
		/// </summary>
		public void UpdateDrawing(double availableWidth, double availableHeight)
		{
			if (Worksheet == null)
				return;

			if (this._suspendedUpdates)
				return;

			if (this._cellsPresenter != null &&
				this._cellsPresenter.PaintInfo != null &&
				this._drawingPresenter != null)
				this._drawingPresenter.Update(this, availableWidth, availableHeight, this._cellsPresenter.PaintInfo);
		}

		public void UpdateObject(InteractiveObject obj, double availableWidth, double availableHeight)
		{
			if (Worksheet == null)
				return;

			if (this._suspendedUpdates)
				return;

			if (this._cellsPresenter != null &&
				this._cellsPresenter.PaintInfo != null &&
				this._drawingPresenter != null)
				this._drawingPresenter.UpdateObject(obj, this, availableWidth, availableHeight, this._cellsPresenter.PaintInfo);
		}

		/// <summary>
		/// Creates the auto-fill rectangle on first use and then only moves it; Update and
		/// HideAutoFillIndicator drop it. This method ignores SuspendUpdates.
		/// </summary>
		public void ShowAutoFillIndicator(CellRef cellRef)
		{
			if (Worksheet == null)
				return;

			if (this._drawingCanvas == null)
				return;

			if (this._autoFillIndicatorElement == null)
			{
				this._autoFillIndicatorElement = new Rectangle();
				this._autoFillIndicatorElement.Stroke = this._workbookView.AutoFillIndicatorBrush;
				this._autoFillIndicatorElement.StrokeThickness = 2;
				Panel.SetZIndex(this._autoFillIndicatorElement, 10);

				this._drawingCanvas.Children.Add(this._autoFillIndicatorElement);
			}

			// Inflate extends the range rect one pixel up and left, then Rect.Inflate grows every
			// side by one. So (10, 10, 64, 20) becomes (8, 8, 67, 23).
			var rect = GetRangeRect(cellRef);
			rect = Inflate(rect);
			rect.Inflate(1, 1);
			this._autoFillIndicatorElement.Width = rect.Width;
			this._autoFillIndicatorElement.Height = rect.Height;

			Canvas.SetLeft(this._autoFillIndicatorElement, rect.X);
			Canvas.SetTop(this._autoFillIndicatorElement, rect.Y);
		}

		public void HideAutoFillIndicator()
		{
			if (this._autoFillIndicatorElement == null)
				return;

			if (this._drawingCanvas == null)
				return;

			this._drawingCanvas.Children.Remove(this._autoFillIndicatorElement);
			this._autoFillIndicatorElement = null;
		}

		/// <summary>
		/// Same reuse pattern as the auto-fill indicator but with a thicker stroke and only the
		/// one-pixel up-and-left extension.
		/// </summary>
		public void ShowCellMoveIndicator(CellRef cellRef)
		{
			if (Worksheet == null)
				return;

			if (this._drawingCanvas == null)
				return;

			if (this._cellMoveIndicatorElement == null)
			{
				this._cellMoveIndicatorElement = new Rectangle();
				this._cellMoveIndicatorElement.Stroke = this._workbookView.CellMoveIndicatorBrush;
				this._cellMoveIndicatorElement.StrokeThickness = 3;
				Panel.SetZIndex(this._cellMoveIndicatorElement, 10);

				this._drawingCanvas.Children.Add(this._cellMoveIndicatorElement);
			}

			var rect = GetRangeRect(cellRef);
			rect = Inflate(rect);
			this._cellMoveIndicatorElement.Width = rect.Width;
			this._cellMoveIndicatorElement.Height = rect.Height;

			Canvas.SetLeft(this._cellMoveIndicatorElement, rect.X);
			Canvas.SetTop(this._cellMoveIndicatorElement, rect.Y);
		}

		public void HideCellMoveIndicator()
		{
			if (this._cellMoveIndicatorElement == null)
				return;

			if (this._drawingCanvas == null)
				return;

			this._drawingCanvas.Children.Remove(this._cellMoveIndicatorElement);
			this._cellMoveIndicatorElement = null;
		}

		/// <summary>
		/// Moves the top-left corner out by one pixel while the right and bottom edges stay where
		/// they were; for example (10, 10, 64, 20) becomes (9, 9, 65, 21).
		/// </summary>
		private Rect Inflate(Rect r)
		{
			r.X -= 1;
			r.Y -= 1;
			r.Width += 1;
			r.Height += 1;

			return r;
		}

		/// <summary>
		/// While suspended, Update and the Update* refresh methods except UpdateActiveControls and
		/// UpdateAutoFilterButtons return at once; resuming does not itself trigger a refresh.
		/// </summary>
		public void SuspendUpdates()
		{
			this._suspendedUpdates = true;
		}

		public void ResumeUpdates()
		{
			this._suspendedUpdates = false;
		}

		/// <summary>
		/// Full content size, headers included; an empty size before the template has created the
		/// presenters or without a worksheet.
		/// </summary>
		public Size GetDesiredSize()
		{
			var size = new Size();

			if (Worksheet == null)
				return size;

			if (this._cellsPresenter == null ||
				this._cellBackgroundPresenter == null ||
				this._cellBordersPresenter == null ||
				this._headersPresenter == null)
				return size;

			var width = this._headersPresenter.RowHeaderWidth + this._cellsPresenter.TotalWidth;
			var height = this._headersPresenter.ColumnHeaderHeight + this._cellsPresenter.TotalHeight;

			return new Size(width, height);
		}

		public int GetResizeColumn(Point point)
		{
			Rect bounds;
			return GetResizeColumn(point, out bounds);
		}

		/// <summary>
		/// Returns the column whose right edge is being dragged, or -1 when the point is not on a
		/// resize grip.
		/// </summary>
		private int GetResizeColumn(Point point, out Rect bounds)
		{
			int index;
			if (HitTestColumn(point, out bounds, out index) != HeaderHitTestResult.Resize)
				return -1;

			return index;
		}

		public HeaderHitTestResult HitTestColumn(Point point)
		{
			Rect bounds;
			int index;
			return HitTestColumn(point, out bounds, out index);
		}

		/// <summary>
		/// Classifies a point against the column header strip. Within two pixels of a column's left
		/// edge the resize target becomes the previous visible column, and bounds is moved onto it.
		/// For bounds (100, 0, 64, 20), X 101 and a previous column 50 wide, the result is bounds
		/// (50, 0, 50, 20).
		/// </summary>
		public HeaderHitTestResult HitTestColumn(Point point, out Rect bounds, out int index)
		{
			bounds = Rect.Empty;
			index = -1;

			if (!ShowHeaders ||
				!ShowColumnHeaders)
				return HeaderHitTestResult.None;

			index = ColumnFromPoint(point.X, out bounds);
			if (index == -1)
				return HeaderHitTestResult.None;

			bool verticalBounds = bounds.Top <= point.Y && point.Y <= bounds.Bottom;
			bool canLeftResize = point.X <= bounds.Left + 2;
			bool canRightResize = point.X >= bounds.Right - 2;

			if (verticalBounds)
			{
				if (canLeftResize || canRightResize)
				{
					if (canLeftResize)
					{
						// When there is no previous visible column, the left edge of the first one
						// cannot be dragged, so the point counts as Inside instead of Resize.
						index = this.Worksheet.Columns.GetPrevious(index, false);
						if (index != -1)
						{
							int width = (int)Utilities.GetColumnWidth(this.Worksheet, index);
							bounds.X -= width;
							bounds.Width = width;
						}
						else
							return HeaderHitTestResult.Inside;
					}

					return HeaderHitTestResult.Resize;
				}
				else
					return HeaderHitTestResult.Inside;
			}

			return HeaderHitTestResult.None;
		}

		public int GetResizeRow(Point point)
		{
			Rect bounds;
			return GetResizeRow(point, out bounds);
		}

		private int GetResizeRow(Point point, out Rect bounds)
		{
			int index;
			if (HitTestRow(point, out bounds, out index) != HeaderHitTestResult.Resize)
				return -1;

			return index;
		}

		public HeaderHitTestResult HitTestRow(Point point)
		{
			Rect bounds;
			int index;
			return HitTestRow(point, out bounds, out index);
		}

		/// <summary>
		/// Row counterpart of HitTestColumn: a point within two pixels of a row's top edge resizes
		/// the row above it, and Inside is returned when none exists.
		/// </summary>
		public HeaderHitTestResult HitTestRow(Point point, out Rect bounds, out int index)
		{
			bounds = Rect.Empty;
			index = -1;

			if (!ShowHeaders ||
				!ShowRowHeaders)
				return HeaderHitTestResult.None;

			index = RowFromPoint(point.Y, out bounds);
			if (index == -1)
				return HeaderHitTestResult.None;

			bool horizontalBounds = bounds.Left <= point.X && point.X <= bounds.Right;
			bool canTopResize = point.Y <= bounds.Top + 2;
			bool canBottomResize = point.Y >= bounds.Bottom - 2;

			if (horizontalBounds)
			{
				if (canTopResize || canBottomResize)
				{
					if (canTopResize)
					{
						index = this.Worksheet.Rows.GetPrevious(index, false);
						if (index != -1)
						{
							int height = (int)Utilities.GetRowHeight(this.Worksheet, index);
							bounds.Y -= height;
							bounds.Height = height;
						}
						else
							return HeaderHitTestResult.Inside;
					}

					return HeaderHitTestResult.Resize;
				}
				else
					return HeaderHitTestResult.Inside;
			}

			return HeaderHitTestResult.None;
		}

		public int ColumnFromPoint(double x)
		{
			Rect bounds;
			return ColumnFromPoint(x, out bounds);
		}

		/// <summary>
		/// Walks the columns in the last PaintInfo, summing their pixel widths until the running
		/// total passes x. With a 40-pixel row header and widths 64 and 80, x = 150 becomes 110,
		/// and the second column matches with bounds X 104. Returns -1 left of the header edge,
		/// past the painted columns, or when a width is missing.
		/// </summary>
		private int ColumnFromPoint(double x, out Rect bounds)
		{
			bounds = Rect.Empty;

			if (this.Worksheet == null)
				return -1;

			if (this._cellsPresenter == null ||
				this._cellsPresenter.PaintInfo == null)
				return -1;

			var rowHeaderWidth = RowHeaderWidth;
			x -= rowHeaderWidth;
			if (x < 0)
				return -1;

			var paintInfo = this._cellsPresenter.PaintInfo;

			int left = 0;
			for (int i = 0; i < paintInfo.Columns.Count; i++)
			{
				var column = paintInfo.Columns[i];
				int width;
				if (!paintInfo.ColumnWidths.TryGetValue(column, out width))
					return -1;

				if (left + width > x)
				{
					if (ShowColumnHeaders)
						bounds = new Rect(rowHeaderWidth + left, 0, width, ColumnHeaderHeight);

					return column;
				}

				left += width;
			}

			return -1;
		}

		/// <summary>
		/// Unlike ColumnFromPoint, this uses worksheet widths rather than paint info. Points right
		/// of the row header walk forward from FirstColumn; points at or left of it walk backward
		/// from the column before FirstColumn, treating each as lying further left, so off-screen
		/// positions still map to a column.
		/// </summary>
		public int GetColumnAt(double x)
		{
			if (this.Worksheet == null)
				return -1;

			var totalWidth = RowHeaderWidth;
			if (x > totalWidth)
			{
				for (int col = FirstColumn; col != this.Worksheet.Columns.Count; col = this.Worksheet.Columns.GetNext(col, false))
				{
					int width = (int)Utilities.GetColumnWidth(this.Worksheet, col);

					if (totalWidth <= x && 
						x <= totalWidth + width)
						return col;

					totalWidth += width;
				}
			}
			else
			{
				var col = this.Worksheet.Columns.GetPrevious(FirstColumn, false);
				while (col >= 0)
				{
					int width = (int)Utilities.GetColumnWidth(this.Worksheet, col);

					if (totalWidth - width <= x &&
						x <= totalWidth)
						return col;

					totalWidth -= width;
					col = this.Worksheet.Columns.GetPrevious(col, false);
				}
			}

			return -1;
		}

		/// <summary>
		/// Fills the map with the current width of each column header, keyed by the column index
		/// stored in its Tag; headers whose Width is unset (NaN) are skipped and existing keys are
		/// overwritten.
		/// </summary>
		public void GetColumnWidths(Dictionary<int, double> columnWidthMap)
		{
			foreach (var element in this._headersPresenter.Children)
			{
				var header = element as ColumnHeader;
				if (header != null)
				{
					if (!double.IsNaN(header.Width))
						columnWidthMap[(int)header.Tag] = header.Width;
				}
			}
		}

		public void GetRowHeights(Dictionary<int, double> rowHeightMap)
		{
			foreach (var element in this._headersPresenter.Children)
			{
				var header = element as RowHeader;
				if (header != null)
				{
					if (!double.IsNaN(header.Height))
						rowHeightMap[(int)header.Tag] = header.Height;
				}
			}
		}

		public int RowFromPoint(double y)
		{
			Rect bounds;
			return RowFromPoint(y, out bounds);
		}

		/// <summary>
		/// Row counterpart of ColumnFromPoint, summing painted row heights below the column header.
		/// </summary>
		private int RowFromPoint(double y, out Rect bounds)
		{
			bounds = Rect.Empty;

			if (this.Worksheet == null)
				return -1;

			if (this._cellsPresenter == null ||
				this._cellsPresenter.PaintInfo == null)
				return -1;

			var columnHeaderHeight = ColumnHeaderHeight;
			y -= columnHeaderHeight;
			if (y < 0)
				return -1;

			var paintInfo = this._cellsPresenter.PaintInfo;
			int top = 0;
			for (int i = 0; i < paintInfo.Rows.Count; i++)
			{
				var row = paintInfo.Rows[i];
				int height;
				if (!paintInfo.RowHeights.TryGetValue(row, out height))
					return -1;

				if (top + height > y)
				{
					if (ShowRowHeaders)
						bounds = new Rect(0, columnHeaderHeight + top, RowHeaderWidth, height);

					return row;
				}

				top += height;
			}

			return -1;
		}

		/// <summary>
		/// Row counterpart of GetColumnAt, walking worksheet row heights down from FirstRow or up
		/// from the row before it.
		/// </summary>
		public int GetRowAt(double y)
		{
			if (this.Worksheet == null)
				return -1;

			var totalHeight = ColumnHeaderHeight;
			if (y > totalHeight)
			{
				for (int row = FirstRow; row != this.Worksheet.Rows.Count; row = this.Worksheet.Rows.GetNext(row, false))
				{
					int height = (int)Utilities.GetRowHeight(this.Worksheet, row);

					if (totalHeight <= y && 
						y <= totalHeight + height)
						return row;

					totalHeight += height;
				}
			}
			else
			{
				var row = this.Worksheet.Rows.GetPrevious(FirstRow, false);
				while (row >= 0)
				{
					int height = (int)Utilities.GetRowHeight(this.Worksheet, row);

					if (totalHeight - height <= y &&
						y <= totalHeight)
						return row;

					totalHeight -= height;
					row = this.Worksheet.Rows.GetPrevious(row, false);
				}
			}

			return -1;
		}

		public Cell GetCellAt(Point p)
		{
			return GetCellAt(p.X, p.Y);
		}

		/// <summary>
		/// Null when either coordinate misses a painted column or row, including points over the
		/// headers.
		/// </summary>
		public Cell GetCellAt(double x, double y)
		{
			if (Worksheet == null)
				return null;

			int column = ColumnFromPoint(x);
			int row = RowFromPoint(y);

			if (column == -1 || row == -1)
				return null;

			return Worksheet.Cells[column, row];
		}

		/// <summary>
		/// When the point misses the cells, each missing index is clamped. At or before the row
		/// header it takes the visible column found from FirstColumn onward, otherwise the column
		/// before Constants.MaxColumn. Above the column header it takes the visible row found from
		/// FirstRow onward, otherwise the row from Rows.GetLast.
		/// </summary>
		public Cell GetNearestCellAt(Point point)
		{
			var cell = GetCellAt(point);
			if (cell != null)
				return cell;

			var column = ColumnFromPoint(point.X);
			var row = RowFromPoint(point.Y);

			if (column == -1)
			{
				if (point.X <= RowHeaderWidth)
					column = this.Worksheet.Columns.GetNext(FirstColumn - 1);
				else
					column = this.Worksheet.Columns.GetPrevious(Constants.MaxColumn);
			}

			if (row == -1)
			{
				if (point.Y <= ColumnHeaderHeight)
					row = this.Worksheet.Rows.GetNext(FirstRow - 1);
				else
					row = this.Worksheet.Rows.GetLast();
			}

			if (column != -1 && row != -1)
				return this.Worksheet.Cells[column, row];

			return null;
		}

		public Rect GetCellRect(Cell cell)
		{
			return GetCellRect(cell.Column, cell.Row);
		}

		/// <summary>
		/// Positions are measured from FirstColumn and FirstRow, so frozen or scrolled-off cells
		/// get negative coordinates.
		/// </summary>
		public Rect GetCellRect(int column, int row)
		{
			if (Worksheet == null)
				return Rect.Empty;
			return GetCellRectRelativeTo(column, row, FirstColumn, FirstRow);
		}

		/// <summary>
		/// Offset of the given cell from the reference cell, negative when it lies before it.
		/// Regions that are hidden or have an explicit size are counted so the rest get the default
		/// size. For columns 2 to 4, with 3 hidden and 4 at 100 pixels, x is 100 + default width ×
		/// (3 - 2) = 100 + 64 = 164 at a 64-pixel default.
		/// </summary>
		public Rect GetCellRectRelativeTo(int column, int row, int relativeColumn, int relativeRow)
		{
			if (Worksheet == null)
				return Rect.Empty;

			double x = 0, y = 0;
			int left, right, dir;
			if (column >= relativeColumn)
			{
				left = relativeColumn;
				right = column;
				dir = 1;
			}
			else
			{
				left = column;
				right = relativeColumn;
				dir = -1;
			}

			// Only the columns strictly between the two indices contribute, so a cell's own width
			// never shifts its position; GetLength gives how much of each region falls inside that
			// span.
			var columns = Worksheet.Styles.GetColumnRegions(left, right - 1);
			int hiddenColumnCount = 0;
			foreach (var region in columns)
			{
				int length = region.GetLength(left, right);
				ColumnStyle style = (ColumnStyle)region.Data;
				if (style.IsHidden == true)
					hiddenColumnCount += length;
				else
				{
					var width = style.Width;
					if (width != null)
					{
						hiddenColumnCount += length;
						x += Utilities.GetPixels(width) * length;
					}
				}
			}

			x += Worksheet.DefaultColumnWidthInPixels * (right - left - hiddenColumnCount);
			x *= dir;

			int top, bottom;
			if (row >= relativeRow)
			{
				top = relativeRow;
				bottom = row;
				dir = 1;
			}
			else
			{
				top = row;
				bottom = relativeRow;
				dir = -1;
			}

			// The same counter variable is reused here to total rows that are hidden or have an
			// explicit height.
			var rows = Worksheet.Styles.GetRowRegions(top, bottom - 1);
			hiddenColumnCount = 0;
			foreach (var region in rows)
			{
				int length = region.GetLength(top, bottom);
				RowStyle style = (RowStyle)region.Data;
				if (style.IsHidden == true)
					hiddenColumnCount += length;
				else
				{
					var height = style.Height;
					if (height != null)
					{
						hiddenColumnCount += length;
						y += Utilities.GetPixels(height) * length;
					}
				}
			}

			y += Worksheet.DefaultRowHeightInPixels * (bottom - top - hiddenColumnCount);
			y *= dir;

			// The size is the target cell's own width and height, independent of the direction the
			// offset was measured in.
			return new Rect(
				x,
				y,
				Utilities.GetColumnWidth(Worksheet, column),
				Utilities.GetRowHeight(Worksheet, row));
		}

		public Rect GetRangeRect(CellRange range)
		{
			return GetRangeRect(range.Left, range.Top, range.Right, range.Bottom);
		}

		public Rect GetRangeRect(CellRef range)
		{
			return GetRangeRect(range.Left, range.Top, range.Right, range.Bottom);
		}

		/// <summary>
		/// Union of the first and last cells' rectangles. If the last cell starts left of or above
		/// the first, it is trimmed to begin at the first cell's edge. For first X 100 and last X
		/// 80 with width 50, last becomes X 100 and width 30; a negative result leaves that axis to
		/// the first cell alone.
		/// </summary>
		public Rect GetRangeRect(int left, int top, int right, int bottom)
		{
			if (Worksheet == null)
				return Rect.Empty;

			var first = GetCellRect(left, top);
			var last = GetCellRect(right, bottom);

			if (last.Left < first.Left)
			{
				last.Width -= first.Left - last.Left;
				last.X = first.Left;
			}

			if (last.Top < first.Top)
			{
				last.Height -= first.Top - last.Top;
				last.Y = first.Top;
			}

			double l = first.Left;
			double t = first.Top;
			double r = first.Right;
			double b = first.Bottom;

			if (last.Width >= 0)
			{
				l = Math.Min(l, last.Left);
				r = Math.Max(r, last.Right);
			}
			if (last.Height >= 0)
			{
				t = Math.Min(t, last.Top);
				b = Math.Max(b, last.Bottom);
			}

			return new Rect(l, t, r - l, b - t);
		}

		/// <summary>
		/// A merged active cell reports the whole merged range's rectangle.
		/// </summary>
		public Rect GetActiveCellRect()
		{
			if (Worksheet == null)
				return Rect.Empty;

			var merged = Worksheet.GetMergedCell(ActiveCell);
			if (merged != null)
				return GetRangeRect(merged);

			return GetCellRect(ActiveCell);
		}

		/// <summary>
		/// Covers only the first range of the selection. A hidden last row or column is stepped
		/// back to the previous one, and a range that collapses to zero or negative size gives
		/// Rect.Empty.
		/// </summary>
		public Rect GetCellSelectionRect()
		{
			if (Worksheet == null || 
				Selection == null ||
				Selection.Ranges.Count == 0)
				return Rect.Empty;

			var firstRange = Selection.Ranges[0];
			var topLeft = GetCellRect(firstRange.Left, firstRange.Top).Location;
			var right = firstRange.Right;
			var bottom = firstRange.Bottom;
			if (Worksheet.Rows.IsHidden(bottom))
				bottom = Worksheet.Rows.GetPrevious(bottom);
			if (Worksheet.Columns.IsHidden(right))
				right = Worksheet.Columns.GetPrevious(right);
			var r = GetCellRect(right, bottom);
			var bottomRight = new Point(r.Right, r.Bottom);

			if (bottomRight.X <= topLeft.X || bottomRight.Y <= topLeft.Y)
				return Rect.Empty;

			return new Rect(topLeft.X, topLeft.Y, bottomRight.X - topLeft.X, bottomRight.Y - topLeft.Y);
		}

		/// <summary>
		/// Page-anchored objects measure from cell (0, 0). Cell-anchored ones may take a merged
		/// range as their anchor when RegardsMergedCells is set. AnchorPosition then adds the
		/// anchor's width, height or both to the offsets, and a negative object size gives
		/// Rect.Empty.
		/// </summary>
		public Rect GetObjectRect(InteractiveObject obj)
		{
			var column = obj.FromColumn;
			var row = obj.FromRow;

			if (obj.Anchor == ObjectAnchor.ToPage)
			{
				column = 0;
				row = 0;
			}

			Rect anchor = this.GetCellRect(column, row);

			if (obj.Anchor == ObjectAnchor.ToCell)
			{
				var cellRange = this.Worksheet.GetMergedCell(column, row);
				if (cellRange != null && obj.RegardsMergedCells)
					anchor = this.GetRangeRect(cellRange.Left, cellRange.Top, cellRange.Right, cellRange.Bottom);
			}

			double offsetX = Utilities.GetPixels(obj.HorizontalOffset);
			double offsetY = Utilities.GetPixels(obj.VerticalOffset);
			var width = Utilities.GetPixels(obj.GetActualWidth());
			var height = Utilities.GetPixels(obj.GetActualHeight());

			if (obj.AnchorPosition == ObjectAnchorPosition.TopRight)
			{
				offsetX += anchor.Width;
			}
			else if (obj.AnchorPosition == ObjectAnchorPosition.BottomLeft)
			{
				offsetY += anchor.Height;
			}
			else if (obj.AnchorPosition == ObjectAnchorPosition.BottomRight)
			{
				offsetX += anchor.Width;
				offsetY += anchor.Height;
			}

			if (width >= 0 && height >= 0)
				return new Rect(anchor.Left + offsetX, anchor.Top + offsetY, width, height);
			else
				return Rect.Empty;
		}

		public Worksheet Worksheet { get; set; }

		/// <summary>
		/// Both header sizes read as 0 and ignore writes until the template has created the headers
		/// presenter.
		/// </summary>
		public double RowHeaderWidth
		{
			get
			{
				if (this._headersPresenter != null)
					return this._headersPresenter.RowHeaderWidth;
				return 0;
			}
			set
			{
				if (this._headersPresenter != null)
					this._headersPresenter.RowHeaderWidth = value;
			}
		}

		public double ColumnHeaderHeight
		{
			get
			{
				if (this._headersPresenter != null)
					return this._headersPresenter.ColumnHeaderHeight;
				return 0;
			}
			set
			{
				if (this._headersPresenter != null)
					this._headersPresenter.ColumnHeaderHeight = value;
			}
		}

		/// <summary>
		/// The members from here on pass through to the workbook view and fall back to null, false
		/// or 0 without one; ShowHiddenHeaderIndicators falls back to true instead.
		/// </summary>
		public Selection Selection
		{
			get
			{
				if (this._workbookView == null)
					return null;
				return this._workbookView.Selection;
			}
		}

		public Cell ActiveCell
		{
			get
			{
				if (this._workbookView == null)
					return null;
				return this._workbookView.ActiveCell;
			}
		}

		public CellRef InplaceRangeCurrent
		{
			get
			{
				if (this._workbookView == null)
					return null;
				return this._workbookView.InplaceRangeCurrent;
			}
		}

		public Dictionary<CellRef, int> InplaceFormulaCellRefs
		{
			get
			{
				if (this._workbookView == null)
					return null;
				return this._workbookView.InplaceFormulaCellRefs;
			}
		}

		public WorkbookView WorkbookView
		{
			get { return this._workbookView; }
		}

		public Brush SelectionBrush
		{
			get
			{
				if (this._workbookView == null)
					return null;
				return this._workbookView.SelectionBrush;
			}
		}

		public bool AllowAutoFill
		{
			get
			{
				if (this._workbookView == null)
					return false;
				return this._workbookView.AllowAutoFill;
			}
		}

		public double AdjustmentHandleSize
		{
			get
			{
				if (this._workbookView == null)
					return 0;
				return this._workbookView.AdjustmentHandleSize;
			}
		}

		public Brush AdjustmentHandleBackground
		{
			get
			{
				if (this._workbookView == null)
					return null;
				return this._workbookView.AdjustmentHandleBackground;
			}
		}

		public Brush AdjustmentHandleBorderBrush
		{
			get
			{
				if (this._workbookView == null)
					return null;
				return this._workbookView.AdjustmentHandleBorderBrush;
			}
		}

		public bool DrawFilledCellBorders
		{
			get
			{
				if (this._workbookView == null)
					return false;
				return this._workbookView.DrawFilledCellBorders;
			}
		}

		public bool ShowHiddenHeaderIndicators
		{
			get
			{
				if (this._workbookView == null)
					return true;
				return this._workbookView.ShowHiddenHeaderIndicators;
			}
		}

		public bool DrawPartialCells
		{
			get { return this._drawPartialCells; }
			set { this._drawPartialCells = value; }
		}

		public bool ForceFit
		{
			get { return this._forceFit; }
			set { this._forceFit = value; }
		}

		/// <summary>
		/// Number of columns painted by the last Update, last minus first plus one.
		/// </summary>
		public int ColumnCount
		{
			get { return this._columnCount; }
			private set { this._columnCount = value; }
		}

		public int RowCount
		{
			get { return this._rowCount; }
			private set { this._rowCount = value; }
		}

		/// <summary>
		/// The left point of the view expanded in the offscreen region.
		/// </summary>
		public int OriginColumn
		{
			get { return this._originColumn; }
			set { this._originColumn = value; }
		}

		/// <summary>
		/// The top point of the view expanded in the offscreen region.
		/// </summary>
		public int OriginRow
		{
			get { return this._originRow; }
			set { this._originRow = value; }
		}

		/// <summary>
		/// Only the main view can show the unlicensed label, and the flag is read in
		/// OnApplyTemplate, so it must be set before the template is applied.
		/// </summary>
		public bool IsMainView
		{
			get { return this._isMainView; }
			set { this._isMainView = value; }	
		}

		public bool ShowRowHeaders
		{
			get { return (bool)GetValue(ShowRowHeadersProperty); }
			set { SetValue(ShowRowHeadersProperty, value); }
		}

		public bool ShowColumnHeaders
		{
			get { return (bool)GetValue(ShowColumnHeadersProperty); }
			set { SetValue(ShowColumnHeadersProperty, value); }
		}

		public bool ShowGridLines
		{
			get { return (bool)GetValue(ShowGridLinesProperty); }
			set { SetValue(ShowGridLinesProperty, value); }
		}

		public bool ShowHeaders
		{
			get { return (bool)GetValue(ShowHeadersProperty); }
			set { SetValue(ShowHeadersProperty, value); }
		}

		public int FirstRow
		{
			get { return (int)GetValue(FirstRowProperty); }
			set { SetValue(FirstRowProperty, value); }
		}

		public int FirstColumn
		{
			get { return (int)GetValue(FirstColumnProperty); }
			set { SetValue(FirstColumnProperty, value); }
		}

		public int? LastRow
		{
			get { return (int?)GetValue(LastRowProperty); }
			set { SetValue(LastRowProperty, value); }
		}

		public int? LastColumn
		{
			get { return (int?)GetValue(LastColumnProperty); }
			set { SetValue(LastColumnProperty, value); }
		}

		#region events

		/// <summary>
		/// The presenter and canvas fields stay null until OnApplyTemplate runs, which is why most
		/// methods test them first.
		/// </summary>
		private WorkbookView _workbookView;
		private Grid _rootContainer;
		private CellsPresenter _cellsPresenter;
		private CellBackgroundPresenter _cellBackgroundPresenter;
		private CellBordersPresenter _cellBordersPresenter;
		private HeadersPresenter _headersPresenter;
		private DrawingPresenter _drawingPresenter;
		private SelectionPresenter _selectionPresenter;
		private InplaceSelectionPresenter _inplaceSelectionPresenter;
		private ActiveCellPresenter _activeCellPresenter;
		private Canvas _drawingCanvas;
		private Canvas _autoFillCanvas;
		private StateButton _validationListButton;
		private List<AutoFilterButton> _autoFilterButtons;
		private TextBlock _noLicenseLabel;

		private Rectangle _autoFillIndicatorElement;
		private Rectangle _cellMoveIndicatorElement;

		/// <summary>
		/// Set by SuspendUpdates and cleared by ResumeUpdates.
		/// </summary>
		private bool _suspendedUpdates;

		/// <summary>
		/// Raised by the validation button; selected opens the list for this pane, deselected
		/// closes it with false passed to CloseValidationList.
		/// </summary>
		private void OnValidationListChanged(object sender, EventArgs e)
		{
			if (this._validationListButton.IsSelected)
			{
				this._workbookView.OpenValidationList(this);
			}
			else
			{
				this._workbookView.CloseValidationList(false);
			}
		}

		#endregion
	}
}
