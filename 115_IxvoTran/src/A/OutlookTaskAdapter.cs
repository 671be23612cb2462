/*
 * Converts between IxvoTran.Scheduling.Task and Outlook.TaskItem in both directions, field by
 * field. Priority passes through ParsePriority and FormatPriority because Outlook holds it as a
 * SchedulePlusPriority string. GetOutlookItem creates a new item through the Outlook application
 * given to the constructor.
 */
using System;
using IxvoTran.Scheduling;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace A
{
	/// <summary>
	/// Defines methods for conversion of IxvoTran.Scheduling.Task objects to Outlook.TaskItem objects, reading tasks from and updating tasks in the Microsoft Outlook schedule.
	/// </summary>
	internal class OutlookTaskAdapter : EVB
	{
		private Outlook.Application outlookApp;

		/// <summary>
		/// Initializes a new instance of the OutlookTaskAdapter class.
		/// </summary>
		/// <param name="outlookApp"></param>
		public OutlookTaskAdapter(Outlook.Application outlookApp)
		{
			if (outlookApp == null)
				throw new NullReferenceException(LVB.P(202));

			this.outlookApp = outlookApp;
		}

		/// <summary>
		/// Creates a new IxvoTran.Scheduling.Task from an Outlook.TaskItem properties.
		/// </summary>
		/// <param name="item">The Outlook.TaskItem.</param>
		/// <returns>Returns a new IxvoTran.Scheduling.Task.</returns>
		public object GetTask(object item)
		{
            Outlook.TaskItem taskItem = item as Outlook.TaskItem;

            // If item is not a TaskItem, taskItem is null and the property reads below throw
            // NullReferenceException.
            IxvoTran.Scheduling.Task task = new Task();
            task.Priority = ParsePriority(taskItem.SchedulePlusPriority);
            task.Details = taskItem.Body;
            task.DueDate = taskItem.DueDate;
            // PercentComplete is an integer, so the task receives whole-number progress.
            task.Progress = (float)taskItem.PercentComplete;
            task.StartDate = taskItem.StartDate;
            // The cast keeps the numeric value, so the mapping holds only where TaskStatus and
            // OlTaskStatus agree number by number; the same applies to the reverse cast below.
            task.Status = (TaskStatus)taskItem.Status;
            task.Subject  = taskItem.Subject;
            
            // Set reminder
            Reminder reminder = new Reminder();
            reminder.PlaySound = taskItem.ReminderPlaySound;
            reminder.SoundFileName = taskItem.ReminderSoundFile;
            // The type is always Popup; no Outlook field is read for it.
            reminder.Type = ReminderType.Popup;
            reminder.Time = taskItem.ReminderTime;

            task.Reminder = reminder;
            return task;
		}

		/// <summary>
		/// Creates a new Outlook.TaskItem out of IxvoTran.Scheduling.Task properties.
		/// </summary>
		/// <param name="appointment">The IxvoTran.Scheduling.Task.</param>
		/// <returns>Returns a new Outlook.TaskItem.</returns>
		public object GetOutlookItem(object appointment)
		{
            Task task = appointment as IxvoTran.Scheduling.Task;

            Outlook.TaskItem item = outlookApp.CreateItem(Outlook.OlItemType.olTaskItem) as Outlook.TaskItem;
            item.SchedulePlusPriority = FormatPriority(task.Priority);
            item.Body = task.Details;
            item.DueDate = task.DueDate;
            // Convert.ToInt32 rounds to the nearest integer, with ties to even: 62.5 becomes 62
            // and 63.5 becomes 64.
            item.PercentComplete = Convert.ToInt32(task.Progress);
            item.StartDate = task.StartDate;
            item.Status = (Outlook.OlTaskStatus)task.Status;
            item.Subject = task.Subject;

            // Set reminder
            if (task.Reminder != null)
            {
                // This runs only when the task has a Reminder; otherwise the item keeps the
                // reminder values CreateItem gave it.
                item.ReminderPlaySound = task.Reminder.PlaySound;
                item.ReminderSoundFile = task.Reminder.SoundFileName;
                item.ReminderTime = task.Reminder.Time;
            }

            return item;
		}

        private string FormatPriority(TaskPriority priority)
        {
            switch (priority)
            {
                case TaskPriority.High:
                    return LVB.P(193);
                case TaskPriority.Medium:
                    return LVB.P(196);
                case TaskPriority.Low:
                    // Low and any other value share the result of LVB.P(199).
                    default:
                    return LVB.P(199);
            }
        }

        private TaskPriority ParsePriority(string schedulePlusPriority)
        {
            int priority;
            try
            {
                // A numeric string maps as follows: 3 or less is High (including zero and
                // negatives), 4 to 6 is Medium, and anything higher is Low. For example, "5" gives
                // Medium.
                priority = Int32.Parse(schedulePlusPriority);
                if (priority <= 3)
                    return TaskPriority.High;
                if (priority <= 6)
                    return TaskPriority.Medium;
                return TaskPriority.Low;
            }
            catch
            {
                // The catch is reached for null, non-numeric or overflowing input; null and empty
                // both give Low.
                if (string.IsNullOrEmpty(schedulePlusPriority))
                    return TaskPriority.Low;

                int A = (int)'A';
                // This is the offset of the first character from 'A': "C" gives 2 (High), "J"
                // gives 9 (Medium) and "R" gives 17 (Low). Characters below 'A', such as digits in
                // an overflowing number, give negative offsets and therefore High.
                priority = schedulePlusPriority[0] - A;

                if (priority <= 8)
                    return TaskPriority.High;
                if (priority <= 16)
                    return TaskPriority.Medium;

                return TaskPriority.Low;
            }
        }
    }
}
