using System;
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet.WinForms 
{  
	public partial class FillSeriesForm : Form
	{
		/// <summary>
		/// Initializes a new instance of the FillSeriesForm class for the specified range.
		/// </summary>
		public FillSeriesForm(Workbook workbook, CellRange range) : this(workbook)
		{
			// Runs after the chained constructor, so it overrides the designer default of rbRows.
			if (range.CellRef.IsRowVector)
				rbColumns.Checked = true;
			else rbRows.Checked = true;
		}

		/// <summary>
		/// Initializes a new instance of the FillSeriesForm class.
		/// </summary>
		public FillSeriesForm(Workbook workbook)
		{
			InitializeComponent();

			// Runs after InitializeComponent so the controls exist to be localized.
			workbook.Localization.Localize(this);
		}

		/// <summary>
		/// Gets the direction of the series that is currently checked.
		/// </summary>
		public FillDirection FillDirection
		{
			get
			{
				return rbRows.Checked ? FillDirection.Columns : FillDirection.Rows;
			}
		}

		/// <summary>
		/// Gets the type of series that is current checked.
		/// </summary>
		public FillType FillType
		{
			get
			{
				if (rbAutofill.Checked)
					return FillType.Autofill;
				else if (rbDate.Checked)
					return FillType.Date;
				else if (rbLinear.Checked)
					return FillType.Linear;
				return FillType.Growth;
			}
		}

		/// <summary>
		/// Gets the date type of series that is current checked.
		/// </summary>
		public FillDate FillDate
		{
			get
			{
				if (rbDay.Checked)
					return FillDate.Day;
				else if (rbWeekDay.Checked)
					return FillDate.WeekDay;
				else if (rbMonth.Checked)
					return FillDate.Month;
				return FillDate.Year;
			}
		}

		/// <summary>
		/// Gets the step value.
		/// </summary>
		public double FillStep
		{
			get
			{
				double result = 0.0;
				// An empty or unparsable step falls back to 1. Parsing uses the current culture.
				if (!double.TryParse(tbStep.Text, out result))
					return 1;

				return result;
			}
		}

		/// <summary>
		/// Gets the stop value.
		/// </summary>
		public double? FillStop
		{
			get
			{
				double result = 0.0;
				// An empty or unparsable stop yields null, so the caller gets no stop value.
				if (!double.TryParse(tbStop.Text, out result))
					return null;

				return result;
			}
		}

		/// <summary>
		/// Gets the state the option.
		/// </summary>
		public bool FillTrend
		{
			get
			{
				return cbTrend.Checked;
			}
		}

		#region Event Handlers
		/// <summary>
		/// Setting cbTrend.Checked or rbLinear.Checked inside one handler raises the other handler;
		/// this flag stops that nested pass, so each user change is handled once.
		/// </summary>
		private bool refreshing = false;

		private void typeChecked_CheckedChanged(object sender, EventArgs e)
		{
			if (refreshing)
				return;
			refreshing = true;

			if (sender == rbAutofill)
			{
				gbOptions.Enabled = tbStop.Enabled = tbStep.Enabled = false;
				cbTrend.Checked = false;
			}
			else if (sender == rbDate)
			{
				gbOptions.Enabled = tbStep.Enabled = tbStop.Enabled = true;
				cbTrend.Checked = false;
			}
			else
			{
				gbOptions.Enabled = false;
				// Linear and Growth use no date unit; step and stop stay editable only while trend
				// is off.
				tbStep.Enabled = tbStop.Enabled = !cbTrend.Checked;
			}

			refreshing = false;
		}

		private void trendChecked_CheckedChanged(object sender, EventArgs e)
		{
			if (refreshing)
				return;
			refreshing = true;

			tbStep.Enabled = tbStop.Enabled = !cbTrend.Checked;
			// Trend is kept only with Linear or Growth, so Autofill or Date switches to Linear.
			if (rbAutofill.Checked || rbDate.Checked)
				rbLinear.Checked = true;

			refreshing = false;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}
		#endregion
	}
}
