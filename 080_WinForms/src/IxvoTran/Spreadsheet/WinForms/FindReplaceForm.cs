/*
 * Provides a find-and-replace dialog over a Workbook, passing the text, option check boxes and
 * combo selections to the workbook's Find, FindAll, Replace and ReplaceAll calls. The form keeps a
 * moving start cell: each successful Find or Replace raises CellFound and then makes the hit the
 * new start, so repeated clicks walk through matches. Find All lists hits from the start cell's
 * worksheet, and picking a row raises CellActivated with that row's cell. Any edit to the inputs
 * hides the not-found markers. The public properties mirror the controls so a host can preset or
 * read the options.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet.WinForms
{
	/// <summary>
	/// Implements a form that provides functionality for searching a spreadsheet for cells whose 
	/// contents match the specified string, and replacing these by different content, if required.
	/// </summary>
	public class FindReplaceForm : Form
	{
		/// <summary>
		/// Occurs when a cell has been found.
		/// </summary>
		public event EventHandler<CellEventArgs> CellFound;

		/// <summary>
		/// Occurs when a cell has been activated in the list of found cells.
		/// </summary>
		public event EventHandler<CellEventArgs> CellActivated;

		/// <summary>
		/// Initializes a new instance of the FindReplaceForm class.
		/// </summary>
		/// <param name="workbook">
		/// The workbook whose content will be searched.
		/// </param>
		/// <param name="currentCell">
		/// The currently active cell.
		/// </param>
		public FindReplaceForm(Workbook workbook, Cell currentCell)
		{
			// Must run first, because localization, the combo filling and every property below use
			// the controls created here.
			InitializeComponent();

			workbook.Localization.Localize(this);

			this.workbook = workbook;
			this.currentCell = currentCell;

			// Each combo lists every value of its enum in declaration order, and selecting index 0
			// keeps SelectedItem non-null so the enum casts in the click handlers and property
			// getters do not fail on null.
			foreach (FindWithin within in Enum.GetValues(typeof(FindWithin)))
				comboFindWithin.Items.Add(within);
			comboFindWithin.SelectedIndex = 0;

			foreach (SearchOrder order in Enum.GetValues(typeof(SearchOrder)))
				comboSearchOrder.Items.Add(order);
			comboSearchOrder.SelectedIndex = 0;

			foreach (LookIn lookIn in Enum.GetValues(typeof(LookIn)))
				comboLookIn.Items.Add(lookIn);
			comboLookIn.SelectedIndex = 0;
		}

		/// <summary>
		/// Searches forwards from currentCell; on a miss it shows only the marker next to the find
		/// box.
		/// </summary>
		private void btnFind_Click(object sender, EventArgs e)
		{
			ResetPictures();

			FindWithin within = (FindWithin)comboFindWithin.SelectedItem;
			SearchOrder order = (SearchOrder)comboSearchOrder.SelectedItem;
			LookIn lookIn = (LookIn)comboLookIn.SelectedItem;

			Cell cell = workbook.Find(textFind.Text, currentCell, within, lookIn, order, SearchDirection.Forwards, checkMatchCase.Checked, checkWholeCells.Checked);
			if (cell != null)
			{
				OnCellFound(new CellEventArgs(cell));
				// Moves only after the event, so a CellFound handler reading CurrentCell still
				// sees the cell the search started from.
				currentCell = cell;
			}
			else
				pictureNotFound.Visible = true;
		}

		/// <summary>
		/// Scope is the worksheet of currentCell, not the whole workbook, and the list is rebuilt
		/// from scratch on every click.
		/// </summary>
		private void btnFindAll_Click(object sender, EventArgs e)
		{
			ResetPictures();

			FindWithin within = (FindWithin)comboFindWithin.SelectedItem;
			SearchOrder order = (SearchOrder)comboSearchOrder.SelectedItem;
			LookIn lookIn = (LookIn)comboLookIn.SelectedItem;

			IEnumerable<Cell> foundCells = workbook.FindAll(
				textFind.Text, currentCell.Worksheet, within, lookIn, order, SearchDirection.Forwards, checkMatchCase.Checked, checkWholeCells.Checked);

			listFind.Items.Clear();
			// The first column stays blank, the next three hold sheet name, cell reference and
			// display value, and Tag carries the Cell that listFind_SelectedIndexChanged reads
			// back.
			foreach (Cell cell in foundCells)
				listFind.Items.Add(new ListViewItem(new string[] { 
					"", 
					cell.Worksheet.Name, 
					cell.CellRef.ToString(), 
					cell.GetDisplayValue() }) { Tag = cell });
		}

		/// <summary>
		/// Same stepping as btnFind_Click, but a miss shows the marker next to the replace box
		/// instead.
		/// </summary>
		private void btnReplace_Click(object sender, EventArgs e)
		{
			ResetPictures();

			FindWithin within = (FindWithin)comboFindWithin.SelectedItem;
			SearchOrder order = (SearchOrder)comboSearchOrder.SelectedItem;

			Cell cell = workbook.Replace(textFind.Text, textReplace.Text, currentCell, FindWithin, order, SearchDirection.Forwards, checkMatchCase.Checked, checkWholeCells.Checked);
			if (cell != null)
			{
				OnCellFound(new CellEventArgs(cell));
				currentCell = cell;
			}
			else
				pictureReplaceNotFound.Visible = true;
		}

		/// <summary>
		/// Works on the current worksheet and gives no feedback; listFind keeps the rows of the
		/// last Find All, whose display values may now be stale.
		/// </summary>
		private void btnReplaceAll_Click(object sender, EventArgs e)
		{
			ResetPictures();

			FindWithin within = (FindWithin)comboFindWithin.SelectedItem;

			workbook.ReplaceAll(
				textFind.Text, textReplace.Text,
				currentCell.Worksheet,
				within,
				checkMatchCase.Checked, checkWholeCells.Checked);
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// SelectedIndexChanged also fires when the selection is cleared, so the count check skips
		/// that case; with several rows selected only the first is reported.
		/// </summary>
		private void listFind_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (listFind.SelectedItems.Count > 0)
				OnCellActivated(new CellEventArgs(listFind.SelectedItems[0].Tag as Cell));
		}

		/// <summary>
		/// Like the other input handlers below, this hides any not-found marker so it never
		/// describes options the user has since changed.
		/// </summary>
		private void textFind_TextChanged(object sender, EventArgs e)
		{
			ResetPictures();
		}

		private void textReplace_TextChanged(object sender, EventArgs e)
		{
			ResetPictures();
		}

		private void checkMatchCase_CheckedChanged(object sender, EventArgs e)
		{
			ResetPictures();
		}

		private void checkWholeCells_CheckedChanged(object sender, EventArgs e)
		{
			ResetPictures();
		}

		private void comboFindWithin_SelectedIndexChanged(object sender, EventArgs e)
		{
			ResetPictures();
		}

		private void comboSearchOrder_SelectedIndexChanged(object sender, EventArgs e)
		{
			ResetPictures();
		}

		private void comboLookIn_SelectedIndexChanged(object sender, EventArgs e)
		{
			ResetPictures();
		}

		/// <summary>
		/// Hides both markers; every search button calls this first so only the latest result is
		/// shown.
		/// </summary>
		private void ResetPictures()
		{
			pictureNotFound.Visible = false;
			pictureReplaceNotFound.Visible = false;
		}

		/// <summary>
		/// Gets or sets the value of the find filter text field.
		/// </summary>
		/// <value>The search filter text.</value>
		public string Find
		{
			get { return textFind.Text; }
			set { textFind.Text = value; }
		}

		/// <summary>
		/// Gets or sets the value of the replace text field.
		/// </summary>
		/// <value>The replace text.</value>
		public string Replace
		{
			get { return textReplace.Text; }
			set { textReplace.Text = value; }
		}

		/// <summary>
		/// Gets or sets the value of the Match Case option.
		/// </summary>
		public bool MatchCase
		{
			get { return checkMatchCase.Checked; }
			set { checkMatchCase.Checked = value; }
		}

		/// <summary>
		/// Gets or sets the value of the Find Whole Cell Contents option.
		/// </summary>
		public bool WholeCells
		{
			get { return checkWholeCells.Checked; }
			set { checkWholeCells.Checked = value; }
		}

		/// <summary>
		/// Gets or sets the search within option.
		/// </summary>
		public FindWithin FindWithin
		{
			get { return (FindWithin)comboFindWithin.SelectedItem; }
			set { comboFindWithin.SelectedItem = value; }
		}

		/// <summary>
		/// Gets or sets the search order.
		/// </summary>
		public SearchOrder SearchOrder
		{
			get { return (SearchOrder)comboSearchOrder.SelectedItem; }
			set { comboSearchOrder.SelectedItem = value; }
		}

		/// <summary>
		/// Gets or sets the look in option.
		/// </summary>
		public LookIn LookIn
		{
			get { return (LookIn)comboLookIn.SelectedItem; }
			set { comboLookIn.SelectedItem = value; }
		}

		/// <summary>
		/// Gets or sets the current cell.
		/// </summary>
		public Cell CurrentCell
		{
			get { return currentCell; }
			// Rejects null and cells of another workbook, so a cell set here always belongs to the
			// workbook being searched.
			set 
			{ 
				if (value == null)
					throw new ArgumentNullException("value");
				if (value.Worksheet.Workbook != workbook)
					throw new InvalidOperationException("The specified cell must belong to the currently used workbook.");
				
				currentCell = value; 
			}
		}

		/// <summary>
		/// Raises the CellFound event.
		/// </summary>
		protected virtual void OnCellFound(CellEventArgs e)
		{
			// Raising with no subscribers is skipped, since the delegate is null then.
			if (CellFound != null)
				CellFound(this, e);
		}

		/// <summary>
		/// Raises the CellActivated event.
		/// </summary>
		protected virtual void OnCellActivated(CellEventArgs e)
		{
			if (CellActivated != null)
				CellActivated(this, e);
		}

		/// <summary>
		/// Releases used resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only managed components are released when disposing; the child controls are disposed
			// by base.Dispose.
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds and places all controls; Enter triggers btnFind through AcceptButton, Esc
		/// triggers btnClose through CancelButton, and both not-found markers start hidden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindReplaceForm));
			this.btnClose = new System.Windows.Forms.Button();
			this.btnFind = new System.Windows.Forms.Button();
			this.btnFindAll = new System.Windows.Forms.Button();
			this.listFind = new System.Windows.Forms.ListView();
			this.columnSheet = new System.Windows.Forms.ColumnHeader();
			this.columnName = new System.Windows.Forms.ColumnHeader();
			this.columnCell = new System.Windows.Forms.ColumnHeader();
			this.columnValue = new System.Windows.Forms.ColumnHeader();
			this.labelFind = new System.Windows.Forms.Label();
			this.textFind = new System.Windows.Forms.TextBox();
			this.labelReplace = new System.Windows.Forms.Label();
			this.textReplace = new System.Windows.Forms.TextBox();
			this.labelWithin = new System.Windows.Forms.Label();
			this.labelLookIn = new System.Windows.Forms.Label();
			this.labelSearch = new System.Windows.Forms.Label();
			this.checkMatchCase = new System.Windows.Forms.CheckBox();
			this.btnReplace = new System.Windows.Forms.Button();
			this.btnReplaceAll = new System.Windows.Forms.Button();
			this.checkWholeCells = new System.Windows.Forms.CheckBox();
			this.comboFindWithin = new System.Windows.Forms.ComboBox();
			this.comboSearchOrder = new System.Windows.Forms.ComboBox();
			this.comboLookIn = new System.Windows.Forms.ComboBox();
			this.pictureNotFound = new System.Windows.Forms.PictureBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.pictureReplaceNotFound = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureNotFound)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureReplaceNotFound)).BeginInit();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(410, 128);
			this.btnClose.Name = ResourceStrings.GetString(14010);
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 16;
			this.btnClose.Text = ResourceStrings.GetString(13529);
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnFind
			// 
			this.btnFind.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnFind.Location = new System.Drawing.Point(410, 12);
			this.btnFind.Name = ResourceStrings.GetString(13508);
			this.btnFind.Size = new System.Drawing.Size(75, 23);
			this.btnFind.TabIndex = 12;
			this.btnFind.Text = ResourceStrings.GetString(15280);
			this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
			// 
			// btnFindAll
			// 
			this.btnFindAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnFindAll.Location = new System.Drawing.Point(410, 41);
			this.btnFindAll.Name = ResourceStrings.GetString(15265);
			this.btnFindAll.Size = new System.Drawing.Size(75, 23);
			this.btnFindAll.TabIndex = 13;
			this.btnFindAll.Text = ResourceStrings.GetString(15274);
			this.btnFindAll.UseVisualStyleBackColor = true;
			this.btnFindAll.Click += new System.EventHandler(this.btnFindAll_Click);
			// 
			// listFind
			// 
			this.listFind.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.listFind.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.columnSheet,
				this.columnName,
				this.columnCell,
				this.columnValue});
			this.listFind.FullRowSelect = true;
			this.listFind.Location = new System.Drawing.Point(12, 157);
			this.listFind.Name = ResourceStrings.GetString(15252);
			this.listFind.Size = new System.Drawing.Size(473, 141);
			this.listFind.TabIndex = 17;
			this.listFind.UseCompatibleStateImageBehavior = false;
			this.listFind.View = System.Windows.Forms.View.Details;
			this.listFind.SelectedIndexChanged += new System.EventHandler(this.listFind_SelectedIndexChanged);
			// 
			// columnSheet
			// 
			this.columnSheet.Text = ResourceStrings.GetString(15262);
			this.columnSheet.Width = 80;
			// 
			// columnName
			// 
			this.columnName.Text = ResourceStrings.GetString(15237);
			this.columnName.Width = 80;
			// 
			// columnCell
			// 
			this.columnCell.Text = ResourceStrings.GetString(15243);
			this.columnCell.Width = 100;
			// 
			// columnValue
			// 
			this.columnValue.Text = ResourceStrings.GetString(15246);
			this.columnValue.Width = 180;
			// 
			// labelFind
			// 
			this.labelFind.AutoSize = true;
			this.labelFind.Location = new System.Drawing.Point(12, 17);
			this.labelFind.Name = ResourceStrings.GetString(15348);
			this.labelFind.Size = new System.Drawing.Size(30, 13);
			this.labelFind.TabIndex = 0;
			this.labelFind.Text = ResourceStrings.GetString(15356);
			// 
			// textFind
			// 
			this.textFind.Location = new System.Drawing.Point(68, 14);
			this.textFind.Name = ResourceStrings.GetString(15330);
			this.textFind.Size = new System.Drawing.Size(306, 20);
			this.textFind.TabIndex = 1;
			this.textFind.TextChanged += new System.EventHandler(this.textFind_TextChanged);
			// 
			// labelReplace
			// 
			this.labelReplace.AutoSize = true;
			this.labelReplace.Location = new System.Drawing.Point(12, 46);
			this.labelReplace.Name = ResourceStrings.GetString(15338);
			this.labelReplace.Size = new System.Drawing.Size(50, 13);
			this.labelReplace.TabIndex = 2;
			this.labelReplace.Text = ResourceStrings.GetString(15319);
			// 
			// textReplace
			// 
			this.textReplace.Location = new System.Drawing.Point(68, 43);
			this.textReplace.Name = ResourceStrings.GetString(15326);
			this.textReplace.Size = new System.Drawing.Size(306, 20);
			this.textReplace.TabIndex = 3;
			this.textReplace.TextChanged += new System.EventHandler(this.textReplace_TextChanged);
			// 
			// labelWithin
			// 
			this.labelWithin.AutoSize = true;
			this.labelWithin.Location = new System.Drawing.Point(12, 75);
			this.labelWithin.Name = ResourceStrings.GetString(14370);
			this.labelWithin.Size = new System.Drawing.Size(40, 13);
			this.labelWithin.TabIndex = 4;
			this.labelWithin.Text = ResourceStrings.GetString(14357);
			// 
			// labelLookIn
			// 
			this.labelLookIn.AutoSize = true;
			this.labelLookIn.Location = new System.Drawing.Point(12, 129);
			this.labelLookIn.Name = ResourceStrings.GetString(14344);
			this.labelLookIn.Size = new System.Drawing.Size(45, 13);
			this.labelLookIn.TabIndex = 8;
			this.labelLookIn.Text = ResourceStrings.GetString(14459);
			// 
			// labelSearch
			// 
			this.labelSearch.AutoSize = true;
			this.labelSearch.Location = new System.Drawing.Point(12, 102);
			this.labelSearch.Name = ResourceStrings.GetString(14440);
			this.labelSearch.Size = new System.Drawing.Size(44, 13);
			this.labelSearch.TabIndex = 6;
			this.labelSearch.Text = ResourceStrings.GetString(14507);
			// 
			// checkMatchCase
			// 
			this.checkMatchCase.AutoSize = true;
			this.checkMatchCase.Location = new System.Drawing.Point(228, 74);
			this.checkMatchCase.Name = ResourceStrings.GetString(14530);
			this.checkMatchCase.Size = new System.Drawing.Size(82, 17);
			this.checkMatchCase.TabIndex = 10;
			this.checkMatchCase.Text = ResourceStrings.GetString(10156);
			this.checkMatchCase.UseVisualStyleBackColor = true;
			this.checkMatchCase.CheckedChanged += new System.EventHandler(this.checkMatchCase_CheckedChanged);
			// 
			// btnReplace
			// 
			this.btnReplace.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnReplace.Location = new System.Drawing.Point(410, 70);
			this.btnReplace.Name = ResourceStrings.GetString(10226);
			this.btnReplace.Size = new System.Drawing.Size(75, 23);
			this.btnReplace.TabIndex = 14;
			this.btnReplace.Text = ResourceStrings.GetString(10217);
			this.btnReplace.Click += new System.EventHandler(this.btnReplace_Click);
			// 
			// btnReplaceAll
			// 
			this.btnReplaceAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnReplaceAll.Location = new System.Drawing.Point(410, 99);
			this.btnReplaceAll.Name = ResourceStrings.GetString(10192);
			this.btnReplaceAll.Size = new System.Drawing.Size(75, 23);
			this.btnReplaceAll.TabIndex = 15;
			this.btnReplaceAll.Text = ResourceStrings.GetString(10206);
			this.btnReplaceAll.UseVisualStyleBackColor = true;
			this.btnReplaceAll.Click += new System.EventHandler(this.btnReplaceAll_Click);
			// 
			// checkWholeCells
			// 
			this.checkWholeCells.AutoSize = true;
			this.checkWholeCells.Location = new System.Drawing.Point(228, 97);
			this.checkWholeCells.Name = ResourceStrings.GetString(10189);
			this.checkWholeCells.Size = new System.Drawing.Size(148, 17);
			this.checkWholeCells.TabIndex = 11;
			this.checkWholeCells.Text = ResourceStrings.GetString(9274);
			this.checkWholeCells.UseVisualStyleBackColor = true;
			this.checkWholeCells.CheckedChanged += new System.EventHandler(this.checkWholeCells_CheckedChanged);
			// 
			// comboFindWithin
			// 
			this.comboFindWithin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboFindWithin.FormattingEnabled = true;
			this.comboFindWithin.Location = new System.Drawing.Point(68, 72);
			this.comboFindWithin.Name = ResourceStrings.GetString(9238);
			this.comboFindWithin.Size = new System.Drawing.Size(133, 21);
			this.comboFindWithin.TabIndex = 5;
			this.comboFindWithin.SelectedIndexChanged += new System.EventHandler(this.comboFindWithin_SelectedIndexChanged);
			// 
			// comboSearchOrder
			// 
			this.comboSearchOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboSearchOrder.FormattingEnabled = true;
			this.comboSearchOrder.Location = new System.Drawing.Point(68, 99);
			this.comboSearchOrder.Name = ResourceStrings.GetString(9217);
			this.comboSearchOrder.Size = new System.Drawing.Size(133, 21);
			this.comboSearchOrder.TabIndex = 7;
			this.comboSearchOrder.SelectedIndexChanged += new System.EventHandler(this.comboSearchOrder_SelectedIndexChanged);
			// 
			// comboLookIn
			// 
			this.comboLookIn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboLookIn.FormattingEnabled = true;
			this.comboLookIn.Location = new System.Drawing.Point(68, 126);
			this.comboLookIn.Name = ResourceStrings.GetString(9336);
			this.comboLookIn.Size = new System.Drawing.Size(133, 21);
			this.comboLookIn.TabIndex = 9;
			this.comboLookIn.SelectedIndexChanged += new System.EventHandler(this.comboLookIn_SelectedIndexChanged);
			// 
			// pictureNotFound
			// 
			this.pictureNotFound.Image = ((System.Drawing.Image)(resources.GetObject(ResourceStrings.GetString(9307))));
			this.pictureNotFound.Location = new System.Drawing.Point(377, 16);
			this.pictureNotFound.Name = ResourceStrings.GetString(9293);
			this.pictureNotFound.Size = new System.Drawing.Size(16, 16);
			this.pictureNotFound.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureNotFound.TabIndex = 9;
			this.pictureNotFound.TabStop = false;
			this.toolTip.SetToolTip(this.pictureNotFound, ResourceStrings.GetString(9378));
			this.pictureNotFound.Visible = false;
			// 
			// pictureReplaceNotFound
			// 
			this.pictureReplaceNotFound.Image = ((System.Drawing.Image)(resources.GetObject(ResourceStrings.GetString(9350))));
			this.pictureReplaceNotFound.Location = new System.Drawing.Point(377, 45);
			this.pictureReplaceNotFound.Name = ResourceStrings.GetString(11015);
			this.pictureReplaceNotFound.Size = new System.Drawing.Size(16, 16);
			this.pictureReplaceNotFound.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureReplaceNotFound.TabIndex = 9;
			this.pictureReplaceNotFound.TabStop = false;
			this.pictureReplaceNotFound.Visible = false;
			// 
			// FindReplaceForm
			// 
			this.AcceptButton = this.btnFind;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(497, 310);
			this.Controls.Add(this.pictureReplaceNotFound);
			this.Controls.Add(this.pictureNotFound);
			this.Controls.Add(this.comboLookIn);
			this.Controls.Add(this.comboSearchOrder);
			this.Controls.Add(this.comboFindWithin);
			this.Controls.Add(this.checkWholeCells);
			this.Controls.Add(this.checkMatchCase);
			this.Controls.Add(this.textReplace);
			this.Controls.Add(this.labelSearch);
			this.Controls.Add(this.labelLookIn);
			this.Controls.Add(this.labelWithin);
			this.Controls.Add(this.labelReplace);
			this.Controls.Add(this.textFind);
			this.Controls.Add(this.labelFind);
			this.Controls.Add(this.listFind);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnReplaceAll);
			this.Controls.Add(this.btnFindAll);
			this.Controls.Add(this.btnReplace);
			this.Controls.Add(this.btnFind);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = ResourceStrings.GetString(11124);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = ResourceStrings.GetString(11108);
			((System.ComponentModel.ISupportInitialize)(this.pictureNotFound)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureReplaceNotFound)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Fixed at construction; every search runs against this workbook.
		/// </summary>
		private Workbook workbook;
		/// <summary>
		/// Start point for the next search, moved by each successful Find or Replace and by the
		/// CurrentCell setter.
		/// </summary>
		private Cell currentCell;

		/// <summary>
		/// Owns the tool tip, so disposing it in Dispose releases the tool tip too.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnFind;
		private System.Windows.Forms.Button btnFindAll;
		private System.Windows.Forms.ListView listFind;
		private System.Windows.Forms.Label labelFind;
		private System.Windows.Forms.TextBox textFind;
		private System.Windows.Forms.Label labelReplace;
		private System.Windows.Forms.TextBox textReplace;
		private System.Windows.Forms.Label labelWithin;
		private System.Windows.Forms.Label labelLookIn;
		private System.Windows.Forms.Label labelSearch;
		private System.Windows.Forms.CheckBox checkMatchCase;
		private System.Windows.Forms.Button btnReplace;
		private System.Windows.Forms.Button btnReplaceAll;
		private System.Windows.Forms.CheckBox checkWholeCells;
		private System.Windows.Forms.ComboBox comboFindWithin;
		private System.Windows.Forms.ComboBox comboSearchOrder;
		private System.Windows.Forms.ComboBox comboLookIn;
		private System.Windows.Forms.ColumnHeader columnSheet;
		private System.Windows.Forms.ColumnHeader columnName;
		private System.Windows.Forms.ColumnHeader columnCell;
		private System.Windows.Forms.ColumnHeader columnValue;
		private System.Windows.Forms.PictureBox pictureNotFound;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.PictureBox pictureReplaceNotFound;
	}
}
