/*
 * Hosts a spreadsheet workbook in one Windows Forms control built from three children: a formula
 * bar docked at the top, a WorksheetView that draws one worksheet, and a tab strip with one tab
 * per shown worksheet, each tab carrying its Worksheet in Tag. Workbook collection, visibility and
 * rename events are mirrored into the tabs, and tab add, remove, move and rename gestures are
 * written back into the workbook; the managingTabs and updatingTabs flags keep each direction from
 * echoing into the other. Selecting a tab runs UpdateWorksheetView, which moves the cell-change
 * handlers to the new sheet and restores that sheet's scroll, selection and active cell from its
 * ViewState in viewStates. The formula bar shows the active cell's edit text and drives the
 * worksheet view's in-place editor. Most public properties, methods and events forward to the
 * worksheet view or re-raise its events, with mouse coordinates rebased to this control's client
 * area.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Specialized;
using IxvoTran.Spreadsheet.Design;
using System.Drawing;

namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Represents a control that can display Workbook objects.
    /// </summary>
    [DefaultEvent("ActiveWorksheetChanged")]
    [ToolboxBitmap(typeof(WorkbookView), "WorkbookView"), Description("Represents a control that can display Workbook objects.")]
    [Designer(typeof(WorkbookViewDesigner))]
    public class WorkbookView : UserControl
    {
        /// <summary>
        /// Backing field of Workbook; within this class it is assigned only in that property's
        /// setter, so workbook event handlers are attached and detached in pairs.
        /// </summary>
        private Workbook workbook;
        /// <summary>
        /// Thickness of the tab strip as laid out by the designer (26 pixels), captured in the
        /// constructor so TabAlignment can reuse it as the strip's width when the tabs are docked
        /// left or right.
        /// </summary>
        private int tabsHeight;
        /// <summary>
        /// True while workbook_InitializationCompleted rebuilds every tab, so
        /// tabControl_SelectedIndexChanged skips the view refresh and ActiveWorksheetChanged for
        /// each intermediate selection; the rebuild does one refresh itself at the end.
        /// </summary>
        private bool updatingTabs = false;

        /// <summary>
        /// Remembered scroll position, active cell and selection per worksheet instance.
        /// SetupTabForWorksheet adds an entry when a tab is bound to a sheet and RemoveTabWorksheet
        /// drops it when the tab is unbound, so sheets without a tab have no entry.
        /// </summary>
        private Dictionary<Worksheet, ViewState> viewStates;
        /// <summary>
        /// True while UpdateWorksheetView writes a saved ViewState back into the worksheet view, so
        /// the PropertyChanged echoes of those writes neither overwrite the state being read nor
        /// raise ActiveCellChanged and SelectionChanged.
        /// </summary>
        private bool restoringState;
        /// <summary>
        /// Collapsed height of the formula bar, 26 pixels from the designer, which bExpand_Click
        /// returns to when collapsing.
        /// </summary>
        private int formulaBarHeight;
        /// <summary>
        /// Toggled by bExpand_Click: false means the collapsed designer height, true means the
        /// fixed 80-pixel height.
        /// </summary>
        private bool formulaBarExpanded = false;
        /// <summary>
        /// Requested formula bar visibility, kept apart from formulaBar.Visible because a child's
        /// Visible reads false while its parent is not shown; OnLoad and the ShowFormulaBar setter
        /// apply it.
        /// </summary>
        private bool showFormulaBar;
        /// <summary>
        /// Set while UpdateFormulaBox assigns tbFormulaBox.Text, so tbFormulaBox_TextChanged does
        /// not pass that programmatic text to the in-place editor as if the user had typed it.
        /// </summary>
        private bool updatingFormula;

        /// <summary>
        /// Last value given to LicenseKey; kept only to skip registering an unchanged key again.
        /// </summary>
        private string _licenseKey;

        /// <summary>
        /// Designer component container, disposed in Dispose when not null; InitializeComponent
        /// does not create it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Child that draws and edits the active worksheet; most public members of this control
        /// forward to it, and many of its events are re-raised from this control.
        /// </summary>
        private WorksheetView worksheetView;
        /// <summary>
        /// Tab strip whose tabs each hold a Worksheet in Tag; the selected tab decides
        /// ActiveWorksheet.
        /// </summary>
        private TabControl tabControl;
        /// <summary>
        /// Top-docked panel holding bFunctions, tbFormulaBox and bExpand; bExpand_Click switches
        /// its Height between formulaBarHeight and 80.
        /// </summary>
        private System.Windows.Forms.Panel formulaBar;
        /// <summary>
        /// Multiline formula editor mirroring the active cell; what is typed in it goes to the
        /// worksheet view's in-place editor through UpdateEdit rather than straight into the cell.
        /// </summary>
        private FxTextBox tbFormulaBox;
        /// <summary>
        /// Function button; the constructor disables and hides it and gives its space to
        /// tbFormulaBox.
        /// </summary>
        private System.Windows.Forms.Button bFunctions;
        /// <summary>
        /// Toggles the formula bar between collapsed and expanded heights and swaps its arrow
        /// image.
        /// </summary>
        private System.Windows.Forms.Button bExpand;

        /// <summary>
        /// Initializes a new instance of the WorkbookView class with default settings.
        /// </summary>
        public WorkbookView()
        {
            // Must run first: every later statement reads or changes controls created here.
            InitializeComponent();
            // Lets the worksheet view ask for another sheet, by instance or by a step from the
            // current tab; the tabs that decide the active sheet live in this control, so the
            // request is answered here.
            worksheetView.RequestWorksheet += worksheetView_RequestWorksheet;

            // Created before any workbook is assigned, because SetupTabForWorksheet adds to it as
            // soon as tabs are built.
            this.viewStates = new Dictionary<Worksheet, ViewState>();

            // Read while the tabs are still docked at the bottom, so Size.Height is the strip's
            // thickness, 26 pixels at the designer values.
            tabsHeight = tabControl.Size.Height;
            // There is no workbook yet and so no active cell to edit; UpdateWorksheetView enables
            // both controls once a worksheet is active.
            tbFormulaBox.Enabled = false;
            bFunctions.Enabled = false;

            // Hides the function button and stretches the formula box leftwards over its space
            // while its right edge stays put: with the designer values the width becomes 25 + 251
            // - 3 = 273 and Left moves from 25 to 3, so the right edge stays at 276, next to
            // bExpand.
            bFunctions.Visible = false;
            // Width is computed before Left is reassigned because the expression reads the old
            // Left.
            tbFormulaBox.Width = tbFormulaBox.Left + tbFormulaBox.Width - bFunctions.Left;
            tbFormulaBox.Left = bFunctions.Left;

            // Designer height of the bar, 26 pixels; collapsing the bar returns to it.
            formulaBarHeight = formulaBar.Height;
            // The bar is shown by default; OnLoad copies this flag onto formulaBar.
            showFormulaBar = true;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the WorkbookView class and
        /// optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only
        /// unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed children and handler subscriptions are released only when called through
            // Dispose(), following the standard dispose pattern; the finalizer path skips them.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                // Unsubscribing removes the references the workbook's events hold to this view, so
                // a workbook that lives on after the control no longer calls into it.
                if (workbook != null)
                    DetachWorkbookHandlers();
                // Removes the cell-change handlers from the sheet currently shown; the helper
                // returns at once when no sheet is shown.
                DetachWorksheetHandlers();
            }
            // Base disposal runs last, after this view's own cleanup.
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer setup: builds the formula bar, worksheet view and tab strip, wires their events
        /// to the handlers below, and docks them so the fill-docked worksheet view gets the area
        /// left between the top formula bar and the bottom tab strip, 300 - 26 - 26 = 248 pixels of
        /// height at the designer size. The tab strip starts disabled until the Workbook setter
        /// enables it.
        /// </summary>
        private void InitializeComponent()
        {
            this.formulaBar = new System.Windows.Forms.Panel();
            this.bExpand = new System.Windows.Forms.Button();
            this.bFunctions = new System.Windows.Forms.Button();
            this.tbFormulaBox = new FxTextBox();
            this.worksheetView = new WorksheetView();
            this.tabControl = new TabControl();
            this.formulaBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // formulaBar
            // 
            this.formulaBar.Controls.Add(this.bExpand);
            this.formulaBar.Controls.Add(this.bFunctions);
            this.formulaBar.Controls.Add(this.tbFormulaBox);
            this.formulaBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.formulaBar.Location = new System.Drawing.Point(0, 0);
            this.formulaBar.Name = "formulaBar";
            this.formulaBar.Size = new System.Drawing.Size(300, 26);
            this.formulaBar.TabIndex = 2;
            // 
            // bExpand
            // 
            this.bExpand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bExpand.Image = global::IxvoTran.Spreadsheet.Properties.Resources.down;
            this.bExpand.Location = new System.Drawing.Point(276, 2);
            this.bExpand.Name = "bExpand";
            this.bExpand.Size = new System.Drawing.Size(21, 21);
            this.bExpand.TabIndex = 3;
            this.bExpand.UseVisualStyleBackColor = true;
            this.bExpand.Click += new System.EventHandler(this.bExpand_Click);
            // 
            // bFunctions
            // 
            this.bFunctions.Image = global::IxvoTran.Spreadsheet.Properties.Resources.fx;
            this.bFunctions.Location = new System.Drawing.Point(3, 3);
            this.bFunctions.Name = "bFunctions";
            this.bFunctions.Size = new System.Drawing.Size(20, 20);
            this.bFunctions.TabIndex = 3;
            this.bFunctions.UseVisualStyleBackColor = true;
            this.bFunctions.Click += new System.EventHandler(this.bFunctions_Click);
            // 
            // tbFormulaBox
            // 
            this.tbFormulaBox.AcceptsReturn = true;
            this.tbFormulaBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.tbFormulaBox.Location = new System.Drawing.Point(25, 3);
            this.tbFormulaBox.Multiline = true;
            this.tbFormulaBox.Name = "tbFormulaBox";
            this.tbFormulaBox.Size = new System.Drawing.Size(251, 20);
            this.tbFormulaBox.TabIndex = 0;
            this.tbFormulaBox.TextChanged += new System.EventHandler(this.tbFormulaBox_TextChanged);
            this.tbFormulaBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbFormulaBox_KeyDown);
            this.tbFormulaBox.Leave += new System.EventHandler(this.tbFormulaBox_Leave);
            this.tbFormulaBox.Enter += new System.EventHandler(this.tbFormulaBox_Enter);
            // 
            // worksheetView
            // 
            this.worksheetView.CausesValidation = false;
            this.worksheetView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.worksheetView.Location = new System.Drawing.Point(0, 26);
            this.worksheetView.Name = "worksheetView";
            this.worksheetView.Size = new System.Drawing.Size(300, 248);
            this.worksheetView.TabIndex = 0;
            this.worksheetView.InplaceEditStarted += new System.EventHandler<InplaceEditEventArgs>(this.worksheetControl_InplaceEditStarted);
            this.worksheetView.ObjectStartModifying += new System.EventHandler<ObjectInteractionValidationEventArgs>(this.worksheetControl_ObjectStartModifying);
            this.worksheetView.RowClicked += new System.EventHandler<RowMouseEventArgs>(this.worksheetControl_RowClicked);
            this.worksheetView.ObjectClicked += new System.EventHandler<ObjectMouseEventArgs>(this.worksheetControl_ObjectClicked);
            this.worksheetView.CellClicked += new System.EventHandler<CellMouseEventArgs>(this.worksheetControl_CellClicked);
            this.worksheetView.ColumnClicked += new System.EventHandler<ColumnMouseEventArgs>(this.worksheetControl_ColumnClicked);
            this.worksheetView.ObjectSelecting += new System.EventHandler<ObjectInteractionValidationEventArgs>(this.worksheetControl_ObjectSelecting);
            this.worksheetView.ObjectSelected += new System.EventHandler<ObjectEventArgs>(this.worksheetControl_ObjectSelected);
            this.worksheetView.InplaceEditEnded += new System.EventHandler<InplaceEditEventArgs>(this.worksheetControl_InplaceEditEnded);
            this.worksheetView.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.worksheetControl_PropertyChanged);
            this.worksheetView.InplaceEditStarting += new System.EventHandler<InplaceEditValidationEventArgs>(this.worksheetControl_InplaceEditStarting);
            this.worksheetView.HyperlinkClicked += new System.EventHandler<CellEventArgs>(this.worksheetControl_HyperlinkClicked);
            this.worksheetView.ObjectDeselected += new System.EventHandler<ObjectEventArgs>(this.worksheetControl_ObjectDeselected);
            this.worksheetView.InplaceEditEnding += new System.EventHandler<InplaceEditValidationEventArgs>(this.worksheetControl_InplaceEditEnding);
            this.worksheetView.ObjectDeleted += new System.EventHandler<ObjectEventArgs>(this.worksheetControl_ObjectDeleted);
            this.worksheetView.ObjectDeleting += new System.EventHandler<ObjectValidationEventArgs>(this.worksheetControl_ObjectDeleting);
            this.worksheetView.ObjectModifying += new System.EventHandler<ObjectInteractionValidationEventArgs>(this.worksheetControl_ObjectModifying);
            this.worksheetView.ObjectModified += new System.EventHandler<ObjectInteractionEventArgs>(this.worksheetControl_ObjectModified);
            this.worksheetView.ObjectModifyCancelled += new System.EventHandler<ObjectInteractionEventArgs>(this.worksheetControl_ObjectModifyCancelled);
            this.worksheetView.ColumnOutlineLevelToggled += new System.EventHandler<OutlineEventArgs>(this.worksheetControl_ColumnOutlineLevelToggled);
            this.worksheetView.RowOutlineLevelToggled += new System.EventHandler<OutlineEventArgs>(this.wsControl_RowOutlineLevelToggled);
            this.worksheetView.ColumnGroupCollapsed += new System.EventHandler<ColumnEventArgs>(this.worksheetControl_ColumnGroupCollapsed);
            this.worksheetView.ColumnGroupExpanded += new System.EventHandler<ColumnEventArgs>(this.worksheetControl_ColumnGroupExpanded);
            this.worksheetView.RowGroupCollapsed += new System.EventHandler<RowEventArgs>(this.worksheetControl_RowGroupCollapsed);
            this.worksheetView.RowGroupExpanded += new System.EventHandler<RowEventArgs>(this.worksheetControl_RowGroupExpanded);
            this.worksheetView.DrawColumn += new System.EventHandler<DrawColumnEventArgs>(this.worksheetControl_DrawColumn);
            this.worksheetView.DrawRow += new System.EventHandler<DrawRowEventArgs>(this.worksheetControl_DrawRow);
            this.worksheetView.ColumnsResized += new System.EventHandler<ColumnRangeEventArgs>(this.worksheet_ColumnsResized);
            this.worksheetView.RowsResized += new System.EventHandler<RowRangeEventArgs>(this.worksheet_RowsResized);
            this.worksheetView.ColumnsMoved += new System.EventHandler<ColumnRangeEventArgs>(this.worksheet_ColumnsMoved);
            this.worksheetView.RowsMoved += new System.EventHandler<RowRangeEventArgs>(this.worksheet_RowsMoved);
            this.worksheetView.ColumnsMoving += new System.EventHandler<ColumnRangeMovingEventArgs>(this.worksheetView_ColumnsMoving);
            this.worksheetView.RowsMoving += new System.EventHandler<RowRangeMovingEventArgs>(this.worksheetView_RowsMoving);
            this.worksheetView.ColumnsResizing += new System.EventHandler<ColumnRangeResizingEventArgs>(this.worksheetView_ColumnsResizing);
            this.worksheetView.RowsResizing += new System.EventHandler<RowRangeResizingEventArgs>(this.worksheetView_RowsResizing);
            // 
            // tabControl
            // 
            this.tabControl.AllowEdit = true;
            this.tabControl.AllowReorder = true;
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tabControl.Enabled = false;
            this.tabControl.Location = new System.Drawing.Point(0, 274);
            this.tabControl.Name = "tabControl";
            this.tabControl.ShowCloseButtons = false;
            this.tabControl.ShowCreateNewTab = true;
            this.tabControl.Size = new System.Drawing.Size(300, 26);
            this.tabControl.TabAlignment = TabAlignment.Bottom;
            this.tabControl.TabIndex = 1;
            this.tabControl.TabAdded += new System.EventHandler<TabEventArgs>(this.tabControl_TabAdded);
            this.tabControl.TabRemoved += new System.EventHandler<TabEventArgs>(this.tabControl_TabRemoved);
            this.tabControl.TabRemoving += new System.EventHandler<TabValidationEventArgs>(this.tabControl_TabRemoving);
            this.tabControl.TabAdding += new System.EventHandler<TabEventArgs>(this.tabControl_TabAdding);
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            this.tabControl.TabRenamed += new System.EventHandler<TabEventArgs>(this.tabControl_TabRenamed);
            this.tabControl.TabMoved += new System.EventHandler<TabMovedEventArgs>(this.tabControl_TabMoved);
            this.tabControl.TabClicked += new System.EventHandler<TabMouseEventArgs>(this.tabControl_TabClicked);
            this.tabControl.TabRenaming += new System.EventHandler<TabNameValidationEventArgs>(this.tabControl_TabRenaming);
            // 
            // WorkbookView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.worksheetView);
            this.Controls.Add(this.formulaBar);
            this.Controls.Add(this.tabControl);
            this.Name = "WorkbookView";
            this.Size = new System.Drawing.Size(300, 300);
            this.formulaBar.ResumeLayout(false);
            this.formulaBar.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Provides internal control setup on initialization.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Base processing first, which raises Load; the stored formula bar visibility is
            // applied afterwards, once the control is being shown.
            base.OnLoad(e);
            formulaBar.Visible = showFormulaBar;
        }

        /// <summary>
        /// Begins in-place editing of the specified cell or object.
        /// </summary>
        /// <param name="item">The cell or object to be edited.</param>
        public void BeginEdit(IInplaceEditable item)
        {
            // Focuses whatever the worksheet view's BeginEdit returns, so keyboard input goes into
            // the editor straight away.
            worksheetView.BeginEdit(item).Focus();
        }

        /// <summary>
        /// Ends in-place editing and optionally applies the changes to the workbook.
        /// </summary>
        /// <param name="acceptChanges"><b>true</b> to apply the changes; otherwise <b>false</b>.</param>
        public void EndEdit(bool acceptChanges)
        {
            // acceptChanges is passed through unchanged; the formula box handlers make the same
            // call with true on Leave or Return and false on Escape.
            worksheetView.EndEdit(acceptChanges);
        }

        /// <summary>
        /// Cuts the selected range of cells to the clipboard.
        /// </summary>
        /// <remarks>Formatting of the cells is not cut.</remarks>
        public void Cut()
        {
            // Clipboard operations act on the worksheet view's current selection, which always
            // belongs to the sheet it shows, that is, the active worksheet.
            worksheetView.Cut();
        }

        /// <summary>
        /// Copies the selected range of cells to the clipboard.
        /// </summary>
        /// <remarks>Formatting of the cells is not copied.</remarks>
        public void Copy()
        {
            worksheetView.Copy();
        }

        /// <summary>
        /// Copies the data from the clipboard to the selected range of cells.
        /// </summary>
        public void Paste()
        {
            // Pastes into the selection of the active worksheet; this control adds nothing around
            // the worksheet view's paste.
            worksheetView.Paste();
        }

        /// <summary>
        /// Resizes the specified column to fit its content entirely.
        /// </summary>
        /// <param name="index">The zero-based index of the column to resize.</param>
        public void ResizeColumnToFit(int index)
        {
            worksheetView.ResizeColumnToFit(index);
        }

        /// <summary>
        /// Resizes the specified range of columns to fit their content entirely.
        /// </summary>
        /// <param name="startIndex">The zero-based index of the first column to resize.</param>
        /// <param name="endIndex">The zero-based index of the last column to resize.</param>
        public void ResizeColumnsToFit(int startIndex, int endIndex)
        {
            // Both indexes are passed on unchanged, so ordering and bounds rules are those of the
            // worksheet view.
            worksheetView.ResizeColumnsToFit(startIndex, endIndex);
        }

        /// <summary>
        /// Resizes the specified row to fit its content entirely.
        /// </summary>
        /// <param name="index">The zero-based index of the row to resize.</param>
        public void ResizeRowToFit(int index)
        {
            worksheetView.ResizeRowToFit(index);
        }

        /// <summary>
        /// Resizes the specified range of rows to fit their content entirely.
        /// </summary>
        /// <param name="startIndex">The zero-based index of the first row to resize.</param>
        /// <param name="endIndex">The zero-based index of the last row to resize.</param>
        public void ResizeRowsToFit(int startIndex, int endIndex)
        {
            // Row range is passed on unchanged, like the column overload above.
            worksheetView.ResizeRowsToFit(startIndex, endIndex);
        }

        /// <summary>
        /// Ensures that the specified cell is visible, scrolling the view if necessary.
        /// </summary>
        /// <param name="cell">The cell to bring into view.</param>
        /// <returns><b>true</b> if the view is scrolled.</returns>
        public bool BringIntoView(Cell cell)
        {
            // Returns the worksheet view's own answer, true only when it had to scroll.
            return this.worksheetView.BringIntoView(cell);
        }

        /// <summary>
        /// Converts coordinates from view-relative to cell-relative within the
        /// same horizontal direction.
        /// </summary>
        /// <param name="x">View-relative x-coordinate.</param>
        /// <param name="column">Index of the cell virtual column.</param>
        /// <param name="row">Index of the cell virtual row.</param>
        /// <returns>Cell-relative x-coordinate.</returns>
        public Measure ToGlobalX(Measure x, int column, int row)
        {
            // Coordinate conversions are done entirely by the worksheet view; this control adds no
            // offset for the formula bar or the tabs.
            return worksheetView.ToGlobalX(x, column, row);
        }

        /// <summary>
        /// Converts coordinates from view-relative to cell-relative 
        /// within the same vertical direction.
        /// </summary>
        /// <param name="y">View-relative y-coordinate.</param>
        /// <param name="column">Index of the cell virtual column.</param>
        /// <param name="row">Index of the cell virtual row.</param>
        /// <returns>Cell-relative y-coordinate.</returns>
        public Measure ToGlobalY(Measure y, int column, int row)
        {
            return worksheetView.ToGlobalY(y, column, row);
        }

        /// <summary>
        /// Converts coordinates from cell-relative to view-relative within the
        /// same horizontal direction.
        /// </summary>
        /// <param name="x">Cell-relative x-coordinate.</param>
        /// <param name="column">Index of the cell virtual column.</param>
        /// <param name="row">Index of the cell virtual row.</param>
        /// <returns>Cell-relative x-coordinate.</returns>
        public Measure ToLocalX(Measure x, int column, int row)
        {
            return worksheetView.ToLocalX(x, column, row);
        }

        /// <summary>
        /// Converts coordinates from cell-relative to view-relative within the
        /// same vertical direction.
        /// </summary>
        /// <param name="y">Cell-relative y-coordinate.</param>
        /// <param name="column">ndex of the cell virtual column.</param>
        /// <param name="row">Index of the cell virtual row.</param>
        /// <returns>Cell-relative y-coordinate.</returns>
        public Measure ToLocalY(Measure y, int column, int row)
        {
            return worksheetView.ToLocalY(y, column, row);
        }

        /// <summary>
        /// Returns the Cell that has the specified coordinates.
        /// </summary>
        /// <param name="x">Cell-relative x-coordinate.</param>
        /// <param name="y">Cell-relative y-coordinate.</param>
        /// <returns>The cell that has the specified coordinates.</returns>
        public Cell GetCellAt(Measure x, Measure y)
        {
            // Measure coordinates go to the worksheet view unchanged, unlike the pixel overload
            // below, which first rebases from this control's client area.
            return worksheetView.GetCellAt(x, y);
        }

        /// <summary>
        /// Returns the Cell that is at a certain location on the control.
        /// </summary>
        /// <returns>The cell at the specified location</returns>
        /// <param name="x">The horizontal pixel offset from the top left corner of the control.</param>
        /// <param name="y">The vertical pixel offset from the top left corner of the control.</param>
        /// <returns>The cell at the specified client offset.</returns>
        public Cell GetCellAt(int x, int y)
        {
            // Rebases through screen coordinates because the worksheet view sits below the formula
            // bar: with the bar shown at 26 pixels, point (10, 40) in this control becomes (10,
            // 14) in the worksheet view.
            Point globalPoint = this.PointToScreen(new Point(x, y));
            Point viewPoint = this.worksheetView.PointToClient(globalPoint);
            // The worksheet view's pixel overload resolves the cell from its own client
            // coordinates.
            return this.worksheetView.GetCellAt(viewPoint.X, viewPoint.Y);
        }

        #region Data handling

        /// <summary>
        /// Refreshes the formula box after an undo so it shows what the active cell now holds.
        /// </summary>
        private void workbook_ActionUndone(object sender, UndoEventArgs e)
        {
            this.UpdateFormulaBox();
        }

        /// <summary>
        /// Same refresh after a redo.
        /// </summary>
        private void workbook_ActionRedone(object sender, UndoEventArgs e)
        {
            this.UpdateFormulaBox();
        }

        /// <summary>
        /// Only changes of the Visible property alter the tabs; any other worksheet property change
        /// just refreshes the view below.
        /// </summary>
        private void workbook_WorksheetChanged(object sender, WorksheetChangedEventArgs e)
        {
            if (e.PropertyName == "Visible")
            {
                Worksheet worksheet = e.Worksheet;
                // A sheet becoming visible gets a tab inserted where workbook order puts it among
                // the shown sheets.
                if ((bool)e.NewValue)
                {
                    // The FindTab guard keeps a repeated Visible = true from adding a second tab
                    // and from a second viewStates.Add for the same sheet, which would throw.
                    if (FindTab(worksheet) == null)
                    {
                        Tab newTab = new Tab();
                        SetupTabForWorksheet(newTab, worksheet);
                        tabControl.Tabs.Insert(GetWorksheetPositionInTabs(worksheet), newTab);
                    }
                }
                else
                {
                    // Hiding a sheet: its state and Tag are cleared before the tab leaves the
                    // strip.
                    Tab removedTab = FindTab(worksheet);
                    if (removedTab != null)
                    {
                        RemoveTabWorksheet(removedTab, worksheet);
                        tabControl.Tabs.Remove(removedTab);
                    }
                }
            }

            // Always refreshed, since the set of tabs under the selection may have changed.
            this.UpdateWorksheetView();
        }

        /// <summary>
        /// Rebuilds every tab and view state from scratch once the workbook finishes loading;
        /// workbook_WorksheetsChanged ignores changes made while IsInitializing, so this is where
        /// they are picked up.
        /// </summary>
        private void workbook_InitializationCompleted(object sender, EventArgs e)
        {
            // updatingTabs mutes tabControl_SelectedIndexChanged during the rebuild, and
            // viewStates is emptied together with the tabs so SetupTabForWorksheet can add each
            // sheet again without a duplicate key.
            this.updatingTabs = true;
            this.tabControl.Tabs.Clear();
            this.viewStates.Clear();

            // tabPosition counts only visible sheets, so hidden sheets leave no gap: sheets [A
            // hidden, B, C] give tab B at 0 and tab C at 1.
            int tabPosition = 0;
            for (int i = 0; i < this.Workbook.Worksheets.Count; i++)
            {
                var ws = this.Workbook.Worksheets[i];
                
                if (ws.Visible)
                {
                    Tab newTab = new Tab();
                    SetupTabForWorksheet(newTab, ws);
                    tabControl.Tabs.Insert(tabPosition++, newTab);
                }
            }
            // With the flag lowered, one refresh and one ActiveWorksheetChanged stand for the
            // whole rebuild.
            this.updatingTabs = false;  
          
            UpdateWorksheetView();
            this.OnActiveWorksheetChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Finds the tab index where a sheet's tab belongs so tabs keep workbook order: the
        /// position of the first tab whose sheet comes later in the workbook, or Tabs.Count to
        /// append when none does. For sheets [A, B, C, D] with tabs for A and D only, C (workbook
        /// index 2) is placed before D (index 3), at tab position 1.
        /// </summary>
        private int GetWorksheetPositionInTabs(Worksheet ws)
        {
            var wsPosition = this.Workbook.Worksheets.IndexOf(ws);

            var i = 0;
            while (i < this.tabControl.Tabs.Count)
            {
                var tab = this.tabControl.Tabs[i];
                var tabIndex = this.Workbook.Worksheets.IndexOf((Worksheet)tab.Tag);
                // The first later sheet marks the spot; everything before it in the strip belongs
                // to earlier sheets.
                if (tabIndex > wsPosition)
                    return i;

                ++i;
            }

            // No later sheet has a tab, so the new tab goes at the end.
            return this.tabControl.Tabs.Count;
        }

        /// <summary>
        /// Mirrors workbook collection changes into the tabs, except changes made during loading
        /// and changes that the tab handlers below make themselves while managingTabs is set.
        /// </summary>
        private void workbook_WorksheetsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // During loading the tabs are built once in workbook_InitializationCompleted instead.
            if (this.Workbook.IsInitializing)
                return;

            // When a tab handler changed Worksheets, the tab strip already shows that change, so
            // mirroring it again is skipped here.
            if (!managingTabs)
            {
                // For a Move the moved sheets arrive in NewItems; each tab is taken out first and
                // then placed by workbook order, so its own old position is not counted while
                // searching.
                if (e.Action == NotifyCollectionChangedAction.Move)
                {
                    foreach (var newItem in e.NewItems)
                    {
                        var ws = (Worksheet)newItem;
                        var tab = FindTab(ws);
                        // A sheet without a tab, such as a hidden one, has nothing to move.
                        if (tab == null)
                            continue;
                        this.tabControl.Tabs.Remove(tab);

                        var position = GetWorksheetPositionInTabs(ws);
                        this.tabControl.Tabs.Insert(position, tab);
                    }
                }
                else
                {
                    // Add, Replace and Remove carry NewItems, OldItems or both; a Reset carries
                    // neither, so it changes no tabs here and only the final view refresh runs.
                    if (e.NewItems != null)
                    {
                        foreach (var newItem in e.NewItems)
                        {
                            var w = (Worksheet)newItem;
                            // The FindTab guard avoids a second tab, and a duplicate viewStates
                            // key, for a sheet that is already shown.
                            if (FindTab(w) == null)
                            {
                                var newTab = new Tab();
                                SetupTabForWorksheet(newTab, w);
                                var position = GetWorksheetPositionInTabs(w);
                                this.tabControl.Tabs.Insert(position, newTab);
                            }
                        }
                    }

                    if (e.OldItems != null)
                    {
                        foreach (var oldItem in e.OldItems)
                        {
                            // Each removed sheet loses its view state and tab binding before its
                            // tab leaves the strip.
                            var w = (Worksheet)oldItem;
                            var tab = FindTab(w);
                            if (tab != null)
                            {
                                RemoveTabWorksheet(tab, w);
                                tabControl.Tabs.Remove(tab);
                            }
                        }
                    }
                }
            }

            // Refreshed even when managingTabs skipped the mirroring, since the active sheet may
            // have changed.
            this.UpdateWorksheetView();
        }

        /// <summary>
        /// Keeps a tab title in step with renames made on the worksheet outside the tab editor;
        /// hidden sheets have no tab to update.
        /// </summary>
        private void workbook_WorksheetRenamed(object sender, ItemRenamedEventArgs<Worksheet> e)
        {
            var tab = FindTab(e.Item);
            if (tab != null)
                tab.Title = e.Item.Name;
        }

        #endregion

        #region WorksheetControl handling

        /// <summary>
        /// Records scroll offsets, active cell and selection into the active sheet's ViewState as
        /// the worksheet view reports them, and raises ActiveCellChanged and SelectionChanged; both
        /// steps are skipped while a state is being restored or when the active sheet has no state.
        /// </summary>
        private void worksheetControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HScrollOffset" ||
                e.PropertyName == "VScrollOffset" ||
                e.PropertyName == "ActiveCell" ||
                e.PropertyName == "Selection")
            {
                // restoringState is set only inside UpdateWorksheetView, around the writes that
                // replay a saved state.
                if (!restoringState)
                {
                    ViewState state = GetActiveViewState();
                    if (state != null)
                    {
                        if (e.PropertyName == "HScrollOffset")
                            state.ScrollX = worksheetView.ScrollX;
                        if (e.PropertyName == "VScrollOffset")
                            state.ScrollY = worksheetView.ScrollY;
                        if (e.PropertyName == "ActiveCell")
                        {
                            // Stored as column and row numbers; UpdateWorksheetView looks the cell
                            // up again in ActiveWorksheet.Cells.
                            state.ActiveColumn = worksheetView.ActiveCell.Column;
                            state.ActiveRow = worksheetView.ActiveCell.Row;
                            OnActiveCellChanged(EventArgs.Empty);
                        }
                        if (e.PropertyName == "Selection")
                        {
                            // Only the first range of a multi-range selection is kept, so a
                            // restore brings back that one rectangle.
                            state.SelectionTopLeft = worksheetView.Selection.Ranges[0].TopLeft;
                            state.SelectionBottomRight = worksheetView.Selection.Ranges[0].BottomRight;
                            OnSelectionChanged(EventArgs.Empty);
                        }
                    }
                }
            }

            // The formula box follows the active cell even during a restore, unlike the state
            // writes and events above.
            if (e.PropertyName == "ActiveCell")
                UpdateFormulaBox();
        }

        /// <summary>
        /// Rebases the click from worksheet view coordinates to this control's client coordinates
        /// and re-raises it with a new args object: with a 26-pixel formula bar, (10, 14) in the
        /// view becomes (10, 40) here.
        /// </summary>
        private void worksheetControl_CellClicked(object sender, CellMouseEventArgs e)
        {
            Point globalPoint = this.worksheetView.PointToScreen(new Point(e.X, e.Y));
            Point viewPoint = this.PointToClient(globalPoint);
            OnCellClicked(new CellMouseEventArgs(
                e.Cell, e.Button, viewPoint.X, viewPoint.Y, e.Clicks));
        }

        /// <summary>
        /// Same rebasing as for cell clicks, for clicks on worksheet objects.
        /// </summary>
        private void worksheetControl_ObjectClicked(object sender, ObjectMouseEventArgs e)
        {
            Point globalPoint = this.worksheetView.PointToScreen(new Point(e.X, e.Y));
            Point viewPoint = this.PointToClient(globalPoint);
            OnObjectClicked(new ObjectMouseEventArgs(
                e.Object, e.Button, viewPoint.X, viewPoint.Y, e.Clicks));
        }

        /// <summary>
        /// Same rebasing for column header clicks.
        /// </summary>
        private void worksheetControl_ColumnClicked(object sender, ColumnMouseEventArgs e)
        {
            Point globalPoint = this.worksheetView.PointToScreen(new Point(e.X, e.Y));
            Point viewPoint = this.PointToClient(globalPoint);
            OnColumnClicked(new ColumnMouseEventArgs(
                e.Column, e.Button, viewPoint.X, viewPoint.Y, e.Clicks));
        }

        /// <summary>
        /// Same rebasing for row header clicks.
        /// </summary>
        private void worksheetControl_RowClicked(object sender, RowMouseEventArgs e)
        {
            Point globalPoint = this.worksheetView.PointToScreen(new Point(e.X, e.Y));
            Point viewPoint = this.PointToClient(globalPoint);
            OnRowClicked(new RowMouseEventArgs(
                e.Row, e.Button, viewPoint.X, viewPoint.Y, e.Clicks));
        }

        /// <summary>
        /// The validation args object is passed through as is, so whatever a subscriber of this
        /// control sets on it is what the worksheet view reads back.
        /// </summary>
        private void worksheetControl_InplaceEditStarting(object sender, InplaceEditValidationEventArgs e)
        {
            OnInplaceEditStarting(e);
        }

        private void worksheetControl_InplaceEditStarted(object sender, InplaceEditEventArgs e)
        {
            OnInplaceEditStarted(e);
        }

        private void worksheetControl_InplaceEditEnding(object sender, InplaceEditValidationEventArgs e)
        {
            OnInplaceEditEnding(e);
        }

        private void worksheetControl_InplaceEditEnded(object sender, InplaceEditEventArgs e)
        {
            OnInplaceEditEnded(e);
        }

        /// <summary>
        /// A worksheet given directly is activated. Otherwise RelativeIndex is a step from the
        /// selected tab; for example, 1 from index 2 asks for index 3. Targets outside 0 to
        /// Tabs.Count - 1 are ignored, with no wrap-around. Nothing happens when no tab is
        /// selected.
        /// </summary>
        private void worksheetView_RequestWorksheet(object sender, RequestWorksheetEventArgs e)
        {
            // A sheet given by instance goes through the ActiveWorksheet setter, which ignores a
            // sheet that has no tab.
            if (e.Worksheet != null)
                this.ActiveWorksheet = e.Worksheet;
            else
            {
                // -1 means no tab is selected, so there is no base for a relative step.
                if (this.tabControl.SelectedIndex != -1)
                {
                    int newWSIndex = tabControl.SelectedIndex + e.RelativeIndex;
                    // Count is the exclusive upper bound: with 3 tabs, selected index 2 and a step
                    // of 1 give 3, which is ignored; a step of -3 from index 2 gives -1, also
                    // ignored.
                    int maxIndex = this.tabControl.Tabs.Count;
                    if (newWSIndex >= 0 && newWSIndex < maxIndex)
                        this.ActiveWorksheet = (Worksheet)this.tabControl.Tabs[newWSIndex].Tag;
                }
            }
        }

        /// <summary>
        /// Forwarded with the same args object, so a subscriber's decision about starting the
        /// modification reaches the worksheet view.
        /// </summary>
        private void worksheetControl_ObjectStartModifying(object sender, ObjectInteractionValidationEventArgs e)
        {
            OnObjectStartModifying(e);
        }

        private void worksheetControl_ObjectModifying(object sender, ObjectInteractionValidationEventArgs e)
        {
            OnObjectModifying(e);
        }

        private void worksheetControl_ObjectModified(object sender, ObjectInteractionEventArgs e)
        {
            OnObjectModified(e);
        }

        private void worksheetControl_ObjectModifyCancelled(object sender, ObjectInteractionEventArgs e)
        {
            OnObjectModifyCancelled(e);
        }

        private void worksheetControl_ObjectSelecting(object sender, ObjectInteractionValidationEventArgs e)
        {
            OnObjectSelecting(e);
        }

        private void worksheetControl_ObjectSelected(object sender, ObjectEventArgs e)
        {
            OnObjectSelected(e);
        }

        private void worksheetControl_ObjectDeselected(object sender, ObjectEventArgs e)
        {
            OnObjectDeselected(e);
        }

        /// <summary>
        /// Same args object, so a subscriber can stop the deletion for the worksheet view.
        /// </summary>
        private void worksheetControl_ObjectDeleting(object sender, ObjectValidationEventArgs e)
        {
            OnObjectDeleting(e);
        }

        private void worksheetControl_ObjectDeleted(object sender, ObjectEventArgs e)
        {
            OnObjectDeleted(e);
        }

        /// <summary>
        /// Re-raised unchanged; this control does not act on hyperlinks itself.
        /// </summary>
        private void worksheetControl_HyperlinkClicked(object sender, CellEventArgs e)
        {
            this.OnHyperlinkClicked(e);
        }

        private void worksheetControl_ColumnOutlineLevelToggled(object sender, OutlineEventArgs e)
        {
            OnColumnOutlineLevelToggled(e);
        }

        private void wsControl_RowOutlineLevelToggled(object sender, OutlineEventArgs e)
        {
            OnRowOutlineLevelToggled(e);
        }

        private void worksheetControl_ColumnGroupCollapsed(object sender, ColumnEventArgs e)
        {
            OnColumnGroupCollapsed(e);
        }

        private void worksheetControl_ColumnGroupExpanded(object sender, ColumnEventArgs e)
        {
            OnColumnGroupExpanded(e);
        }

        private void worksheetControl_RowGroupCollapsed(object sender, RowEventArgs e)
        {
            OnRowGroupCollapsed(e);
        }

        private void worksheetControl_RowGroupExpanded(object sender, RowEventArgs e)
        {
            OnRowGroupExpanded(e);
        }

        /// <summary>
        /// The same args object is forwarded, so anything subscribers set on it is visible to the
        /// worksheet view once they return.
        /// </summary>
        private void worksheetControl_DrawColumn(object sender, DrawColumnEventArgs e)
        {
            OnDrawColumn(e);
        }

        private void worksheetControl_DrawRow(object sender, DrawRowEventArgs e)
        {
            OnDrawRow(e);
        }

        private void worksheet_ColumnsResized(object sender, ColumnRangeEventArgs e)
        {
            this.OnColumnsResized(e);
        }

        private void worksheet_RowsResized(object sender, RowRangeEventArgs e)
        {
            this.OnRowsResized(e);
        }

        private void worksheet_ColumnsMoved(object sender, ColumnRangeEventArgs e)
        {
            this.OnColumnsMoved(e);
        }

        private void worksheet_RowsMoved(object sender, RowRangeEventArgs e)
        {
            this.OnRowsMoved(e);
        }

        /// <summary>
        /// Moving and resizing notifications carry the same args object through to subscribers of
        /// this control.
        /// </summary>
        private void worksheetView_ColumnsMoving(object sender, ColumnRangeMovingEventArgs e)
        {
            this.OnColumnsMoving(e);
        }

        private void worksheetView_RowsMoving(object sender, RowRangeMovingEventArgs e)
        {
            this.OnRowsMoving(e);
        }

        private void worksheetView_ColumnsResizing(object sender, ColumnRangeResizingEventArgs e)
        {
            this.OnColumnsResizing(e);
        }

        private void worksheetView_RowsResizing(object sender, RowRangeResizingEventArgs e)
        {
            this.OnRowsResizing(e);
        }

        /// <summary>
        /// Subscribed on the active Worksheet in UpdateWorksheetView, so sender is that sheet. Any
        /// cell change refreshes the formula box, not only a change to the active cell; changes
        /// made while the sheet is loading are skipped and covered once by
        /// worksheetControl_InitializationCompleted.
        /// </summary>
        private void worksheetControl_CellChanged(object sender, CellChangedEventArgs e)
        {
            if (!((Worksheet)sender).IsInitializing)
                this.UpdateFormulaBox();
        }

        /// <summary>
        /// Clearing cells refreshes the box on the same terms as a single cell change.
        /// </summary>
        private void worksheetControl_CellsCleared(object sender, EventArgs e)
        {
            if (!((Worksheet)sender).IsInitializing)
                this.UpdateFormulaBox();
        }

        /// <summary>
        /// One refresh after the sheet finishes loading replaces the per-cell refreshes skipped
        /// during loading.
        /// </summary>
        private void worksheetControl_InitializationCompleted(object sender, EventArgs e)
        {
            this.UpdateFormulaBox();
        }
        #endregion

        #region Control handlers

        /// <summary>
        /// Entering the formula box opens the in-place editor on the active cell and seeds it with
        /// the box's current text, so later typing flows to the editor through TextChanged. The
        /// text goes back to black because UpdateFormulaBox greys it for a cell whose content comes
        /// from another cell's formula.
        /// </summary>
        private void tbFormulaBox_Enter(object sender, EventArgs e)
        {
            this.tbFormulaBox.ForeColor = Color.Black;
            this.worksheetView.BeginEdit(this.ActiveCell);
            this.worksheetView.UpdateEdit(this.tbFormulaBox.Text);
        }

        private void tbFormulaBox_Leave(object sender, EventArgs e)
        {
            // Leaving the box commits whatever was typed.
            this.worksheetView.EndEdit(true);
        }

        private void tbFormulaBox_TextChanged(object sender, EventArgs e)
        {
            // Only user typing reaches the editor; text written by UpdateFormulaBox is held back
            // by updatingFormula.
            if (!this.updatingFormula)
                this.worksheetView.UpdateEdit(this.tbFormulaBox.Text);
        }

        private void tbFormulaBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Return without Ctrl commits and gives focus back to the grid; Ctrl+Return skips this
            // branch and is left to the multiline text box.
            if (e.KeyCode == Keys.Return)
            {
                if (!e.Control)
                {
                    this.worksheetView.EndEdit(true);
                    this.worksheetView.Focus();
                }
            }
            // Escape discards the edit, refocuses the grid and reloads the box so it drops the
            // typed text and shows the stored value again.
            if (e.KeyCode == Keys.Escape)
            {
                this.worksheetView.EndEdit(false);
                this.worksheetView.Focus();
                this.UpdateFormulaBox();
            }
        }

        #region Tabs handling

        /// <summary>
        /// True while a tab handler changes workbook.Worksheets itself, so
        /// workbook_WorksheetsChanged does not mirror that change back into the tabs.
        /// </summary>
        private bool managingTabs = false;

        #region Workbook tab control handling

        /// <summary>
        /// Tab selection changes refresh the shown sheet and raise ActiveWorksheetChanged, except
        /// during the rebuild in workbook_InitializationCompleted.
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!updatingTabs)
            {
                UpdateWorksheetView();
                OnActiveWorksheetChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Creates the worksheet for a tab the user is adding through the new-tab button.
        /// managingTabs is raised around Worksheets.Add so workbook_WorksheetsChanged does not
        /// create a second tab for it; the tab being added is then bound to the new sheet and given
        /// its ViewState.
        /// </summary>
        private void tabControl_TabAdding(object sender, TabEventArgs e)
        {
            managingTabs = true;
            Worksheet newWorksheet = this.Workbook.Worksheets.Add();
            managingTabs = false;

            SetupTabForWorksheet(e.Tab, newWorksheet);
        }

        /// <summary>
        /// Switches to the sheet behind the new tab and reports it; within this class
        /// WorksheetAdded is raised only here, so sheets added in code do not raise it.
        /// </summary>
        private void tabControl_TabAdded(object sender, TabEventArgs e)
        {
            Worksheet w = (Worksheet)e.Tab.Tag;
            ActiveWorksheet = w;
            OnWorksheetAdded(new WorksheetEventArgs(w));
        }

        /// <summary>
        /// Turns a tab drag into a workbook move. The strip has already moved the tab, so the
        /// target is the workbook index of its new neighbour on the side it came from, which keeps
        /// hidden sheets in place relative to the shown ones. For tabs [A, B, C] with A dragged
        /// from 0 to 2, the neighbour at tab 1 is C, workbook index 2, so Move is called with 2.
        /// </summary>
        private void tabControl_TabMoved(object sender, TabMovedEventArgs e)
        {
            managingTabs = true;
            Worksheet w = (Worksheet)this.tabControl.Tabs[e.ToIndex].Tag;
            int target = this.Workbook.Worksheets.IndexOf(w);
            // Dragging right uses the left neighbour; dragging left uses the right one: for sheets
            // [A, H hidden, B, C] with tabs [A, B, C], C dragged from 2 to 0 finds A, workbook
            // index 0, to its right, so Move is called with 0. Equal indexes keep the sheet's own
            // index.
            if (e.ToIndex > e.FromIndex)
                target = this.Workbook.Worksheets.IndexOf((Worksheet)this.tabControl.Tabs[e.ToIndex - 1].Tag);
            else if (e.ToIndex < e.FromIndex)
                target = this.Workbook.Worksheets.IndexOf((Worksheet)this.tabControl.Tabs[e.ToIndex + 1].Tag);
            // managingTabs is still true here, so the resulting collection change is not mirrored
            // back into the tabs.
            this.Workbook.Worksheets.Move(w, target);
            managingTabs = false;
        }

        /// <summary>
        /// Lets WorksheetRemoving subscribers keep a tab from being closed; their Cancel is copied
        /// to the tab strip's args.
        /// </summary>
        private void tabControl_TabRemoving(object sender, TabValidationEventArgs e)
        {
            WorksheetValidationEventArgs args = new WorksheetValidationEventArgs((Worksheet)e.Tab.Tag);
            OnWorksheetRemoving(args);
            e.Cancel = args.Cancel;
        }

        /// <summary>
        /// Unbinds the sheet and deletes it from the workbook once its tab is gone. The sheet is
        /// read from Tag before RemoveTabWorksheet clears it, and managingTabs keeps
        /// workbook_WorksheetsChanged from looking for a tab to remove.
        /// </summary>
        private void tabControl_TabRemoved(object sender, TabEventArgs e)
        {
            Worksheet w = (Worksheet)e.Tab.Tag;
            this.RemoveTabWorksheet(e.Tab, w);

            managingTabs = true;
            this.Workbook.Worksheets.Remove(w);
            managingTabs = false;
            
            OnWorksheetRemoved(new WorksheetEventArgs(w));
        }

        /// <summary>
        /// Applies a tab rename to the worksheet inside a workbook change operation. If setting
        /// Name throws, the tab rename is cancelled, the operation's change is undone when one was
        /// started, and WorksheetRenameFailed is raised; the exception is not passed on.
        /// </summary>
        private void tabControl_TabRenaming(object sender, TabNameValidationEventArgs e)
        {
            Worksheet ws = (Worksheet)e.Tab.Tag;
            // StartChangeOperation may return null, hence the ?. on Undo; a using statement
            // accepts a null resource and then disposes nothing.
            using (var change = this.Workbook.StartChangeOperation(ws)) 
            {
                try
                {
                    ws.Name = e.NewName;
                }
                catch
                {
                    e.Cancel = true;
                    change?.Undo();
                    OnWorksheetRenameFailed(new WorksheetEventArgs(ws));
                }
            }
        }

        /// <summary>
        /// Raised only for renames made through the tab editor; renames made on the worksheet
        /// itself only update the tab title in workbook_WorksheetRenamed.
        /// </summary>
        private void tabControl_TabRenamed(object sender, TabEventArgs e)
        {
            this.OnWorksheetRenamed(new WorksheetEventArgs((Worksheet)e.Tab.Tag));
        }

        /// <summary>
        /// Rebases from tab strip coordinates to this control's: with the tabs docked at the bottom
        /// of a 300-pixel control, y = 5 in the strip becomes y = 279 here.
        /// </summary>
        private void tabControl_TabClicked(object sender, TabMouseEventArgs e)
        {
            Point globalPoint = this.tabControl.PointToScreen(new Point(e.X, e.Y));
            Point viewPoint = this.PointToClient(globalPoint);
            OnWorksheetTabClicked(new WorksheetMouseEventArgs((Worksheet)e.Tab.Tag, 
                e.Button, viewPoint.X, viewPoint.Y, e.Clicks));
        }

        #endregion

        #region Tabs utilities

        /// <summary>
        /// Removes this view's handlers from the workbook's events; the workbook must not be null.
        /// </summary>
        private void DetachWorkbookHandlers()
        {
            workbook.ActionUndone -= workbook_ActionUndone;
            workbook.ActionRedone -= workbook_ActionRedone;
            workbook.WorksheetChanged -= workbook_WorksheetChanged;
            workbook.InitializationCompleted -= workbook_InitializationCompleted;
            // The collection events live on workbook.Worksheets, matching the subscriptions made
            // in the Workbook setter.
            workbook.Worksheets.CollectionChanged -= workbook_WorksheetsChanged;
            workbook.Worksheets.ItemRenamed -= workbook_WorksheetRenamed;
        }

        /// <summary>
        /// Removes the formula box handlers from the sheet shown, if there is one.
        /// </summary>
        private void DetachWorksheetHandlers()
        {
            if (worksheetView.Worksheet != null)
            {
                worksheetView.Worksheet.CellChanged -= worksheetControl_CellChanged;
                worksheetView.Worksheet.CellsCleared -= worksheetControl_CellsCleared;
                worksheetView.Worksheet.InitializationCompleted -= worksheetControl_InitializationCompleted;
            }
        }

        /// <summary>
        /// Points the worksheet view at ActiveWorksheet and brings everything else in line: moves
        /// the cell-change handlers from the old sheet to the new one, enables the formula bar
        /// controls only when a sheet is active, replays the sheet's saved ViewState, and refreshes
        /// the formula box. Called after any change that may alter the selected tab or the
        /// workbook.
        /// </summary>
        private void UpdateWorksheetView()
        {
            // Must run while worksheetView.Worksheet still holds the old sheet; after the next
            // assignment the old sheet can no longer be reached to unsubscribe.
            DetachWorksheetHandlers();

            worksheetView.Worksheet = this.ActiveWorksheet;

            // Subscribing only to the shown sheet means CellChanged, CellsCleared and
            // InitializationCompleted arrive from the active sheet alone.
            if (worksheetView.Worksheet != null)
            {
                worksheetView.Worksheet.CellChanged += worksheetControl_CellChanged;
                worksheetView.Worksheet.CellsCleared += worksheetControl_CellsCleared;
                worksheetView.Worksheet.InitializationCompleted += worksheetControl_InitializationCompleted;
            }

            tbFormulaBox.Enabled = (this.ActiveWorksheet != null);
            bFunctions.Enabled = (this.ActiveWorksheet != null);

            // A sheet shown for the first time has a fresh ViewState: zero scroll, active cell (0,
            // 0) and no selection corners.
            ViewState state = GetActiveViewState();
            if (state != null)
            {
                // restoringState mutes worksheetControl_PropertyChanged for the writes below, so
                // the state is not rewritten while it is being read.
                restoringState = true;
                this.worksheetView.ScrollX = state.ScrollX;
                this.worksheetView.ScrollY = state.ScrollY;
                // With both corners saved the saved rectangle is reselected; otherwise only the
                // active cell is selected, (0, 0) for a fresh state.
                if (state.SelectionTopLeft != null && state.SelectionBottomRight != null)
                    this.worksheetView.Selection.Set(state.SelectionTopLeft.Column, state.SelectionTopLeft.Row,
                        state.SelectionBottomRight.Column, state.SelectionBottomRight.Row);
                else
                    this.worksheetView.Selection.Set(state.ActiveColumn, state.ActiveRow);
                // Set after the selection, so the saved active cell is the final one even if
                // setting the selection moved it.
                this.worksheetView.ActiveCell = this.ActiveWorksheet.Cells[state.ActiveColumn, state.ActiveRow];
                restoringState = false;
            }

            // Runs whether or not a state was restored, so the box also clears when no sheet is
            // active.
            this.UpdateFormulaBox();
        }

        /// <summary>
        /// Fills the formula box from the active cell: empty when there is no sheet or no active
        /// cell; when GetSpillSource reports another cell whose formula produces this cell's
        /// content, that cell's edit text in light grey; otherwise the cell's own edit text in
        /// black, read from the top-left cell when the active cell lies in a merged range.
        /// </summary>
        private void UpdateFormulaBox()
        {
            Worksheet w = this.ActiveWorksheet;

            // Ensure worksheet
            if(w == null)
            {
                this.tbFormulaBox.Text = "";
                return;
            }

            // Raised before the first Text assignment below and lowered at the end, so
            // tbFormulaBox_TextChanged ignores these writes.
            updatingFormula = true;

            Cell cell = worksheetView.ActiveCell;
            if (cell != null)
            {
                // Non-null when the active cell's content comes from a formula held in another
                // cell; its Left and Top locate that cell.
                CellRef formulaRef = this.Workbook.GetSpillSource(cell.CellRef);

                if (formulaRef == null)
                {
                    CellRange mergedRange = w.GetMergedCell(cell);
                    // Merged ranges keep their content in the top-left cell: an active cell at
                    // column 3, row 5 inside a merge spanning columns 2 to 4 and rows 5 to 6 shows
                    // the edit value of column 2, row 5.
                    if (mergedRange != null)
                        cell = w.Cells[mergedRange.Left, mergedRange.Top];

                    this.tbFormulaBox.Text = cell.GetEditValue();
                    this.tbFormulaBox.ForeColor = Color.Black;
                }
                else
                {
                    Cell formulaCell = w.Cells[formulaRef.Left, formulaRef.Top];
                    this.tbFormulaBox.Text = formulaCell.GetEditValue();
                    // Light grey marks text that belongs to the source cell, not to the active
                    // cell; tbFormulaBox_Enter turns it back to black when editing starts.
                    this.tbFormulaBox.ForeColor = Color.LightGray;
                } 
            }
            else
            {
                this.tbFormulaBox.Text = "";
                this.tbFormulaBox.ForeColor = Color.Black;
            }

            updatingFormula = false;
        }

        /// <summary>
        /// Binds a tab to a sheet: Tag for FindTab lookups, the sheet's Name as title, and a new
        /// ViewState. Dictionary.Add throws if the sheet already has a state, which is why callers
        /// check FindTab first or clear viewStates beforehand.
        /// </summary>
        private void SetupTabForWorksheet(Tab t, Worksheet w)
        {
            t.Tag = w;
            t.Title = w.Name;
            viewStates.Add(w, new ViewState());
        }

        /// <summary>
        /// Reverse of SetupTabForWorksheet; clearing Tag makes FindTab stop matching the tab even
        /// before it leaves the strip.
        /// </summary>
        private void RemoveTabWorksheet(Tab t, Worksheet w)
        {
            t.Tag = null;
            viewStates.Remove(w);
        }

        /// <summary>
        /// Linear search comparing Tag by reference; returns the first tab bound to the sheet, or
        /// null when none is, as for hidden sheets.
        /// </summary>
        private Tab FindTab(Worksheet w)
        {
            foreach (Tab t in tabControl.Tabs)
            {
                if (t.Tag == w)
                    return t;
            }

            return null;
        }

        /// <summary>
        /// Returns null when no sheet is active or the active sheet has no entry; callers then skip
        /// saving or restoring.
        /// </summary>
        private ViewState GetActiveViewState()
        {
            Worksheet w = this.ActiveWorksheet;
            if (w == null)
                return null;

            ViewState state;
            if (viewStates.TryGetValue(w, out state))
                return state;

            return null;
        }

        #endregion

        #endregion

        #region Control layout
    
        private void bFunctions_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Toggles the formula bar between its designer height of 26 pixels and a fixed 80 pixels
        /// and swaps the arrow image; the multiline formula box is anchored on all four sides, so
        /// it grows and shrinks with the panel.
        /// </summary>
        private void bExpand_Click(object sender, EventArgs e)
        {
            this.formulaBarExpanded = !this.formulaBarExpanded;
            if (this.formulaBarExpanded)
            {
                this.formulaBar.Height = 80;
                this.bExpand.Image = global::IxvoTran.Spreadsheet.Properties.Resources.up;
            }
            else
            {
                this.formulaBar.Height = this.formulaBarHeight;
                this.bExpand.Image = global::IxvoTran.Spreadsheet.Properties.Resources.down;
            }
        }

        #endregion
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the background color for the view.
        /// </summary>
        [Category("Appearance")]
        [Description("The background color of the view.")]
        public new System.Drawing.Color BackColor
        {
            get
            {
                // Hides UserControl.BackColor: the colour is stored on the worksheet view, and
                // this control's own background is left as it was.
                return this.worksheetView.BackColor;
            }
            set
            {
                this.worksheetView.BackColor = value;
            }
        }

        /// <summary>
        /// Designer serialization hook for the hidden BackColor, deferring to the worksheet view's
        /// own default.
        /// </summary>
        internal bool ShouldSerializeBackColor()
        {
            return this.worksheetView.ShouldSerializeBackColor();
        }

        internal void ResetBackColor()
        {
            // Resets the colour on the worksheet view, where BackColor keeps it.
            this.worksheetView.ResetBackColor();
        }

        /// <summary>
        /// Gets or sets the Workbook displayed in the view.
        /// </summary>
        [Category("Data")]
        [Description("The Workbook displayed in the view.")]
        [DefaultValue(null)]
        public Workbook Workbook
        {
            get
            {
                return workbook;
            }
            set
            {
                // Same instance: nothing to rebind, and the tabs are left as they are.
                if (workbook == value)
                    return;

                // The old workbook's handlers come off first, then every tab bound to one of its
                // sheets is unbound and removed along with its view state.
                if (workbook != null)
                {
                    DetachWorkbookHandlers();

                    foreach (Worksheet w in workbook.Worksheets)
                    {
                        Tab t = FindTab(w);
                        if (t != null)
                        {
                            RemoveTabWorksheet(t, w);
                            tabControl.Tabs.Remove(t);
                        }
                    }
                }

                workbook = value;

                if (workbook != null)
                {
                    // Each subscription here is removed again in DetachWorkbookHandlers.
                    workbook.ActionUndone += workbook_ActionUndone;
                    workbook.ActionRedone += workbook_ActionRedone;
                    workbook.WorksheetChanged += workbook_WorksheetChanged;
                    workbook.InitializationCompleted += workbook_InitializationCompleted;
                    workbook.Worksheets.CollectionChanged += workbook_WorksheetsChanged;
                    workbook.Worksheets.ItemRenamed += workbook_WorksheetRenamed;

                    // Builds tabs for the visible sheets in workbook order, as
                    // workbook_InitializationCompleted does, starting from a strip already emptied
                    // of the old workbook's tabs.
                    int tabPosition = 0;
                    for(int i = 0; i < workbook.Worksheets.Count; i++)
                    {
                        var ws = workbook.Worksheets[i];
                        if (ws.Visible)
                        {
                            Tab newTab = new Tab();
                            SetupTabForWorksheet(newTab, ws);
                            tabControl.Tabs.Insert(tabPosition++, newTab);
                        }
                    }
                }

                // The tab strip, including its new-tab button, is usable only with a workbook,
                // since tabControl_TabAdding adds to Workbook.Worksheets.
                tabControl.Enabled = (workbook != null);

                // Shows the sheet of whatever tab is now selected, or none when no workbook is
                // assigned.
                UpdateWorksheetView();
            }
        }

        /// <summary>
        /// Gets or sets the worksheet which is displayed in the view.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Worksheet ActiveWorksheet
        {
            get
            {
                // Derived from the selected tab rather than stored: null without a workbook, with
                // no selection (-1) or with an index past the last tab; otherwise the Worksheet in
                // that tab's Tag.
                if (this.workbook == null)
                    return null;
                
                if(this.tabControl.SelectedIndex >= 0)
                {
                    if(this.tabControl.SelectedIndex < this.tabControl.Tabs.Count)
                    {
                        return (Worksheet)this.tabControl.Tabs[this.tabControl.SelectedIndex].Tag;
                    }
                }

                return null;
            }
            set
            {
                if (this.workbook == null)
                    return;
                    
                // A sheet with no tab, such as a hidden sheet or one from another workbook, is
                // ignored without error.
                Tab selectedTab = FindTab(value);
                if (selectedTab == null)
                    return;

                int selectedIndex = tabControl.Tabs.IndexOf(selectedTab);
                // Changing the selected tab is all this setter does; the worksheet view follows
                // through tabControl_SelectedIndexChanged.
                if (selectedIndex != -1)
                    tabControl.SelectedIndex = selectedIndex;
            }
        }

        /// <summary>
        /// Gets the active cell selection.
        /// </summary>
        /// <remarks>The selection can contain one or more rectangular ranges of cells.</remarks>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Selection Selection
        {
            get
            {
                // The selection belongs to the sheet the worksheet view currently shows.
                return this.worksheetView.Selection;
            }
        }
        
        /// <summary>
        /// Gets or sets whether to display the cell selection.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(true)]
        [Description("Specifies whether to display the cell selection.")]
        public bool ShowSelection
        {
            get
            {
                return this.worksheetView.ShowSelection;
            }
            set
            {
                this.worksheetView.ShowSelection = value;
            }
        }

        /// <summary>
        /// Gets or sets the current cell.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Cell ActiveCell
        {
            get
            {
                return this.worksheetView.ActiveCell;
            }
            set
            {
                // Set on the worksheet view; when that view reports the change through
                // PropertyChanged, worksheetControl_PropertyChanged records it in the sheet's
                // ViewState.
                this.worksheetView.ActiveCell = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to display the active cell.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(true)]
        [Description("Specifies whether to display the active cell.")]
        public bool ShowActiveCell
        {
            get
            {
                return this.worksheetView.ShowActiveCell;
            }
            set
            {
                this.worksheetView.ShowActiveCell = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to display the range affected by the autofilter.
        /// </summary>
        /// <remarks>The autofilter range is displayed with a blue outline.</remarks>
        [Category("Appearance")]
        [DefaultValue(true)]
        [Description("Specifies whether to display the range affected by the autofilter.")]
        public bool ShowAutoFilterRange
        {
            get
            {
                return this.worksheetView.ShowAutoFilterRange;
            }
            set
            {
                this.worksheetView.ShowAutoFilterRange = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of the horizontal scroll bar.
        /// </summary>
        [Category("Layout")]
        [Description("The value of the horizontal scrollbar."), DefaultValue(0)]
        public int ScrollX
        {
            get
            {
                return this.worksheetView.ScrollX;
            }
            set
            {
                // Scroll values live on the worksheet view; the per-sheet copy in ViewState is
                // updated only through its PropertyChanged reports.
                this.worksheetView.ScrollX = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of the vertical scroll bar.
        /// </summary>
        [Category("Layout")]
        [Description("The value of the vertical scrollbar."), DefaultValue(0)]
        public int ScrollY
        {
            get
            {
                return this.worksheetView.ScrollY;
            }
            set
            {
                this.worksheetView.ScrollY = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the tabs are visible.
        /// </summary>
        [Category("Tabs")]
        [DefaultValue(true)]
        [Description("Specifies whether the tabs are visible.")]
        public bool ShowTabs
        {
            get
            {
                return this.tabControl.Visible;
            }
            set
            {
                // Invalidate repaints this control after the strip appears or disappears.
                this.tabControl.Visible = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the tabs alignment.
        /// </summary>
        [Category("Tabs")]
        [DefaultValue(TabAlignment.Bottom)]
        [Description("The tabs alignment.")]
        public TabAlignment TabAlignment
        {
            get
            {
                return this.tabControl.TabAlignment;
            }
            set
            {
                // Same alignment: dock and size stay as they are.
                if (this.tabControl.TabAlignment == value)
                    return;

                this.tabControl.TabAlignment = value;
                switch (value)
                {
                    case TabAlignment.Left:
                        // Side docking: the strip's thickness, tabsHeight, becomes its width, and
                        // docking stretches its length along the side, so the 100 given here does
                        // not remain.
                        this.tabControl.Dock = DockStyle.Left;
                        this.tabControl.Size = new Size(this.tabsHeight, 100);
                        break;

                    case TabAlignment.Top:
                        // Top and bottom docking keep tabsHeight as the height, and docking
                        // stretches the width across the control.
                        this.tabControl.Dock = DockStyle.Top;
                        this.tabControl.Size = new Size(100, this.tabsHeight);
                        break;

                    case TabAlignment.Right:
                        this.tabControl.Dock = DockStyle.Right;
                        this.tabControl.Size = new Size(this.tabsHeight, 100);
                        break;

                    case TabAlignment.Bottom:
                        this.tabControl.Dock = DockStyle.Bottom;
                        this.tabControl.Size = new Size(100, this.tabsHeight);
                        break;
                }

                // Repaint after the layout change.
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets whether to display a close button for each tab.
        /// </summary>
        [Category("Tabs")]
        [DefaultValue(false)]
        [Description("Specifies whether to display a close button for each tab.")]
        public bool ShowTabCloseButtons
        {
            get
            {
                return this.tabControl.ShowCloseButtons;
            }
            set
            {
                // Off by default; with it on, closing a tab goes through tabControl_TabRemoving,
                // where WorksheetRemoving can cancel, and then tabControl_TabRemoved, which
                // deletes the worksheet from the workbook.
                this.tabControl.ShowCloseButtons = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to display the tab navigation buttons.
        /// </summary>
        [Category("Tabs")]
        [DefaultValue(true)]
        [Description("Specifies whether the tab navigation buttons.")]
        public bool ShowTabNavigationButtons
        {
            get
            {
                return this.tabControl.ShowNavigationButtons;
            }
            set
            {
                this.tabControl.ShowNavigationButtons = value;
            }
        }

        /// <summary>
        /// Gets or sets the 'Create New Tab' button.
        /// </summary>
        [Category("Tabs")]
        [DefaultValue(true)]
        [Description("Specifies whether to display the 'Create New Tab' button.")]
        public bool ShowCreateNewTab
        {
            get
            {
                return this.tabControl.ShowCreateNewTab;
            }
            set
            {
                // The new-tab button leads to tabControl_TabAdding, which adds a worksheet to the
                // workbook.
                this.tabControl.ShowCreateNewTab = value;
            }
        }

        /// <summary>
        /// Gets or sets whether tabs can be rearranged interactively.
        /// </summary>
        [Category("Tabs")]
        [DefaultValue(true)]
        [Description("Specifies whether tabs can be rearranged interactively.")]
        public bool AllowTabReorder
        {
            get
            {
                return this.tabControl.AllowReorder;
            }
            set
            {
                // Reordering tabs leads to tabControl_TabMoved, which moves the sheet inside the
                // workbook as well.
                this.tabControl.AllowReorder = value;
            }
        }

        /// <summary>
        /// Gets or sets whether tabs can be in-place edited.
        /// </summary>
        [Category("Tabs")]
        [DefaultValue(true)]
        [Description("Specifies whether tabs can be in-place edited.")]
        public bool AllowTabEdit
        {
            get
            {
                return this.tabControl.AllowEdit;
            }
            set
            {
                // Editing a tab title leads to tabControl_TabRenaming, which renames the worksheet
                // and cancels the edit when that fails.
                this.tabControl.AllowEdit = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to display the grid lines.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(true)]
        [Description("Specifies whether to display the grid lines.")]
        public bool ShowGridLines
        {
            get
            {
                return this.worksheetView.ShowGridLines;
            }
            set
            {
                this.worksheetView.ShowGridLines = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to draw the default grid lines for cells with set background.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(false)]
        [Description("Specifies whether to draw the default grid lines for cells with set background.")]
        public bool DrawFilledCellBorders
        {
            get
            {
                return this.worksheetView.DrawFilledCellBorders;
            }
            set
            {
                this.worksheetView.DrawFilledCellBorders = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to display the auto-fill handle at the bottom-right side of the selection.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(true)]
        [Description("Specifies whether to display the auto-fill handle at the bottom-right side of the selection.")]
        public bool AllowAutoFill
        {
            get
            {
                return this.worksheetView.AllowAutoFill;
            }
            set
            {
                this.worksheetView.AllowAutoFill = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the auto-fill tool should only copy values, instead of extrapolating new values
        /// from the selection.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        [Description("Specifies whether the auto-fill tool should only copy values, instead of extrapolating new values from the selection.")]
        public bool AutoFillCopyOnly
        {
            get
            {
                return this.worksheetView.AutoFillCopyOnly;
            }
            set
            {
                this.worksheetView.AutoFillCopyOnly = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the user can interactively move the worksheet headers, by
        /// selecting the entire olumn or row and dragging.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(true)]
        [Description("Specifies whether the user can interactively move the worksheet headers, by selecting the entire olumn or row and dragging.")]
        public bool AllowMoveHeaders
        {
            get
            {
                return this.worksheetView.AllowMoveHeaders;
            }
            set
            {
                this.worksheetView.AllowMoveHeaders = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the user can interactively move cells around the worksheet, by pressing
        /// the left mouse button near the edge of the currently selected cells and dragging.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(true)]
        [Description("Specifies whether the user can interactively move cells around the worksheet, by pressing the left mouse button near the edge of the currently selected cells and dragging.")]
        public bool AllowMoveCells
        {
            get
            {
                return this.worksheetView.AllowMoveCells;
            }
            set
            {
                this.worksheetView.AllowMoveCells = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to display tooltips when scrolling with the thumb.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(true)]
        [Description("Specifies whether to display tooltips when scrolling with the thumb.")]
        public bool ShowScrollToolTips
        {
            get
            {
                return this.worksheetView.ShowScrollToolTips;
            }
            set
            {
                this.worksheetView.ShowScrollToolTips = value;
            }
        }

        /// <summary>
        /// Gets or sets the format of the tooltip that is displayed when the
        /// view is scrolled horizontally.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue("Column: {0}")]
        [Description("The format of the tooltip that is displayed when the view is scrolled horizontally.")]
        public string HScrollToolTipFormat
        {
            get
            {
                return this.worksheetView.HScrollToolTipFormat;
            }
            set
            {
                this.worksheetView.HScrollToolTipFormat = value;
            }
        }

        /// <summary>
        /// Gets or sets the format of the tooltip that is displayed when the
        /// view is scrolled vertically.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue("Row: {0}")]
        [Description("The format of the tooltip that is displayed when the view is scrolled vertically.")]
        public string VScrollToolTipFormat
        {
            get
            {
                return this.worksheetView.VScrollToolTipFormat;
            }
            set
            {
                this.worksheetView.VScrollToolTipFormat = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to display tooltips when the user resizes row or column headers.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(true)]
        [Description("Specifies whether to display tooltips when the user resizes row or column headers.")]
        public bool ShowResizeHeaderToolTips
        {
            get
            {
                return this.worksheetView.ShowResizeHeaderToolTips;
            }
            set
            {
                this.worksheetView.ShowResizeHeaderToolTips = value;
            }
        }

        /// <summary>
        /// Gets or sets the format of the tooltip that is displayed when a
        /// column is resized interactively.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue("Width: {0}")]
        [Description("The format of the tooltip that is displayed when a column is resized interactively.")]
        public string ResizeColumnToolTipFormat
        {
            get
            {
                return this.worksheetView.ResizeColumnToolTipFormat;
            }
            set
            {
                this.worksheetView.ResizeColumnToolTipFormat = value;
            }
        }

        /// <summary>
        /// Gets or sets the format of the tooltip that is displayed when a
        /// row is resized interactively.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue("Height: {0}")]
        [Description("The format of the tooltip that is displayed when a row is resized interactively.")]
        public string ResizeRowToolTipFormat
        {
            get
            {
                return this.worksheetView.ResizeRowToolTipFormat;
            }
            set
            {
                this.worksheetView.ResizeRowToolTipFormat = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to display the row and column headers.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(true)]
        [Description("Specifies whether to display the row and column headers.")]
        public bool ShowHeaders
        {
            get
            {
                return this.worksheetView.ShowHeaders;
            }
            set
            {
                this.worksheetView.ShowHeaders = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to display indicators for hidden row and column headers.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(true)]
        [Description("Specifies whether to display indicators for hidden row and column headers.")]
        public bool ShowHiddenHeaderIndicators
        {
            get
            {
                return this.worksheetView.ShowHiddenHeaderIndicators;
            }
            set
            {
                this.worksheetView.ShowHiddenHeaderIndicators = value;
            }
        }

        /// <summary>
        /// Gets or sets whether users can resize rows and columns by dragging cell borders.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        [Description("Specifies whether users can resize rows and columns by dragging cell borders.")]
        public bool AllowResizeCells
        {
            get
            {
                return this.worksheetView.AllowResizeCells;
            }
            set
            {
                this.worksheetView.AllowResizeCells = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of the row header.
        /// </summary>
        [Category("Appearance")]
        [TypeConverter(typeof(MeasureConverter))]
        [Description("The width of the row header.")]
        public Measure RowHeaderWidth
        {
            get
            {
                return this.worksheetView.RowHeaderWidth;
            }
            set
            {
                this.worksheetView.RowHeaderWidth = value;
            }
        }

        private bool ShouldSerializeRowHeaderWidth()
        {
			// The designer writes RowHeaderWidth only when it differs from the default width in
			// Constants, which ResetRowHeaderWidth restores.
			return !this.RowHeaderWidth.Equals(Measure.Pixel(Constants.DefaultRowHeaderWidth));
        }
        
        private void ResetRowHeaderWidth()
        {
            this.RowHeaderWidth = Measure.Pixel(Constants.DefaultRowHeaderWidth);
        }

        /// <summary>
        /// Gets or sets the height of the column header.
        /// </summary>
        [Category("Appearance")]
        [Description("The height of the column header.")]
        public Measure ColumnHeaderHeight
        {
            get
            {
                return this.worksheetView.ColumnHeaderHeight;
            }
            set
            {
                this.worksheetView.ColumnHeaderHeight = value;
            }
        }

        private bool ShouldSerializeColumnHeaderHeight()
        {
            // Same rule for ColumnHeaderHeight against its default in Constants.
            return !this.ColumnHeaderHeight.Equals(Measure.Pixel(Constants.DefaultColumnHeaderHeight));
        }

        private void ResetColumnHeaderHeight()
        {
            this.ColumnHeaderHeight = Measure.Pixel(Constants.DefaultColumnHeaderHeight);
        }

        /// <summary>
        /// Gets or sets whether to display the horizontal scroll bar.
        /// </summary>
        [Category("Layout")]
        [DefaultValue(true)]
        [Description("Specifies whether to display the horizontal scroll bar.")]
        public bool ShowHorizontalScrollBar
        {
            get
            {
                return this.worksheetView.ShowHorizontalScrollBar;
            }
            set
            {
                this.worksheetView.ShowHorizontalScrollBar = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to display the vertical scroll bar.
        /// </summary>
        [Category("Layout")]
        [DefaultValue(true)]
        [Description("Specifies whether to display the vertical scroll bar.")]
        public bool ShowVerticalScrollBar
        {
            get
            {
                return this.worksheetView.ShowVerticalScrollBar;
            }
            set
            {
                this.worksheetView.ShowVerticalScrollBar = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to display the formula bar.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(true)]
        [Description("Specifies whether to display the formula bar.")]
        public bool ShowFormulaBar
        {
            get
            {
                // Returns the stored request, not formulaBar.Visible, which reads false while the
                // control itself is not shown.
                return this.showFormulaBar;
            }
            set
            {
                // An unchanged value returns early and leaves the bar untouched.
                if (this.showFormulaBar == value)
                    return;

                this.showFormulaBar = value;
                // Applied at once; OnLoad applies the same flag again when the control loads.
                this.formulaBar.Visible = this.showFormulaBar;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the cell selected in the view is being edited.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsEditing
        {
            get
            {
                // Reflects the worksheet view's editor, which the formula box also opens when it
                // gains focus.
                return this.worksheetView.IsEditing;
            }
        }

        /// <summary>
        /// Gets or sets the cursor displayed when the mouse pointer is over empty document area.
        /// </summary>
        [Category("Mouse cursors")]
        [Description("Cursor displayed when the mouse pointer is over empty document area.")]
        public System.Windows.Forms.Cursor PointerCursor
        {
            get
            {
                return this.worksheetView.PointerCursor;
            }
            set
            {
                this.worksheetView.PointerCursor = value;
            }
        }

        private bool ShouldSerializePointerCursor()
        {
            // Cursor properties follow the designer's ShouldSerialize and Reset pattern: the value
            // is written only when it differs from the standard cursor used as its default,
            // Cursors.Arrow here, and the Reset method puts that cursor back.
            return !this.PointerCursor.Equals(System.Windows.Forms.Cursors.Arrow);
        }

        private void ResetPointerCursor()
        {
            this.PointerCursor = System.Windows.Forms.Cursors.Arrow;
        }

        /// <summary>
        /// Gets or sets the cursor displayed when an object cannot be created.
        /// </summary>
        [Category("Mouse cursors")]
        [Description("Cursor displayed when an object cannot be created.")]
        public System.Windows.Forms.Cursor DisallowCursor
        {
            get
            {
                return this.worksheetView.DisallowCursor;
            }
            set
            {
                this.worksheetView.DisallowCursor = value;
            }
        }

        private bool ShouldSerializeDisallowCursor()
        {
            // Default for the disallow cursor is Cursors.No.
            return !this.DisallowCursor.Equals(System.Windows.Forms.Cursors.No);
        }

        private void ResetDisallowCursor()
        {
            this.DisallowCursor = System.Windows.Forms.Cursors.No;
        }

        /// <summary>
        /// Gets or sets the cursor displayed when an object can be modified.
        /// </summary>
        [Category("Mouse cursors")]
        [Description("Cursor displayed when an object can be modified.")]
        public System.Windows.Forms.Cursor MoveCursor
        {
            get
            {
                return this.worksheetView.MoveCursor;
            }
            set
            {
                this.worksheetView.MoveCursor = value;
            }
        }

        private bool ShouldSerializeMoveCursor()
        {
            // Default for the move cursor is Cursors.SizeAll.
            return !this.MoveCursor.Equals(System.Windows.Forms.Cursors.SizeAll);
        }

        private void ResetMoveCursor()
        {
            this.MoveCursor = System.Windows.Forms.Cursors.SizeAll;
        }

        /// <summary>
        /// Gets or sets the cursor displayed when an object would be resized horizontally.
        /// </summary>
        [Category("Mouse cursors")]
        [Description("Indicates that an object would be resized horizontally.")]
        public System.Windows.Forms.Cursor HorizontalResizeCursor
        {
            get
            {
                return this.worksheetView.HorizontalResizeCursor;
            }
            set
            {
                this.worksheetView.HorizontalResizeCursor = value;
            }
        }

        private bool ShouldSerializeHorizontalResizeCursor()
        {
            // Default for horizontal resizing is Cursors.SizeWE.
            return !this.HorizontalResizeCursor.Equals(System.Windows.Forms.Cursors.SizeWE);
        }

        private void ResetHorizontalResizeCursor()
        {
            this.HorizontalResizeCursor = System.Windows.Forms.Cursors.SizeWE;
        }

        /// <summary>
        /// Gets or sets the cursor displayed when an object would be resized vertically.
        /// </summary>
        [Category("Mouse cursors")]
        [Description("Indicates that an object would be resized vertically.")]
        public System.Windows.Forms.Cursor VerticalResizeCursor
        {
            get
            {
                return this.worksheetView.VerticalResizeCursor;
            }
            set
            {
                this.worksheetView.VerticalResizeCursor = value;
            }
        }

        private bool ShouldSerializeVerticalResizeCursor()
        {
            // Default for vertical resizing is Cursors.SizeNS.
            return !this.VerticalResizeCursor.Equals(System.Windows.Forms.Cursors.SizeNS);
        }

        private void ResetVerticalResizeCursor()
        {
            this.VerticalResizeCursor = System.Windows.Forms.Cursors.SizeNS;
        }

        /// <summary>
        /// Gets or sets the cursor displayed when a row would be resized.
        /// </summary>
        [Category("Mouse cursors")]
        [Description("Indicates that a row would be resized.")]
        public System.Windows.Forms.Cursor HorizontalSplitCursor
        {
            get
            {
                return this.worksheetView.HorizontalSplitCursor;
            }
            set
            {
                this.worksheetView.HorizontalSplitCursor = value;
            }
        }

        private bool ShouldSerializeHorizontalSplitCursor()
        {
            return !this.HorizontalSplitCursor.Equals(System.Windows.Forms.Cursors.HSplit);
        }

        private void ResetHorizontalSplitCursor()
        {
            this.HorizontalSplitCursor = System.Windows.Forms.Cursors.HSplit;
        }

        /// <summary>
        /// Gets or sets the cursor displayed when a column would be resized.
        /// </summary>
        [Category("Mouse cursors")]
        [Description("Indicates that a column would be resized.")]
        public System.Windows.Forms.Cursor VerticalSplitCursor
        {
            get
            {
                return this.worksheetView.VerticalSplitCursor;
            }
            set
            {
                this.worksheetView.VerticalSplitCursor = value;
            }
        }

        private bool ShouldSerializeVerticalSplitCursor()
        {
            return !this.VerticalSplitCursor.Equals(System.Windows.Forms.Cursors.VSplit);
        }

        private void ResetVerticalSplitCursor()
        {
            this.VerticalSplitCursor = System.Windows.Forms.Cursors.VSplit;
        }

        /// <summary>
        /// Gets or sets the cursor displayed when an object would be resized in both directions.
        /// </summary>
        [Category("Mouse cursors")]
        [Description("Indicates that an object would be resized in both directions.")]
        public System.Windows.Forms.Cursor DiagonalResizeCursor
        {
            get
            {
                return this.worksheetView.DiagonalResizeCursor;
            }
            set
            {
                this.worksheetView.DiagonalResizeCursor = value;
            }
        }

        private bool ShouldSerializeDiagonalResizeCursor()
        {
            // The two diagonal resize cursors default to SizeNWSE and SizeNESW respectively.
            return !this.DiagonalResizeCursor.Equals(System.Windows.Forms.Cursors.SizeNWSE);
        }

        private void ResetDiagonalResizeCursor()
        {
            this.DiagonalResizeCursor = System.Windows.Forms.Cursors.SizeNWSE;
        }

        /// <summary>
        /// Gets or sets the cursor displayed when an object would be resized in both directions.
        /// </summary>
        [Category("Mouse cursors")]
        [Description("Indicates that an object would be resized in both directions.")]
        public System.Windows.Forms.Cursor CounterDiagonalResizeCursor
        {
            get
            {
                return this.worksheetView.CounterDiagonalResizeCursor;
            }
            set
            {
                this.worksheetView.CounterDiagonalResizeCursor = value;
            }
        }

        private bool ShouldSerializeCounterDiagonalResizeCursor()
        {
            return !this.CounterDiagonalResizeCursor.Equals(System.Windows.Forms.Cursors.SizeNESW);
        }

        private void ResetCounterDiagonalResizeCursor()
        {
            this.CounterDiagonalResizeCursor = System.Windows.Forms.Cursors.SizeNESW;
        }

        /// <summary>
        /// Gets or sets the cursor displayed when the mouse is over the auto fill handle.
        /// </summary>
        [Category("Mouse cursors")]
        [Description("Indicates that the mouse is over the auto fill handle.")]
        public System.Windows.Forms.Cursor AutoFillCursor
        {
            get
            {
                return this.worksheetView.AutoFillCursor;
            }
            set
            {
                this.worksheetView.AutoFillCursor = value;
            }
        }

        private bool ShouldSerializeAutoFillCursor()
        {
            // Default for the auto-fill handle is Cursors.Cross.
            return !this.AutoFillCursor.Equals(System.Windows.Forms.Cursors.Cross);
        }

        private void ResetAutoFillCursor()
        {
            this.AutoFillCursor = System.Windows.Forms.Cursors.Cross;
        }

        /// <summary>
        /// Gets or sets the cursor displayed when the mouse is over a hyperlink.
        /// </summary>
        [Category("Mouse cursors")]
        [Description("Indicates that the mouse is over a hyperlink.")]
        public System.Windows.Forms.Cursor HyperlinkCursor
        {
            get
            {
                return this.worksheetView.HyperlinkCursor;
            }
            set
            {
                this.worksheetView.HyperlinkCursor = value;
            }
        }

        private bool ShouldSerializeHyperlinkCursor()
        {
            // Default for hyperlinks is Cursors.Hand.
            return !this.HyperlinkCursor.Equals(System.Windows.Forms.Cursors.Hand);
        }

        private void ResetHyperlinkCursor()
        {
            this.HyperlinkCursor = System.Windows.Forms.Cursors.Hand;
        }

        /// <summary>
        /// The license key of the control.
        /// </summary>
        [Description("The license key of the control."), DefaultValue("")]
        public string LicenseKey
        {
            // Returns the last key set, not anything read back from the license manager.
            get { return _licenseKey; }
            set
            {
                // An unchanged value returns early so the same key is not registered again; each
                // new value is handed to LicenseManager.AddLicense.
                if (_licenseKey == value)
                    return;
                _licenseKey = value;
                IxvoTran.Licensing.LicenseManager.AddLicense(value);
            }
        }


        #endregion

        #region Events

        /// <summary>
        /// Raised when a new worksheet is added to the view interactively,
        /// that is, when the user clicks on the 'Create New Tab' button.
        /// </summary>
        [Category("Workbook"),
        Description("Raised when a new worksheet is added to the view interactively, that is, when the user clicks on the 'Create New Tab' button.")]
        public event EventHandler<WorksheetEventArgs> WorksheetAdded;

        /// <summary>
        /// Raised when a worksheet is about to be removed interactively,
        /// that is, when the user clicks the close button of its associated tab.
        /// </summary>
        [Category("Workbook"),
        Description("Raised when a worksheet is about to be removed interactively, that is, when the user clicks the close button of its associated tab.")]
        public event EventHandler<WorksheetValidationEventArgs> WorksheetRemoving;

        /// <summary>
        /// Raised when a worksheet is removed interactively,
        /// that is, when the user clicks the close button of its associated tab.
        /// </summary>
        [Category("Workbook"),
        Description("Raised when a worksheet is removed interactively, that is, when the user clicks the close button of its associated tab.")]
        public event EventHandler<WorksheetEventArgs> WorksheetRemoved;

        /// <summary>
        /// Raised when the currently active worksheet is changed.
        /// </summary>
        [Category("Workbook"),
        Description("Raised when the currently active worksheet is changed.")]
        public event EventHandler ActiveWorksheetChanged;

        /// <summary>
        /// Raised when the active cell is changed.
        /// </summary>
        [Category("Workbook"),
        Description("Raised when the active cell is changed.")]
        public event EventHandler ActiveCellChanged;

        /// <summary>
        /// Raised when the current cell selection is changed interactively.
        /// </summary>
        [Category("Workbook"),
        Description("Raised when the current cell selection is changed interactively.")]
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Raised when a worksheet tab is clicked with the mouse.
        /// </summary>
        [Category("Workbook"),
        Description("Raised when a worksheet tab is clicked with the mouse.")]
        public event EventHandler<WorksheetMouseEventArgs> WorksheetTabClicked;

        /// <summary>
        /// Raised when a worksheet in-place edit failed due to repeating names.
        /// </summary>
        [Category("Workbook"),
        Description("Raised when a worksheet in-place edit failed due to repeating names.")]
        public event EventHandler<WorksheetEventArgs> WorksheetRenameFailed;

        /// <summary>
        /// Raised when a worksheet is renamed through in-place edit.
        /// </summary>
        [Category("Workbook"),
        Description("Raised when a worksheet is renamed through in-place edit.")]
        public event EventHandler<WorksheetEventArgs> WorksheetRenamed;

        /// <summary>
        /// Raised when a cell of the active worksheet is clicked.
        /// </summary>
        [Category("Workbook"),
        Description("Raised when a cell of the active worksheet is clicked.")]
        public event EventHandler<CellMouseEventArgs> CellClicked;

        /// <summary>
        /// Raised when an object of the active worksheet is clicked.
        /// </summary>
        [Category("Workbook"),
        Description("Raised when an object of the active worksheet is clicked.")]
        public event EventHandler<ObjectMouseEventArgs> ObjectClicked;

        /// <summary>
        /// Raised when a column of the active worksheet is clicked.
        /// </summary>
        [Category("Workbook"),
        Description("Raised when a column of the active worksheet is clicked.")]
        public event EventHandler<ColumnMouseEventArgs> ColumnClicked;

        /// <summary>
        /// Raised when a row of the active worksheet is clicked.
        /// </summary>
        [Category("Workbook"),
        Description("Raised when a row of the active worksheet is clicked.")]
        public event EventHandler<RowMouseEventArgs> RowClicked;

        /// <summary>
        /// Raised when an in-place edit operation is about to start,
        /// before the in-place editor is displayed.
        /// </summary>
        [Category("In-place Edit"),
        Description("Raised when an in-place edit operation is about to start, before the in-place editor is displayed.")]
        public event EventHandler<InplaceEditValidationEventArgs> InplaceEditStarting;

        /// <summary>
        /// Raised when an in-place edit operation has started,
        /// after the in-place editor is displayed.
        /// </summary>
        [Category("In-place Edit"),
        Description("Raised when an in-place edit operation has started, after the in-place editor is displayed.")]
        public event EventHandler<InplaceEditEventArgs> InplaceEditStarted;

        /// <summary>
        /// Raised when an in-place edit operation is about to finish,
        /// before the in-place editor is closed.
        /// </summary>
        [Category("In-place Edit"),
        Description("Raised when an in-place edit operation is about to finish, before the in-place editor is closed.")]
        public event EventHandler<InplaceEditValidationEventArgs> InplaceEditEnding;

        /// <summary>
        /// Raised when an inplace-edit operation has finished.
        /// </summary>
        [Category("In-place Edit"),
        Description("Raised when an inplace-edit operation has finished.")]
        public event EventHandler<InplaceEditEventArgs> InplaceEditEnded;

        /// <summary>
        /// Raised while the user is moving or resizing an interactive object.
        /// </summary>
        [Category("Objects"),
        Description("Raised while the user is moving or resizing an interactive object.")]
        public event EventHandler<ObjectInteractionValidationEventArgs> ObjectStartModifying;
        
        /// <summary>
        /// Raised when the user starts modifying an interactive object.
        /// </summary>
        [Category("Objects"),
        Description("Raised when the user starts modifying an interactive object.")]
        public event EventHandler<ObjectInteractionValidationEventArgs> ObjectModifying;
        
        /// <summary>
        /// Raised when the user completes the modification of an object.
        /// </summary>
        [Category("Objects"),
        Description("Raised when the user completes the modification of an object.")]
        public event EventHandler<ObjectInteractionEventArgs> ObjectModified;
        
        /// <summary>
        /// Raised when the user cancels the modification of an object.
        /// </summary>
        [Category("Objects"),
        Description("Raised when the user cancels the modification of an object.")]
        public event EventHandler<ObjectInteractionEventArgs> ObjectModifyCancelled;

        /// <summary>
        /// Raised when the user is about to select an object.
        /// </summary>
        [Category("Objects"),
        Description("Raised when the user is about to select an object.")]
        public event EventHandler<ObjectInteractionValidationEventArgs> ObjectSelecting;

        /// <summary>
        /// Raised when an object is selected, either programmatically or interactively.
        /// </summary>
        [Category("Objects"),
        Description("Raised when an object is selected, either programmatically or interactively.")]
        public event EventHandler<ObjectEventArgs> ObjectSelected;
        
        /// <summary>
        /// Raised when an object is deselected, either programmatically or interactively.
        /// </summary>
        [Category("Objects"),
        Description("Raised when an object is deselected, either programmatically or interactively.")]
        public event EventHandler<ObjectEventArgs> ObjectDeselected;
        
        /// <summary>
        /// Raised when an object is about to be deleted interactively.
        /// </summary>
        [Category("Objects"),
        Description("Raised when an object is about to be deleted interactively.")]
        public event EventHandler<ObjectValidationEventArgs> ObjectDeleting;
        
        /// <summary>
        /// Raised when an object is deleted interactively.
        /// </summary>
        [Category("Objects"),
        Description("Raised when an object is deleted interactively.")]
        public event EventHandler<ObjectEventArgs> ObjectDeleted;
        
        /// <summary>
        /// Raised when a cell containing a hyperlink is clicked.
        /// </summary>
        [Category("Action"),
        Description("Raised when a cell containing a hyperlink is clicked.")]
        public event EventHandler<CellEventArgs> HyperlinkClicked;

        /// <summary>
        /// Raised when a column outline level has been activated interactively.
        /// </summary>
        [Category("Outlines"),
        Description("Raised when a column outline level has been activated interactively.")]
        public event EventHandler<OutlineEventArgs> ColumnOutlineLevelToggled;

        /// <summary>
        /// Raised when a row outline level has been activated interactively.
        /// </summary>
        [Category("Outlines"),
        Description("Raised when a row outline level has been activated interactively.")]
        public event EventHandler<OutlineEventArgs> RowOutlineLevelToggled;

        /// <summary>
        /// Raised when a column group has been expanded interactively.
        /// </summary>
        [Category("Outlines"),
        Description("Raised when a column group has been expanded interactively.")]
        public event EventHandler<ColumnEventArgs> ColumnGroupExpanded;

        /// <summary>
        /// Raised when a column group has been collapsed interactively.
        /// </summary>
        [Category("Outlines"),
        Description("Raised when a column group has been collapsed interactively.")]
        public event EventHandler<ColumnEventArgs> ColumnGroupCollapsed;

        /// <summary>
        /// Raised when a row group has been expanded interactively.
        /// </summary>
        [Category("Outlines"),
        Description("Raised when a row group has been expanded interactively.")]
        public event EventHandler<RowEventArgs> RowGroupExpanded;

        /// <summary>
        /// Raised when a row group has been collapsed interactively.
        /// </summary>
        [Category("Outlines"),
        Description("Raised when a row group has been collapsed interactively.")]
        public event EventHandler<RowEventArgs> RowGroupCollapsed;

        /// <summary>
        /// Raised to allow custom drawing of view columns.
        /// </summary>
        [Category("Custom drawing"),
        Description("Raised to allow custom drawing of view columns.")]
        public event EventHandler<DrawColumnEventArgs> DrawColumn;

        /// <summary>
        /// Raised to allow custom drawing of view rows.
        /// </summary>
        [Category("Custom drawing"),
        Description("Raised to allow custom drawing of view rows.")]
        public event EventHandler<DrawRowEventArgs> DrawRow;

        /// <summary>
        /// Raised when one or more columns are resized interactively.
        /// </summary>
        [Category("Action"),
        Description("Raised when one or more columns are resized interactively.")]
        public event EventHandler<ColumnRangeEventArgs> ColumnsResized;

        /// <summary>
        /// Raised when one or more rows are resized interactively.
        /// </summary>
        [Category("Action"),
        Description("Raised when one or more rows are resized interactively.")]
        public event EventHandler<RowRangeEventArgs> RowsResized;

        /// <summary>
        /// Raised when one or more columns are moved interactively.
        /// </summary>
        [Category("Action"),
        Description("Raised when one or more columns are moved interactively.")]
        public event EventHandler<ColumnRangeEventArgs> ColumnsMoved;

        /// <summary>
        /// Raised when one or more rows are moved interactively.
        /// </summary>
        [Category("Action"),
        Description("Raised when one or more rows are moved interactively.")]
        public event EventHandler<RowRangeEventArgs> RowsMoved;

        /// <summary>
        /// Raised when one or more columns are being moved interactively.
        /// </summary>
        [Category("Action"),
        Description("Raised when one or more columns are being moved interactively.")]
        public event EventHandler<ColumnRangeMovingEventArgs> ColumnsMoving;

        /// <summary>
        /// Raised when one or more rows are being moved interactively.
        /// </summary>
        [Category("Action"),
        Description("Raised when one or more rows are being moved interactively.")]
        public event EventHandler<RowRangeMovingEventArgs> RowsMoving;

        /// <summary>
        /// Raised when one or more columns are being resized interactively.
        /// </summary>
        [Category("Action"),
        Description("Raised when one or more columns are being resized interactively.")]
        public event EventHandler<ColumnRangeResizingEventArgs> ColumnsResizing;

        /// <summary>
        /// Raised when one or more rows are being resized interactively.
        /// </summary>
        [Category("Action"),
        Description("Raised when one or more rows are being resized interactively.")]
        public event EventHandler<RowRangeResizingEventArgs> RowsResizing;
        #endregion

        #region Event handling

        /// <summary>
        /// The null check skips invoking an event with no subscribers, which would throw
        /// NullReferenceException; every raiser below uses the same check. Within this class
        /// WorksheetAdded is raised only from tabControl_TabAdded.
        /// </summary>
        protected virtual void OnWorksheetAdded(WorksheetEventArgs e)
        {
            if (this.WorksheetAdded != null)
                this.WorksheetAdded(this, e);
        }

        /// <summary>
        /// Subscribers set Cancel on e; tabControl_TabRemoving copies it to the tab strip so the
        /// tab stays.
        /// </summary>
        protected virtual void OnWorksheetRemoving(WorksheetValidationEventArgs e)
        {
            if (this.WorksheetRemoving != null)
                this.WorksheetRemoving(this, e);
        }

        /// <summary>
        /// Raised after the sheet has been removed from the workbook, so subscribers see the
        /// collection without it.
        /// </summary>
        protected virtual void OnWorksheetRemoved(WorksheetEventArgs e)
        {
            if (this.WorksheetRemoved != null)
                this.WorksheetRemoved(this, e);
        }

        /// <summary>
        /// Raised on tab selection changes and after workbook loading; the Workbook setter
        /// refreshes the view without raising it.
        /// </summary>
        protected virtual void OnActiveWorksheetChanged(EventArgs e)
        {
            if (this.ActiveWorksheetChanged != null)
                this.ActiveWorksheetChanged(this, e);
        }

        /// <summary>
        /// Raised only when the active sheet has a ViewState and no restore is running.
        /// </summary>
        protected virtual void OnActiveCellChanged(EventArgs e)
        {
            if (this.ActiveCellChanged != null)
                this.ActiveCellChanged(this, e);
        }

        /// <summary>
        /// Raised on the same terms as ActiveCellChanged, after the first selected range has been
        /// saved.
        /// </summary>
        protected virtual void OnSelectionChanged(EventArgs e)
        {
            if (this.SelectionChanged != null)
                this.SelectionChanged(this, e);
        }

        /// <summary>
        /// Coordinates in e are already in this control's client space.
        /// </summary>
        protected virtual void OnWorksheetTabClicked(WorksheetMouseEventArgs e)
        {
            if (this.WorksheetTabClicked != null)
                this.WorksheetTabClicked(this, e);
        }

        /// <summary>
        /// Raised after the rename was cancelled on the tab and any change operation was undone.
        /// </summary>
        protected virtual void OnWorksheetRenameFailed(WorksheetEventArgs e)
        {
            if (this.WorksheetRenameFailed != null)
                this.WorksheetRenameFailed(this, e);
        }

        /// <summary>
        /// Raised only for renames made through the tab editor.
        /// </summary>
        protected virtual void OnWorksheetRenamed(WorksheetEventArgs e)
        {
            if (this.WorksheetRenamed != null)
                this.WorksheetRenamed(this, e);
        }

        /// <summary>
        /// Coordinates in e are this control's client coordinates, not the worksheet view's.
        /// </summary>
        protected virtual void OnCellClicked(CellMouseEventArgs e)
        {
            if (this.CellClicked != null)
                this.CellClicked(this, e);
        }

        protected virtual void OnObjectClicked(ObjectMouseEventArgs e)
        {
            if (this.ObjectClicked != null)
                this.ObjectClicked(this, e);
        }

        protected virtual void OnColumnClicked(ColumnMouseEventArgs e)
        {
            if (this.ColumnClicked != null)
                this.ColumnClicked(this, e);
        }

        protected virtual void OnRowClicked(RowMouseEventArgs e)
        {
            if (this.RowClicked != null)
                this.RowClicked(this, e);
        }

        /// <summary>
        /// Subscribers receive the worksheet view's own args object, so what they set on it decides
        /// whether the editor opens.
        /// </summary>
        protected virtual void OnInplaceEditStarting(InplaceEditValidationEventArgs e)
        {
            if (this.InplaceEditStarting != null)
                this.InplaceEditStarting(this, e);
        }

        protected virtual void OnInplaceEditStarted(InplaceEditEventArgs e)
        {
            if (this.InplaceEditStarted != null)
                this.InplaceEditStarted(this, e);
        }

        /// <summary>
        /// Same object as the worksheet view raised, so what subscribers set decides whether the
        /// editor closes.
        /// </summary>
        protected virtual void OnInplaceEditEnding(InplaceEditValidationEventArgs e)
        {
            if (this.InplaceEditEnding != null)
                this.InplaceEditEnding(this, e);
        }

        protected virtual void OnInplaceEditEnded(InplaceEditEventArgs e)
        {
            if (this.InplaceEditEnded != null)
                this.InplaceEditEnded(this, e);
        }

        protected virtual void OnObjectStartModifying(ObjectInteractionValidationEventArgs e)
        {
            if (this.ObjectStartModifying != null)
                this.ObjectStartModifying(this, e);
        }

        protected virtual void OnObjectModifying(ObjectInteractionValidationEventArgs e)
        {
            if (this.ObjectModifying != null)
                this.ObjectModifying(this, e);
        }

        protected virtual void OnObjectModified(ObjectInteractionEventArgs e)
        {
            if (this.ObjectModified != null)
                this.ObjectModified(this, e);
        }

        protected virtual void OnObjectModifyCancelled(ObjectInteractionEventArgs e)
        {
            if (this.ObjectModifyCancelled != null)
                this.ObjectModifyCancelled(this, e);
        }

        protected virtual void OnObjectSelecting(ObjectInteractionValidationEventArgs e)
        {
            if (this.ObjectSelecting != null)
                this.ObjectSelecting(this, e);
        }

        protected virtual void OnObjectSelected(ObjectEventArgs e)
        {
            if (this.ObjectSelected != null)
                this.ObjectSelected(this, e);
        }

        protected virtual void OnObjectDeselected(ObjectEventArgs e)
        {
            if (this.ObjectDeselected != null)
                this.ObjectDeselected(this, e);
        }

        /// <summary>
        /// Same args object as the worksheet view's, so it sees any cancellation subscribers make.
        /// </summary>
        protected virtual void OnObjectDeleting(ObjectValidationEventArgs e)
        {
            if (this.ObjectDeleting != null)
                this.ObjectDeleting(this, e);
        }

        protected virtual void OnObjectDeleted(ObjectEventArgs e)
        {
            if (this.ObjectDeleted != null)
                this.ObjectDeleted(this, e);
        }

        protected virtual void OnHyperlinkClicked(CellEventArgs e)
        {
            if (this.HyperlinkClicked != null)
                this.HyperlinkClicked(this, e);
        }

        protected virtual void OnColumnOutlineLevelToggled(OutlineEventArgs e)
        {
            if (this.ColumnOutlineLevelToggled != null)
                this.ColumnOutlineLevelToggled(this, e);
        }

        protected virtual void OnRowOutlineLevelToggled(OutlineEventArgs e)
        {
            if (this.RowOutlineLevelToggled != null)
                this.RowOutlineLevelToggled(this, e);
        }

        protected virtual void OnColumnGroupExpanded(ColumnEventArgs e)
        {
            if (this.ColumnGroupExpanded != null)
                this.ColumnGroupExpanded(this, e);
        }

        protected virtual void OnColumnGroupCollapsed(ColumnEventArgs e)
        {
            if (this.ColumnGroupCollapsed != null)
                this.ColumnGroupCollapsed(this, e);
        }

        protected virtual void OnRowGroupCollapsed(RowEventArgs e)
        {
            if (this.RowGroupCollapsed != null)
                this.RowGroupCollapsed(this, e);
        }

        protected virtual void OnRowGroupExpanded(RowEventArgs e)
        {
            if (this.RowGroupExpanded != null)
                this.RowGroupExpanded(this, e);
        }

        /// <summary>
        /// Custom drawing subscribers receive the worksheet view's args object directly.
        /// </summary>
        protected virtual void OnDrawColumn(DrawColumnEventArgs e)
        {
            if (this.DrawColumn != null)
                this.DrawColumn(this, e);
        }

        protected virtual void OnDrawRow(DrawRowEventArgs e)
        {
            if (this.DrawRow != null)
                this.DrawRow(this, e);
        }

        protected virtual void OnColumnsResized(ColumnRangeEventArgs e)
        {
            if (this.ColumnsResized != null)
                this.ColumnsResized(this, e);
        }

        protected virtual void OnRowsResized(RowRangeEventArgs e)
        {
            if (this.RowsResized != null)
                this.RowsResized(this, e);
        }

        protected virtual void OnColumnsMoved(ColumnRangeEventArgs e)
        {
            if (this.ColumnsMoved != null)
                this.ColumnsMoved(this, e);
        }

        protected virtual void OnRowsMoved(RowRangeEventArgs e)
        {
            if (this.RowsMoved != null)
                this.RowsMoved(this, e);
        }

        /// <summary>
        /// Moving args come straight from the worksheet view, so changes subscribers make to them
        /// are seen there.
        /// </summary>
        protected virtual void OnColumnsMoving(ColumnRangeMovingEventArgs e)
        {
            if (this.ColumnsMoving != null)
                this.ColumnsMoving(this, e);
        }

        protected virtual void OnRowsMoving(RowRangeMovingEventArgs e)
        {
            if (this.RowsMoving != null)
                this.RowsMoving(this, e);
        }

        /// <summary>
        /// Resizing args are likewise the worksheet view's own objects.
        /// </summary>
        protected virtual void OnColumnsResizing(ColumnRangeResizingEventArgs e)
        {
            if (this.ColumnsResizing != null)
                this.ColumnsResizing(this, e);
        }

        protected virtual void OnRowsResizing(RowRangeResizingEventArgs e)
        {
            if (this.RowsResizing != null)
                this.RowsResizing(this, e);
        }

        #endregion
    }

    #region State management

    /// <summary>
    /// Per-worksheet memory of the view: scroll offsets, active cell, and the corners of the first
    /// selected range. A new instance means zero scroll, active cell (0, 0) and null corners, which
    /// UpdateWorksheetView treats as selecting the active cell only.
    /// </summary>
    class ViewState
    {
        /// <summary>
        /// Written from worksheetView.ScrollX and ScrollY whenever the view reports a scroll
        /// change.
        /// </summary>
        private int scrollX;
        private int scrollY;
        /// <summary>
        /// Column and row numbers rather than a Cell, so a restore looks the cell up again in the
        /// worksheet's Cells.
        /// </summary>
        private int activeColumn;
        private int activeRow;
        /// <summary>
        /// Null until the first Selection change is recorded; a restore needs both corners to
        /// reselect a range.
        /// </summary>
        private CellIndex selectionTopLeft;
        private CellIndex selectionBottomRight;

        public int ScrollX
        {
            get { return scrollX; }
            set { scrollX = value; }
        }
        
        public int ScrollY
        {
            get { return scrollY; }
            set { scrollY = value; }
        }

        public int ActiveColumn
        {
            get { return activeColumn; }
            set { activeColumn = value; }
        }

        public int ActiveRow
        {
            get { return activeRow; }
            set { activeRow = value; }
        }

        public CellIndex SelectionTopLeft
        {
            get { return selectionTopLeft; }
            set { selectionTopLeft = value; }
        }

        public CellIndex SelectionBottomRight
        {
            get { return selectionBottomRight; }
            set { selectionBottomRight = value; }
        }
        
    }

    #endregion
}
