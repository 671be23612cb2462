using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using IxvoTran.Licensing;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Represents the visual component for displaying a spreadsheet document (a Workbook): the
	/// active worksheet in a WorksheetView, scroll bars, the worksheet tabs and the outline bars.
	/// The main part of the control, written from its callers (WorksheetView, the interactions,
	/// the presenters, FormulaTextBox, the Renderer in WorkbookView.cs) and from the WinForms
	/// twin (037's WorkbookView and GridView); no part holds it. One worksheet view shows the
	/// scrolling area: frozen panes are not split off.
	/// </summary>
	[TemplatePart(Name = "PART_Worksheet", Type = typeof(Grid))]
	[TemplatePart(Name = "PART_ColumnOutlines", Type = typeof(Canvas))]
	[TemplatePart(Name = "PART_RowOutlines", Type = typeof(Canvas))]
	[TemplatePart(Name = "PART_HorizontalScrollBar", Type = typeof(ScrollBar))]
	[TemplatePart(Name = "PART_VerticalScrollBar", Type = typeof(ScrollBar))]
	[TemplatePart(Name = "PART_Tabs", Type = typeof(Decorator))]
	public partial class WorkbookView : Control
	{
		#region Construction

		public static readonly DependencyProperty IsValidationListOpenedProperty = DependencyProperty.Register(
			"IsValidationListOpened", typeof(bool), typeof(WorkbookView),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		static WorkbookView()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(WorkbookView),
				new FrameworkPropertyMetadata(typeof(WorkbookView)));
			FocusableProperty.OverrideMetadata(typeof(WorkbookView), new FrameworkPropertyMetadata(true));
		}

		/// <summary>
		/// Initializes a new instance of the WorkbookView class; it shows nothing until a Workbook
		/// is set.
		/// </summary>
		public WorkbookView()
		{
			this.selection = new Selection(this);
			this.selection.Changed += OnSelectionChanged;
			this.renderer = new Renderer(this);
			this.SelectionBrush = new SolidColorBrush(Color.FromArgb(40, 30, 90, 200));
			this.AutoFillIndicatorBrush = Brushes.DimGray;
			this.CellMoveIndicatorBrush = Brushes.DimGray;
			this.AdjustmentHandleBackground = Brushes.White;
			this.AdjustmentHandleBorderBrush = Brushes.Black;
			this.AdjustmentHandleSize = 7;
			this.AllowAutoFill = true;
			this.AllowMoveCells = true;
			this.ShowHiddenHeaderIndicators = true;
			this.ColumnOutlineButtonSize = 13;
		}

		/// <summary>
		/// Takes the template's parts and puts the worksheet view, the in-place editor layer and
		/// the tabs in them.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			if (this.horizontalScrollBar != null)
				this.horizontalScrollBar.Scroll -= OnHorizontalScroll;
			if (this.verticalScrollBar != null)
				this.verticalScrollBar.Scroll -= OnVerticalScroll;
			if (this.worksheetHost != null)
				this.worksheetHost.Children.Clear();

			this.worksheetHost = GetTemplateChild("PART_Worksheet") as Grid;
			this.PART_ColumnOutlines = GetTemplateChild("PART_ColumnOutlines") as Canvas;
			this.PART_RowOutlines = GetTemplateChild("PART_RowOutlines") as Canvas;
			this.horizontalScrollBar = GetTemplateChild("PART_HorizontalScrollBar") as ScrollBar;
			this.verticalScrollBar = GetTemplateChild("PART_VerticalScrollBar") as ScrollBar;
			var tabsHost = GetTemplateChild("PART_Tabs") as Decorator;

			if (this.worksheetHost == null)
				throw new NullReferenceException("PART_Worksheet must be present in the ControlTemplate.");

			this.mainView = new WorksheetView(this) { IsMainView = true };
			this.editorLayer = new Canvas { ClipToBounds = true };
			this.worksheetHost.Children.Add(this.mainView);
			this.worksheetHost.Children.Add(this.editorLayer);
			this.worksheetHost.SizeChanged += (s, e) => InvalidateView(true);
			this.mainView.ApplyTemplate();

			if (this.horizontalScrollBar != null)
				this.horizontalScrollBar.Scroll += OnHorizontalScroll;
			if (this.verticalScrollBar != null)
				this.verticalScrollBar.Scroll += OnVerticalScroll;

			this.tabs = new TabsPresenter();
			if (tabsHost != null)
				tabsHost.Child = this.tabs;
			UpdateTabs();

			InvalidateView(true);
		}

		#endregion

		#region Workbook and worksheet

		/// <summary>
		/// Gets or sets the workbook that the view shows. Its first visible worksheet becomes active.
		/// </summary>
		public Workbook Workbook
		{
			get { return this.workbook; }
			set
			{
				if (this.workbook == value)
					return;

				EndEdit(false);
				if (this.workbook != null)
				{
					this.workbook.WorksheetChanged -= OnWorksheetPropertyChanged;
					this.workbook.Worksheets.CollectionChanged -= OnWorksheetsChanged;
					this.workbook.ActionUndone -= OnWorkbookChanged;
					this.workbook.ActionRedone -= OnWorkbookChanged;
				}

				this.workbook = value;

				if (this.workbook != null)
				{
					this.workbook.WorksheetChanged += OnWorksheetPropertyChanged;
					this.workbook.Worksheets.CollectionChanged += OnWorksheetsChanged;
					this.workbook.ActionUndone += OnWorkbookChanged;
					this.workbook.ActionRedone += OnWorkbookChanged;
				}

				SetActiveWorksheet(this.workbook != null ? this.workbook.Worksheets.FirstOrDefault(w => w.Visible) : null);
				UpdateTabs();
			}
		}

		/// <summary>
		/// Gets or sets the worksheet shown in the view.
		/// </summary>
		public Worksheet ActiveWorksheet
		{
			get { return this.activeWorksheet; }
			set
			{
				if (value != null && value.Workbook != this.workbook)
					throw new ArgumentException("The worksheet does not belong to the view's workbook.");

				SetActiveWorksheet(value);
			}
		}

		void SetActiveWorksheet(Worksheet worksheet)
		{
			if (this.activeWorksheet == worksheet)
				return;

			EndEdit(true);
			CloseValidationList(false);
			if (this.activeWorksheet != null)
				Unsubscribe(this.activeWorksheet);

			this.activeWorksheet = worksheet;
			this.firstColumn = 0;
			this.firstRow = 0;
			this.activeCell = null;
			this.selection.ClearObjects();

			if (worksheet != null)
			{
				Subscribe(worksheet);
				this.firstColumn = Math.Max(0, worksheet.Columns.GetNext(-1));
				this.firstRow = Math.Max(0, worksheet.Rows.GetNext(-1));
				this.activeCell = worksheet.Cells[this.firstColumn, this.firstRow];
				this.selection.Set(this.activeCell.Column, this.activeCell.Row);
			}

			UpdateTabs();
			InvalidateView(true);
			OnActiveWorksheetChanged(EventArgs.Empty);
		}

		void Subscribe(Worksheet worksheet)
		{
			worksheet.CellUpdated += OnWorksheetChanged;
			worksheet.CellsUpdated += OnWorksheetChanged;
			worksheet.CellsCleared += OnWorksheetChanged;
			worksheet.CellStyleChanged += OnWorksheetChanged;
			worksheet.ColumnChanged += OnWorksheetChanged;
			worksheet.RowChanged += OnWorksheetChanged;
			worksheet.ObjectUpdated += OnWorksheetChanged;
			worksheet.ObjectAdded += OnWorksheetChanged;
			worksheet.ObjectRemoved += OnWorksheetChanged;
			worksheet.ObjectChanged += OnWorksheetChanged;
		}

		void Unsubscribe(Worksheet worksheet)
		{
			worksheet.CellUpdated -= OnWorksheetChanged;
			worksheet.CellsUpdated -= OnWorksheetChanged;
			worksheet.CellsCleared -= OnWorksheetChanged;
			worksheet.CellStyleChanged -= OnWorksheetChanged;
			worksheet.ColumnChanged -= OnWorksheetChanged;
			worksheet.RowChanged -= OnWorksheetChanged;
			worksheet.ObjectUpdated -= OnWorksheetChanged;
			worksheet.ObjectAdded -= OnWorksheetChanged;
			worksheet.ObjectRemoved -= OnWorksheetChanged;
			worksheet.ObjectChanged -= OnWorksheetChanged;
		}

		void OnWorksheetChanged(object sender, EventArgs e)
		{
			// Many model events can come from one edit; the view is rebuilt once afterwards.
			InvalidateView(true);
		}

		void OnWorkbookChanged(object sender, EventArgs e)
		{
			InvalidateView(true);
		}

		void OnWorksheetPropertyChanged(object sender, WorksheetChangedEventArgs e)
		{
			if (e.Worksheet == this.activeWorksheet || e.PropertyName == "Name" || e.PropertyName == "Visible")
			{
				UpdateTabs();
				InvalidateView(true);
			}
		}

		void OnWorksheetsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (this.activeWorksheet == null || !this.workbook.Worksheets.Contains(this.activeWorksheet))
				SetActiveWorksheet(this.workbook.Worksheets.FirstOrDefault(w => w.Visible));
			UpdateTabs();
		}

		/// <summary>
		/// One tab per visible worksheet, in workbook order; a click on a tab activates its sheet.
		/// </summary>
		void UpdateTabs()
		{
			if (this.tabs == null)
				return;

			this.tabs.Children.Clear();
			if (this.workbook == null)
				return;

			foreach (Worksheet worksheet in this.workbook.Worksheets)
			{
				if (!worksheet.Visible)
					continue;

				var tab = new WorksheetTab(worksheet);
				if (worksheet == this.activeWorksheet)
					tab.FontWeight = FontWeights.Bold;
				tab.MouseLeftButtonDown += OnTabMouseDown;
				this.tabs.Children.Add(tab);
			}
		}

		void OnTabMouseDown(object sender, MouseButtonEventArgs e)
		{
			var tab = (WorksheetTab)sender;
			Point p = e.GetPosition(this);
			OnWorksheetTabClicked(new WorksheetTabMouseEventArgs(tab, tab.Worksheet, e.ChangedButton, p.X, p.Y, e.ClickCount));
			ActiveWorksheet = tab.Worksheet;
			Focus();
			e.Handled = true;
		}

		#endregion

		#region Updating

		/// <summary>
		/// Schedules an update of the whole view; the updates asked for before it runs are made
		/// once.
		/// </summary>
		internal void InvalidateView(bool forceRebuild)
		{
			this.rebuildPending |= forceRebuild;
			if (this.updatePending)
				return;

			this.updatePending = true;
			Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() => UpdateView()));
		}

		void UpdateView()
		{
			bool force = this.rebuildPending;
			this.updatePending = false;
			this.rebuildPending = false;

			if (this.mainView == null || this.worksheetHost == null)
				return;

			this.mainView.Worksheet = this.activeWorksheet;
			if (this.activeWorksheet == null)
				return;

			this.mainView.FirstColumn = this.firstColumn;
			this.mainView.FirstRow = this.firstRow;
			this.mainView.OriginColumn = this.firstColumn;
			this.mainView.OriginRow = this.firstRow;
			this.worksheetHost.Margin = new Thickness(GroupRowHeaderWidth, GroupColumnHeaderHeight, 0, 0);

			double width = this.worksheetHost.ActualWidth;
			double height = this.worksheetHost.ActualHeight;
			if (width <= 0 || height <= 0)
				return;

			this.mainView.Update(width, height, force);
			this.mainView.UpdateHeaders();
			this.mainView.UpdateAutoFilterButtons(force);
			this.mainView.UpdateActiveControls(false);
			this.mainView.UpdateInplaceSelection();

			UpdateScrollBars();
			UpdateOutlines();
			PlaceEditor();
		}

		protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
		{
			base.OnRenderSizeChanged(sizeInfo);
			InvalidateView(true);
		}

		void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// While another worksheet is being activated, the next view update paints all.
			if (this.mainView != null && this.mainView.Worksheet != null && this.mainView.Worksheet == this.activeWorksheet)
			{
				this.mainView.UpdateSelection();
				this.mainView.UpdateHeaders();
				this.mainView.UpdateObjectSelection();
				this.mainView.UpdateActiveControls(false);
			}

			OnSelectionChanged(EventArgs.Empty);
		}

		void UpdateScrollBars()
		{
			Worksheet worksheet = this.activeWorksheet;
			if (this.horizontalScrollBar != null)
			{
				this.horizontalScrollBar.Minimum = 0;
				this.horizontalScrollBar.Maximum = worksheet.ColumnCount - 1;
				this.horizontalScrollBar.ViewportSize = Math.Max(1, this.mainView.ColumnCount);
				this.horizontalScrollBar.LargeChange = Math.Max(1, this.mainView.ColumnCount - 1);
				this.horizontalScrollBar.SmallChange = 1;
				this.horizontalScrollBar.Value = this.firstColumn;
			}

			if (this.verticalScrollBar != null)
			{
				this.verticalScrollBar.Minimum = 0;
				this.verticalScrollBar.Maximum = worksheet.RowCount - 1;
				this.verticalScrollBar.ViewportSize = Math.Max(1, this.mainView.RowCount);
				this.verticalScrollBar.LargeChange = Math.Max(1, this.mainView.RowCount - 1);
				this.verticalScrollBar.SmallChange = 1;
				this.verticalScrollBar.Value = this.firstRow;
			}
		}

		/// <summary>
		/// Draws the outline bars of the active worksheet from the widths and heights of the
		/// headers that the worksheet view shows.
		/// </summary>
		void UpdateOutlines()
		{
			if (this.PART_ColumnOutlines == null || this.PART_RowOutlines == null)
				return;

			this.PART_ColumnOutlines.Children.Clear();
			this.PART_RowOutlines.Children.Clear();
			this.renderer.Prepare(this.activeWorksheet);

			var columnWidths = new Dictionary<int, double>();
			var rowHeights = new Dictionary<int, double>();
			this.mainView.GetColumnWidths(columnWidths);
			this.mainView.GetRowHeights(rowHeights);

			if (MaxColumnOutlineLevel > 0 && columnWidths.Count > 0)
				this.renderer.PaintColumnOutlines(this.firstColumn, columnWidths.Keys.Max(), columnWidths);
			if (MaxRowOutlineLevel > 0 && rowHeights.Count > 0)
				this.renderer.PaintRowOutlines(this.firstRow, rowHeights.Keys.Max(), rowHeights);
		}

		#endregion

		#region Scrolling

		/// <summary>
		/// Gets or sets the first column shown in the scrolling area.
		/// </summary>
		public int FirstColumn
		{
			get { return this.firstColumn; }
			set
			{
				value = Math.Max(0, Math.Min(value, Constants.MaxColumn - 1));
				if (this.activeWorksheet != null && this.activeWorksheet.Columns.IsHidden(value))
					value = this.activeWorksheet.Columns.GetNext(value);
				if (this.firstColumn == value)
					return;

				this.firstColumn = value;
				InvalidateView(true);
			}
		}

		/// <summary>
		/// Gets or sets the first row shown in the scrolling area.
		/// </summary>
		public int FirstRow
		{
			get { return this.firstRow; }
			set
			{
				value = Math.Max(0, Math.Min(value, Constants.MaxRow - 1));
				if (this.activeWorksheet != null && this.activeWorksheet.Rows.IsHidden(value))
					value = this.activeWorksheet.Rows.GetNext(value);
				if (this.firstRow == value)
					return;

				this.firstRow = value;
				InvalidateView(true);
			}
		}

		void OnHorizontalScroll(object sender, ScrollEventArgs e)
		{
			FirstColumn = (int)Math.Round(e.NewValue);
		}

		void OnVerticalScroll(object sender, ScrollEventArgs e)
		{
			FirstRow = (int)Math.Round(e.NewValue);
		}

		protected override void OnMouseWheel(MouseWheelEventArgs e)
		{
			base.OnMouseWheel(e);
			if (this.activeWorksheet == null)
				return;

			// Three visible rows (or columns with Shift) per notch.
			int steps = -Math.Sign(e.Delta) * 3;
			if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
				FirstColumn = Step(this.activeWorksheet.Columns.GetNext, this.activeWorksheet.Columns.GetPrevious, this.firstColumn, steps);
			else
				FirstRow = Step(this.activeWorksheet.Rows.GetNext, this.activeWorksheet.Rows.GetPrevious, this.firstRow, steps);
			e.Handled = true;
		}

		static int Step(Func<int, int> next, Func<int, int> previous, int index, int steps)
		{
			for (; steps > 0; steps--)
				index = next(index);
			for (; steps < 0; steps++)
				index = Math.Max(0, previous(index));
			return index;
		}

		/// <summary>
		/// Scrolls the view so that the cell is in the scrolling area.
		/// </summary>
		public void EnsureVisible(Cell cell)
		{
			if (cell == null || this.activeWorksheet == null || this.mainView == null || cell.Worksheet != this.activeWorksheet)
				return;

			int column = this.firstColumn;
			int row = this.firstRow;
			if (cell.Column < column)
				column = cell.Column;
			if (cell.Row < row)
				row = cell.Row;

			double width = Math.Max(0, this.worksheetHost.ActualWidth - this.mainView.RowHeaderWidth);
			double height = Math.Max(0, this.worksheetHost.ActualHeight - this.mainView.ColumnHeaderHeight);

			// Scrolls forward until the cell's right (bottom) edge is inside the area, but never past
			// the cell itself.
			while (column < cell.Column &&
				this.mainView.GetCellRectRelativeTo(cell.Column, cell.Row, column, row).Right > width)
				column = this.activeWorksheet.Columns.GetNext(column);
			while (row < cell.Row &&
				this.mainView.GetCellRectRelativeTo(cell.Column, cell.Row, column, row).Bottom > height)
				row = this.activeWorksheet.Rows.GetNext(row);

			FirstColumn = column;
			FirstRow = row;
		}

		/// <summary>
		/// Starts scrolling toward the mouse while a dragging interaction runs outside the cells.
		/// </summary>
		void UpdateAutoScroll(Point p, bool horizontal, bool vertical)
		{
			Rect area = GetCellsArea();
			int dx = 0, dy = 0;
			if (horizontal)
				dx = p.X < area.Left ? -1 : p.X > area.Right ? 1 : 0;
			if (vertical)
				dy = p.Y < area.Top ? -1 : p.Y > area.Bottom ? 1 : 0;

			if (dx == 0 && dy == 0)
			{
				StopAutoScroll();
				return;
			}

			this.autoScrollPoint = p;
			this.autoScrollDirection = new Vector(dx, dy);
			if (this.autoScrollTimer == null)
			{
				this.autoScrollTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(80) };
				this.autoScrollTimer.Tick += OnAutoScrollTick;
				this.autoScrollTimer.Start();
			}
		}

		void OnAutoScrollTick(object sender, EventArgs e)
		{
			if (this.interaction == null || !this.interaction.IsInteracting || this.activeWorksheet == null)
			{
				StopAutoScroll();
				return;
			}

			if (this.autoScrollDirection.X != 0)
				FirstColumn = Step(this.activeWorksheet.Columns.GetNext, this.activeWorksheet.Columns.GetPrevious, this.firstColumn, (int)this.autoScrollDirection.X);
			if (this.autoScrollDirection.Y != 0)
				FirstRow = Step(this.activeWorksheet.Rows.GetNext, this.activeWorksheet.Rows.GetPrevious, this.firstRow, (int)this.autoScrollDirection.Y);

			UpdateView();
			this.interaction.OnMouseMove(this.autoScrollPoint);
		}

		/// <summary>
		/// Stops the automatic scrolling of a dragging interaction.
		/// </summary>
		internal void StopAutoScroll()
		{
			if (this.autoScrollTimer != null)
			{
				this.autoScrollTimer.Stop();
				this.autoScrollTimer = null;
			}
		}

		#endregion

		#region Coordinates

		/// <summary>
		/// The area of the cells (without headers) of the main view, in the view's coordinates.
		/// </summary>
		Rect GetCellsArea()
		{
			if (this.mainView == null)
				return Rect.Empty;

			Point origin = this.mainView.TranslatePoint(new Point(this.mainView.RowHeaderWidth, this.mainView.ColumnHeaderHeight), this);
			return new Rect(origin.X, origin.Y,
				Math.Max(0, this.mainView.ActualWidth - this.mainView.RowHeaderWidth),
				Math.Max(0, this.mainView.ActualHeight - this.mainView.ColumnHeaderHeight));
		}

		/// <summary>
		/// Gets the worksheet view under a point of the workbook view, or null.
		/// </summary>
		internal WorksheetView GetViewAt(Point p)
		{
			if (this.mainView == null || this.mainView.Worksheet == null)
				return null;

			Point local = TranslatePoint(p, this.mainView);
			if (local.X < 0 || local.Y < 0 || local.X > this.mainView.ActualWidth || local.Y > this.mainView.ActualHeight)
				return null;

			return this.mainView;
		}

		/// <summary>
		/// Converts a point of the workbook view to the coordinates of a worksheet view (headers
		/// included).
		/// </summary>
		internal Point ToViewPoint(WorksheetView view, Point p)
		{
			return TranslatePoint(p, view);
		}

		/// <summary>
		/// Converts a rectangle in a worksheet view's cell space (as its GetCellRect gives it) to
		/// the coordinates of that view (headers included).
		/// </summary>
		internal Rect ToViewRect(WorksheetView view, Rect rect)
		{
			rect.Offset(view.RowHeaderWidth, view.ColumnHeaderHeight);
			return rect;
		}

		/// <summary>
		/// Converts a rectangle in a worksheet view's cell space to the workbook view's coordinates.
		/// </summary>
		Rect ToWorkbookRect(WorksheetView view, Rect rect)
		{
			if (rect.IsEmpty)
				return rect;

			rect = ToViewRect(view, rect);
			Point topLeft = view.TranslatePoint(rect.TopLeft, this);
			return new Rect(topLeft, rect.Size);
		}

		/// <summary>
		/// Gets the cell at a point of the workbook view, or null outside the cells.
		/// </summary>
		internal Cell GetCellAt(Point p)
		{
			WorksheetView view = GetViewAt(p);
			return view != null ? view.GetCellAt(TranslatePoint(p, view)) : null;
		}

		/// <summary>
		/// Gets the cell at a point given in a worksheet view's coordinates (headers included).
		/// </summary>
		internal Cell GetCellAt(Point p, WorksheetView view)
		{
			return view.GetCellAt(p);
		}

		/// <summary>
		/// Gets the cell at a point of the workbook view; outside the cells, the nearest one.
		/// </summary>
		internal Cell GetNearestCellAt(Point p)
		{
			if (this.mainView == null || this.mainView.Worksheet == null)
				return null;

			return this.mainView.GetNearestCellAt(TranslatePoint(p, this.mainView));
		}

		/// <summary>
		/// Gets the column at an x coordinate of the workbook view, or -1.
		/// </summary>
		internal int ColumnFromPoint(double x)
		{
			if (this.mainView == null)
				return -1;

			return this.mainView.ColumnFromPoint(TranslatePoint(new Point(x, 0), this.mainView).X);
		}

		/// <summary>
		/// Gets the row at a y coordinate of the workbook view, or -1.
		/// </summary>
		internal int RowFromPoint(double y)
		{
			if (this.mainView == null)
				return -1;

			return this.mainView.RowFromPoint(TranslatePoint(new Point(0, y), this.mainView).Y);
		}

		/// <summary>
		/// Gets the bounds of a cell of a worksheet view in the workbook view's coordinates.
		/// </summary>
		internal Rect GetCellRect(int column, int row, WorksheetView view)
		{
			return ToWorkbookRect(view, view.GetCellRect(column, row));
		}

		/// <summary>
		/// Gets the bounds of a cell relative to another cell of a worksheet view, in the view's
		/// cell space.
		/// </summary>
		internal Rect GetCellRectRelativeTo(int column, int row, int relativeColumn, int relativeRow, WorksheetView view)
		{
			return view.GetCellRectRelativeTo(column, row, relativeColumn, relativeRow);
		}

		/// <summary>
		/// Gets the bounds of a range of the main view in the workbook view's coordinates.
		/// </summary>
		internal Rect GetRangeRect(int left, int top, int right, int bottom)
		{
			if (this.mainView == null)
				return Rect.Empty;

			return ToWorkbookRect(this.mainView, this.mainView.GetRangeRect(left, top, right, bottom));
		}

		/// <summary>
		/// Gets the bounds of a range relative to the origin cell of a worksheet view, in that
		/// view's coordinates (as ToViewRect gives them).
		/// </summary>
		internal Rect GetRangeRect(int left, int top, int right, int bottom, WorksheetView view)
		{
			Rect first = view.GetCellRectRelativeTo(left, top, view.OriginColumn, view.OriginRow);
			Rect last = view.GetCellRectRelativeTo(right, bottom, view.OriginColumn, view.OriginRow);
			first.Union(last);
			return ToViewRect(view, first);
		}

		/// <summary>
		/// Gets the bounds of an object in a worksheet view's cell space.
		/// </summary>
		internal Rect GetObjectRect(InteractiveObject obj, WorksheetView view)
		{
			return view.GetObjectRect(obj);
		}

		/// <summary>
		/// Gets the topmost drawing object at a point of the workbook view, or null.
		/// </summary>
		internal InteractiveObject GetObjectAt(double x, double y)
		{
			if (this.activeWorksheet == null || this.mainView == null)
				return null;

			var p = new Point(x, y);
			foreach (InteractiveObject obj in this.activeWorksheet.Drawing.Objects.Reverse())
			{
				if (!IsObjectShown(obj))
					continue;

				Rect rect = ToWorkbookRect(this.mainView, this.mainView.GetObjectRect(obj));
				// The handles stand half outside the object and are part of it.
				rect.Inflate(this.AdjustmentHandleSize / 2, this.AdjustmentHandleSize / 2);
				if (rect.Contains(p))
					return obj;
			}

			return null;
		}

		static bool IsObjectShown(InteractiveObject obj)
		{
			var annotation = obj as CellAnnotation;
			return annotation == null || annotation.ShowAlways;
		}

		/// <summary>
		/// The handle of an object under a point: 0 to 7 the resize handles (corners clockwise from
		/// top left, then the edge middles top, right, bottom, left), 8 the body, -1 none.
		/// </summary>
		int HitTestObjectHandle(InteractiveObject obj, Point p)
		{
			Rect rect = ToWorkbookRect(this.mainView, this.mainView.GetObjectRect(obj));
			if (this.selection.ContainsObject(obj) && !obj.Locked)
			{
				Point center = rect.GetCenter();
				Point[] handles =
				{
					rect.TopLeft, rect.TopRight, rect.BottomRight, rect.BottomLeft,
					new Point(center.X, rect.Top), new Point(rect.Right, center.Y),
					new Point(center.X, rect.Bottom), new Point(rect.Left, center.Y)
				};
				double half = this.AdjustmentHandleSize / 2 + 1;
				for (int i = 0; i < handles.Length; i++)
				{
					if (Math.Abs(p.X - handles[i].X) <= half && Math.Abs(p.Y - handles[i].Y) <= half)
						return i;
				}
			}

			return rect.Contains(p) ? 8 : -1;
		}

		/// <summary>
		/// Gets the width of the outline bar beside the row headers.
		/// </summary>
		internal int GroupRowHeaderWidth
		{
			get
			{
				int max = MaxRowOutlineLevel;
				return max > 0 ? max * 13 + 2 * 2 : 0;
			}
		}

		/// <summary>
		/// Gets the height of the outline bar above the column headers.
		/// </summary>
		internal int GroupColumnHeaderHeight
		{
			get
			{
				int max = MaxColumnOutlineLevel;
				return max > 0 ? max * 13 + 2 * 2 : 0;
			}
		}

		/// <summary>
		/// Gets the number of row outline lanes: the deepest level plus one, 0 without outlines.
		/// </summary>
		internal int MaxRowOutlineLevel
		{
			get
			{
				if (this.activeWorksheet == null)
					return 0;

				int max = this.activeWorksheet.Styles.GetRowRegions().DefaultIfEmpty().Max(r =>
					r == null ? 0 : ((RowStyle)r.Data).OutlineLevel ?? 0);
				return max > 0 ? max + 1 : 0;
			}
		}

		/// <summary>
		/// Gets the number of column outline lanes: the deepest level plus one, 0 without outlines.
		/// </summary>
		internal int MaxColumnOutlineLevel
		{
			get
			{
				if (this.activeWorksheet == null)
					return 0;

				int max = this.activeWorksheet.Styles.GetColumnRegions().DefaultIfEmpty().Max(r =>
					r == null ? 0 : ((ColumnStyle)r.Data).OutlineLevel ?? 0);
				return max > 0 ? max + 1 : 0;
			}
		}

		/// <summary>
		/// Gets the distance from the view's left edge to the first cell column.
		/// </summary>
		internal double EffectiveRowHeaderWidth
		{
			get { return GroupRowHeaderWidth + (this.mainView != null ? this.mainView.RowHeaderWidth : 0); }
		}

		/// <summary>
		/// Gets the distance from the view's top edge to the first cell row.
		/// </summary>
		internal double EffectiveColumnHeaderHeight
		{
			get { return GroupColumnHeaderHeight + (this.mainView != null ? this.mainView.ColumnHeaderHeight : 0); }
		}

		/// <summary>
		/// The frozen panes are not split off in this view; they scroll with the rest.
		/// </summary>
		internal double GetFrozenColumnWidth()
		{
			return 0;
		}

		internal double GetFrozenRowHeight()
		{
			return 0;
		}

		#endregion

		#region Outlines

		/// <summary>
		/// Gets or sets the largest size of the plus/minus buttons of the column outlines.
		/// </summary>
		internal double ColumnOutlineButtonSize { get; set; }

		/// <summary>
		/// Expands the column groups below a level and collapses those at or above it.
		/// </summary>
		public void ToggleColumnOutline(int level)
		{
			if (this.activeWorksheet == null)
				return;

			using (this.activeWorksheet.TrackChanges())
				ToggleColumnOutline(level, this.activeWorksheet.GetColumnRootOutlines());
			InvalidateView(true);
		}

		void ToggleColumnOutline(int level, IEnumerable<Outline> outlines)
		{
			Worksheet worksheet = this.activeWorksheet;
			foreach (var outline in outlines)
			{
				if (outline.OutlineLevel < level)
				{
					if (outline.End < worksheet.Columns.Count - 1)
						worksheet.Columns[outline.End + 1].IsCollapsedInternal = false;
					worksheet.ExpandColumnOutline(outline);
					ToggleColumnOutline(level, outline.SubOutlines);
				}
				else
				{
					if (outline.End < worksheet.Columns.Count - 1)
						worksheet.Columns[outline.End + 1].IsCollapsedInternal = true;
					worksheet.Columns[outline.Start, outline.End].IsHidden = true;
				}
			}
		}

		/// <summary>
		/// Expands the row groups below a level and collapses those at or above it.
		/// </summary>
		public void ToggleRowOutline(int level)
		{
			if (this.activeWorksheet == null)
				return;

			using (this.activeWorksheet.TrackChanges())
				ToggleRowOutline(level, this.activeWorksheet.GetRowRootOutlines());
			InvalidateView(true);
		}

		void ToggleRowOutline(int level, IEnumerable<Outline> outlines)
		{
			Worksheet worksheet = this.activeWorksheet;
			foreach (var outline in outlines)
			{
				if (outline.OutlineLevel < level)
				{
					if (outline.End < worksheet.Rows.Count - 1)
						worksheet.Rows[outline.End + 1].IsCollapsedInternal = false;
					worksheet.ExpandRowOutline(outline);
					ToggleRowOutline(level, outline.SubOutlines);
				}
				else
				{
					if (outline.End < worksheet.Rows.Count - 1)
						worksheet.Rows[outline.End + 1].IsCollapsedInternal = true;
					worksheet.Rows[outline.Start, outline.End].IsHidden = true;
				}
			}
		}

		internal void RaiseColumnGroupExpanded(int column)
		{
			if (ColumnGroupExpanded != null)
				ColumnGroupExpanded(this, new ColumnEventArgs(this.activeWorksheet.Columns[column]));
		}

		internal void RaiseColumnGroupCollapsed(int column)
		{
			if (ColumnGroupCollapsed != null)
				ColumnGroupCollapsed(this, new ColumnEventArgs(this.activeWorksheet.Columns[column]));
		}

		internal void RaiseRowGroupExpanded(int row)
		{
			if (RowGroupExpanded != null)
				RowGroupExpanded(this, new RowEventArgs(this.activeWorksheet.Rows[row]));
		}

		internal void RaiseRowGroupCollapsed(int row)
		{
			if (RowGroupCollapsed != null)
				RowGroupCollapsed(this, new RowEventArgs(this.activeWorksheet.Rows[row]));
		}

		#endregion

		#region Selection and active cell

		/// <summary>
		/// Gets the selection of the active worksheet.
		/// </summary>
		public Selection Selection
		{
			get { return this.selection; }
		}

		/// <summary>
		/// Gets the active cell.
		/// </summary>
		public Cell ActiveCell
		{
			get { return this.activeCell; }
		}

		/// <summary>
		/// The active cell as the view edits it: the top-left cell of its merged area.
		/// </summary>
		internal Cell EffectiveActiveCell
		{
			get
			{
				if (this.activeCell == null)
					return null;

				CellRange merged = this.activeWorksheet.GetMergedCell(this.activeCell);
				return merged != null ? this.activeWorksheet.Cells[merged.Left, merged.Top] : this.activeCell;
			}
		}

		/// <summary>
		/// Makes a cell active without changing the selection.
		/// </summary>
		internal void SetActiveCellDirect(Cell cell)
		{
			if (cell == null || cell == this.activeCell)
				return;

			EndEdit(true);
			CloseValidationList(false);
			this.activeCell = cell;
			if (this.mainView != null && this.mainView.Worksheet != null)
			{
				this.mainView.UpdateSelection();
				this.mainView.UpdateActiveControls(false);
			}
			OnActiveCellChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Sets the selection while it is dragged out.
		/// </summary>
		internal void UpdateCellSelection(int left, int top, int right, int bottom)
		{
			this.selection.Set(Math.Min(left, right), Math.Min(top, bottom), Math.Max(left, right), Math.Max(top, bottom));
		}

		/// <summary>
		/// Sets the selection to a cell with the merged areas it touches.
		/// </summary>
		internal void UpdateCellSelection(Cell cell)
		{
			if (cell == null)
				return;

			CellRef range = cell.Worksheet.UnionMergedCells(cell.Column, cell.Row, cell.Column, cell.Row);
			this.selection.Set(range.Left, range.Top, range.Right, range.Bottom);
		}

		/// <summary>
		/// Sets the selection to a range; the active cell moves into it when outside.
		/// </summary>
		internal void SetCellSelection(int left, int top, int right, int bottom)
		{
			if (this.activeCell == null ||
				this.activeCell.Column < left || this.activeCell.Column > right ||
				this.activeCell.Row < top || this.activeCell.Row > bottom)
				SetActiveCellDirect(this.activeWorksheet.Cells[left, top]);
			this.selection.Set(left, top, right, bottom);
		}

		/// <summary>
		/// Gets or sets the brush that shades the selected cells.
		/// </summary>
		public Brush SelectionBrush { get; set; }

		/// <summary>
		/// Gets or sets the brush of the outline shown while the fill handle is dragged.
		/// </summary>
		public Brush AutoFillIndicatorBrush { get; set; }

		/// <summary>
		/// Gets or sets the brush of the outline shown while cells are moved.
		/// </summary>
		public Brush CellMoveIndicatorBrush { get; set; }

		/// <summary>
		/// Gets or sets the background of the handles of a selected object.
		/// </summary>
		public Brush AdjustmentHandleBackground { get; set; }

		/// <summary>
		/// Gets or sets the border brush of the handles of a selected object.
		/// </summary>
		public Brush AdjustmentHandleBorderBrush { get; set; }

		/// <summary>
		/// Gets or sets the side of the handles of a selected object.
		/// </summary>
		public double AdjustmentHandleSize { get; set; }

		/// <summary>
		/// Gets or sets whether the fill handle of the selection can be dragged.
		/// </summary>
		public bool AllowAutoFill { get; set; }

		/// <summary>
		/// Gets or sets whether the selection can be moved by its border.
		/// </summary>
		public bool AllowMoveCells { get; set; }

		/// <summary>
		/// Gets or sets whether cells with a background have their grid lines drawn.
		/// </summary>
		public bool DrawFilledCellBorders { get; set; }

		/// <summary>
		/// Gets or sets whether headers mark hidden neighbours.
		/// </summary>
		public bool ShowHiddenHeaderIndicators { get; set; }

		/// <summary>
		/// Gets the brush of a cell range referenced by the formula being edited; the colors repeat
		/// every ten ranges.
		/// </summary>
		internal static Brush GetCellRangeBrush(int colorIndex)
		{
			Color color = CellRangeColors[colorIndex % CellRangeColors.Length];
			var brush = new SolidColorBrush(color);
			brush.Freeze();
			return brush;
		}

		internal static readonly Color[] CellRangeColors = new Color[]
		{
			Colors.DarkOrange,
			Colors.MediumSlateBlue,
			Colors.Olive,
			Colors.Teal,
			Colors.Crimson,
			Colors.Sienna,
			Colors.DarkSlateBlue,
			Colors.MediumOrchid,
			Colors.DarkGoldenrod,
			Colors.ForestGreen
		};

		/// <summary>
		/// Gets the style that cells without one of their own show.
		/// </summary>
		public static IStyle DefaultWorkbookStyle
		{
			get { return Wpf.Style.DefaultStyle; }
		}

		#endregion

		#region Indicators

		internal void ShowAutoFillIndicator(CellRef range)
		{
			if (this.mainView != null)
				this.mainView.ShowAutoFillIndicator(range);
		}

		internal void HideAutoFillIndicator()
		{
			if (this.mainView != null)
				this.mainView.HideAutoFillIndicator();
		}

		internal void ShowCellMoveIndicator(CellRef range)
		{
			if (this.mainView != null)
				this.mainView.ShowCellMoveIndicator(range);
		}

		internal void HideCellMoveIndicator()
		{
			if (this.mainView != null)
				this.mainView.HideCellMoveIndicator();
		}

		#endregion

		#region Objects

		internal bool RaiseObjectSelecting(InteractiveObject obj, Point p)
		{
			var args = new ObjectValidationEventArgs(obj);
			if (ObjectSelecting != null)
				ObjectSelecting(this, args);
			return !args.Cancel;
		}

		internal void RaiseObjectSelected(InteractiveObject obj)
		{
			if (ObjectSelected != null)
				ObjectSelected(this, new ObjectEventArgs(obj));
		}

		internal void RaiseObjectDeselected(InteractiveObject obj)
		{
			if (ObjectDeselected != null)
				ObjectDeselected(this, new ObjectEventArgs(obj));
		}

		/// <summary>
		/// Asks the handlers whether an object may be moved or resized; false cancels the drag.
		/// </summary>
		internal bool RaiseObjectModifying(InteractiveObject obj, WorkbookControllerMoveObjectsInCell state, bool starting)
		{
			var args = new ObjectValidationEventArgs(obj);
			if (ObjectModifying != null)
				ObjectModifying(this, args);
			return !args.Cancel;
		}

		internal void RaiseObjectModifyCancelled(InteractiveObject obj, WorkbookControllerMoveObjectsInCell state)
		{
			UpdateObject(obj);
			if (ObjectModifyCancelled != null)
				ObjectModifyCancelled(this, new ObjectEventArgs(obj));
		}

		internal void RaiseObjectModified(InteractiveObject obj, Point point, AdjustmentHandles handle)
		{
			UpdateObject(obj);
			if (ObjectModified != null)
				ObjectModified(this, new ObjectEventArgs(obj));
		}

		/// <summary>
		/// Whether an object can be moved and resized by the mouse.
		/// </summary>
		internal bool CanModifyObject(InteractiveObject obj)
		{
			return !obj.Locked;
		}

		/// <summary>
		/// Redraws one object where its bounds are now.
		/// </summary>
		internal void UpdateObject(InteractiveObject obj)
		{
			if (this.mainView != null && this.worksheetHost != null)
				this.mainView.UpdateObject(obj, this.worksheetHost.ActualWidth, this.worksheetHost.ActualHeight);
		}

		#endregion

		#region Validation list

		/// <summary>
		/// Gets or sets whether the list of the active cell's validation is open.
		/// </summary>
		public bool IsValidationListOpened
		{
			get { return (bool)GetValue(IsValidationListOpenedProperty); }
			set { SetValue(IsValidationListOpenedProperty, value); }
		}

		/// <summary>
		/// Opens the list of the active cell's validation under the cell; a pick writes the value
		/// into the cell.
		/// </summary>
		internal void OpenValidationList(WorksheetView view)
		{
			Cell cell = EffectiveActiveCell;
			IValidation validation = cell != null ? cell.GetValidation() : null;
			if (validation == null || validation.Type != ValidationType.List)
			{
				IsValidationListOpened = false;
				return;
			}

			if (this.validationPopup == null)
			{
				this.validationList = new ListBox { MinWidth = 60, MaxHeight = 200 };
				this.validationList.MouseLeftButtonUp += (s, e) => CloseValidationList(true);
				this.validationList.KeyDown += (s, e) =>
				{
					if (e.Key == Key.Enter || e.Key == Key.Escape)
					{
						CloseValidationList(e.Key == Key.Enter);
						e.Handled = true;
					}
				};
				this.validationPopup = new Popup { Child = this.validationList, StaysOpen = false, Placement = PlacementMode.Bottom };
				this.validationPopup.Closed += (s, e) => IsValidationListOpened = false;
			}

			var items = Validator.GetValidationList(validation, this.workbook, cell);
			if (validation.SortListEntries)
				items.Sort(StringComparer.CurrentCulture);
			this.validationList.ItemsSource = items;
			this.validationList.SelectedItem = cell.GetDisplayValue();

			Rect rect = view.GetActiveCellRect();
			this.validationPopup.PlacementTarget = view;
			this.validationPopup.PlacementRectangle = ToViewRect(view, rect);
			this.validationPopup.IsOpen = true;
			IsValidationListOpened = true;
			this.validationList.Focus();
		}

		/// <summary>
		/// Closes the validation list; with accept, its selected item becomes the cell's value.
		/// </summary>
		internal void CloseValidationList(bool accept)
		{
			if (this.validationPopup == null || !this.validationPopup.IsOpen)
			{
				IsValidationListOpened = false;
				return;
			}

			string item = this.validationList.SelectedItem as string;
			this.validationPopup.IsOpen = false;
			IsValidationListOpened = false;

			Cell cell = EffectiveActiveCell;
			if (accept && item != null && cell != null)
			{
				using (this.activeWorksheet.TrackChanges())
					((IInplaceEditable)cell).SetEditedText(item);
			}
			Focus();
		}

		#endregion

		#region In-place editing

		/// <summary>
		/// Gets whether a cell is being edited in place.
		/// </summary>
		public bool IsEditing
		{
			get { return this.editor != null; }
		}

		/// <summary>
		/// Starts editing the active cell in place; text, when given, replaces its content.
		/// </summary>
		public void BeginEdit(string text)
		{
			Cell cell = EffectiveActiveCell;
			if (cell == null || this.editorLayer == null || this.editor != null)
				return;

			EnsureVisible(cell);
			UpdateView();

			this.editedCell = cell;
			this.editor = new FormulaTextBox(this.workbook, CellRangeColors);
			this.editor.Text = text ?? ((IInplaceEditable)cell).GetTextToEdit();
			this.editor.Background = Brushes.White;
			this.editor.PreviewKeyDown += OnEditorKeyDown;
			this.editor.Changed += OnEditorChanged;
			this.editor.PreviewTextInput += (s, e) => ResetInplaceRange();
			this.editorLayer.Children.Add(this.editor);
			PlaceEditor();

			// A box just added may not take the focus before it is laid out; it takes it when
			// loaded then.
			this.editor.Loaded += (s, e) => ((UIElement)s).Focus();
			this.editor.Focus();
			this.editor.Select(this.editor.Text.Length, 0);
		}

		/// <summary>
		/// Ends the in-place editing; with accept, the edited text becomes the cell's data.
		/// </summary>
		public void EndEdit(bool accept)
		{
			if (this.editor == null)
				return;

			FormulaTextBox editor = this.editor;
			Cell cell = this.editedCell;
			this.editor = null;
			this.editedCell = null;
			ResetInplaceRange();
			this.inplaceFormulaCellRefs = null;
			editor.Done();
			this.editorLayer.Children.Remove(editor);

			if (accept && cell != null)
			{
				using (cell.Worksheet.TrackChanges())
					((IInplaceEditable)cell).SetEditedText(editor.Text);
			}

			if (this.mainView != null && this.mainView.Worksheet != null)
				this.mainView.UpdateInplaceSelection();
			Focus();
		}

		void PlaceEditor()
		{
			if (this.editor == null || this.mainView == null)
				return;

			Rect rect = this.mainView.GetActiveCellRect();
			rect = ToViewRect(this.mainView, rect);
			Canvas.SetLeft(this.editor, rect.X + 1);
			Canvas.SetTop(this.editor, rect.Y + 1);
			this.editor.MinWidth = Math.Max(0, rect.Width - 1);
			this.editor.Height = Math.Max(0, rect.Height - 1);
		}

		void OnEditorChanged(object sender, EventArgs e)
		{
			if (this.editor != null)
				this.inplaceFormulaCellRefs = this.editor.CellRefs;
		}

		void OnEditorKeyDown(object sender, KeyEventArgs e)
		{
			switch (e.Key)
			{
				case Key.Enter:
					EndEdit(true);
					MoveActiveCell(0, (Keyboard.Modifiers & ModifierKeys.Shift) != 0 ? -1 : 1, false);
					e.Handled = true;
					break;

				case Key.Tab:
					EndEdit(true);
					MoveActiveCell((Keyboard.Modifiers & ModifierKeys.Shift) != 0 ? -1 : 1, 0, false);
					e.Handled = true;
					break;

				case Key.Escape:
					EndEdit(false);
					e.Handled = true;
					break;
			}
		}

		/// <summary>
		/// Whether a press on the cells picks a range for the formula being edited: the editor
		/// holds a formula and its caret follows an operator, a separator or an opening bracket.
		/// </summary>
		bool IsPickingRange
		{
			get
			{
				if (this.editor == null)
					return false;

				string text = this.editor.Text;
				if (!Utilities.IsFormula(text))
					return false;

				if (this.inplaceRangeOriginCell != null)
					return true;

				int caret = this.editor.SelectionStart;
				char before = caret > 0 && caret <= text.Length ? text[caret - 1] : '=';
				return "=+-*/^&(,;:<>".IndexOf(before) >= 0;
			}
		}

		/// <summary>
		/// Gets the range picked for the formula being edited, or null.
		/// </summary>
		internal CellRef InplaceRangeCurrent
		{
			get { return this.inplaceRangeCurrent; }
		}

		/// <summary>
		/// Gets the cell where the range picking started, or null.
		/// </summary>
		internal Cell InplaceRangeOriginCell
		{
			get { return this.inplaceRangeOriginCell; }
		}

		/// <summary>
		/// Gets the cell references of the formula being edited, with their color indexes.
		/// </summary>
		internal Dictionary<CellRef, int> InplaceFormulaCellRefs
		{
			get { return this.inplaceFormulaCellRefs; }
		}

		/// <summary>
		/// Writes a picked range into the formula being edited; later picks replace the text the
		/// first one inserted.
		/// </summary>
		internal void SetInplaceRange(CellRef newRange, Cell newActiveCell)
		{
			if (this.editor == null)
				return;

			newRange = newRange.ToRelativeAndLocal();
			if (object.Equals(this.inplaceRangeOriginCell, newActiveCell) && object.Equals(this.inplaceRangeCurrent, newRange))
				return;

			if (this.inplaceRangeOriginCell == null)
			{
				this.inplaceRangeStart = this.editor.SelectionStart;
			}
			else
			{
				this.editor.SelectionStart = this.inplaceRangeStart;
				this.editor.SelectionLength = this.inplaceRangeLength;
			}

			string rangeText = newRange.ToString();
			this.editor.SelectedText = rangeText;
			this.inplaceRangeLength = rangeText.Length;
			this.editor.SelectionStart = this.inplaceRangeStart + rangeText.Length;

			this.inplaceRangeOriginCell = newActiveCell;
			this.inplaceRangeCurrent = newRange;
			if (this.mainView != null)
				this.mainView.UpdateInplaceSelection();
		}

		void ResetInplaceRange()
		{
			this.inplaceRangeOriginCell = null;
			this.inplaceRangeCurrent = null;
		}

		#endregion

		#region Mouse

		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			base.OnMouseDown(e);
			if (this.activeWorksheet == null || this.mainView == null)
				return;

			if (this.editor == null || !this.editor.IsKeyboardFocusWithin)
				Focus();

			if (this.interaction != null && this.interaction.IsInteracting)
				return;

			Point p = e.GetPosition(this);
			this.mouseDownPoint = p;
			this.mouseDownClicks = e.ClickCount;

			// A double click on a cell edits it.
			if (e.ChangedButton == MouseButton.Left && e.ClickCount == 2 && this.editor == null &&
				GetObjectAt(p.X, p.Y) == null && GetCellAt(p) != null)
			{
				BeginEdit(null);
				e.Handled = true;
				return;
			}

			this.interaction = HitTest(p);
			if (this.interaction != null)
			{
				this.interaction.OnMouseDown(p, e.ChangedButton);
				if (!this.interaction.IsInteracting)
					this.interaction = null;
			}

			UpdateInteractionCursor(p);
			e.Handled = true;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (this.activeWorksheet == null)
				return;

			Point p = e.GetPosition(this);
			if (this.interaction != null && this.interaction.IsInteracting)
			{
				this.interaction.OnMouseMove(p);
				if (this.interaction != null && this.interaction.SupportsAutoScroll())
					UpdateAutoScroll(p, this.interaction.SupportsHorizontalAutoScroll(), this.interaction.SupportsVerticalAutoScroll());
			}

			UpdateInteractionCursor(p);
		}

		protected override void OnMouseUp(MouseButtonEventArgs e)
		{
			base.OnMouseUp(e);
			if (this.activeWorksheet == null)
				return;

			Point p = e.GetPosition(this);
			Interaction interaction = this.interaction;
			this.interaction = null;
			if (interaction != null && interaction.IsInteracting)
				interaction.OnMouseUp(p, e.ChangedButton);
			StopAutoScroll();

			RaiseClickEvents(p, e.ChangedButton);
			UpdateInteractionCursor(p);
		}

		protected override void OnLostMouseCapture(MouseEventArgs e)
		{
			base.OnLostMouseCapture(e);
			Interaction interaction = this.interaction;
			if (interaction != null && interaction.IsInteracting && !IsMouseCaptured)
			{
				this.interaction = null;
				interaction.OnCancel();
			}
		}

		void RaiseClickEvents(Point p, MouseButton button)
		{
			if (Math.Abs(p.X - this.mouseDownPoint.X) > 2 || Math.Abs(p.Y - this.mouseDownPoint.Y) > 2)
				return;

			if (p.Y <= EffectiveColumnHeaderHeight && p.X > EffectiveRowHeaderWidth)
			{
				int column = ColumnFromPoint(p.X);
				if (column != -1 && ColumnClicked != null)
					ColumnClicked(this, new ColumnMouseEventArgs(this.activeWorksheet.Columns[column], button, p.X, p.Y, this.mouseDownClicks));
				return;
			}

			InteractiveObject obj = GetObjectAt(p.X, p.Y);
			if (obj != null && ObjectClicked != null)
				ObjectClicked(this, new ObjectMouseEventArgs(obj, button, p.X, p.Y, this.mouseDownClicks));
		}

		/// <summary>
		/// Picks the interaction that a press at a point starts: the range of a formula being
		/// edited, a selected header strip, an object, the fill handle, the selection's border (a
		/// move) or else a cell selection.
		/// </summary>
		Interaction HitTest(Point p)
		{
			WorksheetView view = GetViewAt(p);
			if (view == null)
				return null;

			Cell nearest = GetNearestCellAt(p);
			if (nearest == null)
				return null;

			if (IsPickingRange)
				return new InplaceRangeSelectionInteraction(this, view, nearest);

			EndEdit(true);

			// Over the headers a press always selects rows or columns.
			Point local = TranslatePoint(p, view);
			if (local.X <= view.RowHeaderWidth || local.Y <= view.ColumnHeaderHeight)
				return new SelectionInteraction(this, view, nearest);

			InteractiveObject obj = GetObjectAt(p.X, p.Y);
			if (obj != null)
			{
				int handle = HitTestObjectHandle(obj, p);
				if (handle >= 0)
					return new ObjectInteraction(this, view, obj, handle);
			}

			if (this.selection.Objects.Count > 0)
				this.selection.ClearObjects();

			if (this.AllowAutoFill && this.selection.Ranges.Count == 1)
			{
				CellRef range = this.selection.Ranges[0];
				Rect rect = GetRangeRect(range.Left, range.Top, range.Right, range.Bottom);
				var handleRect = new Rect(rect.Right - 3, rect.Bottom - 3, 6, 6);
				if (handleRect.Contains(p))
					return new AutoFillInteraction(this, view, range);
			}

			if (this.AllowMoveCells && this.selection.Ranges.Count == 1)
			{
				CellRef range = this.selection.Ranges[0];
				Rect outer = GetRangeRect(range.Left, range.Top, range.Right, range.Bottom);
				Rect inner = outer;
				outer.Inflate(3, 3);
				inner.Inflate(-3, -3);
				if (outer.Contains(p) && !inner.Contains(p))
					return new CellMoveInteraction(this, view, nearest);
			}

			return new SelectionInteraction(this, view, nearest);
		}

		/// <summary>
		/// Sets the cursor that the running interaction, or the one a press would start, asks for.
		/// </summary>
		internal void UpdateInteractionCursor(Point p)
		{
			CursorHint hint = CursorHint.DontChange;
			if (this.interaction != null && this.interaction.IsInteracting)
				hint = this.interaction.GetCursorHint(p);
			else if (GetViewAt(p) != null)
			{
				InteractiveObject obj = GetObjectAt(p.X, p.Y);
				if (obj != null && this.selection.ContainsObject(obj))
				{
					int handle = HitTestObjectHandle(obj, p);
					hint = handle == 0 || handle == 2 ? CursorHint.DiagonalResize :
						handle == 1 || handle == 3 ? CursorHint.CounterDiagonalResize :
						handle == 4 || handle == 6 ? CursorHint.VerticalResize :
						handle == 5 || handle == 7 ? CursorHint.HorizontalResize : CursorHint.Move;
				}
				else
				{
					Cell cell = GetCellAt(p);
					hint = cell != null && cell.Hyperlink != null ? CursorHint.Hyperlink : CursorHint.Pointer;
				}
			}
			else
				hint = CursorHint.Pointer;

			if (hint != CursorHint.DontChange)
				Cursor = GetCursor(hint);
		}

		static Cursor GetCursor(CursorHint hint)
		{
			switch (hint)
			{
				case CursorHint.Disallow: return Cursors.No;
				case CursorHint.Move: return Cursors.SizeAll;
				case CursorHint.HorizontalResize: return Cursors.SizeWE;
				case CursorHint.VerticalResize: return Cursors.SizeNS;
				case CursorHint.DiagonalResize: return Cursors.SizeNWSE;
				case CursorHint.CounterDiagonalResize: return Cursors.SizeNESW;
				case CursorHint.HorizontalSplit: return Cursors.SizeNS;
				case CursorHint.VerticalSplit: return Cursors.SizeWE;
				case CursorHint.AutoFill: return Cursors.Cross;
				case CursorHint.Hyperlink: return Cursors.Hand;
				default: return Cursors.Arrow;
			}
		}

		internal void RaiseHyperlinkClicked(Cell cell)
		{
			if (HyperlinkClicked != null)
				HyperlinkClicked(this, new CellEventArgs(cell));
		}

		#endregion

		#region Keyboard

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Handled || this.activeWorksheet == null || this.activeCell == null || this.editor != null)
				return;

			bool shift = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
			bool control = (Keyboard.Modifiers & ModifierKeys.Control) != 0;
			e.Handled = true;
			switch (e.Key)
			{
				case Key.Left: MoveActiveCell(-1, 0, shift); break;
				case Key.Right: MoveActiveCell(1, 0, shift); break;
				case Key.Up: MoveActiveCell(0, -1, shift); break;
				case Key.Down:
					if ((Keyboard.Modifiers & ModifierKeys.Alt) != 0)
						OpenValidationList(this.mainView);
					else
						MoveActiveCell(0, 1, shift);
					break;
				case Key.Tab: MoveActiveCell(shift ? -1 : 1, 0, false); break;
				case Key.Enter: MoveActiveCell(0, shift ? -1 : 1, false); break;
				case Key.PageDown: MoveActiveCell(0, Math.Max(1, this.mainView.RowCount - 1), shift); break;
				case Key.PageUp: MoveActiveCell(0, -Math.Max(1, this.mainView.RowCount - 1), shift); break;
				case Key.Home:
					MoveTo(control ? this.activeWorksheet.Cells[0, 0] : this.activeWorksheet.Cells[0, this.activeCell.Row], shift);
					break;
				case Key.F2: BeginEdit(null); break;
				case Key.Delete: ClearSelection(); break;
				case Key.Escape: this.selection.ClearObjects(); break;
				case Key.Z:
					if (control) this.workbook.Undo(); else e.Handled = false;
					break;
				case Key.Y:
					if (control) this.workbook.Redo(); else e.Handled = false;
					break;
				case Key.A:
					if (control) this.selection.SelectAll(); else e.Handled = false;
					break;
				default:
					e.Handled = false;
					break;
			}
		}

		protected override void OnTextInput(TextCompositionEventArgs e)
		{
			base.OnTextInput(e);
			if (e.Handled || this.editor != null || this.activeCell == null || string.IsNullOrEmpty(e.Text) || char.IsControl(e.Text[0]))
				return;

			// Typing on a cell replaces its content.
			BeginEdit(e.Text);
			e.Handled = true;
		}

		/// <summary>
		/// Moves the active cell by visible columns and rows; with extend, the selection grows from
		/// the active cell to the moved corner instead.
		/// </summary>
		void MoveActiveCell(int columns, int rows, bool extend)
		{
			Worksheet worksheet = this.activeWorksheet;
			Cell from = extend && this.selectionCorner != null && this.selectionCorner.Worksheet == worksheet ? this.selectionCorner : this.activeCell;
			CellRange merged = worksheet.GetMergedCell(from);
			int column = from.Column;
			int row = from.Row;
			if (merged != null && !extend)
			{
				column = columns > 0 ? merged.Right : columns < 0 ? merged.Left : column;
				row = rows > 0 ? merged.Bottom : rows < 0 ? merged.Top : row;
			}

			column = Step(worksheet.Columns.GetNext, worksheet.Columns.GetPrevious, column, columns);
			row = Step(worksheet.Rows.GetNext, worksheet.Rows.GetPrevious, row, rows);
			MoveTo(worksheet.Cells[column, row], extend);
		}

		void MoveTo(Cell cell, bool extend)
		{
			if (extend)
			{
				this.selectionCorner = cell;
				CellRef range = this.activeWorksheet.UnionMergedCells(
					Math.Min(this.activeCell.Column, cell.Column), Math.Min(this.activeCell.Row, cell.Row),
					Math.Max(this.activeCell.Column, cell.Column), Math.Max(this.activeCell.Row, cell.Row));
				this.selection.Set(range.Left, range.Top, range.Right, range.Bottom);
			}
			else
			{
				this.selectionCorner = null;
				CellRange merged = this.activeWorksheet.GetMergedCell(cell);
				if (merged != null)
					cell = this.activeWorksheet.Cells[merged.Left, merged.Top];
				SetActiveCellDirect(cell);
				UpdateCellSelection(cell);
			}

			EnsureVisible(cell);
		}

		/// <summary>
		/// Deletes the selected objects, or else clears the selected cells, as one undoable step.
		/// </summary>
		void ClearSelection()
		{
			Worksheet worksheet = this.activeWorksheet;
			if (this.selection.Objects.Count > 0)
			{
				var objects = new List<InteractiveObject>(this.selection.Objects);
				using (worksheet.TrackChanges())
				{
					foreach (InteractiveObject obj in objects)
						worksheet.Drawing.Remove(obj);
				}
				return;
			}

			CellRef range = this.selection.Ranges.Count > 0 ? this.selection.Ranges[0] : this.activeCell.CellRef;
			using (worksheet.TrackChanges())
				worksheet.CellRanges[range.Left, range.Top, range.Right, range.Bottom].Clear();
		}

		#endregion

		#region Licensing

		/// <summary>
		/// Gets or sets the license key of the control.
		/// </summary>
		public string LicenseKey
		{
			get { return this.licenseKey; }
			set
			{
				if (this.licenseKey == value)
					return;

				this.licenseKey = value;
				IxvoTran.Licensing.LicenseManager.AddLicense(value);
			}
		}

		/// <summary>
		/// Whether a license key valid for this release was added. Reads the release date of the
		/// assembly each time.
		/// </summary>
		internal bool IsLicensed
		{
			get
			{
				object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(ReleaseDateAttribute), false);
				DateTime releaseDate = ((ReleaseDateAttribute)attributes[0]).ToDateTime();
				return IxvoTran.Licensing.LicenseManager.CheckLicense(releaseDate, "IxvoTran.Spreadsheet.Wpf") == KeyValidity.Valid;
			}
		}

		/// <summary>
		/// Whether the view is shown by a designer.
		/// </summary>
		internal bool IsDesignMode
		{
			get { return DesignerProperties.GetIsInDesignMode(this); }
		}

		#endregion

		#region Events

		public event EventHandler ActiveWorksheetChanged;
		public event EventHandler ActiveCellChanged;
		public event EventHandler SelectionChanged;
		public event EventHandler<WorksheetTabMouseEventArgs> WorksheetTabClicked;
		public event EventHandler<ColumnMouseEventArgs> ColumnClicked;
		public event EventHandler<ObjectMouseEventArgs> ObjectClicked;
		public event EventHandler<CellEventArgs> HyperlinkClicked;
		public event EventHandler<ObjectValidationEventArgs> ObjectSelecting;
		public event EventHandler<ObjectEventArgs> ObjectSelected;
		public event EventHandler<ObjectEventArgs> ObjectDeselected;
		public event EventHandler<ObjectValidationEventArgs> ObjectModifying;
		public event EventHandler<ObjectEventArgs> ObjectModified;
		public event EventHandler<ObjectEventArgs> ObjectModifyCancelled;
		public event EventHandler<ColumnEventArgs> ColumnGroupExpanded;
		public event EventHandler<ColumnEventArgs> ColumnGroupCollapsed;
		public event EventHandler<RowEventArgs> RowGroupExpanded;
		public event EventHandler<RowEventArgs> RowGroupCollapsed;

		protected virtual void OnActiveWorksheetChanged(EventArgs e)
		{
			if (ActiveWorksheetChanged != null)
				ActiveWorksheetChanged(this, e);
		}

		protected virtual void OnActiveCellChanged(EventArgs e)
		{
			if (ActiveCellChanged != null)
				ActiveCellChanged(this, e);
		}

		protected virtual void OnSelectionChanged(EventArgs e)
		{
			if (SelectionChanged != null)
				SelectionChanged(this, e);
		}

		protected virtual void OnWorksheetTabClicked(WorksheetTabMouseEventArgs e)
		{
			if (WorksheetTabClicked != null)
				WorksheetTabClicked(this, e);
		}

		#endregion

		#region Fields

		internal Canvas PART_ColumnOutlines;
		internal Canvas PART_RowOutlines;

		private readonly Selection selection;
		private readonly Renderer renderer;
		private Workbook workbook;
		private Worksheet activeWorksheet;
		private Cell activeCell;
		private Cell selectionCorner;
		private int firstColumn;
		private int firstRow;

		private WorksheetView mainView;
		private Grid worksheetHost;
		private Canvas editorLayer;
		private ScrollBar horizontalScrollBar;
		private ScrollBar verticalScrollBar;
		private TabsPresenter tabs;
		private bool updatePending;
		private bool rebuildPending;

		private Interaction interaction;
		private Point mouseDownPoint;
		private int mouseDownClicks;
		private DispatcherTimer autoScrollTimer;
		private Point autoScrollPoint;
		private Vector autoScrollDirection;

		private FormulaTextBox editor;
		private Cell editedCell;
		private Cell inplaceRangeOriginCell;
		private CellRef inplaceRangeCurrent;
		private int inplaceRangeStart;
		private int inplaceRangeLength;
		private Dictionary<CellRef, int> inplaceFormulaCellRefs;

		private Popup validationPopup;
		private ListBox validationList;

		private string licenseKey;

		#endregion
	}
}
