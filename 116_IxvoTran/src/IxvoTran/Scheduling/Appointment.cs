/*
 * Represents one scheduled appointment: its start and end times, edit permissions, subject and
 * details, a linked location and task, lists of attendee contacts and resources, and a reminder
 * and style. Two serializers, binary and XML, write the fields in a fixed order, store linked
 * objects by Id, and resolve those ids against the owning Schedule's collections on load. Most
 * property setters ignore assignments that change nothing; otherwise they raise change events and,
 * when the appointment belongs to a recurrence, call Recurrence.MarkException. Page view state is
 * round-tripped through the ViewState bag, with child objects handled by Calendar.SaveState,
 * LoadState and TrackState.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Web.UI;
using System.Xml;
using System.Globalization;
using System.Reflection;
using System.Security.Permissions;
using IxvoTran.Scheduling.WebForms;
using Calendar = IxvoTran.Scheduling.WebForms.Calendar;

namespace IxvoTran.Scheduling
{
	/// <include file='Scheduling.xml' path='//Class[@name="Appointment"]/*'/>
	public class Appointment : Item
	{
		#region Constructors

		/// <summary>
		/// Both times start at DateTime.MinValue, which ShouldSerializeStartTime and
		/// ShouldSerializeEndTime treat as unset. All three edit permissions start on, subject and
		/// details start as empty strings, and location, task and reminder start as null. The two
		/// collections are created here with their Changed handlers attached, so adding or removing
		/// members marks a recurrence exception.
		/// </summary>
		public Appointment()
		{
			startTime = DateTime.MinValue;
			endTime = DateTime.MinValue;
			allowChangeStart = true;
			allowChangeEnd = true;
			allowMove = true;
			allDayEvent = false;
			subject = "";
			location = null;
			details = "";
			task = null;
			locked = false;
			cssClass = "";
			// The new appointment gets an id from UniqueIds.CreateId. The internal constructor,
			// both LoadFrom methods, LoadViewState and the Id setter can replace it later.
			id = Converters.UniqueIds.CreateId(Converters.StringTable.GetString(1317));
			reminder = null;
			attendees = new ResourceCollection<Contact>();
			attendees.Changed += new EventHandler(OnAttendeesChanged);
				
			resources = new ResourceCollection<Resource>();
			resources.Changed += new EventHandler(OnResourcesChanged);
			visible = true;
		}

		/// <summary>
		/// Chaining to the default constructor first means the collections and event hooks exist.
		/// The given id is then written to the field directly, so no MarkException call happens.
		/// </summary>
		internal Appointment(string id) : this()
		{
			this.id = id;
		}

		/// <summary>
		/// Values are copied through the public setters. Id is not copied, so the clone keeps its
		/// own generated id, and Style and CssClass are left at the clone's defaults. Location,
		/// Task, Reminder and Tag are shared references. Because Reminder goes through the setter,
		/// the clone's OnReminderChanged also subscribes to the same reminder object.
		/// </summary>
		public override object Clone()
		{
			Appointment clone = new Appointment();
			clone.AllDayEvent = AllDayEvent;
			clone.AllowChangeEnd = AllowChangeEnd;
			clone.AllowChangeStart = AllowChangeStart;
			clone.AllowMove = AllowMove;
			clone.DescriptionText = DescriptionText;
			clone.EndTime = EndTime;
			clone.HeaderText = HeaderText;
			clone.Location = Location;
			clone.Locked = Locked;
			clone.Priority = Priority;
			clone.Reminder = Reminder;
			clone.StartTime = StartTime;
			clone.Tag = Tag;
			clone.Task = Task;
			clone.Visible = Visible;
			
			// The clone gets its own collections, but the Resource and Contact objects in them are
			// the same instances as in the source.
			foreach(Resource res in Resources)
				clone.Resources.Add( res );
			foreach(Contact r in Contacts)
				clone.Contacts.Add( r );
			return clone;
		}
		#endregion

		#region Persistence

		/// <summary>
		/// The write order here must match the binary LoadFrom exactly. Linked location and task
		/// are written as their Id, or "" when null. Each collection is written as a flag, then a
		/// count, then one Id per member. Base data comes last.
		/// </summary>
		public override void SaveTo(BinaryWriter writer, BinarySerializationContext context)
		{
			context.WriteString(id, writer);
			context.WriteDateTime(startTime, writer);
			context.WriteDateTime(endTime, writer);
			context.WriteBool(allowChangeStart, writer);
			context.WriteBool(allowChangeEnd, writer);
			context.WriteBool(allowMove, writer);
			context.WriteBool(allDayEvent, writer);
			context.WriteString(subject, writer);
			context.WriteString((location == null) ? "" : location.Id, writer);
			context.WriteString(details, writer);
			context.WriteString((task != null) ? task.Id : "", writer);
			context.WriteBool(locked, writer);
			context.WriteString((cssClass != null) ? cssClass : "", writer);

			// LoadFrom reads a bool before each list and skips the list when it is false. This
			// writer always writes true.
			context.WriteBool(true, writer);
			context.WriteInt(attendees.Count, writer);
			for(int k=0; k<attendees.Count; k++)
				context.WriteString(attendees[k].Id, writer);

			context.WriteBool(true, writer);
			context.WriteInt(resources.Count, writer);
			for(int k=0; k<resources.Count; k++)
				context.WriteString(resources[k].Id, writer);

			context.WriteReminder(reminder, writer);
			context.WriteItemStyle(style, writer);
			context.WriteBool(visible, writer);

			context.WriteTag(tag, writer);

			base.SaveTo(writer, context);
		}

		/// <summary>
		/// Fields are read in the same order SaveTo writes them. FileVersion gates data added
		/// later: streams below version 5 lack the three Allow flags, which then default to true,
		/// and streams below version 2 have no resources block. Most values go straight into
		/// fields, so no change events fire. Reminder and Style go through their setters so their
		/// Changed handlers get attached.
		/// </summary>
		public override void LoadFrom(BinaryReader reader, BinarySerializationContext context)
		{
			Schedule schedule = context.Schedule;

			id = context.ReadString(reader);
			startTime = context.ReadDateTime(reader);
			endTime = context.ReadDateTime(reader);
			if(context.FileVersion >= 5)
			{
				allowChangeStart = context.ReadBool(reader);
				allowChangeEnd = context.ReadBool(reader);
				allowMove = context.ReadBool(reader);
			}
			else
			{
				allowChangeStart = true;
				allowChangeEnd = true;
				allowMove = true;
			}
			allDayEvent = context.ReadBool(reader);
			subject = context.ReadString(reader);
			// The location id is read through the context, like every other string in this
			// method.
			location = schedule.Locations[context.ReadString(reader)];
			details = context.ReadString(reader);
			task = schedule.Tasks[context.ReadString(reader)];
			locked = context.ReadBool(reader);
			cssClass = context.ReadString(reader);
			
			// attendees:
			attendees.Clear();
			// When the lookup for an id yields null, that entry is dropped rather than causing a
			// failure. For example, saved ids A, B, C with B no longer in schedule.Contacts give
			// attendees A, C.
			if(context.ReadBool(reader))
			{
				int count = context.ReadInt(reader);
				for(int k=0; k<count; k++)
				{
					Contact attendee = schedule.Contacts[context.ReadString(reader)];
					if(attendee != null)
						attendees.Add(attendee);
				}
			}

			// resources:
			resources.Clear();
			// For version 1 streams nothing is read here, so resources stays empty after the Clear
			// above.
			if(context.FileVersion >= 2)
			{
				if(context.ReadBool(reader))
				{
					int count = context.ReadInt(reader);
					for(int k=0; k<count; k++)
					{
						Resource resource = schedule.Resources[context.ReadString(reader)];
						if(resource != null)
							resources.Add(resource);
					}
				}
			}

			// The Style setter throws on null. A null style from the stream is therefore skipped,
			// and the current style is kept.
			Reminder = context.ReadReminder(reader);
			ItemStyle loadedStyle = context.ReadItemStyle(reader);
			if(loadedStyle != null)
				Style = loadedStyle;
			
			visible = context.ReadBool(reader);
			tag = context.ReadTag(reader);

			base.LoadFrom(reader, context);
		}

		/// <summary>
		/// Writes the same data as the binary SaveTo, as named child elements. The task id is
		/// stored under "TestId", and LoadFrom reads that same name, so the two must change
		/// together. The Attendees and Resources containers are always written, even when empty,
		/// with one "Id" child per member.
		/// </summary>
		public override void SaveTo(XmlElement element, XmlSerializationContext context)
		{
			context.AddChildElement("ID", element, id);
			XmlElement chStart = context.WriteDateTime(startTime, "StartTime", element);
			XmlElement chEnd = context.WriteDateTime(endTime, "EndTime", element);
			XmlElement chAcStart = context.WriteBool(allowChangeStart, "AllowChangeStart", element);
			XmlElement chAcEnd = context.WriteBool(allowChangeEnd, "AllowChangeEnd", element);
			XmlElement chAcMove = context.WriteBool(allowMove, "AllowMove", element);
			XmlElement chAE = context.WriteBool(allDayEvent, "AllDayEvent", element);
			XmlElement chSbj = context.WriteString(subject, "HeaderText", element);
			XmlElement chLoc = context.WriteString((location == null) ? "" : location.Id, "LocationId", element);
			XmlElement chDtl = context.WriteString(details, "DescriptionText", element);
			XmlElement chTask = context.WriteString((task != null) ? task.Id : "", "TestId", element);
			XmlElement chLck = context.WriteBool(locked, "Locked", element);
			XmlElement chCss = context.WriteString((cssClass != null) ? cssClass : "", "CssClass", element);

			XmlElement attListEl = context.AddChildElement("Attendees", element);
			foreach(Contact attendee in attendees)
				context.WriteString(attendee.Id, "Id", attListEl);
				
			XmlElement resListEl = context.AddChildElement("Resources", element);
			foreach(Resource resource in resources)
				context.WriteString(resource.Id, "Id", resListEl);
			
			context.WriteReminder(reminder, "Reminder", element);
			XmlElement chStl = context.WriteItemStyle(style, "Style", element);
			XmlElement chVis = context.WriteBool(visible, "Visible", element);
			context.WriteTag(this, tag, "Tag", element);

			base.SaveTo(element, context);
		}

		/// <summary>
		/// The Allow flags are read with a default of true, matching how old binary files are
		/// handled. The Resources container is optional: without it, resources stays empty.
		/// Unresolved contact or resource ids are skipped, as in the binary loader.
		/// </summary>
		public override void LoadFrom(XmlElement element, XmlSerializationContext context)
		{
			Schedule schedule = context.Schedule;

			id = context.ReadString("ID", element);
			startTime = context.ReadDateTime("StartTime", element);
			endTime = context.ReadDateTime("EndTime", element);
			allowChangeStart = context.ReadBool("AllowChangeStart", element, true);
			allowChangeEnd = context.ReadBool("AllowChangeEnd", element, true);
			allowMove = context.ReadBool("AllowMove", element, true);
			allDayEvent = context.ReadBool("AllDayEvent", element);
			subject = context.ReadString("HeaderText", element);
			location = schedule.Locations[ context.ReadString("LocationId", element) ];
			details = context.ReadString("DescriptionText", element);
			task = schedule.Tasks[ context.ReadString("TestId", element) ];
			locked = context.ReadBool("Locked", element);
			cssClass = context.ReadString("CssClass", element);
			
			attendees.Clear();
			XmlElement attListEl = Converters.ScheduleDateHelpers.SelectSingleElement(element, "Attendees");
			foreach(XmlElement attEl in Converters.ScheduleDateHelpers.SelectNodeList(attListEl, "Id"))
			{
				Contact attendee = schedule.Contacts[ attEl.InnerText ];
				if(attendee != null)
					attendees.Add( attendee );
			}

			resources.Clear();
			XmlElement resListEl = Converters.ScheduleDateHelpers.SelectSingleElement(element, "Resources");
			if(resListEl != null)
			{
				foreach(XmlElement resEl in Converters.ScheduleDateHelpers.SelectNodeList(resListEl, "Id"))
				{
					Resource resource = schedule.Resources[ resEl.InnerText ];
					if(resource != null)
						resources.Add( resource );
				}
			}
			
			// Reminder and Style are assigned through their setters so their Changed handlers are
			// attached. A null style keeps the current one.
			Reminder = context.ReadReminder("Reminder", element);
			
			ItemStyle loadedStyle = context.ReadItemStyle("Style", element);
			if(loadedStyle != null) 
				Style = loadedStyle;
			
			visible = context.ReadBool("Visible", element);
			tag = context.ReadTag(this, "Tag", element);

			base.LoadFrom (element, context);
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Changing the attendee list, the resource list or the reminder's contents has the same
		/// effect as a scalar setter. It marks this appointment as an exception of its recurrence
		/// and does nothing when there is no recurrence.
		/// </summary>
		private void OnAttendeesChanged(object sender, EventArgs e)
		{
			// mark as exception
			if(Recurrence != null)
				Recurrence.MarkException(this, false);
		}

		private void OnResourcesChanged(object sender, EventArgs e)
		{
			// mark as exception
			if(Recurrence != null)
				Recurrence.MarkException(this, false);
		}

		private void OnReminderChanged(object sender, EventArgs e)
		{
			// mark as exception
			if(Recurrence != null)
				Recurrence.MarkException(this, false);
		}

		/// <summary>
		/// Edits inside the style object only raise VisualsChanged. Assigning a whole new style
		/// through the Style setter also marks the exception.
		/// </summary>
		private void OnStyleChanged(object sender, EventArgs e)
		{
			RaiseVisualsChanged(EventArgs.Empty);
		}
		#endregion

		#region Internal Properties

		/// <summary>
		/// Unlike the Location getter, this never returns null. It creates an empty Location on
		/// demand so LoadViewState has an object to restore into. If tracking is already on, the
		/// new object starts tracking too, so its later changes are saved.
		/// </summary>
		internal Location GetLocationInternal 
		{ 
		    get
		    {
		        if (this.location == null)
		        {
		            this.location = new Location();

		            if (IsTrackingViewState)
		                Calendar.TrackState(location);
		        }

		        return this.location;
		    }
		}

		/// <summary>
		/// The task counterpart of GetLocationInternal: it creates an empty Task on demand and
		/// starts tracking it when view state is being tracked.
		/// </summary>
		internal Task GetTaskInternal 
		{ 
		    get
		    {
		        if (this.task == null)
		        {
		            this.task = new Task();

		            if (IsTrackingViewState)
		                Calendar.TrackState(task);
		        }

		        return task;
		    }
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// When the field is null, the getter creates a new collection, rehooks OnAttendeesChanged
		/// and starts tracking if needed. The setter stores the given collection as is and attaches
		/// no handler here.
		/// </summary>
		[Browsable(false)]
		public override ResourceCollection<Contact> Contacts
		{
			get 
			{ 
				if(attendees == null)
				{
					attendees = new ResourceCollection<Contact>();
					attendees.Changed += new EventHandler(OnAttendeesChanged);
					if(IsTrackingViewState)
						Calendar.TrackState(attendees);
				}
				
				return attendees; 
			}
			set { attendees = value; }
		}

		/// <summary>
		/// Works the same way as Contacts, for the resource list.
		/// </summary>
		[Browsable(false)]
		public override ResourceCollection<Resource> Resources
		{
			get 
			{ 
				if(resources == null)
				{
					resources = new ResourceCollection<Resource>();
					resources.Changed += new EventHandler(OnResourcesChanged);
					if(IsTrackingViewState)
						Calendar.TrackState(resources);
				}
				return resources; 
			}
			set { resources = value; }
		}

		/// <summary>
		///		Gets or sets the Location object associated to the appointment.
		/// </summary>
		[Browsable(false)]
		public override Location Location 
		{ 
			// A location assigned while tracking was already on starts tracking on first read.
			// This getter returns null when no location is set.
			get 
			{ 
				if(IsTrackingViewState)
				{
					if(location != null)
					{
						if(!location.IsTrackingViewState)
							Calendar.TrackState(location);
					}
				}
					
				return location; 
			}
			// The comparison is by reference. Assigning the same Location object again does
			// nothing, while a different object marks the exception.
			set 
			{ 
				if(location == value)
					return;
				location = value; 
				if(Recurrence != null)
					Recurrence.MarkException(this, false);
			}
		}

		/// <summary>
		///		Gets or sets the Task object associated to the appointment.
		/// </summary>
		[Browsable(false)]
		public override Task Task 
		{ 
			get 
			{ 
				if(IsTrackingViewState)
				{
					if(task != null)
					{
						if(!task.IsTrackingViewState)
							Calendar.TrackState(task);
					}
				}
				
				return task; 

			}
			set 
			{ 
				if(task == value)
					return;
				task = value;
				if(Recurrence != null)
					Recurrence.MarkException(this, false);
			}
		}

		/// <summary>
		///		Gets or sets the appointment's identificator.
		///		Make sure to set it to a unique value.
		/// </summary>
		[Category("Data")]
		[Description("The id of the appointment.")]
		public override string Id
		{
			// Changing the id through this setter marks a recurrence exception. The constructors
			// and loaders write the field directly and do not.
			get 
			{ 
				return id; 
			}
			set 
			{ 
				if(id == value)
					return;
				id = value; 
				// mark as modified
				if(Recurrence != null)
					Recurrence.MarkException(this, false);
			}
		}

		/// <summary>
		///		Gets or sets whether the appointment is locked.
		///		A locked appointment cannot be moved, deleted or edited
		///		by the user.
		/// </summary>
		[Category("Behavior")]
		[Description("Specifies whether users are forbidden to modify this appointment.")]
		[DefaultValue(false)]
		public override bool Locked
		{
			get 
			{ 
				return locked; 
			}
			set 
			{ 
				if(locked == value)
					return;
				locked = value; 
				// mark as modified
				if(Recurrence != null)
					Recurrence.MarkException(this, false);
			}
		}

		/// <summary>
		///		Gets or sets the appointment's start time.
		/// </summary>
		[Category("Data")]
		[Description("The scheduled start time of the appointment.")]
		public override DateTime StartTime
		{
			get 
			{ 
				return startTime; 
			}
			// StartTimeChanged receives the previous value before the exception is marked. For
			// example, moving a start from 9:00 to 10:00 passes 9:00 as the old time.
			set 
			{ 
				if(startTime == value)
					return;
				DateTime oldStart = startTime;
				startTime = value; 
				RaiseStartTimeChanged( new ItemTimeEventArgs(this, oldStart) );
				// mark as modified
				if(Recurrence != null)
					Recurrence.MarkException(this, false);
			}
		}

		/// <summary>
		/// These follow the component-model ShouldSerialize and Reset naming pattern, with MinValue
		/// meaning unset. ResetStartTime goes through the setter, so events still fire.
		/// </summary>
		private bool ShouldSerializeStartTime()
		{
			return startTime != DateTime.MinValue;
		}
		private void ResetStartTime()
		{
			StartTime = DateTime.MinValue;
		}

		/// <summary>
		///		Gets or sets the appointment's end time.
		/// </summary>
		[Category("Data")]
		[Description("The scheduled end time of the appointment.")]
		public override DateTime EndTime
		{
			get 
			{ 
				return endTime; 
			}
			// Works like StartTime: EndTimeChanged receives the old end time, then the exception
			// is marked.
			set 
			{ 
				if(endTime == value)
					return;
				DateTime oldEnd = endTime;
				endTime = value; 
				RaiseEndTimeChanged( new ItemTimeEventArgs(this, oldEnd) );
				// mark as modified
				if(Recurrence != null)
					Recurrence.MarkException(this, false);
			}
		}

		/// <summary>
		/// The EndTime counterpart: MinValue counts as unset, and resetting goes through the
		/// setter.
		/// </summary>
		private bool ShouldSerializeEndTime()
		{
			return endTime != DateTime.MinValue;
		}
		private void ResetEndTime()
		{
			EndTime = DateTime.MinValue;
		}

		/// <summary>
		///		Gets or sets whether users are allowed to change
		///		the appointment's start time.
		/// </summary>
		[Category("Behavior")]
		[Description("Specifies whether users are allowed to change the appointment's start time.")]
		[DefaultValue(true)]
		public override bool AllowChangeStart
		{
			get 
			{ 
				return allowChangeStart; 
			}
			// The three Allow flags and Locked only mark the exception. They raise no
			// VisualsChanged.
			set 
			{ 
				if(allowChangeStart == value)
					return;
				allowChangeStart = value; 
				// mark as modified
				if(Recurrence != null)
					Recurrence.MarkException(this, false);
			}
		}

		/// <summary>
		///		Gets or sets whether users are allowed to change
		///		the appointment's end time.
		/// </summary>
		[Category("Behavior")]
		[Description("Specifies whether users are allowed to change the appointment's end time.")]
		[DefaultValue(true)]
		public override bool AllowChangeEnd	
		{ 
			get 
			{ 
				return allowChangeEnd; 
			}
			set 
			{ 
				if(allowChangeEnd == value)
					return;
				allowChangeEnd = value; 
				// mark as modified
				if(Recurrence != null)
					Recurrence.MarkException(this, false);
			}
		}

		/// <summary>
		///		Gets or sets whether users are allowed to move
		///		the appointment.
		/// </summary>
		[Category("Behavior")]
		[Description("Specifies whether users are allowed move the appointment.")]
		[DefaultValue(true)]
		public override bool AllowMove
		{ 
			get 
			{ 
				return allowMove; 
			}
			set 
			{ 
				if(allowMove == value)
					return;
				allowMove = value;
				// mark as modified
				if(Recurrence != null)
					Recurrence.MarkException(this, false);
			}
		}

		/// <summary>
		///		Gets or sets whether the appointment is 
		///		an all day event.
		/// </summary>
		[Category("Data")]
		[Description("Specifies whether the appointment is an all-day event.")]
		[DefaultValue(false)]
		public override bool AllDayEvent
		{ 
			get 
			{ 
				
				return allDayEvent; 
			}
			// Unlike the permission flags, this setter raises VisualsChanged before marking the
			// exception.
			set 
			{ 
				if(allDayEvent == value)
					return;
				allDayEvent = value; 
				// mark as modified
				RaiseVisualsChanged(EventArgs.Empty);
				if(Recurrence != null)
					Recurrence.MarkException(this, false);
			}
		}

		/// <summary>
		///		Gets or sets the appointment header text.
		///		This property is the actual subject value.
		/// </summary>
		[Category("Data")]
		[Description("The header text of the appointment.")]
		[DefaultValue("")]
		public override string HeaderText
		{ 
			// HeaderText and DescriptionText forward to Subject and Details, so they share those
			// setters' equality checks and events. The XML serializer stores the values under the
			// HeaderText and DescriptionText names.
			get { return Subject; } 
			set { Subject = value; }
		}

		/// <summary>
		///		Gets or sets the appointment description text.
		///		This property is the actual details value.
		/// </summary>
		[Category("Data")]
		[Description("The description text of the appointment.")]
		[DefaultValue("")]
		public override string DescriptionText
		{ 
			get { return Details; } 
			set { Details = value; } 
		}

		[Browsable(false)]
		public string Subject
		{ 
			get 
			{ 
				return subject; 
			}
			set 
			{ 
				if(subject == value)
					return;
				subject = value; 
				// mark as modified
				RaiseVisualsChanged(EventArgs.Empty);
				if(Recurrence != null)
					Recurrence.MarkException(this, false);
			}
		}

		[Browsable(false)]
		public string Details
		{ 
			get 
			{ 
				return details; 
			}
			set 
			{ 
				if(details == value)
					return;
				details = value; 
				RaiseVisualsChanged(EventArgs.Empty);
				// mark as modified
				if(Recurrence != null)
					Recurrence.MarkException(this, false);
			}
		}

		[Browsable(false)]
		public ResourceCollection<Contact> Attendees 
		{ 
			get 
			{
				return Contacts;
			}
		}

		/// <summary>
		///		Gets the Reminder object associated to the appointment.
		/// </summary>
		[Browsable(false)]
		public override Reminder Reminder 
		{ 
			// For an occurrence, the master's reminder is returned and this instance's own field
			// is ignored.
			get 
			{
				if (this.RecurrenceState == RecurrenceState.Occurrence)
				{
					return this.Recurrence.Master.Reminder;
				}
				else
				{
					return reminder; 
				}
			}
			// There is no early return, so reassigning the same reminder unhooks and rehooks its
			// handler and still raises VisualsChanged. The check compares value against the
			// getter, not the field. For a non-occurrence the getter returns the field just set,
			// so the flag stays false and MarkException runs. For an occurrence whose master holds
			// R1, assigning R2 sets the flag and calls MarkMaster with R2, while assigning R1
			// calls MarkException.
			set
			{
				bool hasMarkedException = false;
				if(reminder != null)
					reminder.Changed -= new EventHandler(OnReminderChanged);

				reminder = value;

				if(value != this.Reminder)
					hasMarkedException = true;

				if(reminder != null)
				{
					reminder.Changed += new EventHandler(OnReminderChanged);
					if(IsTrackingViewState)
						((IStateManager)reminder).TrackViewState();
				}

				RaiseVisualsChanged(EventArgs.Empty);

				// mark as modified
				if(Recurrence != null)
				{
					if( !hasMarkedException )
						Recurrence.MarkException(this, false);
					else
						Recurrence.MarkMaster(this, false, reminder);
				}
			}
		}

		/// <summary>
		///		Gets or sets the ItemStyle object associated
		///		to the appointment.
		/// </summary>
		[Category("Appearance")]
		[Description("The style associated with the appointment.")]
		public override ItemStyle Style 
		{ 
			// Occurrences return the master's style. Otherwise a default ItemStyle is created on
			// first read, with its Changed handler attached and tracking started if needed.
			get 
			{ 
				if (this.RecurrenceState == RecurrenceState.Occurrence)
				{
					return this.Recurrence.Master.Style;
				}
				else
				{
					if(style == null)
					{
						style = new ItemStyle();
						style.Changed += new EventHandler(OnStyleChanged);
						if(IsTrackingViewState)
							((IStateManager)style).TrackViewState();
					}
					return style; 
				}
			}
			// Null is rejected and the same instance is ignored. When tracking is on, the new
			// style's view state is marked dirty so the values it already holds are included in
			// the next save.
			set 
			{ 
				if(value == null)
					throw new ArgumentNullException("Style", "Item styles cannot be null.");
					
				if(style == value)
					return;
				if(style != null)
					style.Changed -= new EventHandler(OnStyleChanged);
				style = value;
				style.Changed += new EventHandler(OnStyleChanged);

				if(IsTrackingViewState)
				{
					((IStateManager)style).TrackViewState();
					if( style._viewState != null)
						style._viewState.SetDirty(true);
				}

				RaiseVisualsChanged(EventArgs.Empty);
				// mark as modified
				if(Recurrence != null)
					Recurrence.MarkException(this, false);
			}
		}

		/// <summary>
		/// Style is serialized only when a style object exists and reports content. ResetStyle
		/// clears the existing object in place, so its Changed handler stays attached.
		/// </summary>
		private bool ShouldSerializeStyle()
		{
			return style != null && style.ShouldSerialize();
		}
		private void ResetStyle()
		{
			style.Reset();
		}

		/// <summary>
		///		Gets or sets whether the appointment is visible.
		/// </summary>
		[Category("Appearance")]
		[Description("Specifies whether the appointment is visible.")]
		[DefaultValue(true)]
		public override bool Visible 
		{ 
			get 
			{
				return visible;
			}
			set
			{
				if(visible == value)
					return;
				visible = value;  
				// mark as modified
				if(Recurrence != null)
					Recurrence.MarkException(this, false);
			}
		}

		/// <summary>
		/// This setter has no equality check, raises no event and marks no recurrence exception.
		/// </summary>
		public override string CssClass 
		{ 
			get 
			{
				return cssClass;
			}
			set
			{
				cssClass = value;
			}
		}

		/// <summary>
		///		Gets or sets the tag of the appointment.
		/// </summary>
		[Browsable(false)]
		public override object Tag 
		{ 
			get 
			{ 
				return tag; 
			}
			// For boxed values, == on object compares references, so assigning an equal but
			// separate boxed value counts as a change.
			set 
			{ 
				if(tag == value)
					return;
				tag = value; 
				// mark as modified
				if(Recurrence != null)
					Recurrence.MarkException(this, false);
			}
		}
		#endregion

		#region View State

		/// <summary>
		/// The bag is loaded first, and each key present is then copied into its field. Missing
		/// keys leave the current values. Times are stored as tick counts and rebuilt with new
		/// DateTime(ticks); for example, 0 ticks gives DateTime.MinValue. Fields are assigned
		/// directly, so no events fire. Base state is restored before the child objects.
		/// </summary>
		public override void LoadViewState(object state)
		{
			// any appointment will eventually
			// come from a data source or from the recurrence logic
			// so we don't track view state here
			
			if(state != null)
			{
				((IStateManager)ViewState).LoadViewState(state);

				object val = ViewState["id"];	
				if(val != null)	id = (string)val;

				val = ViewState["AllDayEvent"];
				if(val != null) allDayEvent = (bool)val;

				val = ViewState["AllowChangeStart"];	
				if(val != null) allowChangeStart = (bool)val;

				val = ViewState["AllowChangeEnd"];		
				if(val != null) allowChangeEnd = (bool)val;

				val = ViewState["AllowMove"];	
				if(val != null) allowMove = (bool)val;

				val = ViewState["CssClass"];	
				if(val != null) cssClass = (string)val;

				val = ViewState["Details"];				
				if(val != null) details = (string)val;

				val = ViewState["EndTime"];				
				if(val != null) endTime = new DateTime((long)val);

				val = ViewState["Locked"];				
				if(val != null) locked = (bool)val;

				val = ViewState["StartTime"];			
				if(val != null) startTime = new DateTime((long)val);

				val = ViewState["Subject"];			
				if(val != null) subject = (string)val;

				val = ViewState["Tag"];			
				if(val != null) tag = val;

				val = ViewState["Visible"];			
				if(val != null) visible = (bool)val;

				base.LoadViewState(state);

				val = ViewState["style"];
				if(val != null)	Calendar.LoadState(this.Style, val); 

				val = ViewState["reminder"];
				if(val != null)
				{
					// The entry is either a Pair of a class id and state, or bare state. With a
					// Pair, a registered class id recreates the concrete reminder type through its
					// parameterless constructor. A plain Reminder is created when none exists. For
					// an occurrence, this.Reminder refers to the master's reminder.
					Pair pair = val as Pair;
					if(pair != null)
					{
						// the pair holds the reminder's class id,
						// create a reminder of that type
						string tId = pair.First.ToString();
						if(Schedule.classesById.ContainsKey(tId))
						{
							ConstructorInfo cInfo = Schedule.classesById[tId].ClassType.GetConstructor(Type.EmptyTypes);
							if(cInfo != null) this.Reminder = cInfo.Invoke(new object[]{}) as Reminder;
						}
						val = pair.Second;
					}
					if(this.Reminder == null) this.Reminder = new Reminder();
					Calendar.LoadState(this.Reminder, val);
				}

				// Location and task use the internal getters, so a saved entry creates a target
				// object when the field is null.
				val = ViewState["resources"];	
				if(val != null)	Calendar.LoadState(Resources, val); 
				
				val = ViewState["location"];	
				if(val != null)	Calendar.LoadState( GetLocationInternal, val); 

				val = ViewState["task"];	
				if(val != null)	Calendar.LoadState(GetTaskInternal, val); 

				val = ViewState["attendees"];	
				if(val != null)	Calendar.LoadState(Contacts, val); 
			}
		}

		/// <summary>
		/// Every scalar is written on each call, times as Ticks, and Tag only when non-null. Child
		/// objects are saved under the same keys LoadViewState reads.
		/// </summary>
		public override object SaveViewState()
		{	
			// any appointment will eventually
			// come from a data source or from the recurrence logic
			// so we don't track view state here
			
			ViewState["AllDayEvent"] = allDayEvent;
			ViewState["AllowChangeEnd"] = allowChangeEnd;
			ViewState["AllowChangeStart"] = allowChangeStart;
			ViewState["AllowMove"] = allowMove;
			ViewState["CssClass"] = cssClass;
			ViewState["Details"] = details;
			ViewState["EndTime"] = endTime.Ticks;
			ViewState["id"] = id;
			ViewState["Visible"] = visible;
			ViewState["Locked"] = locked;
			ViewState["StartTime"] = startTime.Ticks;
			ViewState["Subject"] = subject;

			if(tag != null) ViewState["Tag"] = tag;

			// allow a collection to save changes
			Calendar.SaveState(attendees, ViewState, "attendees");
			Calendar.SaveState(location, ViewState, "location");
			Calendar.SaveState(resources, ViewState, "resources");
			Calendar.SaveState(style, ViewState, "style");
			Calendar.SaveState(task, ViewState, "task");

			// When the reminder's type is registered in Schedule.classesByType, its class id is
			// stored with the state so LoadViewState can recreate the subclass. Otherwise the
			// state is stored alone. Any stale entry is removed when there is no reminder.
			IStateManager reminderState = reminder;
			object reminderViewState = null;
			if(reminderState != null)
			{
				reminderViewState = reminderState.SaveViewState();
				// store reminder type as well
				Type reminderType = reminder.GetType();
				if(Schedule.classesByType.ContainsKey(reminderType) && reminderViewState != null)
				{
					Converters.ClassEntry typeInfo = Schedule.classesByType[reminderType];
					ViewState["reminder"] = new Pair(typeInfo.ClassId, reminderViewState);
				}
				else if(reminderViewState != null) 
					ViewState["reminder"] = reminderViewState;
			}
			else
			{
				if(ViewState["reminder"] != null) ViewState.Remove("reminder");
			}

			return base.SaveViewState ();
		}

		/// <summary>
		/// Base tracking starts first, then tracking is passed to each child object the appointment
		/// holds.
		/// </summary>
		public override void TrackViewState()
		{
			base.TrackViewState ();
			Calendar.TrackState(location);
			Calendar.TrackState(attendees);
			Calendar.TrackState(style);
			Calendar.TrackState(task);
			Calendar.TrackState(resources);
			Calendar.TrackState(reminder);
		}
		#endregion

		#region Private Fields

		private string id;
		private DateTime startTime;
		private DateTime endTime;
		private bool allowChangeStart;
		private bool allowChangeEnd;
		private bool allowMove;
		private bool allDayEvent;
		private string subject;
		/// <summary>
		/// Location and task may be null. Their public getters then return null, while the internal
		/// getters create them.
		/// </summary>
		private Location location;
		private string details;
		private ResourceCollection<Contact> attendees;
		private ResourceCollection<Resource> resources;
		/// <summary>
		/// Reminder stays null until assigned. For occurrences the master's reminder is used
		/// instead.
		/// </summary>
		private Reminder reminder;
		private Task task;
		private bool locked;
		/// <summary>
		/// Style is created on first read through the Style getter, or when a style is assigned.
		/// </summary>
		private ItemStyle style;
		private bool visible;
		private object tag;
		private string cssClass;
		#endregion
	}
}
