/*
 * Converts between Outlook TaskItem objects and the scheduling library's Task objects in both
 * directions, copying subject, body, dates, progress, status, priority and reminder fields. ToTask
 * reads an existing Outlook item, while FromTask asks the stored Outlook application to create a
 * new task item and fills it. Priority goes through two GetParsedPriority overloads: one turns the
 * enum into a word, the other parses Outlook's priority string back into three levels.
 */
using IxvoTran.Scheduling;
using Microsoft.Office.Interop.Outlook;

internal class TaskMapper : MapperBase
{
    private Application outlookApplication;

    /// <summary>
    /// Initializes new instance of the TaskMapper class.
    /// </summary>
    /// <param name="application">a reference to an Outlook application instance.</param>
    public TaskMapper(Application application)
    {
        if (application == null)
            throw new System.NullReferenceException("Reference to an Outlook application instance must be defined.");

        this.outlookApplication = application;
    }

    /// <summary>
    /// Converts an Outlook task to a native Scheduler.NET control's one.
    /// </summary>
    /// <param name="outlookObject">TaskItem object to convert.</param>
    /// <returns>Converted Task object.</returns>
    public object ToTask(object outlookObject)
    {
        // If the argument is not a TaskItem, outlookItem is null and the first property read below
        // throws NullReferenceException.
        TaskItem outlookItem = outlookObject as TaskItem;
        IxvoTran.Scheduling.Task task  = new IxvoTran.Scheduling.Task();

        task.Priority = GetParsedPriority(outlookItem.SchedulePlusPriority);
        task.Details = outlookItem.Body;

        task.DueDate = outlookItem.DueDate;
        task.Progress = outlookItem.PercentComplete;
        task.StartDate = outlookItem.StartDate;
        // Status is cast by its underlying number, so both status enums must use the same
        // numbering.
        task.Status = (IxvoTran.Scheduling.TaskStatus)outlookItem.Status;
        task.Subject = outlookItem.Subject; 

        IxvoTran.Scheduling.Reminder reminder = new IxvoTran.Scheduling.Reminder();
        reminder.PlaySound = outlookItem.ReminderPlaySound;
        reminder.SoundFileName = outlookItem.ReminderSoundFile;
        // The reminder is always Exact and is attached even when the Outlook task has no reminder
        // set.
        reminder.Type = ReminderType.Exact;
        reminder.Time = outlookItem.ReminderTime;

        task.Reminder = reminder;

        return task;
    }

    /// <summary>
    /// Converts a Scheduler.NET control's Task object to an Outlook one.
    /// </summary>
    /// <param name="nativeObject">Task object to convert.</param>
    /// <returns>Converted TaskItem object.</returns>
    public object FromTask(object nativeObject)
    {
        IxvoTran.Scheduling.Task task =
            nativeObject as IxvoTran.Scheduling.Task;

        TaskItem outlookTask =
            (TaskItem)outlookApplication.CreateItem(OlItemType.olTaskItem);

        outlookTask.SchedulePlusPriority = GetParsedPriority(task.Priority);
        outlookTask.Body = task.Details;
        outlookTask.DueDate = task.DueDate;
        // Progress is converted to int because PercentComplete is an integer.
        outlookTask.PercentComplete = System.Convert.ToInt32(task.Progress);
        outlookTask.StartDate = task.StartDate;
        outlookTask.Status = (OlTaskStatus)task.Status;
        outlookTask.Subject = task.Subject;

        // Reminder fields are copied only when a reminder exists. Otherwise the new Outlook item
        // keeps its own defaults.
        if (task.Reminder != null)
        {
            outlookTask.ReminderPlaySound = task.Reminder.PlaySound;
            outlookTask.ReminderSoundFile = task.Reminder.SoundFileName;
            outlookTask.ReminderTime = task.Reminder.Time;
        }

        return outlookTask;
    }



    #region Implementation

    /// <summary>
    /// Any value other than High or Normal maps to the word "Low".
    /// </summary>
    private string GetParsedPriority(IxvoTran.Scheduling.TaskPriority priority)
    {
        switch (priority)
        {
            case IxvoTran.Scheduling.TaskPriority.High:
                return "High";

            case IxvoTran.Scheduling.TaskPriority.Normal:
                return "Normal";
        }

        return "Low";
    }


    private IxvoTran.Scheduling.TaskPriority GetParsedPriority(string priority)
    {
        int outlookPriority;
        int convertChar = 65;

        try
        {
            // Numeric strings split into three bands. For example, "2" gives High, "5" gives
            // Normal and "7" gives Low.
            outlookPriority = int.Parse(priority);

            if (outlookPriority <= 3)
                return IxvoTran.Scheduling.TaskPriority.High;

            if (outlookPriority > 6)
                return IxvoTran.Scheduling.TaskPriority.Low;

            return IxvoTran.Scheduling.TaskPriority.Normal;
        }
        catch
        {
            // "Low" must be checked before the letter rule, since 'L' (76 - 65 = 11) would
            // otherwise give Normal. A null string lands in this catch because int.Parse throws on
            // null.
            if (priority == "Low")
                return IxvoTran.Scheduling.TaskPriority.Low;
            if (string.IsNullOrEmpty(priority))
                return IxvoTran.Scheduling.TaskPriority.Normal;

            // The first character is offset from 'A'. "High" gives 'H' = 7, which is High;
            // "Normal" gives 'N' = 13, which is Normal. A lowercase 'h' gives 39 and falls through
            // to Low.
            outlookPriority = (int)priority[0] - convertChar;

            if (outlookPriority <= 8)
                return IxvoTran.Scheduling.TaskPriority.High;

            if (outlookPriority <= 16)
                return IxvoTran.Scheduling.TaskPriority.Normal;
        }

        return IxvoTran.Scheduling.TaskPriority.Low;
    }

    #endregion
}
