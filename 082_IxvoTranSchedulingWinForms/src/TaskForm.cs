/*
 * A WinForms dialog for editing a Task. SetTask copies an existing task into the controls and
 * SetDates presets the two date pickers. The Save button writes the control values back into the
 * stored task, or into a new one, which the Task property then returns. Delete closes the dialog
 * with DialogResult.Abort and leaves the task unchanged. Combo box indices are cast directly to
 * TaskStatus and TaskPriority, so the item order must match those enum values.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// A form that allows user to create and modify a task.
	/// </summary>
	public class TaskForm : Form
	{
		/// <summary>
		/// Creates an instance of this class.
		/// </summary>
		public TaskForm() :
			this(null, null)
		{
		}

		/// <summary>
		/// Creates an instance of this class.
		/// </summary>
		/// <param name="formatInfo">The date time format used to format dates.</param>
		/// <param name="localizationInfo">Localization information used to display captions.</param>
		public TaskForm(DateTimeFormatInfo formatInfo, LocalizationInfo localizationInfo)
		{
			// Creates every control, so it must run before any field below is touched.
			InitializeComponent();

			this.formatInfo = formatInfo;
			this.localizationInfo = localizationInfo;
			// The parameterless constructor passes two nulls, which keeps the captions loaded from
			// resources by InitializeComponent.
			if (formatInfo != null && localizationInfo != null)
				UpdateLocalization();

            // Defaults to the first priority item and the second status item.
            this.cbPriority.SelectedIndex = 0;
            this.cbStatus.SelectedIndex = 1;
			// The reminder pickers stay disabled until chRemind is checked, after which
			// OnRemindCheckedChanged keeps them in step with it.
			this.dtTime.Enabled = false;
			this.dtTimeDue.Enabled = false;

            // Sets only the field, not dtTime.CustomFormat; a later TimeFormat assignment of the
            // same "HH:mm" returns early without touching the picker.
            this.timeFormat = "HH:mm";
        }

		/// <summary>
		/// Replaces combo items in place by index, so it depends on InitializeComponent having
		/// already added three priority items and five status items.
		/// </summary>
		private void UpdateLocalization()
		{
			this.Text = this.localizationInfo.TaskFormHeader;
			this.tsbDelete.Text = this.localizationInfo.DeleteButtonCaption;
			this.tsbSave.Text = this.localizationInfo.SaveButtonCaption;

			this.cbPriority.Items[0] = this.localizationInfo.TaskPriorityLow;
			this.cbPriority.Items[1] = this.localizationInfo.TaskPriorityNormal;
			this.cbPriority.Items[2] = this.localizationInfo.TaskPriorityHigh;

			this.cbStatus.Items[0] = this.localizationInfo.TaskStatusNotStarted;
			this.cbStatus.Items[1] = this.localizationInfo.TaskStatusInProgress;
			this.cbStatus.Items[2] = this.localizationInfo.TaskStatusCompleted;
			this.cbStatus.Items[3] = this.localizationInfo.TaskStatusWaiting;
			this.cbStatus.Items[4] = this.localizationInfo.TaskStatusDeferred;

			this.chRemind.Text = this.localizationInfo.ReminderCaption;
			this.lblProgress.Text = this.localizationInfo.PercentCompleteCaption + " :";
			this.lblEnd.Text = this.localizationInfo.DueDateCaption + " :";
			this.lblPriority.Text = this.localizationInfo.PriorityCaption + " :";
			this.lblStart.Text = this.localizationInfo.StartDateCaption + " :";
			this.lblStatus.Text = this.localizationInfo.StatusCaption + " :";
			this.lblSubject.Text = this.localizationInfo.SubjectCaption + " :";
        }

		private void OnRemindCheckedChanged(object s, EventArgs e)
		{
			this.dtTime.Enabled = this.chRemind.Checked;
			this.dtTimeDue.Enabled = this.chRemind.Checked;
		}

		/// <summary>
		/// Keeps status consistent with progress. At 0, In Progress or Completed becomes Not
		/// Started; at 100, the status is always Completed; at 1–99, Not Started or Completed
		/// becomes In Progress. For example, 30 with Completed gives In Progress, while Waiting and
		/// Deferred survive any value below 100.
		/// </summary>
		private void OnProgressValueChanged(object s, EventArgs e)
		{
			if (this.udProgress.Value == 0)
			{
				TaskStatus status = (TaskStatus)this.cbStatus.SelectedIndex;
				if (status == TaskStatus.InProgress || status == TaskStatus.Completed)
					this.cbStatus.SelectedIndex = (int)TaskStatus.NotStarted;
			}
			else if (this.udProgress.Value == 100)
				this.cbStatus.SelectedIndex = (int)TaskStatus.Completed;
			else
			{
				TaskStatus status = (TaskStatus)this.cbStatus.SelectedIndex;
				if (status == TaskStatus.NotStarted || status == TaskStatus.Completed)
					this.cbStatus.SelectedIndex = (int)TaskStatus.InProgress;
			}
		}

		/// <summary>
		/// Reuses the task given to SetTask, or builds a new one if there was none.
		/// </summary>
		private void OnOK()
		{
			Task task = this.task;
			if (task == null)
				task = new Task();

			task.Subject = this.tbSubject.Text;
			task.Details = this.tbNotes.Text;

			DateTime dueDate = this.dtDueDate.Value.Date;
			DateTime startDate = this.dtStartDate.Value.Date;
			// Only the date parts are kept, and a start date after the due date is clamped, so
			// start on day 10 with due on day 5 stores day 5 for both.
			if (startDate > dueDate)
				startDate = dueDate;

			task.DueDate = dueDate;
			task.StartDate = startDate;

			task.Status = (TaskStatus)cbStatus.SelectedIndex;
			task.Priority = (TaskPriority)cbPriority.SelectedIndex;
			task.Progress = (float)udProgress.Value;
			
			// The reminder takes its day from dtTimeDue and its hour and minute from dtTime with
			// seconds zeroed, so 14:35:50 on day D becomes D 14:35:00. Unchecking the box removes
			// any existing reminder.
			if (this.chRemind.Checked) 
			{
				DateTime date = this.dtTimeDue.Value;
				DateTime time = this.dtTime.Value;

				DateTime remindTime = new DateTime(date.Year, date.Month, date.Day, time.Hour, time.Minute, 0);
				if (task.Reminder == null)
				{
					Reminder reminder = new Reminder();
					reminder.Type = ReminderType.Exact;
					reminder.Time = remindTime;
					task.Reminder = reminder;
				}
				else
				{
					// An existing Reminder object is reused, and each property is assigned only
					// when its value differs.
					if (task.Reminder.Type != ReminderType.Exact)
						task.Reminder.Type = ReminderType.Exact;
					if (task.Reminder.Time != remindTime)
						task.Reminder.Time = remindTime;
				}
			}
			else if (task.Reminder != null)
				task.Reminder = null;

			// Needed for a newly created task; without it the Task property would stay null.
			this.task = task;
		}

		/// <summary>
		/// Sets start and due dates for the task.
		/// </summary>
		/// <param name="start">The task start date.</param>
		/// <param name="due">The task due date.</param>
		public void SetDates(DateTime start, DateTime due)
		{
			this.dtDueDate.Value = due;
			this.dtStartDate.Value = start;
		}

		/// <summary>
		/// Sets the task details.
		/// </summary>
		/// <param name="task">The task.</param>
		public void SetTask(Task task)
		{
			// A null task leaves the controls as they are, and a later Save then creates a fresh
			// Task.
			this.task = task;

			if (this.task != null)
			{
				this.tbSubject.Text = this.task.Subject;
				this.tbNotes.Text = this.task.Details;

				this.dtDueDate.Value = this.task.DueDate;
				this.dtStartDate.Value = this.task.StartDate;

				this.cbStatus.SelectedIndex = (int)this.task.Status;
				this.cbPriority.SelectedIndex = (int)this.task.Priority;

				// This assignment raises OnProgressValueChanged when the value changes, which runs
				// after the status was loaded and can change it, for example a stored Completed
				// status with progress 40 shows In Progress.
				this.udProgress.Value = (decimal)this.task.Progress;

				// Only Exact reminders are shown; any other type unchecks the box, and saving then
				// sets the task's Reminder to null.
				if (this.task.Reminder != null && this.task.Reminder.Type == ReminderType.Exact)
				{
					this.chRemind.Checked = true;
					this.dtTime.Value = this.task.Reminder.Time;
					this.dtTimeDue.Value = this.task.Reminder.Time;
				}
				else
					this.chRemind.Checked = false;
			}
		}

		#region Private Members

		private void OnSaveClick(object sender, EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
			// The task is written only here, so callers should read Task only when the dialog
			// result is OK.
			OnOK();
		}

		private void OnDeleteClick(object sender, EventArgs e)
		{
			// Abort marks a delete request; the task itself is not modified.
			this.DialogResult = DialogResult.Abort;
			this.Close();
		}

		/// <summary>
		/// Gets the task which this form lets the user modify.
		/// </summary>
		/// <value>The task.</value>
		public Task Task
		{
			get
			{
				// Null until SetTask is given a task or Save is clicked.
				return task;
			}
		}

		/// <summary>
		/// Gets or sets the time format.
		/// </summary>
		/// <value>The time format.</value>
		public string TimeFormat
		{
			get
			{
				return timeFormat;
			}
			set
			{
                // Equal values return early, so dtTime.CustomFormat is written only when the
                // format actually changes.
                if (timeFormat == value)
					return;
                timeFormat = value;
				this.dtTime.CustomFormat = value;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
                components?.Dispose();
            }
			base.Dispose(disposing);
		}

		#region Windows Form Designer

		//
		// Required designer variable.
		//
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TaskForm));
            this.lblSubject = new System.Windows.Forms.Label();
            this.tbSubject = new System.Windows.Forms.TextBox();
            this.picBorder = new System.Windows.Forms.PictureBox();
            this.picBack = new System.Windows.Forms.PictureBox();
            this.lblStart = new System.Windows.Forms.Label();
            this.lblEnd = new System.Windows.Forms.Label();
            this.picBorderDue = new System.Windows.Forms.PictureBox();
            this.picBackDue = new System.Windows.Forms.PictureBox();
            this.picNotesBorder = new System.Windows.Forms.PictureBox();
            this.tbNotes = new System.Windows.Forms.TextBox();
            this.dtDueDate = new System.Windows.Forms.DateTimePicker();
            this.dtStartDate = new System.Windows.Forms.DateTimePicker();
            this.udProgress = new System.Windows.Forms.NumericUpDown();
            this.cbStatus = new System.Windows.Forms.ComboBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblPriority = new System.Windows.Forms.Label();
            this.lblProgress = new System.Windows.Forms.Label();
            this.cbPriority = new System.Windows.Forms.ComboBox();
            this.dtTime = new System.Windows.Forms.DateTimePicker();
            this.chRemind = new System.Windows.Forms.CheckBox();
            this.pbReminder = new System.Windows.Forms.PictureBox();
            this.dtTimeDue = new System.Windows.Forms.DateTimePicker();
            this.picNotesBack = new System.Windows.Forms.PictureBox();
            this.picBackNotes = new System.Windows.Forms.PictureBox();
            this.tbStrip = new System.Windows.Forms.ToolStrip();
            this.tsbSave = new System.Windows.Forms.ToolStripButton();
            this.tsbDelete = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.picBorder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBorderDue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBackDue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picNotesBorder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udProgress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbReminder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picNotesBack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBackNotes)).BeginInit();
            this.tbStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblSubject
            // 
            resources.ApplyResources(this.lblSubject, "lblSubject");
            this.lblSubject.Name = "lblSubject";
            // 
            // tbSubject
            // 
            resources.ApplyResources(this.tbSubject, "tbSubject");
            this.tbSubject.Name = "tbSubject";
            // 
            // picBorder
            // 
            resources.ApplyResources(this.picBorder, "picBorder");
            this.picBorder.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.picBorder.Name = "picBorder";
            this.picBorder.TabStop = false;
            // 
            // picBack
            // 
            resources.ApplyResources(this.picBack, "picBack");
            this.picBack.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.picBack.Name = "picBack";
            this.picBack.TabStop = false;
            // 
            // lblStart
            // 
            resources.ApplyResources(this.lblStart, "lblStart");
            this.lblStart.Name = "lblStart";
            // 
            // lblEnd
            // 
            resources.ApplyResources(this.lblEnd, "lblEnd");
            this.lblEnd.Name = "lblEnd";
            // 
            // picBorderDue
            // 
            resources.ApplyResources(this.picBorderDue, "picBorderDue");
            this.picBorderDue.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.picBorderDue.Name = "picBorderDue";
            this.picBorderDue.TabStop = false;
            // 
            // picBackDue
            // 
            resources.ApplyResources(this.picBackDue, "picBackDue");
            this.picBackDue.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.picBackDue.Name = "picBackDue";
            this.picBackDue.TabStop = false;
            // 
            // picNotesBorder
            // 
            this.picNotesBorder.BackColor = System.Drawing.SystemColors.AppWorkspace;
            resources.ApplyResources(this.picNotesBorder, "picNotesBorder");
            this.picNotesBorder.Name = "picNotesBorder";
            this.picNotesBorder.TabStop = false;
            // 
            // tbNotes
            // 
            this.tbNotes.AcceptsReturn = true;
            resources.ApplyResources(this.tbNotes, "tbNotes");
            this.tbNotes.Name = "tbNotes";
            // 
            // dtDueDate
            // 
            this.dtDueDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.dtDueDate, "dtDueDate");
            this.dtDueDate.Name = "dtDueDate";
            // 
            // dtStartDate
            // 
            this.dtStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.dtStartDate, "dtStartDate");
            this.dtStartDate.Name = "dtStartDate";
            // 
            // udProgress
            // 
            this.udProgress.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            resources.ApplyResources(this.udProgress, "udProgress");
            this.udProgress.Name = "udProgress";
            this.udProgress.ValueChanged += new System.EventHandler(this.OnProgressValueChanged);
            // 
            // cbStatus
            // 
            this.cbStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbStatus, "cbStatus");
            this.cbStatus.Items.AddRange(new object[] {
            resources.GetString("cbStatus.Items"),
            resources.GetString("cbStatus.Items1"),
            resources.GetString("cbStatus.Items2"),
            resources.GetString("cbStatus.Items3"),
            resources.GetString("cbStatus.Items4")});
            this.cbStatus.Name = "cbStatus";
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            // 
            // lblPriority
            // 
            resources.ApplyResources(this.lblPriority, "lblPriority");
            this.lblPriority.Name = "lblPriority";
            // 
            // lblProgress
            // 
            resources.ApplyResources(this.lblProgress, "lblProgress");
            this.lblProgress.Name = "lblProgress";
            // 
            // cbPriority
            // 
            this.cbPriority.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbPriority, "cbPriority");
            this.cbPriority.Items.AddRange(new object[] {
            resources.GetString("cbPriority.Items"),
            resources.GetString("cbPriority.Items1"),
            resources.GetString("cbPriority.Items2")});
            this.cbPriority.Name = "cbPriority";
            // 
            // dtTime
            // 
            resources.ApplyResources(this.dtTime, "dtTime");
            this.dtTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtTime.Name = "dtTime";
            this.dtTime.ShowUpDown = true;
            // 
            // chRemind
            // 
            resources.ApplyResources(this.chRemind, "chRemind");
            this.chRemind.Name = "chRemind";
            this.chRemind.CheckedChanged += new System.EventHandler(this.OnRemindCheckedChanged);
            // 
            // pbReminder
            // 
            this.pbReminder.Image = global::IxvoTran.Scheduling.WinForms.Properties.Resources.Bell;
            resources.ApplyResources(this.pbReminder, "pbReminder");
            this.pbReminder.Name = "pbReminder";
            this.pbReminder.TabStop = false;
            // 
            // dtTimeDue
            // 
            this.dtTimeDue.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.dtTimeDue, "dtTimeDue");
            this.dtTimeDue.Name = "dtTimeDue";
            // 
            // picNotesBack
            // 
            resources.ApplyResources(this.picNotesBack, "picNotesBack");
            this.picNotesBack.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.picNotesBack.Name = "picNotesBack";
            this.picNotesBack.TabStop = false;
            // 
            // picBackNotes
            // 
            resources.ApplyResources(this.picBackNotes, "picBackNotes");
            this.picBackNotes.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.picBackNotes.Name = "picBackNotes";
            this.picBackNotes.TabStop = false;
            // 
            // tbStrip
            // 
            this.tbStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbSave,
            this.tsbDelete});
            resources.ApplyResources(this.tbStrip, "tbStrip");
            this.tbStrip.Name = "tbStrip";
            // 
            // tsbSave
            // 
            this.tsbSave.Image = global::IxvoTran.Scheduling.WinForms.Properties.Resources.Save;
            resources.ApplyResources(this.tsbSave, "tsbSave");
            this.tsbSave.Name = "tsbSave";
            this.tsbSave.Click += new System.EventHandler(this.OnSaveClick);
            // 
            // tsbDelete
            // 
            this.tsbDelete.Image = global::IxvoTran.Scheduling.WinForms.Properties.Resources.Delete;
            resources.ApplyResources(this.tsbDelete, "tsbDelete");
            this.tsbDelete.Name = "tsbDelete";
            this.tsbDelete.Click += new System.EventHandler(this.OnDeleteClick);
            // 
            // TaskForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tbStrip);
            this.Controls.Add(this.picNotesBorder);
            this.Controls.Add(this.tbSubject);
            this.Controls.Add(this.tbNotes);
            this.Controls.Add(this.picBorder);
            this.Controls.Add(this.picBack);
            this.Controls.Add(this.dtTime);
            this.Controls.Add(this.chRemind);
            this.Controls.Add(this.pbReminder);
            this.Controls.Add(this.dtTimeDue);
            this.Controls.Add(this.picBorderDue);
            this.Controls.Add(this.picBackDue);
            this.Controls.Add(this.picNotesBack);
            this.Controls.Add(this.lblSubject);
            this.Controls.Add(this.picBackNotes);
            this.Controls.Add(this.udProgress);
            this.Controls.Add(this.cbStatus);
            this.Controls.Add(this.lblEnd);
            this.Controls.Add(this.lblStart);
            this.Controls.Add(this.dtStartDate);
            this.Controls.Add(this.dtDueDate);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblPriority);
            this.Controls.Add(this.lblProgress);
            this.Controls.Add(this.cbPriority);
            this.Name = "TaskForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.picBorder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBorderDue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBackDue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picNotesBorder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udProgress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbReminder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picNotesBack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBackNotes)).EndInit();
            this.tbStrip.ResumeLayout(false);
            this.tbStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Matches dtTime.CustomFormat only after the TimeFormat setter has applied a new value.
		/// </summary>
		private string timeFormat;
		private System.Windows.Forms.Label lblSubject;
		private System.Windows.Forms.TextBox tbSubject;
		private System.Windows.Forms.PictureBox picBorder;
		private System.Windows.Forms.PictureBox picBack;
		private System.Windows.Forms.Label lblStart;
		private System.Windows.Forms.Label lblEnd;
		private System.Windows.Forms.PictureBox picBorderDue;
		private System.Windows.Forms.PictureBox picBackDue;
		private System.Windows.Forms.PictureBox picNotesBorder;
		private System.Windows.Forms.TextBox tbNotes;
		private System.Windows.Forms.DateTimePicker dtDueDate;
		private System.Windows.Forms.DateTimePicker dtStartDate;
		private System.Windows.Forms.NumericUpDown udProgress;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Label lblPriority;
		private System.Windows.Forms.Label lblProgress;
		private System.Windows.Forms.ComboBox cbStatus;
		private System.Windows.Forms.ComboBox cbPriority;
		private System.Windows.Forms.DateTimePicker dtTime;
		private System.Windows.Forms.CheckBox chRemind;
		private System.Windows.Forms.PictureBox pbReminder;
		private System.Windows.Forms.DateTimePicker dtTimeDue;
		private System.Windows.Forms.PictureBox picNotesBack;
		private System.Windows.Forms.PictureBox picBackNotes;
		private System.Windows.Forms.ToolStrip tbStrip;
		private System.Windows.Forms.ToolStripButton tsbSave;
		private System.Windows.Forms.ToolStripButton tsbDelete;
		private DateTimeFormatInfo formatInfo;
		private LocalizationInfo localizationInfo;
		/// <summary>
		/// The task being edited, set by SetTask and replaced by OnOK when it was null.
		/// </summary>
		private Task task;

		#endregion
	}
}
