/*
 * Dialog that collects a hyperlink's type, target, sub-target and tooltip, either blank for a new
 * link or filled from an existing Hyperlink. Callers read the public Type, Target, SubTarget and
 * ToolTip properties, which read straight from the radio buttons and text boxes. Changing the type
 * runs UpdateTypeConstrained to relabel and rearrange the fields, whether the change comes from a
 * radio click or from the Type setter. Closing is refused while a cell-reference target is neither
 * a named range in the workbook nor a valid cell reference.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using IxvoTran.Spreadsheet;

namespace IxvoTran.Spreadsheet.WinForms
{
	public class HyperlinkForm : Form
	{
		Workbook workbook;
		/// <summary>
		/// Snapshot of the edited hyperlink, held as Type, Target, SubTarget and ToolTip in that
		/// index order. It stays null when adding a link, which makes btnRemove_Click do nothing.
		/// </summary>
		object[] original;

		private IContainer components;
		private Button btnCancel;
		private Button btnOK;
		private GroupBox groupType;
		private RadioButton radioUrl;
		private RadioButton radioEmail;
		private RadioButton radioCell;
		private RadioButton radioFile;
		private Label lblTarget;
		private TextBox txtTarget;
		private Label lblSubTarget;
		private TextBox txtSubTarget;
		private Label lblToolTip;
		private TextBox txtToolTip;
		private Button btnRemove;
		private Button btnBrowse;

		public HyperlinkForm(Workbook workbook)
			: this(workbook, (Hyperlink)null)
		{
		}

		public HyperlinkForm(Workbook workbook, Hyperlink hyperlink)
		{
			InitializeComponent();
			workbook.Localization.Localize(this);

			this.workbook = workbook;
			
			bool editing = hyperlink != null;
			
			this.Text = editing ? workbook.Localization["PicEditHyperlinkTitle"] : workbook.Localization["PicAddHyperlinkTitle"];

			// Remove sits at x 255 when editing, so OK moves left by 81 (a 75-pixel button plus a
			// 6-pixel gap) to 174; otherwise OK takes that slot.
			btnOK.Left = editing ? 174 : 255;
			btnRemove.Visible = editing;
			// An implicit link being edited keeps its target fixed. This must come before the next
			// line, which reads ReadOnly to decide whether Browse is enabled.
			txtTarget.ReadOnly = editing && hyperlink.IsImplicit;
			btnBrowse.Enabled = !txtTarget.ReadOnly;

			if (hyperlink != null)
			{
				original = new object[]
				{
					hyperlink.Type,
					hyperlink.Target,
					hyperlink.SubTarget,
					hyperlink.ToolTip
				};

				// Type is set first because its setter lays out the fields before their text is
				// filled.
				this.Type = hyperlink.Type;
				this.Target = hyperlink.Target;
				this.SubTarget = hyperlink.SubTarget;
				this.ToolTip = hyperlink.ToolTip;
			}
		}

		public HyperlinkForm(Workbook workbook, string target) :
			this(workbook, (Hyperlink)null)
		{
			// Type keeps the designer default of Url, so only the target text is filled in.
			Target = target;
		}

		/// <summary>
		/// Setting e.Cancel keeps the dialog open so the user can correct the target.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			if (this.workbook != null)
			{
				if (Type == HyperlinkType.CellReference &&
					!this.workbook.NamedRanges.Contains(Target) &&
					!new CellRef(Target).IsValid)
				{
					MessageBox.Show(this, this.workbook.Localization["PicInvalidCellReference"], 
						this.workbook.Localization["PicInvalidCellReferenceCaption"],
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					e.Cancel = true;
					return;
				}
			}
			
			base.OnClosing(e);
		}

		/// <summary>
		/// Puts the fields back to the snapshot taken at construction. The button has no
		/// DialogResult, so the dialog stays open.
		/// </summary>
		private void btnRemove_Click(object sender, EventArgs e)
		{
			if (original == null)
				return;

			this.Type = (HyperlinkType)original[0];
			this.Target = (string)original[1];
			this.SubTarget = (string)original[2];
			this.ToolTip = (string)original[3];
		}

		private void OnTypeChanged(object sender, EventArgs e)
		{
			UpdateTypeConstrained();
		}

		private void OnBrowse(object sender, EventArgs e)
		{
			if (this.Type != HyperlinkType.File)
				return;

			OpenFileDialog openDlg = new OpenFileDialog();
			openDlg.Filter = this.workbook.Localization["HyperlinkFormFileFilter"];
			openDlg.Multiselect = false;
			if (openDlg.ShowDialog(this) == DialogResult.OK)
			{
				Target = openDlg.FileName;
			}
		}

		/// <summary>
		/// A cell reference hides the sub-target row and moves the tooltip up into its slot (52 and
		/// 68). The File type narrows the target box to 220, so it ends at 376 and leaves 6 pixels
		/// before Browse at 382.
		/// </summary>
		private void UpdateTypeConstrained()
		{
			lblTarget.Text = Type == HyperlinkType.Url ? this.workbook.Localization["HyperlinkFormUrlLabel"] :
				(Type == HyperlinkType.Email ? this.workbook.Localization["HyperlinkFormEmailLabel"] :
				(Type == HyperlinkType.File) ? this.workbook.Localization["HyperlinkFormFileLabel"] :
				this.workbook.Localization["HyperlinkFormCellLabel"]);
			lblSubTarget.Text = (Type == HyperlinkType.Email) ? this.workbook.Localization["HyperlinkFormSubjectLabel"] :
				this.workbook.Localization["HyperlinkFormFrameLabel"];

			lblSubTarget.Visible = !(Type == HyperlinkType.CellReference);
			txtSubTarget.Visible = !(Type == HyperlinkType.CellReference);
			lblToolTip.Top = 
				(Type == HyperlinkType.CellReference) ? 52 : 91;
			txtToolTip.Top = 
				(Type == HyperlinkType.CellReference) ? 68 : 107;
			txtTarget.Width =
				(Type == HyperlinkType.File) ? 220 : 251;

			// Browse button
			btnBrowse.Visible = 
				(Type == HyperlinkType.File);
		}

		public HyperlinkType Type
		{
			get
			{
				if (radioEmail.Checked)
					return HyperlinkType.Email;
				if (radioFile.Checked)
					return HyperlinkType.File;
				if (radioCell.Checked)
					return HyperlinkType.CellReference;

				// Url is the fallback when none of the other buttons is checked.
				return HyperlinkType.Url;
			}

			private set
			{
				switch (value)
				{
					case HyperlinkType.Url: radioUrl.Checked = true; break;
					case HyperlinkType.Email: radioEmail.Checked = true; break;
					case HyperlinkType.File: radioFile.Checked = true; break;
					case HyperlinkType.CellReference: radioCell.Checked = true; break;
				}
				// Called directly because checking a radio that is already checked raises no
				// CheckedChanged event, so OnTypeChanged would not run.
				UpdateTypeConstrained();
			}
		}

		public string Target
		{
			get { return txtTarget.Text; }
			private set { txtTarget.Text = value; }
		}

		public string SubTarget
		{
			get { return txtSubTarget.Text; }
			private set { txtSubTarget.Text = value; }
		}

		public string ToolTip
		{
			get { return txtToolTip.Text; }
			private set { txtToolTip.Text = value; }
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
			this.groupType = new GroupBox();
			this.radioCell = new RadioButton();
			this.radioFile = new RadioButton();
			this.radioEmail = new RadioButton();
			this.radioUrl = new RadioButton();
			this.lblTarget = new Label();
			this.txtTarget = new TextBox();
			this.lblSubTarget = new Label();
			this.txtSubTarget = new TextBox();
			this.lblToolTip = new Label();
			this.txtToolTip = new TextBox();
			this.btnRemove = new Button();
			this.btnBrowse = new Button();
			this.groupType.SuspendLayout();
			this.SuspendLayout();

			// btnCancel
			this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(336, 133);
			this.btnCancel.Name = ResourceStrings.GetString(8813);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.TabIndex = 9;
			this.btnCancel.Text = ResourceStrings.GetString(8797);
			this.btnCancel.UseVisualStyleBackColor = true;

			// btnOK
			this.btnOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(255, 133);
			this.btnOK.Name = ResourceStrings.GetString(8881);
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.TabIndex = 7;
			this.btnOK.Text = ResourceStrings.GetString(8892);
			this.btnOK.UseVisualStyleBackColor = true;

			// groupType
			this.groupType.Controls.Add(this.radioCell);
			this.groupType.Controls.Add(this.radioFile);
			this.groupType.Controls.Add(this.radioEmail);
			this.groupType.Controls.Add(this.radioUrl);
			this.groupType.Location = new Point(13, 13);
			this.groupType.Name = ResourceStrings.GetString(8865);
			this.groupType.Size = new Size(137, 114);
			this.groupType.TabIndex = 0;
			this.groupType.TabStop = false;
			this.groupType.Text = ResourceStrings.GetString(8873);

			// radioCell
			this.radioCell.AutoSize = true;
			this.radioCell.Location = new Point(7, 91);
			this.radioCell.Name = ResourceStrings.GetString(8851);
			this.radioCell.Size = new Size(120, 17);
			this.radioCell.TabIndex = 3;
			this.radioCell.Text = ResourceStrings.GetString(8832);
			this.radioCell.UseVisualStyleBackColor = true;
			this.radioCell.CheckedChanged += new EventHandler(this.OnTypeChanged);

			// radioFile
			this.radioFile.AutoSize = true;
			this.radioFile.Location = new Point(7, 68);
			this.radioFile.Name = ResourceStrings.GetString(8931);
			this.radioFile.Size = new Size(77, 17);
			this.radioFile.TabIndex = 2;
			this.radioFile.Text = ResourceStrings.GetString(9019);
			this.radioFile.UseVisualStyleBackColor = true;
			this.radioFile.CheckedChanged += new EventHandler(this.OnTypeChanged);

			// radioEmail
			this.radioEmail.AutoSize = true;
			this.radioEmail.Location = new Point(7, 44);
			this.radioEmail.Name = ResourceStrings.GetString(9000);
			this.radioEmail.Size = new Size(90, 17);
			this.radioEmail.TabIndex = 1;
			this.radioEmail.Text = ResourceStrings.GetString(8976);
			this.radioEmail.UseVisualStyleBackColor = true;
			this.radioEmail.CheckedChanged += new EventHandler(this.OnTypeChanged);

			// radioUrl
			this.radioUrl.AutoSize = true;
			this.radioUrl.Checked = true;
			this.radioUrl.Location = new Point(7, 20);
			this.radioUrl.Name = ResourceStrings.GetString(8971);
			this.radioUrl.Size = new Size(88, 17);
			this.radioUrl.TabIndex = 0;
			this.radioUrl.TabStop = true;
			this.radioUrl.Text = ResourceStrings.GetString(9073);
			this.radioUrl.UseVisualStyleBackColor = true;
			this.radioUrl.CheckedChanged += new EventHandler(this.OnTypeChanged);

			// lblTarget
			this.lblTarget.AutoSize = true;
			this.lblTarget.Location = new Point(156, 13);
			this.lblTarget.Name = ResourceStrings.GetString(9056);
			this.lblTarget.Size = new Size(70, 13);
			this.lblTarget.TabIndex = 1;
			this.lblTarget.Text = ResourceStrings.GetString(9024);

			// txtTarget
			this.txtTarget.Location = new Point(156, 29);
			this.txtTarget.Name = ResourceStrings.GetString(9124);
			this.txtTarget.Size = new Size(251, 20);
			this.txtTarget.TabIndex = 2;

			// lblSubTarget
			this.lblSubTarget.AutoSize = true;
			this.lblSubTarget.Location = new Point(156, 52);
			this.lblSubTarget.Name = ResourceStrings.GetString(9193);
			this.lblSubTarget.Size = new Size(55, 13);
			this.lblSubTarget.TabIndex = 3;
			this.lblSubTarget.Text = ResourceStrings.GetString(9165);

			// txtSubTarget
			this.txtSubTarget.Location = new Point(156, 68);
			this.txtSubTarget.Name = ResourceStrings.GetString(8250);
			this.txtSubTarget.Size = new Size(251, 20);
			this.txtSubTarget.TabIndex = 4;

			// lblToolTip
			this.lblToolTip.AutoSize = true;
			this.lblToolTip.Location = new Point(156, 91);
			this.lblToolTip.Name = ResourceStrings.GetString(8214);
			this.lblToolTip.Size = new Size(39, 13);
			this.lblToolTip.TabIndex = 5;
			this.lblToolTip.Text = ResourceStrings.GetString(8305);

			// txtToolTip
			this.txtToolTip.Location = new Point(156, 107);
			this.txtToolTip.Name = ResourceStrings.GetString(8312);
			this.txtToolTip.Size = new Size(251, 20);
			this.txtToolTip.TabIndex = 6;

			// btnRemove
			this.btnRemove.Location = new Point(255, 133);
			this.btnRemove.Name = ResourceStrings.GetString(8272);
			this.btnRemove.Size = new Size(75, 23);
			this.btnRemove.TabIndex = 8;
			this.btnRemove.Text = ResourceStrings.GetString(8265);
			this.btnRemove.UseVisualStyleBackColor = true;
			this.btnRemove.Visible = false;
			this.btnRemove.Click += new EventHandler(this.btnRemove_Click);

			// btnBrowse
			this.btnBrowse.Location = new Point(382, 27);
			this.btnBrowse.Name = ResourceStrings.GetString(8271);
			this.btnBrowse.Size = new Size(25, 23);
			this.btnBrowse.TabIndex = 10;
			this.btnBrowse.Text = ResourceStrings.GetString(8359);
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Visible = false;
			this.btnBrowse.Click += new EventHandler(this.OnBrowse);

			// HyperlinkForm
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(423, 167);
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.txtToolTip);
			this.Controls.Add(this.lblToolTip);
			this.Controls.Add(this.txtSubTarget);
			this.Controls.Add(this.lblSubTarget);
			this.Controls.Add(this.txtTarget);
			this.Controls.Add(this.lblTarget);
			this.Controls.Add(this.groupType);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnRemove);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = ResourceStrings.GetString(8337);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = ResourceStrings.GetString(8326);
			this.groupType.ResumeLayout(false);
			this.groupType.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
