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
		/// <summary>
		/// Fields named by a few letters are kept as they stand. Of these, only bzl (set in the
		/// constructor) and bxu (a tooltip the constructor creates and Dispose releases) are read
		/// or written in the code shown here.
		/// </summary>
		bool buj;
		Selection buk;
		int bul;
		bool bum;
		Brush bun;
		Brush buo;
		EventHandler activeCellChangedHandler;
		EventHandler cellSelectionChangedHandler;
		EventHandler<GenericMouseEventArgs<Cell>> cellClickedHandler;
		EventHandler<GenericMouseEventArgs<InteractiveObject>> objectClickedHandler;
		EventHandler<IndexMouseEventArgs> columnClickedHandler;
		EventHandler<IndexMouseEventArgs> rowClickedHandler;
		EventHandler scrollXChangedHandler;
		EventHandler scrollYChangedHandler;
		EventHandler<InplaceEditValidationEventArgs> inplaceEditStartingHandler;
		EventHandler<InplaceEditEventArgs> inplaceEditStartedHandler;
		EventHandler<InplaceEditValidationEventArgs> inplaceEditEndingHandler;
		EventHandler<InplaceEditEventArgs> inplaceEditEndedHandler;
		EventHandler<RequestWorksheetEventArgs> requestWorksheetHandler;
		EventHandler<ObjectInteractionValidationEventArgs> objectStartModifyingHandler;
		EventHandler<ObjectInteractionValidationEventArgs> objectModifyingHandler;
		EventHandler<ObjectInteractionEventArgs> objectModifiedHandler;
		EventHandler<ObjectInteractionEventArgs> objectModifyCancelledHandler;
		EventHandler<ObjectInteractionValidationEventArgs> objectSelectingHandler;
		EventHandler<ObjectEventArgs> objectSelectedHandler;
		EventHandler<ObjectEventArgs> objectDeselectedHandler;
		EventHandler<ObjectValidationEventArgs> objectDeletingHandler;
		EventHandler<ObjectEventArgs> objectDeletedHandler;
		EventHandler<CellEventArgs> hyperlinkClickedHandler;
		EventHandler<OutlineEventArgs> columnOutlineLevelToggledHandler;
		EventHandler<OutlineEventArgs> rowOutlineLevelToggledHandler;
		EventHandler<ColumnEventArgs> columnGroupExpandedHandler;
		EventHandler<ColumnEventArgs> columnGroupCollapsedHandler;
		EventHandler<RowEventArgs> rowGroupExpandedHandler;
		EventHandler<RowEventArgs> rowGroupCollapsedHandler;
		EventHandler<DrawColumnEventArgs> drawColumnHandler;
		EventHandler<DrawRowEventArgs> drawRowHandler;
		EventHandler<ColumnRangeEventArgs> columnsResizedHandler;
		EventHandler<RowRangeEventArgs> rowsResizedHandler;
		EventHandler<ColumnRangeEventArgs> columnsMovedHandler;
		EventHandler<RowRangeEventArgs> rowsMovedHandler;
		EventHandler<ColumnRangeMovingEventArgs> columnsMovingHandler;
		EventHandler<RowRangeMovingEventArgs> rowsMovingHandler;
		EventHandler<ColumnRangeResizingEventArgs> columnsResizingHandler;
		EventHandler<RowRangeResizingEventArgs> rowsResizingHandler;
		Worksheet worksheet;
		WorksheetMeasurer worksheetMeasurer;
		CultureInfo locale;
		int scrollX;
		int scrollY;
		/// <summary>
		/// These view metrics are held as int? so each can be cleared back to null independently of
		/// the others. The group and outline-level caches further down follow the same pattern.
		/// </summary>
		int? cachedFirstColumn;
		int? cachedFirstRow;
		int? cachedVisibleColumns;
		int? cachedVisibleRows;
		int? cachedEffectiveRowHeaderWidth;
		Cell activeCell;
		bool showActiveCell;
		bool showSelection;
		bool showAutoFilterRange;
		IInplaceEditable editedItem;
		Control inputControl;
		TextBoxBase inputTextBox;
		Panel editPanel;
		Cell inplaceRangeOriginCell;
		CellRef inplaceRangeCurrent;
		int insertedRangeStart;
		int insertedRangeLength;
		bool isEditing;
		bool isEndingEdit;
		bool bxb;
		bool showHeaders;
		bool showHiddenHeaderIndicators;
		int rowHeaderWidth;
		int columnHeaderHeight;
		int? cachedGroupRowHeaderWidth;
		int? cachedGroupColumnHeaderHeight;
		int? cachedMaxRowOutlineLevel;
		int? cachedMaxColumnOutlineLevel;
		bool allowAutoFill;
		bool allowMoveHeaders;
		bool allowMoveCells;
		StateButton dropDownButton;
		Region dropDownButtonRegion;
		ListBox dropDownList;
		List<AutoFilterButton> autoFilterButtons;
		bool showToolTips;
		ToolTip toolTipControl;
		ToolTip resizeToolTip;
		ToolTip bxu;
		bool showResizeHeaderToolTips;
		string resizeColumnToolTipFormat;
		string resizeRowToolTipFormat;
		bool bxy;
		Interaction currentInteraction;
		int mouseDownClicks;
		Point mouseDownLocation;
		Worksheet byc;
		Cursor pointerCursor;
		Cursor disallowCursor;
		Cursor moveCursor;
		Cursor horizontalResizeCursor;
		Cursor verticalResizeCursor;
		Cursor horizontalSplitCursor;
		Cursor verticalSplitCursor;
		Cursor diagonalResizeCursor;
		Cursor counterDiagonalResizeCursor;
		Cursor autoFillCursor;
		Cursor hyperlinkCursor;
		int adjustmentHandlesSize;
		IxvoTran.Drawing.Brush adjustmentHandleBrush;
		Color adjustmentHandleLineColor;
		int outlineLaneSize;
		int outlinePadding;
		Color frozenLineColor;
		Color hyperlinkTextColor;
		Color errorTextColor;
		Scroller scroller;
		bool autoScroll;
		int scrollZoneOffsetX;
		int scrollZoneOffsetY;
		Timer scrollTimer;
		CellAnnotation bzc;
		Point bzd;
		Timer bze;
		RepaintQueue repaintQueue;
		DrawingLayerPainter drawingLayerPainter;
		bool drawGridLines;
		bool drawFilledCellBorders;
		Font smallFont;
		List<VisibleOutline> visibleOutlines;
		bool bzl;
		bool bzm;
		string bzo;
		IContainer components;

		/// <summary>
		/// Ten fixed colours in an internal, mutable array. Because the field is not readonly,
		/// other code in the assembly can replace the array or overwrite single entries.
		/// </summary>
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

		/// <summary>
		/// This is stamped once, when the instance is created, because the field initializer runs
		/// before the constructor body.
		/// </summary>
		DateTime lastUpdateTime = DateTime.Now;

		/// <summary>
		/// The constructor creates the hidden helper controls, tooltips, cursors and drawing
		/// helpers. It then wires up the buk last, after everything its handlers may touch
		/// already exists.
		/// </summary>
		public GridView()
		{
			// The designer-generated setup runs first. This gives the components container a
			// chance to exist before Dispose checks it.
			InitializeComponent();

			// bzl is true only while the control is hosted by a forms designer, as reported by
			// LicenseManager.UsageMode. At run time it is false.
			bzl = (LicenseManager.UsageMode ==
				LicenseUsageMode.Designtime);

			// Setting Opaque makes WinForms skip painting the background, so the control's own
			// painting must cover its whole client area. AllPaintingInWmPaint with double
			// buffering routes all drawing through one buffered paint pass. Selectable lets the
			// grid take keyboard focus.
			DoubleBuffered = true;
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.Opaque, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.Selectable, true);

			BackColor = Color.White;

			// The drop-down button starts hidden and is added as a child control. Its visibility
			// is therefore driven by code elsewhere, and only its StateChanged notifications reach
			// this class.
			dropDownButton = new StateButton();
			dropDownButton.Visible = false;
			dropDownButton.StateChanged += OnDropDownButtonStateChanged;
			Controls.Add(dropDownButton);

			autoFilterButtons = new List<AutoFilterButton>();
			// The list starts hidden. LostFocus, MouseUp and KeyDown are the only events wired on
			// it here, so those three routes are what the class hears from it.
			dropDownList = new ListBox();
			dropDownList.Visible = false;
			dropDownList.LostFocus += OnDropDownListLostFocus;
			dropDownList.MouseUp += OnDropDownListMouseUp;
			dropDownList.KeyDown += OnDropDownListKeyDown;
			Controls.Add(dropDownList);

			showToolTips = true;
			toolTipControl = new ToolTip();
			// The tooltip's Active flag is seeded from showToolTips, so the flag and the tooltip
			// start out in agreement (both true).
			toolTipControl.Active = showToolTips;

			showResizeHeaderToolTips = true;
			resizeToolTip = new ToolTip();
			// Fading is turned off so the resize tooltip shows and hides at once. bxu below is
			// configured the same way.
			resizeToolTip.UseFading = false;
			resizeToolTip.Active = showResizeHeaderToolTips;

			// Both indicator brushes are black at alpha 100 of 255, which gives a translucent
			// overlay rather than solid fill. The two brushes are separate instances, so one can
			// be replaced or disposed without affecting the other.
			ResizeIndicatorBrush = new SolidBrush(Color.FromArgb(100, Color.Black));
			MoveIndicatorBrush = new SolidBrush(Color.FromArgb(100, Color.Black));

			bxu = new ToolTip();
			bxu.UseFading = false;

			this.resizeColumnToolTipFormat = "Double-click or hit Enter to edit the text.";
			// Only this format contains a {0} placeholder, so only it expects an argument when
			// formatted. The column format passes through String.Format unchanged.
			this.resizeRowToolTipFormat = "Double-click or hit Enter to {0} the range.";

			// apply default cursors

			this.pointerCursor = Cursors.Arrow;
			// Every cursor starts as a stock Cursors value. These are shared system cursors, not
			// objects owned by this control.
			this.disallowCursor = Cursors.No;
			this.moveCursor = Cursors.SizeAll;
			this.horizontalResizeCursor = Cursors.SizeWE;
			this.verticalResizeCursor = Cursors.SizeNS;
			this.horizontalSplitCursor = Cursors.HSplit;
			this.verticalSplitCursor = Cursors.VSplit;
			this.diagonalResizeCursor = Cursors.SizeNWSE;
			this.counterDiagonalResizeCursor = Cursors.SizeNESW;
			this.autoFillCursor = Cursors.Cross;
			this.hyperlinkCursor = Cursors.Hand;

			// apply default appearance attributes

			this.adjustmentHandlesSize = 7;
			// The brush comes from a static field, so every GridView shares the same brush object
			// until its own value is replaced.
			this.adjustmentHandleBrush = GridView.defaultAdjustmentHandleBrush;
			this.adjustmentHandleLineColor = Color.Black;
			this.outlineLaneSize = 13;
			this.outlinePadding = 2;
			this.frozenLineColor = Color.Black;
			this.hyperlinkTextColor = Color.Blue;
			this.errorTextColor = Color.Gray;

			this.showHeaders = true;
			this.showHiddenHeaderIndicators = true;
			this.rowHeaderWidth = 0;
			this.columnHeaderHeight = 0;
			this.allowAutoFill = true;
			this.allowMoveHeaders = true;
			this.allowMoveCells = true;
			this.showActiveCell = true;
			this.showSelection = true;
			this.showAutoFilterRange = true;

			// The scroller is given this control and is created before ScrollZoneSize is assigned.
			this.scroller = new Scroller(this);

			this.autoScroll = true;
			this.ScrollZoneSize = 8;
			this.drawGridLines = true;
			this.drawFilledCellBorders = false;

			// The repaint queue also receives this control. Its Completed event is routed to
			// OnRepaintQueueCompleted before the drawing-layer painter is built.
			this.repaintQueue = new RepaintQueue(this);
			this.repaintQueue.Completed += OnRepaintQueueCompleted;
			this.drawingLayerPainter = new DrawingLayerPainter(this);

			// Assigning through the Selection property happens before the handlers are attached,
			// so creating the buk raises no Changed or Updating callbacks here.
			this.Selection = new Selection(this);
			Selection.Changed += OnSelectionChanged;
			Selection.Updating += OnSelectionUpdating;
		}

		/// <summary>
		/// When disposing is false, nothing here is released and control passes straight to the
		/// base class. When disposing is true, the helper objects are released only inside the
		/// components != null branch.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
					// The repaint queue and all three tooltips are disposed unconditionally inside
					// this branch, because the constructor always creates them.
					repaintQueue.Dispose();
					resizeToolTip.Dispose();
					bxu.Dispose();
					toolTipControl.Dispose();

					// The region and the small font may still be null, so each is checked before
					// disposal. Each is then set to null so a later check sees it as already
					// released.
					if (dropDownButtonRegion != null)
					{
						dropDownButtonRegion.Dispose();
						dropDownButtonRegion = null;
					}

					if (smallFont != null)
					{
						smallFont.Dispose();
						smallFont = null;
					}
				}
			}

			base.Dispose(disposing);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			// The base call comes first, so SizeChanged subscribers run before the viewport is
			// recalculated.
			base.OnSizeChanged(e);
			// The viewport must reflect the new size before the repaint, otherwise the repaintQueue
			// renders with the previous bounds.
			UpdateViewport();
			repaintQueue.RepaintFromScroll();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);

			// A font change releases the cached smallFont and leaves the field null. A null field
			// is also the state that Dispose treats as having nothing to free.
			if (this.smallFont != null)
			{
				this.smallFont.Dispose();
				this.smallFont = null;
			}
		}
	}
}
