/*
 * Edits one appointment of a Schedule in a dialog. The constructor fills the location combo and
 * the contact checklist from the schedule, and records each list index against its object in two
 * Hashtables. SetAppointment copies an appointment into the controls and keeps a cloned recurrence
 * pattern plus its master start and end as working state. The recurrence button edits that working
 * state through a RecurrenceForm. Save sets DialogResult.OK, closes the dialog and then runs
 * ApplyChanges, which writes the fields and the pattern back inside a composite operation on the
 * schedule; Delete only returns DialogResult.Abort.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.Collections;

namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Represents dialog that is used to edit appointments.
	/// </summary>
	public class AppointmentForm : Form
	{
        /// <summary>
        /// Creates an instance of the <b>AppointmentForm</b> class.
        /// </summary>
        /// <param name="schedule"></param>
		public AppointmentForm(Schedule schedule) : this(schedule, null, null) { }

        /// <summary>
        /// Creates an instance of the <b>AppointmentForm</b> class.
        /// </summary>
        /// <param name="schedule"></param>
        /// <param name="formatInfo"></param>
        /// <param name="localizationInfo"></param>
		public AppointmentForm(Schedule schedule, DateTimeFormatInfo formatInfo, LocalizationInfo localizationInfo)
		{
			// InitializeComponent has to run first because LocalizeForm and the list filling below
			// write into the controls it creates; it also adds the 19 reminder items that
			// LocalizeForm then overwrites by position.
			InitializeComponent();

            this.formatInfo = formatInfo;
            this.localizationInfo = localizationInfo;
            // Captions are localized only when both objects are supplied. The same two-object test
            // decides later whether the recurrence summary is localized or uses ToString.
            if (formatInfo != null && localizationInfo != null)
                LocalizeForm();

            // The recurrence summary stays hidden until SetAppointment or the recurrence button
            // finds a pattern.
            RecurrenceFieldsEnabled(false);

			this.locations = new Hashtable();
			// With a null schedule, as the private constructor passes, both lists stay empty and
			// the schedule field is left unset.
			if (schedule != null)
			{
				this.schedule = schedule;
				foreach (Location l in schedule.Locations)
				{
					// Items.Add returns the new item's position, and the Location is stored under
					// that int key; SetAppointment and ApplyItemChanges turn a selected index back
					// into its object by looking up this key.
					int ind = this.locationsList.Items.Add(l.Name);
					this.locations[ind] = l;
				}
			}

			this.contacts = new Hashtable();
			if (schedule != null)
			{
				foreach (Contact c in schedule.Contacts)
				{
					// Display text is "Last, First" when both names are present, otherwise
					// whichever one is non-empty, otherwise empty. For example, FirstName "A" with
					// LastName "B" gives "B, A", and FirstName "A" with an empty LastName gives
					// "A".
					System.String s = "";
					if (c.FirstName.Length > 0 && c.LastName.Length>0)
					{
						s = c.LastName + ", " + c.FirstName;
					}
					else if (c.FirstName.Length > 0)
					{
						s = c.FirstName;
					}
					else if (c.LastName.Length > 0)
					{
						s = c.LastName;
					}
					else s = "";

					// Each contact is added unchecked and keyed by its position, the same way as
					// the locations above.
					int ind = this.contactsList.Items.Add(s, false);
					this.contacts[ind] = c;
				}
			}

            // Index 3 is the 15-minute entry of reminderIntervals. The combo stays disabled until
            // remindMeBox is checked, which OnRemindMeBoxCheckedChanged handles.
            this.reminderTimes.SelectedIndex = 3;
            this.reminderTimes.Enabled = false;

            // The value is written to the field rather than through TimeFormat, so the pickers are
            // not touched here. Because the TimeFormat setter returns early on an equal value,
            // assigning this same string later also leaves the pickers unchanged.
            this.timeFormat = "h:mm tt";
		}

        /// <summary>
        /// Replaces the designer captions with localized text and rebuilds each reminder item by
        /// its index. The number in item i matches reminderIntervals[i], and the singular unit is
        /// used only for the single-hour entry (index 5) and the single-day entry (index 17).
        /// </summary>
        private void LocalizeForm()
        {
            this.Text = localizationInfo.NewFormHeader;

            this.deleteButton.Text = localizationInfo.DeleteButtonCaption;
            this.recurringButton.Text = localizationInfo.RecurrenceButtonCaption;
            this.saveButton.Text = localizationInfo.SaveButtonCaption;

            this.checkAllDayEvent.Text = localizationInfo.AllDayEventCaption;
            this.remindMeBox.Text = localizationInfo.ReminderCaption;
            this.endTimeLabel.Text = localizationInfo.EndTimeCaption;
            this.locationLabel.Text = localizationInfo.LocationCaption;
            this.recurrenceCaptionLabel.Text = localizationInfo.RecurrenceButtonCaption;
            this.startTimeLabel.Text = localizationInfo.StartTimeCaption;
            this.subjectLabel.Text = localizationInfo.SubjectCaption;

            this.reminderTimes.Items[0] = string.Format("0 {0}", localizationInfo.MinutesValue);
            this.reminderTimes.Items[1] = string.Format("5 {0}", localizationInfo.MinutesValue);
            this.reminderTimes.Items[2] = string.Format("10 {0}", localizationInfo.MinutesValue);
            this.reminderTimes.Items[3] = string.Format("15 {0}", localizationInfo.MinutesValue);
            this.reminderTimes.Items[4] = string.Format("30 {0}", localizationInfo.MinutesValue);
            this.reminderTimes.Items[5] = string.Format("1 {0}", localizationInfo.HourValue);
            this.reminderTimes.Items[6] = string.Format("2 {0}", localizationInfo.HoursValue);
            this.reminderTimes.Items[7] = string.Format("3 {0}", localizationInfo.HoursValue);
            this.reminderTimes.Items[8] = string.Format("4 {0}", localizationInfo.HoursValue);
            this.reminderTimes.Items[9] = string.Format("5 {0}", localizationInfo.HoursValue);
            this.reminderTimes.Items[10] = string.Format("6 {0}", localizationInfo.HoursValue);
            this.reminderTimes.Items[11] = string.Format("7 {0}", localizationInfo.HoursValue);
            this.reminderTimes.Items[12] = string.Format("8 {0}", localizationInfo.HoursValue);
            this.reminderTimes.Items[13] = string.Format("9 {0}", localizationInfo.HoursValue);
            this.reminderTimes.Items[14] = string.Format("10 {0}", localizationInfo.HoursValue);
            this.reminderTimes.Items[15] = string.Format("11 {0}", localizationInfo.HoursValue);
            this.reminderTimes.Items[16] = string.Format("12 {0}", localizationInfo.HoursValue);
            this.reminderTimes.Items[17] = string.Format("1 {0}", localizationInfo.DayValue);
            this.reminderTimes.Items[18] = string.Format("2 {0}", localizationInfo.DaysValue);
        }

        /// <summary>
        /// Chains to the one-argument constructor with a null schedule, so no locations or contacts
        /// are listed.
        /// </summary>
        private AppointmentForm()
            : this(null) { }

        /// <summary>
        /// This array is index-aligned with the reminderTimes items: reminderTimes.SelectedIndex i
        /// means reminderIntervals[i]. Index 0 is no lead time and index 18 is two days, so adding
        /// or reordering an item requires the same change here and in LocalizeForm.
        /// </summary>
        static TimeSpan[] reminderIntervals = new TimeSpan[]{TimeSpan.Zero, 
			TimeSpan.FromMinutes(5),
			TimeSpan.FromMinutes(10),
			TimeSpan.FromMinutes(15),
			TimeSpan.FromMinutes(30),
			TimeSpan.FromHours(1),
			TimeSpan.FromHours(2),
			TimeSpan.FromHours(3),
			TimeSpan.FromHours(4),
			TimeSpan.FromHours(5),
			TimeSpan.FromHours(6),
			TimeSpan.FromHours(7),
			TimeSpan.FromHours(8),
			TimeSpan.FromHours(9),
			TimeSpan.FromHours(10),
			TimeSpan.FromHours(11),
			TimeSpan.FromHours(12),
			TimeSpan.FromDays(1),
			TimeSpan.FromDays(2)
			};

		/// <include file='Docs/AppointmentForm.xml' path='FocusedMembers/Member[@name="Appointment"]/*' />
		public Appointment Appointment
		{
			get
			{
				// Returns the appointment given to SetAppointment; after Save it returns the one
				// ApplyChanges edited or created. It is null before either happens.
				return this.item;
			}
		}

		/// <summary>
		/// Gets or sets the time format string used by the date time pickers.
		/// </summary>
		public string TimeFormat
		{
			get
			{
				return this.timeFormat;
			}
			set
			{
				// When the value is unchanged, the pickers are not reassigned.
				if (this.timeFormat == value)
					return;
				this.timeFormat = value;
				this.startTimePicker.CustomFormat = value;
				this.endTimePicker.CustomFormat = value;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be
		/// disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			// Only when disposing is true does the designer container release the components it
			// owns; base.Dispose runs in both cases.
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppointmentForm));
            this.subjectLabel = new System.Windows.Forms.Label();
            this.subjectBox = new System.Windows.Forms.TextBox();
            this.locationLabel = new System.Windows.Forms.Label();
            this.endTimeLabel = new System.Windows.Forms.Label();
            this.startTimeLabel = new System.Windows.Forms.Label();
            this.descriptionBox = new System.Windows.Forms.TextBox();
            this.startTimePicker = new System.Windows.Forms.DateTimePicker();
            this.startDatePicker = new System.Windows.Forms.DateTimePicker();
            this.endTimePicker = new System.Windows.Forms.DateTimePicker();
            this.endDatePicker = new System.Windows.Forms.DateTimePicker();
            this.locationsList = new System.Windows.Forms.ComboBox();
            this.contactsList = new System.Windows.Forms.CheckedListBox();
            this.checkAllDayEvent = new System.Windows.Forms.CheckBox();
            this.recurringLabel = new System.Windows.Forms.Label();
            this.recurrenceCaptionLabel = new System.Windows.Forms.Label();
            this.reminderTimes = new System.Windows.Forms.ComboBox();
            this.remindMeBox = new System.Windows.Forms.CheckBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.saveButton = new System.Windows.Forms.ToolStripButton();
            this.recurringButton = new System.Windows.Forms.ToolStripButton();
            this.deleteButton = new System.Windows.Forms.ToolStripButton();
            this.pictureBox11 = new System.Windows.Forms.PictureBox();
            this.pictureBox10 = new System.Windows.Forms.PictureBox();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox9 = new System.Windows.Forms.PictureBox();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.pictureBox8 = new System.Windows.Forms.PictureBox();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).BeginInit();
            this.SuspendLayout();
            // 
            // subjectLabel
            // 
            resources.ApplyResources(this.subjectLabel, "subjectLabel");
            this.subjectLabel.Name = "subjectLabel";
            // 
            // subjectBox
            // 
            resources.ApplyResources(this.subjectBox, "subjectBox");
            this.subjectBox.Name = "subjectBox";
            // 
            // locationLabel
            // 
            resources.ApplyResources(this.locationLabel, "locationLabel");
            this.locationLabel.Name = "locationLabel";
            // 
            // endTimeLabel
            // 
            resources.ApplyResources(this.endTimeLabel, "endTimeLabel");
            this.endTimeLabel.Name = "endTimeLabel";
            // 
            // startTimeLabel
            // 
            resources.ApplyResources(this.startTimeLabel, "startTimeLabel");
            this.startTimeLabel.Name = "startTimeLabel";
            // 
            // descriptionBox
            // 
            this.descriptionBox.AcceptsReturn = true;
            resources.ApplyResources(this.descriptionBox, "descriptionBox");
            this.descriptionBox.Name = "descriptionBox";
            // 
            // startTimePicker
            // 
            resources.ApplyResources(this.startTimePicker, "startTimePicker");
            this.startTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.startTimePicker.Name = "startTimePicker";
            this.startTimePicker.ShowUpDown = true;
            // 
            // startDatePicker
            // 
            this.startDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.startDatePicker, "startDatePicker");
            this.startDatePicker.Name = "startDatePicker";
            // 
            // endTimePicker
            // 
            resources.ApplyResources(this.endTimePicker, "endTimePicker");
            this.endTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.endTimePicker.Name = "endTimePicker";
            this.endTimePicker.ShowUpDown = true;
            // 
            // endDatePicker
            // 
            this.endDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.endDatePicker, "endDatePicker");
            this.endDatePicker.Name = "endDatePicker";
            // 
            // locationsList
            // 
            resources.ApplyResources(this.locationsList, "locationsList");
            this.locationsList.Name = "locationsList";
            // 
            // contactsList
            // 
            resources.ApplyResources(this.contactsList, "contactsList");
            this.contactsList.Name = "contactsList";
            this.contactsList.CheckOnClick = true;
            // 
            // checkAllDayEvent
            // 
            resources.ApplyResources(this.checkAllDayEvent, "checkAllDayEvent");
            this.checkAllDayEvent.Name = "checkAllDayEvent";
            this.checkAllDayEvent.CheckedChanged += new System.EventHandler(this.OnCheckAllDayEventCheckedChanged);
            // 
            // recurringLabel
            // 
            resources.ApplyResources(this.recurringLabel, "recurringLabel");
            this.recurringLabel.Name = "recurringLabel";
            // 
            // recurrenceCaptionLabel
            // 
            resources.ApplyResources(this.recurrenceCaptionLabel, "recurrenceCaptionLabel");
            this.recurrenceCaptionLabel.Name = "recurrenceCaptionLabel";
            // 
            // reminderTimes
            // 
            this.reminderTimes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.reminderTimes, "reminderTimes");
            this.reminderTimes.Items.AddRange(new object[] {
            resources.GetString("reminderTimes.Items"),
            resources.GetString("reminderTimes.Items1"),
            resources.GetString("reminderTimes.Items2"),
            resources.GetString("reminderTimes.Items3"),
            resources.GetString("reminderTimes.Items4"),
            resources.GetString("reminderTimes.Items5"),
            resources.GetString("reminderTimes.Items6"),
            resources.GetString("reminderTimes.Items7"),
            resources.GetString("reminderTimes.Items8"),
            resources.GetString("reminderTimes.Items9"),
            resources.GetString("reminderTimes.Items10"),
            resources.GetString("reminderTimes.Items11"),
            resources.GetString("reminderTimes.Items12"),
            resources.GetString("reminderTimes.Items13"),
            resources.GetString("reminderTimes.Items14"),
            resources.GetString("reminderTimes.Items15"),
            resources.GetString("reminderTimes.Items16"),
            resources.GetString("reminderTimes.Items17"),
            resources.GetString("reminderTimes.Items18")});
            this.reminderTimes.Name = "reminderTimes";
            // 
            // remindMeBox
            // 
            resources.ApplyResources(this.remindMeBox, "remindMeBox");
            this.remindMeBox.Name = "remindMeBox";
            this.remindMeBox.CheckedChanged += new System.EventHandler(this.OnRemindMeBoxCheckedChanged);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveButton,
            this.recurringButton,
            this.deleteButton});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // saveButton
            // 
            this.saveButton.Image = global::IxvoTran.Scheduling.WinForms.Properties.Resources.Save;
            resources.ApplyResources(this.saveButton, "saveButton");
            this.saveButton.Name = "saveButton";
            this.saveButton.Click += new System.EventHandler(this.OnSaveButtonClick);
            // 
            // recurringButton
            // 
            this.recurringButton.Image = global::IxvoTran.Scheduling.WinForms.Properties.Resources.Recurrence;
            resources.ApplyResources(this.recurringButton, "recurringButton");
            this.recurringButton.Name = "recurringButton";
            this.recurringButton.Click += new System.EventHandler(this.OnRecurringButtonClick);
            // 
            // deleteButton
            // 
            this.deleteButton.Image = global::IxvoTran.Scheduling.WinForms.Properties.Resources.Delete;
            resources.ApplyResources(this.deleteButton, "deleteButton");
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Click += new System.EventHandler(this.OnDeleteButtonClick);
            // 
            // pictureBox11
            // 
            resources.ApplyResources(this.pictureBox11, "pictureBox11");
            this.pictureBox11.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.pictureBox11.Name = "pictureBox11";
            this.pictureBox11.TabStop = false;
            // 
            // pictureBox10
            // 
            resources.ApplyResources(this.pictureBox10, "pictureBox10");
            this.pictureBox10.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.pictureBox10.Name = "pictureBox10";
            this.pictureBox10.TabStop = false;
            // 
            // pictureBox7
            // 
            resources.ApplyResources(this.pictureBox7, "pictureBox7");
            this.pictureBox7.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.TabStop = false;
            // 
            // pictureBox3
            // 
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox9
            // 
            this.pictureBox9.BackColor = System.Drawing.SystemColors.AppWorkspace;
            resources.ApplyResources(this.pictureBox9, "pictureBox9");
            this.pictureBox9.Name = "pictureBox9";
            this.pictureBox9.TabStop = false;
            // 
            // pictureBox6
            // 
            resources.ApplyResources(this.pictureBox6, "pictureBox6");
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::IxvoTran.Scheduling.WinForms.Properties.Resources.Bell;
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox5
            // 
            resources.ApplyResources(this.pictureBox5, "pictureBox5");
            this.pictureBox5.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.TabStop = false;
            // 
            // pictureBox8
            // 
            resources.ApplyResources(this.pictureBox8, "pictureBox8");
            this.pictureBox8.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.pictureBox8.Name = "pictureBox8";
            this.pictureBox8.TabStop = false;
            // 
            // AppointmentForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.reminderTimes);
            this.Controls.Add(this.remindMeBox);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.contactsList);
            this.Controls.Add(this.locationsList);
            this.Controls.Add(this.descriptionBox);
            this.Controls.Add(this.subjectBox);
            this.Controls.Add(this.pictureBox9);
            this.Controls.Add(this.pictureBox7);
            this.Controls.Add(this.pictureBox3);
            this.Controls.Add(this.pictureBox11);
            this.Controls.Add(this.pictureBox10);
            this.Controls.Add(this.subjectLabel);
            this.Controls.Add(this.locationLabel);
            this.Controls.Add(this.checkAllDayEvent);
            this.Controls.Add(this.startTimeLabel);
            this.Controls.Add(this.startTimePicker);
            this.Controls.Add(this.endTimeLabel);
            this.Controls.Add(this.endTimePicker);
            this.Controls.Add(this.endDatePicker);
            this.Controls.Add(this.startDatePicker);
            this.Controls.Add(this.recurringLabel);
            this.Controls.Add(this.pictureBox6);
            this.Controls.Add(this.recurrenceCaptionLabel);
            this.Controls.Add(this.pictureBox5);
            this.Controls.Add(this.pictureBox8);
            this.Name = "AppointmentForm";
            this.ShowInTaskbar = false;
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        private void OnCheckAllDayEventCheckedChanged(object sender, EventArgs e)
		{
			// The time pickers are hidden for an all-day event because ApplyItemChanges ignores
			// their values in that case.
			this.startTimePicker.Visible = !checkAllDayEvent.Checked;
			this.endTimePicker.Visible = !checkAllDayEvent.Checked;

			// The form shows the last day of an all-day event inclusively, while ApplyItemChanges
			// stores the end as the following midnight. Checking the box with an end at 00:00
			// moves the end date back one day, and never before the start date. For example, a
			// start at day D and an end at D+2 00:00 shows D+1; an end at D 00:00 would become
			// D-1, so it is clamped to D.
			if (checkAllDayEvent.Checked == true)
			{
				System.DateTime endTime = endTimePicker.Value;
				if (endTime.Hour == 0 && endTime.Minute == 0)
				{
					System.DateTime endDate = endDatePicker.Value.Date;
					endDate -= TimeSpan.FromDays(1);
					if (endDate < startDatePicker.Value.Date)
						endDate = startDatePicker.Value.Date;
					endDatePicker.Value = endDate;
				}
			}
			else
			{
				// Unchecking reverses the shift by moving a midnight end forward one day. A
				// clamped end is moved forward too, so day D becomes D+1.
				System.DateTime endTime = endTimePicker.Value;
				if (endTime.Hour == 0 && endTime.Minute == 0)
				{
					System.DateTime endDate = endDatePicker.Value.Date;
					endDate += TimeSpan.FromDays(1);
					endDatePicker.Value = endDate;
				}
			}
		}

		/// <include file='Docs/AppointmentForm.xml' path='FocusedMembers/Member[@name="SetDates(System.DateTime, System.DateTime, System.Boolean)"]/*' />
		public void SetDates(
			DateTime start,
			DateTime end,
			bool allDay)
		{
			// Each date picker and its time picker get the same DateTime, and each shows only its
			// own part.
			startDatePicker.Value = start;
			startTimePicker.Value = start;
			endDatePicker.Value = end;
			endTimePicker.Value = end;
			// Setting Checked last fires OnCheckAllDayEventCheckedChanged only when the value
			// actually changes, and that handler may move a midnight end date by one day.
			checkAllDayEvent.Checked = allDay;
		}

		/// <include file='Docs/AppointmentForm.xml' path='FocusedMembers/Member[@name="SetAppointment(IxvoTran.Scheduling.Appointment)"]/*' />
		public virtual void SetAppointment(Appointment appointment)
		{
            // The visibility of both field groups is reset before the state of the new appointment
            // is applied. A null appointment clears item but leaves the controls showing their
            // previous values.
            item = appointment;
            ItemFieldsEnabled(true);
            RecurrenceFieldsEnabled(false);

            if (item != null)
            {
                // A clone is kept so that edits in RecurrenceForm do not touch the appointment's
                // own pattern until ApplyRecurrenceChanges runs. recStart and recEnd come from the
                // master, not from this occurrence.
                recurrence = null;
                if (item.Recurrence != null)
                {
                    recurrence = item.Recurrence.Clone() as Recurrence;
                    recStart = item.Recurrence.Master.StartTime;
                    recEnd = item.Recurrence.Master.EndTime;
                }

                // For an exception, the single start and end fields are hidden and the pattern
                // summary is shown instead.
                if (item.RecurrenceState == RecurrenceState.Exception)
                {
                    ItemFieldsEnabled(false);                    
                    RecurrenceFieldsEnabled(true);

                    this.recurringLabel.Text = formatInfo != null && localizationInfo != null ?
                        recurrence.ToLocalizedString(formatInfo, formatInfo.Calendar, localizationInfo) :
                        recurrence.ToString();
                }

                this.subjectBox.Text = item.Subject;
                this.descriptionBox.Text = item.DescriptionText;
                // Checking the all-day box a few lines below can fire its handler, but the all-day
                // block after it overwrites all four pickers anyway.
                this.startDatePicker.Value = item.StartTime;
                this.startTimePicker.Value = item.StartTime;
                this.endTimePicker.Value = item.EndTime;
                this.endDatePicker.Value = item.EndTime;
                this.checkAllDayEvent.Checked = item.AllDayEvent;
                // An all-day item is stored with an exclusive midnight end, so one day is
                // subtracted for display. For example, a StartTime of D 00:00 and an EndTime of
                // D+1 00:00 show as D to D, and ApplyItemChanges adds the day back.
                if (item.AllDayEvent)
                {
                    System.DateTime startTime = item.StartTime.Date;
                    this.startDatePicker.Value = startTime;
                    this.startTimePicker.Value = startTime;
                    System.DateTime endTime = item.EndTime.Date;
                    endTime -= TimeSpan.FromDays(1);
                    this.endTimePicker.Value = endTime;
                    this.endDatePicker.Value = endTime;
                }

                // Only Leading reminders are shown; any other type is displayed as no reminder.
                // The intervals are distinct, so at most one index matches. If none matches,
                // SelectedIndex keeps whatever value it had before.
                if (item.Reminder != null && item.Reminder.Type == ReminderType.Leading)
                {
                    this.remindMeBox.Checked = true;
                    TimeSpan reminderTime = this.item.Reminder.TimeInterval;
                    for (int i = 0; i < AppointmentForm.reminderIntervals.Length; i++)
                    {
                        if (reminderTime == AppointmentForm.reminderIntervals[i])
                            this.reminderTimes.SelectedIndex = i;
                    }
                }
                else
                {
                    this.remindMeBox.Checked = false;
                    // When there is no reminder, the selection returns to the 15-minute default
                    // used by the constructor.
                    this.reminderTimes.SelectedIndex = 3;
                }

                // Location check list box
                for (int i = 0; i < this.locationsList.Items.Count; i++)
                {
                    // If no listed location matches, including when item.Location is null, the
                    // combo keeps the selection from any earlier call.
                    if (locations[i] as Location == item.Location)
                    {
                        this.locationsList.SelectedIndex = i;
                        break;
                    }
                }

                // Contacts check list box
                for (int i = 0; i < this.contactsList.Items.Count; i++)
                {
                    // All checks are cleared first so that contacts from a previously loaded
                    // appointment do not carry over.
                    this.contactsList.SetItemChecked(i, false);
                }
                foreach (Contact c in this.item.Contacts)
                {
                    for (int i = 0; i < this.contactsList.Items.Count; i++)
                    {
                        // A contact attached to the appointment that is not in the schedule's list
                        // simply finds no match and is not shown.
                        if (contacts[i] as Contact == c)
                        {
                            this.contactsList.SetItemChecked(i, true);
                            break;
                        }
                    }
                }
            }
		}

        private void OnSaveButtonClick(object sender, EventArgs e)
        {
            // Close returns to this method, so ApplyChanges still runs afterwards and writes the
            // edits while the dialog is being dismissed.
            DialogResult = DialogResult.OK;
            Close();
            ApplyChanges();
        }

        private void OnRecurringButtonClick(object sender, EventArgs e)
        {
            // The child dialog gets the same layout direction, time format, working pattern and
            // master times. A new pattern is seeded from the item's own times only when there is
            // no pattern yet.
            RecurrenceForm rf = new RecurrenceForm(this.formatInfo, this.localizationInfo);

            rf.RightToLeft = this.RightToLeft;
            rf.RightToLeftLayout = this.RightToLeftLayout;
            rf.TimeFormat = timeFormat;
            rf.SetRecurrence(recurrence, recStart, recEnd);

            if (recurrence == null && item != null)
            {
                rf.SetDates(item.StartTime, item.EndTime);
            }

            // The remove action is offered only when a pattern exists; it returns Abort, which
            // clears the working pattern below.
            rf.EnableRemoveButton(recurrence != null);
            DialogResult dr = rf.ShowDialog();
            // OK replaces the pattern and times. Any result other than OK or Abort leaves the
            // working state as it was.
            if (dr == DialogResult.OK)
            {
                recurrence = rf.Recurrence;
                recStart = rf.StartTime;
                recEnd = rf.EndTime;
            }
            else if (dr == DialogResult.Abort)
            {
                recurrence = null;
            }
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
            rf.Dispose();

            // While a pattern exists, the single start and end fields are hidden and the times
            // come from recStart and recEnd instead.
            if (recurrence != null)
            {
                ItemFieldsEnabled(false);
                RecurrenceFieldsEnabled(true);

                this.recurringLabel.Text = formatInfo != null && localizationInfo != null ?
                        recurrence.ToLocalizedString(formatInfo, formatInfo.Calendar, localizationInfo) :
                        recurrence.ToString();
            }
            else
            {
                ItemFieldsEnabled(true);
                RecurrenceFieldsEnabled(false);
            }
        }

        private void OnDeleteButtonClick(object sender, EventArgs e)
        {
            // Only the dialog result is set; this method does not change the schedule.
            DialogResult = DialogResult.Abort;
            Close();
        }

        private void ItemFieldsEnabled(bool enabled)
        {
            // This toggles visibility, not Enabled. Passing true shows the time pickers even for
            // an all-day item; SetAppointment corrects this afterwards by setting
            // checkAllDayEvent.
            this.checkAllDayEvent.Visible = enabled;
            this.startTimeLabel.Visible = enabled;
            this.startDatePicker.Visible = enabled;
            this.endTimeLabel.Visible = enabled;
            this.endDatePicker.Visible = enabled;
            this.startTimePicker.Visible = enabled;
            this.endTimePicker.Visible = enabled;
        }

        private void RecurrenceFieldsEnabled(bool enabled)
        {
            this.recurringLabel.Visible = enabled;
            this.pictureBox6.Visible = enabled;
            this.recurrenceCaptionLabel.Visible = enabled;
        }

        private void OnRemindMeBoxCheckedChanged(object sender, EventArgs e)
        {
            // The interval combo can be changed only while a reminder is requested.
            this.reminderTimes.Enabled = this.remindMeBox.Checked;
        }

		private Appointment item;
		/// <summary>
		/// Both tables map a list position (int) to the Location or Contact shown at that position.
		/// </summary>
		private System.Collections.Hashtable locations, contacts;
		/// <summary>
		/// The working copy of the pattern and its master times. It stays separate from item until
		/// ApplyRecurrenceChanges copies it over.
		/// </summary>
		private Recurrence recurrence;
		private System.DateTime recStart, recEnd;
		private string timeFormat;
		private Schedule schedule;

        private DateTimeFormatInfo formatInfo;
        private LocalizationInfo localizationInfo;

        private System.Windows.Forms.Label subjectLabel;
        private System.Windows.Forms.TextBox subjectBox;
        private System.Windows.Forms.Label locationLabel;
        private System.Windows.Forms.PictureBox pictureBox11;
        private System.Windows.Forms.PictureBox pictureBox10;
        private System.Windows.Forms.Label endTimeLabel;
        private System.Windows.Forms.Label startTimeLabel;
        private System.Windows.Forms.PictureBox pictureBox7;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pictureBox9;
        private System.Windows.Forms.TextBox descriptionBox;
        private System.Windows.Forms.DateTimePicker startTimePicker;
        private System.Windows.Forms.DateTimePicker startDatePicker;
        private System.Windows.Forms.DateTimePicker endTimePicker;
        private System.Windows.Forms.DateTimePicker endDatePicker;
        private System.Windows.Forms.ComboBox locationsList;
        private System.Windows.Forms.CheckedListBox contactsList;
        private System.Windows.Forms.Label recurrenceCaptionLabel;
        private System.Windows.Forms.Label recurringLabel;
        private System.Windows.Forms.CheckBox checkAllDayEvent;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.CheckBox remindMeBox;
        private System.Windows.Forms.ComboBox reminderTimes;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.PictureBox pictureBox8;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton saveButton;
        private System.Windows.Forms.ToolStripButton recurringButton;
        private System.Windows.Forms.ToolStripButton deleteButton;
        private System.ComponentModel.IContainer components;

        private void ApplyChanges()
        {
            // If no appointment was loaded, a new Appointment receives the form's values.
            Appointment app = item;
            if (app == null)
                app = new Appointment();

            bool applyItem = false;
            bool applyRecurrence = false;

            // Both command executions below happen inside one composite operation, so they are
            // either committed or cancelled together.
            schedule.StartCompositeOperation();

            // Each ChangeItemCommand is created before its group of changes is made and executed
            // after them: first the item fields, then the recurrence.
            ChangeItemCommand itemCommand = new ChangeItemCommand(schedule, app);
            applyItem = this.ApplyItemChanges(app);

            schedule.ExecuteCommand(itemCommand);

            ChangeItemCommand recurrenceCommand = new ChangeItemCommand(schedule, app);

            applyRecurrence = this.ApplyRecurrenceChanges(app);

            // in case if only start/end were changed for an occurrence, but not whole pattern
            if (!applyRecurrence && app.RecurrenceState != RecurrenceState.None && applyItem)
                app.Recurrence.MarkException(app, false);

            schedule.ExecuteCommand(recurrenceCommand);

            // When nothing changed, the composite operation is cancelled instead of committed.
            if (applyItem || applyRecurrence)
                schedule.CommitCompositeOperation();
            else
                schedule.CancelCompositeOperation();

            // Stores the edited or newly created appointment so the Appointment property returns
            // it.
            item = app;
        }

        /// <summary>
        /// Applies changes made in the form fields to an appointment.
        /// </summary>
        /// <param name="app"></param>
        /// <returns></returns>
        protected virtual bool ApplyItemChanges(Appointment app)
        {
            // Each property is compared before it is assigned, so unchanged values are not
            // written. The return value is true if any field differed.
            bool result = false;

            if (app.Subject != this.subjectBox.Text)
            {
                app.Subject = this.subjectBox.Text;
                result = true;
            }
            if (app.DescriptionText != this.descriptionBox.Text)
            {
                app.DescriptionText = this.descriptionBox.Text;
                result = true;
            }
            if (app.AllDayEvent != checkAllDayEvent.Checked)
            {
                app.AllDayEvent = checkAllDayEvent.Checked;
                result = true;
            }

            System.DateTime startDate = startDatePicker.Value;
            System.DateTime startTime = startTimePicker.Value;
            System.DateTime endDate = endDatePicker.Value;
            System.DateTime endTime = endTimePicker.Value;
            // The date comes from the date picker and the hour and minute from the time picker;
            // seconds are dropped. For example, date D with a time of 14:35:20 gives D 14:35:00.
            System.DateTime start = new System.DateTime(startDate.Year, startDate.Month, startDate.Day,
                startTime.Hour, startTime.Minute, 0);
            System.DateTime end = new System.DateTime(endDate.Year, endDate.Month, endDate.Day,
                endTime.Hour, endTime.Minute, 0);

            // All-day items span whole days with an exclusive end. A start of D 09:00 with end
            // date D gives D 00:00 to D+1 00:00, and an end date before the start is raised to
            // start plus one day.
            if (checkAllDayEvent.Checked)
            {
                start = start.Date;
                end = end.Date + TimeSpan.FromDays(1);
                if (end <= start)
                {
                    end = start + TimeSpan.FromDays(1);
                }
            }

            // A start later than the end is pulled back to the end, which gives a zero-length
            // appointment.
            if (start > end) start = end;

            if (app.StartTime != start)
            {
                app.StartTime = start;
                result = true;
            }
            if (app.EndTime != end)
            {
                app.EndTime = end;
                result = true;
            }

            // Update location
            int locationIndex = this.locationsList.SelectedIndex;
            Location location = null;
            // SelectedIndex -1 means no selection, so null is assigned and any existing location
            // is cleared.
            if (locationIndex != -1)
                location = this.locations[locationIndex] as Location;

            if (app.Location != location)
            {
                app.Location = location;
                result = true;
            }

            // Update attendees
            for (int i = 0; i < this.contactsList.Items.Count; i++)
            {
                // Only contacts listed in the form are added or removed. Any other contacts on the
                // appointment are left as they are.
                Contact c = this.contacts[i] as Contact;
                if (this.contactsList.GetItemChecked(i))
                {
                    if (!app.Contacts.Contains(c))
                    {
                        app.Contacts.Add(c);
                        result = true;
                    }
                }
                else
                {
                    if (app.Contacts.Contains(c))
                    {
                        app.Contacts.Remove(c);
                        result = true;
                    }
                }
            }

            // Update reminder
            if (this.remindMeBox.Checked)
            {
                // A new reminder takes the selected interval, or reminderIntervals[1] (5 minutes)
                // when nothing is selected.
                if (app.Reminder == null)
                {
                    Reminder r = new Reminder();
                    if (this.reminderTimes.SelectedIndex != -1)
                        r.TimeInterval = reminderIntervals[this.reminderTimes.SelectedIndex];
                    else
                        r.TimeInterval = reminderIntervals[1];
                    app.Reminder = r;
                    result = true;
                }
                else
                {
                    // An existing reminder of another type is switched to Leading, because the
                    // form edits only leading reminders.
                    if (app.Reminder.Type != ReminderType.Leading)
                    {
                        app.Reminder.Type = ReminderType.Leading;
                        result = true;
                    }

                    TimeSpan ts = this.reminderTimes.SelectedIndex != -1 ? reminderIntervals[this.reminderTimes.SelectedIndex] : 
                        reminderIntervals[1];
                    if (app.Reminder.TimeInterval != ts)
                    {
                        app.Reminder.TimeInterval = ts;
                        result = true;
                    }
                }
            }
            else
            {
                // Unchecking removes any reminder, including a non-Leading one that SetAppointment
                // displayed as no reminder.
                if (app.Reminder != null)
                {
                    app.Reminder = null;
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Applies changes made to the recurrence primitives when 
        /// an appointment has a recurrence pattern.
        /// </summary>
        /// <param name="app"></param>
        /// <returns></returns>
        protected virtual bool ApplyRecurrenceChanges(Appointment app)
        {
            // The pattern counts as changed when exactly one side has a pattern, or when both have
            // one and SamePatternAs returns false. It counts as unchanged when neither side has a
            // pattern.
            bool result = true;
            if (app.Recurrence == null && this.recurrence == null)
                result = false;
            else if (app.Recurrence != null)
                result = !app.Recurrence.SamePatternAs(this.recurrence);

            // An identical pattern still counts as changed when the appointment's times differ
            // from the working master times.
            if (!result && this.recurrence != null)
            {
                if (app.StartTime != this.recStart ||
                    app.EndTime != this.recEnd)
                    result = true;
            }

            if (result)
            {
                if (app.Recurrence != null)
                {
                    if (this.recurrence != null)
                    {
                        // The working pattern is copied into the existing recurrence object rather
                        // than replacing it.
                        app.Recurrence.ApplyPattern(this.recurrence);
                    }
                    else
                    {
                        // Exceptions are automatically removed in case the pattern is cleared
                        if (app.RecurrenceState == RecurrenceState.Exception)
                        {
                            // An exception only drops its own link. For any other item, the
                            // pattern is removed from the master under a separate command.
                            app.Recurrence = null;
                        }
                        else
                        {
                            ChangeItemCommand command = new ChangeItemCommand(schedule, app.Recurrence.Master);
                            app.Recurrence.Master.Recurrence = null;
                            schedule.ExecuteCommand(command);
                        }
                    }
                }
                else
                {
                    // The appointment gets a clone, so later edits to the working copy in this
                    // form do not affect it.
                    app.Recurrence = this.recurrence.Clone() as Recurrence;
                }

                if (this.recurrence != null)
                {
                    // An exception receives the working times directly; for any other item, the
                    // master's times are set under their own command.
                    if (app.RecurrenceState == RecurrenceState.Exception)
                    {
                        app.StartTime = this.recStart;
                        app.EndTime = this.recEnd;
                    }
                    else
                    {
                        ChangeItemCommand command = new ChangeItemCommand(schedule, app.Recurrence.Master);
                        app.Recurrence.Master.StartTime = this.recStart;
                        app.Recurrence.Master.EndTime = this.recEnd;
                        schedule.ExecuteCommand(command);
                    }
                }
            }
            // True when the pattern or the master times were changed. ApplyChanges uses this to
            // decide whether to mark an exception and whether to commit.
            return result;
        }

	}
} // IxvoTran.Scheduling.WinForms
