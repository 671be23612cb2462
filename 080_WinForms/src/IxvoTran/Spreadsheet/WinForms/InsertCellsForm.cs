/*
 * Dialog that asks whether to shift cells vertically or horizontally, or to insert an entire row
 * or column. The caller reads Result after the dialog closes.
 */
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using IxvoTran.Spreadsheet;

namespace IxvoTran.Spreadsheet.WinForms
{
	public class InsertCellsForm : Form
	{
		private IContainer components;
		private Button btnCancel;
		private Button btnOK;
		private GroupBox groupInsert;
		private RadioButton radioEntireColumn;
		private RadioButton radioEntireRow;
		private RadioButton radioShiftHorizontal;
		private RadioButton radioShiftVertical;

		public InsertCellsForm(Workbook workbook)
		{
			InitializeComponent();
			workbook.Localization.Localize(this);
			// The designer checks no option, so this line makes entire row the default.
			this.radioEntireRow.Checked = true;
		}

		public CellsFormResult Result
		{
			get
			{
				if (this.radioShiftVertical.Checked)
					return CellsFormResult.ShiftVertical;
				if (this.radioShiftHorizontal.Checked)
					return CellsFormResult.ShiftHorizontal;
				if (this.radioEntireRow.Checked)
					return CellsFormResult.EntireRow;

				// Falls through to EntireColumn when none of the other three options is checked.
				return CellsFormResult.EntireColumn;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.btnCancel = new Button();
			this.btnOK = new Button();
			this.groupInsert = new GroupBox();
			this.radioEntireColumn = new RadioButton();
			this.radioEntireRow = new RadioButton();
			this.radioShiftHorizontal = new RadioButton();
			this.radioShiftVertical = new RadioButton();
			this.groupInsert.SuspendLayout();
			this.SuspendLayout();

			// btnCancel
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(147, 94);
			this.btnCancel.Name = ResourceStrings.GetString(8461);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = ResourceStrings.GetString(8546);
			this.btnCancel.UseVisualStyleBackColor = true;

			// btnOK
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(66, 94);
			this.btnOK.Name = ResourceStrings.GetString(8530);
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = ResourceStrings.GetString(8536);
			this.btnOK.UseVisualStyleBackColor = true;

			// groupInsert
			this.groupInsert.Controls.Add(this.radioEntireColumn);
			this.groupInsert.Controls.Add(this.radioEntireRow);
			this.groupInsert.Controls.Add(this.radioShiftHorizontal);
			this.groupInsert.Controls.Add(this.radioShiftVertical);
			this.groupInsert.Location = new Point(13, 13);
			this.groupInsert.Name = ResourceStrings.GetString(8540);
			this.groupInsert.Size = new Size(209, 75);
			this.groupInsert.TabIndex = 0;
			this.groupInsert.TabStop = false;
			this.groupInsert.Text = ResourceStrings.GetString(8518);

			// radioEntireColumn
			this.radioEntireColumn.AutoSize = true;
			this.radioEntireColumn.Location = new Point(111, 42);
			this.radioEntireColumn.Name = ResourceStrings.GetString(8624);
			this.radioEntireColumn.Size = new Size(89, 17);
			this.radioEntireColumn.TabIndex = 3;
			this.radioEntireColumn.Text = ResourceStrings.GetString(8619);
			this.radioEntireColumn.UseVisualStyleBackColor = true;

			// radioEntireRow
			this.radioEntireRow.AutoSize = true;
			this.radioEntireRow.Location = new Point(111, 19);
			this.radioEntireRow.Name = ResourceStrings.GetString(8600);
			this.radioEntireRow.Size = new Size(72, 17);
			this.radioEntireRow.TabIndex = 2;
			this.radioEntireRow.Text = ResourceStrings.GetString(9769);
			this.radioEntireRow.UseVisualStyleBackColor = true;

			// radioShiftHorizontal
			this.radioShiftHorizontal.AutoSize = true;
			this.radioShiftHorizontal.Location = new Point(6, 42);
			this.radioShiftHorizontal.Name = ResourceStrings.GetString(9795);
			this.radioShiftHorizontal.Size = new Size(93, 17);
			this.radioShiftHorizontal.TabIndex = 1;
			this.radioShiftHorizontal.Text = ResourceStrings.GetString(9911);
			this.radioShiftHorizontal.UseVisualStyleBackColor = true;

			// radioShiftVertical
			this.radioShiftVertical.AutoSize = true;
			this.radioShiftVertical.Location = new Point(6, 19);
			this.radioShiftVertical.Name = ResourceStrings.GetString(9896);
			this.radioShiftVertical.Size = new Size(99, 17);
			this.radioShiftVertical.TabIndex = 0;
			this.radioShiftVertical.Text = ResourceStrings.GetString(9876);
			this.radioShiftVertical.UseVisualStyleBackColor = true;

			// InsertCellsForm
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(234, 128);
			this.Controls.Add(this.groupInsert);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = ResourceStrings.GetString(9871);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = ResourceStrings.GetString(9964);
			this.groupInsert.ResumeLayout(false);
			this.groupInsert.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
