/*
 * Provides a modal dialog in which the user edits a recurrence: the pattern (daily, weekly,
 * monthly, yearly or a fixed time interval), its sub-options, the range of occurrences, and the
 * start and end times of one timeslot. A caller fills the controls with SetDate, SetDates or
 * SetRecurrence, shows the form, and reads the Recurrence, StartTime and EndTime properties
 * afterwards. OnOkClick writes the controls back into the Recurrence object through
 * UpdateRecurrence and closes with OK. Cancel closes with Cancel, and a confirmed Remove closes
 * with Abort. The duration combo box and the two time pickers keep each other in step through
 * InitDurationCombo and UpdateDuration. The combo item indices form a fixed contract with the
 * Occurrence and DayOfWeekType casts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Globalization;

using IxvoTran.Scheduling.WinForms;

namespace IxvoTran.Scheduling.WinForms
{

/// <summary>
/// Represents a popup form for editing recurrence settings.
/// </summary>
public class RecurrenceForm : System.Windows.Forms.Form
{
	/// <summary>
	/// Constructor provided for using the designer.
	/// </summary>
	public RecurrenceForm()
		:this(null, null)
	{}

	/// <summary>
	/// Initializes a new instance of the <b>RecurrenceForm</b> class.
	/// </summary>
	/// <param name="formatInfo">Localization settings with respect to date and time values.</param>
	/// <param name="localizationInfo">Localized form strings.</param>
	public RecurrenceForm(DateTimeFormatInfo formatInfo, LocalizationInfo localizationInfo)
	{
		// Must run first, because LocalizeForm overwrites combo items by index, and those items
		// exist only after the designer code adds them.
		InitializeComponent();

		this.localizationInfo = localizationInfo;
		this.dateTimeFormatInfo = formatInfo;

		// LocalizeForm reads both objects, so it is skipped when either is null, as with the
		// parameterless designer constructor. The resource texts then stay as they are, and every
		// later null check on localizationInfo falls back to English literals.
		if (formatInfo != null && localizationInfo != null)
			LocalizeForm();

		// Stored straight into the field rather than through TimeFormat, so the pickers keep the
		// designer's CustomFormat until TimeFormat is later set to a different value.
		this.timeFormat = "hh:mm tt";
		// Caches the effective mirroring state so the RightToLeft overrides re-mirror the controls
		// only when that state actually flips.
		this.isRightToLeft = IsLayoutRightToLeft;
	}

	/// <summary>
	/// Replaces existing items and captions in place by index, so each combo must already hold
	/// exactly the count the designer added: 19 durations, 10 day types, 5 occurrences and 12
	/// months.
	/// </summary>
	private void LocalizeForm()
	{
		this.Text = localizationInfo.NewRecurrenceFormHeader;
		buttonCancel.Text = localizationInfo.CancelButtonCaption;
		buttonOK.Text = localizationInfo.OKButtonCaption;
		buttonRemove.Text = localizationInfo.RemoveButtonCaption;

		// Each duration entry is a number, a space and a unit word, because UpdateDuration splits
		// the text on the space and reads the first letter of the unit; "1.5" is parsed there with
		// the invariant decimal point.
		comboBoxDuration.Items[0] = String.Format(
			"15 {0}", localizationInfo.MinutesValue);
		comboBoxDuration.Items[1] = String.Format(
			"20 {0}", localizationInfo.MinutesValue);
		comboBoxDuration.Items[2] = String.Format(
			"30 {0}", localizationInfo.MinutesValue);
		comboBoxDuration.Items[3] = String.Format(
			"45 {0}", localizationInfo.MinutesValue);
		comboBoxDuration.Items[4] = String.Format(
			"50 {0}", localizationInfo.MinutesValue);
		comboBoxDuration.Items[5] = String.Format(
			"1 {0}", localizationInfo.HourValue);
		comboBoxDuration.Items[6] = String.Format(
			"1.5 {0}", localizationInfo.HoursValue);
		comboBoxDuration.Items[7] = String.Format(
			"2 {0}", localizationInfo.HoursValue);
		comboBoxDuration.Items[8] = String.Format(
			"2.5 {0}", localizationInfo.HoursValue);
		comboBoxDuration.Items[9] = String.Format(
			"3 {0}", localizationInfo.HoursValue);
		comboBoxDuration.Items[10] = String.Format(
			"3.5 {0}", localizationInfo.HoursValue);
		comboBoxDuration.Items[11] = String.Format(
			"4 {0}", localizationInfo.HoursValue);
		comboBoxDuration.Items[12] = String.Format(
			"4.5 {0}", localizationInfo.HoursValue);
		comboBoxDuration.Items[13] = String.Format(
			"5 {0}", localizationInfo.HoursValue);
		comboBoxDuration.Items[14] = String.Format(
			"6 {0}", localizationInfo.HoursValue);
		comboBoxDuration.Items[15] = String.Format(
			"8 {0}", localizationInfo.HoursValue);
		comboBoxDuration.Items[16] = String.Format(
			"24 {0}", localizationInfo.HoursValue);
		comboBoxDuration.Items[17] = String.Format(
			"1 {0}", localizationInfo.DayValue);
		comboBoxDuration.Items[18] = String.Format(
			"7 {0}", localizationInfo.DaysValue);

		// The day-type layout is three general entries (day, weekday, weekend) at indices 0–2,
		// then DayNames[0..6], Sunday first, at 3–9. SetDate relies on this as DayOfWeek + 3, and
		// UpdateRecurrence casts the index straight to DayOfWeekType.
		comboBoxMonthDays.Items[0] = localizationInfo.DayValue;
		comboBoxMonthDays.Items[1] = localizationInfo.WeekdayValue;
		comboBoxMonthDays.Items[2] = localizationInfo.WeekendValue;
		comboBoxMonthDays.Items[3] = dateTimeFormatInfo.DayNames[0];
		comboBoxMonthDays.Items[4] = dateTimeFormatInfo.DayNames[1];
		comboBoxMonthDays.Items[5] = dateTimeFormatInfo.DayNames[2];
		comboBoxMonthDays.Items[6] = dateTimeFormatInfo.DayNames[3];
		comboBoxMonthDays.Items[7] = dateTimeFormatInfo.DayNames[4];
		comboBoxMonthDays.Items[8] = dateTimeFormatInfo.DayNames[5];
		comboBoxMonthDays.Items[9] = dateTimeFormatInfo.DayNames[6];

		// Index 0–4 is cast directly to Occurrence in UpdateRecurrence, and SetDate picks it as
		// ceil(day / 7) − 1.
		comboBoxMonthOccurrence.Items[0] = localizationInfo.FirstValue;
		comboBoxMonthOccurrence.Items[1] = localizationInfo.SecondValue;
		comboBoxMonthOccurrence.Items[2] = localizationInfo.ThirdValue;
		comboBoxMonthOccurrence.Items[3] = localizationInfo.FourthValue;
		comboBoxMonthOccurrence.Items[4] = localizationInfo.LastValue;

		comboBoxYearDays.Items[0] = localizationInfo.DayValue;
		comboBoxYearDays.Items[1] = localizationInfo.WeekdayValue;
		comboBoxYearDays.Items[2] = localizationInfo.WeekendValue;
		comboBoxYearDays.Items[3] = dateTimeFormatInfo.DayNames[0];
		comboBoxYearDays.Items[4] = dateTimeFormatInfo.DayNames[1];
		comboBoxYearDays.Items[5] = dateTimeFormatInfo.DayNames[2];
		comboBoxYearDays.Items[6] = dateTimeFormatInfo.DayNames[3];
		comboBoxYearDays.Items[7] = dateTimeFormatInfo.DayNames[4];
		comboBoxYearDays.Items[8] = dateTimeFormatInfo.DayNames[5];
		comboBoxYearDays.Items[9] = dateTimeFormatInfo.DayNames[6];

		// Month combo indices are month − 1, so UpdateRecurrence adds 1 back when storing
		// MonthOfYear.
		comboBoxDayMonth1.Items[0] = dateTimeFormatInfo.MonthNames[0];
		comboBoxDayMonth1.Items[1] = dateTimeFormatInfo.MonthNames[1];
		comboBoxDayMonth1.Items[2] = dateTimeFormatInfo.MonthNames[2];
		comboBoxDayMonth1.Items[3] = dateTimeFormatInfo.MonthNames[3];
		comboBoxDayMonth1.Items[4] = dateTimeFormatInfo.MonthNames[4];
		comboBoxDayMonth1.Items[5] = dateTimeFormatInfo.MonthNames[5];
		comboBoxDayMonth1.Items[6] = dateTimeFormatInfo.MonthNames[6];
		comboBoxDayMonth1.Items[7] = dateTimeFormatInfo.MonthNames[7];
		comboBoxDayMonth1.Items[8] = dateTimeFormatInfo.MonthNames[8];
		comboBoxDayMonth1.Items[9] = dateTimeFormatInfo.MonthNames[9];
		comboBoxDayMonth1.Items[10] = dateTimeFormatInfo.MonthNames[10];
		comboBoxDayMonth1.Items[11] = dateTimeFormatInfo.MonthNames[11];

		comboBoxDayMonth2.Items[0] = dateTimeFormatInfo.MonthNames[0];
		comboBoxDayMonth2.Items[1] = dateTimeFormatInfo.MonthNames[1];
		comboBoxDayMonth2.Items[2] = dateTimeFormatInfo.MonthNames[2];
		comboBoxDayMonth2.Items[3] = dateTimeFormatInfo.MonthNames[3];
		comboBoxDayMonth2.Items[4] = dateTimeFormatInfo.MonthNames[4];
		comboBoxDayMonth2.Items[5] = dateTimeFormatInfo.MonthNames[5];
		comboBoxDayMonth2.Items[6] = dateTimeFormatInfo.MonthNames[6];
		comboBoxDayMonth2.Items[7] = dateTimeFormatInfo.MonthNames[7];
		comboBoxDayMonth2.Items[8] = dateTimeFormatInfo.MonthNames[8];
		comboBoxDayMonth2.Items[9] = dateTimeFormatInfo.MonthNames[9];
		comboBoxDayMonth2.Items[10] = dateTimeFormatInfo.MonthNames[10];
		comboBoxDayMonth2.Items[11] = dateTimeFormatInfo.MonthNames[11];

		comboBoxYearOccurrence.Items[0] = localizationInfo.FirstValue;
		comboBoxYearOccurrence.Items[1] = localizationInfo.SecondValue;
		comboBoxYearOccurrence.Items[2] = localizationInfo.ThirdValue;
		comboBoxYearOccurrence.Items[3] = localizationInfo.FourthValue;
		comboBoxYearOccurrence.Items[4] = localizationInfo.LastValue;

		// DateTimeFormatInfo.DayNames starts at Sunday, so index 5 is Friday and index 0 is
		// Sunday.
		checkBoxFriday.Text = dateTimeFormatInfo.DayNames[5];
		checkBoxMonday.Text = dateTimeFormatInfo.DayNames[1];
		checkBoxSaturday.Text = dateTimeFormatInfo.DayNames[6];
		checkBoxSunday.Text = dateTimeFormatInfo.DayNames[0];
		checkBoxThursday.Text = dateTimeFormatInfo.DayNames[4];
		checkBoxTuesday.Text = dateTimeFormatInfo.DayNames[2];
		checkBoxWednesday.Text = dateTimeFormatInfo.DayNames[3];

		groupBoxPattern.Text = localizationInfo.PatternCaption;
		groupBoxRange.Text = localizationInfo.RangeCaption;
		groupBoxTimes.Text = localizationInfo.TimeCaption;
		labelWeekDays.Text = localizationInfo.DaysValue;
		labelDuration.Text =
			localizationInfo.DurationCaption + ":";
		labelEndTime.Text =
			localizationInfo.EndCaption + ":";
		labelDayDays.Text =
			localizationInfo.DaysCaption + ":";
		labelDayHours.Text =
			localizationInfo.HoursCaption + ":";
		labelDayMinutes.Text =
			localizationInfo.MinutesCaption + ":";
		labelDaySeconds.Text =
			localizationInfo.SecondsCaption + ":";
		labelMonth2.Text = localizationInfo.MonthsValue;
		labelOf4.Text = localizationInfo.MonthsValue;
		labelOf1.Text = localizationInfo.OfEveryCaption;
		labelOf2.Text = localizationInfo.OfEveryCaption;
		labelOccurences.Text =
			localizationInfo.OccurrencesValue;
		labelStart.Text = localizationInfo.StartCaption;
		labelStartTime.Text =
			localizationInfo.StartCaption + ":";
		labelWeekRecur.Text = localizationInfo.RecurEveryValue;
		labelWeekWeeks.Text = localizationInfo.WeeksOnValue;
		labelOf3.Text = localizationInfo.OfEveryCaption;
		radioButtonDaily.Text = localizationInfo.DailyValue;
		radioButtonDaily1.Text =
			localizationInfo.EveryCaption;
		radioButtonDaily2.Text =
			localizationInfo.EveryWeekdayValue;
		radioButtonDaily3.Text =
			localizationInfo.EveryWeekendValue;
		radioButtonDurationRadio.Text =
			localizationInfo.IntervalValue;
		radioButtonMonthly.Text = localizationInfo.MonthlyValue;
		radioButtonMonth1.Text = localizationInfo.DayValue;
		radioButtonMonth2.Text = localizationInfo.TheValue;
		radioButtonRadioAfter.Text =
			localizationInfo.EndAfterCaption;
		radioButtonRadioEnd.Text =
			localizationInfo.EndDateCaption;
		radioButtonRadioNoEnd.Text =
			localizationInfo.NoEndCaption;
		radioButtonWeekly.Text =
			localizationInfo.WeeklyValue;
		radioButtonYearly.Text = localizationInfo.YearlyValue;
		radioButtonYear1.Text = localizationInfo.EveryCaption;
		radioButtonYear2.Text = localizationInfo.TheValue;
	}

	/// <summary>
	/// Mirrors only when the computed layout state differs from the cached flag.
	/// </summary>
	protected override void OnRightToLeftChanged(EventArgs e)
	{
		base.OnRightToLeftChanged (e);

		bool val = IsLayoutRightToLeft;
		if (isRightToLeft != val)
		{
			isRightToLeft = val;
			foreach (Control ctrl in this.Controls)
				if (ctrl is Panel || ctrl is GroupBox)
					UpdateControlPlacement(this);
		}
	}

	/// <summary>
	/// Mirroring the whole form once is needed here because WinForms layout mirroring does not move
	/// child controls that were placed by absolute bounds.
	/// </summary>
	protected override void OnRightToLeftLayoutChanged(EventArgs e)
	{
		base.OnRightToLeftLayoutChanged (e);

		bool val = IsLayoutRightToLeft;
		if (isRightToLeft != val)
		{
			isRightToLeft = val;
			UpdateControlPlacement(this);
		}
	}

	/// <summary>
	/// True only when both RightToLeftLayout is set and RightToLeft is Yes; either alone does not
	/// count as mirrored layout.
	/// </summary>
	private bool IsLayoutRightToLeft
    {
		get
        {
			return RightToLeftLayout &&
				this.RightToLeft == RightToLeft.Yes;
        }
    }

	/// <summary>
	/// Flips each child horizontally inside its container's width and recurses into panels and
	/// group boxes using their own widths. Applying it twice restores the original positions, which
	/// is why it runs only on a state change.
	/// </summary>
	private void UpdateControlPlacement(Control container)
	{
		Rectangle containerRect = container.Bounds;
		container.SuspendLayout();

		foreach (Control ctrl in container.Controls)
		{
			Rectangle rect = ctrl.Bounds;
			int left = rect.Left;
			int top = rect.Top;
			int right = rect.Right;
			int bottom = rect.Bottom;

			// Example: container width 400, child spanning 10–110 becomes 290–390. The width of
			// the child and its top and bottom edges are unchanged.
			left = containerRect.Width - rect.Right;
			right = containerRect.Width - rect.Left;

			ctrl.Bounds = Rectangle.FromLTRB(left, top, right, bottom);

			// Nested containers are mirrored after their own bounds move, so their children are
			// measured against the nested container's width.
			if (ctrl is GroupBox || ctrl is Panel)
				UpdateControlPlacement(ctrl);
		}

		container.ResumeLayout();
  }

	/// <summary>
	/// Wired to the Click event of the five pattern radio buttons, so only user clicks reach it;
	/// code that sets Checked must call PatternChanged itself.
	/// </summary>
	private void OnPatternChange(object sender, System.EventArgs e)
	{
		PatternChanged();
	}

	/// <summary>
	/// Runs on Leave of several spinners and pulls a value that is out of range back to the
	/// spinner's Minimum or Maximum; the limits come from each spinner's designer settings.
	/// </summary>
	private void OnCheckAboveZeroBelowNinetynine(object sender, System.EventArgs e)
	{
		NumericUpDown item = sender as NumericUpDown;
		if (item.Value < item.Minimum)
			item.Value = item.Minimum;

		if (item.Value > item.Maximum)
			item.Value = item.Maximum;
	}

	private void OnOkClick(object sender, System.EventArgs e)
	{
		// This check runs whatever pattern is selected: OK is refused while days, hours, minutes
		// and seconds are all zero, and the form stays open.
		if (numericUpDownDurationDays.Value == 0)
			if (numericUpDownDurationHours.Value == 0)
				if (numericUpDownDurationMinutes.Value == 0)
					if (numericUpDownDurationSeconds.Value == 0)
					{
						string message = "One or more values must be greater than zero.";
						string header = "Invalid Recurrence Interval";
						if (localizationInfo != null)
						{
							message = localizationInfo.InvalidRecurrenceIntervalMessage;
							header = localizationInfo.InvalidRecurrenceIntervalHeader;
						}

						MessageBox.Show(message, header, MessageBoxButtons.OK,
							MessageBoxIcon.Warning);
						return;
					}
		// set Result
		UpdateRecurrence();

		// UpdateRecurrence has already stored the result in userRecurrence, so a caller that sees
		// OK can read the Recurrence property at once.
		this.DialogResult = DialogResult.OK;
		this.Close();
	}

	private void OnCancelClick(object sender, System.EventArgs e)
	{
		// Cancel leaves userRecurrence exactly as SetRecurrence set it, because UpdateRecurrence
		// is not called.
		this.DialogResult = DialogResult.Cancel;
		this.Close();
	}

	private void OnRemoveClick(object sender, System.EventArgs e)
	{
		string message = "Are you sure you wish to remove this\r\n" +
			"recurrence pattern?";
		string header = "Remove Recurrence Pattern";
		if (localizationInfo != null)
		{
			message = localizationInfo.ConfirmRecurrenceRemoveMessage;
			header = localizationInfo.ConfirmRecurrenceRemoveHeader;
		}

		// Abort is the result that signals removal to the caller; answering No leaves the dialog
		// open.
		if (MessageBox.Show(message, header, MessageBoxButtons.YesNo) == DialogResult.Yes)
		{
			this.DialogResult = DialogResult.Abort;
			this.Close();
		}
	}

	/// <summary>
	/// Shows exactly one pattern panel, the one whose radio button is checked; the others are
	/// hidden, not cleared, so their values survive a switch.
	/// </summary>
	private void PatternChanged()
	{
		panelDaily.Visible = radioButtonDaily.Checked;
		panelWeekly.Visible = radioButtonWeekly.Checked;
		panelMonth.Visible = radioButtonMonthly.Checked;
		panelYear.Visible = radioButtonYearly.Checked;
		panelDuration.Visible = radioButtonDurationRadio.Checked;
	}

	private void UpdateRecurrence()
	{
		// Writes into the object given to SetRecurrence when there is one, so that caller's
		// instance is changed in place; otherwise a new Recurrence is created.
		Recurrence rec = userRecurrence;
		if (rec == null)
			rec = new Recurrence();


		// set recurrence
		if (radioButtonDaily.Checked)
			rec.Pattern = RecurrencePattern.Daily;
		if (radioButtonWeekly.Checked)
			rec.Pattern = RecurrencePattern.Weekly;
		if (radioButtonMonthly.Checked)
			rec.Pattern = RecurrencePattern.Monthly;
		if (radioButtonYearly.Checked)
			rec.Pattern = RecurrencePattern.Yearly;
		if (radioButtonDurationRadio.Checked)
			rec.Pattern = RecurrencePattern.ByTimeInterval;

		// daily
		if (radioButtonDaily1.Checked)
			rec.DailyRecurrence = DailyRecurrence.ByDayInterval;
		if (radioButtonDaily2.Checked)
			rec.DailyRecurrence = DailyRecurrence.EveryWorkday;
		if (radioButtonDaily3.Checked)
			rec.DailyRecurrence = DailyRecurrence.EveryWeekend;
		// Days and Weeks are written whatever the pattern, so the Recurrence always carries the
		// current spinner values.
		rec.Days = (int)numericUpDownEvery.Value;

		// weekly
		rec.Weeks = (int)numericUpDownWeekWeeks.Value;
		// Builds a flag set by OR-ing one bit per checked day; for example, Monday and Friday
		// checked gives Monday | Friday.
		DaysOfWeek dayFlag = DaysOfWeek.None;

		if (checkBoxSunday.Checked)
			dayFlag = dayFlag | DaysOfWeek.Sunday;
		if (checkBoxMonday.Checked)
			dayFlag = dayFlag | DaysOfWeek.Monday;
		if (checkBoxTuesday.Checked)
			dayFlag = dayFlag | DaysOfWeek.Tuesday;
		if (checkBoxWednesday.Checked)
			dayFlag = dayFlag | DaysOfWeek.Wednesday;
		if (checkBoxThursday.Checked)
			dayFlag = dayFlag | DaysOfWeek.Thursday;
		if (checkBoxFriday.Checked)
			dayFlag = dayFlag | DaysOfWeek.Friday;
		if (checkBoxSaturday.Checked)
			dayFlag = dayFlag | DaysOfWeek.Saturday;

		// A weekly set can never be empty: with no box checked, Sunday is stored.
		if (dayFlag == DaysOfWeek.None)
			dayFlag = DaysOfWeek.Sunday;
		rec.DaysOfWeek = dayFlag;

		// monthly
		if (radioButtonMonth1.Checked)
			rec.MonthlyRecurrence = MonthlyRecurrence.ByDayNumber;
		if (radioButtonMonth2.Checked)
			rec.MonthlyRecurrence = MonthlyRecurrence.ByDayType;
		// DayOfMonth, Months, Occurrence and Day are shared by the monthly and yearly branches.
		// Gating on the selected pattern lets only one branch overwrite them, and the other's
		// spinner values are discarded.
		if (radioButtonMonthly.Checked)
		{
			if (radioButtonMonth1.Checked)
			{
				rec.DayOfMonth = (int)numericUpDownMonth1Day.Value;
				rec.Months = (int)numericUpDownMonths1Months.Value;
			}
			if (radioButtonMonth2.Checked)
			{
				// Relies on the combo order set up in LocalizeForm; reordering items would change
				// the stored enum values.
				rec.Occurrence = (Occurrence)comboBoxMonthOccurrence.SelectedIndex;
				rec.Day = (DayOfWeekType)comboBoxMonthDays.SelectedIndex;
				rec.Months = (int)numericUpDownMonths2Months.Value;
			}
		}

		// yearly
		if (radioButtonYear1.Checked)
			rec.YearlyRecurrence = YearlyRecurrence.SpecificDate;
		if (radioButtonYear2.Checked)
			rec.YearlyRecurrence = YearlyRecurrence.ByDayType;
		if (radioButtonYearly.Checked)
		{
			if (radioButtonYear1.Checked)
			{
				// The month combo is zero-based, while MonthOfYear is 1–12.
				rec.MonthOfYear = comboBoxDayMonth1.SelectedIndex + 1;
				rec.DayOfMonth = (int)numericUpDownDayDay.Value;
			}
			if (radioButtonYear2.Checked)
			{
				rec.Occurrence = (Occurrence)comboBoxYearOccurrence.SelectedIndex;
				rec.Day = (DayOfWeekType)comboBoxYearDays.SelectedIndex;
				rec.MonthOfYear = comboBoxDayMonth2.SelectedIndex + 1;
			}
		}

		// interval
		rec.Interval = new TimeSpan((int)numericUpDownDurationDays.Value,
			(int)numericUpDownDurationHours.Value,
			(int)numericUpDownDurationMinutes.Value,
			(int)numericUpDownDurationSeconds.Value);

		// range
		rec.StartDate = dateTimeOccurStart.Value.Date;
		// Only the date part of the start and end pickers is kept; the time of day comes from the
		// separate time pickers and is exposed through StartTime and EndTime.
		rec.EndDate = dateTimeOccurEnd.Value.Date;
		rec.NumOccurrences = (int)numericUpDownOccurences.Value;

		// The range radio buttons share a group, so exactly one of these branches sets
		// RecurrenceEnd.
		if (radioButtonRadioNoEnd.Checked)
			rec.RecurrenceEnd = RecurrenceEnd.Never;
		if (radioButtonRadioAfter.Checked)
			rec.RecurrenceEnd = RecurrenceEnd.NumOccurrences;
		if (radioButtonRadioEnd.Checked)
			rec.RecurrenceEnd = RecurrenceEnd.EndDate;

		// Publishes the result so the Recurrence property returns it, including the newly created
		// object in the case where none was given.
		userRecurrence = rec;
	}

	/// <summary>
	/// Initializes the form controls from the specified date.
	/// </summary>
	/// <param name="date">The date to initialize the form with.</param>
	public void SetDate(DateTime date)
	{
		// Presets every pattern tab from one date, so that whichever pattern the user picks starts
		// out matching that date.
		int day = date.Day;
		int month = date.Month;

		DayOfWeek dayOfweek = date.DayOfWeek;

		// day
		dateTimeOccurStart.Value = date;
		dateTimeOccurEnd.Value = date;
		dateTimeStartTime.Value = date;
		dateTimeEndTime.Value = date;

		checkBoxMonday.Checked = dayOfweek == DayOfWeek.Monday;
		checkBoxTuesday.Checked = dayOfweek == DayOfWeek.Tuesday;
		checkBoxWednesday.Checked = dayOfweek == DayOfWeek.Wednesday;
		checkBoxThursday.Checked = dayOfweek == DayOfWeek.Thursday;
		checkBoxFriday.Checked = dayOfweek == DayOfWeek.Friday;
		checkBoxSaturday.Checked = dayOfweek == DayOfWeek.Saturday;
		checkBoxSunday.Checked = dayOfweek == DayOfWeek.Sunday;

		numericUpDownMonth1Day.Value = day;

		// Week-of-month index: day 15 gives ceil(15/7) = 3, so index 2 (third). Days 29–31 give 5,
		// so index 4, the last entry.
		comboBoxMonthOccurrence.SelectedIndex =
			(int)Math.Ceiling((float)day / 7) - 1;
		// Sunday (0) maps to index 3, the first day name in the day-type combo.
		comboBoxMonthDays.SelectedIndex = (int)dayOfweek + 3;

		comboBoxDayMonth1.SelectedIndex = month - 1;
		numericUpDownDayDay.Value = day;

		comboBoxYearOccurrence.SelectedIndex =
			(int)Math.Ceiling((float)day / 7) - 1;
		comboBoxYearDays.SelectedIndex = (int)dayOfweek + 3;
		comboBoxDayMonth2.SelectedIndex = month - 1;
	}

	/// <summary>
	/// Initializes the form controls from the specified
	/// start and end dates.
	/// </summary>
	/// <param name="start">start date</param>
	/// <param name="end">end date</param>
	public void SetDates(DateTime start, DateTime end)
	{
		// The end values are assigned after SetDate, which set both pickers to start, so they
		// override it. Setting dateTimeEndTime fires OnEndChanged and recomputes the duration
		// text.
		SetDate(start);
		dateTimeOccurEnd.Value = end;
		dateTimeEndTime.Value = end;
	}

	/// <summary>
	/// Enables or disables the Remove button.
	/// </summary>
	/// <param name="enable">Determines whether the remove button will be enabled or disabled.</param>
	public void EnableRemoveButton(bool enable)
	{
		buttonRemove.Enabled = enable;
	}

	/// <summary>
	/// Initializes the form with the specified recurrence
	/// and timeslot times.
	/// </summary>
	/// <param name="recurrence">Recurrence object</param>
	/// <param name="startTime">timeslot start time</param>
	/// <param name="endTime">timeslot end time</param>
	public void SetRecurrence(Recurrence recurrence,
		DateTime startTime, DateTime endTime)
	{
		// A null recurrence is stored but leaves every control as it was, so any date presets from
		// SetDate remain visible.
		userRecurrence = recurrence;

		if (userRecurrence == null)
			return;

		dateTimeStartTime.Value = startTime;
		dateTimeEndTime.Value = endTime;
		// Run after both time pickers are set so the combo shows the final span; the pickers' own
		// change handlers also call it along the way.
		InitDurationCombo();

		// pattern
		switch (userRecurrence.Pattern)
		{
			case RecurrencePattern.Daily:
				radioButtonDaily.Checked = true;
				break;
			case RecurrencePattern.Weekly:
				radioButtonWeekly.Checked = true;
				break;
			case RecurrencePattern.Monthly:
				radioButtonMonthly.Checked = true;
				break;
			case RecurrencePattern.Yearly:
				radioButtonYearly.Checked = true;
				break;
			case RecurrencePattern.ByTimeInterval:
				radioButtonDurationRadio.Checked = true;
				// Days are clamped to the spinner maximum; hours, minutes and seconds are TimeSpan
				// components (0–23 and 0–59), which already fit their spinners.
				numericUpDownDurationDays.Value = Math.Min(userRecurrence.Interval.Days, (int)numericUpDownDurationDays.Maximum);
				numericUpDownDurationHours.Value = userRecurrence.Interval.Hours;
				numericUpDownDurationMinutes.Value = userRecurrence.Interval.Minutes;
				numericUpDownDurationSeconds.Value = userRecurrence.Interval.Seconds;
				break;
		}
		// Setting Checked in code does not raise Click, so panel visibility has to be refreshed
		// here explicitly.
		PatternChanged();

		// daily
		switch (userRecurrence.DailyRecurrence)
		{
			case DailyRecurrence.ByDayInterval:
				radioButtonDaily1.Checked = true;
				break;
			case DailyRecurrence.EveryWorkday:
				radioButtonDaily2.Checked = true;
				break;
			case DailyRecurrence.EveryWeekend:
				radioButtonDaily3.Checked = true;
				break;
		}
		numericUpDownEvery.Value = userRecurrence.Days;

		// weekly
		numericUpDownWeekWeeks.Value = userRecurrence.Weeks;
		// Each box is checked when its flag bit is present in the stored set.
		checkBoxSunday.Checked = (userRecurrence.DaysOfWeek &
			DaysOfWeek.Sunday) > 0;
		checkBoxMonday.Checked = (userRecurrence.DaysOfWeek &
			DaysOfWeek.Monday) > 0;
		checkBoxTuesday.Checked = (userRecurrence.DaysOfWeek &
			DaysOfWeek.Tuesday) > 0;
		checkBoxWednesday.Checked = (userRecurrence.DaysOfWeek &
			DaysOfWeek.Wednesday) > 0;
		checkBoxThursday.Checked = (userRecurrence.DaysOfWeek &
			DaysOfWeek.Thursday) > 0;
		checkBoxFriday.Checked = (userRecurrence.DaysOfWeek &
			DaysOfWeek.Friday) > 0;
		checkBoxSaturday.Checked = (userRecurrence.DaysOfWeek &
			DaysOfWeek.Saturday) > 0;

		// monthly
		switch (userRecurrence.MonthlyRecurrence)
		{
			case MonthlyRecurrence.ByDayNumber:
				radioButtonMonth1.Checked = true;
				break;
			case MonthlyRecurrence.ByDayType:
				radioButtonMonth2.Checked = true;
				break;
		}
		// Shared fields fill both the monthly and yearly controls, so whichever tab the user opens
		// shows the stored values.
		numericUpDownMonth1Day.Value = userRecurrence.DayOfMonth;
		numericUpDownMonths1Months.Value = userRecurrence.Months;
		comboBoxMonthOccurrence.SelectedIndex =
			(int)userRecurrence.Occurrence;
		comboBoxMonthDays.SelectedIndex = (int)userRecurrence.Day;
		numericUpDownMonths2Months.Value = userRecurrence.Months;

		// year
		switch (userRecurrence.YearlyRecurrence)
		{
			case YearlyRecurrence.SpecificDate:
				radioButtonYear1.Checked = true;
				break;
			case YearlyRecurrence.ByDayType:
				radioButtonYear2.Checked = true;
				break;
		}
		// MonthOfYear must be 1–12 here, otherwise the SelectedIndex assignment is out of range.
		comboBoxDayMonth1.SelectedIndex =
			userRecurrence.MonthOfYear - 1;
		numericUpDownDayDay.Value = userRecurrence.DayOfMonth;
		comboBoxYearOccurrence.SelectedIndex =
			(int)userRecurrence.Occurrence;
		comboBoxYearDays.SelectedIndex = (int)userRecurrence.Day;
		comboBoxDayMonth2.SelectedIndex =
			userRecurrence.MonthOfYear - 1;

		// range
		dateTimeOccurStart.Value = userRecurrence.StartDate;
		// Assigning the pickers fires no handler of this form, so the duration text is unaffected.
		dateTimeOccurEnd.Value = userRecurrence.EndDate;
		numericUpDownOccurences.Value = userRecurrence.NumOccurrences;
		switch (userRecurrence.RecurrenceEnd)
		{
			case RecurrenceEnd.Never:
				radioButtonRadioNoEnd.Checked = true;
				break;
			case RecurrenceEnd.NumOccurrences:
				radioButtonRadioAfter.Checked = true;
				break;
			case RecurrenceEnd.EndDate:
				radioButtonRadioEnd.Checked = true;
				break;
		}
	}

	/// <summary>
	/// Turns the end-minus-start span into the largest whole unit that divides it exactly and
	/// writes it as the combo text, such as "2 Days" or "90 Minutes".
	/// </summary>
	private void InitDurationCombo()
	{
		long diff = dateTimeEndTime.Value.Ticks - dateTimeStartTime.Value.Ticks;
		// Truncates to whole minutes: 90 min 30 s becomes 90 min before any unit test.
		diff = (diff / TimeSpan.TicksPerMinute) * TimeSpan.TicksPerMinute;

		// Ticks in one week (604,800 seconds); the same variable is reused for days, hours and
		// then minutes.
		long partTicks = 24*3600*7;
		partTicks *= TimeSpan.TicksPerSecond;

		// A zero span is divisible by a week, so equal start and end times show "0 Weeks", with
		// the plural because the count is not 1.
		if (diff % partTicks == 0)
		{
			long weeks = diff / partTicks;
			String w =  weeks == 1 ? (localizationInfo != null) ? localizationInfo.WeekValue : "Week" :
				(localizationInfo != null) ? localizationInfo.WeeksValue : "Weeks";
			comboBoxDuration.Text = System.Convert.ToString(weeks) + " " + w;
			return;
		}

		// Example: 48 hours is not a whole number of weeks but is 2 days, so the text is "2 Days".
		partTicks = 24*3600;
		partTicks *= TimeSpan.TicksPerSecond;

		if (diff % partTicks == 0)
		{
			long days = diff / partTicks;
            String d = days == 1 ? (localizationInfo != null) ? localizationInfo.DayValue : "Day" :
                (localizationInfo != null) ? localizationInfo.DaysValue : "Days";

			comboBoxDuration.Text = System.Convert.ToString(days) + " " + d;
			return;
		}

		partTicks = 3600;
		partTicks *= TimeSpan.TicksPerSecond;

		if (diff % partTicks == 0)
		{
			long hours = diff / partTicks;
			String h = hours == 1 ?  (localizationInfo != null) ? localizationInfo.HourValue : "Hour" :
                (localizationInfo != null) ? localizationInfo.HoursValue : "Hours";

			comboBoxDuration.Text = System.Convert.ToString(hours) + " " + h;
			return;
		}

		partTicks = 60;
		partTicks *= TimeSpan.TicksPerSecond;

		// Reached only when the span is not whole hours; 90 minutes gives "90 Minutes", never "1.5
		// Hours".
		long minutes = diff / partTicks;
		String m = minutes == 1 ? (localizationInfo != null) ? localizationInfo.MinuteValue : "Minute" :
			(localizationInfo != null) ? localizationInfo.MinutesValue : "Minutes";
		comboBoxDuration.Text = System.Convert.ToString(minutes) + " " + m;
	}

	/// <summary>
	/// Reads the combo text back into a span and moves the end picker to start + span; that
	/// assignment fires OnEndChanged, which rewrites the combo text in normalized form.
	/// </summary>
	private void UpdateDuration()
	{
		string[] spl = comboBoxDuration.Text.Split(' ');
		// With no space-separated unit the count stays 1 and the unit stays Hour, so unparseable
		// text means one hour.
		double i = 1;
        string add = (localizationInfo != null) ? localizationInfo.HourValue : "Hour";
        if (spl.Length >= 2)
		{
			try
			{
				// A fractional count such as "1.5 Hours" is read with the invariant decimal
				// point, so it yields ninety minutes.
				i = System.Convert.ToDouble(spl[0], CultureInfo.InvariantCulture);
			}
			catch
			{
				i = 1;
			}
			// Only the first letter of the unit token matters, compared without regard to case.
			add = spl[1];
		}
		long additive = TimeSpan.TicksPerHour;

		// The tests run in the order week, day, hour, minute, and the first matching letter wins;
		// a unit matching none keeps the one-hour default whatever the count. Example: "1.5 Hours"
		// gives 1.5 × TicksPerHour, 90 minutes.
		if (add.StartsWith((localizationInfo != null) ? localizationInfo.WeekValue[0].ToString() : "W",
			StringComparison.InvariantCultureIgnoreCase))
			additive = (long)(i * (TimeSpan.TicksPerDay * 7));

		else if (add.StartsWith((localizationInfo != null) ? localizationInfo.DayValue[0].ToString() : "D",
			StringComparison.InvariantCultureIgnoreCase))
			additive = (long)(i * TimeSpan.TicksPerDay);

		else if (add.StartsWith((localizationInfo != null) ? localizationInfo.HourValue[0].ToString() : "H",
			StringComparison.InvariantCultureIgnoreCase))
			additive = (long)(i * TimeSpan.TicksPerHour);

		else if (add.StartsWith((localizationInfo != null) ? localizationInfo.MinuteValue[0].ToString() : "M",
			StringComparison.InvariantCultureIgnoreCase))
			additive = (long)(i * TimeSpan.TicksPerMinute);

		// Changing the end here triggers OnEndChanged, which recomputes the combo text from the
		// new span.
		dateTimeEndTime.Value = dateTimeStartTime.Value + new TimeSpan(additive);
	}

	/// <summary>
	/// Normalizes whatever the user typed when the combo loses focus into "count unit" with the
	/// unit's singular or plural word, then applies it through UpdateDuration.
	/// </summary>
	private void OnDurationLeave(object sender, System.EventArgs e)
	{
		string[] spl = comboBoxDuration.Text.Split(' ');
		long i = 1;
        string add = (localizationInfo != null) ? localizationInfo.HourValue : "Hour";

        // j is shared by both loops: the first consumes the first non-blank token as the count,
        // and the second continues after it to find the unit.
        int j = 0;
		for (; j < spl.Length; j++)
		{
			string k = spl[j].Trim();
			if (k.Length == 0)
				continue;

			try
			{
				// Only whole numbers are accepted here; any token that Convert.ToInt64 rejects
				// resets the count to 1.
				i = Convert.ToInt64(k);
			}
			catch
			{
				i = 1;
			}
			j++;

			break;
		}

		// The first non-blank token after the count becomes the unit; if its first letter matches
		// no known unit, it is kept exactly as typed.
		for (; j < spl.Length; j++)
		{
			string k = spl[j].Trim();
			if (k.Length == 0)
				continue;

			add = k;

			if (add.StartsWith((localizationInfo != null) ? localizationInfo.WeekValue[0].ToString() : "W",
				StringComparison.InvariantCultureIgnoreCase))
				// week
				if (i == 1)
					add = (localizationInfo != null) ? localizationInfo.WeekValue : "Week";
				else
					add = (localizationInfo != null) ? localizationInfo.WeeksValue : "Weeks";

			else if (add.StartsWith((localizationInfo != null) ? localizationInfo.DayValue[0].ToString() : "D",
				StringComparison.InvariantCultureIgnoreCase))
				// day
				if (i == 1)
					add = (localizationInfo != null) ? localizationInfo.DayValue : "Day";
				else
					add = (localizationInfo != null) ? localizationInfo.DaysValue : "Days";

			else if (add.StartsWith((localizationInfo != null) ? localizationInfo.HourValue[0].ToString() : "H",
				StringComparison.InvariantCultureIgnoreCase))
				// hour
				if (i == 1)
					add = (localizationInfo != null) ? localizationInfo.HourValue : "Hour";
				else
					add = (localizationInfo != null) ? localizationInfo.HoursValue : "Hours";

			else if (add.StartsWith((localizationInfo != null) ? localizationInfo.MinuteValue[0].ToString() : "M",
				StringComparison.InvariantCultureIgnoreCase))
				// min
				if (i == 1)
					add = (localizationInfo != null) ? localizationInfo.MinuteValue : "Minute";
				else
					add = (localizationInfo != null) ? localizationInfo.MinutesValue : "Minutes";

			break;
		}

		// A zero count is always shown with the minutes plural, whatever unit was typed.
		if (i == 0)
			add = (localizationInfo != null) ? localizationInfo.MinutesValue : "Minutes";

		comboBoxDuration.Text =
			System.Convert.ToString(i) + " " + add;

		// Example: "3 h" becomes "3 Hours", and the end picker moves to start + 3 hours.
		UpdateDuration();
	}

	/// <summary>
	/// Keeps start ≤ end: an end earlier than the start drags the start back to it. That assignment
	/// fires OnStartChanged, which then refreshes the duration text.
	/// </summary>
	private void OnEndChanged(object sender, EventArgs e)
	{
		if (dateTimeStartTime.Value > dateTimeEndTime.Value)
			dateTimeStartTime.Value = dateTimeEndTime.Value;
		else
			InitDurationCombo();
	}

	/// <summary>
	/// Moving the start keeps the end fixed, so the shown duration changes rather than the end
	/// time.
	/// </summary>
	private void OnStartChanged(object sender, System.EventArgs e)
	{
		InitDurationCombo();
	}

	private void OnDurationChanged(object sender, System.EventArgs e)
	{
		UpdateDuration();
	}

	
	/// <summary>
	/// When null, every caption and unit word falls back to the English literals in the handlers.
	/// </summary>
	private LocalizationInfo localizationInfo;
	private DateTimeFormatInfo dateTimeFormatInfo;
	
	/// <summary>
	/// Set by SetRecurrence, overwritten by UpdateRecurrence when OK is pressed, and returned by
	/// the Recurrence property.
	/// </summary>
	private Recurrence userRecurrence;
	private string timeFormat;
	/// <summary>
	/// Last mirroring state applied by UpdateControlPlacement; compared against IsLayoutRightToLeft
	/// to avoid mirroring twice.
	/// </summary>
	private bool isRightToLeft;

	/// <summary>
	/// Gets the currently set recurrence.
	/// </summary>
	public Recurrence Recurrence
	{
		// Null until SetRecurrence receives an object or OK is pressed.
		get { return userRecurrence; }
    }

	public DateTime StartTime
	{
		// The full picker value, including the date that SetDate or SetRecurrence put there, not
		// only the time of day.
		get { return dateTimeStartTime.Value; }
	}

	public DateTime EndTime
	{
		get { return dateTimeEndTime.Value; }
	}

	public string TimeFormat
	{
		get { return timeFormat; }
		set
		{
			// Skipping an equal value also means the constructor's initial value is not pushed to
			// the pickers by this setter.
			if (timeFormat == value)
				return;
			
			timeFormat = value;
			dateTimeStartTime.CustomFormat = value;
			dateTimeEndTime.CustomFormat = value;
		}
	}

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		// Only managed components are released; controls on the form are disposed by the base
		// Form.
		if (disposing)
		{
			if (components != null) 
				components.Dispose();
		}
		base.Dispose( disposing );
	}


	#region Windows Form Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecurrenceForm));
			this.groupBoxTimes = new System.Windows.Forms.GroupBox();
			this.comboBoxDuration = new System.Windows.Forms.ComboBox();
			this.labelDuration = new System.Windows.Forms.Label();
			this.dateTimeEndTime = new System.Windows.Forms.DateTimePicker();
			this.dateTimeStartTime = new System.Windows.Forms.DateTimePicker();
			this.labelStartTime = new System.Windows.Forms.Label();
			this.labelEndTime = new System.Windows.Forms.Label();
			this.groupBoxPattern = new System.Windows.Forms.GroupBox();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.radioButtonDaily = new System.Windows.Forms.RadioButton();
			this.radioButtonWeekly = new System.Windows.Forms.RadioButton();
			this.radioButtonMonthly = new System.Windows.Forms.RadioButton();
			this.radioButtonYearly = new System.Windows.Forms.RadioButton();
			this.radioButtonDurationRadio = new System.Windows.Forms.RadioButton();
			this.panelDuration = new System.Windows.Forms.Panel();
			this.numericUpDownDurationDays = new System.Windows.Forms.NumericUpDown();
			this.labelDayDays = new System.Windows.Forms.Label();
			this.labelDayHours = new System.Windows.Forms.Label();
			this.numericUpDownDurationHours = new System.Windows.Forms.NumericUpDown();
			this.numericUpDownDurationMinutes = new System.Windows.Forms.NumericUpDown();
			this.labelDayMinutes = new System.Windows.Forms.Label();
			this.labelDaySeconds = new System.Windows.Forms.Label();
			this.numericUpDownDurationSeconds = new System.Windows.Forms.NumericUpDown();
			this.panelMonth = new System.Windows.Forms.Panel();
			this.comboBoxMonthOccurrence = new System.Windows.Forms.ComboBox();
			this.labelOf1 = new System.Windows.Forms.Label();
			this.numericUpDownMonth1Day = new System.Windows.Forms.NumericUpDown();
			this.radioButtonMonth1 = new System.Windows.Forms.RadioButton();
			this.numericUpDownMonths1Months = new System.Windows.Forms.NumericUpDown();
			this.labelMonth2 = new System.Windows.Forms.Label();
			this.radioButtonMonth2 = new System.Windows.Forms.RadioButton();
			this.comboBoxMonthDays = new System.Windows.Forms.ComboBox();
			this.labelOf2 = new System.Windows.Forms.Label();
			this.labelOf4 = new System.Windows.Forms.Label();
			this.numericUpDownMonths2Months = new System.Windows.Forms.NumericUpDown();
			this.panelWeekly = new System.Windows.Forms.Panel();
			this.checkBoxSunday = new System.Windows.Forms.CheckBox();
			this.labelWeekRecur = new System.Windows.Forms.Label();
			this.numericUpDownWeekWeeks = new System.Windows.Forms.NumericUpDown();
			this.labelWeekWeeks = new System.Windows.Forms.Label();
			this.checkBoxMonday = new System.Windows.Forms.CheckBox();
			this.checkBoxTuesday = new System.Windows.Forms.CheckBox();
			this.checkBoxWednesday = new System.Windows.Forms.CheckBox();
			this.checkBoxThursday = new System.Windows.Forms.CheckBox();
			this.checkBoxSaturday = new System.Windows.Forms.CheckBox();
			this.checkBoxFriday = new System.Windows.Forms.CheckBox();
			this.panelDaily = new System.Windows.Forms.Panel();
			this.numericUpDownEvery = new System.Windows.Forms.NumericUpDown();
			this.radioButtonDaily1 = new System.Windows.Forms.RadioButton();
			this.labelWeekDays = new System.Windows.Forms.Label();
			this.radioButtonDaily2 = new System.Windows.Forms.RadioButton();
			this.radioButtonDaily3 = new System.Windows.Forms.RadioButton();
			this.panelYear = new System.Windows.Forms.Panel();
			this.comboBoxYearOccurrence = new System.Windows.Forms.ComboBox();
			this.comboBoxYearDays = new System.Windows.Forms.ComboBox();
			this.labelOf3 = new System.Windows.Forms.Label();
			this.numericUpDownDayDay = new System.Windows.Forms.NumericUpDown();
			this.comboBoxDayMonth1 = new System.Windows.Forms.ComboBox();
			this.radioButtonYear1 = new System.Windows.Forms.RadioButton();
			this.radioButtonYear2 = new System.Windows.Forms.RadioButton();
			this.comboBoxDayMonth2 = new System.Windows.Forms.ComboBox();
			this.groupBoxRange = new System.Windows.Forms.GroupBox();
			this.dateTimeOccurEnd = new System.Windows.Forms.DateTimePicker();
			this.dateTimeOccurStart = new System.Windows.Forms.DateTimePicker();
			this.labelOccurences = new System.Windows.Forms.Label();
			this.labelStart = new System.Windows.Forms.Label();
			this.radioButtonRadioNoEnd = new System.Windows.Forms.RadioButton();
			this.radioButtonRadioAfter = new System.Windows.Forms.RadioButton();
			this.radioButtonRadioEnd = new System.Windows.Forms.RadioButton();
			this.numericUpDownOccurences = new System.Windows.Forms.NumericUpDown();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonRemove = new System.Windows.Forms.Button();
			this.groupBoxTimes.SuspendLayout();
			this.groupBoxPattern.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.panelDuration.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownDurationDays)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownDurationHours)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownDurationMinutes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownDurationSeconds)).BeginInit();
			this.panelMonth.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMonth1Day)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMonths1Months)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMonths2Months)).BeginInit();
			this.panelWeekly.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownWeekWeeks)).BeginInit();
			this.panelDaily.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownEvery)).BeginInit();
			this.panelYear.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownDayDay)).BeginInit();
			this.groupBoxRange.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownOccurences)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBoxTimes
			// 
			this.groupBoxTimes.Controls.Add(this.comboBoxDuration);
			this.groupBoxTimes.Controls.Add(this.labelDuration);
			this.groupBoxTimes.Controls.Add(this.dateTimeEndTime);
			this.groupBoxTimes.Controls.Add(this.dateTimeStartTime);
			this.groupBoxTimes.Controls.Add(this.labelStartTime);
			this.groupBoxTimes.Controls.Add(this.labelEndTime);
			resources.ApplyResources(this.groupBoxTimes, "groupBoxTimes");
			this.groupBoxTimes.Name = "groupBoxTimes";
			this.groupBoxTimes.TabStop = false;
			// 
			// comboBoxDuration
			// 
			resources.ApplyResources(this.comboBoxDuration, "comboBoxDuration");
			this.comboBoxDuration.Items.AddRange(new object[] {
				resources.GetString("comboBoxDuration.Items"),
				resources.GetString("comboBoxDuration.Items1"),
				resources.GetString("comboBoxDuration.Items2"),
				resources.GetString("comboBoxDuration.Items3"),
				resources.GetString("comboBoxDuration.Items4"),
				resources.GetString("comboBoxDuration.Items5"),
				resources.GetString("comboBoxDuration.Items6"),
				resources.GetString("comboBoxDuration.Items7"),
				resources.GetString("comboBoxDuration.Items8"),
				resources.GetString("comboBoxDuration.Items9"),
				resources.GetString("comboBoxDuration.Items10"),
				resources.GetString("comboBoxDuration.Items11"),
				resources.GetString("comboBoxDuration.Items12"),
				resources.GetString("comboBoxDuration.Items13"),
				resources.GetString("comboBoxDuration.Items14"),
				resources.GetString("comboBoxDuration.Items15"),
				resources.GetString("comboBoxDuration.Items16"),
				resources.GetString("comboBoxDuration.Items17"),
				resources.GetString("comboBoxDuration.Items18")});
			this.comboBoxDuration.Name = "comboBoxDuration";
			this.comboBoxDuration.SelectedIndexChanged += new System.EventHandler(this.OnDurationChanged);
			this.comboBoxDuration.Leave += new System.EventHandler(this.OnDurationLeave);
			// 
			// labelDuration
			// 
			resources.ApplyResources(this.labelDuration, "labelDuration");
			this.labelDuration.Name = "labelDuration";
			// 
			// dateTimeEndTime
			// 
			resources.ApplyResources(this.dateTimeEndTime, "dateTimeEndTime");
			this.dateTimeEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dateTimeEndTime.Name = "dateTimeEndTime";
			this.dateTimeEndTime.ShowUpDown = true;
			this.dateTimeEndTime.Value = new System.DateTime(2005, 7, 20, 0, 0, 0, 0);
			this.dateTimeEndTime.ValueChanged += new System.EventHandler(this.OnEndChanged);
			// 
			// dateTimeStartTime
			// 
			resources.ApplyResources(this.dateTimeStartTime, "dateTimeStartTime");
			this.dateTimeStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dateTimeStartTime.Name = "dateTimeStartTime";
			this.dateTimeStartTime.ShowUpDown = true;
			this.dateTimeStartTime.Value = new System.DateTime(2005, 7, 20, 0, 0, 0, 0);
			this.dateTimeStartTime.ValueChanged += new System.EventHandler(this.OnStartChanged);
			// 
			// labelStartTime
			// 
			resources.ApplyResources(this.labelStartTime, "labelStartTime");
			this.labelStartTime.Name = "labelStartTime";
			// 
			// labelEndTime
			// 
			resources.ApplyResources(this.labelEndTime, "labelEndTime");
			this.labelEndTime.Name = "labelEndTime";
			// 
			// groupBoxPattern
			// 
			this.groupBoxPattern.Controls.Add(this.pictureBox2);
			this.groupBoxPattern.Controls.Add(this.pictureBox1);
			this.groupBoxPattern.Controls.Add(this.radioButtonDaily);
			this.groupBoxPattern.Controls.Add(this.radioButtonWeekly);
			this.groupBoxPattern.Controls.Add(this.radioButtonMonthly);
			this.groupBoxPattern.Controls.Add(this.radioButtonYearly);
			this.groupBoxPattern.Controls.Add(this.radioButtonDurationRadio);
			this.groupBoxPattern.Controls.Add(this.panelDuration);
			this.groupBoxPattern.Controls.Add(this.panelMonth);
			this.groupBoxPattern.Controls.Add(this.panelWeekly);
			this.groupBoxPattern.Controls.Add(this.panelDaily);
			this.groupBoxPattern.Controls.Add(this.panelYear);
			resources.ApplyResources(this.groupBoxPattern, "groupBoxPattern");
			this.groupBoxPattern.Name = "groupBoxPattern";
			this.groupBoxPattern.TabStop = false;
			// 
			// pictureBox2
			// 
			this.pictureBox2.BackColor = System.Drawing.SystemColors.ControlLightLight;
			resources.ApplyResources(this.pictureBox2, "pictureBox2");
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.TabStop = false;
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.SystemColors.AppWorkspace;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// radioButtonDaily
			// 
			resources.ApplyResources(this.radioButtonDaily, "radioButtonDaily");
			this.radioButtonDaily.Name = "radioButtonDaily";
			this.radioButtonDaily.Click += new System.EventHandler(this.OnPatternChange);
			// 
			// radioButtonWeekly
			// 
			this.radioButtonWeekly.Checked = true;
			resources.ApplyResources(this.radioButtonWeekly, "radioButtonWeekly");
			this.radioButtonWeekly.Name = "radioButtonWeekly";
			this.radioButtonWeekly.TabStop = true;
			this.radioButtonWeekly.Click += new System.EventHandler(this.OnPatternChange);
			// 
			// radioButtonMonthly
			// 
			resources.ApplyResources(this.radioButtonMonthly, "radioButtonMonthly");
			this.radioButtonMonthly.Name = "radioButtonMonthly";
			this.radioButtonMonthly.Click += new System.EventHandler(this.OnPatternChange);
			// 
			// radioButtonYearly
			// 
			resources.ApplyResources(this.radioButtonYearly, "radioButtonYearly");
			this.radioButtonYearly.Name = "radioButtonYearly";
			this.radioButtonYearly.Click += new System.EventHandler(this.OnPatternChange);
			// 
			// radioButtonDurationRadio
			// 
			resources.ApplyResources(this.radioButtonDurationRadio, "radioButtonDurationRadio");
			this.radioButtonDurationRadio.Name = "radioButtonDurationRadio";
			this.radioButtonDurationRadio.Click += new System.EventHandler(this.OnPatternChange);
			// 
			// panelDuration
			// 
			this.panelDuration.Controls.Add(this.numericUpDownDurationDays);
			this.panelDuration.Controls.Add(this.labelDayDays);
			this.panelDuration.Controls.Add(this.labelDayHours);
			this.panelDuration.Controls.Add(this.numericUpDownDurationHours);
			this.panelDuration.Controls.Add(this.numericUpDownDurationMinutes);
			this.panelDuration.Controls.Add(this.labelDayMinutes);
			this.panelDuration.Controls.Add(this.labelDaySeconds);
			this.panelDuration.Controls.Add(this.numericUpDownDurationSeconds);
			resources.ApplyResources(this.panelDuration, "panelDuration");
			this.panelDuration.Name = "panelDuration";
			// 
			// numericUpDownDurationDays
			// 
			resources.ApplyResources(this.numericUpDownDurationDays, "numericUpDownDurationDays");
			this.numericUpDownDurationDays.Maximum = new System.Decimal(new int[] {
				99,
				0,
				0,
				0});
			this.numericUpDownDurationDays.Name = "numericUpDownDurationDays";
			// 
			// labelDayDays
			// 
			resources.ApplyResources(this.labelDayDays, "labelDayDays");
			this.labelDayDays.Name = "labelDayDays";
			// 
			// labelDayHours
			// 
			resources.ApplyResources(this.labelDayHours, "labelDayHours");
			this.labelDayHours.Name = "labelDayHours";
			// 
			// numericUpDownDurationHours
			// 
			resources.ApplyResources(this.numericUpDownDurationHours, "numericUpDownDurationHours");
			this.numericUpDownDurationHours.Maximum = new System.Decimal(new int[] {
				23,
				0,
				0,
				0});
			this.numericUpDownDurationHours.Name = "numericUpDownDurationHours";
			this.numericUpDownDurationHours.Value = new System.Decimal(new int[] {
				1,
				0,
				0,
				0});
			// 
			// numericUpDownDurationMinutes
			// 
			resources.ApplyResources(this.numericUpDownDurationMinutes, "numericUpDownDurationMinutes");
			this.numericUpDownDurationMinutes.Maximum = new System.Decimal(new int[] {
				59,
				0,
				0,
				0});
			this.numericUpDownDurationMinutes.Name = "numericUpDownDurationMinutes";
			// 
			// labelDayMinutes
			// 
			resources.ApplyResources(this.labelDayMinutes, "labelDayMinutes");
			this.labelDayMinutes.Name = "labelDayMinutes";
			// 
			// labelDaySeconds
			// 
			resources.ApplyResources(this.labelDaySeconds, "labelDaySeconds");
			this.labelDaySeconds.Name = "labelDaySeconds";
			// 
			// numericUpDownDurationSeconds
			// 
			resources.ApplyResources(this.numericUpDownDurationSeconds, "numericUpDownDurationSeconds");
			this.numericUpDownDurationSeconds.Maximum = new System.Decimal(new int[] {
				59,
				0,
				0,
				0});
			this.numericUpDownDurationSeconds.Name = "numericUpDownDurationSeconds";
			// 
			// panelMonth
			// 
			this.panelMonth.Controls.Add(this.comboBoxMonthOccurrence);
			this.panelMonth.Controls.Add(this.labelOf1);
			this.panelMonth.Controls.Add(this.numericUpDownMonth1Day);
			this.panelMonth.Controls.Add(this.radioButtonMonth1);
			this.panelMonth.Controls.Add(this.numericUpDownMonths1Months);
			this.panelMonth.Controls.Add(this.labelMonth2);
			this.panelMonth.Controls.Add(this.radioButtonMonth2);
			this.panelMonth.Controls.Add(this.comboBoxMonthDays);
			this.panelMonth.Controls.Add(this.labelOf2);
			this.panelMonth.Controls.Add(this.labelOf4);
			this.panelMonth.Controls.Add(this.numericUpDownMonths2Months);
			resources.ApplyResources(this.panelMonth, "panelMonth");
			this.panelMonth.Name = "panelMonth";
			// 
			// comboBoxMonthOccurrence
			// 
			this.comboBoxMonthOccurrence.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboBoxMonthOccurrence, "comboBoxMonthOccurrence");
			this.comboBoxMonthOccurrence.Items.AddRange(new object[] {
				resources.GetString("comboBoxMonthOccurrence.Items"),
				resources.GetString("comboBoxMonthOccurrence.Items1"),
				resources.GetString("comboBoxMonthOccurrence.Items2"),
				resources.GetString("comboBoxMonthOccurrence.Items3"),
				resources.GetString("comboBoxMonthOccurrence.Items4")});
			this.comboBoxMonthOccurrence.Name = "comboBoxMonthOccurrence";
			// 
			// labelOf1
			// 
			resources.ApplyResources(this.labelOf1, "labelOf1");
			this.labelOf1.Name = "labelOf1";
			// 
			// numericUpDownMonth1Day
			// 
			resources.ApplyResources(this.numericUpDownMonth1Day, "numericUpDownMonth1Day");
			this.numericUpDownMonth1Day.Maximum = new System.Decimal(new int[] {
				31,
				0,
				0,
				0});
			this.numericUpDownMonth1Day.Minimum = new System.Decimal(new int[] {
				1,
				0,
				0,
				0});
			this.numericUpDownMonth1Day.Name = "numericUpDownMonth1Day";
			this.numericUpDownMonth1Day.Value = new System.Decimal(new int[] {
				1,
				0,
				0,
				0});
			this.numericUpDownMonth1Day.Leave += new System.EventHandler(this.OnCheckAboveZeroBelowNinetynine);
			// 
			// radioButtonMonth1
			// 
			this.radioButtonMonth1.Checked = true;
			resources.ApplyResources(this.radioButtonMonth1, "radioButtonMonth1");
			this.radioButtonMonth1.Name = "radioButtonMonth1";
			this.radioButtonMonth1.TabStop = true;
			// 
			// numericUpDownMonths1Months
			// 
			resources.ApplyResources(this.numericUpDownMonths1Months, "numericUpDownMonths1Months");
			this.numericUpDownMonths1Months.Maximum = new System.Decimal(new int[] {
				999,
				0,
				0,
				0});
			this.numericUpDownMonths1Months.Minimum = new System.Decimal(new int[] {
				1,
				0,
				0,
				0});
			this.numericUpDownMonths1Months.Name = "numericUpDownMonths1Months";
			this.numericUpDownMonths1Months.Value = new System.Decimal(new int[] {
				1,
				0,
				0,
				0});
			this.numericUpDownMonths1Months.Leave += new System.EventHandler(this.OnCheckAboveZeroBelowNinetynine);
			// 
			// labelMonth2
			// 
			resources.ApplyResources(this.labelMonth2, "labelMonth2");
			this.labelMonth2.Name = "labelMonth2";
			// 
			// radioButtonMonth2
			// 
			resources.ApplyResources(this.radioButtonMonth2, "radioButtonMonth2");
			this.radioButtonMonth2.Name = "radioButtonMonth2";
			// 
			// comboBoxMonthDays
			// 
			this.comboBoxMonthDays.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboBoxMonthDays, "comboBoxMonthDays");
			this.comboBoxMonthDays.Items.AddRange(new object[] {
				resources.GetString("comboBoxMonthDays.Items"),
				resources.GetString("comboBoxMonthDays.Items1"),
				resources.GetString("comboBoxMonthDays.Items2"),
				resources.GetString("comboBoxMonthDays.Items3"),
				resources.GetString("comboBoxMonthDays.Items4"),
				resources.GetString("comboBoxMonthDays.Items5"),
				resources.GetString("comboBoxMonthDays.Items6"),
				resources.GetString("comboBoxMonthDays.Items7"),
				resources.GetString("comboBoxMonthDays.Items8"),
				resources.GetString("comboBoxMonthDays.Items9")});
			this.comboBoxMonthDays.Name = "comboBoxMonthDays";
			// 
			// labelOf2
			// 
			resources.ApplyResources(this.labelOf2, "labelOf2");
			this.labelOf2.Name = "labelOf2";
			// 
			// labelOf4
			// 
			resources.ApplyResources(this.labelOf4, "labelOf4");
			this.labelOf4.Name = "labelOf4";
			// 
			// numericUpDownMonths2Months
			// 
			resources.ApplyResources(this.numericUpDownMonths2Months, "numericUpDownMonths2Months");
			this.numericUpDownMonths2Months.Maximum = new System.Decimal(new int[] {
				999,
				0,
				0,
				0});
			this.numericUpDownMonths2Months.Minimum = new System.Decimal(new int[] {
				1,
				0,
				0,
				0});
			this.numericUpDownMonths2Months.Name = "numericUpDownMonths2Months";
			this.numericUpDownMonths2Months.Value = new System.Decimal(new int[] {
				1,
				0,
				0,
				0});
			this.numericUpDownMonths2Months.Leave += new System.EventHandler(this.OnCheckAboveZeroBelowNinetynine);
			// 
			// panelWeekly
			// 
			this.panelWeekly.Controls.Add(this.checkBoxSunday);
			this.panelWeekly.Controls.Add(this.labelWeekRecur);
			this.panelWeekly.Controls.Add(this.numericUpDownWeekWeeks);
			this.panelWeekly.Controls.Add(this.labelWeekWeeks);
			this.panelWeekly.Controls.Add(this.checkBoxMonday);
			this.panelWeekly.Controls.Add(this.checkBoxTuesday);
			this.panelWeekly.Controls.Add(this.checkBoxWednesday);
			this.panelWeekly.Controls.Add(this.checkBoxThursday);
			this.panelWeekly.Controls.Add(this.checkBoxSaturday);
			this.panelWeekly.Controls.Add(this.checkBoxFriday);
			resources.ApplyResources(this.panelWeekly, "panelWeekly");
			this.panelWeekly.Name = "panelWeekly";
			// 
			// checkBoxSunday
			// 
			resources.ApplyResources(this.checkBoxSunday, "checkBoxSunday");
			this.checkBoxSunday.Name = "checkBoxSunday";
			// 
			// labelWeekRecur
			// 
			resources.ApplyResources(this.labelWeekRecur, "labelWeekRecur");
			this.labelWeekRecur.Name = "labelWeekRecur";
			// 
			// numericUpDownWeekWeeks
			// 
			resources.ApplyResources(this.numericUpDownWeekWeeks, "numericUpDownWeekWeeks");
			this.numericUpDownWeekWeeks.Maximum = new System.Decimal(new int[] {
				999,
				0,
				0,
				0});
			this.numericUpDownWeekWeeks.Minimum = new System.Decimal(new int[] {
				1,
				0,
				0,
				0});
			this.numericUpDownWeekWeeks.Name = "numericUpDownWeekWeeks";
			this.numericUpDownWeekWeeks.Value = new System.Decimal(new int[] {
				1,
				0,
				0,
				0});
			this.numericUpDownWeekWeeks.Leave += new System.EventHandler(this.OnCheckAboveZeroBelowNinetynine);
			// 
			// labelWeekWeeks
			// 
			resources.ApplyResources(this.labelWeekWeeks, "labelWeekWeeks");
			this.labelWeekWeeks.Name = "labelWeekWeeks";
			// 
			// checkBoxMonday
			// 
			resources.ApplyResources(this.checkBoxMonday, "checkBoxMonday");
			this.checkBoxMonday.Name = "checkBoxMonday";
			// 
			// checkBoxTuesday
			// 
			resources.ApplyResources(this.checkBoxTuesday, "checkBoxTuesday");
			this.checkBoxTuesday.Name = "checkBoxTuesday";
			// 
			// checkBoxWednesday
			// 
			resources.ApplyResources(this.checkBoxWednesday, "checkBoxWednesday");
			this.checkBoxWednesday.Name = "checkBoxWednesday";
			// 
			// checkBoxThursday
			// 
			resources.ApplyResources(this.checkBoxThursday, "checkBoxThursday");
			this.checkBoxThursday.Name = "checkBoxThursday";
			// 
			// checkBoxSaturday
			// 
			resources.ApplyResources(this.checkBoxSaturday, "checkBoxSaturday");
			this.checkBoxSaturday.Name = "checkBoxSaturday";
			// 
			// checkBoxFriday
			// 
			resources.ApplyResources(this.checkBoxFriday, "checkBoxFriday");
			this.checkBoxFriday.Name = "checkBoxFriday";
			// 
			// panelDaily
			// 
			this.panelDaily.Controls.Add(this.numericUpDownEvery);
			this.panelDaily.Controls.Add(this.radioButtonDaily1);
			this.panelDaily.Controls.Add(this.labelWeekDays);
			this.panelDaily.Controls.Add(this.radioButtonDaily2);
			this.panelDaily.Controls.Add(this.radioButtonDaily3);
			resources.ApplyResources(this.panelDaily, "panelDaily");
			this.panelDaily.Name = "panelDaily";
			// 
			// numericUpDownEvery
			// 
			resources.ApplyResources(this.numericUpDownEvery, "numericUpDownEvery");
			this.numericUpDownEvery.Maximum = new System.Decimal(new int[] {
				999,
				0,
				0,
				0});
			this.numericUpDownEvery.Minimum = new System.Decimal(new int[] {
				1,
				0,
				0,
				0});
			this.numericUpDownEvery.Name = "numericUpDownEvery";
			this.numericUpDownEvery.Value = new System.Decimal(new int[] {
				1,
				0,
				0,
				0});
			this.numericUpDownEvery.Leave += new System.EventHandler(this.OnCheckAboveZeroBelowNinetynine);
			// 
			// radioButtonDaily1
			// 
			this.radioButtonDaily1.Checked = true;
			resources.ApplyResources(this.radioButtonDaily1, "radioButtonDaily1");
			this.radioButtonDaily1.Name = "radioButtonDaily1";
			this.radioButtonDaily1.TabStop = true;
			// 
			// labelWeekDays
			// 
			resources.ApplyResources(this.labelWeekDays, "labelWeekDays");
			this.labelWeekDays.Name = "labelWeekDays";
			// 
			// radioButtonDaily2
			// 
			resources.ApplyResources(this.radioButtonDaily2, "radioButtonDaily2");
			this.radioButtonDaily2.Name = "radioButtonDaily2";
			// 
			// radioButtonDaily3
			// 
			resources.ApplyResources(this.radioButtonDaily3, "radioButtonDaily3");
			this.radioButtonDaily3.Name = "radioButtonDaily3";
			// 
			// panelYear
			// 
			this.panelYear.Controls.Add(this.comboBoxYearOccurrence);
			this.panelYear.Controls.Add(this.comboBoxYearDays);
			this.panelYear.Controls.Add(this.labelOf3);
			this.panelYear.Controls.Add(this.numericUpDownDayDay);
			this.panelYear.Controls.Add(this.comboBoxDayMonth1);
			this.panelYear.Controls.Add(this.radioButtonYear1);
			this.panelYear.Controls.Add(this.radioButtonYear2);
			this.panelYear.Controls.Add(this.comboBoxDayMonth2);
			resources.ApplyResources(this.panelYear, "panelYear");
			this.panelYear.Name = "panelYear";
			// 
			// comboBoxYearOccurrence
			// 
			this.comboBoxYearOccurrence.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboBoxYearOccurrence, "comboBoxYearOccurrence");
			this.comboBoxYearOccurrence.Items.AddRange(new object[] {
				resources.GetString("comboBoxYearOccurrence.Items"),
				resources.GetString("comboBoxYearOccurrence.Items1"),
				resources.GetString("comboBoxYearOccurrence.Items2"),
				resources.GetString("comboBoxYearOccurrence.Items3"),
				resources.GetString("comboBoxYearOccurrence.Items4")});
			this.comboBoxYearOccurrence.Name = "comboBoxYearOccurrence";
			// 
			// comboBoxYearDays
			// 
			this.comboBoxYearDays.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboBoxYearDays, "comboBoxYearDays");
			this.comboBoxYearDays.Items.AddRange(new object[] {
				resources.GetString("comboBoxYearDays.Items"),
				resources.GetString("comboBoxYearDays.Items1"),
				resources.GetString("comboBoxYearDays.Items2"),
				resources.GetString("comboBoxYearDays.Items3"),
				resources.GetString("comboBoxYearDays.Items4"),
				resources.GetString("comboBoxYearDays.Items5"),
				resources.GetString("comboBoxYearDays.Items6"),
				resources.GetString("comboBoxYearDays.Items7"),
				resources.GetString("comboBoxYearDays.Items8"),
				resources.GetString("comboBoxYearDays.Items9")});
			this.comboBoxYearDays.Name = "comboBoxYearDays";
			// 
			// labelOf3
			// 
			resources.ApplyResources(this.labelOf3, "labelOf3");
			this.labelOf3.Name = "labelOf3";
			// 
			// numericUpDownDayDay
			// 
			resources.ApplyResources(this.numericUpDownDayDay, "numericUpDownDayDay");
			this.numericUpDownDayDay.Maximum = new System.Decimal(new int[] {
				31,
				0,
				0,
				0});
			this.numericUpDownDayDay.Minimum = new System.Decimal(new int[] {
				1,
				0,
				0,
				0});
			this.numericUpDownDayDay.Name = "numericUpDownDayDay";
			this.numericUpDownDayDay.Value = new System.Decimal(new int[] {
				1,
				0,
				0,
				0});
			this.numericUpDownDayDay.Leave += new System.EventHandler(this.OnCheckAboveZeroBelowNinetynine);
			// 
			// comboBoxDayMonth1
			// 
			this.comboBoxDayMonth1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboBoxDayMonth1, "comboBoxDayMonth1");
			this.comboBoxDayMonth1.Items.AddRange(new object[] {
				resources.GetString("comboBoxDayMonth1.Items"),
				resources.GetString("comboBoxDayMonth1.Items1"),
				resources.GetString("comboBoxDayMonth1.Items2"),
				resources.GetString("comboBoxDayMonth1.Items3"),
				resources.GetString("comboBoxDayMonth1.Items4"),
				resources.GetString("comboBoxDayMonth1.Items5"),
				resources.GetString("comboBoxDayMonth1.Items6"),
				resources.GetString("comboBoxDayMonth1.Items7"),
				resources.GetString("comboBoxDayMonth1.Items8"),
				resources.GetString("comboBoxDayMonth1.Items9"),
				resources.GetString("comboBoxDayMonth1.Items10"),
				resources.GetString("comboBoxDayMonth1.Items11")});
			this.comboBoxDayMonth1.Name = "comboBoxDayMonth1";
			// 
			// radioButtonYear1
			// 
			this.radioButtonYear1.Checked = true;
			resources.ApplyResources(this.radioButtonYear1, "radioButtonYear1");
			this.radioButtonYear1.Name = "radioButtonYear1";
			this.radioButtonYear1.TabStop = true;
			// 
			// radioButtonYear2
			// 
			resources.ApplyResources(this.radioButtonYear2, "radioButtonYear2");
			this.radioButtonYear2.Name = "radioButtonYear2";
			// 
			// comboBoxDayMonth2
			// 
			this.comboBoxDayMonth2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboBoxDayMonth2, "comboBoxDayMonth2");
			this.comboBoxDayMonth2.Items.AddRange(new object[] {
				resources.GetString("comboBoxDayMonth2.Items"),
				resources.GetString("comboBoxDayMonth2.Items1"),
				resources.GetString("comboBoxDayMonth2.Items2"),
				resources.GetString("comboBoxDayMonth2.Items3"),
				resources.GetString("comboBoxDayMonth2.Items4"),
				resources.GetString("comboBoxDayMonth2.Items5"),
				resources.GetString("comboBoxDayMonth2.Items6"),
				resources.GetString("comboBoxDayMonth2.Items7"),
				resources.GetString("comboBoxDayMonth2.Items8"),
				resources.GetString("comboBoxDayMonth2.Items9"),
				resources.GetString("comboBoxDayMonth2.Items10"),
				resources.GetString("comboBoxDayMonth2.Items11")});
			this.comboBoxDayMonth2.Name = "comboBoxDayMonth2";
			// 
			// groupBoxRange
			// 
			this.groupBoxRange.Controls.Add(this.dateTimeOccurEnd);
			this.groupBoxRange.Controls.Add(this.dateTimeOccurStart);
			this.groupBoxRange.Controls.Add(this.labelOccurences);
			this.groupBoxRange.Controls.Add(this.labelStart);
			this.groupBoxRange.Controls.Add(this.radioButtonRadioNoEnd);
			this.groupBoxRange.Controls.Add(this.radioButtonRadioAfter);
			this.groupBoxRange.Controls.Add(this.radioButtonRadioEnd);
			this.groupBoxRange.Controls.Add(this.numericUpDownOccurences);
			resources.ApplyResources(this.groupBoxRange, "groupBoxRange");
			this.groupBoxRange.Name = "groupBoxRange";
			this.groupBoxRange.TabStop = false;
			// 
			// dateTimeOccurEnd
			// 
			this.dateTimeOccurEnd.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			resources.ApplyResources(this.dateTimeOccurEnd, "dateTimeOccurEnd");
			this.dateTimeOccurEnd.Name = "dateTimeOccurEnd";
			// 
			// dateTimeOccurStart
			// 
			this.dateTimeOccurStart.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			resources.ApplyResources(this.dateTimeOccurStart, "dateTimeOccurStart");
			this.dateTimeOccurStart.Name = "dateTimeOccurStart";
			// 
			// labelOccurences
			// 
			resources.ApplyResources(this.labelOccurences, "labelOccurences");
			this.labelOccurences.Name = "labelOccurences";
			// 
			// labelStart
			// 
			resources.ApplyResources(this.labelStart, "labelStart");
			this.labelStart.Name = "labelStart";
			// 
			// radioButtonRadioNoEnd
			// 
			resources.ApplyResources(this.radioButtonRadioNoEnd, "radioButtonRadioNoEnd");
			this.radioButtonRadioNoEnd.Name = "radioButtonRadioNoEnd";
			// 
			// radioButtonRadioAfter
			// 
			this.radioButtonRadioAfter.Checked = true;
			resources.ApplyResources(this.radioButtonRadioAfter, "radioButtonRadioAfter");
			this.radioButtonRadioAfter.Name = "radioButtonRadioAfter";
			this.radioButtonRadioAfter.TabStop = true;
			// 
			// radioButtonRadioEnd
			// 
			resources.ApplyResources(this.radioButtonRadioEnd, "radioButtonRadioEnd");
			this.radioButtonRadioEnd.Name = "radioButtonRadioEnd";
			// 
			// numericUpDownOccurences
			// 
			resources.ApplyResources(this.numericUpDownOccurences, "numericUpDownOccurences");
			this.numericUpDownOccurences.Maximum = new System.Decimal(new int[] {
				999,
				0,
				0,
				0});
			this.numericUpDownOccurences.Minimum = new System.Decimal(new int[] {
				1,
				0,
				0,
				0});
			this.numericUpDownOccurences.Name = "numericUpDownOccurences";
			this.numericUpDownOccurences.Value = new System.Decimal(new int[] {
				10,
				0,
				0,
				0});
			this.numericUpDownOccurences.Leave += new System.EventHandler(this.OnCheckAboveZeroBelowNinetynine);
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Click += new System.EventHandler(this.OnOkClick);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Click += new System.EventHandler(this.OnCancelClick);
			// 
			// buttonRemove
			// 
			resources.ApplyResources(this.buttonRemove, "buttonRemove");
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.Click += new System.EventHandler(this.OnRemoveClick);
			// 
			// RecurrenceForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupBoxRange);
			this.Controls.Add(this.groupBoxPattern);
			this.Controls.Add(this.groupBoxTimes);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonRemove);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RecurrenceForm";
			this.ShowInTaskbar = false;
			this.groupBoxTimes.ResumeLayout(false);
			this.groupBoxPattern.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.panelDuration.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownDurationDays)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownDurationHours)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownDurationMinutes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownDurationSeconds)).EndInit();
			this.panelMonth.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMonth1Day)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMonths1Months)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMonths2Months)).EndInit();
			this.panelWeekly.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownWeekWeeks)).EndInit();
			this.panelDaily.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownEvery)).EndInit();
			this.panelYear.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownDayDay)).EndInit();
			this.groupBoxRange.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownOccurences)).EndInit();
			this.ResumeLayout(false);

	}
	#endregion

	private System.Windows.Forms.GroupBox groupBoxTimes;
	private System.Windows.Forms.Label labelDuration;
	private System.Windows.Forms.Label labelEndTime;
	private System.Windows.Forms.GroupBox groupBoxPattern;
	private System.Windows.Forms.PictureBox pictureBox2;
	private System.Windows.Forms.PictureBox pictureBox1;
	private System.Windows.Forms.RadioButton radioButtonDaily;
	private System.Windows.Forms.RadioButton radioButtonWeekly;
	private System.Windows.Forms.RadioButton radioButtonMonthly;
	private System.Windows.Forms.RadioButton radioButtonYearly;
	private System.Windows.Forms.RadioButton radioButtonDurationRadio;
	private System.Windows.Forms.Panel panelDuration;
	private System.Windows.Forms.NumericUpDown numericUpDownDurationMinutes;
	private System.Windows.Forms.NumericUpDown numericUpDownDurationHours;
	private System.Windows.Forms.NumericUpDown numericUpDownDurationSeconds;
	private System.Windows.Forms.Panel panelDaily;
	private System.Windows.Forms.NumericUpDown numericUpDownDayDay;
	private System.Windows.Forms.RadioButton radioButtonMonth1;
	private System.Windows.Forms.NumericUpDown numericUpDownMonth1Day;
	private System.Windows.Forms.Label labelMonth2;
	private System.Windows.Forms.RadioButton radioButtonMonth2;
	private System.Windows.Forms.ComboBox comboBoxMonthDays;
	private System.Windows.Forms.Label labelOf4;
	private System.Windows.Forms.Label labelOf3;
	private System.Windows.Forms.Label labelOf2;
	private System.Windows.Forms.NumericUpDown numericUpDownMonths1Months;
	private System.Windows.Forms.NumericUpDown numericUpDownMonths2Months;
	private System.Windows.Forms.Panel panelWeekly;
	private System.Windows.Forms.CheckBox checkBoxTuesday;
	private System.Windows.Forms.Label labelWeekRecur;
	private System.Windows.Forms.NumericUpDown numericUpDownWeekWeeks;
	private System.Windows.Forms.Label labelWeekWeeks;
	private System.Windows.Forms.CheckBox checkBoxMonday;
	private System.Windows.Forms.CheckBox checkBoxSunday;
	private System.Windows.Forms.CheckBox checkBoxWednesday;
	private System.Windows.Forms.CheckBox checkBoxThursday;
	private System.Windows.Forms.CheckBox checkBoxSaturday;
	private System.Windows.Forms.CheckBox checkBoxFriday;
	private System.Windows.Forms.Panel panelMonth;
	private System.Windows.Forms.NumericUpDown numericUpDownEvery;
	private System.Windows.Forms.RadioButton radioButtonDaily1;
	private System.Windows.Forms.Label labelWeekDays;
	private System.Windows.Forms.RadioButton radioButtonDaily2;
	private System.Windows.Forms.RadioButton radioButtonDaily3;
	private System.Windows.Forms.Panel panelYear;
	private System.Windows.Forms.ComboBox comboBoxMonthOccurrence;
	private System.Windows.Forms.ComboBox comboBoxYearDays;
	private System.Windows.Forms.Label labelOf1;
	private System.Windows.Forms.ComboBox comboBoxDayMonth1;
	private System.Windows.Forms.RadioButton radioButtonYear1;
	private System.Windows.Forms.RadioButton radioButtonYear2;
	private System.Windows.Forms.ComboBox comboBoxDayMonth2;
	private System.Windows.Forms.ComboBox comboBoxYearOccurrence;
	private System.Windows.Forms.GroupBox groupBoxRange;
	private System.Windows.Forms.DateTimePicker dateTimeOccurEnd;
	private System.Windows.Forms.DateTimePicker dateTimeOccurStart;
	private System.Windows.Forms.Label labelStart;
	private System.Windows.Forms.Label labelOccurences;
	private System.Windows.Forms.RadioButton radioButtonRadioNoEnd;
	private System.Windows.Forms.RadioButton radioButtonRadioAfter;
	private System.Windows.Forms.RadioButton radioButtonRadioEnd;
	private System.Windows.Forms.NumericUpDown numericUpDownOccurences;
	private System.Windows.Forms.Button buttonOK;
	private System.Windows.Forms.Button buttonCancel;
	private System.Windows.Forms.Button buttonRemove;
	/// <summary>
	/// Its text is both written by InitDurationCombo and parsed by UpdateDuration and
	/// OnDurationLeave, so it must keep the "count unit" shape.
	/// </summary>
	private System.Windows.Forms.ComboBox comboBoxDuration;
	private System.Windows.Forms.DateTimePicker dateTimeEndTime;
	private System.Windows.Forms.DateTimePicker dateTimeStartTime;
	private System.Windows.Forms.Label labelStartTime;
	private System.Windows.Forms.Label labelDayDays;
	private System.Windows.Forms.Label labelDayHours;
	private System.Windows.Forms.Label labelDayMinutes;
	private System.Windows.Forms.Label labelDaySeconds;
	/// <summary>
	/// The designer limits this spinner to 99, which is why SetRecurrence clamps the interval's day
	/// count to its Maximum.
	/// </summary>
	private System.Windows.Forms.NumericUpDown numericUpDownDurationDays;
	/// <summary>
	/// Created only when the designer needs a component container; Dispose checks it for null.
	/// </summary>
	private System.ComponentModel.Container components;
}

} // namespace IxvoTran.Scheduling.WinForms
