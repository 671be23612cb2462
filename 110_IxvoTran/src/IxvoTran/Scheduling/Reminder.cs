using System;
using System.ComponentModel;
using IxvoTran.Common;
#if WPF
using IxvoTran.Json.Wpf;
#else
using IxvoTran.Json;
#endif

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Defines reminder data for an item on a schedule.
	/// </summary>
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public sealed class Reminder : ICloneable
	{
		/// <summary>
		/// Initializes a new instance of the Reminder class.
		/// </summary>
		public Reminder()
		{
			_type = ReminderType.Leading;
			_timeInterval = TimeSpan.Zero;
			_time = DateTime.MinValue;
			_message = "";
			_playSound = false;
			_soundFileName = "";
		}

		/// <summary>
		/// Creates an exact copy of the current reminder.
		/// </summary>
		/// <returns>The copy of this reminder.</returns>
		public object Clone()
		{
			Reminder copy = new Reminder();
			copy._type = _type;
			copy._timeInterval = _timeInterval;
			copy._time = _time;
			copy._message = _message;
			copy._playSound = _playSound;
			copy._soundFileName = _soundFileName;
			copy._startProcess = _startProcess;
			copy._processFileName = _processFileName;
			copy._processArguments = _processArguments;
			return copy;			
		}

        public static readonly TimeSpan MaxInterval = TimeSpanFactory.FromDays(2L);

        /// <summary>
        /// Writes the reminder to a stream.
        /// </summary>
        /// <param name="writer">The stream being written to.</param>
        public void SaveTo(System.IO.BinaryWriter writer, BinarySerializationContext context)
        {
            context.WriteEnum(_type, writer);
            context.WriteLong(_timeInterval.Ticks, writer);
            context.WriteLong(_time.Ticks, writer);
            context.WriteString(_message, writer);
            context.WriteBool(_playSound, writer);
            context.WriteString(_soundFileName, writer);
        }

        /// <summary>
        /// Loads the reminder from a stream.
        /// </summary>
        /// <param name="reader">The stream being read from.</param>
        public void LoadFrom(System.IO.BinaryReader reader, BinarySerializationContext context)
        {
            _type = (ReminderType)context.ReadEnum(reader);
            _timeInterval = new TimeSpan(context.ReadLong(reader));
            _time = new DateTime(context.ReadLong(reader));
            _message = context.ReadString(reader);
            _playSound = context.ReadBool(reader);
            _soundFileName = context.ReadString(reader);
        }

        /// <summary>
        /// Writes the reminder to an XML element.
        /// </summary>
        /// <param name="element">The element to write to.</param>
        public void SaveTo(System.Xml.XmlElement element, XmlSerializationContext context)
        {
            context.WriteString(_type.ToString(), "type", element);
            context.WriteLong(_timeInterval.Ticks, "timeInterval", element);
            context.WriteLong(_time.Ticks, "time", element);
            context.WriteString(_message, "message", element);
            context.WriteBool(_playSound, "playSound", element);
            context.WriteString(_soundFileName, "soundFileName", element);

            context.WriteBool(_startProcess, "startProcess", element);
            context.WriteString(_processFileName, "processFileName", element);
            context.WriteString(_processArguments, "processArguments", element);
        }

        /// <summary>
        /// Loads the reminder from an XML element.
        /// </summary>
        /// <param name="element">The element to read from.</param>
        public void LoadFrom(System.Xml.XmlElement element, XmlSerializationContext context)
        {
            _type = (ReminderType)StringValueConverter.ParseEnum(typeof(ReminderType), context.ReadString("type", element));
            _timeInterval = new TimeSpan(context.ReadLong("timeInterval", element));
            _time = new DateTime(context.ReadLong("time", element));
            _message = context.ReadString("message", element);
            _playSound = context.ReadBool("playSound", element);
            _soundFileName = context.ReadString("soundFileName", element);

            _startProcess = context.ReadBool("startProcess", element);
            _processFileName = context.ReadString("processFileName", element);
            _processArguments = context.ReadString("processArguments", element);
        }

        /// <summary>
        /// Writes the reminder to a JSON object.
        /// </summary>
        /// <param name="obj">The JSON object to write to.</param>
        public void SaveTo(JsonObject obj, JsonSerializationContext context)
        {
            obj.Add("Type", context.WriteEnum(_type));
            obj.Add("TimeInterval", _timeInterval.Ticks);
            obj.Add("Time", _time);
            obj.Add("Message", _message);
            obj.Add("PlaySound", _playSound);
            obj.Add("SoundFileName", _soundFileName);

            obj.Add("StartProcess", _startProcess);
            obj.Add("ProcessFileName", _processFileName);
            obj.Add("ProcessArguments", _processArguments);
        }

        /// <summary>
        /// Loads the reminder from a JSON object.
        /// </summary>
        /// <param name="obj">The JSON object to read from.</param>
        public void LoadFrom(JsonObject obj, JsonSerializationContext context)
        {
            _type = (ReminderType)context.ReadEnum(obj["Type"]);
            if (obj.GetValue("TimeInterval") != null)
                _timeInterval = new TimeSpan((long)obj["TimeInterval"]);
            if (obj.GetValue("Time") != null)
                _time = ((DateTime?)obj["Time"]).Value;
            _message = (string)obj["Message"];
            if (obj.GetValue("PlaySound") != null)
                _playSound = (bool)obj["PlaySound"];
            if (obj.GetValue("SoundFileName") != null)
                _soundFileName = (string)obj["SoundFileName"];

            if (obj.GetValue("StartProcess") != null)
                _startProcess = (bool)obj["StartProcess"];
            if (obj.GetValue("ProcessFileName") != null)
                _processFileName = (string)obj["ProcessFileName"];
            if (obj.GetValue("ProcessArguments") != null)
                _processArguments = (string)obj["ProcessArguments"];
        }

        void OnChanged(EventArgs e)
        {
            if (Changed != null)
                Changed(this, e);
        }

        /// <summary>
        /// Gets or sets the type of this reminder.
        /// </summary>
        [
        Category("Data"),
        Description("The type of this reminder."),
        DefaultValue(typeof(ReminderType), "Leading")
        ]
        public ReminderType Type
        {
            get { return _type; }
            set
            {
                if (_type == value)
                    return;

                _type = value;
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets an offset in time to trigger the reminder.
        /// </summary>
        [
        Category("Data"),
        Description("Specifies at how much time before the item's scheduled start time to raise the event that triggers the reminder."),
        TypeConverter(typeof(TimeSpanTypeConverter))
        ]
        public TimeSpan TimeInterval
        {
            get { return _timeInterval; }
            set
            {
                if (value < TimeSpan.Zero)
                    return;

                if (value > MaxInterval)
                    return;

                if (_timeInterval == value)
                    return;

                _timeInterval = value;
                OnChanged(EventArgs.Empty);
            }
        }

        bool ShouldSerializeTimeInterval()
        {
            return _timeInterval != TimeSpan.Zero;
        }

        void ResetTimeInterval()
        {
            TimeInterval = TimeSpan.Zero;
        }

        /// <summary>
        /// Gets or sets the exact time to trigger the reminder.
        /// </summary>
        [
        Category("Data"),
        Description("The exact time when to trigger the reminder.")
        ]
        public DateTime Time
        {
            get { return _time; }
            set
            {
                if (_time == value)
                    return;

                _time = value;
                OnChanged(EventArgs.Empty);
            }
        }

        bool ShouldSerializeTime()
        {
            return _time != DateTime.MinValue;
        }

        void ResetTime()
        {
            Time = DateTime.MinValue;
        }

        /// <summary>
        /// Gets or sets the message displayed when the reminder is triggered.
        /// </summary>
        [
            Category("Data"),
            Description("The message to display as a reminder."),
            DefaultValue(""),
        ]
        public string Message
        {
            get { return _message; }
            set
            {
                if (_message == value)
                    return;

                _message = value;
                OnChanged(EventArgs.Empty);
            }
        }

		/// <summary>
		/// Gets or sets a value indicating whether a sound file is played when the reminder is triggered.
		/// </summary>
		[
			Category("Data"),
			Description("Specifies whether to play a sound when the reminder is triggered."),
			DefaultValue(false),
		]
		public bool PlaySound
		{
			get { return _playSound; }
			set
			{
				if (_playSound == value)
					return;

				_playSound = value;
				OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the name of the sound file that will be played when the reminder is triggered.
		/// </summary>
		[
			Category("Data"),
			Description("The name of a sound file to play with this reminder."),
			DefaultValue(""),
		]
		public string SoundFileName
		{
			get { return _soundFileName; }
			set 
			{
				if (_soundFileName == value)
					return;

				_soundFileName = value;
				OnChanged(EventArgs.Empty);
			}
		}

        /// <summary>
        /// Specifies whether to start another process when the reminder is fired.
        /// </summary>
        public bool StartProcess
        {
            get { return _startProcess; }
            set
            {
                if (_startProcess == value)
                    return;

                _startProcess = value;
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// The name of the file to launch when the reminder is fired. May
        /// be an executable file, a document, a shortcut, etc.
        /// </summary>
        public string ProcessFileName
        {
            get { return _processFileName; }
            set
            {
                if (_processFileName == value)
                    return;

                _processFileName = value;
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Command line arguments for the process.
        /// </summary>
        public string ProcessArguments
        {
            get { return _processArguments; }
            set
            {
                if (_processArguments == value)
                    return;

                _processArguments = value;
                OnChanged(EventArgs.Empty);
            }
        }

        internal event EventHandler Changed;

		private ReminderType _type;
		private TimeSpan _timeInterval;
		private DateTime _time;
		private string _message;
		private bool _playSound;
		private string _soundFileName;
        private bool _startProcess = false;
        private string _processFileName = "";
        private string _processArguments = "";
	}
}
