namespace IxvoTran.Spreadsheet.WinForms
{
	partial class FillSeriesForm
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.gbSeriesIn = new System.Windows.Forms.GroupBox();
			this.rbColumns = new System.Windows.Forms.RadioButton();
			this.rbRows = new System.Windows.Forms.RadioButton();
			this.gbType = new System.Windows.Forms.GroupBox();
			this.rbGrowth = new System.Windows.Forms.RadioButton();
			this.rbAutofill = new System.Windows.Forms.RadioButton();
			this.rbDate = new System.Windows.Forms.RadioButton();
			this.rbLinear = new System.Windows.Forms.RadioButton();
			this.gbOptions = new System.Windows.Forms.GroupBox();
			this.rbYear = new System.Windows.Forms.RadioButton();
			this.rbMonth = new System.Windows.Forms.RadioButton();
			this.rbWeekDay = new System.Windows.Forms.RadioButton();
			this.rbDay = new System.Windows.Forms.RadioButton();
			this.gbValues = new System.Windows.Forms.GroupBox();
			this.cbTrend = new System.Windows.Forms.CheckBox();
			this.tbStop = new System.Windows.Forms.TextBox();
			this.lblStop = new System.Windows.Forms.Label();
			this.tbStep = new System.Windows.Forms.TextBox();
			this.lblStep = new System.Windows.Forms.Label();
			this.gbSeriesIn.SuspendLayout();
			this.gbType.SuspendLayout();
			this.gbOptions.SuspendLayout();
			this.gbValues.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(219, 207);
			this.btnCancel.Name = ResourceStrings.GetString(12345);
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = ResourceStrings.GetString(12333);
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(138, 207);
			this.btnOK.Name = ResourceStrings.GetString(12313);
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = ResourceStrings.GetString(12319);
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// gbSeriesIn
			// 
			this.gbSeriesIn.Controls.Add(this.rbColumns);
			this.gbSeriesIn.Controls.Add(this.rbRows);
			this.gbSeriesIn.Location = new System.Drawing.Point(12, 12);
			this.gbSeriesIn.Name = ResourceStrings.GetString(12298);
			this.gbSeriesIn.Size = new System.Drawing.Size(90, 110);
			this.gbSeriesIn.TabIndex = 1;
			this.gbSeriesIn.TabStop = false;
			this.gbSeriesIn.Text = ResourceStrings.GetString(12409);
			// 
			// rbColumns
			// 
			this.rbColumns.AutoSize = true;
			this.rbColumns.Location = new System.Drawing.Point(6, 45);
			this.rbColumns.Name = ResourceStrings.GetString(12381);
			this.rbColumns.Size = new System.Drawing.Size(57, 17);
			this.rbColumns.TabIndex = 1;
			this.rbColumns.Text = ResourceStrings.GetString(12363);
			this.rbColumns.UseVisualStyleBackColor = true;
			// 
			// rbRows
			// 
			this.rbRows.AutoSize = true;
			this.rbRows.Checked = true;
			this.rbRows.Location = new System.Drawing.Point(6, 22);
			this.rbRows.Name = ResourceStrings.GetString(12475);
			this.rbRows.Size = new System.Drawing.Size(53, 17);
			this.rbRows.TabIndex = 0;
			this.rbRows.TabStop = true;
			this.rbRows.Text = ResourceStrings.GetString(12457);
			this.rbRows.UseVisualStyleBackColor = true;
			// 
			// gbType
			// 
			this.gbType.Controls.Add(this.rbGrowth);
			this.gbType.Controls.Add(this.rbAutofill);
			this.gbType.Controls.Add(this.rbDate);
			this.gbType.Controls.Add(this.rbLinear);
			this.gbType.Location = new System.Drawing.Point(108, 12);
			this.gbType.Name = ResourceStrings.GetString(12463);
			this.gbType.Size = new System.Drawing.Size(90, 110);
			this.gbType.TabIndex = 0;
			this.gbType.TabStop = false;
			this.gbType.Text = ResourceStrings.GetString(12439);
			// 
			// rbGrowth
			// 
			this.rbGrowth.AutoSize = true;
			this.rbGrowth.Location = new System.Drawing.Point(6, 88);
			this.rbGrowth.Name = ResourceStrings.GetString(12442);
			this.rbGrowth.Size = new System.Drawing.Size(59, 17);
			this.rbGrowth.TabIndex = 3;
			this.rbGrowth.Text = ResourceStrings.GetString(12421);
			this.rbGrowth.UseVisualStyleBackColor = true;
			this.rbGrowth.CheckedChanged += new System.EventHandler(this.typeChecked_CheckedChanged);
			// 
			// rbAutofill
			// 
			this.rbAutofill.AutoSize = true;
			this.rbAutofill.Location = new System.Drawing.Point(6, 19);
			this.rbAutofill.Name = ResourceStrings.GetString(12429);
			this.rbAutofill.Size = new System.Drawing.Size(47, 17);
			this.rbAutofill.TabIndex = 0;
			this.rbAutofill.Text = ResourceStrings.GetString(12537);
			this.rbAutofill.UseVisualStyleBackColor = true;
			this.rbAutofill.CheckedChanged += new System.EventHandler(this.typeChecked_CheckedChanged);
			// 
			// rbDate
			// 
			this.rbDate.AutoSize = true;
			this.rbDate.Location = new System.Drawing.Point(6, 42);
			this.rbDate.Name = ResourceStrings.GetString(12543);
			this.rbDate.Size = new System.Drawing.Size(48, 17);
			this.rbDate.TabIndex = 1;
			this.rbDate.Text = ResourceStrings.GetString(12516);
			this.rbDate.UseVisualStyleBackColor = true;
			this.rbDate.CheckedChanged += new System.EventHandler(this.typeChecked_CheckedChanged);
			// 
			// rbLinear
			// 
			this.rbLinear.AutoSize = true;
			this.rbLinear.Checked = true;
			this.rbLinear.Location = new System.Drawing.Point(6, 65);
			this.rbLinear.Name = ResourceStrings.GetString(12507);
			this.rbLinear.Size = new System.Drawing.Size(54, 17);
			this.rbLinear.TabIndex = 2;
			this.rbLinear.TabStop = true;
			this.rbLinear.Text = ResourceStrings.GetString(12494);
			this.rbLinear.UseVisualStyleBackColor = true;
			this.rbLinear.CheckedChanged += new System.EventHandler(this.typeChecked_CheckedChanged);
			// 
			// gbOptions
			// 
			this.gbOptions.Controls.Add(this.rbYear);
			this.gbOptions.Controls.Add(this.rbMonth);
			this.gbOptions.Controls.Add(this.rbWeekDay);
			this.gbOptions.Controls.Add(this.rbDay);
			this.gbOptions.Enabled = false;
			this.gbOptions.Location = new System.Drawing.Point(204, 12);
			this.gbOptions.Name = ResourceStrings.GetString(12598);
			this.gbOptions.Size = new System.Drawing.Size(90, 110);
			this.gbOptions.TabIndex = 2;
			this.gbOptions.TabStop = false;
			this.gbOptions.Text = ResourceStrings.GetString(12606);
			// 
			// rbYear
			// 
			this.rbYear.AutoSize = true;
			this.rbYear.Location = new System.Drawing.Point(6, 88);
			this.rbYear.Name = ResourceStrings.GetString(12581);
			this.rbYear.Size = new System.Drawing.Size(47, 17);
			this.rbYear.TabIndex = 3;
			this.rbYear.Text = ResourceStrings.GetString(12586);
			this.rbYear.UseVisualStyleBackColor = true;
			// 
			// rbMonth
			// 
			this.rbMonth.AutoSize = true;
			this.rbMonth.Location = new System.Drawing.Point(6, 65);
			this.rbMonth.Name = ResourceStrings.GetString(12560);
			this.rbMonth.Size = new System.Drawing.Size(55, 17);
			this.rbMonth.TabIndex = 2;
			this.rbMonth.Text = ResourceStrings.GetString(12568);
			this.rbMonth.UseVisualStyleBackColor = true;
			// 
			// rbWeekDay
			// 
			this.rbWeekDay.AutoSize = true;
			this.rbWeekDay.Location = new System.Drawing.Point(6, 42);
			this.rbWeekDay.Name = ResourceStrings.GetString(12545);
			this.rbWeekDay.Size = new System.Drawing.Size(71, 17);
			this.rbWeekDay.TabIndex = 1;
			this.rbWeekDay.Text = ResourceStrings.GetString(12555);
			this.rbWeekDay.UseVisualStyleBackColor = true;
			// 
			// rbDay
			// 
			this.rbDay.AutoSize = true;
			this.rbDay.Checked = true;
			this.rbDay.Location = new System.Drawing.Point(6, 22);
			this.rbDay.Name = ResourceStrings.GetString(12658);
			this.rbDay.Size = new System.Drawing.Size(44, 17);
			this.rbDay.TabIndex = 0;
			this.rbDay.TabStop = true;
			this.rbDay.Text = ResourceStrings.GetString(14238);
			this.rbDay.UseVisualStyleBackColor = true;
			// 
			// gbValues
			// 
			this.gbValues.Controls.Add(this.cbTrend);
			this.gbValues.Controls.Add(this.tbStop);
			this.gbValues.Controls.Add(this.lblStop);
			this.gbValues.Controls.Add(this.tbStep);
			this.gbValues.Controls.Add(this.lblStep);
			this.gbValues.Location = new System.Drawing.Point(12, 128);
			this.gbValues.Name = ResourceStrings.GetString(14213);
			this.gbValues.Size = new System.Drawing.Size(282, 73);
			this.gbValues.TabIndex = 6;
			this.gbValues.TabStop = false;
			this.gbValues.Text = ResourceStrings.GetString(14222);
			// 
			// cbTrend
			// 
			this.cbTrend.AutoSize = true;
			this.cbTrend.Location = new System.Drawing.Point(148, 19);
			this.cbTrend.Name = ResourceStrings.GetString(14326);
			this.cbTrend.Size = new System.Drawing.Size(129, 17);
			this.cbTrend.TabIndex = 4;
			this.cbTrend.Text = ResourceStrings.GetString(14305);
			this.cbTrend.UseVisualStyleBackColor = true;
			this.cbTrend.CheckedChanged += new System.EventHandler(this.trendChecked_CheckedChanged);
			// 
			// tbStop
			// 
			this.tbStop.Location = new System.Drawing.Point(42, 43);
			this.tbStop.Name = ResourceStrings.GetString(14272);
			this.tbStop.Size = new System.Drawing.Size(100, 20);
			this.tbStop.TabIndex = 3;
			// 
			// lblStop
			// 
			this.lblStop.AutoSize = true;
			this.lblStop.Location = new System.Drawing.Point(7, 46);
			this.lblStop.Name = ResourceStrings.GetString(14280);
			this.lblStop.Size = new System.Drawing.Size(29, 13);
			this.lblStop.TabIndex = 2;
			this.lblStop.Text = ResourceStrings.GetString(13360);
			// 
			// tbStep
			// 
			this.tbStep.Location = new System.Drawing.Point(42, 17);
			this.tbStep.Name = ResourceStrings.GetString(13345);
			this.tbStep.Size = new System.Drawing.Size(100, 20);
			this.tbStep.TabIndex = 1;
			this.tbStep.Text = ResourceStrings.GetString(13329);
			// 
			// lblStep
			// 
			this.lblStep.AutoSize = true;
			this.lblStep.Location = new System.Drawing.Point(7, 20);
			this.lblStep.Name = ResourceStrings.GetString(13343);
			this.lblStep.Size = new System.Drawing.Size(29, 13);
			this.lblStep.TabIndex = 0;
			this.lblStep.Text = ResourceStrings.GetString(14984);
			// 
			// FillSeriesForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(304, 240);
			this.Controls.Add(this.gbValues);
			this.Controls.Add(this.gbOptions);
			this.Controls.Add(this.gbType);
			this.Controls.Add(this.gbSeriesIn);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = ResourceStrings.GetString(15073);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = ResourceStrings.GetString(15066);
			this.gbSeriesIn.ResumeLayout(false);
			this.gbSeriesIn.PerformLayout();
			this.gbType.ResumeLayout(false);
			this.gbType.PerformLayout();
			this.gbOptions.ResumeLayout(false);
			this.gbOptions.PerformLayout();
			this.gbValues.ResumeLayout(false);
			this.gbValues.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.GroupBox gbSeriesIn;
		private System.Windows.Forms.RadioButton rbRows;
		private System.Windows.Forms.GroupBox gbType;
		private System.Windows.Forms.RadioButton rbGrowth;
		private System.Windows.Forms.RadioButton rbAutofill;
		private System.Windows.Forms.RadioButton rbDate;
		private System.Windows.Forms.RadioButton rbLinear;
		private System.Windows.Forms.GroupBox gbOptions;
		private System.Windows.Forms.RadioButton rbYear;
		private System.Windows.Forms.RadioButton rbMonth;
		private System.Windows.Forms.RadioButton rbWeekDay;
		private System.Windows.Forms.RadioButton rbDay;
		private System.Windows.Forms.RadioButton rbColumns;
		private System.Windows.Forms.GroupBox gbValues;
		private System.Windows.Forms.CheckBox cbTrend;
		private System.Windows.Forms.TextBox tbStop;
		private System.Windows.Forms.Label lblStop;
		private System.Windows.Forms.TextBox tbStep;
		private System.Windows.Forms.Label lblStep;
	}
}
