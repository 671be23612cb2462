using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

internal partial class FontPicker : UserControl
{
	private System.ComponentModel.IContainer components;

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (this.components != null)
				this.components.Dispose();
		}

		base.Dispose(disposing);
	}

	#region Component Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
        this.fontColorLabel = new System.Windows.Forms.Label();
        this.foreColorComboBox = new System.Windows.Forms.ComboBox();
        this.previewGroupBox = new System.Windows.Forms.GroupBox();
        this.previewLabel = new System.Windows.Forms.Label();
        this.fontStyleFontGroup = new System.Windows.Forms.GroupBox();
        this.fontStrikeoutCheckBox = new System.Windows.Forms.CheckBox();
        this.fontUnderlineCheckBox = new System.Windows.Forms.CheckBox();
        this.fontSizeTextBox = new System.Windows.Forms.TextBox();
        this.fontStyleTextBox = new System.Windows.Forms.TextBox();
        this.fontNameTextBox = new System.Windows.Forms.TextBox();
        this.fontSizeListBox = new System.Windows.Forms.ListBox();
        this.fontSizeLabel = new System.Windows.Forms.Label();
        this.fontStyleListBox = new System.Windows.Forms.ListBox();
        this.fontStyleLabel = new System.Windows.Forms.Label();
        this.fontFamilyListBox = new System.Windows.Forms.ListBox();
        this.fontNameLabel = new System.Windows.Forms.Label();
        this.previewGroupBox.SuspendLayout();
        this.fontStyleFontGroup.SuspendLayout();
        this.SuspendLayout();
        // 
        // fontColorLabel
        // 
        this.fontColorLabel.AutoSize = true;
        this.fontColorLabel.Location = new System.Drawing.Point(361, 79);
        this.fontColorLabel.Name = "fontColorLabel";
        this.fontColorLabel.Size = new System.Drawing.Size(54, 13);
        this.fontColorLabel.TabIndex = 23;
        this.fontColorLabel.Text = "Font Color";
        // 
        // foreColorComboBox
        // 
        this.foreColorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.foreColorComboBox.FormattingEnabled = true;
        this.foreColorComboBox.Location = new System.Drawing.Point(361, 95);
        this.foreColorComboBox.Name = "foreColorComboBox";
        this.foreColorComboBox.Size = new System.Drawing.Size(206, 21);
        this.foreColorComboBox.TabIndex = 24;
        this.foreColorComboBox.SelectedIndexChanged += new System.EventHandler(this.UpdatePreview);
        // 
        // previewGroupBox
        // 
        this.previewGroupBox.Controls.Add(this.previewLabel);
        this.previewGroupBox.Location = new System.Drawing.Point(361, 122);
        this.previewGroupBox.Name = "previewGroupBox";
        this.previewGroupBox.Size = new System.Drawing.Size(209, 79);
        this.previewGroupBox.TabIndex = 25;
        this.previewGroupBox.TabStop = false;
        this.previewGroupBox.Text = "Preview";
        // 
        // previewLabel
        // 
        this.previewLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.previewLabel.AutoSize = true;
        this.previewLabel.Location = new System.Drawing.Point(72, 35);
        this.previewLabel.Name = "previewLabel";
        this.previewLabel.Size = new System.Drawing.Size(57, 13);
        this.previewLabel.TabIndex = 0;
        this.previewLabel.Text = "Sample Text";
        this.previewLabel.FontChanged += new System.EventHandler(this.previewLabel_FontChanged);
        // 
        // fontStyleFontGroup
        // 
        this.fontStyleFontGroup.Controls.Add(this.fontStrikeoutCheckBox);
        this.fontStyleFontGroup.Controls.Add(this.fontUnderlineCheckBox);
        this.fontStyleFontGroup.Location = new System.Drawing.Point(361, 0);
        this.fontStyleFontGroup.Name = "fontStyleFontGroup";
        this.fontStyleFontGroup.Size = new System.Drawing.Size(206, 76);
        this.fontStyleFontGroup.TabIndex = 22;
        this.fontStyleFontGroup.TabStop = false;
        this.fontStyleFontGroup.Text = "Effects";
        // 
        // fontStrikeoutCheckBox
        // 
        this.fontStrikeoutCheckBox.AutoSize = true;
        this.fontStrikeoutCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Strikeout, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.fontStrikeoutCheckBox.Location = new System.Drawing.Point(7, 44);
        this.fontStrikeoutCheckBox.Name = "fontStrikeoutCheckBox";
        this.fontStrikeoutCheckBox.Size = new System.Drawing.Size(68, 17);
        this.fontStrikeoutCheckBox.TabIndex = 2;
        this.fontStrikeoutCheckBox.Text = "Strikeout";
        this.fontStrikeoutCheckBox.ThreeState = true;
        this.fontStrikeoutCheckBox.UseVisualStyleBackColor = true;
        this.fontStrikeoutCheckBox.CheckStateChanged += new System.EventHandler(this.CheckBox_UpdatePreview);
        // 
        // fontUnderlineCheckBox
        // 
        this.fontUnderlineCheckBox.AutoSize = true;
        this.fontUnderlineCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.fontUnderlineCheckBox.Location = new System.Drawing.Point(7, 20);
        this.fontUnderlineCheckBox.Name = "fontUnderlineCheckBox";
        this.fontUnderlineCheckBox.Size = new System.Drawing.Size(71, 17);
        this.fontUnderlineCheckBox.TabIndex = 1;
        this.fontUnderlineCheckBox.Text = "Underline";
        this.fontUnderlineCheckBox.ThreeState = true;
        this.fontUnderlineCheckBox.UseVisualStyleBackColor = true;
        this.fontUnderlineCheckBox.CheckStateChanged += new System.EventHandler(this.CheckBox_UpdatePreview);
        // 
        // fontSizeTextBox
        // 
        this.fontSizeTextBox.Location = new System.Drawing.Point(288, 17);
        this.fontSizeTextBox.Name = "fontSizeTextBox";
        this.fontSizeTextBox.Size = new System.Drawing.Size(67, 20);
        this.fontSizeTextBox.TabIndex = 20;
        this.fontSizeTextBox.Enter += new System.EventHandler(this.TextBox_SelectAll);
        // 
        // fontStyleTextBox
        // 
        this.fontStyleTextBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
        this.fontStyleTextBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
        this.fontStyleTextBox.Location = new System.Drawing.Point(169, 17);
        this.fontStyleTextBox.Name = "fontStyleTextBox";
        this.fontStyleTextBox.Size = new System.Drawing.Size(112, 20);
        this.fontStyleTextBox.TabIndex = 17;
        this.fontStyleTextBox.Enter += new System.EventHandler(this.TextBox_SelectAll);
        // 
        // fontNameTextBox
        // 
        this.fontNameTextBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
        this.fontNameTextBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
        this.fontNameTextBox.Location = new System.Drawing.Point(0, 17);
        this.fontNameTextBox.Name = "fontNameTextBox";
        this.fontNameTextBox.Size = new System.Drawing.Size(162, 20);
        this.fontNameTextBox.TabIndex = 14;
        this.fontNameTextBox.Enter += new System.EventHandler(this.TextBox_SelectAll);
        // 
        // fontSizeListBox
        // 
        this.fontSizeListBox.FormattingEnabled = true;
        this.fontSizeListBox.Location = new System.Drawing.Point(288, 37);
        this.fontSizeListBox.Name = "fontSizeListBox";
        this.fontSizeListBox.Size = new System.Drawing.Size(67, 160);
        this.fontSizeListBox.TabIndex = 21;
        this.fontSizeListBox.TabStop = false;
        this.fontSizeListBox.SelectedIndexChanged += new System.EventHandler(this.fontSizeListBox_SelectedIndexChanged);
        // 
        // fontSizeLabel
        // 
        this.fontSizeLabel.AutoSize = true;
        this.fontSizeLabel.Location = new System.Drawing.Point(285, 0);
        this.fontSizeLabel.Name = "fontSizeLabel";
        this.fontSizeLabel.Size = new System.Drawing.Size(27, 13);
        this.fontSizeLabel.TabIndex = 19;
        this.fontSizeLabel.Text = "Size";
        // 
        // fontStyleListBox
        // 
        this.fontStyleListBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.fontStyleListBox.FormattingEnabled = true;
        this.fontStyleListBox.HorizontalScrollbar = true;
        this.fontStyleListBox.ItemHeight = 16;
        this.fontStyleListBox.Location = new System.Drawing.Point(169, 37);
        this.fontStyleListBox.Name = "fontStyleListBox";
        this.fontStyleListBox.Size = new System.Drawing.Size(112, 164);
        this.fontStyleListBox.TabIndex = 18;
        this.fontStyleListBox.TabStop = false;
        this.fontStyleListBox.SelectedIndexChanged += new System.EventHandler(this.fontStyleListBox_SelectedIndexChanged);
        // 
        // fontStyleLabel
        // 
        this.fontStyleLabel.AutoSize = true;
        this.fontStyleLabel.Location = new System.Drawing.Point(166, 0);
        this.fontStyleLabel.Name = "fontStyleLabel";
        this.fontStyleLabel.Size = new System.Drawing.Size(52, 13);
        this.fontStyleLabel.TabIndex = 16;
        this.fontStyleLabel.Text = "Font Style";
        // 
        // fontFamilyListBox
        // 
        this.fontFamilyListBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.fontFamilyListBox.FormattingEnabled = true;
        this.fontFamilyListBox.HorizontalScrollbar = true;
        this.fontFamilyListBox.ItemHeight = 16;
        this.fontFamilyListBox.Location = new System.Drawing.Point(0, 37);
        this.fontFamilyListBox.Name = "fontFamilyListBox";
        this.fontFamilyListBox.Size = new System.Drawing.Size(162, 164);
        this.fontFamilyListBox.TabIndex = 15;
        this.fontFamilyListBox.TabStop = false;
        this.fontFamilyListBox.SelectedIndexChanged += new System.EventHandler(this.fontFamilyListBox_SelectedIndexChanged);
        // 
        // fontNameLabel
        // 
        this.fontNameLabel.AutoSize = true;
        this.fontNameLabel.Location = new System.Drawing.Point(-3, 0);
        this.fontNameLabel.Name = "fontNameLabel";
        this.fontNameLabel.Size = new System.Drawing.Size(28, 13);
        this.fontNameLabel.TabIndex = 13;
        this.fontNameLabel.Text = "Font";
        // 
        // FontControl
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.fontColorLabel);
        this.Controls.Add(this.foreColorComboBox);
        this.Controls.Add(this.previewGroupBox);
        this.Controls.Add(this.fontStyleFontGroup);
        this.Controls.Add(this.fontSizeTextBox);
        this.Controls.Add(this.fontStyleTextBox);
        this.Controls.Add(this.fontNameTextBox);
        this.Controls.Add(this.fontSizeListBox);
        this.Controls.Add(this.fontSizeLabel);
        this.Controls.Add(this.fontStyleListBox);
        this.Controls.Add(this.fontStyleLabel);
        this.Controls.Add(this.fontFamilyListBox);
        this.Controls.Add(this.fontNameLabel);
        this.Name = "FontControl";
        this.Size = new System.Drawing.Size(567, 202);
        this.previewGroupBox.ResumeLayout(false);
        this.previewGroupBox.PerformLayout();
        this.fontStyleFontGroup.ResumeLayout(false);
        this.fontStyleFontGroup.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    #endregion

    private System.Windows.Forms.Label fontColorLabel;
	private System.Windows.Forms.ComboBox foreColorComboBox;
	private System.Windows.Forms.GroupBox previewGroupBox;
	private System.Windows.Forms.Label previewLabel;
	private System.Windows.Forms.GroupBox fontStyleFontGroup;
	private System.Windows.Forms.CheckBox fontStrikeoutCheckBox;
	private System.Windows.Forms.CheckBox fontUnderlineCheckBox;
	private System.Windows.Forms.TextBox fontSizeTextBox;
	private System.Windows.Forms.TextBox fontStyleTextBox;
	private System.Windows.Forms.TextBox fontNameTextBox;
	private System.Windows.Forms.ListBox fontSizeListBox;
	private System.Windows.Forms.Label fontSizeLabel;
	private System.Windows.Forms.ListBox fontStyleListBox;
	private System.Windows.Forms.Label fontStyleLabel;
	private System.Windows.Forms.ListBox fontFamilyListBox;
	private System.Windows.Forms.Label fontNameLabel;
}
