using System;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Specifies the repetition patterns available in a recurrently scheduled task.
	/// </summary>
	/// <seealso cref="Appointment.RecurrencePattern"/>
	/// <seealso cref="Task.RecurrencePattern"/>
	public enum RecurrencePattern
	{
		/// <summary>
		/// Tasks recur on daily basis. The exact repetition interval, that is the number 
		/// of days between two successive occurrences must be specified.
		/// </summary>
		Daily,
		/// <summary>
		/// Tasks recur on weekly basis. When the weekly repetition pattern is selected,
		/// the number of days the task recurs in, must be specified.
		/// </summary>		
		Weekly,
		/// <summary>
		/// The task recurs on monthly basis. Either the exact number of days separating the
		/// recurrences (ByDayNumber), or the recurrence pattern itself (ByDayType) must be specified.
		/// </summary>
		Monthly,
		/// <summary>
		/// The task recurs on yearly basis. Either the exact date of each recurrence anniversary
		/// (the SpecificDate value of the YearlyRecurrence enumeration) or the recurrence
		/// pattern (ByDayType of YearlyRecurrence) should be specified.
		/// </summary>		
		Yearly,
		/// <summary>
		/// The task recurs by a specified time interval in the given date period. The exact repetition period 
		/// must be specified.
		/// </summary>
		ByTimeInterval
	}

	/// <summary>
	/// Helps to distinguish the different kinds of recurrence objects. See the 
	/// RecurrenceState property of appointments and tasks.
	/// </summary>
	public enum RecurrenceState
	{
		/// <summary>
		/// The object is not recurrent.
		/// </summary>
		None,

		/// <summary>
		/// The object is an occurrence of a recurrent appointment or task.
		/// </summary>
		Occurrence,

		/// <summary>
		/// The object is an exception, that is a changed occurrence, of a recurrent object.
		/// </summary>
		Exception,

		/// <summary>
		/// The object is the master or the parent object of a series of recurrent objects.
		/// </summary>
		Master
	}

	/// <summary>
	/// Represents the daily recurrence tactics supported.
	/// </summary>
	/// <seealso cref="Appointment.DailyRecurrencePattern"/>
	/// <seealso cref="Task.DailyRecurrencePattern"/>
	public enum DailyRecurrence
	{
		/// <summary>
		/// Appointments and tasks recur by a given interval of days. The interval must
		/// be specified.
		/// </summary>
		ByDayInterval,
		/// <summary>
		/// Each occurrence is on a weekday (Monday to Friday).
		/// </summary>
		EveryWorkday,
		/// <summary>
		/// Each occurrence is on a weekend (Sunday or Saturday).
		/// </summary>
		EveryWeekend
	}

	/// <summary>
	/// Specifies the monthly repetition patterns.
	/// </summary>
	/// <seealso cref="Appointment.MonthlyRecurrencePattern"/>
	/// <seealso cref="Task.MonthlyRecurrencePattern"/>
	public enum MonthlyRecurrence
	{
		/// <summary>
		/// The tasks and appointments recur in a number of days, separating the
		/// neighbouring recurrences. The number of days must be specified.
		/// </summary>
		ByDayNumber,
		/// <summary>
		/// Each repetition occurs on a given day of the week.
		/// A day type must be specified, so that the scheduler identifies the exact day of
		/// a month, that triggers the reminders.
		/// </summary>
		ByDayType
	}

	/// <summary>
	/// Represents the yearly repetition patterns available for tasks and appointments.
	/// </summary>
	/// <seealso cref="Appointment.YearlyRecurrencePattern"/>
	/// <seealso cref="Task.YearlyRecurrencePattern"/>
	public enum YearlyRecurrence
	{
		/// <summary>
		/// Appointments and tasks recur on a given yearly basis - each year on the same date. 

		/// example: 25.12 - Christmas, every year. The exact date must be specified.
		/// </summary>
		SpecificDate,
		/// <summary>
		/// Appointments and tasks recur on a given anniversary date of the day of week ocurrence. 
		/// </summary>
		/// <example>
		/// Third Thursday of September, 2005 (MonthlyRecurrencePattern.ByDayType) is 
		/// exactly the same as Third Thursday of September, 2006 etc.
		/// </example>
		ByDayType
	}

	/// <summary>
	/// Specifies the available recurrence ending options.
	/// </summary>
	/// <seealso cref="Appointment.RecurrenceEndDate"/>
	/// <seealso cref="Task.RecurrenceEndDate"/>
	public enum RecurrenceEnd
	{
		/// <summary>
		/// The task or appointment will never end. This is the default value.
		/// If you want end the recurrence you have either explicitly get rid of the
		/// recurrence (see Recurrence.Reset() and Appointment.Recurrence) or set 
		/// a specific end (either by date or by number of occurrences).
		/// </summary>
		Never,
		/// <summary>
		/// The recurrence will end after a specified number of occurrences.
		/// </summary>
		NumOccurrences,
		/// <summary>
		/// The recurrence will end by given date or when the recurrence time
		/// exceeds the given date.
		/// </summary>
		EndDate
	}

	/// <summary>
	/// Represents the status of a task.
	/// </summary>
	public enum TaskStatus
	{
		/// <summary>
		/// Work on the task is not started.
		/// </summary>
		NotStarted,
		/// <summary>
		/// Work on the task is in progress.
		/// </summary>
		InProgress,
		/// <summary>
		/// The task has been accomplished.
		/// </summary>
		Completed,
		/// <summary>
		/// The task is waiting for another party to finish.
		/// </summary>
		WaitingOther,
		/// <summary>
		/// The task has been put on hold to be started or finished later.
		/// </summary>
		Deferred
	}

	/// <summary>
	/// Specifies the priority of a task.
	/// </summary>
	public enum TaskPriority
	{
		/// <summary>
		/// The task is a low priority one.
		/// </summary>
		Low,

		/// <summary>
		/// The task is a normla priority one.
		/// </summary>
		Normal,

		/// <summary>
		/// The task is a high priority one.
		/// </summary>
		High

	}

	/// <summary>
	/// Represents the nth occurrence of a time period in week or month grouping.
	/// </summary>
	/// <remarks>
	/// For example, the second Monday of a given month is the
	/// second occurrence of Monday grouped by month.
	/// </remarks>
	/// <seealso cref="Appointment.MonthlyRecurrencePattern"/>
	/// <seealso cref="Appointment.YearlyRecurrencePattern"/>
	/// <seealso cref="Task.MonthlyRecurrencePattern"/>
	/// <seealso cref="Task.YearlyRecurrencePattern"/>
	public enum Occurrence
	{
		/// <summary>
		/// The first occurrence of a time period.
		/// </summary>
		First,

		/// <summary>
		/// The second occurrence of a time period.
		/// </summary>
		Second,

		/// <summary>
		/// The third occurrence of a time period.
		/// </summary>
		Third,

		/// <summary>
		/// The fourth occurrence of a time period.
		/// </summary>
		Fourth,

		/// <summary>
		/// The last occurrence of a time period.
		/// </summary>
		Last
	}

	/// <summary>
	/// Describes the type of reminder notifications associated with an appointment.
	/// </summary>
	/// <seealso cref="Appointment.Reminder"/>
	public enum ReminderType
	{
		/// <summary>
		/// Exactly at the time the appointment starts.
		/// </summary>
		Exact,

		/// <summary>
		/// Prior to an appointment start.
		/// </summary>
		Leading
	}

}
