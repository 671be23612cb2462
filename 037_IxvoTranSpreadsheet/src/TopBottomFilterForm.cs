/*
 * Dialog for choosing top or bottom, items or percent, and a number, read and set through IsTop,
 * IsItems and Value; SetField puts a field name into the prompt.
 */
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet
{
	partial class TopBottomFilterForm : Form
	{
		private Workbook workbook;

		public TopBottomFilterForm(Workbook workbook)
		{
			// The controls must exist before the workbook's localization is applied to the form.
			InitializeComponent();
			this.workbook = workbook;
			workbook.Localization.Localize(this);
		}

		public void SetField(string fieldName)
		{
			// The localized text is used as a format string, and its {0} receives fieldName.
			showLabel.Text = string.Format(workbook.Localization["Show items of"], fieldName);
		}

		public bool IsTop
		{
			get { return topRadioButton.Checked; }
			set 
			{
				if (value)
					topRadioButton.Checked = true;
				else
					bottomRadioButton.Checked = true;
			}
		}

		public bool IsItems
		{
			get { return itemsRadioButton.Checked; }
			set 
			{
				if (value)
					itemsRadioButton.Checked = true;
				else
					percentRadioButton.Checked = true;
			}
		}

		public int Value
		{
			get { return (int)valueUpDown.Value; }
			set { valueUpDown.Value = (decimal)value; }
		}
	}
}
