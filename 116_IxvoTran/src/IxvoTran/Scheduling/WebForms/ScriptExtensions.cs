/*
 * Holds JavaScriptSerializer converters that turn Recurrence, Resource-family objects (Contact,
 * Location, Task, Resource) and Reminder into dictionaries for script output. Every Serialize
 * writes a key only when a value differs from a fixed default or is non-empty, and takes its keys
 * from StringTable.GetString by numeric index. Each Deserialize shown returns null, so these
 * converters only write. A Serialize returns null instead of an empty dictionary when nothing was
 * written or the object is of another type. ResourceConverter carries a calendar, whose culture
 * formats resource text, and a flag that cuts output down to the Id.
 */
namespace IxvoTran.Scheduling.WebForms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
	using System.Linq;
    using System.Text;
    using System.Web.Script.Serialization;
    using Converters;
    

    /// <summary>
    /// Serializes and deserializes Recurrence objects.
    /// </summary>
    public class RecurrenceConverter : JavaScriptConverter
    {
		/// <summary>
		/// Initializes a new instance of the RecurrenceConverter object.
		/// </summary>
		public RecurrenceConverter()
		{
		}


        /// <summary>
        /// Gets types this converter serializes and deserializes.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get 
            {
                return new List<Type>{ typeof( Recurrence ) };
            }
        }


        /// <summary>
        /// This method is not implemented.
        /// </summary>
        /// <param name="dictionary"></param>
        /// <param name="type"></param>
        /// <param name="serializer"></param>
        /// <returns></returns>
        public override object Deserialize( IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer )
        {
            return null;
        }


        /// <summary>
        /// Serializes an instance of Recurrence into a dictionary.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="serializer"></param>
        /// <returns></returns>
        public override IDictionary<string, object> Serialize( object obj, JavaScriptSerializer serializer )
        {
            // For any object that is not a Recurrence the cast yields null, and the method falls
            // through to return null.
            var recurrence = obj as Recurrence;
            if ( recurrence != null )
            {
                Dictionary<string, object> result = new Dictionary<string, object>();

				// Each property below is written only when it differs from a hard-coded default
				// (EveryWorkday, Sunday, 1, None, one hour, 10 occurrences, First, Weekly and so
				// on), so an absent key stands for that default.
				if ( recurrence.DailyRecurrence != DailyRecurrence.EveryWorkday )
					result.Add( StringTable.GetString( 24754 ), recurrence.DailyRecurrence );
				if ( recurrence.Day != DayOfWeekType.Sunday )
					result.Add( StringTable.GetString( 6795 ), recurrence.Day );
				if ( recurrence.DayOfMonth != 1 )
					result.Add( StringTable.GetString( 7634 ), recurrence.DayOfMonth );
				if ( recurrence.Days != 1 )
					result.Add( StringTable.GetString( 7625 ), recurrence.Days );
				if ( recurrence.DaysOfWeek != DaysOfWeek.None )
					result.Add( StringTable.GetString( 7666 ), recurrence.DaysOfWeek );
				// Both dates are compared with DateTime.Today at the moment of serialization, i.e.
				// today at midnight; the same object can therefore be written differently on
				// different days, and a date of today with a non-zero time is still written.
				if ( recurrence.EndDate != DateTime.Today )
					result.Add( StringTable.GetString( 7816 ), Calendar.Format( recurrence.EndDate ) );
				// The interval goes out as a double count of hours, so 90 minutes becomes 1.5;
				// exactly one hour is omitted.
				if ( recurrence.Interval != TimeSpans.FromHours( 1 ) )
					result.Add( StringTable.GetString( 7744 ), recurrence.Interval.TotalHours );
				if ( recurrence.MonthlyRecurrence != MonthlyRecurrence.ByDayNumber )
					result.Add( StringTable.GetString( 24785 ), recurrence.MonthlyRecurrence );
				// The month is shifted to a zero-based value, so March (3) is written as 2;
				// January (1) is omitted entirely.
				if ( recurrence.MonthOfYear != 1 )
					result.Add( StringTable.GetString( 7700 ), recurrence.MonthOfYear - 1 );
				if ( recurrence.Months != 1 )
					result.Add( StringTable.GetString( 7687 ), recurrence.Months );
				if ( recurrence.NumOccurrences != 10 )
					result.Add( StringTable.GetString( 7787 ), recurrence.NumOccurrences );
				if ( recurrence.Occurrence != Occurrence.First )
					result.Add( StringTable.GetString( 7723 ), recurrence.Occurrence );
				if ( recurrence.Pattern != RecurrencePattern.Weekly )
					result.Add( StringTable.GetString( 7571 ), recurrence.Pattern );
				if ( recurrence.RecurrenceEnd != RecurrenceEnd.NumOccurrences )
					result.Add( StringTable.GetString( 24853 ), recurrence.RecurrenceEnd );
				if ( recurrence.StartDate != DateTime.Today )
					result.Add( StringTable.GetString( 7761 ), Calendar.Format( recurrence.StartDate ) );
				if ( recurrence.Weeks != 1 )
					result.Add( StringTable.GetString( 7655 ), recurrence.Weeks );
				if ( recurrence.YearlyRecurrence != YearlyRecurrence.SpecificDate )
					result.Add( StringTable.GetString( 24820 ), recurrence.YearlyRecurrence );

                // Only exceptions flagged IsDeleted are written. Where is deferred, so the filter
                // runs when the serializer enumerates the sequence, not here.
                if ( recurrence.Exceptions != null && recurrence.Exceptions.Count > 0 ) 
                {
                    var exceptions = (object)recurrence.Exceptions as Dictionary<int, RecurrenceException>.ValueCollection;
                    var deleted = exceptions.Where( i => i.IsDeleted );
                    result.Add( StringTable.GetString( 26220 ), deleted );
                }

                // An empty dictionary becomes null, so a recurrence at all defaults with no
                // exceptions serializes as null.
                if ( result.Count > 0 )
                    return result;
            }
			return null;
        }
    }



    /// <summary>
    /// Serializes and deserializes Resource objects.
    /// </summary>
    public class ResourceConverter : JavaScriptConverter
    {
        /// <summary>
        /// Supplies the culture for FormatResource; null when the parameterless constructor is
        /// used.
        /// </summary>
        private Calendar calendar;
        /// <summary>
        /// When false, every SerializeResource overload writes only the Id and returns early; the
        /// public constructor sets it to true, the parameterless one to false.
        /// </summary>
        private bool serializeCalendar;


        internal ResourceConverter( Calendar calendar, bool serializeCalendarReference )
        {
            this.calendar = calendar;
            this.serializeCalendar = serializeCalendarReference;
        }


        /// <summary>
        /// Initializes a new instance of the ResourceConverter class.
        /// </summary>
        /// <param name="calendar">The control this value converter processes data for.</param>
        public ResourceConverter( Calendar calendar )
            : this( calendar, true )
        {
        }


        /// <summary>
        /// Initializes a new instance of the ResourceConverter class.
        /// </summary>
        internal ResourceConverter()
            : this( null, false )
        {
        }


        /// <summary>
        /// Gives the display text written by the Contact and Location overloads, formatted with the
        /// calendar's culture when a calendar is present.
        /// </summary>
        internal virtual string FormatResource( Resource resource )
		{
            if ( calendar != null )
                return resource.ToString( calendar.Culture );
            return resource.ToString();
		}


        /// <summary>
        /// Serializes an instance of Contact into a dictionary.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        protected virtual void SerializeResource( Contact resource, IDictionary<string, object> json, JavaScriptSerializer serializer )
        {
			// Serialize calls this with "obj as Contact", which is null for any other type, so the
			// null check makes the call a no-op and leaves the dictionary empty.
			if ( resource != null )
			{
                if ( !string.IsNullOrEmpty( resource.Id ) )
                    json.Add( StringTable.GetString( 547 ), resource.Id );
                // The Id is written before this check, so in Id-only mode an object with an empty
                // Id adds nothing.
                if ( !this.serializeCalendar )
                    return;

			    // Strings here are written only when non-empty; Tag below is written for any
			    // non-null value.
			    string vvmResult = FormatResource( resource );
			    if ( !string.IsNullOrEmpty( vvmResult ) )
				    json.Add( StringTable.GetString( 26255 ), vvmResult );
			    if ( !string.IsNullOrEmpty( resource.Name ) )
				    json.Add( StringTable.GetString( 8725 ), resource.Name );
                if ( resource.Tag != null ) 
                    json.Add( StringTable.GetString( 866 ), resource.Tag );

				if ( !string.IsNullOrEmpty( resource.FirstName ) )
					json.Add( StringTable.GetString( 26264 ), resource.FirstName );
				if ( !string.IsNullOrEmpty( resource.MiddleName ) )
					json.Add( StringTable.GetString( 26283 ), resource.MiddleName );
				if ( !string.IsNullOrEmpty( resource.LastName ) )
					json.Add( StringTable.GetString( 26304 ), resource.LastName );
				if ( !string.IsNullOrEmpty( resource.Address ) )
					json.Add( StringTable.GetString( 1869 ), resource.Address );
				if ( !string.IsNullOrEmpty( resource.Email ) )
					json.Add( StringTable.GetString( 1895 ), resource.Email );
				if ( !string.IsNullOrEmpty( resource.Phone ) )
					json.Add( StringTable.GetString( 1884 ), resource.Phone );
			}
		}


        /// <summary>
        /// Serializes an instance of Location into a dictionary.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        protected virtual void SerializeResource( Location resource, IDictionary<string, object> json, JavaScriptSerializer serializer )
        {
			// Same pattern as the Contact overload: Id, then the early return, then display text,
			// Name, Tag and the address fields.
			if ( resource != null )
			{
                if ( !string.IsNullOrEmpty( resource.Id ) )
                    json.Add( StringTable.GetString( 547 ), resource.Id );
                if ( !this.serializeCalendar )
                    return;

			    string vvmResult = FormatResource( resource );
			    if ( !string.IsNullOrEmpty( vvmResult ) )
				    json.Add( StringTable.GetString( 26255 ), vvmResult );
			    if ( !string.IsNullOrEmpty( resource.Name ) )
				    json.Add( StringTable.GetString( 8725 ), resource.Name );
                if ( resource.Tag != null ) 
                    json.Add( StringTable.GetString( 866 ), resource.Tag );

				if ( !string.IsNullOrEmpty( resource.Address ) )
					json.Add( StringTable.GetString( 1869 ), resource.Address );
				if ( !string.IsNullOrEmpty( resource.City ) )
					json.Add( StringTable.GetString( 6623 ), resource.City );
				if ( !string.IsNullOrEmpty( resource.Country ) )
					json.Add( StringTable.GetString( 6608 ), resource.Country );
				if ( !string.IsNullOrEmpty( resource.State ) )
					json.Add( StringTable.GetString( 6632 ), resource.State );
				if ( !string.IsNullOrEmpty( resource.ZipCode ) )
					json.Add( StringTable.GetString( 26321 ), resource.ZipCode );
			}
		}


        /// <summary>
        /// Serializes an instance of Task into a dictionary.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        protected virtual void SerializeResource( Task task, IDictionary<string, object> json, JavaScriptSerializer serializer )
        {
            // Unlike Contact and Location, a Task gets no FormatResource text.
            if ( task != null )
            {
                if ( !string.IsNullOrEmpty( task.Id ) )
                    json.Add( StringTable.GetString( 547 ), task.Id );
                if ( !this.serializeCalendar )
                    return;

                if ( !string.IsNullOrEmpty( task.Name ) )
                    json.Add( StringTable.GetString( 8725 ), task.Name );
                if ( task.Tag != null )
                    json.Add( StringTable.GetString( 866 ), task.Tag );
                
                // Numbers are written only when non-zero; start-type dates only when not
                // DateTime.MinValue and end or due dates only when not DateTime.MaxValue, so those
                // extremes mark an unset date.
                if ( task.ActualCost != 0 )
                    json.Add( StringTable.GetString( 12539 ), task.ActualCost );
                if ( task.ActualDuration != 0 )
                    json.Add( StringTable.GetString( 12483 ), task.ActualDuration );
                if ( task.ActualEnd != DateTime.MaxValue )
                    json.Add( StringTable.GetString( 12376 ), Calendar.Format( task.ActualEnd ) );
                if ( task.ActualStart != DateTime.MinValue )
                    json.Add( StringTable.GetString( 12395 ), Calendar.Format( task.ActualStart ) );
                if ( !string.IsNullOrEmpty( task.Details ) )
                    json.Add( StringTable.GetString( 722 ), task.Details );
                if ( task.DueDate != DateTime.MaxValue )
                    json.Add( StringTable.GetString( 12361 ), Calendar.Format( task.DueDate ) );
                if ( task.EstimatedCost != 0 )
                    json.Add( StringTable.GetString( 12512 ), task.EstimatedCost );
                if ( task.EstimatedDuration != 0 )
                    json.Add( StringTable.GetString( 12448 ), task.EstimatedDuration );
                // Priority is cast to int explicitly, while Status is added as the enum value
                // itself.
                if ( task.Priority != TaskPriority.Normal )
                    json.Add( StringTable.GetString( 6131 ), (int)task.Priority );
                if ( task.Progress != 0 )
                    json.Add( StringTable.GetString( 12431 ), task.Progress );
                // The reminder is added as an object, left for the serializer to convert.
                if ( task.Reminder != null )
                    json.Add( StringTable.GetString( 823 ), task.Reminder );
                if ( task.StartDate != DateTime.MinValue )
                    json.Add( StringTable.GetString( 7761 ), Calendar.Format( task.StartDate ) );
                if ( task.Status != TaskStatus.NotStarted )
                    json.Add( StringTable.GetString( 12418 ), task.Status );
                if ( !string.IsNullOrEmpty( task.Subject ) )
                    json.Add( StringTable.GetString( 690 ), task.Subject );
            }
        }



		/// <summary>
        /// Serializes an instance of Resource into a dictionary.
		/// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
		protected virtual void SerializeResource( Resource resource, IDictionary<string, object> json, JavaScriptSerializer serializer )
		{
			// The fallback for plain Resource objects writes only Id, Name and Tag.
			if ( resource != null )
			{
                if ( !string.IsNullOrEmpty( resource.Id ) )
                    json.Add( StringTable.GetString( 547 ), resource.Id );
                if ( !this.serializeCalendar )
                    return;

				if ( !string.IsNullOrEmpty( resource.Name ) )
					json.Add( StringTable.GetString( 8725 ), resource.Name );
                if ( resource.Tag != null )
                    json.Add( StringTable.GetString( 866 ), resource.Tag );
			}
		}



		/// <summary>
		/// Gets types this converter serializes and deserializes.
		/// </summary>
		public override IEnumerable<Type> SupportedTypes
		{
			get 
			{
				return new List<Type>{ typeof( Resource ), typeof( Contact ), typeof( Location ), typeof( Task ) };
			}
		}


		/// <summary>
		/// This method is not implemented.
		/// </summary>
		/// <param name="dictionary"></param>
		/// <param name="type"></param>
		/// <param name="serializer"></param>
		/// <returns></returns>
		public override object Deserialize( IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer )
		{
			return null;
		}


		/// <summary>
		/// Serializes an instance of Resource into a dictionary.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="serializer"></param>
		/// <returns></returns>
		public override IDictionary<string, object> Serialize( object obj, JavaScriptSerializer serializer )
		{
            // One shared dictionary is offered to the overloads in turn, Contact, Location and
            // Task first and Resource last. Each "as" cast yields null except for the matching
            // type, so only one overload can add entries. Contact and Location are passed to
            // FormatResource as Resources, so the Resource overload would also accept them; trying
            // the specific types first keeps their extra fields. Example: a Contact with Id "c1"
            // and serializeCalendar false returns a dictionary holding only that Id.
            IDictionary<string, object> json = new Dictionary<string, object>();

            SerializeResource( obj as Contact, json, serializer );
            if ( json.Count != 0 )
                return json;

            // A Contact that wrote nothing returns null here instead of being tried again as a
            // plain Resource.
            if ( obj is Contact )
                return null;

            SerializeResource( obj as Location, json, serializer );
            if ( json.Count != 0 )
                return json;

            if ( obj is Location )
                return null;

            SerializeResource( obj as Task, json, serializer );
            if ( json.Count != 0 )
                return json;

            if ( obj is Task )
                return null;

            // Reached by plain Resource objects and by unsupported types; the latter leave the
            // dictionary empty and get null.
            SerializeResource( obj as Resource, json, serializer );
            if ( json.Count != 0 )
                return json;

			return null;
		}
	}


	/// <summary>
	/// Serializes and deserializes Reminder objects.
	/// </summary>
	public class ReminderConverter : JavaScriptConverter
	{
		/// <summary>
		/// Initializes a new instance of the ReminderConverter class.
		/// </summary>
		public ReminderConverter()
		{
		}


		/// <summary>
		/// Gets types this converter serializes and deserializes.
		/// </summary>
		public override IEnumerable<Type> SupportedTypes
		{
			get 
			{
				return new List<Type>{ typeof( Reminder ) };
			}
		}


		/// <summary>
		/// This method is not implemented.
		/// </summary>
		/// <param name="dictionary"></param>
		/// <param name="type"></param>
		/// <param name="serializer"></param>
		/// <returns></returns>
		public override object Deserialize( IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer )
		{
			return null;
		}


		/// <summary>
		/// Serializes an instance of Reminder into a dictionary.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="serializer"></param>
		/// <returns></returns>
		public override IDictionary<string, object> Serialize( object obj, JavaScriptSerializer serializer )
		{
            IDictionary<string, object> json = new Dictionary<string, object>();
			Reminder reminder = obj as Reminder;
			if ( reminder != null )
			{
				if ( !string.IsNullOrEmpty( reminder.Message ) )
                    json.Add( StringTable.GetString( 8623 ), System.Web.HttpUtility.HtmlEncode( reminder.Message ) );
				// Any type other than Leading is written as the constant 0 rather than the enum
				// value; for Leading the key is absent.
				if ( reminder.Type != ReminderType.Leading )
					json.Add( StringTable.GetString( 8580 ), 0 );
				// The interval is always written, in milliseconds, so 15 minutes becomes 900000.
				// As a result the dictionary is never empty for a non-null reminder.
				json.Add( StringTable.GetString( 8589 ), reminder.TimeInterval.TotalMilliseconds );
				// Time is written only when it is not DateTime.MinValue, which marks it as unset.
				if ( reminder.Time != DateTime.MinValue )
					json.Add( StringTable.GetString( 26336 ), Calendar.Format( reminder.Time ) );

                if ( json.Count > 0 )
                    return json;
			}
            // Reached when obj is not a Reminder.
            return null;
		}
	}
}
