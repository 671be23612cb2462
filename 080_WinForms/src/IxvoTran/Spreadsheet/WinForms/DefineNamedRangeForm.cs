using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet.WinForms
{
	/// <summary>
	/// The dialog that defines a new named range: a name and the range it refers to, which starts
	/// as the current selection. OK gives <see cref="NamedRange"/> (null on Cancel); the caller
	/// adds it to the workbook. Written from its caller, the manage named ranges dialog.
	/// </summary>
	public class DefineNamedRangeForm : Form
	{
		readonly Workbook workbook;
		readonly Worksheet worksheet;
		readonly TextBox nameTextBox;
		readonly TextBox rangeTextBox;
		readonly ErrorProvider errorProvider;

		public DefineNamedRangeForm(Workbook workbook, Worksheet worksheet, string name, CellRange range)
		{
			this.workbook = workbook;
			this.worksheet = worksheet;

			Text = "Define Name";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(360, 120);

			var nameLabel = new Label { Text = "Name:", Location = new Point(12, 15), AutoSize = true, Name = "nameLabel" };
			nameTextBox = new TextBox { Location = new Point(100, 12), Width = 248, Text = name ?? "", Name = "nameTextBox" };
			var rangeLabel = new Label { Text = "Refers to:", Location = new Point(12, 47), AutoSize = true, Name = "rangeLabel" };
			rangeTextBox = new TextBox { Location = new Point(100, 44), Width = 248, Name = "rangeTextBox" };
			if (range != null)
				rangeTextBox.Text = CellRef.MakeAbsolute(range.Left, range.Top, range.Right, range.Bottom, worksheet != null ? worksheet.Name : null).ToString();
			var okButton = new Button { Text = "OK", Location = new Point(192, 84), Name = "okButton" };
			var cancelButton = new Button { Text = "Cancel", Location = new Point(273, 84), DialogResult = DialogResult.Cancel, Name = "cancelButton" };
			okButton.Click += OnOkButtonClick;
			errorProvider = new ErrorProvider();

			Controls.AddRange(new Control[] { nameLabel, nameTextBox, rangeLabel, rangeTextBox, okButton, cancelButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;
			if (workbook != null)
				workbook.Localization.Localize(this);
		}

		/// <summary>
		/// The named range defined by the dialog; null until OK is accepted.
		/// </summary>
		public NamedRange NamedRange { get; private set; }

		/// <summary>The name typed in the dialog.</summary>
		public string RangeName
		{
			get { return nameTextBox.Text; }
			set { nameTextBox.Text = value; }
		}

		/// <summary>The reference typed in the dialog.</summary>
		public string CellRange
		{
			get { return rangeTextBox.Text; }
			set { rangeTextBox.Text = value; }
		}

		/// <summary>
		/// Checks the input and, when it is valid, sets <see cref="NamedRange"/> and closes with OK.
		/// </summary>
		public bool Accept()
		{
			string name = nameTextBox.Text.Trim();
			bool valid = true;
			if (name.Length == 0 || workbook != null && workbook.NamedRanges[name] != null)
			{
				errorProvider.SetError(nameTextBox, "Enter a new, unused name.");
				valid = false;
			}
			else
				errorProvider.SetError(nameTextBox, "");

			CellRef reference = null;
			try { reference = new CellRef(rangeTextBox.Text.Trim().TrimStart('=')); }
			catch (FormatException) { }
			if (reference == null || !reference.IsValid)
			{
				errorProvider.SetError(rangeTextBox, "Enter a valid cell reference.");
				valid = false;
			}
			else
				errorProvider.SetError(rangeTextBox, "");

			if (!valid)
				return false;

			string text = reference.ToString();
			if (string.IsNullOrEmpty(reference.SheetRef) && worksheet != null)
				text = CellRef.MakeAbsolute(reference.Left, reference.Top, reference.Right, reference.Bottom, worksheet.Name).ToString();
			NamedRange = new NamedRange(name, text);
			DialogResult = DialogResult.OK;
			return true;
		}

		void OnOkButtonClick(object sender, EventArgs e)
		{
			Accept();
		}
	}
}
