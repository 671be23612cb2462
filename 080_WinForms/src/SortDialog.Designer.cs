partial class SortDialog
{
	private System.ComponentModel.IContainer components;

	private System.Windows.Forms.ComboBox fieldComboBox;

	private System.Windows.Forms.Label fieldLabel;

	private BufferedPanel buttonPanel;

	private System.Windows.Forms.Button cancelButton;

	private System.Windows.Forms.Button okButton;

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		fieldComboBox = new System.Windows.Forms.ComboBox();
		fieldLabel = new System.Windows.Forms.Label();
		buttonPanel = new BufferedPanel();
		cancelButton = new System.Windows.Forms.Button();
		okButton = new System.Windows.Forms.Button();
		buttonPanel.SuspendLayout();
		this.SuspendLayout();
		fieldComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
		fieldComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		fieldComboBox.FormattingEnabled = true;
		fieldComboBox.Location = new System.Drawing.Point(64, 12);
		fieldComboBox.Name = ResourceStrings.GetString(12962);
		fieldComboBox.Size = new System.Drawing.Size(228, 21);
		fieldComboBox.TabIndex = 1;
		fieldComboBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(OnFieldComboBoxDrawItem);
		fieldLabel.AutoSize = true;
		fieldLabel.Location = new System.Drawing.Point(12, 15);
		fieldLabel.Name = ResourceStrings.GetString(12934);
		fieldLabel.Size = new System.Drawing.Size(46, 13);
		fieldLabel.TabIndex = 0;
		fieldLabel.Text = ResourceStrings.GetString(13049);
		buttonPanel.Controls.Add(cancelButton);
		buttonPanel.Controls.Add(okButton);
		buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
		buttonPanel.Location = new System.Drawing.Point(0, 33);
		buttonPanel.Name = ResourceStrings.GetString(13027);
		buttonPanel.Size = new System.Drawing.Size(304, 45);
		buttonPanel.TabIndex = 2;
		cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		cancelButton.Location = new System.Drawing.Point(217, 10);
		cancelButton.Name = ResourceStrings.GetString(13032);
		cancelButton.Size = new System.Drawing.Size(75, 23);
		cancelButton.TabIndex = 1;
		cancelButton.Text = ResourceStrings.GetString(13010);
		cancelButton.UseVisualStyleBackColor = true;
		okButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
		okButton.Location = new System.Drawing.Point(136, 10);
		okButton.Name = ResourceStrings.GetString(13019);
		okButton.Size = new System.Drawing.Size(75, 23);
		okButton.TabIndex = 0;
		okButton.Text = ResourceStrings.GetString(12993);
		okButton.UseVisualStyleBackColor = true;
		this.AcceptButton = okButton;
		this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.CancelButton = cancelButton;
		this.ClientSize = new System.Drawing.Size(304, 78);
		this.Controls.Add(buttonPanel);
		this.Controls.Add(fieldLabel);
		this.Controls.Add(fieldComboBox);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = ResourceStrings.GetString(12997);
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = ResourceStrings.GetString(13106);
		buttonPanel.ResumeLayout(false);
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}
