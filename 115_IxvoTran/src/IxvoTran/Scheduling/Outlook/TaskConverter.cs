/*
 * Converts tasks between the schedule's Task type and Outlook TaskItem objects, in both
 * directions. FromOutlook copies fields into a new Task and attaches a reminder typed Exact.
 * ToOutlook creates an item through the application given to the constructor and copies the fields
 * back. Priority travels as the SchedulePlusPriority string. Outgoing values come from
 * string-table entries, and incoming strings are read as numbers or as letters.
 */
using System;
using System.Text;
using Microsoft.Office.Interop.Outlook;
using IxvoTran.Scheduling;

namespace IxvoTran.Scheduling.Outlook
{
	internal class TaskConverter : Support.ItemMapper
	{
		private Microsoft.Office.Interop.Outlook.Application olApp;

		public TaskConverter (Microsoft.Office.Interop.Outlook.Application application)
		{
			// The application is required because ToOutlook creates every new item through it.
			if (application == null)
				throw new NullReferenceException (StringTable.GetString (1));

			this.olApp = application;
		}

		/// <summary>
		/// Converts an Outlook task into a new schedule task with an exact-time reminder.
		/// </summary>
		public object FromOutlook (object outlookItem)
		{
			var olTask = outlookItem as TaskItem;

			// Status is cast by number, so the two status enums must share their values.
			var task = new IxvoTran.Scheduling.Task ()
			{
				Priority = this.FromOutlookPriority (olTask.SchedulePlusPriority),
				Details = olTask.Body,
				DueDate = olTask.DueDate,
				Progress = (float)olTask.PercentComplete,
				StartDate = olTask.StartDate,
				Status = (IxvoTran.Scheduling.TaskStatus)olTask.Status,
				Subject = olTask.Subject, 
			};

			// A reminder is always attached, whatever Outlook's reminder settings are, and it is
			// built from the item's reminder fields.
			Reminder reminder = new Reminder ()
			{
				PlaySound = olTask.ReminderPlaySound,
				SoundFileName = olTask.ReminderSoundFile,
				Type = ReminderType.Exact,
				Time = olTask.ReminderTime,
			};
			task.Reminder = reminder;

			return task;
		}

		public object ToOutlook (object schedulingItem)
		{
			var source = schedulingItem as IxvoTran.Scheduling.Task;
			var target = this.olApp.CreateItem (OlItemType.olTaskItem) as TaskItem;

			target.SchedulePlusPriority = this.ToOutlookPriority (source.Priority);
			target.Body = source.Details;
			target.DueDate = source.DueDate;
			// Convert.ToInt32 rounds to the nearest integer, with ties going to even. So 42.5
			// becomes 42 and 43.5 becomes 44.
			target.PercentComplete = System.Convert.ToInt32 (source.Progress);
			target.StartDate = source.StartDate;
			target.Status = (OlTaskStatus)source.Status;
			target.Subject = source.Subject;

			// Without a source reminder, the new item keeps Outlook's default reminder values.
			if (source.Reminder != null)
			{
				target.ReminderPlaySound = source.Reminder.PlaySound;
				target.ReminderSoundFile = source.Reminder.SoundFileName;
				target.ReminderTime = source.Reminder.Time;
			}

			// The item is returned unsaved; OutlookExporter calls Save on it.
			return target;
		}

		private string ToOutlookPriority (TaskPriority priority)
		{
			switch (priority)
			{
				case TaskPriority.Low:
					return StringTable.GetString (798);
				case TaskPriority.Normal:
					return StringTable.GetString (801);
				case TaskPriority.High:
					return StringTable.GetString (804);
				// Any value other than the three named priorities maps to the same string as High.
				default:
					return StringTable.GetString (804);
			}
		}

		private TaskPriority FromOutlookPriority (string priority)
		{
			// A null or non-numeric string makes int.Parse throw, which sends it to the letter
			// branch. Zero and negative numbers fall into Low.
			try
			{
				// Numeric priorities map 1 to 3 to Low, 4 to 6 to Normal, and higher values to
				// High.
				int prio = int.Parse (priority);

				if (prio <= 3)
					return TaskPriority.Low;

				if (prio <= 6)
					return TaskPriority.Normal;

				return TaskPriority.High;
			}
			catch
			{
				// Non-numeric priorities use the first letter's offset from 'A', for example "C"
				// gives 2 and maps to Low, and "K" gives 10 and maps to Normal.
				char c = 'A';
				// A null or empty string maps to Normal.
				if (string.IsNullOrEmpty (priority))
					return TaskPriority.Normal;
				// Lowercase letters give offsets of 32 or more and map to High. Characters before
				// 'A' give negative offsets and map to Low.
				int prio = priority[0] - c;

				if (prio <= 8)
					return TaskPriority.Low;

				if (prio <= 16)
					return TaskPriority.Normal;

				return TaskPriority.High;
			}
		}
	}
}
