/*
 * Defines a scheduling task resource that carries dates, text, status, priority, progress,
 * durations, costs, an image index and an optional reminder, and moves that state through three
 * persistence paths. The binary and XML pairs of SaveTo and LoadFrom each handle the base resource
 * first and then the task's own fields, so the save and load side of each format must agree on
 * layout. The ASP.NET view-state pair copies only non-default fields into the ViewState bag and
 * reads them back, using the constructor's values as the fallback for absent keys. Property
 * setters keep only the day part of dates and reject out-of-range progress, while the
 * ShouldSerialize and Reset methods let designers detect and restore the same date sentinels.
 */
using System;
using System.IO;
using Sd = System.Drawing;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Xml.XPath;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using Converters;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Nested markup is parsed into properties rather than child controls, and the type converter
	/// is the TaskItem type.
	/// </summary>
	[ParseChildren(true)]
	[PersistChildren(false)]
	[TypeConverter(typeof(TaskItem))]
	public class Task : Resource
	{
		/// <summary>
		/// Sets the defaults the rest of the class treats as unset: MaxValue for the due and actual
		/// end dates, MinValue for the two start dates, empty strings, NotStarted, Normal, zero
		/// numbers and image index -1. SaveViewState omits exactly these values and the
		/// ShouldSerialize methods compare against the date sentinels, so a default changed here
		/// must be changed there too.
		/// </summary>
		public Task()
		{
			
			// The inherited Id is produced by UniqueIds.CreateId from a string taken from the
			// string table.
			Id = UniqueIds.CreateId(StringTable.GetString(12899));			
			_dueDate = DateTime.MaxValue;
			_startDate = DateTime.MinValue;
			_actualEnd = DateTime.MaxValue;
			_actualStart = DateTime.MinValue;
			_completed = false;
			_subject = "";
			_details = "";
			_status = TaskStatus.NotStarted;
			_priority = TaskPriority.Normal;
			_progress = 0f;
			_estimatedDuration = 0;
			_actualDuration = 0;
			_estimatedCost = 0f;
			_actualCost = 0f;
			_imageIndex = -1;
			_reminder = null;
		}

		/// <summary>
		/// Writes the base resource's fields first and then the task's fields in a fixed order with
		/// no names or markers between them. LoadFrom must read them back in exactly this order and
		/// with the same types, so adding, removing or reordering a field here needs the same
		/// change there, and streams written with the old layout would no longer line up.
		/// </summary>
		public override void SaveTo(BinaryWriter writer, BinarySerializationContext context)
		{
			base.SaveTo(writer, context);

			context.WriteDateTime(_dueDate, writer);
			context.WriteDateTime(_startDate, writer);
			context.WriteDateTime(_actualEnd, writer);
			context.WriteDateTime(_actualStart, writer);
			context.WriteBool(_completed, writer);
			context.WriteString(_subject, writer);
			context.WriteString(_details, writer);
			// Enums go through WriteEnum and come back from ReadEnum as a value that LoadFrom
			// casts to TaskStatus and TaskPriority.
			context.WriteEnum(_status, writer);
			context.WriteEnum(_priority, writer);
			context.WriteFloat(_progress, writer);
			context.WriteInt(_estimatedDuration, writer);
			context.WriteInt(_actualDuration, writer);
			context.WriteFloat(_estimatedCost, writer);
			context.WriteFloat(_actualCost, writer);
			context.WriteInt(_imageIndex, writer);
			// The reminder is passed as is, including when it is still null from the constructor.
			context.WriteReminder(_reminder, writer);
		}

		public override void LoadFrom(BinaryReader reader, BinarySerializationContext context)
		{
			// The base class must read first, because SaveTo wrote its fields before the task's
			// own.
			base.LoadFrom(reader, context);

			_dueDate = context.ReadDateTime(reader);
			_startDate = context.ReadDateTime(reader);
			_actualEnd = context.ReadDateTime(reader);
			_actualStart = context.ReadDateTime(reader);
			_completed = context.ReadBool(reader);
			_subject = context.ReadString(reader);
			_details = context.ReadString(reader);
			_status = (TaskStatus)context.ReadEnum(reader);
			_priority = (TaskPriority)context.ReadEnum(reader);
			_progress = context.ReadFloat(reader);
			_estimatedDuration = context.ReadInt(reader);
			_actualDuration = context.ReadInt(reader);
			_estimatedCost = context.ReadFloat(reader);
			_actualCost = context.ReadFloat(reader);
			_imageIndex = context.ReadInt(reader);
			_reminder = context.ReadReminder(reader);
		}

		/// <summary>
		/// Writes each field as a named child of element, so unlike the binary form LoadFrom finds
		/// values by name rather than by position. Status and Priority are written as enum names
		/// rather than numbers.
		/// </summary>
		public override void SaveTo(XmlElement element, XmlSerializationContext context)
		{
			base.SaveTo(element, context);

			XmlElement dueDate = context.WriteDateTime(_dueDate, "DueDate", element);
			XmlElement startDate = context.WriteDateTime(_startDate, "StartDate", element);
			XmlElement actualEnd = context.WriteDateTime(_actualEnd, "ActualEnd", element);
			XmlElement actualStart = context.WriteDateTime(_actualStart, "ActualStart", element);
			XmlElement completed = context.WriteBool(_completed, "Completed", element);
			XmlElement subject = context.WriteString(_subject, "Subject", element);
			XmlElement details = context.WriteString(_details, "Details", element);
			context.WriteString(_status.ToString(), "Status", element);
			XmlElement priority = context.WriteString(_priority.ToString(), "Priority", element);
			XmlElement progress = context.WriteFloat(_progress, "Progress", element);
			XmlElement estimatedDuration = context.WriteInt(_estimatedDuration, "EstimatedDuration", element);
			XmlElement actualDuration = context.WriteInt(_actualDuration, "ActualDuration", element);
			XmlElement estimatedCost = context.WriteFloat(_estimatedCost, "EstimatedCost", element);
			XmlElement actualCost = context.WriteFloat(_actualCost, "ActualCost", element);
			context.WriteInt(_imageIndex, "ImageIndex", element);
			XmlElement reminder = context.WriteReminder(_reminder, "Reminder", element);
		}

		public override void LoadFrom(XmlElement element, XmlSerializationContext context)
		{
			base.LoadFrom(element, context);

			_dueDate = context.ReadDateTime("DueDate", element);
			_startDate = context.ReadDateTime("StartDate", element);
			_actualEnd = context.ReadDateTime("ActualEnd", element);
			_actualStart = context.ReadDateTime("ActualStart", element);
			_completed = context.ReadBool("Completed", element);
			_subject = context.ReadString("Subject", element);
			_details = context.ReadString("Details", element);
			// Parses the stored name back into the enum; a task saved with NotStarted writes the
			// text NotStarted, which ParseEnum turns back into TaskStatus.NotStarted.
			_status = (TaskStatus)ValueConverter.ParseEnum(typeof(TaskStatus), context.ReadString("Status", element));
			_priority = (TaskPriority)ValueConverter.ParseEnum(typeof(TaskPriority), context.ReadString("Priority", element));
			_progress = context.ReadFloat("Progress", element);
			_estimatedDuration = context.ReadInt("EstimatedDuration", element);
			_actualDuration = context.ReadInt("ActualDuration", element);
			_estimatedCost = context.ReadFloat("EstimatedCost", element);
			_actualCost = context.ReadFloat("ActualCost", element);
			_imageIndex = context.ReadInt("ImageIndex", element);
			_reminder = context.ReadReminder("Reminder", element);
		}

		/// <summary>
		/// Gets or sets the index of the image in the associated
		/// calendar's TaskImages image list.
		/// </summary>
		[DefaultValue(-1)]
		[Description("The index of the image associated with this task.")]
		[Category("Data")]		
		public int ImageIndex
		{
			get { return _imageIndex; }
			set 
			{
				if (_imageIndex == value)
					return;
				_imageIndex = value;
			}
		}

		/// <summary>
		/// Gets or sets the task's due date.
		/// </summary>
		[Description("The task's due date.")]
		[Category("Data")]		
		public DateTime DueDate
		{
			get { return _dueDate; }
			set
			{ 
				// The setter keeps only the date part, except for the MaxValue sentinel, so a time
				// of day is dropped. For example, 10:30 on a day is stored as 00:00 of that day.
				DateTime date = value == DateTime.MaxValue ? value : value.Date;
				if (_dueDate == date)
					return;
				_dueDate = date;
			}
		}

		/// <summary>
		/// Follows the ShouldSerializeX and ResetX naming that designers find by reflection: the
		/// due date is persisted only when it differs from the MaxValue sentinel, and ResetDueDate
		/// restores that sentinel.
		/// </summary>
		private bool ShouldSerializeDueDate()
		{
			return _dueDate != DateTime.MaxValue;
		}

		private void ResetDueDate()
		{
			// Writes the field directly; going through the setter would give the same value, since
			// the setter passes MaxValue through unchanged.
			_dueDate = DateTime.MaxValue;
		}

		/// <summary>
		/// Gets or sets the task's start date.
		/// </summary>
		[Description("The task's start date.")]
		[Category("Data")]		
		public DateTime StartDate
		{
			get { return _startDate; }
			set
			{ 
				// Only the day part is stored, so setting 2:15 PM on a day stores midnight of that
				// day. MinValue needs no special case because its Date is MinValue itself.
				if (_startDate == value.Date)
					return;
				_startDate = value.Date;
			}
		}

		private bool ShouldSerializeStartDate()
		{
			return _startDate != DateTime.MinValue;
		}

		private void ResetStartDate()
		{
			// Goes through the setter, which leaves MinValue unchanged, so the field ends up equal
			// to the sentinel ShouldSerializeStartDate tests.
			StartDate = DateTime.MinValue;
		}

		/// <summary>
		/// Gets or sets the task's actual completion date.
		/// </summary>
		[Description("The task's actual completion date.")]
		[Category("Data")]		
		public DateTime ActualEnd
		{
			get { return _actualEnd; }
			set
			{ 
				// MaxValue is kept as is because MaxValue.Date is midnight of the last day, which
				// would no longer equal the sentinel that ShouldSerializeActualEnd and
				// SaveViewState test for.
				DateTime date = value == DateTime.MaxValue ? value : value.Date;
				if (_actualEnd == date)
					return;
				_actualEnd = date;
			}
		}

		private bool ShouldSerializeActualEnd()
		{
			return _actualEnd != DateTime.MaxValue;
		}

		private void ResetActualEnd()
		{
			ActualEnd = DateTime.MaxValue;
		}

		/// <summary>
		/// Gets or sets the task's actual start date.
		/// </summary>
		[Description("The task's actual start date.")]
		[Category("Data")]		
		public DateTime ActualStart
		{
			get { return _actualStart; }
			set
			{ 
				// Compares against value.Date, so setting a different time on the same day changes
				// nothing.
				if (_actualStart == value.Date)
					return;
				_actualStart = value.Date;
			}
		}

		private bool ShouldSerializeActualStart()
		{
			return _actualStart != DateTime.MinValue;
		}

		private void ResetActualStart()
		{
			ActualStart = DateTime.MinValue;
		}

		/// <summary>
		/// Gets or sets the task subject.
		/// </summary>
		[DefaultValue("")]
		[Description("The subject of this task.")]
		[Category("Data")]		
		public string Subject
		{
			get { return _subject; }
			set 
			{
				if (_subject == value)
					return;
				_subject = value;
			}
		}

		/// <summary>
		/// Gets or sets the task's details.
		/// </summary>
		[DefaultValue("")]
		[Description("The detailed description of this task.")]
		[Category("Data")]		
		public string Details
		{
			get { return _details; }
			set 
			{
				if (_details == value)
					return;
				_details = value;
			}
		}

		/// <summary>
		/// Gets or sets the task status.
		/// </summary>
		[DefaultValue(TaskStatus.NotStarted)]
		[Description("The status of this task.")]
		[Category("Data")]		
		public TaskStatus Status
		{
			get { return _status; }
			set
			{ 
				if (_status == value)
					return;
				_status = value;
			}
		}

		/// <summary>
		/// Gets or sets the task priority.
		/// </summary>
		[DefaultValue(TaskPriority.Normal)]
		[Description("The task priority.")]
		[Category("Data")]		
		public TaskPriority Priority
		{
			get { return _priority; }
			set
			{ 
				if (_priority == value)
					return;
				_priority = value;
			}
		}

		/// <summary>
		/// Gets or sets the task progress;
		/// </summary>
		[DefaultValue(0f)]
		[Category("Data")]
		[Description("The task progress measured in percents.")]
		public float Progress
		{
			get { return _progress; }
			set
			{
				// Values outside 0 to 100 are ignored rather than clamped; setting 150 leaves the
				// previous progress in place, while 0 and 100 themselves are accepted.
				if (value < 0 || value > 100)
					return;
				if (_progress == value)
					return;
				_progress = value;
			}
		}

		/// <summary>
		/// Gets or sets the task estimated duration.
		/// </summary>
		[Description("The estimated duration of this task.")]
		[DefaultValue(0)]
		[Category("Data")]		
		public int EstimatedDuration
		{
			get { return _estimatedDuration; }
			set
			{ 
				if (_estimatedDuration == value)
					return;
				_estimatedDuration = value;
			}
		}

		/// <summary>
		/// Gets or sets the task duration.
		/// </summary>
		[Description("The task actual duration measured in minutes.")]
		[DefaultValue(0)]
		[Category("Data")]
		public int ActualDuration
		{
			get { return _actualDuration; }
			set
			{ 
				if (_actualDuration == value)
					return;
				_actualDuration = value;
			}
		}

		/// <summary>
		/// Gets or sets the task estimated cost.
		/// </summary>
		[Description("The estimated cost of this task.")]
		[Category("Data")]		
		[DefaultValue(0f)]		
		public float EstimatedCost
		{
			get { return _estimatedCost; }
			set
			{
				if (_estimatedCost == value)
					return;
				_estimatedCost = value;
			}
		}

		/// <summary>
		/// Gets or sets the task actual cost.
		/// </summary>
		[Description("The actual cost of this task.")]
		[Category("Data")]
		[DefaultValue(0f)]
		public float ActualCost
		{
			get { return _actualCost; }
			set
			{
				if (_actualCost == value)
					return;
				_actualCost = value;
			}
		}

		/// <summary>
		/// Gets or sets the associated reminder.
		/// </summary>
		/// <value>A <see cref="Reminder"/> instance.</value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Reminder Reminder
		{
			get { return _reminder; }
			// Assigns without an equality check; setting null removes the reminder, after which
			// SaveViewState drops its view-state entry.
			set { _reminder = value; }
		}

		/// <summary>
		/// Restores view-state information from a previous page request
		/// that was saved by the SaveViewState method.
		/// </summary>
		/// <param name="state">An Object that represents the control state
		/// to restore.</param>
		public override void LoadViewState(object state)
		{
			// A null state leaves every field as it is. Otherwise the base call must run first,
			// because it restores the ViewState bag that the reads below take their values from.
			if (state != null)
			{
				base.LoadViewState(state);

				object val;

				// Each key is present only when SaveViewState found a non-default value, so a
				// missing key keeps the current field value. Dates are rebuilt from their stored
				// tick counts.
				val = ViewState["due_date"];
				if (val != null)
					_dueDate = new DateTime((long)val);
				val = ViewState["start_date"];
				if (val != null)
					_startDate = new DateTime((long)val);
				val = ViewState["actual_end"];
				if (val != null)
					_actualEnd = new DateTime((long)val);
				val = ViewState["actual_start"];
				if (val != null)
					_actualStart = new DateTime((long)val);
				val = ViewState["completed"];
				// Presence alone means true, since SaveViewState stores this key only when the
				// flag is set.
				if (val != null)
					_completed = true;
				val = ViewState["subject"];
				if (val != null)
					_subject = (string)val;
				val = ViewState["details"];
				if (val != null)
					_details = (string)val;
				val = ViewState["status"];
				if (val != null)
					_status = (TaskStatus)val;
				val = ViewState["priority"];
				if (val != null)
					_priority = (TaskPriority)val;
				val = ViewState["progress"];
				if (val != null)
					_progress = (float)val;
				val = ViewState["estimated_duration"];
				if (val != null)
					_estimatedDuration = (int)val;
				val = ViewState["actual_duration"];
				if (val != null)
					_actualDuration = (int)val;
				val = ViewState["estimated_cost"];
				if (val != null)
					_estimatedCost = (float)val;
				val = ViewState["actual_cost"];
				if (val != null)
					_actualCost = (float)val;
				val = ViewState["reminder"];
				if (val != null)
				{
					// A Pair holds a registered class id and the reminder's own state; when the id
					// is known in Schedule.classesById, that class is created through its
					// parameterless constructor so the subclass survives the round trip. Whenever
					// a Pair was found, the state passed on is its Second part, even if no
					// instance could be created from the id.
					Pair p = val as Pair;
					if (p != null)
					{
						string classId = p.First.ToString();
						if (Schedule.classesById.ContainsKey(classId))
						{
							ConstructorInfo ci = Schedule.classesById[classId].ClassType.GetConstructor(Type.EmptyTypes);
							if (ci != null)
								Reminder = ci.Invoke(new object[0]) as Reminder;
						}
						val = p.Second;
					}
					// A plain Reminder is created only when none exists yet, so an already
					// assigned reminder receives the state instead of being replaced.
					if (Reminder == null)
						Reminder = new Reminder();
					((IStateManager)Reminder).LoadViewState(val);
				}
				val = ViewState["image_index"];
				if (val != null)
					_imageIndex = (int)val;
			}
		}

		/// <summary>
		/// Saves any state that was modified after the TrackViewState method was called.
		/// </summary>
		/// <returns>An Object that represents the control state to be saved.</returns>
		public override object SaveViewState()
		{
			// Each field is written only when it differs from its constructor default and removed
			// otherwise, so a key left from an earlier save does not survive a reset to the
			// default. Dates are stored as tick counts, which LoadViewState turns back into
			// DateTime values.
			if (_dueDate != DateTime.MaxValue)
				ViewState["due_date"] = _dueDate.Ticks;
			else
				ViewState.Remove("due_date");
			if (_startDate != DateTime.MinValue)
				ViewState["start_date"] = _startDate.Ticks;
			else
				ViewState.Remove("start_date");
			if (_actualEnd != DateTime.MaxValue)
				ViewState["actual_end"] = _actualEnd.Ticks;
			else
				ViewState.Remove("actual_end");
			if (_actualStart != DateTime.MinValue)
				ViewState["actual_start"] = _actualStart.Ticks;
			else
				ViewState.Remove("actual_start");
			if (_completed != false)
				ViewState["completed"] = _completed;
			else
				ViewState.Remove("completed");
			if (!String.IsNullOrEmpty(_subject))
				ViewState["subject"] = _subject;
			else
				ViewState.Remove("subject");
			if (!String.IsNullOrEmpty(_details))
				ViewState["details"] = _details;
			else
				ViewState.Remove("details");
			if (_status != TaskStatus.NotStarted)
				ViewState["status"] = _status;
			else
				ViewState.Remove("status");
			if (_priority != TaskPriority.Normal)
				ViewState["priority"] = _priority;
			else
				ViewState.Remove("priority");
			if (_progress != 0)
				ViewState["progress"] = _progress;
			else
				ViewState.Remove("progress");
			if (_estimatedDuration != 0)
				ViewState["estimated_duration"] = _estimatedDuration;
			else
				ViewState.Remove("estimated_duration");
			if (_actualDuration != 0)
				ViewState["actual_duration"] = _actualDuration;
			else
				ViewState.Remove("actual_duration");
			if (_estimatedCost != 0f)
				ViewState["estimated_cost"] = _estimatedCost;
			else
				ViewState.Remove("estimated_cost");
			if (_actualCost != 0f)
				ViewState["actual_cost"] = _actualCost;
			else
				ViewState.Remove("actual_cost");
			// The reminder's state is saved first; if its runtime type is registered in
			// Schedule.classesByType, the class id is paired with it so LoadViewState can recreate
			// the same subclass, otherwise the bare state is stored. A reminder whose state is
			// null leaves any earlier entry untouched, while a reminder that is null or not an
			// IStateManager removes the entry.
			IStateManager reminder = _reminder as IStateManager;
			object reminderState = null; 
			if (reminder != null)
			{
				reminderState = reminder.SaveViewState();
				Type type = _reminder.GetType();
				if (Schedule.classesByType.ContainsKey(type) && reminderState != null)
				{					
					ClassEntry info = Schedule.classesByType[type];
					ViewState["reminder"] = new Pair(info.ClassId, reminderState);
				}
				else if (reminderState != null)
					ViewState["reminder"] = reminderState;
			}
			else if (ViewState["reminder"] != null)
				ViewState.Remove("reminder");
			if (_imageIndex != -1)
				ViewState["image_index"] = _imageIndex;
			else
				ViewState.Remove("image_index");
			// The base call runs last so the ViewState bag it saves already holds every value
			// written above.
			return base.SaveViewState();
		}

		/// <summary>
		/// Causes the control to track changes to its view state so they can be stored in the object's ViewState property.
		/// </summary>
		public override void TrackViewState()
		{
			// Tracking starts on the base bag and then on the current reminder, so changes made to
			// that reminder afterwards are included when its SaveViewState runs.
			base.TrackViewState();
			if (_reminder != null)
				((IStateManager)_reminder).TrackViewState();
		}

		/// <summary>
		/// Backing fields; the date fields hold MaxValue or MinValue as their unset sentinels.
		/// </summary>
		private DateTime _dueDate;
		private DateTime _startDate;
		private DateTime _actualEnd;
		private DateTime _actualStart;
		/// <summary>
		/// Has no public property, so it changes only in the constructor and the load methods.
		/// </summary>
		private bool _completed;
		private string _subject;
		private string _details;
		private TaskStatus _status;
		private TaskPriority _priority;
		private float _progress;
		private int _estimatedDuration;
		private int _actualDuration;
		private float _estimatedCost;
		private float _actualCost;
		/// <summary>
		/// Null until a reminder is assigned or loaded; LoadViewState may replace it with an
		/// instance of the class registered under the stored id.
		/// </summary>
		private Reminder _reminder;
		private int _imageIndex;
	}	
}
