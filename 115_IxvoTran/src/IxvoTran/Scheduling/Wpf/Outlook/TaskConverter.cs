using System;
using IxvoTran.Scheduling;

namespace IxvoTran.Scheduling.Wpf.Outlook
{
	using Outlook = Microsoft.Office.Interop.Outlook;

	///<summary>
	///Converts IxvoTran Tasks to Outlook Tasks and vice versa.
	///</summary>
	class TaskConverter : ItemConverter
	{
		private Outlook.Application app;

		public TaskConverter(Outlook.Application app)
		{
			if (app == null)
				throw new NullReferenceException("app is null");

			this.app = app;
		}

		#region ItemConverter Members

		///<summary>
		/// Converts an Outlook task to IxvoTran task.
		///</summary>
		public object FromMapped(object a)
		{
			Outlook.TaskItem otask = a as Outlook.TaskItem;

			Task task = new Task();
			// Outlook gives this priority as text; see GetMDTaskPriority for how digits and
			// letters are read.
			task.Priority = GetMDTaskPriority(otask.SchedulePlusPriority);
			task.Details = otask.Body;
			task.DueDate = otask.DueDate;
			task.Progress = (float)otask.PercentComplete;
			task.StartDate = otask.StartDate;
			// The cast keeps the raw number, so both status enums must use the same numeric
			// values.
			task.Status = (TaskStatus)otask.Status;
			task.Subject = otask.Subject;
			Reminder reminder = new Reminder();
			reminder.PlaySound = otask.ReminderPlaySound;
			reminder.SoundFileName = otask.ReminderSoundFile;
			// Task reminders are fired at an absolute time, unlike appointment reminders, which
			// count minutes before the start.
			reminder.Type = ReminderType.Sound;
			reminder.Time = otask.ReminderTime;
			task.Reminder = reminder;

			return task;
		}


		///<summary>
		/// Converts a IxvoTran task to Outlook task.
		///</summary>
		public object ToMapped(object a)
		{
			Task task = a as Task;
			object newTask = app.CreateItem(Outlook.OlItemType.olTaskItem);
			Outlook.TaskItem otask = newTask as Outlook.TaskItem;
			otask.SchedulePlusPriority = GetOLPriority(task.Priority);
			otask.Body = task.Details;
			otask.DueDate = task.DueDate;
			// Convert.ToInt32 rounds to the nearest whole number, with halves going to the even
			// neighbour: 42.5 becomes 42 and 43.5 becomes 44.
			otask.PercentComplete = Convert.ToInt32(task.Progress);
			otask.StartDate = task.StartDate;
			otask.Status = (Outlook.OlTaskStatus)task.Status;
			otask.Subject = task.Subject;

			if (task.Reminder != null)
			{
				otask.ReminderPlaySound = task.Reminder.PlaySound;
				otask.ReminderSoundFile = task.Reminder.SoundFileName;
				otask.ReminderTime = task.Reminder.Time;
			}

			return otask;
		}

		#endregion

		/// <summary>
		/// Writes words, which the reverse conversion reads through its letter rule rather than the
		/// digit rule.
		/// </summary>
		private string GetOLPriority(TaskPriority priority)
		{
			switch (priority)
			{
				case TaskPriority.High:
					return "High";
				case TaskPriority.Normal:
					return "Normal";
				case TaskPriority.Low:
					return "Low";
				default:
					return "Low";
			}
		}

		private TaskPriority GetMDTaskPriority(string olPriority)
		{
			int priorityValue;
			try
			{
				priorityValue = int.Parse(olPriority);
				// Digits 1 to 3 give High, 4 to 6 Normal, and higher values Low.
				if (priorityValue <= 3)
					return TaskPriority.High;
				else if (priorityValue <= 6)
					return TaskPriority.Normal;
				else
					return TaskPriority.Low;
			}
			catch
			{
				// Convert
				const int asciiValue = 65;
				// "Low", as written by GetOLPriority, gives Low. Otherwise only the first character
				// counts, measured from 'A': 'A' to 'I' give High, 'J' to 'Q' Normal, and later
				// ones Low. "High" gives 7, so High, and "Normal" gives 13, so Normal.
				if (olPriority == "Low")
					return TaskPriority.Low;
				if (string.IsNullOrEmpty(olPriority))
					return TaskPriority.Normal;
				int value = olPriority[0] - asciiValue;
				if (value <= 8)
					return TaskPriority.High;
				else if (value <= 16)
					return TaskPriority.Normal;
				else
					return TaskPriority.Low;
			}
		}
	}
}
