using System;
using System.ComponentModel;
using System.Xml;
using System.IO;
#if WPF
using IxvoTran.Json.Wpf;
#else
using IxvoTran.Json;
#endif

namespace IxvoTran.Scheduling
{

	/// <summary>
	/// Represents a scheduled appointment.
	/// </summary>
	/// <seealso cref="Scheduling.Item"/>
	public class Appointment : Item
	{
		#region Data
		DateTime startTime;
		DateTime endTime;
		bool allowChangeStart;
		bool allowChangeEnd;
		bool allowMove;
		bool allDayEvent;
		string subject;
		Location location;
		string details;
		ContactCollection attendees;
		ResourceCollection resources;
		Reminder reminder;
		int priority;  
		Task task;   
		string id;
		bool locked;
#if !WPF && !XAMARIN
		Style appointmentStyle;
		Style appointmentSelectedStyle;
		Style pointedAppointmentStyle;
		Style pointedAppointmentSelectedStyle;
#endif
		bool visible;
		object tag;
		#endregion

		#region Constructors and cleanup

		/// <summary>
		/// Default constructor.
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
			priority= 0; 
			task= null;

			locked= false;

			// The collection handlers are attached once here and never removed. Each add or remove
			// raises ResourcesChanged and calls Modify.
			attendees = new ContactCollection();
            attendees.CollectionChanged += attendees_CollectionChanged;

            resources= new ResourceCollection();
            resources.CollectionChanged += resource_CollectionChanged;

            reminder = null;
            // Every new appointment gets a generated id. Clone relies on this because it does not
            // copy Id.
            id = IdGenerator.NewIdWithPrefix(StringResources.GetString(5576));

#if !WPF && !XAMARIN
			// Each style starts as its own instance, so the style getters never return null unless
			// the appointment is an occurrence.
			appointmentStyle = new Style();
			appointmentStyle.Changed += new EventHandler(appStyle_Changed);
			appointmentSelectedStyle = new Style();
			appointmentSelectedStyle.Changed += new EventHandler(appSelStyle_Changed);
			pointedAppointmentStyle = new Style();
			pointedAppointmentStyle.Changed += new EventHandler(appPtrStyle_Changed);
			pointedAppointmentSelectedStyle = new Style();
			pointedAppointmentSelectedStyle.Changed += new EventHandler(appPtrSelStyle_Changed);
#endif
			visible= true; 
		}

		/// <summary>
		/// Creates a new appointment object which is a copy of the current one.
		/// </summary>
		/// <returns>The new copy of the appointment.</returns>
		public override object Clone() 
		{
			// The copy gets a new id from the constructor, because Id is not copied. Styles are
			// cloned. Location, Reminder, Task, Tag, resources and contacts are shared by
			// reference with this appointment.
			Appointment app= new Appointment();
			app.AllDayEvent= AllDayEvent;
			app.AllowChangeEnd= AllowChangeEnd;
			app.AllowChangeStart= AllowChangeStart;
			app.AllowMove= AllowMove;
			app.DescriptionText= DescriptionText;
			app.EndTime= EndTime;
			app.HeaderText= HeaderText;
			app.Location= this.Location;
			app.Locked= Locked;
#if !WPF && !XAMARIN
			app.PointedSelectedStyle= PointedSelectedStyle.Clone() as Style;
			app.PointedStyle= PointedStyle.Clone() as Style;
#endif
			app.Priority= Priority;
			// This reads through the getters. Cloning an occurrence therefore gives the copy the
			// master's reminder, and clones of the master's styles, as its own values.
			app.Reminder = this.Reminder;
#if !WPF && !XAMARIN
			app.SelectedStyle= this.SelectedStyle.Clone() as Style;
#endif
			app.StartTime= this.StartTime;
#if !WPF && !XAMARIN
			app.Style= this.Style.Clone() as Style;
#endif
			app.Tag= Tag;
			app.Task= this.Task; 
			app.Visible= this.Visible; 

			foreach (Resource res in this.Resources)	
			{
				app.Resources.Add(res);
			}		
			foreach (Contact att in this.Contacts)	
			{
				app.Contacts.Add(att);
			}
			return app;
		}
    #endregion

		#region Load/Save methods
    #region SaveTo
    /// <summary>
    /// Serialize the appointment to a binary stream.
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="context"></param>
    public override void SaveTo(BinaryWriter writer, BinarySerializationContext context)
    {
      // The field order here must match LoadFrom exactly. Files are always written in the newest
      // layout, with the allow flags and the pointed styles included.
      context.WriteString(id, writer);
      context.WriteDateTime(startTime, writer);
      context.WriteDateTime(endTime, writer);
      
			context.WriteBool(allowChangeStart, writer);
			context.WriteBool(allowChangeEnd, writer);
			context.WriteBool(allowMove, writer);
      context.WriteBool(allDayEvent, writer);

			context.WriteString(subject, writer);
      // An appointment with no location or task is stored with an empty id.
      context.WriteString(location != null ? location.Id : "", writer);
			context.WriteString(details, writer);
			context.WriteInt(priority, writer);
			context.WriteString(task != null ? task.Id : "", writer);
			context.WriteBool(locked, writer);

      // save attendees
			context.WriteBool(true, writer);
			context.WriteInt(attendees.Count, writer);
			for (int i = 0; i < attendees.Count; i++)
        context.WriteString((attendees[i]).Id, writer);

      // save resources
      context.WriteBool(true, writer);
			context.WriteInt(resources.Count, writer);
			for (int i = 0; i < resources.Count; i++)
				context.WriteString((resources[i]).Id, writer);

			context.WriteReminder(reminder, writer);

#if !WPF && !XAMARIN
			context.WriteStyle(appointmentStyle, writer);
			context.WriteStyle(appointmentSelectedStyle, writer);
			context.WriteStyle(pointedAppointmentStyle, writer);
			context.WriteStyle(pointedAppointmentSelectedStyle, writer);
#endif

			context.WriteBool(visible, writer);
			context.WriteTag(tag, writer); 
	
      base.SaveTo(writer, context);
    }
    #endregion

    #region LoadFrom
    /// <summary>
    /// Deserialize the appointment from a binary stream.
    /// </summary>
    /// <param name="reader"></param>
    /// <param name="context"></param>
    public override void LoadFrom(BinaryReader reader, BinarySerializationContext context)
    {
      Schedule schedule = context.Schedule;

			id = context.ReadString(reader);
      startTime = context.ReadDateTime(reader);
      endTime = context.ReadDateTime(reader);
      
      // Streams older than version 5 have no allow flags. They load with all three flags set to
      // true.
      if (context.FileVersion >= 5)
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
			string locId = context.ReadString(reader);
			// Locations, tasks, contacts and resources are looked up by id in the schedule. They
			// must be loaded there before the appointment is.
			location = schedule.Locations[locId];
			details = context.ReadString(reader);
			priority = context.ReadInt(reader);
			string taskId = context.ReadString(reader);
			task = schedule.Tasks[taskId];
			locked = context.ReadBool(reader);

			attendees.Clear();
      if (context.ReadBool(reader))
      {
				int count = context.ReadInt(reader);
        for (int i=0; i<count; i++)
        {
          string resId = context.ReadString(reader);
          Contact att = schedule.Contacts[resId];
          // Ids not found in the schedule are dropped silently, so the loaded list can be shorter
          // than the saved count.
          if (att != null)
            attendees.Add(att);
        }
      }

			resources.Clear();
      // Streams older than version 2 have no resources block. The appointment then loads with no
      // resources.
      if (context.FileVersion >= 2 && context.ReadBool(reader))
      {
				int count = context.ReadInt(reader);
				for (int i = 0; i < count; i++)
				{
					string resId = context.ReadString(reader);
					Resource res = schedule.Resources[resId];
					if (res != null)
						resources.Add(res);
				}
      }

			// The reminder and the styles are set through their properties, so event handlers are
			// attached. The other fields are assigned directly and raise no events.
			Reminder = context.ReadReminder(reader);
#if !WPF && !XAMARIN
			Style style = null;
			style = context.ReadStyle(reader);
			// A null style read back leaves the current style in place.
			if (style != null)
				Style = style;
			style = context.ReadStyle(reader);
			if (style != null)
				SelectedStyle = style;
			
			// The two pointed styles exist only from version 5 on. Older streams keep the styles
			// created by the constructor.
			if (context.FileVersion >= 5)
			{
				style = context.ReadStyle(reader);
				if (style != null)
					PointedStyle = style;
				style = context.ReadStyle(reader);
				if (style != null)
					PointedSelectedStyle = style;
			}
#endif

			visible = context.ReadBool(reader);
			tag = context.ReadTag(reader);	
	
      // Binary and XML write the base data after the appointment fields, while JSON writes it
      // first. Each pair of save and load methods must keep the same order.
      base.LoadFrom(reader, context);     
    }
    #endregion

    #region SaveTo XML
    /// <summary>
    /// Serialize the appointment to an XML element.
    /// </summary>
    /// <param name="element"></param>
    /// <param name="context"></param>
    public override void SaveTo(XmlElement element, XmlSerializationContext context)
    {
			context.AddChildElement("AppId", element, id);
      context.WriteDateTime(startTime, "StartTime", element);
      context.WriteDateTime(endTime, "EndTime", element);
	
			context.WriteBool(allowChangeStart, "AllowStart", element);
			context.WriteBool(allowChangeEnd, "AllowEnd", element);
			context.WriteBool(allowMove, "AllowMove", element);

      context.WriteBool(allDayEvent, "AllDayEvent", element);

			context.WriteString(subject, "Subject", element);
			context.WriteString(location != null ? location.Id : "", "LocationId", element);
			context.WriteString(details, "Details", element);
			context.WriteInt(priority, "Priority", element);
			context.WriteString(task != null ? task.Id : "", "TaskId", element);
			context.WriteBool(locked, "Locked", element);

      // save attendees
			XmlElement attNode = context.AddChildElement("Attendees", element);							
			foreach (Contact att in attendees)
				context.WriteString(att.Id, "AttendeeId", attNode);

      // save resources
			XmlElement resListNode = context.AddChildElement("Resources", element);
			// Resource ids are written under the element name "AttendeeId", and LoadFrom reads
			// them back under that name. Both sides must change together.
			foreach (Resource res in resources)
				context.WriteString(res.Id, "AttendeeId", resListNode);

			context.WriteReminder(reminder, "Reminder", element);

#if !WPF && !XAMARIN
			context.WriteStyle(appointmentStyle, "ApptStyle", element);
			context.WriteStyle(appointmentSelectedStyle, "ApptSelStyle", element);
			context.WriteStyle(pointedAppointmentStyle, "ApptPtrStyle", element);
			context.WriteStyle(pointedAppointmentSelectedStyle, "ApptPtrSelStyle", element);
#endif

			context.WriteBool(visible, "Visible", element);
			context.WriteTag(this, tag, "Tag", element);
			      
      base.SaveTo(element, context);     
    }
    #endregion

    #region LoadFrom XML
    /// <summary>
    /// Deserialize the appointment from an XML element.
    /// </summary>
    /// <param name="element"></param>
    /// <param name="context"></param>
    public override void LoadFrom(XmlElement element, XmlSerializationContext context)
    {
      Schedule schedule = context.Schedule;

			id = context.ReadString("AppId", element);
      startTime = context.ReadDateTime("StartTime", element);
      endTime = context.ReadDateTime("EndTime", element);
      // A missing allow element reads as true, the same default that old binary streams get.
      allowChangeStart = context.ReadBool("AllowStart", element, true);
      allowChangeEnd = context.ReadBool("AllowEnd", element, true);
      allowMove = context.ReadBool("AllowMove", element, true);

      allDayEvent = context.ReadBool("AllDayEvent", element);

			subject = context.ReadString("Subject", element);
			string locId = context.ReadString("LocationId", element);
			location = schedule.Locations[locId];
			details = context.ReadString("Details", element);
			priority = context.ReadInt("Priority", element);
			string taskId = context.ReadString("TaskId", element);
			task = schedule.Tasks[taskId];
			locked = context.ReadBool("Locked", element);

			// read attendees
			attendees.Clear();
			XmlElement node = ScheduleHelpers.SelectSingleElement(element, "Attendees");
			foreach (XmlElement innerNode in ScheduleHelpers.SelectNodesAsList(node, "AttendeeId"))
			{
				Contact att = schedule.Contacts[innerNode.InnerText];
				if (att != null)
					attendees.Add(att);
			}

			// read resources
			resources.Clear();
			XmlElement resListNode = ScheduleHelpers.SelectSingleElement(element, "Resources");
			// A document without a Resources element loads with no resources.
			if (resListNode != null)
			{
				foreach (XmlElement resNode in ScheduleHelpers.SelectNodesAsList(resListNode, "AttendeeId"))
				{
					Resource res = schedule.Resources[resNode.InnerText];
					if (res != null)
						resources.Add(res);
				}
			}

			Reminder= context.ReadReminder("Reminder", element);
#if !WPF && !XAMARIN
			Style style = null;
			style = context.ReadStyle("ApptStyle", element);
			if (style != null)
				Style = style;
			style = context.ReadStyle("ApptSelStyle", element);
			if (style != null)
				SelectedStyle = style;
			style = context.ReadStyle("ApptPtrStyle", element);			
			if (style != null)
				PointedStyle = style;
			style = context.ReadStyle("ApptPtrSelStyle", element);
			if (style != null)
				PointedSelectedStyle = style;
#endif
			
			visible = context.ReadBool("Visible", element);
			tag = context.ReadTag(this, "Tag", element);
			
      base.LoadFrom(element, context);     
    }
    #endregion

    #region SaveTo JSON
    public override void SaveTo(JsonObject obj, JsonSerializationContext context)
    {
      base.SaveTo(obj, context);

      obj.Add("AppId", id);
      obj.Add("StartTime", startTime);
      obj.Add("EndTime", endTime);
      obj.Add("AllowStart", allowChangeStart);
      obj.Add("AllowEnd", allowChangeEnd);
      obj.Add("AllowMove", allowMove);
      obj.Add("AllDayEvent", allDayEvent);
      obj.Add("Subject", subject);
      // LocationId and TaskId are left out when there is none, and no Reminder key is written
      // without a reminder.
      if (location != null)
        obj.Add("LocationId", location.Id);
      obj.Add("Details", details);
      obj.Add("Priority", priority);
      if (task != null)
        obj.Add("TaskId", task.Id);
      obj.Add("Locked", locked);

      // save attendees
      var attendeesList = new System.Collections.ArrayList();
      foreach (Contact att in attendees)
      {
        attendeesList.Add(att.Id);
      }
      obj.Add("Attendees", new JsonValue(attendeesList));


      // save resources
      var resourcesList = new System.Collections.ArrayList();
      foreach (Resource res in resources)
      {
        resourcesList.Add(res.Id);
      }
      obj.Add("Resources", new JsonValue(resourcesList));

      if (reminder != null)
      {
        JsonObject remObj = new JsonObject();
        reminder.SaveTo(remObj, context);
        obj.Add("Reminder", remObj);
      }

#if !WPF && !XAMARIN
      obj.Add("ApptStyle", context.WriteStyle(appointmentStyle));
      obj.Add("ApptSelStyle", context.WriteStyle(appointmentSelectedStyle));
      obj.Add("ApptPtrStyle", context.WriteStyle(pointedAppointmentStyle));
      obj.Add("ApptPtrSelStyle", context.WriteStyle(pointedAppointmentSelectedStyle));
#endif

      obj.Add("Visible", visible);
      // The tag's type is stored under "TagType" so ReadTag can rebuild the value.
      obj.Add("Tag", context.WriteTag(this, tag, "TagType"));
    }
    #endregion

    #region LoadFrom JSON
    public override void LoadFrom(JsonObject obj, JsonSerializationContext context)
    {
      base.LoadFrom(obj, context);

      Schedule schedule = context.Schedule;

      id = (string)obj["AppId"];
      startTime = context.ReadDate(obj["StartTime"]);
      endTime = context.ReadDate(obj["EndTime"]);
      allowChangeStart = (bool)obj["AllowStart"];
      allowChangeEnd = (bool)obj["AllowEnd"];
      allowMove = (bool)obj["AllowMove"];

      allDayEvent = (bool)obj["AllDayEvent"];

      subject = (string)obj["Subject"];
      // When LocationId, TaskId, Priority or Reminder is absent, the current value is kept rather
      // than reset.
      if (obj.GetValue("LocationId") != null)
        location = schedule.Locations[(string)obj["LocationId"]];
      details = (string)obj["Details"];
      if (obj.GetValue("Priority") != null)
        priority = (int)obj["Priority"];
      if (obj.GetValue("TaskId") != null)
        task = schedule.Tasks[(string)obj["TaskId"]];
      locked = (bool)obj["Locked"];

      // read attendees
      attendees.Clear();
      var attendeesList = obj["Attendees"].ToArrayList();
      for (int j = 0, count = attendeesList.Count; j < count; j++)
      {
        Contact att = schedule.Contacts[(string)attendeesList[j]];
        if (att != null)
          attendees.Add(att);
      }

      // read resources
      resources.Clear();
      var resourcesList = obj["Resources"].ToArrayList();
      for (int i = 0, count = resourcesList.Count; i < count; i++)
      {
        Resource res = schedule.Resources[(string)resourcesList[i]];
        if (res != null)
          resources.Add(res);
      }

      if (obj.GetValue("Reminder") != null)
      {
        // The reminder is assigned before it is filled. Changes made while it loads reach
        // reminder_Changed, and through it Modify.
        Reminder rem = new Reminder();
        Reminder = rem;
        rem.LoadFrom((JsonObject)obj["Reminder"], context);
      }

#if !WPF && !XAMARIN
      Style style = null;
      if (obj.GetValue("ApptStyle") != null)
      {
        style = context.ReadStyle(obj["ApptStyle"]);
        if (style != null)
          Style = style;
      }

      if (obj.GetValue("ApptSelStyle") != null)
      {
        style = context.ReadStyle(obj["ApptSelStyle"]);
        if (style != null)
          SelectedStyle = style;
      }

      if (obj.GetValue("ApptPtrStyle") != null)
      {
        style = context.ReadStyle(obj["ApptPtrStyle"]);
        if (style != null)
          PointedStyle = style;
      }

      if (obj.GetValue("ApptPtrSelStyle") != null)
      {
        style = context.ReadStyle(obj["ApptPtrSelStyle"]);
        if (style != null)
          PointedSelectedStyle = style;
      }
#endif

      visible = (bool)obj["Visible"];
      tag = context.ReadTag(this, obj.GetValue("Tag"), "TagType");
    }
    #endregion
    #endregion

    #region Change notifications
    /// <summary>
    /// Every tracked change goes through here. While RestoringState is true, nothing is marked.
    /// Otherwise a recurring item is reported to its recurrence through MarkException(this, false).
    /// </summary>
    void Modify()
    {
      if (RestoringState)
        return;

      if (Recurrence != null)
        Recurrence.MarkException(this, false);
    }

    void attendees_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<Contact> e)
    {
      // Attendee changes raise ResourcesChanged as well. Location and task changes do the same.
      OnResourcesChanged(EventArgs.Empty);
      Modify();
    }

    void resource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<Resource> e)
    {
      OnResourcesChanged(EventArgs.Empty);
      Modify();
    }

    void reminder_Changed(object sender, EventArgs e)
    {
      Modify();
    }

#if !WPF && !XAMARIN
    private void appStyle_Changed(object sender, EventArgs e)
		{
			OnAppearanceChanged(EventArgs.Empty);
		}

		private void appSelStyle_Changed(object sender, EventArgs e)
		{
			OnAppearanceChanged(EventArgs.Empty);
		}

		private void appPtrStyle_Changed(object sender, EventArgs e)
		{
			OnAppearanceChanged(EventArgs.Empty);
		}

		private void appPtrSelStyle_Changed(object sender, EventArgs e)
		{
			OnAppearanceChanged(EventArgs.Empty);
		}
#endif
    #endregion

    #region Properties

    /// <summary>
    /// Gets the collection of attendees of this item.
    /// </summary>
    [Browsable(false)]
    public override ContactCollection Contacts
    {
      get { return attendees; }
    }

    /// <summary>
    /// Gets the collection of resources associated with this item.
    /// </summary>
    [Browsable(false)]
    public override ResourceCollection Resources
    {
      get { return resources; }
    }

    /// <summary>
    /// Gets or sets the location of the appointment.
    /// </summary>
    [Browsable(false)]
    public override Location Location
		{
			get{return location;}
			set
			{ 
				if (location == value)
					return;
				location = value;
        OnResourcesChanged(EventArgs.Empty);
        Modify();
			}
		}
    /// <summary>
    /// Gets or sets the task associated with this item.
    /// </summary>
    [Browsable(false)]
    public override Task Task
    {
      get { return task; }
      set
      {
        if (task == value)
          return;
        task = value;

        OnResourcesChanged(EventArgs.Empty);
        Modify();
      }
    }
    /// <summary>
    /// Gets or sets the ID of the item.
    /// </summary>
		[Category("Data")]
		[Description("The id of the appointment.")]
		public override string Id
    {
      get { return id; }
      set
      {
        if (id == value)
          return;
        id = value;
        Modify();
      }
    }

    /// <summary>
    /// Gets/sets a value determining whether users are forbidden to modify
    /// this instance (e.g. change its date/time range).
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
				if (locked == value)
					return;
				locked = value;
				Modify();
			}
		}

    /// <summary>
    /// Gets or sets the start time of the item.
    /// </summary>
		[Category("Data")]
		[Description("The scheduled start time of the appointment.")]
		public override DateTime StartTime
    {
      get { return startTime; }
      set
      {
        if (startTime == value)
          return;
        DateTime oldStart = startTime;

        startTime = value;

        // This event fires on every change to the start time, including changes made in code. It
        // carries the previous start.
        OnStartTimeDragged(new ItemTimeEventArgs(this, oldStart));
        Modify();
      }
    }
		/// <summary>
		/// DateTime.MinValue counts as unset, so the designer skips it. Reset goes through the
		/// setter and raises the event.
		/// </summary>
		private Boolean ShouldSerializeStartTime()
		{
			return startTime != DateTime.MinValue;
		}
		private void ResetStartTime()
		{
			StartTime = DateTime.MinValue;
		}

    /// <summary>
    /// Gets or sets the end time of the item.
    /// </summary>
		[Category("Data")]
		[Description("The scheduled end time of the appointment.")]
		public override DateTime EndTime
    {
      get { return endTime; }
      set
      {
        if (endTime == value)
          return;
        DateTime oldEnd = endTime;

        endTime = value;

        // This event fires on every change to the end time, not only on drags. It carries the
        // previous end.
        OnEndTimeDragged(new ItemTimeEventArgs(this, oldEnd));
        Modify();
      }
    }
		private Boolean ShouldSerializeEndTime()
		{
			return endTime != DateTime.MinValue;
		}
		private void ResetEndTime()
		{
			EndTime = DateTime.MinValue;
		}

    /// <summary>
    /// Gets or sets a value indicating whether users are allowed
    /// to change the item's start time.
    /// </summary>
		[Category("Behavior")]
		[Description("Specifies whether users are allowed to change the appointment's start time.")]
		[DefaultValue(true)]
    public override bool AllowChangeStart
    {
      get { return allowChangeStart; }
      set
      {
        if (allowChangeStart == value)
          return;
        
				allowChangeStart = value;
				Modify();
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether users are allowed
    /// to change the item's end time.
    /// </summary>
		[Category("Behavior")]
		[Description("Specifies whether users are allowed to change the appointment's end time.")]
		[DefaultValue(true)]
    public override bool AllowChangeEnd
    {
      get { return allowChangeEnd; }
      set
      {
        if (allowChangeEnd == value)
          return;
        
				allowChangeEnd = value;
				Modify();
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether users are allowed
    /// to drag the item in the calendar.
    /// </summary>
		[Category("Behavior")]
		[Description("Specifies whether users are allowed move the appointment.")]
		[DefaultValue(true)]
		public override bool AllowMove
    {
      get { return allowMove; }
      set
      {
        if (allowMove == value)
          return;
				allowMove = value;
				Modify();
      }
    }

    /// <summary>
    /// Gets or sets whether the appointment is an all-day event.
    /// </summary>
		[Category("Data")]
		[Description("Specifies whether the appointment is an all-day event.")]
    [DefaultValue(false)]
    public override bool AllDayEvent
    {
      get { return allDayEvent; }
      set
      {
        if (allDayEvent == value)
          return;
        
        allDayEvent = value;
        // Changing AllDayEvent affects how the appointment is drawn, so AppearanceChanged is
        // raised along with Modify.
        OnAppearanceChanged(EventArgs.Empty);
        Modify();
      }
    }

    /// <summary>
    /// Gets or sets the header text of the item.
    /// </summary>
		[Category("Data")]
		[Description("The header text of the appointment.")]
		[DefaultValue("")]
    public override string HeaderText
    {
			// HeaderText and DescriptionText forward to Subject and Details, so they share the
			// same change handling.
			get{return Subject;}
			set{Subject = value;}
    }

    /// <summary>
    /// Gets or sets the description text of the item.
    /// </summary>
		[Category("Data")]
		[Description("The description text of the appointment.")]
		[DefaultValue("")]
    public override string DescriptionText
    {
			get{return Details;}
			set{Details = value;}
    }
   
		/// <summary>
		/// Gets or sets the subject of the appointment.
		/// </summary>
		[Browsable(false)]
		public string Subject
		{
			get{return subject;}
			set
			{
				if (subject == value)
					return;
				subject = value;
        OnAppearanceChanged(EventArgs.Empty);
        Modify();
			}
		}

    /// <summary>
    /// Gets or sets the details of the appointment.
    /// </summary>
		[Browsable(false)]
		public string Details
		{
			get{return details;}
			set
			{
				if (details == value)
					return;
				details = value;
        OnAppearanceChanged(EventArgs.Empty);
        Modify();
			}
		}
   
    /// <summary>
    /// Gets the list of attendees of this item.
    /// </summary>
		[Browsable(false)]
		public ContactCollection Attendees
		{
			// Attendees and Contacts return the same collection.
			get{return attendees;}
		}

		/// <summary>
		/// Gets or sets the reminder of this item.
		/// </summary>
		[Browsable(false)]
		public override Reminder Reminder 
		{
			get 
			{
				// For an occurrence that has a master, the reminder always comes from the master
				// and the occurrence's own field is ignored. The field is still what gets saved,
				// and what the setter replaces.
				if (RecurrenceState == RecurrenceState.Occurrence)
					if (Recurrence != null && Recurrence.Master != null)
						return Recurrence.Master.Reminder;
				
				return reminder;
			}
			set 
			{
				// This compares against the getter rather than the field. On an occurrence,
				// assigning the master's reminder is therefore a no-op, and assigning anything
				// else stores it in this occurrence's own field.
				if (Reminder == value)
					return;
				// Unlike most setters here, Modify runs before the field changes. While
				// RestoringState is false, it marks a recurring item as an exception.
				Modify();

				// The old reminder is detached so its later changes no longer mark this
				// appointment as modified. Only the reminder currently held stays subscribed.
				if (reminder != null)
					reminder.Changed -= reminder_Changed;
				
				reminder = value;
				
				if (reminder != null)
					reminder.Changed += reminder_Changed;

        OnAppearanceChanged(EventArgs.Empty);
			}
		}
#if !WPF && !XAMARIN

		/// <summary>
		/// Gets or sets the style of this appointment.
		/// </summary>
		[Category("Appearance")]
		[Description("The style associated with the appointment.")]
		public override Style Style
		{
			get 
			{	
				// Occurrences show the master's style. The other three style getters follow the
				// same rule.
				if (RecurrenceState == RecurrenceState.Occurrence)
					if (Recurrence != null && Recurrence.Master != null)
						return Recurrence.Master.Style;

				return appointmentStyle;
			}

			set
			{
				// A null style is rejected. Together with the constructor, this keeps every style
				// field non-null, which ShouldSerialize, Reset and SaveTo rely on.
				if (value == null)
					throw new ArgumentNullException("Style",
						MessageFormatter.Format(StringResources.GetString(3538), StringResources.GetString(558)));

				// This compares with the getter, so on an occurrence, assigning the master's own
				// style instance returns without any change.
				if (Style == value)
					return;
				Modify();

				// The handler moves from the old style to the new one. Otherwise edits to a style
				// no longer used would still raise AppearanceChanged here, and edits to the new
				// one would not. Removing a fresh delegate works because delegates compare equal
				// by target and method.
				appointmentStyle.Changed -= new EventHandler(appStyle_Changed);
				appointmentStyle = value;
				appointmentStyle.Changed += new EventHandler(appStyle_Changed);

				OnAppearanceChanged(EventArgs.Empty);
			}
		}

		private Boolean ShouldSerializeStyle()
		{
			return appointmentStyle.ShouldSerialize();
		}

		private void ResetStyle()
		{
			appointmentStyle.Reset();
		}

		/// <summary>
		/// Gets or sets the style applied to the appointment when it is selected.
		/// </summary>
		[Category("Appearance")]
		[Description("The style applied to the appointment when it is selected.")]
		public override Style SelectedStyle
		{
			get 
			{	
				if (RecurrenceState == RecurrenceState.Occurrence)
					if (Recurrence != null && Recurrence.Master != null)
						return Recurrence.Master.SelectedStyle;

				return appointmentSelectedStyle;	
			}

			set
			{
				if (value == null)
					throw new ArgumentNullException("SelStyle",
						MessageFormatter.Format(StringResources.GetString(3583), StringResources.GetString(3523)));

				if (SelectedStyle == value)
					return;
				Modify();

				appointmentSelectedStyle.Changed -= new EventHandler(appSelStyle_Changed);
				appointmentSelectedStyle = value;
				appointmentSelectedStyle.Changed += new EventHandler(appSelStyle_Changed);

				OnAppearanceChanged(EventArgs.Empty);
			}
		}

		private Boolean ShouldSerializeSelectedStyle()
		{
			return appointmentSelectedStyle.ShouldSerialize();
		}

		private void ResetSelectedStyle()
		{
			appointmentSelectedStyle.Reset();
		}

		/// <summary>
		/// Gets or sets the style applied to the appointment when it is pointed with the mouse.
		/// </summary>
		[Category("Appearance")]
		[Description("The style applied to the appointment when it is pointed with the mouse.")]
		public override Style PointedStyle
		{
			get 
			{	
				if (RecurrenceState == RecurrenceState.Occurrence)
					if (Recurrence != null && Recurrence.Master != null)
						return Recurrence.Master.PointedStyle;

				return pointedAppointmentStyle;
			}

			set
			{
				if (value == null)
					throw new ArgumentNullException("PtrStyle",
						MessageFormatter.Format(StringResources.GetString(3230), StringResources.GetString(3487)));

				if (PointedStyle == value)
					return;
				Modify();

				pointedAppointmentStyle.Changed -= new EventHandler(appPtrStyle_Changed);
				pointedAppointmentStyle = value;
				pointedAppointmentStyle.Changed += new EventHandler(appPtrStyle_Changed);

				OnAppearanceChanged(EventArgs.Empty);
			}
		}

		private Boolean ShouldSerializePointedStyle()
		{
			return pointedAppointmentStyle.ShouldSerialize();
		}

		private void ResetPointedStyle()
		{
			pointedAppointmentStyle.Reset();
		}

		/// <summary>
		/// Gets or sets the style applied to the appointment when it is pointed with the mouse and selected.
		/// </summary>
		[Category("Appearance")]
		[Description("The style applied to the appointment when it is pointed with the mouse and selected.")]
		public override Style PointedSelectedStyle
		{
			get 
			{	
				if (RecurrenceState == RecurrenceState.Occurrence)
					if (Recurrence != null && Recurrence.Master != null)
						return Recurrence.Master.PointedSelectedStyle;

				return pointedAppointmentSelectedStyle;
			}

			set
			{
				if (value == null)
					throw new ArgumentNullException("PtrSelStyle",
						MessageFormatter.Format(StringResources.GetString(4048), StringResources.GetString(3125)));

				if (PointedSelectedStyle == value)
					return;
				Modify();

				pointedAppointmentSelectedStyle.Changed -= new EventHandler(appPtrSelStyle_Changed);
				pointedAppointmentSelectedStyle = value;
				pointedAppointmentSelectedStyle.Changed += new EventHandler(appPtrSelStyle_Changed);

				OnAppearanceChanged(EventArgs.Empty);
			}
		}

		private Boolean ShouldSerializePointedSelectedStyle()
		{
			return pointedAppointmentSelectedStyle.ShouldSerialize();
		}

		private void ResetPointedSelectedStyle()
		{
			pointedAppointmentSelectedStyle.Reset();
		}
#endif

		/// <summary>
		/// Gets or sets the visibility of the appointment.
		/// </summary>
		[Category("Appearance")]
		[Description("Specifies whether the appointment is visible.")]
		[DefaultValue(true)]
		public override bool Visible
		{
			get{return visible;}
			set
			{
				if (visible == value)
					return;
				visible = value;
				Modify();
			}
		}

		/// <summary>
		/// Gets or sets the item's tag value.
		/// </summary>
		[Browsable(false)]
		public override object Tag
		{
			get{return tag;}
			set
			{
				// Tag compares by reference. A boxed value equal to the current one is still
				// treated as a change and calls Modify.
				if (tag == value)
					return;
				tag = value;
				Modify();
			}
		}
    #endregion
  }
}
