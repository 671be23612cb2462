// The task resource. Joined from the WebForms copy (116_IxvoTran/src/IxvoTran/Scheduling/Task.cs):
// the properties and the binary and XML persistence are ported from there, the view-state
// support is left out and the JSON persistence, which this part's resources have, is written in
// the form of the XML one.
using System;
using System.ComponentModel;
using System.IO;
using System.Xml;
#if WPF
using IxvoTran.Json.Wpf;
#else
using IxvoTran.Json;
#endif

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Represents a task that schedule items can be associated with.
	/// </summary>
	public class Task : Resource
	{
		/// <summary>
		/// Initializes a new instance of the Task class.
		/// </summary>
		public Task()
		{
			// The new task gets a generated unique Id at creation.
			Id = IdGenerator.NewId();
			// The fields are assigned directly, bypassing the setters that truncate to Date. This
			// keeps the exact MinValue and MaxValue sentinels that the ShouldSerialize methods
			// compare against.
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
			// An index of -1 means no image.
			_imageIndex = -1;
			_reminder = null;
		}

		public override void SaveTo(BinaryWriter writer, BinarySerializationContext context)
		{
			base.SaveTo(writer, context);

			// The read order in LoadFrom must match this write order field for field, because the
			// binary stream carries no names. Adding or reordering a field means changing both
			// methods together, and older streams will then no longer load.
			context.WriteDateTime(_dueDate, writer);
			context.WriteDateTime(_startDate, writer);
			context.WriteDateTime(_actualEnd, writer);
			context.WriteDateTime(_actualStart, writer);
			context.WriteBool(_completed, writer);
			context.WriteString(_subject, writer);
			context.WriteString(_details, writer);
			context.WriteEnum(_status, writer);
			context.WriteEnum(_priority, writer);
			context.WriteFloat(_progress, writer);
			context.WriteInt(_estimatedDuration, writer);
			context.WriteInt(_actualDuration, writer);
			context.WriteFloat(_estimatedCost, writer);
			context.WriteFloat(_actualCost, writer);
			context.WriteInt(_imageIndex, writer);
			context.WriteReminder(_reminder, writer);
		}

		public override void LoadFrom(BinaryReader reader, BinarySerializationContext context)
		{
			base.LoadFrom(reader, context);

			// Reads in exactly the order SaveTo writes. The base part is read first because SaveTo
			// writes it first.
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
			// Status and Priority are written as enum member names rather than numbers. Renaming
			// an enum member therefore breaks loading of XML saved earlier.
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

			// The element names here must match the ones used in the XML SaveTo.
			_dueDate = context.ReadDateTime("DueDate", element);
			_startDate = context.ReadDateTime("StartDate", element);
			_actualEnd = context.ReadDateTime("ActualEnd", element);
			_actualStart = context.ReadDateTime("ActualStart", element);
			_completed = context.ReadBool("Completed", element);
			_subject = context.ReadString("Subject", element);
			_details = context.ReadString("Details", element);
			// The text is parsed back by member name, which mirrors the ToString calls in SaveTo.
			_status = (TaskStatus)StringValueConverter.ParseEnum(typeof(TaskStatus), context.ReadString("Status", element));
			_priority = (TaskPriority)StringValueConverter.ParseEnum(typeof(TaskPriority), context.ReadString("Priority", element));
			_progress = context.ReadFloat("Progress", element);
			_estimatedDuration = context.ReadInt("EstimatedDuration", element);
			_actualDuration = context.ReadInt("ActualDuration", element);
			_estimatedCost = context.ReadFloat("EstimatedCost", element);
			_actualCost = context.ReadFloat("ActualCost", element);
			_imageIndex = context.ReadInt("ImageIndex", element);
			_reminder = context.ReadReminder("Reminder", element);
		}

		public override void SaveTo(JsonObject obj, JsonSerializationContext context)
		{
			base.SaveTo(obj, context);

			obj.Add("DueDate", _dueDate);
			obj.Add("StartDate", _startDate);
			obj.Add("ActualEnd", _actualEnd);
			obj.Add("ActualStart", _actualStart);
			obj.Add("Completed", _completed);
			obj.Add("Subject", _subject);
			obj.Add("Details", _details);
			obj.Add("Status", context.WriteEnum(_status));
			obj.Add("Priority", context.WriteEnum(_priority));
			obj.Add("Progress", _progress);
			obj.Add("EstimatedDuration", _estimatedDuration);
			obj.Add("ActualDuration", _actualDuration);
			obj.Add("EstimatedCost", _estimatedCost);
			obj.Add("ActualCost", _actualCost);
			obj.Add("ImageIndex", _imageIndex);
			// No Reminder key is written without a reminder, as for appointments.
			if (_reminder != null)
			{
				JsonObject reminder = new JsonObject();
				_reminder.SaveTo(reminder, context);
				obj.Add("Reminder", reminder);
			}
		}

		public override void LoadFrom(JsonObject obj, JsonSerializationContext context)
		{
			base.LoadFrom(obj, context);

			_dueDate = context.ReadDate(obj["DueDate"]);
			_startDate = context.ReadDate(obj["StartDate"]);
			_actualEnd = context.ReadDate(obj["ActualEnd"]);
			_actualStart = context.ReadDate(obj["ActualStart"]);
			_completed = (bool)obj["Completed"];
			_subject = (string)obj["Subject"];
			_details = (string)obj["Details"];
			_status = (TaskStatus)context.ReadEnum(obj["Status"]);
			_priority = (TaskPriority)context.ReadEnum(obj["Priority"]);
			_progress = (float)obj["Progress"];
			_estimatedDuration = (int)obj["EstimatedDuration"];
			_actualDuration = (int)obj["ActualDuration"];
			_estimatedCost = (float)obj["EstimatedCost"];
			_actualCost = (float)obj["ActualCost"];
			_imageIndex = (int)obj["ImageIndex"];
			_reminder = null;
			if (obj.GetValue("Reminder") != null)
			{
				_reminder = new Reminder();
				_reminder.LoadFrom((JsonObject)obj["Reminder"], context);
			}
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
				// The setter keeps only the date part, so a time of day is dropped. For example,
				// 10:30 on a day is stored as 00:00 of that day.
				if (_dueDate == value.Date)
					return;
				_dueDate = value.Date;
			}
		}

		private bool ShouldSerializeDueDate()
		{
			// MaxValue is the "no due date" sentinel set by the constructor. The designer persists
			// the property only when it differs from this.
			return _dueDate != DateTime.MaxValue;
		}

		private void ResetDueDate()
		{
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
				if (_startDate == value.Date)
					return;
				_startDate = value.Date;
			}
		}

		private bool ShouldSerializeStartDate()
		{
			// MinValue is the "no start date" sentinel.
			return _startDate != DateTime.MinValue;
		}

		private void ResetStartDate()
		{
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
				if (_actualEnd == value.Date)
					return;
				_actualEnd = value.Date;
			}
		}

		private bool ShouldSerializeActualEnd()
		{
			// MaxValue is the "not finished" sentinel.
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
				if (_actualStart == value.Date)
					return;
				_actualStart = value.Date;
			}
		}

		private bool ShouldSerializeActualStart()
		{
			// MinValue is the "not started" sentinel.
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
				// Values outside 0 to 100 are ignored silently and leave the current progress
				// unchanged, without an exception. For example, setting 150 keeps the old value.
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
			// Unlike the other setters, this one has no equality check. Null is allowed and means
			// there is no reminder.
			set { _reminder = value; }
		}

		private DateTime _dueDate;
		private DateTime _startDate;
		private DateTime _actualEnd;
		private DateTime _actualStart;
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
		private int _imageIndex;
		private Reminder _reminder;
	}
}
