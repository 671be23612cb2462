/*
 * Dialog that collects the options for inserting one or more worksheets into a workbook: where to
 * place them, how many to add, and a name. The constructor builds and localizes the controls,
 * stores the workbook, limits the index spinner to the sheet count and proposes a free name. Two
 * handlers keep the controls consistent while the user edits. After the dialog closes, the caller
 * reads SheetName, NumberOfSheets, Index and Position, which read the control states directly.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using IxvoTran.Spreadsheet.WinForms;

namespace IxvoTran.Spreadsheet.WinForms
{
    /// <summary>
    /// Provides a user interface for inserting worksheet(s).
    /// </summary>
    public class InsertWorksheetForm : Form
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InsertWorksheetForm"/> class.
        /// </summary>
        /// <param name="workbook">The workbook.</param>
        public InsertWorksheetForm(Workbook workbook)
        {
            InitializeComponent();
            workbook.Localization.Localize(this);

            // The field must be set before GetUniqueName runs two lines below, because that method
            // reads it.
            this.workbook = workbook;

            // The spinner's default minimum is 0, so the user can pick 0 up to the current sheet
            // count; with three sheets, that is 0 through 3.
            numWhere.Maximum = workbook.Worksheets.Count;
            txtName.Text = GetUniqueName();
        }

        /// <summary>
        /// Handles CheckedChanged for the radio buttons.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void InsertPosChanged(object sender, EventArgs e)
        {
            // Only rbIndex is wired to this handler. The three radio buttons share a group, so the
            // event fires when rbIndex gains the check and when it loses it, and the index
            // controls show only while rbIndex is selected.
            numWhere.Visible = lblWhere.Visible =
                rbIndex.Checked;
        }

        /// <summary>
        /// Handles ValueChanged for NumberOfSheets 
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void NumSheetsChanged(object sender, EventArgs e)
        {
            // With more than one sheet, the name box is locked and shows a localized placeholder.
            // Going back to 1 proposes a fresh unique name and discards any text typed earlier.
            txtName.Enabled = numSheets.Value == 1;
            txtName.Text = numSheets.Value == 1
                ? GetUniqueName()
                : workbook.Localization["Sheet"] + "1...";
        }

        /// <summary>
        /// Gets the name of the inserted worksheets.
        /// <remarks>If more than one worksheets are added, the name 
        /// is composed by the corresponding name of the worksheets and the numbering.
        /// </remarks>
        /// </summary>
        public string SheetName
        {
            get
            {
                // The typed name applies only to a single sheet; for several sheets, callers get
                // an empty string.
                if (numSheets.Value == 1)
                    return txtName.Text;
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gets the number of inserted worksheets. 
        /// </summary>
        public int NumberOfSheets
        {
            get { return (int)numSheets.Value; }
        }

        /// <summary>
        /// Gets the index of the worksheet after which the new one(s) shall be inserted.
        /// </summary>
        public int Index
        {
            get
            {
                // -1 means no explicit index was chosen, and Position then tells which relative
                // placement applies.
                if (rbIndex.Checked)
                    return (int)numWhere.Value;
                else
                    return -1;
            }
        }

        /// <summary>
        /// Gets the exact position where the new worksheets shall be inserted.
        /// </summary>
        public InsertWorksheetPosition Position
        {
            get
            {
                if (rbBefore.Checked)
                    return InsertWorksheetPosition.BeforeActiveSheet;
                else if (rbAfter.Checked)
                    return InsertWorksheetPosition.AfterActiveSheet;
                else
                    return InsertWorksheetPosition.Other;
            }
        }

        /// <summary>
        /// Returns a unique worksheet name that could be used when creating a new worksheet.
        /// </summary>
        private string GetUniqueName()
        {
            // Tries Worksheet1, Worksheet2 and so on, and stops at the first name whose lowercased
            // form the workbook does not contain. If worksheet1 and worksheet2 exist, the result
            // is Worksheet3.
            int counter = 1;
            string name;
            do
            {
                name = string.Format("Worksheet{0}", counter);
                counter++;
            } while (workbook.Worksheets.Contains(name.ToLower()));

            return name;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the defaults the handlers rely on: a sheet count of 1 within 1 to 99, the first
        /// position option checked, and the index controls hidden. OK and Cancel carry dialog
        /// results and act as the Enter and Esc buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.grpPosition = new System.Windows.Forms.GroupBox();
            this.numWhere = new System.Windows.Forms.NumericUpDown();
            this.lblWhere = new System.Windows.Forms.Label();
            this.rbIndex = new System.Windows.Forms.RadioButton();
            this.rbAfter = new System.Windows.Forms.RadioButton();
            this.rbBefore = new System.Windows.Forms.RadioButton();
            this.grpSheets = new System.Windows.Forms.GroupBox();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.numSheets = new System.Windows.Forms.NumericUpDown();
            this.lblNumSheets = new System.Windows.Forms.Label();
            this.grpPosition.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numWhere)).BeginInit();
            this.grpSheets.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numSheets)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(266, 225);
            this.btnCancel.Name = ResourceStrings.GetString(14822);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = ResourceStrings.GetString(14800);
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(185, 225);
            this.btnOK.Name = ResourceStrings.GetString(14808);
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = ResourceStrings.GetString(15530);
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // grpPosition
            // 
            this.grpPosition.Controls.Add(this.numWhere);
            this.grpPosition.Controls.Add(this.lblWhere);
            this.grpPosition.Controls.Add(this.rbIndex);
            this.grpPosition.Controls.Add(this.rbAfter);
            this.grpPosition.Controls.Add(this.rbBefore);
            this.grpPosition.Location = new System.Drawing.Point(13, 13);
            this.grpPosition.Name = ResourceStrings.GetString(15510);
            this.grpPosition.Size = new System.Drawing.Size(328, 118);
            this.grpPosition.TabIndex = 6;
            this.grpPosition.TabStop = false;
            this.grpPosition.Text = ResourceStrings.GetString(15488);
            // 
            // numWhere
            // 
            this.numWhere.Location = new System.Drawing.Point(63, 88);
            this.numWhere.Name = ResourceStrings.GetString(15499);
            this.numWhere.Size = new System.Drawing.Size(40, 20);
            this.numWhere.TabIndex = 4;
            this.numWhere.Visible = false;
            // 
            // lblWhere
            // 
            this.lblWhere.AutoSize = true;
            this.lblWhere.Location = new System.Drawing.Point(24, 90);
            this.lblWhere.Name = ResourceStrings.GetString(15602);
            this.lblWhere.Size = new System.Drawing.Size(33, 13);
            this.lblWhere.TabIndex = 3;
            this.lblWhere.Text = ResourceStrings.GetString(15613);
            this.lblWhere.Visible = false;
            // 
            // rbIndex
            // 
            this.rbIndex.AutoSize = true;
            this.rbIndex.Location = new System.Drawing.Point(6, 65);
            this.rbIndex.Name = ResourceStrings.GetString(15778);
            this.rbIndex.Size = new System.Drawing.Size(51, 17);
            this.rbIndex.TabIndex = 2;
            this.rbIndex.Text = ResourceStrings.GetString(15849);
            this.rbIndex.UseVisualStyleBackColor = true;
            this.rbIndex.CheckedChanged += new System.EventHandler(this.InsertPosChanged);
            // 
            // rbAfter
            // 
            this.rbAfter.AutoSize = true;
            this.rbAfter.Location = new System.Drawing.Point(6, 42);
            this.rbAfter.Name = ResourceStrings.GetString(15826);
            this.rbAfter.Size = new System.Drawing.Size(108, 17);
            this.rbAfter.TabIndex = 1;
            this.rbAfter.Text = ResourceStrings.GetString(15814);
            this.rbAfter.UseVisualStyleBackColor = true;
            // 
            // rbBefore
            // 
            this.rbBefore.AutoSize = true;
            this.rbBefore.Checked = true;
            this.rbBefore.Location = new System.Drawing.Point(6, 19);
            this.rbBefore.Name = ResourceStrings.GetString(8731);
            this.rbBefore.Size = new System.Drawing.Size(117, 17);
            this.rbBefore.TabIndex = 0;
            this.rbBefore.TabStop = true;
            this.rbBefore.Text = ResourceStrings.GetString(8425);
            this.rbBefore.UseVisualStyleBackColor = true;
            // 
            // grpSheets
            // 
            this.grpSheets.Controls.Add(this.txtName);
            this.grpSheets.Controls.Add(this.lblName);
            this.grpSheets.Controls.Add(this.numSheets);
            this.grpSheets.Controls.Add(this.lblNumSheets);
            this.grpSheets.Location = new System.Drawing.Point(13, 137);
            this.grpSheets.Name = ResourceStrings.GetString(8389);
            this.grpSheets.Size = new System.Drawing.Size(328, 82);
            this.grpSheets.TabIndex = 7;
            this.grpSheets.TabStop = false;
            this.grpSheets.Text = ResourceStrings.GetString(8482);
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(103, 44);
            this.txtName.Name = ResourceStrings.GetString(8488);
            this.txtName.Size = new System.Drawing.Size(219, 20);
            this.txtName.TabIndex = 3;
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(7, 47);
            this.lblName.Name = ResourceStrings.GetString(9224);
            this.lblName.Size = new System.Drawing.Size(35, 13);
            this.lblName.TabIndex = 2;
            this.lblName.Text = ResourceStrings.GetString(9315);
            // 
            // numSheets
            // 
            this.numSheets.Location = new System.Drawing.Point(103, 18);
            this.numSheets.Maximum = new decimal(new int[] { 99, 0, 0, 0 });
            this.numSheets.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numSheets.Name = ResourceStrings.GetString(11032);
            this.numSheets.Size = new System.Drawing.Size(40, 20);
            this.numSheets.TabIndex = 1;
            this.numSheets.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numSheets.ValueChanged += new System.EventHandler(this.NumSheetsChanged);
            // 
            // lblNumSheets
            // 
            this.lblNumSheets.AutoSize = true;
            this.lblNumSheets.Location = new System.Drawing.Point(7, 20);
            this.lblNumSheets.Name = ResourceStrings.GetString(11095);
            this.lblNumSheets.Size = new System.Drawing.Size(90, 13);
            this.lblNumSheets.TabIndex = 0;
            this.lblNumSheets.Text = ResourceStrings.GetString(11074);
            // 
            // InsertWorksheetForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(353, 258);
            this.Controls.Add(this.grpSheets);
            this.Controls.Add(this.grpPosition);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = ResourceStrings.GetString(11189);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = ResourceStrings.GetString(11177);
            this.grpPosition.ResumeLayout(false);
            this.grpPosition.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numWhere)).EndInit();
            this.grpSheets.ResumeLayout(false);
            this.grpSheets.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numSheets)).EndInit();
            this.ResumeLayout(false);
        }

        private Workbook workbook;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox grpPosition;
        private System.Windows.Forms.NumericUpDown numWhere;
        private System.Windows.Forms.Label lblWhere;
        private System.Windows.Forms.RadioButton rbIndex;
        private System.Windows.Forms.RadioButton rbAfter;
        private System.Windows.Forms.RadioButton rbBefore;
        private System.Windows.Forms.GroupBox grpSheets;
        private System.Windows.Forms.Label lblNumSheets;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.NumericUpDown numSheets;
    }
}
