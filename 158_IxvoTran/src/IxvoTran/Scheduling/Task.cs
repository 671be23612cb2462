using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using App.MultiCalendarCells;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Represents an item in the Tasks schedule view.
	/// </summary>
	public class Task : Resource
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Task"/> class.
		/// </summary>
		public Task()
		{
			// Every new task receives a generated Id at construction. LoadFrom may replace it
			// later through the base class.
			Id = IdGenerator.Generate(StringResources.GetString(11667));
            // MaxValue for both end dates and MinValue for both start dates mark the date as
            // unset. ShouldSerializeDueDate relies on MaxValue meaning no due date.
            _dueDate = DateTime.MaxValue;
            _startDate = DateTime.MinValue;
            _actualEnd = DateTime.MaxValue;
            _actualStart = DateTime.MinValue;
            _subject = "";
            _details = "";
            _status = TaskStatus.NotStarted;
            _priority = TaskPriority.Normal;
            _progress = 0;
            _estimatedDuration = 0;
            _actualDuration = 0;
            _estimatedCost = 0;
            _actualCost = 0;
            // -1 means no image.
            _imageIndex = -1;
            _reminder = null;
		}

		/// <summary>
		/// Saves this resource to an XElement.
		/// </summary>
		/// <param name="element">The element to save to.</param>
		/// <param name="context">The XmlSerialization context.</param>
		public override void SaveTo(XElement element, XmlSerializationContext context)
		{
			// The base writes its own fields first. LoadFrom reads in the same order so both sides
			// stay symmetric.
			base.SaveTo(element, context);

			// Dates are written even when they still hold the MinValue or MaxValue defaults.
			XElement task = context.WriteDateTime(_dueDate, "DueDate", element);
			XElement start = context.WriteDateTime(_startDate, "StartDate", element);
			context.WriteDateTime(_actualEnd, "ActualEnd", element);
			XElement actualStart = context.WriteDateTime(_actualStart, "ActualStart", element);
			XElement subject = context.WriteString(_subject, "Subject", element);
			context.WriteString(_details, "Details", element);
			// Status and priority are stored by enum name, so renaming an enum member breaks files
			// already saved.
			context.WriteString(_status.ToString(), "Status", element);
			XElement priority = context.WriteString(_priority.ToString(), "Priority", element);
			XElement progress = context.WriteFloat(_progress, "Progress", element);
			context.WriteInt(_estimatedDuration, "EstimatedDuration", element);
			context.WriteInt(_actualDuration, "ActualDuration", element);
			XElement estimatedCost = context.WriteFloat(_estimatedCost, "EstimatedCost", element);
			XElement actualCost = context.WriteFloat(_actualCost, "ActualCost", element);
			XElement imageIndex = context.WriteInt(_imageIndex, "ImageIndex", element);
			context.WriteReminder(_reminder, "Reminder", element);
		}

		/// <summary>
		/// Loads this resource from the specified element.
		/// </summary>
		/// <param name="element">The element to load from.</param>
		/// <param name="context">The XmlSerialization context.</param>
		public override void LoadFrom(XElement element, XmlSerializationContext context)
		{
			// Fields are assigned directly, bypassing the setters. Loaded dates are not truncated
			// to midnight and Progress is not range-checked.
			base.LoadFrom(element, context);

			_dueDate = context.ReadDateTime("DueDate", element);
			_startDate = context.ReadDateTime("StartDate", element);
			_actualEnd = context.ReadDateTime("ActualEnd", element);
			_actualStart = context.ReadDateTime("ActualStart", element);
			_subject = context.ReadString("Subject", element);
			_details = context.ReadString("Details", element);
			// The enum is parsed from its saved name by EnumHelper.ToEnum.
			_status = (TaskStatus)EnumHelper.ToEnum(typeof(TaskStatus), context.ReadString("Status", element));
			_priority = (TaskPriority)EnumHelper.ToEnum(typeof(TaskPriority), context.ReadString("Priority", element));
			_progress = context.ReadFloat("Progress", element);
			_estimatedDuration = context.ReadInt("EstimatedDuration", element);
			_actualDuration = context.ReadInt("ActualDuration", element);
			_estimatedCost = context.ReadFloat("EstimatedCost", element);
			_actualCost = context.ReadFloat("ActualCost", element);
			_imageIndex = context.ReadInt("ImageIndex", element);
			_reminder = context.ReadReminder("Reminder", element);
		}

		/// <summary>
		/// Gets or sets the index of the image, displayed in the task view.
		/// </summary>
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
		/// Gets or sets the due date of the task.
		/// </summary>
		public DateTime DueDate
		{
			get { return _dueDate; }
			set
			{
				// Only the date part is kept, so 14:30 and 09:00 on the same day compare equal and
				// the time is dropped. The other date setters follow the same rule.
				if(_dueDate == value.Date)
					return;

				_dueDate = value.Date;
			}
		}
		private bool ShouldSerializeDueDate()
		{
			// True unless the due date is unset, that is, MaxValue.
			return !(_dueDate == DateTime.MaxValue);
		}
		private void ResetDueDate()
		{
			_dueDate = DateTime.MaxValue;
		}

		/// <summary>
		/// Gets or sets the start date of the task.
		/// </summary>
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

		/// <summary>
		/// Gets or sets the actual end date of this task.
		/// </summary>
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

		/// <summary>
		/// Gets or sets the actual start date of this task.
		/// </summary>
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

		/// <summary>
		/// Gets or sets the task subject.
		/// </summary>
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
		/// Gets or sets the details of the task.
		/// </summary>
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
		/// Gets or sets the status of the task.
		/// </summary>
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
		/// Gets or sets the priority of the task.
		/// </summary>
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
		/// Gets or sets the progress of the task in the range [0; 100].
		/// </summary>
		public float Progress
		{
			get { return _progress; }
			set
			{
				// Values outside 0 to 100 are ignored silently rather than clamped. For example,
				// 150 leaves the current progress unchanged. NaN passes this check, since both
				// comparisons are false.
				if (value < 0 || value > 100)
					return;

				if (_progress == value)
					return;

				_progress = value;
			}
		}

		/// <summary>
		/// Gets or sets the estimated duration of the task.
		/// </summary>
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
		/// Gets or sets the actual duration of the task.
		/// </summary>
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
		/// Gets or sets the cost of the task.
		/// </summary>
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
		/// Gets or sets the actual cost of the task.
		/// </summary>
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
		/// Gets or sets the reminder assigned to this task.
		/// </summary>
		public Reminder Reminder
		{
			get { return _reminder; }
			set
			{
				// Compared by reference, so assigning an equal but distinct Reminder object still
				// replaces the stored one.
				if (ReferenceEquals(_reminder, value))
					return;

				_reminder = value;
			}
		}

		private DateTime _dueDate;
		private DateTime _startDate;
		private DateTime _actualEnd;
		private DateTime _actualStart;
		private string _subject;
		private string _details;
		private TaskStatus _status;
		private TaskPriority _priority;
		private float _progress;
		private int _estimatedDuration;
		private int _actualDuration;
		private float _estimatedCost;
		private float _actualCost;
		private Reminder _reminder;
		private int _imageIndex;
	}
}
