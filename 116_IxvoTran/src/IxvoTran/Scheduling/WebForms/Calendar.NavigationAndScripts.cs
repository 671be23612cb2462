namespace IxvoTran.Scheduling.WebForms
{
	using System;
	using System.Text;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.ComponentModel;
	using System.Security;
	using System.Security.Permissions;
	using System.Drawing.Design;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Web.Script.Serialization;
	using System.Linq;
	using System.Web.Hosting;
	using IxvoTran.Scheduling;
	using IxvoTran.Scheduling.WebForms.Design;


	/// <summary>
	/// Implements a Scheduling for WebForms.Calendar control.
	/// </summary>
	public partial class Calendar : WebControl, IScriptControl, IPostBackDataHandler, IPostBackEventHandler
	{

		/// <summary>
		/// Saves the current view's settings into ViewState so RestoreViewSettings can load them on
		/// the next postback. Only one view's settings are written per call, and that depends on
		/// CurrentView at call time.
		/// </summary>
		private void ApplyViewSettings()
		{
			// When view settings state is disabled, nothing is written. Any value stored under the
			// key by an earlier call stays in ViewState.
			if (!EnableViewSettingsState)
				return;

			// A view value not listed in this switch stores nothing and leaves the key as it was.
			switch (CurrentView)
			{
				case CalendarView.SingleMonth:
					// Every view stores its settings under this one ViewState key, so only the
					// settings of the view current at this moment survive the request. The value
					// read back is handed to whichever view is current at restore time.
					SaveState(_monthSettings, ViewState, Converters.StringTable.GetString(25032));
					break;
				case CalendarView.Timetable:
					SaveState(_timetableSettings, ViewState, Converters.StringTable.GetString(25032));
					break;
				case CalendarView.WeekRange:
					SaveState(_weekRangeSettings, ViewState, Converters.StringTable.GetString(25032));
					break;
				case CalendarView.List:
					SaveState(_listViewSettings, ViewState, Converters.StringTable.GetString(25032));
					break;
				case CalendarView.MonthRange:
					SaveState(_monthRangeSettings, ViewState, Converters.StringTable.GetString(25032));
					break;
				case CalendarView.ResourceView:
					SaveState(_resourceViewSettings, ViewState, Converters.StringTable.GetString(25032));
					break;
			}
		}

		/// <summary>
		/// Reads back the state saved by ApplyViewSettings into the settings object of the view
		/// that is current now. If CurrentView changed between saving and restoring, the stored
		/// state is loaded into a different view's settings than the one it came from. This method
		/// does not check EnableViewSettingsState; it relies only on whether the key is present.
		/// </summary>
		private void RestoreViewSettings()
		{
			// The same key is used by ApplyViewSettings. A null here means nothing was stored, for
			// example on the first request or when EnableViewSettingsState was off in the previous
			// request, and the settings keep their defaults.
			object state = ViewState[Converters.StringTable.GetString(25032)];
			if (state == null)
				return;

			// The settings are loaded through the public properties here. ApplyViewSettings stores
			// from the backing fields, so the two sides only round-trip when each property exposes
			// its field's object.
			switch (CurrentView)
			{
				case CalendarView.SingleMonth:
					LoadState(MonthSettings, state);
					break;
				case CalendarView.Timetable:
					LoadState(TimetableSettings, state);
					break;
				case CalendarView.WeekRange:
					LoadState(WeekRangeSettings, state);
					break;
				case CalendarView.List:
					LoadState(ListViewSettings, state);
					break;
				case CalendarView.MonthRange:
					LoadState(MonthRangeSettings, state);
					break;
				case CalendarView.ResourceView:
					LoadState(ResourceViewSettings, state);
					break;
			}
		}

		/// <summary>
		/// Moves the visible period one step back for the current view and raises
		/// VisibleDateChanged for each date that was moved.
		/// </summary>
		private void NavigatePrevious()
		{
			DateTime oldDate;
			// Views not listed here, such as WeekRange and ResourceView, do not move, and no
			// VisibleDateChanged event is raised for them.
			switch (CurrentView)
			{
				case CalendarView.SingleMonth:
					oldDate = Date;
					// Month steps go through the culture's calendar. That calendar clamps the day
					// to the target month's length. In the Gregorian calendar, 31 March minus one
					// month gives the last day of February, and moving forward again does not
					// return to the 31st.
					Date = AddMonths2(Date, -1);
					RaiseVisibleDateChanged(oldDate, Date);
					break;
				case CalendarView.Timetable:
				{
					// The step is read once before the loop, so every date in this navigation
					// moves by the same amount.
					int step = TimetableSettings.ScrollStep;
					// Every date in the timetable moves back by the same ScrollStep days, and each
					// one raises its own change event. With ScrollStep 7, dates 10 and 11 become 3
					// and 4, with two events. An empty Dates list moves nothing and raises no
					// event.
					for (int i = 0; i < TimetableSettings.Dates.Count; i++)
					{
						// The old value is captured before the assignment so the event can report
						// both the previous and the new date.
						oldDate = TimetableSettings.Dates[i].Value;
						TimetableSettings.Dates[i].Value = AddDays2(oldDate, -1 * step);
						RaiseVisibleDateChanged(oldDate, TimetableSettings.Dates[i].Value);
					}
					break;
				}
				case CalendarView.List:
					oldDate = Date;
					// The list view moves by exactly one of its cell units, whatever unit
					// CellUnits names. A unit not handled by AddTimeUnits leaves Date unchanged,
					// but the event is still raised with equal old and new dates.
					Date = AddTimeUnits(Date, -1, ListViewSettings.CellUnits);
					RaiseVisibleDateChanged(oldDate, Date);
					break;
				case CalendarView.MonthRange:
					oldDate = Date;
					// The month range view pages by its whole width. With NumberOfMonths 3, a Date
					// in April moves to January.
					Date = AddTimeUnits(Date, -MonthRangeSettings.NumberOfMonths, TimeUnit.Month);
					RaiseVisibleDateChanged(oldDate, Date);
					break;
			}
		}

		/// <summary>
		/// Moves the visible period one step forward for the current view; this is the mirror of
		/// NavigatePrevious. Each step size must stay equal to the one in NavigatePrevious, so that
		/// back followed by forward returns to the same period (month clamping aside).
		/// </summary>
		private void NavigateNext()
		{
			DateTime oldDate;
			switch (CurrentView)
			{
				case CalendarView.SingleMonth:
					oldDate = Date;
					// The day is clamped to the length of the target month, as in
					// NavigatePrevious. For example, 31 January plus one month gives the last day
					// of February.
					Date = AddMonths2(Date, 1);
					RaiseVisibleDateChanged(oldDate, Date);
					break;
				case CalendarView.Timetable:
				{
					// The forward move for the timetable uses the same ScrollStep as the backward
					// move, so one press back and one press forward restore the dates, with one
					// event per date each time.
					int step = TimetableSettings.ScrollStep;
					for (int i = 0; i < TimetableSettings.Dates.Count; i++)
					{
						oldDate = TimetableSettings.Dates[i].Value;
						TimetableSettings.Dates[i].Value = AddDays2(oldDate, step);
						RaiseVisibleDateChanged(oldDate, TimetableSettings.Dates[i].Value);
					}
					break;
				}
				case CalendarView.List:
					oldDate = Date;
					// This is one cell unit forward, matching the single unit moved back in
					// NavigatePrevious.
					Date = AddTimeUnits(Date, 1, ListViewSettings.CellUnits);
					RaiseVisibleDateChanged(oldDate, Date);
					break;
				case CalendarView.MonthRange:
					oldDate = Date;
					// With NumberOfMonths 3, a Date in January moves to April.
					Date = AddTimeUnits(Date, MonthRangeSettings.NumberOfMonths, TimeUnit.Month);
					RaiseVisibleDateChanged(oldDate, Date);
					break;
			}
		}

		/// <summary>
		/// Year navigation only has an effect in the single month view. In any other view this does
		/// nothing and raises no event.
		/// </summary>
		private void NavigatePreviousYear()
		{
			if (CurrentView == CalendarView.SingleMonth)
			{
				DateTime oldDate = Date;
				// Years are added in the culture's calendar. In the Gregorian calendar, 29
				// February minus one year becomes 28 February.
				Date = AddYears2(Date, -1);
				RaiseVisibleDateChanged(oldDate, Date);
			}
		}

		/// <summary>
		/// This is the forward counterpart of NavigatePreviousYear and likewise acts only in the
		/// single month view.
		/// </summary>
		private void NavigateNextYear()
		{
			if (CurrentView == CalendarView.SingleMonth)
			{
				DateTime oldDate = Date;
				Date = AddYears2(Date, 1);
				RaiseVisibleDateChanged(oldDate, Date);
			}
		}

		/// <summary>
		/// Adds count units of the given kind in the culture's calendar. A negative count moves
		/// backward, and zero returns the date as given. A unit value not listed here returns the
		/// date unchanged.
		/// </summary>
		internal DateTime AddTimeUnits(DateTime date, int count, TimeUnit unit)
		{
			// Milliseconds have no case here, although AddMilliseconds2 exists, so they fall
			// through unchanged.
			switch (unit)
			{
				case TimeUnit.Second:
					date = AddSeconds2(date, count);
					break;
				case TimeUnit.Minute:
					date = AddMinutes2(date, count);
					break;
				case TimeUnit.Hour:
					date = AddHours2(date, count);
					break;
				case TimeUnit.Day:
					date = AddDays2(date, count);
					break;
				case TimeUnit.Week:
					// Weeks come from the calendar's own week addition rather than from
					// multiplying days by hand.
					date = AddWeeks2(date, count);
					break;
				case TimeUnit.Month:
					date = AddMonths2(date, count);
					break;
				case TimeUnit.Year:
					date = AddYears2(date, count);
					break;
			}
			return date;
		}

		/// <summary>
		/// Returns the first day of the week that contains the first of the month. This date can
		/// lie in the previous month and is the first cell of a month grid. For example, if the
		/// month starts on a Wednesday and FirstDayOfWeek is Monday, the result is two days before
		/// the first of the month.
		/// </summary>
		internal DateTime GetFirstWeekDayOfMonth(DateTime date)
		{
			date = GetStartOfMonth(date);
			// The loop runs at most six times, because a weekday repeats every seven days. If the
			// first of the month already falls on FirstDayOfWeek, no step is taken. The first day
			// of the week comes from the active date format, so it changes with the culture.
			while (GetDayOfWeek2(date) != GetDateTimeFormat().FirstDayOfWeek)
				date = AddDays2(date, -1);
			return date;
		}

		/// <summary>
		/// Walks back day by day to the most recent FirstDayOfWeek. A date already on that weekday
		/// is returned unchanged. The time of day is kept, because only whole days are subtracted.
		/// </summary>
		internal DateTime GetWeekStart(DateTime date)
		{
			while (GetDayOfWeek2(date) != GetDateTimeFormat().FirstDayOfWeek)
				date = AddDays2(date, -1);
			return date;
		}

		/// <summary>
		/// Both the year and the month are taken from the culture's calendar before asking for the
		/// length. In a non-Gregorian calendar, this gives that calendar's month length, not the
		/// Gregorian one.
		/// </summary>
		internal int GetDaysInMonth(DateTime date)
		{
			System.Globalization.Calendar calendar = GetCalendar();
			// Mixing the Gregorian DateTime.Year or Month with this calendar would give a wrong
			// month length. The year and month must therefore come from the same calendar that
			// answers GetDaysInMonth.
			return calendar.GetDaysInMonth(calendar.GetYear(date), GetMonth2(date));
		}

		/// <summary>
		/// The weekday is read through the culture's calendar so that every date helper in this
		/// class uses the same calendar.
		/// </summary>
		internal DayOfWeek GetDayOfWeek2(DateTime date)
		{
			return GetCalendar().GetDayOfWeek(date);
		}

		internal int GetDayOfMonth2(DateTime date)
		{
			return GetCalendar().GetDayOfMonth(date);
		}

		internal int GetMonth2(DateTime date)
		{
			return GetCalendar().GetMonth(date);
		}

		/// <summary>
		/// Returns the first day of the date's month in the culture's calendar, keeping the time of
		/// day. For example, day 17 subtracts 16 days, and day 1 subtracts nothing.
		/// </summary>
		internal DateTime GetStartOfMonth(DateTime date)
		{
			int day = GetDayOfMonth2(date);
			// The day number comes from the culture's calendar, so the result is the first day of
			// that calendar's month, which can differ from the Gregorian first of the month.
			return AddDays2(date, -1 * day + 1);
		}

		internal int GetYear2(DateTime date)
		{
			return GetCalendar().GetYear(date);
		}

		/// <summary>
		/// All add helpers delegate to the calendar returned by GetCalendar, so the arithmetic
		/// follows the active culture. A result outside the range that calendar supports throws
		/// ArgumentOutOfRangeException instead of wrapping.
		/// </summary>
		internal DateTime AddDays2(DateTime date, int days)
		{
			return GetCalendar().AddDays(date, days);
		}

		internal DateTime AddHours2(DateTime date, int hours)
		{
			return GetCalendar().AddHours(date, hours);
		}

		/// <summary>
		/// This is the only add helper that takes a fractional amount, because it accepts a double.
		/// </summary>
		internal DateTime AddMilliseconds2(DateTime date, double milliseconds)
		{
			return GetCalendar().AddMilliseconds(date, milliseconds);
		}

		internal DateTime AddMinutes2(DateTime date, int minutes)
		{
			return GetCalendar().AddMinutes(date, minutes);
		}

		/// <summary>
		/// The day of month is clamped to the length of the target month, as described in
		/// NavigatePrevious.
		/// </summary>
		internal DateTime AddMonths2(DateTime date, int months)
		{
			return GetCalendar().AddMonths(date, months);
		}

		internal DateTime AddSeconds2(DateTime date, int seconds)
		{
			return GetCalendar().AddSeconds(date, seconds);
		}

		internal DateTime AddWeeks2(DateTime date, int weeks)
		{
			return GetCalendar().AddWeeks(date, weeks);
		}

		internal DateTime AddYears2(DateTime date, int years)
		{
			// A leap day moved to a non-leap year is clamped to the last day of that month.
			return GetCalendar().AddYears(date, years);
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// calendar is loaded.
		/// </summary>
		/// <remarks>
		/// The <b>CalendarLoadScript</b> property indicates the name of a function that
		/// is invoked when the calendar has been loaded inside the web browser, but
		/// before it has been actually displayed.
		/// 
		/// <para>
		/// The function assigned to <b>CalendarLoadScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling object that is loading. The <i>eventArgs</i> parameter is empty.
		/// </para>
		/// </remarks>
		[Description("The name of a JavaScript function that is invoked when the calendar is loaded.")]
		[Category("Client events")]
		public string CalendarLoadScript
		{
			// This holds only the function name that is passed on to the browser, not script code.
			// Null or an empty value means no handler is named. The numbered backing fields do not
			// follow the order of the properties; check the field, not its number, when adding or
			// moving a handler.
			get { return clientEventHandler01; }
			set { clientEventHandler01 = value; }
		}
	
		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// user starts to select cells.
		/// </summary>
		/// <remarks>
		/// The <b>SelectionStartScript</b> property indicates the name of a function that
		/// is invoked when the user begins selecting cells.
		/// <para>
		/// The function assigned to <b>SelectionStartScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling object where the selection changes. The <i>eventArgs</i> parameter
		/// is empty.
		/// </para>
		/// </remarks>
		[Description("The name of a JavaScript function that is invoked when cell selection starts.")]
		[Category("Client events")]
		public string SelectionStartScript
		{
			// The numbering of these fields has gaps and swaps. SelectionStart uses 12 while the
			// mouse events on the whole control use 02 to 06.
			get { return clientEventHandler12; }
			set { clientEventHandler12 = value; }
		}
	
		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// user ends selecting cells.
		/// </summary>
		/// <remarks>
		/// The <b>SelectionEndScript</b> property indicates the name of a function that
		/// is invoked when the user ends selecting cells. If the selection is not empty,
		/// the <see cref="SelectionChangedScript"/> is called after the <b>SelectionEndScript</b>.
		/// <para>
		/// The function assigned to <b>SelectionEndScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling object where the selection is ending. The <i>eventArgs</i> parameter
		/// is empty.
		/// </para>
		/// </remarks>
		[Description("The name of a JavaScript function that is invoked when cell selection ends.")]
		[Category("Client events")]
		public string SelectionEndScript
		{
			get { return clientEventHandler13; }
			set { clientEventHandler13 = value; }
		}
	
	
		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// selected date changes.
		/// </summary>
		/// <remarks>
		/// The <b>SelectionChangedScript</b> property indicates the name of a function that
		/// is invoked when the selected date changes.
		/// <para>
		/// The function assigned to <b>SelectionChangedScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling object where the selection changes. The <i>eventArgs</i> parameter
		/// is an instance of <see cref="DateSelectionChangedEventArgs"/> class containing
		/// information about the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="DateSelectionChangedEventArgs"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.SelectionChanged"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Description("The name of a JavaScript function that is invoked when the selected date changes.")]
		[Category("Client events")]
		public string SelectionChangedScript
		{
			get { return clientEventHandler14;}
			set { clientEventHandler14 = value; }
		}
	
		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// selected item changes.
		/// </summary>
		/// <remarks>
		/// The <b>ItemSelectionChangedScript</b> property indicates the name of a function that
		/// is invoked when the selected item changes.
		/// <para>
		/// The function assigned to <b>ItemSelectionChangedScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling object that fires the event. The <i>eventArgs</i> parameter
		/// is an instance of <see cref="ItemSelectionChangedEventArgs"/> class containing
		/// information about the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="ItemSelectionChangedEventArgs"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.ItemSelectionChanged"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Description("The name of a JavaScript function that is invoked when the selected item changes.")]
		[Category("Client events")]
		public string ItemSelectionChangedScript
		{
			get { return clientEventHandler15;}
			set { clientEventHandler15 = value; }
		}
	
		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// user releases the mouse over a cell.
		/// </summary>
		/// <remarks>
		/// The <b>DateMouseUpScript</b> property indicates the name of a function to be
		/// invoked when a cell in the calendar is released after a mouse down event.
		/// <para>
		/// The function assigned to <b>DateMouseUpScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the scheduling
		/// object containing the cell. The <i>eventArgs</i> parameter
		/// is an instance of <see cref="DateScriptEventData"/> class containing
		/// information about the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="DateScriptEventData"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.DateMouseUp"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Description("The name of a JavaScript function that is invoked when the user releases the mouse over a cell.")]
		[Category("Client events")]
		public string DateMouseUpScript
		{
			get { return clientEventHandler16; }
			set { clientEventHandler16 = value; }
		}
	
		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// user presses the mouse over a cell.
		/// </summary>
		/// <remarks>
		/// The <b>DateMouseDownScript</b> property indicates the name of a function to be
		/// invoked when a cell in the calendar is pressed with the mouse.
		/// <para>
		/// The function assigned to <b>DateMouseDownScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the scheduling
		/// object containing the cell. The <i>eventArgs</i> parameter
		/// is an instance of <see cref="DateScriptEventData"/> class containing
		/// information about the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="DateScriptEventData"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.DateMouseDown"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Description("The name of a JavaScript function that is invoked when the user presses the mouse over a cell.")]
		[Category("Client events")]
		public string DateMouseDownScript
		{
			get { return clientEventHandler17; }
			set { clientEventHandler17 = value; }
		}
	
		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// user clicks a cell.
		/// </summary>
		/// <remarks>
		/// The <b>DateClickScript</b> property indicates the name of a function that
		/// is invoked when the user clicks at a particular cell of the calendar.
		/// <para>
		/// The function assigned to <b>DateClickScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling control where <i>eventArgs</i> parameter
		/// is an instance of <see cref="DateScriptEventData"/> class containing
		/// information about the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="DateScriptEventData"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.DateClick"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Description("The name of a JavaScript function that is invoked when the user clicks at a cell.")]
		[Category("Client events")]
		public string DateClickScript
		{
			// DateClickScript uses field 19 and DateHeaderClickScript uses 18, in the reverse
			// order of the properties. Keep these pairs apart when editing.
			get { return clientEventHandler19; }
			set { clientEventHandler19 = value; }
		}
	
		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// user clicks a cell header.
		/// </summary>
		/// <remarks>
		/// The <b>DateHeaderClickScript</b> property indicates the name of a function that
		/// is invoked when the user clicks at a particular cell header of the calendar.
		/// <para>
		/// The function assigned to <b>DateHeaderClickScript</b> should have the following
		/// parameters: <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference
		/// to the scheduling control where <i>eventArgs</i> parameter
		/// is an instance of <see cref="DateScriptEventData"/> class containing
		/// information about the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="DateScriptEventData"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.DateHeaderClick"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Description("The name of a JavaScript function that is invoked when the user clicks at a cell header.")]
		[Category("Client events")]
		public string DateHeaderClickScript
		{
			// This field is 18, one below DateClickScript's 19.
			get { return clientEventHandler18; }
			set { clientEventHandler18 = value; }
		}
	
		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// user double clicks a cell.
		/// </summary>
		/// <remarks>
		/// The <b>DateDoubleClickScript</b> property indicates the name of a function that
		/// is invoked when the user double clicks at a particular cell of the calendar.
		/// <para>
		/// The function assigned to <b>DateDoubleClickScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling control where <i>eventArgs</i> parameter
		/// is an instance of <see cref="DateScriptEventData"/> class containing
		/// information about the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="DateScriptEventData"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.DateClick"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Description("The name of a JavaScript function that is invoked when the user double clicks over a cell.")]
		[Category("Client events")]
		public string DateDoubleClickScript
		{
			get { return clientEventHandler20; }
			set { clientEventHandler20 = value; }
		}
	
		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// user clicks an item.
		/// </summary>
		/// <remarks>
		/// The <b>ItemClickScript</b> property indicates the name of a function that
		/// is invoked when the user clicks at a particular item of the calendar.
		/// <para>
		/// The function assigned to <b>ItemClickScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling control where the item clicked is displayed. The <i>eventArgs</i> parameter
		/// is an instance of <see cref="ItemScriptEventArgs"/> class containing
		/// information about the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="ItemScriptEventArgs"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.ItemClick"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Description("The name of a JavaScript function that is invoked when the user clicks over an item.")]
		[Category("Client events")]
		public string ItemClickScript
		{
			get { return clientEventHandler21; }
			set { clientEventHandler21 = value; }
		}
	
		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// user double-clicks an item.
		/// </summary>
		/// <remarks>
		/// The <b>ItemDoubleClickScript</b> property indicates the name of a function that
		/// is invoked when the user double clicks at a particular item of the calendar.
		/// <para>
		/// The function assigned to <b>ItemDoubleClickScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling control where the item clicked is displayed. The <i>eventArgs</i> parameter
		/// is an instance of <see cref="ItemEventArgs"/> class containing
		/// information about the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="ItemEventArgs"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.ItemDoubleClick"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Description("The name of a JavaScript function that is invoked when the user double clicks an item.")]
		[Category("Client events")]
		public string ItemDoubleClickScript
		{
			get { return clientEventHandler22; }
			set { clientEventHandler22 = value; }
		}
	
		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// user presses the left mouse button over an item.
		/// </summary>
		/// <remarks>
		/// The <b>ItemMouseDownScript</b> property indicates the name of a function that
		/// is invoked when the user presses the left mouse button over an item of the calendar.
		/// <para>
		/// The function assigned to <b>ItemMouseDownScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling control where the item is displayed. The <i>eventArgs</i> parameter
		/// is an instance of <see cref="ItemScriptEventArgs"/> class containing
		/// information about the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="ItemScriptEventArgs"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.ItemMouseDown"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Description("The name of a JavaScript function that is invoked when the user presses the left mouse button over an item.")]
		[Category("Client events")]
		public string ItemMouseDownScript
		{
			get { return clientEventHandler23; }
			set { clientEventHandler23 = value; }
		}
	
		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// user releases the left mouse button over an item.
		/// </summary>
		/// <remarks>
		/// The <b>ItemMouseUpScript</b> property indicates the name of a function that
		/// is invoked when hte user releases the left mouse button over an item of the calendar.
		/// <para>
		/// The function assigned to <b>ItemMouseUpScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling control where the item is displayed. The <i>eventArgs</i> parameter
		/// is an instance of <see cref="ItemScriptEventArgs"/> class containing
		/// information about the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="ItemScriptEventArgs"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.ItemMouseUp"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Description("The name of a JavaScript function that is invoked when the user releases the left mouse button over an item.")]
		[Category("Client events")]
		public string ItemMouseUpScript
		{
			get { return clientEventHandler24; }
			set { clientEventHandler24 = value; }
		}
	
	
		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// mouse enters the area of an item.
		/// </summary>
		/// <remarks>
		/// The <b>ItemMouseEnterScript</b> property indicates the name of a function that
		/// is invoked when the mouse cursor enters the area over an item of the calendar.
		/// <para>
		/// The function assigned to <b>ItemMouseEnterScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling control where the item is displayed. The <i>eventArgs</i> parameter
		/// is an instance of <see cref="ItemScriptEventArgs"/> class containing
		/// information about the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="ItemScriptEventArgs"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.ItemMouseEnter"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Description("The name of a JavaScript function that is invoked when the mouse enters the area of an item.")]
		[Category("Client events")]
		public string ItemMouseEnterScript
		{
			get 
				{ return clientEventHandler25; }
			set 
				{ clientEventHandler25 = value; }
		}
	
		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// mouse leave the area over an item.
		/// </summary>
		/// <remarks>
		/// The <b>ItemMouseLeaveScript</b> property indicates the name of a function that
		/// is invoked when the mouse cursor leaves the area over an item of the calendar.
		/// <para>
		/// The function assigned to <b>ItemMouseLeaveScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling control where the item is displayed. The <i>eventArgs</i> parameter
		/// is an instance of <see cref="ItemScriptEventArgs"/> class containing
		/// information about the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="ItemScriptEventArgs"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.ItemMouseLeave"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Description("The name of a JavaScript function that is invoked when the mouse leaves the area over an item.")]
		[Category("Client events")]
		public string ItemMouseLeaveScript
		{
			get 
				{ return clientEventHandler26; }
			set 
				{ clientEventHandler26 = value; }
		}
	
		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// user moves the mouse.
		/// </summary>
		/// <remarks>
		/// The <b>ItemMouseMoveScript</b> property indicates the name of a function that
		/// is invoked when the user moves the mouse cursor over an item of the calendar.
		/// <para>
		/// The function assigned to <b>ItemMouseMoveScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling control where the item is displayed. The <i>eventArgs</i> parameter
		/// is an instance of <see cref="ItemScriptEventArgs"/> class containing
		/// information about the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="ItemScriptEventArgs"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.ItemMouseMove"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Description("The name of a JavaScript function that is invoked when the user moves the mouse.")]
		[Category("Client events")]
		public string ItemMouseMoveScript
		{
			get { return clientEventHandler27; }
			set { clientEventHandler27 = value; }
		}
	
		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// drag operation on an item has been started.
		/// </summary>
		/// <remarks>
		/// The <b>ItemDragStartScript</b> property indicates the name of a function
		/// that should be invoked just before a drag
		/// operation has been started on an item of the calendar.
		/// <para>
		/// The function assigned to <b>ItemDragStartScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling control where the item being moved is displayed. The <i>eventArgs</i> parameter
		/// is an instance of <see cref="ItemScriptEventArgs"/> class containing
		/// information about the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="ItemScriptEventArgs"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.ItemDragStart"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Description("The name of a JavaScript function that should be invoked when a drag operation on an item is started.")]
		[Category("Client events")]
		public string ItemDragStartScript
		{
			get { return clientEventHandler28; }
			set { clientEventHandler28 = value; }
		}
	
		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// user stops to drag an item.
		/// </summary>
		/// <remarks>
		/// The <b>ItemDragEndScript</b> property indicates the name of a function that
		/// is invoked when the user stops to drag an item of the calendar.
		/// <para>
		/// The function assigned to <b>ItemDragEndScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling control where the item being moved is displayed. The <i>eventArgs</i> parameter
		/// is an instance of <see cref="ItemScriptEventArgs"/> class containing
		/// information about the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="ItemScriptEventArgs"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.ItemDragEnd"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Category("Client events")]
		[Description("The name of a JavaScript function that is invoked when the user stops to drag an item.")]
		public string ItemDragEndScript
		{
			get { return clientEventHandler29; }
			set { clientEventHandler29 = value; }
		}
	
		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when a resize
		/// operation on an item has started.
		/// </summary>
		/// <remarks>
		/// The <b>ItemResizeStartScript</b> property indicates the name of a function
		/// that should be invoked just before a resize
		/// operation has been started on an item of the calendar.
		/// <para>
		/// The function assigned to <b>ItemResizeStartScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling control where the item being resized is displayed.
		/// The <i>eventArgs</i> parameter is an instance of <see cref="ItemScriptEventArgs"/>
		/// class containing information about the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="ItemScriptEventArgs"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.ItemResizeStart"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Description("The name of a JavaScript function that should be invoked when a resize operation on an item is started.")]
		[Category("Client events")]
		public string ItemResizeStartScript
		{
			get { return clientEventHandler30; }
			set { clientEventHandler30 = value; }
		}
	
		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when a resize
		/// operation on an item has finished.
		/// </summary>
		/// <remarks>
		/// The <b>ItemResizeEndScript</b> property indicates the name of a function that
		/// is invoked when a resize operation on an item of the calendar has finished.
		/// <para>
		/// The function assigned to <b>ItemResizeEndScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling control where the item being resized is displayed. The
		/// <i>eventArgs</i> parameter is an instance of <see cref="ItemScriptEventArgs"/>
		/// class containing information about the event being fired.
		/// </para>
		/// <para>
		///Learn more about the <see cref="ItemScriptEventArgs"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.ItemResizeEnd"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Category("Client events")]
		[Description("The name of a JavaScript function that is invoked  when a resize operation on an item is finished.")]
		public string ItemResizeEndScript
		{
			get { return clientEventHandler31; }
			set { clientEventHandler31 = value; }
		}
	
	
		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when one of
		/// the auxiliary forms of the calendar is about to show.
		/// </summary>
		/// <remarks>
		/// The <b>FormShowScript</b> property indicates the name of a function to be
		/// invoked when one of the calendar's forms (e.g. <b>ItemModificationForm</b>,
		/// <b>TaskReminderForm</b> or <b>UserInputForm</b>) is about to show.
		/// <para>
		/// The function assigned to <b>FormShowScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the scheduling
		/// object containing the form in question. The <i>eventArgs</i> parameter
		/// is an instance of <see cref="FormScriptEventData"/> class containing
		/// information about the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="FormScriptEventData"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.FormShow"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Description("The name of a JavaScript function that is invoked when one of the auxiliary forms is about to show.")]
		[Category("Client events")]
		public string FormShowScript
		{
			get { return clientEventHandler32; }
			set { clientEventHandler32 = value; }
		}
	
		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// user presses the left mouse button over an item's cue.
		/// </summary>
		/// <remarks>
		/// The <b>MoreItemsCueMouseDownScript</b> property indicates the name of a function that
		/// is invoked when the user presses the left mouse button over an item's cue.
		/// <para>
		/// The function assigned to <b>MoreItemsCueMouseDownScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling control where the item with the cue is displayed. The <i>eventArgs</i> parameter
		/// is an instance of <see cref="ItemCueMouseEventArgs"/> class containing
		/// information about the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="ItemCueMouseEventArgs"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.MoreItemsCueMouseDown"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Description("The name of a JavaScript function that is invoked when the user presses the left mouse button over an item's cue.")]
		[Category("Client events")]
		public string MoreItemsCueMouseDownScript
		{
			get { return clientEventHandler33; }
			set { clientEventHandler33 = value; }
		}
	
		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// user releases the left mouse button from an item's cue.
		/// </summary>
		/// <remarks>
		/// The <b>MoreItemsCueMouseUpScript</b> property indicates the name of a function that
		/// is invoked when the user releases the left mouse button from an item's cue.
		/// <para>
		/// The function assigned to <b>MoreItemsCueMouseUpScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling control where the item with the cue is displayed. The <i>eventArgs</i> parameter
		/// is an instance of <see cref="ItemCueMouseEventArgs"/> class containing
		/// information about the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="ItemCueMouseEventArgs"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.MoreItemsCueMouseUp"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Category("Client events")]
		[Description("The name of a JavaScript function that is invoked when the user releases the left mouse button from an item's cue.")]
		public string MoreItemsCueMouseUpScript
		{
			get { return clientEventHandler34; }
			set { clientEventHandler34 = value; }
		}
	
		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when a task
		/// reminder is about to show.
		/// </summary>
		/// <remarks>
		/// The <b>TaskReminderTriggeredScript</b> property indicates the name of a function that
		/// is invoked when a task's reminder is about to show.
		/// <para>
		/// The function assigned to <b>TaskReminderTriggeredScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling control. The <i>eventArgs</i> parameter is an instance of
		/// <see cref="TaskReminderScriptEventData"/> class containing information about
		/// the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="TaskReminderScriptEventData"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.TaskReminderTriggered"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Description("The name of a JavaScript function that is invoked when a task reminder is about to show.")]
		[Category("Client events")]
		public string TaskReminderTriggeredScript
		{
			// The task reminder uses field 36 and the item reminder uses 35, the reverse of the
			// order in which the properties appear.
			get { return clientEventHandler36; }
			set { clientEventHandler36 = value; }
		}
		
		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when an
		/// item's reminder is about to show.
		/// </summary>
		/// <remarks>
		/// The <b>ItemReminderTriggeredScript</b> property indicates the name of a function that
		/// is invoked when an item's reminder is about to show.
		/// <para>
		/// The function assigned to <b>ItemReminderTriggeredScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling control. The <i>eventArgs</i> parameter is an instance of
		/// <see cref="ItemReminderScriptEventData"/> class containing information about
		/// the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="ItemReminderScriptEventData"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.ItemReminderTriggered"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Category("Client events")]
		[Description("The name of a JavaScript function that is invoked when an item reminder is about to show.")]
		public string ItemReminderTriggeredScript
		{
			// This field is 35, one below TaskReminderTriggeredScript's 36.
			get { return clientEventHandler35; }
			set { clientEventHandler35 = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// control has initialized its modification form.
		/// </summary>
		/// <remarks>
		/// The <b>ItemCreatedScript</b> property indicates the name of a function that
		/// is invoked when the control has initialized the modification form.
		/// <para>
		/// The function assigned to <b>ItemCreatedScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling control. The <i>eventArgs</i> parameter is an instance of
		/// <see cref="ItemCreatingScriptEventArgs"/> class containing information about
		/// the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="ItemCreatingScriptEventArgs"/> class in
		/// the help topic describing the <see cref="Calendar.ItemCreated"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Category("Client events")]
		[Description("The name of a JavaScript function that is invoked when an item is created.")]
		public string ItemCreatedScript
		{
			// ItemCreatedScript uses field 38 and ItemCreatingScript uses 37, in the reverse order
			// of the properties.
			get { return clientEventHandler38; }
			set { clientEventHandler38 = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function invoked when the user is
		/// about to create an item.
		/// </summary>
		/// <remarks>
		/// The <b>ItemCreatingScript</b> property indicates the name of a function that
		/// is invoked when an item is being created.
		/// <para>
		/// The function assigned to <b>ItemCreatingScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling control. The <i>eventArgs</i> parameter is an instance of
		/// <see cref="ItemTryCreateScriptEventArgs"/> class containing information about
		/// the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="ItemTryCreateScriptEventArgs"/> class in
		/// the help topic describing the <see cref="Calendar.ItemCreating"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Description("The name of a JavaScript function invoked when an item is being created.")]
		[Category("Client events")]
		public string ItemCreatingScript
		{
			// This field is 37, one below ItemCreatedScript's 38.
			get { return clientEventHandler37; }
			set { clientEventHandler37 = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// user is about to modify an item.
		/// </summary>
		/// <remarks>
		/// The <b>ItemModifyingScript</b> property indicates the name of a function that
		/// is invoked when the user modifies an item.
		/// <para>
		/// The function assigned to <b>ItemModifyingScript</b> should have the following
		/// parameters: <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a
		/// reference to the scheduling control. The <i>eventArgs</i> parameter is an
		/// instance of <see cref="ItemTryModifyScriptEventArgs"/> class containing
		/// information about the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="ItemTryModifyScriptEventArgs"/> class in
		/// the help topic describing the <see cref="Calendar.ItemModifying"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Description("The name of a JavaScript function that is invoked when the user modifies an item.")]
		[Category("Client events")]
		public string ItemModifyingScript
		{
			get { return clientEventHandler39; }
			set { clientEventHandler39 = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when an
		/// item is modified.
		/// </summary>
		/// <remarks>
		/// The <b>ItemModifiedScript</b> property indicates the name of a function that
		/// is invoked when an item is modified.
		/// <para>
		/// The function assigned to <b>ItemModifiedScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling control. The <i>eventArgs</i> parameter is an instance of
		/// <see cref="ItemModifyingScriptEventData"/> class containing information about
		/// the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="ItemModifyingScriptEventData"/> class in
		/// the help topic describing the <see cref="Calendar.ItemModified"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Description("The name of a JavaScript function that is invoked when an item is modified.")]
		[Category("Client events")]
		public string ItemModifiedScript
		{
			get { return clientEventHandler40; }
			set { clientEventHandler40 = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when an
		/// item is about to be deleted.
		/// </summary>
		/// <remarks>
		/// The <b>ItemDeletingScript</b> property indicates the name of a function that
		/// is invoked when an item is about to be deleted.
		/// <para>
		/// The function assigned to <b>ItemDeletingScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling control. The <i>eventArgs</i> parameter is an instance of
		/// <see cref="ItemTryDeleteScriptEventArgs"/> class containing information about
		/// the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="ItemTryDeleteScriptEventArgs"/> class in
		/// the help topic describing the <see cref="Calendar.ItemDeleting"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Category("Client events")]
		[Description("The name of a JavaScript function that is invoked when an item is about to be deleted.")]
		public string ItemDeletingScript
		{
			get { return clientEventHandler41; }
			set { clientEventHandler41 = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when an
		/// item is deleted.
		/// </summary>
		/// <remarks>
		/// The <b>ItemDeletedScript</b> property indicates the name of a function that
		/// is invoked when an item is deleted.
		/// <para>
		/// The function assigned to <b>ItemDeletedScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling control. The <i>eventArgs</i> parameter is an instance of <see cref="ItemScriptEventArgs"/>
		/// class containing information about the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="ItemScriptEventArgs"/> class in
		/// the help topic describing the <see cref="Calendar.ItemDeleted"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Category("Client events")]
		[Description("The name of a JavaScript function that is invoked when an item is deleted.")]
		public string ItemDeletedScript
		{
			get { return clientEventHandler42; }
			set { clientEventHandler42 = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// user is deleting a recurring item.
		/// </summary>
		/// <remarks>
		/// The <b>RecurringItemDeletingScript</b> property indicates the name of a function that
		/// is invoked when the user attempts to delete a recurring item.
		/// <para>
		/// The function assigned to <b>RecurringItemDeletingScript</b> should have the following
		/// parameters: <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a
		/// reference to the scheduling control. The <i>eventArgs</i> parameter is an
		/// instance of <see cref="RecurrentItemTryDeleteScriptEventArgs"/> class containing
		/// information about the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="RecurrentItemTryDeleteScriptEventArgs"/> class in
		/// the help topic describing the <see cref="Calendar.RecurringItemDeleting"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Description("The name of a JavaScript function that is invoked when the user is deleting a recurring item.")]
		[Category("Client events")]
		public string RecurringItemDeletingScript
		{
			get { return clientEventHandler43; }
			set { clientEventHandler43 = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// user clicks the calendar with the mouse.
		/// </summary>
		/// <remarks>
		/// The <b>ClickScript</b> property indicates the name of a function that
		/// is invoked when the user presses the left mouse button over the calendar's area.
		/// <para>
		/// The function assigned to <b>ClickScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling control. The <i>eventArgs</i> parameter is an instance of
		/// <see cref="ScriptEventData"/> class containing information about
		/// the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="ScriptEventData"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.Click"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Category("Client events")]
		[Description("The name of a JavaScript function that is invoked when the user clicks the calendar.")]
		public string ClickScript
		{
			// The handlers for the whole control occupy the low field numbers: 02 to 04 for mouse
			// enter, leave and move, and 05 and 06 for click and double click.
			get { return clientEventHandler05; }
			set { clientEventHandler05 = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// user double-clicks the calendar with the mouse.
		/// </summary>
		/// <remarks>
		/// The <b>DoubleClickScript</b> property indicates the name of a function that
		/// is invoked when the user double clicks over the calendar's area.
		/// <para>
		/// The function assigned to <b>DoubleClickScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling control. The <i>eventArgs</i> parameter is an instance of
		/// <see cref="ScriptEventData"/> class containing information about
		/// the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="ScriptEventData"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.DoubleClick"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Description("The name of a JavaScript function that is invoked when the user double-clicks the calendar.")]
		[Category("Client events")]
		public string DoubleClickScript
		{
			get { return clientEventHandler06; }
			set { clientEventHandler06 = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// user enters the calendars area with the mouse.
		/// </summary>
		/// <remarks>
		/// The <b>MouseEnterScript</b> property indicates the name of a function that
		/// is invoked when the mouse cursor enters the area over the calendar.
		/// <para>
		/// The function assigned to <b>MouseEnterScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling control. The <i>eventArgs</i> parameter is an instance of
		/// <see cref="ScriptEventData"/> class containing information about
		/// the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="ScriptEventData"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.MouseEnter"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Category("Client events")]
		[Description("The name of a JavaScript function that is invoked when the user enters the area over the calendar with the mouse.")]
		public string MouseEnterScript
		{
			get { return clientEventHandler02; }
			set { clientEventHandler02 = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// user moves the mouse out of the calendar's area.
		/// </summary>
		/// <remarks>
		/// The <b>MouseLeaveScript</b> property indicates the name of a function that
		/// is invoked when the mouse cursor leaves the area of the calendar.
		/// <para>
		/// The function assigned to <b>MouseLeaveScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling control. The <i>eventArgs</i> parameter is an instance of
		/// <see cref="ScriptEventData"/> class containing information about
		/// the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="ScriptEventData"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.MouseLeave"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Category("Client events")]
		[Description("The name of a JavaScript function that is invoked when the user moves the mouse out of the calendar's area.")]
		public string MouseLeaveScript
		{
			get { return clientEventHandler03; }
			set { clientEventHandler03 = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// user moves the mouse over the calendar's area.
		/// </summary>
		/// <remarks>
		/// The <b>MouseMoveScript</b> property indicates the name of a function that
		/// is invoked when the user moves the mouse over the calendar's area.
		/// <para>
		/// The function assigned to <b>MouseMoveScript</b> should have the following parameters:
		/// <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a reference to the
		/// scheduling control. The <i>eventArgs</i> parameter is an instance of
		/// <see cref="ScriptEventData"/> class containing information about
		/// the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="ScriptEventData"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.MouseEnter"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Category("Client events")]
		[Description("The name of a JavaScript function that is invoked when the user moves the mouse over the calendar area.")]
		public string MouseMoveScript
		{
			get { return clientEventHandler04; }
			set { clientEventHandler04 = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// user clicks the calendar's header with the mouse.
		/// </summary>
		/// <remarks>
		/// The <b>MonthHeaderClickScript</b> property indicates the name of a function that
		/// is invoked when the user presses the left mouse button over a month's header.
		/// <para>
		/// The function assigned to <b>MonthHeaderClickScript</b> should have the following
		/// parameters: <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a
		/// reference to the scheduling control. The <i>eventArgs</i> parameter is
		/// an instance of
		/// <see cref="DateScriptEventData"/> class containing information about
		/// the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="DateScriptEventData"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.MonthHeaderClick"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Category("Client events")]
		[Description("The name of a JavaScript function that is invoked when the calendar's header is clicked.")]
		public string MonthHeaderClickScript
		{
			// The header click handlers use fields 07 to 11, in the order month, timetable, week
			// range, list and month range. That order differs from the order of the properties
			// here.
			get { return clientEventHandler07; }
			set { clientEventHandler07 = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// user clicks the header over month tables with the mouse.
		/// </summary>
		/// <remarks>
		/// The <b>MonthRangeHeaderClickScript</b> property indicates the name of a function that
		/// is invoked when the user presses the left mouse button over the header area of the
		/// <see cref="CalendarView.MonthRange"/> view.
		/// <para>
		/// The function assigned to <b>MonthRangeHeaderClickScript</b> should have the following
		/// parameters: <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a
		/// reference to the scheduling control. The <i>eventArgs</i> parameter is
		/// an instance of
		/// <see cref="MonthRangeViewHeaderScriptEventData"/> class containing information about
		/// the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="MonthRangeViewHeaderScriptEventData"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.MonthRangeHeaderClick"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Category("Client events")]
		[Description("The name of a JavaScript function that is invoked when the header is clicked in the MonthRange view.")]
		public string MonthRangeHeaderClickScript
		{
			// Field 11 belongs to the month range header, even though the property appears before
			// the timetable, week range and list headers, which use 08 to 10.
			get { return clientEventHandler11; }
			set { clientEventHandler11 = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// user clicks the timetable header over columns with the mouse.
		/// </summary>
		/// <remarks>
		/// The <b>TimetableColumnHeaderClickScript</b> property indicates the name of a function that
		/// is invoked when the user presses the left mouse button over column header in the
		/// <see cref="CalendarView.Timetable"/> view.
		/// <para>
		/// The function assigned to <b>TimetableColumnHeaderClickScript</b> should have the following
		/// parameters: <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a
		/// reference to the scheduling control. The <i>eventArgs</i> parameter is
		/// an instance of
		/// <see cref="TimetableViewColumnHeaderScriptEventData"/> class containing information about
		/// the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="TimetableViewColumnHeaderScriptEventData"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.TimetableColumnHeaderClick"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Description("The name of a JavaScript function that is invoked when the header is clicked in Timetable view.")]
		[Category("Client events")]
		public string TimetableColumnHeaderClickScript
		{
			get { return clientEventHandler08; }
			set { clientEventHandler08 = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// user clicks the week range header over dates with the mouse.
		/// </summary>
		/// <remarks>
		/// The <b>WeekRangeHeaderClickScript</b> property indicates the name of a function that
		/// is invoked when the user presses the left mouse button over day header in the
		/// <see cref="CalendarView.WeekRange"/> view.
		/// <para>
		/// The function assigned to <b>WeekRangeHeaderClickScript</b> should have the following
		/// parameters: <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a
		/// reference to the scheduling control. The <i>eventArgs</i> parameter is
		/// an instance of
		/// <see cref="WeekRangeViewHeaderScriptEventData"/> class containing information about
		/// the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="WeekRangeViewHeaderScriptEventData"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.WeekRangeHeaderClick"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Description("The name of a JavaScript function that is invoked when the header is clicked in WeekRange view.")]
		[Category("Client events")]
		public string WeekRangeHeaderClickScript
		{
			get { return clientEventHandler09; }
			set { clientEventHandler09 = value; }
		}

		/// <summary>
		/// Gets or sets the name of a JavaScript function that is invoked when the
		/// user clicks the header of the list view with the mouse.
		/// </summary>
		/// <remarks>
		/// The <b>ListViewHeaderClickScript</b> property indicates the name of a function that
		/// is invoked when the user presses the left mouse button over the header area of
		/// <see cref="CalendarView.List"/> view.
		/// <para>
		/// The function assigned to <b>ListViewHeaderClickScript</b> should have the following
		/// parameters: <i>(sender, eventArgs)</i>. The <i>sender</i> parameter is a
		/// reference to the scheduling control. The <i>eventArgs</i> parameter is
		/// an instance of
		/// <see cref="ListViewHeaderScriptEventData"/> class containing information about
		/// the event being fired.
		/// </para>
		/// <para>
		/// Learn more about the <see cref="ListViewHeaderScriptEventData"/> class in
		/// the help topic describing the <see cref="IxvoTran.Scheduling.WebForms.Calendar.ListViewHeaderClick"/>
		/// server event.
		/// </para>
		/// </remarks>
		[Description("The name of a JavaScript function that is invoked when the header is clicked in ListView.")]
		[Category("Client events")]
		public string ListViewHeaderClickScript
		{
			get { return clientEventHandler10; }
			set { clientEventHandler10 = value; }
		}
	}
}
