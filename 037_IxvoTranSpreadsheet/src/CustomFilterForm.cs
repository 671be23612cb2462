using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// The custom auto-filter dialog: one or two conditions (a relation and a value) on the
	/// values of a column, joined by And or Or. The relations are the codes of the auto-filter
	/// menu (eq, uneq, gt, gte, lt, lte, bgw, nbgw, edw, nedw, cnt, ncnt).
	/// </summary>
	internal class CustomFilterForm : Form
	{
		private static readonly string[] relations = { "eq", "uneq", "gt", "gte", "lt", "lte", "bgw", "nbgw", "edw", "nedw", "cnt", "ncnt" };

		private readonly Workbook workbook;
		private Label showLabel;
		private ComboBox relation1ComboBox;
		private ComboBox relation2ComboBox;
		private TextBox value1TextBox;
		private TextBox value2TextBox;
		private RadioButton andRadioButton;
		private RadioButton orRadioButton;
		private Button okButton;
		private Button cancelButton;

		/// <summary>
		/// One relation of a combo box: its code and the localized text shown for it.
		/// </summary>
		private sealed class RelationItem
		{
			public RelationItem(string code, string text)
			{
				Code = code;
				Text = text;
			}

			public string Code { get; private set; }
			public string Text { get; private set; }

			public override string ToString()
			{
				return Text;
			}
		}

		public CustomFilterForm(Workbook workbook)
		{
			this.workbook = workbook;
			InitializeComponent();
			workbook.Localization.Localize(this);
		}

		private void InitializeComponent()
		{
			Localization loc = workbook.Localization;

			showLabel = new Label { Name = "showLabel", Location = new Point(12, 9), Size = new Size(330, 20) };
			relation1ComboBox = CreateRelationComboBox("relation1ComboBox", 35, loc);
			value1TextBox = new TextBox { Name = "value1TextBox", Location = new Point(170, 35), Size = new Size(172, 20) };
			andRadioButton = new RadioButton { Name = "andRadioButton", Text = loc["CustomAutofilter:And"], Location = new Point(30, 64), Size = new Size(70, 20), Checked = true };
			orRadioButton = new RadioButton { Name = "orRadioButton", Text = loc["CustomAutofilter:Or"], Location = new Point(110, 64), Size = new Size(70, 20) };
			relation2ComboBox = CreateRelationComboBox("relation2ComboBox", 92, loc);
			value2TextBox = new TextBox { Name = "value2TextBox", Location = new Point(170, 92), Size = new Size(172, 20) };
			okButton = new Button { Name = "okButton", Text = "&OK", DialogResult = DialogResult.OK, Location = new Point(186, 128), Size = new Size(75, 23) };
			cancelButton = new Button { Name = "cancelButton", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(267, 128), Size = new Size(75, 23) };

			Name = "CustomFilterForm";
			Text = loc["CustomAutofilter:Title"];
			ClientSize = new Size(354, 163);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			AcceptButton = okButton;
			CancelButton = cancelButton;
			Controls.AddRange(new Control[] { showLabel, relation1ComboBox, value1TextBox, andRadioButton, orRadioButton,
				relation2ComboBox, value2TextBox, okButton, cancelButton });
		}

		private static ComboBox CreateRelationComboBox(string name, int top, Localization loc)
		{
			var comboBox = new ComboBox { Name = name, Location = new Point(12, top), Size = new Size(150, 21), DropDownStyle = ComboBoxStyle.DropDownList };
			// The empty entry leaves the condition out.
			comboBox.Items.Add(new RelationItem("", ""));
			foreach (string code in relations)
				comboBox.Items.Add(new RelationItem(code, loc["CustomAutofilter:" + code]));
			comboBox.SelectedIndex = 0;
			return comboBox;
		}

		/// <summary>
		/// Inserts the field name into the localized "Show items of" pattern.
		/// </summary>
		public void SetField(string fieldName)
		{
			showLabel.Text = string.Format(workbook.Localization["Show items of"], fieldName);
		}

		/// <summary>
		/// Gets or sets the relation code of the first condition.
		/// </summary>
		public string Relation1
		{
			get { return GetRelation(relation1ComboBox); }
			set { SetRelation(relation1ComboBox, value); }
		}

		/// <summary>
		/// Gets or sets the relation code of the second condition; empty when there is none.
		/// </summary>
		public string Relation2
		{
			get { return GetRelation(relation2ComboBox); }
			set { SetRelation(relation2ComboBox, value); }
		}

		public string Value1
		{
			get { return value1TextBox.Text; }
			set { value1TextBox.Text = value; }
		}

		public string Value2
		{
			get { return value2TextBox.Text; }
			set { value2TextBox.Text = value; }
		}

		/// <summary>
		/// Gets or sets whether both conditions must hold (And); otherwise either (Or).
		/// </summary>
		public bool IsAndJunction
		{
			get { return andRadioButton.Checked; }
			set
			{
				if (value)
					andRadioButton.Checked = true;
				else
					orRadioButton.Checked = true;
			}
		}

		private static string GetRelation(ComboBox comboBox)
		{
			var item = comboBox.SelectedItem as RelationItem;
			return item != null ? item.Code : "";
		}

		/// <summary>
		/// Selects the relation with the specified code; "=" is the equality the menu passes, and a
		/// code the list does not have is added as it is.
		/// </summary>
		private void SetRelation(ComboBox comboBox, string code)
		{
			if (code == "=")
				code = "eq";
			if (code == null)
				code = "";

			foreach (RelationItem item in comboBox.Items)
			{
				if (item.Code == code)
				{
					comboBox.SelectedItem = item;
					return;
				}
			}

			var added = new RelationItem(code, workbook.Localization[code]);
			comboBox.Items.Add(added);
			comboBox.SelectedItem = added;
		}
	}
}
