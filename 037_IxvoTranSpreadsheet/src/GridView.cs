using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet
{
	internal partial class GridView : Control
	{
		bool suppressUpdates;
		Selection selection;
		int updateCount;
		bool selectionUpdating;
		Brush highlightBrush;
		Brush focusBrush;
		EventHandler activeWorksheetChanged;
		EventHandler zoomChanged;
		EventHandler<GenericMouseEventArgs<Cell>> cellClicked;
		EventHandler<GenericMouseEventArgs<InteractiveObject>> objectClicked;
		EventHandler<IndexMouseEventArgs> columnHeaderClicked;
		EventHandler<IndexMouseEventArgs> rowHeaderClicked;
		EventHandler scrolled;
		EventHandler viewportChanged;
		EventHandler<InplaceEditValidationEventArgs> inplaceEditStarting;
		EventHandler<InplaceEditEventArgs> inplaceEditStarted;
		EventHandler<InplaceEditValidationEventArgs> inplaceEditEnding;
		EventHandler<InplaceEditEventArgs> inplaceEditEnded;
		EventHandler<RequestWorksheetEventArgs> requestWorksheet;
		EventHandler<ObjectInteractionValidationEventArgs> objectMoveStarting;
		EventHandler<ObjectInteractionValidationEventArgs> objectResizeStarting;
		EventHandler<ObjectInteractionEventArgs> objectMoved;
		EventHandler<ObjectInteractionEventArgs> objectResized;
		EventHandler<ObjectInteractionValidationEventArgs> objectModifying;
		EventHandler<ObjectEventArgs> objectCreated;
		EventHandler<ObjectEventArgs> objectSelected;
		EventHandler<ObjectValidationEventArgs> objectDeleting;
		EventHandler<ObjectEventArgs> objectDeleted;
		EventHandler<CellEventArgs> activeCellChanged;
		EventHandler<OutlineEventArgs> outlineExpanded;
		EventHandler<OutlineEventArgs> outlineCollapsed;
		EventHandler<ColumnEventArgs> columnAutoFitting;
		EventHandler<ColumnEventArgs> columnAutoFitted;
		EventHandler<RowEventArgs> rowAutoFitting;
		EventHandler<RowEventArgs> rowAutoFitted;
		EventHandler<DrawColumnEventArgs> drawColumnHeader;
		EventHandler<DrawRowEventArgs> drawRowHeader;
		EventHandler<ColumnRangeEventArgs> columnsMoved;
		EventHandler<RowRangeEventArgs> rowsMoved;
		EventHandler<ColumnRangeEventArgs> columnsResized;
		EventHandler<RowRangeEventArgs> rowsResized;
		EventHandler<ColumnRangeMovingEventArgs> columnsMoving;
		EventHandler<RowRangeMovingEventArgs> rowsMoving;
		EventHandler<ColumnRangeResizingEventArgs> columnsResizing;
		EventHandler<RowRangeResizingEventArgs> rowsResizing;
		Worksheet worksheet;
		WorksheetMeasurer measurer;
		CultureInfo culture;
		int scrollColumn;
		int scrollRow;
		int? hoverColumn;
		int? hoverRow;
		int? resizeIndex;
		int? moveIndex;
		int? dropIndex;
		Cell hoverCell;
		bool allowEdit;
		bool allowSelection;
		bool allowResize;
		IInplaceEditable inplaceEditable;
		Control inplaceControl;
		TextBoxBase inplaceTextBox;
		Panel inplacePanel;
		Cell editedCell;
		CellRef editedCellRef;
		int editSelectionStart;
		int editSelectionLength;
		bool editCommitting;
		bool editCancelled;
		bool editModified;
		bool showColumnHeaders;
		bool showRowHeaders;
		int columnHeaderHeight;
		int rowHeaderWidth;
		int? resizedColumn;
		int? resizedRow;
		int? movedColumn;
		int? movedRow;
		bool allowMoveColumns;
		bool allowMoveRows;
		bool allowResizeObjects;
		StateButton stateButton;
		Region clipRegion;
		ListBox autoFilterList;
		List<AutoFilterButton> autoFilterButtons;
		bool showToolTips;
		ToolTip toolTip;
		ToolTip validationToolTip;
		ToolTip hintToolTip;
		bool showValidationToolTips;
		string editTextHint;
		string editRangeHint;
		bool mouseCaptured;
		Interaction interaction;
		int clickCount;
		Point mouseDownPoint;
		Worksheet interactionWorksheet;
		Cursor defaultCursor;
		Cursor disallowedCursor;
		Cursor moveCursor;
		Cursor resizeColumnCursor;
		Cursor resizeRowCursor;
		Cursor horizontalSplitCursor;
		Cursor verticalSplitCursor;
		Cursor resizeNwseCursor;
		Cursor resizeNeswCursor;
		Cursor selectCursor;
		Cursor linkCursor;
		int handleSize;
		IxvoTran.Drawing.Brush handleBrush;
		Color handlePenColor;
		int outlineButtonSize;
		int outlineLineWidth;
		Color outlineColor;
		Color linkColor;
		Color disabledColor;
		Scroller scroller;
		bool autoScrollEnabled;
		int scrollDeltaX;
		int scrollDeltaY;
		Timer scrollTimer;
		CellAnnotation hoverAnnotation;
		Point annotationPoint;
		Timer annotationTimer;
		Drawer drawer;
		Painter painter;
		bool antiAlias;
		bool showFormulas;
		Font headerFont;
		List<VisibleOutline> visibleOutlines;
		bool designMode;
		bool initialized;
		string statusText;
		IContainer components;

		internal Color[] CellRangeColors = new Color[] {
			Color.DarkOrange,
			Color.MediumSlateBlue,
			Color.Olive,
			Color.Teal,
			Color.Crimson,
			Color.Sienna,
			Color.DarkSlateBlue,
			Color.MediumOrchid,
			Color.DarkGoldenrod,
			Color.ForestGreen
		};

		DateTime lastUpdateTime = DateTime.Now;

		/// <summary>
		/// The constructor creates the hidden helper controls, tooltips, cursors and drawing
		/// helpers. It then wires up the selection last, after everything its handlers may touch
		/// already exists.
		/// </summary>
		public GridView()
		{
			InitializeComponent();

			// The DesignMode property cannot be relied on inside a constructor because no site has
			// been assigned yet, so design time is detected through LicenseManager instead.
			designMode = (LicenseManager.UsageMode ==
				LicenseUsageMode.Designtime);

			DoubleBuffered = true;
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			// Opaque skips the background erase. Every paint must therefore cover the whole client
			// area, or stale pixels remain visible.
			SetStyle(ControlStyles.Opaque, true);
			// Together with Opaque and double buffering, this keeps all drawing inside WM_PAINT so
			// that resizing and scrolling do not flicker.
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.Selectable, true);

			BackColor = Color.White;

			// The state button and the auto-filter list are created once and kept hidden. They are
			// added as child controls so they can be shown and positioned on demand without being
			// rebuilt.
			stateButton = new StateButton();
			stateButton.Visible = false;
			stateButton.StateChanged += Evh_StateButton_StateChanged;
			Controls.Add(stateButton);

			autoFilterButtons = new List<AutoFilterButton>();
			autoFilterList = new ListBox();
			autoFilterList.Visible = false;
			// The filter list reacts to losing focus, mouse release and keys, which covers every
			// way a user can leave or pick from the drop-down.
			autoFilterList.LostFocus += Evh_List_LostFocus;
			autoFilterList.MouseUp += Evh_List_MouseUp;
			autoFilterList.KeyDown += Evh_List_KeyDown;
			Controls.Add(autoFilterList);

			showToolTips = true;
			toolTip = new ToolTip();
			// Each tooltip's Active flag mirrors its show flag, so the stored setting and the
			// tooltip start out consistent.
			toolTip.Active = showToolTips;

			showValidationToolTips = true;
			validationToolTip = new ToolTip();
			// Fading is turned off so validation messages appear and disappear immediately while
			// editing.
			validationToolTip.UseFading = false;
			validationToolTip.Active = showValidationToolTips;

			// An alpha of 100 out of 255 gives roughly 39% opacity, so the cells stay visible
			// under the resize and move indicators.
			ResizeIndicatorBrush = new SolidBrush(Color.FromArgb(100, Color.Black));
			MoveIndicatorBrush = new SolidBrush(Color.FromArgb(100, Color.Black));

			hintToolTip = new ToolTip();
			hintToolTip.UseFading = false;

			this.editTextHint = "Double-click or hit Enter to edit the text.";
			// The {0} placeholder is filled in with the action word by string formatting before
			// display.
			this.editRangeHint = "Double-click or hit Enter to {0} the range.";

			// apply default cursors

			this.defaultCursor = Cursors.Arrow;
			this.disallowedCursor = Cursors.No;
			this.moveCursor = Cursors.SizeAll;
			this.resizeColumnCursor = Cursors.SizeWE;
			this.resizeRowCursor = Cursors.SizeNS;
			this.horizontalSplitCursor = Cursors.HSplit;
			this.verticalSplitCursor = Cursors.VSplit;
			this.resizeNwseCursor = Cursors.SizeNWSE;
			this.resizeNeswCursor = Cursors.SizeNESW;
			this.selectCursor = Cursors.Cross;
			this.linkCursor = Cursors.Hand;

			// apply default appearance attributes

			this.handleSize = 7;
			this.handleBrush = GridView.byq;
			this.handlePenColor = Color.Black;
			this.outlineButtonSize = 13;
			this.outlineLineWidth = 2;
			this.outlineColor = Color.Black;
			this.linkColor = Color.Blue;
			this.disabledColor = Color.Gray;

			this.showColumnHeaders = true;
			this.showRowHeaders = true;
			this.columnHeaderHeight = 0;
			this.rowHeaderWidth = 0;
			this.allowMoveColumns = true;
			this.allowMoveRows = true;
			this.allowResizeObjects = true;
			this.allowEdit = true;
			this.allowSelection = true;
			this.allowResize = true;

			this.scroller = new Scroller(this);

			this.autoScrollEnabled = true;
			this.ScrollZoneSize = 8;
			this.antiAlias = true;
			this.showFormulas = false;

			this.drawer = new Drawer(this);
			this.drawer.Completed += Evh_Drawer_Completed;
			this.painter = new Painter(this);

			// Assigning through the Selection property happens before the handlers are attached,
			// so creating the selection raises no Changed or Updating callbacks here.
			this.Selection = new Selection(this);
			Selection.Changed += Evh_Selection_Changed;
			Selection.Updating += Evh_Selection_Updating;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
					drawer.Dispose();
					validationToolTip.Dispose();
					hintToolTip.Dispose();
					toolTip.Dispose();

					// The clip region may never have been created, so it is disposed only when
					// present and then nulled to prevent a second dispose.
					if (clipRegion != null)
					{
						clipRegion.Dispose();
						clipRegion = null;
					}

					// The header font is also optional. It is cleared after disposal for the same
					// reason.
					if (headerFont != null)
					{
						headerFont.Dispose();
						headerFont = null;
					}
				}
			}

			base.Dispose(disposing);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			// The viewport must reflect the new size before the repaint, otherwise the drawer
			// renders with the previous bounds.
			UpdateViewport();
			drawer.RepaintFromScroll();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);

			// The header font is disposed and cleared whenever Font changes, so nothing keeps
			// drawing with a font built from the old value.
			if (this.headerFont != null)
			{
				this.headerFont.Dispose();
				this.headerFont = null;
			}
		}
	}
}
