using System;
using System.Collections;
using System.Xml;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Defines localization strings for IxvoTran.Scheduling dialogs.
	/// </summary>
	public class LocalizationInfo
	{
		/// <summary>
		/// Holds only the texts a caller has overridden, keyed by property name. A key that is
		/// absent, or that maps to null, makes the getter return the built-in English default.
		/// </summary>
		Hashtable table;

		/// <summary>
		/// Creates a new LocalizationInfo instance.
		/// </summary>
		public LocalizationInfo()
		{
			// The instance starts with no overrides, so every property reports its English default
			// until set or loaded.
			table = new Hashtable();
		}

		/// <summary>
		/// Gets or sets the header for the autocreated item appointment and event dialogs.
		/// </summary>
		public string NewFormHeader
		{
			// The key string must be identical in the getter and the setter. A mismatch would
			// silently make the override invisible and always return the default.
			get { return (string)(table["NewFormHeader"] == null ? "New Item" : table["NewFormHeader"]); }
			set
			{
				// Assigning "" removes the override, so the getter falls back to the default. This
				// reset path is used by LoadFromXml for every element missing from the file. A
				// null value is not caught here: it is stored as an entry. The getter still
				// returns the default for it, but the entry counts toward ShouldSerialize.
				if (value == "")
				{
					table.Remove("NewFormHeader");
					return;
				}
				table["NewFormHeader"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the header for the edit item appointment and event dialogs.
		/// </summary>
		public string EditFormHeader
		{
			get { return (string)(table["EditFormHeader"] == null ? "Edit Item" : table["EditFormHeader"]); }
			set
			{
				if (value == "")
				{
					table.Remove("EditFormHeader");
					return;
				}
				table["EditFormHeader"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the header for the autocreated item recurrence dialogs.
		/// </summary>
		public string NewRecurrenceFormHeader
		{
			get { return (string)(table["NewRecurrenceFormHeader"] == null ? "New Occurrence" : table["NewRecurrenceFormHeader"]); }
			set
			{
				if (value == "")
				{
					table.Remove("NewRecurrenceFormHeader");
					return;
				}
				table["NewRecurrenceFormHeader"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the header for the edit item recurrence dialogs.
		/// </summary>
		public string EditRecurrenceFormHeader
		{
			get { return (string)(table["EditRecurrenceFormHeader"] == null ? "Edit Item Occurrence" : table["EditRecurrenceFormHeader"]); }
			set
			{
				if (value == "")
				{
					table.Remove("EditRecurrenceFormHeader");
					return;
				}
				table["EditRecurrenceFormHeader"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the header for the task dialogs.
		/// </summary>
		public string TaskFormHeader
		{
			get { return (string)(table["TaskFormHeader"] == null ? "Task" : table["TaskFormHeader"]); }
			set
			{
				if (value == "")
				{
					table.Remove("TaskFormHeader");
					return;
				}
				table["TaskFormHeader"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the low priority string.
		/// </summary>
		public string TaskPriorityLow
		{
			get { return (string)(table["TaskPriorityLow"] == null ? "Low" : table["TaskPriorityLow"]); }
			set
			{
				if (value == "")
				{
					table.Remove("TaskPriorityLow");
					return;
				}
				table["TaskPriorityLow"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the normal priority string.
		/// </summary>
		public string TaskPriorityNormal
		{
			get { return (string)(table["TaskPriorityNormal"] == null ? "Normal" : table["TaskPriorityNormal"]); }
			set
			{
				if (value == "")
				{
					table.Remove("TaskPriorityNormal");
					return;
				}
				table["TaskPriorityNormal"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the high priority string.
		/// </summary>
		public string TaskPriorityHigh
		{
			get { return (string)(table["TaskPriorityHigh"] == null ? "High" : table["TaskPriorityHigh"]); }
			set
			{
				if (value == "")
				{
					table.Remove("TaskPriorityHigh");
					return;
				}
				table["TaskPriorityHigh"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the not started status string.
		/// </summary>
		public string TaskStatusNotStarted
		{
			get { return (string)(table["TaskStatusNotStarted"] == null ? "Not started" : table["TaskStatusNotStarted"]); }
			set
			{
				if (value == "")
				{
					table.Remove("TaskStatusNotStarted");
					return;
				}
				table["TaskStatusNotStarted"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the in progress status string.
		/// </summary>
		public string TaskStatusInProgress
		{
			get { return (string)(table["TaskStatusInProgress"] == null ? "In Progress" : table["TaskStatusInProgress"]); }
			set
			{
				if (value == "")
				{
					table.Remove("TaskStatusInProgress");
					return;
				}
				table["TaskStatusInProgress"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the completed status string.
		/// </summary>
		public string TaskStatusCompleted
		{
			get { return (string)(table["TaskStatusCompleted"] == null ? "Completed" : table["TaskStatusCompleted"]); }
			set
			{
				if (value == "")
				{
					table.Remove("TaskStatusCompleted");
					return;
				}
				table["TaskStatusCompleted"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the waiting status string.
		/// </summary>
		public string TaskStatusWaiting
		{
			get { return (string)(table["TaskStatusWaiting"] == null ? "Waiting" : table["TaskStatusWaiting"]); }
			set
			{
				if (value == "")
				{
					table.Remove("TaskStatusWaiting");
					return;
				}
				table["TaskStatusWaiting"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the deferred status string.
		/// </summary>
		public string TaskStatusDeferred
		{
			get { return (string)(table["TaskStatusDeferred"] == null ? "Deferred" : table["TaskStatusDeferred"]); }
			set
			{
				if (value == "")
				{
					table.Remove("TaskStatusDeferred");
					return;
				}
				table["TaskStatusDeferred"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of the percent complete input control.
		/// </summary>
		public string PercentCompleteCaption
		{
			get { return (string)(table["PercentCompleteCaption"] == null ? "% Complete" : table["PercentCompleteCaption"]); }
			set
			{
				if (value == "")
				{
					table.Remove("PercentCompleteCaption");
					return;
				}
				table["PercentCompleteCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of the due date input control.
		/// </summary>
		public string DueDateCaption
		{
			get { return (string)(table["DueDateCaption"] == null ? "Due date:" : table["DueDateCaption"]); }
			set
			{
				if (value == "")
				{
					table.Remove("DueDateCaption");
					return;
				}
				table["DueDateCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of the priority input control.
		/// </summary>
		public string PriorityCaption
		{
			get { return (string)(table["PriorityCaption"] == null ? "Priority:" : table["PriorityCaption"]); }
			set
			{
				if (value == "")
				{
					table.Remove("PriorityCaption");
					return;
				}
				table["PriorityCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of the start date input control.
		/// </summary>
		public string StartDateCaption
		{
			get { return (string)(table["StartDateCaption"] == null ? "Start date:" : table["StartDateCaption"]); }
			set
			{
				if (value == "")
				{
					table.Remove("StartDateCaption");
					return;
				}
				table["StartDateCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of the status input control.
		/// </summary>
		public string StatusCaption
		{
			get { return (string)(table["StatusCaption"] == null ? "Status:" : table["StatusCaption"]); }
			set
			{
				if (value == "")
				{
					table.Remove("StatusCaption");
					return;
				}
				table["StatusCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the header for the cue dialogs.
		/// </summary>
		public string CueFormHeader
		{
			get { return (string)(table["CueFormHeader"] == null ? "Date" : table["CueFormHeader"]); }
			set
			{
				if (value == "")
				{
					table.Remove("CueFormHeader");
					return;
				}
				table["CueFormHeader"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the header for the date input control.
		/// </summary>
		public string DateCaption
		{
			get { return (string)(table["DateCaption"] == null ? "Date:" : table["DateCaption"]); }
			set
			{
				if (value == "")
				{
					table.Remove("DateCaption");
					return;
				}
				table["DateCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the header for the date input control.
		/// </summary>
		public string DatesCaption
		{
			get { return (string)(table["DatesCaption"] == null ? "Date" : table["DatesCaption"]); }
			set
			{
				if (value == "")
				{
					table.Remove("DatesCaption");
					return;
				}
				table["DatesCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of the subject input control.
		/// </summary>
		public string SubjectCaption
		{
			get{ return (string)(table["SubjectCaption"] == null ? "Subject:" : table["SubjectCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("SubjectCaption");
					return;
				}
				table["SubjectCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of the start time input control.
		/// </summary>
		public string StartTimeCaption
		{
			get{ return (string)(table["StartTimeCaption"] == null ? "Start time:" : table["StartTimeCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("StartTimeCaption");
					return;
				}
				table["StartTimeCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of the end time input control.
		/// </summary>
		public string EndTimeCaption
		{
			get{ return (string)(table["EndTimeCaption"] == null ? "End time:" : table["EndTimeCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("EndTimeCaption");
					return;
				}
				table["EndTimeCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of the all day event checkbox.
		/// </summary>
		public string AllDayEventCaption
		{
			get{ return (string)(table["AllDayEventCaption"] == null ? "All day event" : table["AllDayEventCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("AllDayEventCaption");
					return;
				}
				table["AllDayEventCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of the reminder checkbox.
		/// </summary>
		public string ReminderCaption
		{
			get{ return (string)(table["ReminderCaption"] == null ? "Reminder" : table["ReminderCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("ReminderCaption");
					return;
				}
				table["ReminderCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of the details group box.
		/// </summary>
		public string DetailsCaption
		{
			get{ return (string)(table["DetailsCaption"] == null ? "Details" : table["DetailsCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("DetailsCaption");
					return;
				}
				table["DetailsCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of the contacts group box.
		/// </summary>
		public string ContactsCaption
		{
			get{ return (string)(table["ContactsCaption"] == null ? "Contacts" : table["ContactsCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("ContactsCaption");
					return;
				}
				table["ContactsCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of today radio button.
		/// </summary>
		public string TodayCaption
		{
			get{ return (string)(table["TodayCaption"] == null ? "Today" : table["TodayCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("TodayCaption");
					return;
				}
				table["TodayCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of the location input control.
		/// </summary>
		public string LocationCaption
		{
			get{ return (string)(table["LocationCaption"] == null ? "Location:" : table["LocationCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("LocationCaption");
					return;
				}
				table["LocationCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of the pattern input control.
		/// </summary>
		public string PatternCaption
		{
			get{ return (string)(table["PatternCaption"] == null ? "Pattern" : table["PatternCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("PatternCaption");
					return;
				}
				table["PatternCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of the range group box.
		/// </summary>
		public string RangeCaption
		{
			get{ return (string)(table["RangeCaption"] == null ? "Range of recurrence" : table["RangeCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("RangeCaption");
					return;
				}
				table["RangeCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of the time of the item caption.
		/// </summary>
		public string TimeCaption
		{
			get{ return (string)(table["TimeCaption"] == null ? "Time" : table["TimeCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("TimeCaption");
					return;
				}
				table["TimeCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of every label.
		/// </summary>
		public string EveryCaption
		{
			get{ return (string)(table["EveryCaption"] == null ? "every" : table["EveryCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("EveryCaption");
					return;
				}
				table["EveryCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of 'of every' label.
		/// </summary>
		public string OfEveryCaption
		{
			get{ return (string)(table["OfEveryCaption"] == null ? "of every" : table["OfEveryCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("OfEveryCaption");
					return;
				}
				table["OfEveryCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of start label.
		/// </summary>
		public string StartCaption
		{
			get{ return (string)(table["StartCaption"] == null ? "Start" : table["StartCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("StartCaption");
					return;
				}
				table["StartCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of no end caption.
		/// </summary>
		public string NoEndCaption
		{
			get{ return (string)(table["NoEndCaption"] == null ? "No end date" : table["NoEndCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("NoEndCaption");
					return;
				}
				table["NoEndCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of end after label.
		/// </summary>
		public string EndAfterCaption
		{
			get{ return (string)(table["EndAfterCaption"] == null ? "End after" : table["EndAfterCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("EndAfterCaption");
					return;
				}
				table["EndAfterCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of end date label.
		/// </summary>
		public string EndDateCaption
		{
			get{ return (string)(table["EndDateCaption"] == null ? "End by" : table["EndDateCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("EndDateCaption");
					return;
				}
				table["EndDateCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of the save button.
		/// </summary>
		public string SaveButtonCaption
		{
			get{ return (string)(table["SaveButtonCaption"] == null ? "Save" : table["SaveButtonCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("SaveButtonCaption");
					return;
				}
				table["SaveButtonCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of the options button.
		/// </summary>
		public string OptionsButtonCaption
		{
			get{ return (string)(table["OptionsButtonCaption"] == null ? "Options >>" : table["OptionsButtonCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("OptionsButtonCaption");
					return;
				}
				table["OptionsButtonCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of the OK button.
		/// </summary>
		public string OKButtonCaption
		{
			get{ return (string)(table["OKButtonCaption"] == null ? "OK" : table["OKButtonCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("OKButtonCaption");
					return;
				}
				table["OKButtonCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of the remove button.
		/// </summary>
		public string RemoveButtonCaption
		{
			get{ return (string)(table["RemoveButtonCaption"] == null ? "Remove" : table["RemoveButtonCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("RemoveButtonCaption");
					return;
				}
				table["RemoveButtonCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of the cancel button.
		/// </summary>
		public string CancelButtonCaption
		{
			get{ return (string)(table["CancelButtonCaption"] == null ? "Cancel" : table["CancelButtonCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("CancelButtonCaption");
					return;
				}
				table["CancelButtonCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of the recurrence button.
		/// </summary>
		public string RecurrenceButtonCaption
		{
			get{ return (string)(table["RecurrenceButtonCaption"] == null ? "Recurrence..." : table["RecurrenceButtonCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("RecurrenceButtonCaption");
					return;
				}
				table["RecurrenceButtonCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of the delete button.
		/// </summary>
		public string DeleteButtonCaption
		{
			get{ return (string)(table["DeleteButtonCaption"] == null ? "Delete" : table["DeleteButtonCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("DeleteButtonCaption");
					return;
				}
				table["DeleteButtonCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the seconds value.
		/// </summary>
		public string SecondsValue
		{
			get{ return (string)(table["SecondsValue"] == null ? "second(s)" : table["SecondsValue"]); }
			set
			{
				if(value == "")
				{
					table.Remove("SecondsValue");
					return;
				}
				table["SecondsValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the minute value.
		/// </summary>
		public string MinuteValue
		{
			get{ return (string)(table["MinuteValue"] == null ? "minute" : table["MinuteValue"]); }
			set
			{
				if(value == "")
				{
					table.Remove("MinuteValue");
					return;
				}
				table["MinuteValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the minutes value.
		/// </summary>
		public string MinutesValue
		{
			get{ return (string)(table["MinutesValue"] == null ? "minute(s)" : table["MinutesValue"]); }
			set
			{
				if(value == "")
				{
					table.Remove("MinutesValue");
					return;
				}
				table["MinutesValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the hour value.
		/// </summary>
		public string HourValue
		{
			get{ return (string)(table["HourValue"] == null ? "hour" : table["HourValue"]); }
			set
			{
				if(value == "")
				{
					table.Remove("HourValue");
					return;
				}
				table["HourValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the hours value.
		/// </summary>
		public string HoursValue
		{
			get{ return (string)(table["HoursValue"] == null ? "hour(s)" : table["HoursValue"]); }
			set
			{
				if(value == "")
				{
					table.Remove("HoursValue");
					return;
				}
				table["HoursValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the day value.
		/// </summary>
		public string DayValue
		{
			get{ return (string)(table["DayValue"] == null ? "day" : table["DayValue"]); }
			set
			{
				if(value == "")
				{
					table.Remove("DayValue");
					return;
				}
				table["DayValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the days value.
		/// </summary>
		public string DaysValue
		{
			get{ return (string)(table["DaysValue"] == null ? "day(s)" : table["DaysValue"]); }
			set
			{
				if(value == "")
				{
					table.Remove("DaysValue");
					return;
				}
				table["DaysValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the week value.
		/// </summary>
		public string WeekValue
		{
			get{ return (string)(table["WeekValue"] == null ? "week" : table["WeekValue"]); }
			set
			{
				if(value == "")
				{
					table.Remove("WeekValue");
					return;
				}
				table["WeekValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the weeks value.
		/// </summary>
		public string WeeksValue
		{
			get{ return (string)(table["WeeksValue"] == null ? "week(s)" : table["WeeksValue"]); }
			set
			{
				if(value == "")
				{
					table.Remove("WeeksValue");
					return;
				}
				table["WeeksValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the month value.
		/// </summary>
		public string MonthValue
		{
			get{ return (string)(table["MonthValue"] == null ? "month" : table["MonthValue"]); }
			set
			{
				if(value == "")
				{
					table.Remove("MonthValue");
					return;
				}
				table["MonthValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the daily value.
		/// </summary>
		public string DailyValue
		{
			get{ return (string)(table["DailyValue"] == null ? "Daily" : table["DailyValue"]); }
			set
			{
				if(value == "")
				{
					table.Remove("DailyValue");
					return;
				}
				table["DailyValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the weekly value.
		/// </summary>
		public string WeeklyValue
		{
			get{ return (string)(table["WeeklyValue"] == null ? "Weekly" : table["WeeklyValue"]); }
			set
			{
				if(value == "")
				{
					table.Remove("WeeklyValue");
					return;
				}
				table["WeeklyValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the monthly value.
		/// </summary>
		public string MonthlyValue
		{
			get{ return (string)(table["MonthlyValue"] == null ? "Monthly" : table["MonthlyValue"]); }
			set
			{
				if(value == "")
				{
					table.Remove("MonthlyValue");
					return;
				}
				table["MonthlyValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the yearly value.
		/// </summary>
		public string YearlyValue
		{
			get{ return (string)(table["YearlyValue"] == null ? "Yearly" : table["YearlyValue"]); }
			set
			{
				if(value == "")
				{
					table.Remove("YearlyValue");
					return;
				}
				table["YearlyValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the interval value.
		/// </summary>
		public string IntervalValue
		{
			get{ return (string)(table["IntervalValue"] == null ? "Interval" : table["IntervalValue"]); }
			set
			{
				if(value == "")
				{
					table.Remove("IntervalValue");
					return;
				}
				table["IntervalValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the first value.
		/// </summary>
		public string FirstValue
		{
			get{ return (string)(table["FirstValue"] == null ? "first" : table["FirstValue"]); }
			set
			{
				if(value == "")
				{
					table.Remove("FirstValue");
					return;
				}
				table["FirstValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the second value.
		/// </summary>
		public string SecondValue
		{
			get{ return (string)(table["SecondValue"] == null ? "second" : table["SecondValue"]); }
			set
			{
				if(value == "")
				{
					table.Remove("SecondValue");
					return;
				}
				table["SecondValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the third value.
		/// </summary>
		public string ThirdValue
		{
			get{ return (string)(table["ThirdValue"] == null ? "third" : table["ThirdValue"]); }
			set
			{
				if(value == "")
				{
					table.Remove("ThirdValue");
					return;
				}
				table["ThirdValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the fourth value.
		/// </summary>
		public string FourthValue
		{
			get{ return (string)(table["FourthValue"] == null ? "fourth" : table["FourthValue"]); }
			set
			{
				if(value == "")
				{
					table.Remove("FourthValue");
					return;
				}
				table["FourthValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the last value.
		/// </summary>
		public string LastValue
		{
			get{ return (string)(table["LastValue"] == null ? "last" : table["LastValue"]); }
			set
			{
				if(value == "")
				{
					table.Remove("LastValue");
					return;
				}
				table["LastValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the weekend value.
		/// </summary>
		public string WeekendValue
		{
			get{ return (string)(table["WeekendValue"] == null ? "weekend day" : table["WeekendValue"]); }
			set
			{
				if(value == "")
				{
					table.Remove("WeekendValue");
					return;
				}
				table["WeekendValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the weekday value.
		/// </summary>
		public string WeekdayValue
		{
			get{ return (string)(table["WeekdayValue"] == null ? "weekday" : table["WeekdayValue"]); }
			set
			{
				if(value == "")
				{
					table.Remove("WeekdayValue");
					return;
				}
				table["WeekdayValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the recurrence daily one pattern.
		/// </summary>
		public string RecurrenceDailyOnePattern
		{
			// The default uses placeholder {0}, presumably for the day interval. An override is
			// returned unchecked, so it must keep placeholders that the formatting caller can
			// fill.
			get{ return (string)(table["RecurrenceDailyOnePattern"] == null ? "Every {0} day(s)" : table["RecurrenceDailyOnePattern"]); }
			set
			{
				if(value == "")
				{
					table.Remove("RecurrenceDailyOnePattern");
					return;
				}
				table["RecurrenceDailyOnePattern"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the recurrence daily two pattern.
		/// </summary>
		public string RecurrenceDailyTwoPattern
		{
			get{ return (string)(table["RecurrenceDailyTwoPattern"] == null ? "Every weekday" : table["RecurrenceDailyTwoPattern"]); }
			set
			{
				if(value == "")
				{
					table.Remove("RecurrenceDailyTwoPattern");
					return;
				}
				table["RecurrenceDailyTwoPattern"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the recurrence daily three pattern.
		/// </summary>
		public string RecurrenceDailyThreePattern
		{
			get{ return (string)(table["RecurrenceDailyThreePattern"] == null ? "Every weekend day" : table["RecurrenceDailyThreePattern"]); }
			set
			{
				if(value == "")
				{
					table.Remove("RecurrenceDailyThreePattern");
					return;
				}
				table["RecurrenceDailyThreePattern"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the recurrence daily four pattern.
		/// </summary>
		public string RecurrenceDailyFourPattern
		{
			// The default text uses only index {1}, not {0}. An override that must keep working
			// should use the same argument indices as the formatting caller.
			get{ return (string)(table["RecurrenceDailyFourPattern"] == null ? "Every {1} week day(s)" : table["RecurrenceDailyFourPattern"]); }
			set
			{
				if(value == "")
				{
					table.Remove("RecurrenceDailyFourPattern");
					return;
				}
				table["RecurrenceDailyFourPattern"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the recurrence weekly one pattern.
		/// </summary>
		public string RecurrenceWeeklyOnePattern
		{
			// Two placeholders: {0} is the week count, and {1} is presumably the list of week
			// days, which RecurrenceWeeklyTwoPattern ("and") helps to join.
			get{ return (string)(table["RecurrenceWeeklyOnePattern"] == null ? "Recurs every {0} week(s) on {1}" : table["RecurrenceWeeklyOnePattern"]); }
			set
			{
				if(value == "")
				{
					table.Remove("RecurrenceWeeklyOnePattern");
					return;
				}
				table["RecurrenceWeeklyOnePattern"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the recurrence weekly two pattern.
		/// </summary>
		public string RecurrenceWeeklyTwoPattern
		{
			get{ return (string)(table["RecurrenceWeeklyTwoPattern"] == null ? "and" : table["RecurrenceWeeklyTwoPattern"]); }
			set
			{
				if(value == "")
				{
					table.Remove("RecurrenceWeeklyTwoPattern");
					return;
				}
				table["RecurrenceWeeklyTwoPattern"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the recurrence monthly one pattern.
		/// </summary>
		public string RecurrenceMonthlyOnePattern
		{
			get{ return (string)(table["RecurrenceMonthlyOnePattern"] == null ? "Day {0} of every {1} month(s)" : table["RecurrenceMonthlyOnePattern"]); }
			set
			{
				if(value == "")
				{
					table.Remove("RecurrenceMonthlyOnePattern");
					return;
				}
				table["RecurrenceMonthlyOnePattern"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the recurrence monthly two pattern.
		/// </summary>
		public string RecurrenceMonthlyTwoPattern
		{
			// Three placeholders are used in the order {0} {1} {2}. Reordering them in a
			// translation is allowed by composite formatting, as long as each index is kept.
			get{ return (string)(table["RecurrenceMonthlyTwoPattern"] == null ? "The {0} {1} of every {2} month(s)" : table["RecurrenceMonthlyTwoPattern"]); }
			set
			{
				if(value == "")
				{
					table.Remove("RecurrenceMonthlyTwoPattern");
					return;
				}
				table["RecurrenceMonthlyTwoPattern"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the recurrence yearly one pattern.
		/// </summary>
		public string RecurrenceYearlyOnePattern
		{
			get{ return (string)(table["RecurrenceYearlyOnePattern"] == null ? "Every {0} {1}" : table["RecurrenceYearlyOnePattern"]); }
			set
			{
				if(value == "")
				{
					table.Remove("RecurrenceYearlyOnePattern");
					return;
				}
				table["RecurrenceYearlyOnePattern"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the recurrence yearly two pattern.
		/// </summary>
		public string RecurrenceYearlyTwoPattern
		{
			// As with the monthly pattern, an override may move {0}, {1} and {2}. However,
			// dropping an index loses that value, and an index above 2 makes formatting throw
			// FormatException.
			get{ return (string)(table["RecurrenceYearlyTwoPattern"] == null ? "The {0} {1} of {2}" : table["RecurrenceYearlyTwoPattern"]); }
			set
			{
				if(value == "")
				{
					table.Remove("RecurrenceYearlyTwoPattern");
					return;
				}
				table["RecurrenceYearlyTwoPattern"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the recurrence interval pattern.
		/// </summary>
		public string RecurrenceIntervalPattern
		{
			get{ return (string)(table["RecurrenceIntervalPattern"] == null ? "Recurs every {0} {1}" : table["RecurrenceIntervalPattern"]); }
			set
			{
				if(value == "")
				{
					table.Remove("RecurrenceIntervalPattern");
					return;
				}
				table["RecurrenceIntervalPattern"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the recurrence start date pattern.
		/// </summary>
		public string RecurrenceStartDatePattern
		{
			// In a custom date format, "/" stands for the current culture's date separator, not a
			// literal slash. For day 5 of month 3, this gives "Beginning on 05/03/" plus the year
			// with the invariant culture, and "05.03." plus the year under a culture whose
			// separator is ".".
			get{ return (string)(table["RecurrenceStartDatePattern"] == null ? "Beginning on {0:dd/MM/yyyy}" : table["RecurrenceStartDatePattern"]); }
			set
			{
				if(value == "")
				{
					table.Remove("RecurrenceStartDatePattern");
					return;
				}
				table["RecurrenceStartDatePattern"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the recurrence end date pattern.
		/// </summary>
		public string RecurrenceEndDatePattern
		{
			// The format is the same as in RecurrenceStartDatePattern, so both dates follow the
			// same culture separator rule.
			get{ return (string)(table["RecurrenceEndDatePattern"] == null ? "ending on {0:dd/MM/yyyy}" : table["RecurrenceEndDatePattern"]); }
			set
			{
				if(value == "")
				{
					table.Remove("RecurrenceEndDatePattern");
					return;
				}
				table["RecurrenceEndDatePattern"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the recurrence time one pattern.
		/// </summary>
		public string RecurrenceTimeOnePattern
		{
			// "hh" is the 12-hour clock with a leading zero, and "tt" is the AM/PM designator. For
			// 14:30 this gives "02:30 PM" in en-US. "tt" yields an empty string in cultures
			// without designators, which can leave an ambiguous hour.
			get{ return (string)(table["RecurrenceTimeOnePattern"] == null ? "occuring at {0:hh:mm tt} every day" : table["RecurrenceTimeOnePattern"]); }
			set
			{
				if(value == "")
				{
					table.Remove("RecurrenceTimeOnePattern");
					return;
				}
				table["RecurrenceTimeOnePattern"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the recurrence time two pattern.
		/// </summary>
		public string RecurrenceTimeTwoPattern
		{
			// Uses the same 12-hour "hh:mm tt" format as RecurrenceTimeOnePattern.
			get{ return (string)(table["RecurrenceTimeTwoPattern"] == null ? "occuring till {0:hh:mm tt} every day" : table["RecurrenceTimeTwoPattern"]); }
			set
			{
				if(value == "")
				{
					table.Remove("RecurrenceTimeTwoPattern");
					return;
				}
				table["RecurrenceTimeTwoPattern"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the pattern that appends the end-date and time-of-day parts to the
		/// description of a recurrence; {0} receives the part.
		/// </summary>
		public string RecurrenceStringPattern
		{
			get{ return (string)(table["RecurrenceStringPattern"] == null ? ", {0}" : table["RecurrenceStringPattern"]); }
			set
			{
				if(value == "")
				{
					table.Remove("RecurrenceStringPattern");
					return;
				}
				table["RecurrenceStringPattern"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the duration caption.
		/// </summary>
		public string DurationCaption
		{
			get{ return (string)(table["DurationCaption"] == null ? "Duration" : table["DurationCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("DurationCaption");
					return;
				}
				table["DurationCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the end caption.
		/// </summary>
		public string EndCaption
		{
			get{ return (string)(table["EndCaption"] == null ? "End" : table["EndCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("EndCaption");
					return;
				}
				table["EndCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the days caption.
		/// </summary>
		public string DaysCaption
		{
			get{ return (string)(table["DaysCaption"] == null ? "Days" : table["DaysCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("DaysCaption");
					return;
				}
				table["DaysCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the hours caption.
		/// </summary>
		public string HoursCaption
		{
			get{ return (string)(table["HoursCaption"] == null ? "Hours" : table["HoursCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("HoursCaption");
					return;
				}
				table["HoursCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the minutes caption.
		/// </summary>
		public string MinutesCaption
		{
			get{ return (string)(table["MinutesCaption"] == null ? "Minutes" : table["MinutesCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("MinutesCaption");
					return;
				}
				table["MinutesCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the seconds caption.
		/// </summary>
		public string SecondsCaption
		{
			get{ return (string)(table["SecondsCaption"] == null ? "Seconds" : table["SecondsCaption"]); }
			set
			{
				if(value == "")
				{
					table.Remove("SecondsCaption");
					return;
				}
				table["SecondsCaption"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the months value.
		/// </summary>
		public string MonthsValue
		{
			get{ return (string)(table["MonthsValue"] == null ? "month(s)" : table["MonthsValue"]); }
			set
			{
				if(value == "")
				{
					table.Remove("MonthsValue");
					return;
				}
				table["MonthsValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the occurrences value.
		/// </summary>
		public string OccurrencesValue
		{
			get{ return (string)(table["OccurrencesValue"] == null ? "occurrence(s)" : table["OccurrencesValue"]); }
			set
			{
				if(value == "")
				{
					table.Remove("OccurrencesValue");
					return;
				}
				table["OccurrencesValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the recur every value.
		/// </summary>
		public string RecurEveryValue
		{
			get{ return (string)(table["RecurEveryValue"] == null ? "Recur every" : table["RecurEveryValue"]); }
			set
			{
				if(value == "")
				{
					table.Remove("RecurEveryValue");
					return;
				}
				table["RecurEveryValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the weeks on value.
		/// </summary>
		public string WeeksOnValue
		{
			get{ return (string)(table["WeeksOnValue"] == null ? "week(s) on" : table["WeeksOnValue"]); }
			set
			{
				if(value == "")
				{
					table.Remove("WeeksOnValue");
					return;
				}
				table["WeeksOnValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the every weekday value.
		/// </summary>
		public string EveryWeekdayValue
		{
			get{ return (string)(table["EveryWeekdayValue"] == null ? "Every weekday" : table["EveryWeekdayValue"]); }
			set
			{
				if(value == "")
				{
					table.Remove("EveryWeekdayValue");
					return;
				}
				table["EveryWeekdayValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the every weekend value.
		/// </summary>
		public string EveryWeekendValue
		{
			get{ return (string)(table["EveryWeekendValue"] == null ? "Every weekend day" : table["EveryWeekendValue"]); }
			set
			{
				if(value == "")
				{
					table.Remove("EveryWeekendValue");
					return;
				}
				table["EveryWeekendValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the the value.
		/// </summary>
		public string TheValue
		{
			get{ return (string)(table["TheValue"] == null ? "The" : table["TheValue"]); }
			set
			{
				if(value == "")
				{
					table.Remove("TheValue");
					return;
				}
				table["TheValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the invalid recurrence interval header.
		/// </summary>
		public string InvalidRecurrenceIntervalHeader
		{
			get{ return (string)(table["InvalidRecurrenceIntervalHeader"] == null ? "Validation" : table["InvalidRecurrenceIntervalHeader"]); }
			set
			{
				if(value == "")
				{
					table.Remove("InvalidRecurrenceIntervalHeader");
					return;
				}
				table["InvalidRecurrenceIntervalHeader"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the invalid recurrence interval message.
		/// </summary>
		public string InvalidRecurrenceIntervalMessage
		{
			// Like every other property, the message is a plain string with no placeholders, so it
			// can be replaced freely.
			get{ return (string)(table["InvalidRecurrenceIntervalMessage"] == null ? "The recurrence interval exceeds from the item's duration" : table["InvalidRecurrenceIntervalMessage"]); }
			set
			{
				if(value == "")
				{
					table.Remove("InvalidRecurrenceIntervalMessage");
					return;
				}
				table["InvalidRecurrenceIntervalMessage"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the confirm recurrence remove header.
		/// </summary>
		public string ConfirmRecurrenceRemoveHeader
		{
			get{ return (string)(table["ConfirmRecurrenceRemoveHeader"] == null ? "Confirm" : table["ConfirmRecurrenceRemoveHeader"]); }
			set
			{
				if(value == "")
				{
					table.Remove("ConfirmRecurrenceRemoveHeader");
					return;
				}
				table["ConfirmRecurrenceRemoveHeader"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the confirm recurrence remove message.
		/// </summary>
		public string ConfirmRecurrenceRemoveMessage
		{
			get{ return (string)(table["ConfirmRecurrenceRemoveMessage"] == null ? "Are you sure you want to remove the item's recurrence?" : table["ConfirmRecurrenceRemoveMessage"]); }
			set
			{
				if(value == "")
				{
					table.Remove("ConfirmRecurrenceRemoveMessage");
					return;
				}
				table["ConfirmRecurrenceRemoveMessage"] = value;
			}
		}

		/// <summary>
		/// True once any key is in the table. A null assignment stores a key whose getter still
		/// returns the default, so it counts here too. After a LoadFromXml of a file written by
		/// SaveToXml, this is true even if every value equals its default, because saved defaults
		/// come back as overrides.
		/// </summary>
		internal bool ShouldSerialize()
		{
			return table.Count > 0;
		}
		/// <summary>
		/// Saves the localization information to specified file.
		/// </summary>
		/// <param name="fileName">File name to use for saving the localization info.</param>
		public void SaveToXml(string fileName)
		{
			XmlDocument doc = new XmlDocument();
			// The declaration must be appended before SaveToXml adds the root element, because an
			// XML declaration is only valid as the first node.
			XmlNode xdc = doc.CreateXmlDeclaration("1.0", null, null);
			((XmlDeclaration)xdc).Encoding = "UTF-8";
			doc.AppendChild(xdc);
			SaveToXml(doc);

			// The file is written with the declaration's UTF-8 encoding, which lets non-ASCII
			// translations round-trip.
			doc.Save(fileName);
		}

		/// <summary>
		/// Saves the localization information to specified document.
		/// </summary>
		/// <param name="document">Document to use for saving the localization info.</param>
		public void SaveToXml(XmlDocument document)
		{
			// An XmlDocument allows only one document element, so appending a second root to a
			// document that already has one throws. The passed document must not yet have a root.
			XmlElement rootNode = document.CreateElement("LocalizationInfo");
			document.AppendChild(rootNode);

			// Values are read through the public getters, so a field with no override is written
			// out with its English default text. The resulting file always holds one element per
			// property. Loading it stores all of them as explicit overrides.
			XmlElementCreate(NewFormHeader, "newFormHeader", rootNode, document);
			XmlElementCreate(EditFormHeader, "editFormHeader", rootNode, document);
			XmlElementCreate(NewRecurrenceFormHeader, "newRecurrenceFormHeader", rootNode, document);
			XmlElementCreate(EditRecurrenceFormHeader, "editRecurrenceFormHeader", rootNode, document);
			XmlElementCreate(TaskFormHeader, "taskFormHeader", rootNode, document);
			XmlElementCreate(TaskPriorityLow, "taskPriorityLow", rootNode, document);
			XmlElementCreate(TaskPriorityNormal, "taskPriorityNormal", rootNode, document);
			XmlElementCreate(TaskPriorityHigh, "taskPriorityHigh", rootNode, document);
			XmlElementCreate(TaskStatusNotStarted, "taskStatusNotStarted", rootNode, document);
			XmlElementCreate(TaskStatusInProgress, "taskStatusInProgress", rootNode, document);
			XmlElementCreate(TaskStatusCompleted, "taskStatusCompleted", rootNode, document);

			XmlElementCreate(TaskStatusWaiting, "taskStatusWaiting", rootNode, document);
			XmlElementCreate(TaskStatusDeferred, "taskStatusDeferred", rootNode, document);
			XmlElementCreate(PercentCompleteCaption, "percentCompleteCaption", rootNode, document);
			XmlElementCreate(DueDateCaption, "dueDateCaption", rootNode, document);
			XmlElementCreate(PriorityCaption, "priorityCaption", rootNode, document);
			XmlElementCreate(StartDateCaption, "startDateCaption", rootNode, document);
			XmlElementCreate(StatusCaption, "statusCaption", rootNode, document);
			XmlElementCreate(CueFormHeader, "cueFormHeader", rootNode, document);
			XmlElementCreate(DateCaption, "dateCaption", rootNode, document);
			XmlElementCreate(DatesCaption, "datesCaption", rootNode, document);
			XmlElementCreate(SubjectCaption, "subjectCaption", rootNode, document);
			XmlElementCreate(StartTimeCaption, "startTimeCaption", rootNode, document);
			XmlElementCreate(EndTimeCaption, "endTimeCaption", rootNode, document);

			XmlElementCreate(AllDayEventCaption, "allDayEventCaption", rootNode, document);
			XmlElementCreate(ReminderCaption, "reminderCaption", rootNode, document);
			XmlElementCreate(DetailsCaption, "detailsCaption", rootNode, document);
			XmlElementCreate(ContactsCaption, "contactsCaption", rootNode, document);
			XmlElementCreate(TodayCaption, "todayCaption", rootNode, document);
			XmlElementCreate(LocationCaption, "locationCaption", rootNode, document);
			XmlElementCreate(PatternCaption, "patternCaption", rootNode, document);
			XmlElementCreate(RangeCaption, "rangeCaption", rootNode, document);
			XmlElementCreate(TimeCaption, "timeCaption", rootNode, document);
			XmlElementCreate(EveryCaption, "everyCaption", rootNode, document);
			XmlElementCreate(OfEveryCaption, "ofEveryCaption", rootNode, document);
			XmlElementCreate(StartCaption, "startCaption", rootNode, document);

			XmlElementCreate(NoEndCaption, "noEndCaption", rootNode, document);
			XmlElementCreate(EndAfterCaption, "endAfterCaption", rootNode, document);
			XmlElementCreate(EndDateCaption, "endDateCaption", rootNode, document);
			XmlElementCreate(SaveButtonCaption, "saveButtonCaption", rootNode, document);
			XmlElementCreate(OptionsButtonCaption, "optionsButtonCaption", rootNode, document);
			XmlElementCreate(OKButtonCaption, "okButtonCaption", rootNode, document);
			XmlElementCreate(RemoveButtonCaption, "removeButtonCaption", rootNode, document);
			XmlElementCreate(CancelButtonCaption, "cancelButtonCaption", rootNode, document);
			XmlElementCreate(RecurrenceButtonCaption, "recurrenceButtonCaption", rootNode, document);
			XmlElementCreate(DeleteButtonCaption, "deleteButtonCaption", rootNode, document);
			XmlElementCreate(SecondsValue, "secondsValue", rootNode, document);
			XmlElementCreate(MinuteValue, "minuteValue", rootNode, document);
			XmlElementCreate(MinutesValue, "minutesValue", rootNode, document);
			XmlElementCreate(HourValue, "hourValue", rootNode, document);
			XmlElementCreate(HoursValue, "hoursValue", rootNode, document);

			XmlElementCreate(DayValue, "dayValue", rootNode, document);
			XmlElementCreate(DaysValue, "daysValue", rootNode, document);
			XmlElementCreate(WeekValue, "weekValue", rootNode, document);
			XmlElementCreate(WeeksValue, "weeksValue", rootNode, document);
			XmlElementCreate(MonthValue, "monthValue", rootNode, document);
			XmlElementCreate(DailyValue, "dailyValue", rootNode, document);
			XmlElementCreate(WeeklyValue, "weeklyValue", rootNode, document);
			XmlElementCreate(MonthlyValue, "monthlyValue", rootNode, document);
			XmlElementCreate(YearlyValue, "yearlyValue", rootNode, document);
			XmlElementCreate(IntervalValue, "intervalValue", rootNode, document);
			XmlElementCreate(FirstValue, "firstValue", rootNode, document);
			XmlElementCreate(SecondValue, "secondValue", rootNode, document);
			XmlElementCreate(ThirdValue, "thirdValue", rootNode, document);
			XmlElementCreate(FourthValue, "fourthValue", rootNode, document);

			XmlElementCreate(LastValue, "lastValue", rootNode, document);
			XmlElementCreate(WeekendValue, "weekendValue", rootNode, document);
			XmlElementCreate(WeekdayValue, "weekdayValue", rootNode, document);
			XmlElementCreate(RecurrenceDailyOnePattern, "recurrenceDailyOnePattern", rootNode, document);
			XmlElementCreate(RecurrenceDailyTwoPattern, "recurrenceDailyTwoPattern", rootNode, document);
			XmlElementCreate(RecurrenceDailyThreePattern, "recurrenceDailyThreePattern", rootNode, document);
			XmlElementCreate(RecurrenceDailyFourPattern, "recurrenceDailyFourPattern", rootNode, document);
			XmlElementCreate(RecurrenceWeeklyOnePattern, "recurrenceWeeklyOnePattern", rootNode, document);
			XmlElementCreate(RecurrenceWeeklyTwoPattern, "recurrenceWeeklyTwoPattern", rootNode, document);
			XmlElementCreate(RecurrenceMonthlyOnePattern, "recurrenceMonthlyOnePattern", rootNode, document);
			XmlElementCreate(RecurrenceMonthlyTwoPattern, "recurrenceMonthlyTwoPattern", rootNode, document);
			XmlElementCreate(RecurrenceYearlyOnePattern, "recurrenceYearlyOnePattern", rootNode, document);
			XmlElementCreate(RecurrenceYearlyTwoPattern, "recurrenceYearlyTwoPattern", rootNode, document);
			XmlElementCreate(RecurrenceIntervalPattern, "recurrenceIntervalPattern", rootNode, document);

			XmlElementCreate(RecurrenceStartDatePattern, "recurrenceStartDatePattern", rootNode, document);
			XmlElementCreate(RecurrenceEndDatePattern, "recurrenceEndDatePattern", rootNode, document);
			XmlElementCreate(RecurrenceTimeOnePattern, "recurrenceTimeOnePattern", rootNode, document);
			XmlElementCreate(RecurrenceTimeTwoPattern, "recurrenceTimeTwoPattern", rootNode, document);
			XmlElementCreate(DurationCaption, "durationCaption", rootNode, document);
			XmlElementCreate(EndCaption, "endCaption", rootNode, document);
			XmlElementCreate(DaysCaption, "daysCaption", rootNode, document);
			XmlElementCreate(HoursCaption, "hoursCaption", rootNode, document);
			XmlElementCreate(MinutesCaption, "minutesCaption", rootNode, document);
			XmlElementCreate(SecondsCaption, "secondsCaption", rootNode, document);
			XmlElementCreate(MonthsValue, "monthsValue", rootNode, document);

			XmlElementCreate(RecurEveryValue, "recurEveryValue", rootNode, document);
			XmlElementCreate(OccurrencesValue, "occurrencesValue", rootNode, document);
			XmlElementCreate(WeeksOnValue, "weeksOnValue", rootNode, document);
			XmlElementCreate(EveryWeekdayValue, "everyWeekdayValue", rootNode, document);
			XmlElementCreate(EveryWeekendValue, "everyWeekendValue", rootNode, document);
			XmlElementCreate(TheValue, "theValue", rootNode, document);
			XmlElementCreate(InvalidRecurrenceIntervalHeader, "invalidRecurrenceIntervalHeader", rootNode, document);
			XmlElementCreate(InvalidRecurrenceIntervalMessage, "invalidRecurrenceIntervalMessage", rootNode, document);
			XmlElementCreate(ConfirmRecurrenceRemoveHeader, "confirmRecurrenceRemoveHeader", rootNode, document);
			XmlElementCreate(ConfirmRecurrenceRemoveMessage, "confirmRecurrenceRemoveMessage", rootNode, document);
		}

		/// <summary>
		/// Loads localization information from specified file.
		/// </summary>
		/// <param name="fileName">A name of the file to use for loading the localization info.</param>
		public void LoadFromXml(string fileName)
		{
			XmlDocument doc = new XmlDocument();
			// Parse and I/O errors from XmlDocument.Load propagate to the caller. In that case no
			// property has been changed yet, because the assignments happen only in the overload
			// below.
			doc.Load(fileName);
			LoadFromXml(doc);
		}

		/// <summary>
		/// Loads localization information from specified document.
		/// </summary>
		/// <param name="document">A document to use for loading the localization info.</param>
		public void LoadFromXml(XmlDocument document)
		{
			// The root is looked up by element name, and every field is then read from under it.
			// If the root is absent, each lookup below is made against a null parent; what happens
			// then depends on ScheduleHelpers.SelectSingleElement.
			XmlElement root = ScheduleHelpers.SelectSingleElement(document, "LocalizationInfo");

			// Every property is assigned, so loading replaces the whole set, not just the fields
			// present in the document. A missing or empty element yields "", which the setter
			// treats as a reset. Any earlier override without an element in the document therefore
			// reverts to its English default. The element names must match those written by
			// SaveToXml(XmlDocument).
			NewFormHeader = XmlElementText("newFormHeader", root);
			EditFormHeader = XmlElementText("editFormHeader", root);
			NewRecurrenceFormHeader = XmlElementText("newRecurrenceFormHeader", root);
			EditRecurrenceFormHeader = XmlElementText("editRecurrenceFormHeader", root);
			TaskFormHeader = XmlElementText("taskFormHeader", root);
			TaskPriorityLow = XmlElementText("taskPriorityLow", root);
			TaskPriorityNormal = XmlElementText("taskPriorityNormal", root);
			TaskPriorityHigh = XmlElementText("taskPriorityHigh", root);
			TaskStatusNotStarted = XmlElementText("taskStatusNotStarted", root);
			TaskStatusInProgress = XmlElementText("taskStatusInProgress", root);
			TaskStatusCompleted = XmlElementText("taskStatusCompleted", root);

			TaskStatusWaiting = XmlElementText("taskStatusWaiting", root);
			TaskStatusDeferred = XmlElementText("taskStatusDeferred", root);
			PercentCompleteCaption = XmlElementText("percentCompleteCaption", root);
			DueDateCaption = XmlElementText("dueDateCaption", root);
			PriorityCaption = XmlElementText("priorityCaption", root);
			StartDateCaption = XmlElementText("startDateCaption", root);
			StatusCaption = XmlElementText("statusCaption", root);
			CueFormHeader = XmlElementText("cueFormHeader", root);
			DateCaption = XmlElementText("dateCaption", root);
			DatesCaption = XmlElementText("datesCaption", root);
			SubjectCaption = XmlElementText("subjectCaption", root);
			StartTimeCaption = XmlElementText("startTimeCaption", root);
			EndTimeCaption = XmlElementText("endTimeCaption", root);

			AllDayEventCaption = XmlElementText("allDayEventCaption", root);
			ReminderCaption = XmlElementText("reminderCaption", root);
			DetailsCaption = XmlElementText("detailsCaption", root);
			ContactsCaption = XmlElementText("contactsCaption", root);
			TodayCaption = XmlElementText("todayCaption", root);
			LocationCaption = XmlElementText("locationCaption", root);
			PatternCaption = XmlElementText("patternCaption", root);
			RangeCaption = XmlElementText("rangeCaption", root);
			TimeCaption = XmlElementText("timeCaption", root);
			EveryCaption = XmlElementText("everyCaption", root);
			OfEveryCaption = XmlElementText("ofEveryCaption", root);
			StartCaption = XmlElementText("startCaption", root);

			NoEndCaption = XmlElementText("noEndCaption", root);
			EndAfterCaption = XmlElementText("endAfterCaption", root);
			EndDateCaption = XmlElementText("endDateCaption", root);
			SaveButtonCaption = XmlElementText("saveButtonCaption", root);
			OptionsButtonCaption = XmlElementText("optionsButtonCaption", root);
			OKButtonCaption = XmlElementText("okButtonCaption", root);
			RemoveButtonCaption = XmlElementText("removeButtonCaption", root);
			CancelButtonCaption = XmlElementText("cancelButtonCaption", root);
			RecurrenceButtonCaption = XmlElementText("recurrenceButtonCaption", root);
			DeleteButtonCaption = XmlElementText("deleteButtonCaption", root);
			SecondsValue = XmlElementText("secondsValue", root);
			MinuteValue = XmlElementText("minuteValue", root);
			MinutesValue = XmlElementText("minutesValue", root);
			HourValue = XmlElementText("hourValue", root);
			HoursValue = XmlElementText("hoursValue", root);

			DayValue = XmlElementText("dayValue", root);
			DaysValue = XmlElementText("daysValue", root);
			WeekValue = XmlElementText("weekValue", root);
			WeeksValue = XmlElementText("weeksValue", root);
			MonthValue = XmlElementText("monthValue", root);
			DailyValue = XmlElementText("dailyValue", root);
			WeeklyValue = XmlElementText("weeklyValue", root);
			MonthlyValue = XmlElementText("monthlyValue", root);
			YearlyValue = XmlElementText("yearlyValue", root);
			IntervalValue = XmlElementText("intervalValue", root);
			FirstValue = XmlElementText("firstValue", root);
			SecondValue = XmlElementText("secondValue", root);
			ThirdValue = XmlElementText("thirdValue", root);
			FourthValue = XmlElementText("fourthValue", root);

			LastValue = XmlElementText("lastValue", root);
			WeekendValue = XmlElementText("weekendValue", root);
			WeekdayValue = XmlElementText("weekdayValue", root);
			RecurrenceDailyOnePattern = XmlElementText("recurrenceDailyOnePattern", root);
			RecurrenceDailyTwoPattern = XmlElementText("recurrenceDailyTwoPattern", root);
			RecurrenceDailyThreePattern = XmlElementText("recurrenceDailyThreePattern", root);
			RecurrenceDailyFourPattern = XmlElementText("recurrenceDailyFourPattern", root);
			RecurrenceWeeklyOnePattern = XmlElementText("recurrenceWeeklyOnePattern", root);
			RecurrenceWeeklyTwoPattern = XmlElementText("recurrenceWeeklyTwoPattern", root);
			RecurrenceMonthlyOnePattern = XmlElementText("recurrenceMonthlyOnePattern", root);
			RecurrenceMonthlyTwoPattern = XmlElementText("recurrenceMonthlyTwoPattern", root);
			RecurrenceYearlyOnePattern = XmlElementText("recurrenceYearlyOnePattern", root);
			RecurrenceYearlyTwoPattern = XmlElementText("recurrenceYearlyTwoPattern", root);
			RecurrenceIntervalPattern = XmlElementText("recurrenceIntervalPattern", root);

			RecurrenceStartDatePattern = XmlElementText("recurrenceStartDatePattern", root);
			RecurrenceEndDatePattern = XmlElementText("recurrenceEndDatePattern", root);
			RecurrenceTimeOnePattern = XmlElementText("recurrenceTimeOnePattern", root);
			RecurrenceTimeTwoPattern = XmlElementText("recurrenceTimeTwoPattern", root);
			DurationCaption = XmlElementText("durationCaption", root);
			EndCaption = XmlElementText("endCaption", root);
			DaysCaption = XmlElementText("daysCaption", root);
			HoursCaption = XmlElementText("hoursCaption", root);
			MinutesCaption = XmlElementText("minutesCaption", root);
			SecondsCaption = XmlElementText("secondsCaption", root);
			MonthsValue = XmlElementText("monthsValue", root);

			RecurEveryValue = XmlElementText("recurEveryValue", root);
			OccurrencesValue = XmlElementText("occurrencesValue", root);
			WeeksOnValue = XmlElementText("weeksOnValue", root);
			EveryWeekdayValue = XmlElementText("everyWeekdayValue", root);
			EveryWeekendValue = XmlElementText("everyWeekendValue", root);
			TheValue = XmlElementText("theValue", root);
			InvalidRecurrenceIntervalHeader = XmlElementText("invalidRecurrenceIntervalHeader", root);
			InvalidRecurrenceIntervalMessage = XmlElementText("invalidRecurrenceIntervalMessage", root);
			ConfirmRecurrenceRemoveHeader = XmlElementText("confirmRecurrenceRemoveHeader", root);
			ConfirmRecurrenceRemoveMessage = XmlElementText("confirmRecurrenceRemoveMessage", root);
		}

		/// <summary>
		/// Creates one child element whose text is the value and appends it in call order. The
		/// order of the calls therefore fixes the element order in the saved file.
		/// </summary>
		XmlElement XmlElementCreate(string val, string nname, XmlElement parent, XmlDocument doc)
		{
			XmlElement node = doc.CreateElement(nname);
			// Setting InnerText escapes markup characters, so texts such as "Options >>" are
			// stored as character data, not as elements.
			node.InnerText = val;
			parent.AppendChild(node);
			return node;
		}

		string XmlElementText(string nname, XmlElement parent)
		{
			XmlElement node = ScheduleHelpers.SelectSingleElement(parent, nname);
			// A missing element maps to "" rather than null, because "" is the value every setter
			// treats as "clear the override". A null would instead be stored as an entry.
			if (node == null)
				return "";
			return node.InnerText;
		}
	}
}
