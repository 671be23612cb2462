using System.Windows.Forms;

namespace IxvoTran.Spreadsheet
{
	partial class TopBottomFilterForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.bottomRadioButton = new System.Windows.Forms.RadioButton();
			this.topRadioButton = new System.Windows.Forms.RadioButton();
			this.panel2 = new System.Windows.Forms.Panel();
			this.percentRadioButton = new System.Windows.Forms.RadioButton();
			this.itemsRadioButton = new System.Windows.Forms.RadioButton();
			this.valueUpDown = new System.Windows.Forms.NumericUpDown();
			this.showLabel = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.valueUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// okButton
			// 
			this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(84, 112);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 2;
			this.okButton.Text = "&OK";
			this.okButton.UseVisualStyleBackColor = true;
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(165, 112);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.bottomRadioButton);
			this.panel1.Controls.Add(this.topRadioButton);
			this.panel1.Location = new System.Drawing.Point(12, 37);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(89, 58);
			this.panel1.TabIndex = 5;
			// 
			// radioButton3
			// 
			this.bottomRadioButton.AutoSize = true;
			this.bottomRadioButton.Location = new System.Drawing.Point(3, 26);
			this.bottomRadioButton.Name = "radioButton3";
			this.bottomRadioButton.Size = new System.Drawing.Size(58, 17);
			this.bottomRadioButton.TabIndex = 1;
			this.bottomRadioButton.TabStop = true;
			this.bottomRadioButton.Text = "Bottom";
			this.bottomRadioButton.UseVisualStyleBackColor = true;
			// 
			// radioButton4
			// 
			this.topRadioButton.AutoSize = true;
			this.topRadioButton.Checked = true;
			this.topRadioButton.Location = new System.Drawing.Point(3, 3);
			this.topRadioButton.Name = "radioButton4";
			this.topRadioButton.Size = new System.Drawing.Size(44, 17);
			this.topRadioButton.TabIndex = 0;
			this.topRadioButton.TabStop = true;
			this.topRadioButton.Text = "Top";
			this.topRadioButton.UseVisualStyleBackColor = true;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.percentRadioButton);
			this.panel2.Controls.Add(this.itemsRadioButton);
			this.panel2.Location = new System.Drawing.Point(224, 37);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(89, 58);
			this.panel2.TabIndex = 1;
			// 
			// radioButton2
			// 
			this.percentRadioButton.AutoSize = true;
			this.percentRadioButton.Location = new System.Drawing.Point(3, 26);
			this.percentRadioButton.Name = "radioButton2";
			this.percentRadioButton.Size = new System.Drawing.Size(62, 17);
			this.percentRadioButton.TabIndex = 1;
			this.percentRadioButton.Text = "Percent";
			this.percentRadioButton.UseVisualStyleBackColor = true;
			// 
			// radioButton1
			// 
			this.itemsRadioButton.AutoSize = true;
			this.itemsRadioButton.Checked = true;
			this.itemsRadioButton.Location = new System.Drawing.Point(3, 3);
			this.itemsRadioButton.Name = "radioButton1";
			this.itemsRadioButton.Size = new System.Drawing.Size(50, 17);
			this.itemsRadioButton.TabIndex = 0;
			this.itemsRadioButton.TabStop = true;
			this.itemsRadioButton.Text = "Items";
			this.itemsRadioButton.UseVisualStyleBackColor = true;
			// 
			// numericUpDown1
			// 
			this.valueUpDown.Location = new System.Drawing.Point(120, 60);
			this.valueUpDown.Name = "numericUpDown1";
			this.valueUpDown.Size = new System.Drawing.Size(84, 20);
			this.valueUpDown.TabIndex = 0;
			this.valueUpDown.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			// 
			// label1
			// 
			this.showLabel.AutoSize = true;
			this.showLabel.Location = new System.Drawing.Point(9, 16);
			this.showLabel.Name = "label1";
			this.showLabel.Size = new System.Drawing.Size(49, 13);
			this.showLabel.TabIndex = 4;
			this.showLabel.Text = "Show {0}";
			// 
			// TopTenFilterForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(325, 147);
			this.Controls.Add(this.showLabel);
			this.Controls.Add(this.valueUpDown);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TopTenFilterForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "{0} Top10 Filter";
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.valueUpDown)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.RadioButton bottomRadioButton;
		private System.Windows.Forms.RadioButton topRadioButton;
		private Panel panel2;
		private RadioButton percentRadioButton;
		private RadioButton itemsRadioButton;
		private NumericUpDown valueUpDown;
		private Label showLabel;
	}
}
