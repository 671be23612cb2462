/*
 * Shows a modal Delete dialog. The constructor builds the controls, localizes them through the
 * workbook and preselects the entire-row option, and callers read Result after the dialog closes.
 * The two panels at the end turn on double-buffered painting to reduce flicker.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet.WinForms
{
	/// <summary>
	/// Represents the standard Delete dialog, that allows users to specify how cells, 
	/// rows and columns should be deleted.
	/// </summary>
	public class DeleteCellsForm : Form
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DeleteCellsForm"/> class.
		/// </summary>
		/// <param name="workbook">A <see cref="Workbook"/> that provides localized strings for dialogs.</param>
		public DeleteCellsForm(Workbook workbook)
		{
			InitializeComponent();
			// Localization runs after InitializeComponent because the designer code sets every
			// caption, and running it first would leave those captions to overwrite the localized
			// text.
			workbook.Localization.Localize(this);

			// With no option checked, Result would fall through to EntireColumn, so this preset
			// makes the row option the default answer.
			m_rowOption.Checked = true;
		}

		/// <summary>
		/// Result of the dialog.
		/// </summary>
		public CellsFormResult Result
		{
			get
			{
				// All four radio buttons share one GroupBox, so at most one is checked, and the
				// last branch answers for the column option.
				if (m_moveLeftOption.Checked)
					return CellsFormResult.ShiftHorizontal;
				else if (m_moveUpOption.Checked)
					return CellsFormResult.ShiftVertical;
				else if (m_rowOption.Checked)
					return CellsFormResult.EntireRow;
				return CellsFormResult.EntireColumn;
			}
		}

		/// <summary>
		/// Releases unmanaged and, optionally, managed resources.
		/// </summary>
		/// <param name="disposing">
		/// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// This code was generated with the Visual Windows Form Designer.
		/// Do not modify it.
		/// </summary>
		private void InitializeComponent()
		{
			m_cancelButton = new Button();
			m_okButton = new Button();
			m_moveOptions = new GroupBox();
			m_columnOption = new RadioButton();
			m_rowOption = new RadioButton();
			m_moveLeftOption = new RadioButton();
			m_moveUpOption = new RadioButton();
			m_moveOptions.SuspendLayout();
			SuspendLayout();
			// 
			// m_cancelButton
			// 
			m_cancelButton.DialogResult = DialogResult.Cancel;
			m_cancelButton.Location = new System.Drawing.Point(147, 94);
			m_cancelButton.Name = "m_cancelButton";
			m_cancelButton.Size = new System.Drawing.Size(75, 23);
			m_cancelButton.TabIndex = 3;
			m_cancelButton.Text = "Cancel";
			m_cancelButton.UseVisualStyleBackColor = true;
			// 
			// m_okButton
			// 
			m_okButton.DialogResult = DialogResult.OK;
			m_okButton.Location = new System.Drawing.Point(66, 94);
			m_okButton.Name = "m_okButton";
			m_okButton.Size = new System.Drawing.Size(75, 23);
			m_okButton.TabIndex = 1;
			m_okButton.Text = "OK";
			m_okButton.UseVisualStyleBackColor = true;
			// 
			// m_moveOptions
			// 
			m_moveOptions.Controls.Add(m_columnOption);
			m_moveOptions.Controls.Add(m_rowOption);
			m_moveOptions.Controls.Add(m_moveLeftOption);
			m_moveOptions.Controls.Add(m_moveUpOption);
			m_moveOptions.Location = new System.Drawing.Point(13, 13);
			m_moveOptions.Name = "m_moveOptions";
			m_moveOptions.Size = new System.Drawing.Size(209, 75);
			m_moveOptions.TabIndex = 0;
			m_moveOptions.TabStop = false;
			m_moveOptions.Text = "How to Shift";
			// 
			// m_columnOption
			// 
			m_columnOption.AutoSize = true;
			m_columnOption.Location = new System.Drawing.Point(111, 42);
			m_columnOption.Name = "m_columnOption";
			m_columnOption.Size = new System.Drawing.Size(89, 17);
			m_columnOption.TabIndex = 3;
			m_columnOption.TabStop = true;
			m_columnOption.Text = "Entire &Column";
			m_columnOption.UseVisualStyleBackColor = true;
			// 
			// m_rowOption
			// 
			m_rowOption.AutoSize = true;
			m_rowOption.Location = new System.Drawing.Point(111, 19);
			m_rowOption.Name = "m_rowOption";
			m_rowOption.Size = new System.Drawing.Size(72, 17);
			m_rowOption.TabIndex = 2;
			m_rowOption.TabStop = true;
			m_rowOption.Text = "Entire &Row";
			m_rowOption.UseVisualStyleBackColor = true;
			// 
			// m_moveLeftOption
			// 
			m_moveLeftOption.AutoSize = true;
			m_moveLeftOption.Location = new System.Drawing.Point(6, 42);
			m_moveLeftOption.Name = "m_moveLeftOption";
			m_moveLeftOption.Size = new System.Drawing.Size(87, 17);
			m_moveLeftOption.TabIndex = 1;
			m_moveLeftOption.TabStop = true;
			m_moveLeftOption.Text = "Shift Cells &Left";
			m_moveLeftOption.UseVisualStyleBackColor = true;
			// 
			// m_moveUpOption
			// 
			m_moveUpOption.AutoSize = true;
			m_moveUpOption.Location = new System.Drawing.Point(6, 19);
			m_moveUpOption.Name = "m_moveUpOption";
			m_moveUpOption.Size = new System.Drawing.Size(85, 17);
			m_moveUpOption.TabIndex = 0;
			m_moveUpOption.TabStop = true;
			m_moveUpOption.Text = "Shift Cells &Up";
			m_moveUpOption.UseVisualStyleBackColor = true;
			// 
			// DeleteCellsForm
			// 
			AcceptButton = m_okButton;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = m_cancelButton;
			ClientSize = new System.Drawing.Size(234, 128);
			Controls.Add(m_moveOptions);
			Controls.Add(m_cancelButton);
			Controls.Add(m_okButton);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "DeleteCellsForm";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Delete";
			m_moveOptions.ResumeLayout(false);
			m_moveOptions.PerformLayout();
			ResumeLayout(false);
		}
		private IContainer components;
		#endregion
		private Button m_cancelButton;
		private Button m_okButton;
		private GroupBox m_moveOptions;
		private RadioButton m_columnOption;
		private RadioButton m_rowOption;
		private RadioButton m_moveLeftOption;
		private RadioButton m_moveUpOption;
	}
}

[System.ComponentModel.ToolboxItem(false)]
internal class BufferedPanel : System.Windows.Forms.Panel
{
	public BufferedPanel()
	{
		// These styles draw into an off-screen buffer and skip a separate background erase, and
		// UpdateStyles applies them at once.
		SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
		SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
		this.UpdateStyles();
	}
}

[System.ComponentModel.ToolboxItem(false)]
internal class BufferedTableLayoutPanel : System.Windows.Forms.TableLayoutPanel
{
	public BufferedTableLayoutPanel()
	{
		SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
		SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
		this.UpdateStyles();
	}

	protected override System.Windows.Forms.CreateParams CreateParams
	{
		get
		{
			System.Windows.Forms.CreateParams cp = base.CreateParams;
			// This extended style has Windows composite the whole child tree in one
			// double-buffered pass, which stops children flickering while the table redraws.
			cp.ExStyle = cp.ExStyle | 0x02000000;    // Turn on WS_EX_COMPOSITED
			return cp;
		}
	}
}
