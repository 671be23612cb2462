namespace IxvoTran.Scheduling.WebForms
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Globalization;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	/// <summary>
	/// The state of the Calendar that its other parts use and no part holds: the backing fields of
	/// the settings, client script names and events, and the view, date, theme, culture and
	/// grouping properties (view state backed, as the control's other properties are).
	/// </summary>
	public partial class Calendar
	{
		private Schedule _schedule;
		private MonthSettings _monthSettings;
		private MonthRangeSettings _monthRangeSettings;
		private WeekRangeSettings _weekRangeSettings;
		private ListViewSettings _listViewSettings;
		private TimetableSettings _timetableSettings;
		private ResourceViewSettings _resourceViewSettings;
		private ItemSettings _itemSettings;
		private LocalizationInfo _localizationInfo;
		private Selection _selection;
		private ItemSelection _itemSelection;
		private ScriptManager _sm;

		private bool enableScheduleItemsState = true;
		private bool enableScheduleContactsState = true;
		private bool enableScheduleLocationsState = true;
		private bool enableScheduleTasksState = true;
		private bool enableScheduleResourcesState = true;
		private bool enableViewSettingsState = true;
		private Keys itemChangeResourceKey = Keys.None;
		private int resourceFilterIndex;
		private int timeScaleIndex;

		// The names of the client (JavaScript) handlers of the control's client events.
		private string clientEventHandler01, clientEventHandler02, clientEventHandler03, clientEventHandler04,
			clientEventHandler05, clientEventHandler06, clientEventHandler07, clientEventHandler08,
			clientEventHandler09, clientEventHandler10, clientEventHandler11, clientEventHandler12,
			clientEventHandler13, clientEventHandler14, clientEventHandler15, clientEventHandler16,
			clientEventHandler17, clientEventHandler18, clientEventHandler19, clientEventHandler20,
			clientEventHandler21, clientEventHandler22, clientEventHandler23, clientEventHandler24,
			clientEventHandler25, clientEventHandler26, clientEventHandler27, clientEventHandler28,
			clientEventHandler29, clientEventHandler30, clientEventHandler31, clientEventHandler32,
			clientEventHandler33, clientEventHandler34, clientEventHandler35, clientEventHandler36,
			clientEventHandler37, clientEventHandler38, clientEventHandler39, clientEventHandler40,
			clientEventHandler41, clientEventHandler42, clientEventHandler43, clientEventHandler44,
			clientEventHandler45, clientEventHandler46;

		private EventHandler<DateChangedEventArgs> visibleDateChangedHandler;
		private EventHandler<ThemeEventArgs> themeChangedHandler;
		private EventHandler<CultureEventArgs> cultureChangedHandler;
		private EventHandler<SerializationEventArgs> itemSerializationHandler, contactSerializationHandler,
			locationSerializationHandler, taskSerializationHandler, resourceSerializationHandler,
			reminderSerializationHandler, recurrenceSerializationHandler;
		private EventHandler<ItemEventArgs> itemCreatedHandler, itemDeletedHandler, itemInplaceEditedHandler;
		private EventHandler<ItemModifiedEventArgs> itemModifiedHandler;

		// The changes a postback made to the schedule, reported by RaisePostDataChangedEvent.
		internal List<Pair> pendingModifications = new List<Pair>();
		internal List<Appointment> addedAppointments = new List<Appointment>();
		internal List<Appointment> changedAppointments = new List<Appointment>();
		internal List<Appointment> deletedAppointments = new List<Appointment>();

		[Category("Behavior")]
		[DefaultValue(CalendarView.SingleMonth)]
		[Description("The view the calendar shows.")]
		public CalendarView CurrentView
		{
			get
			{
				object view = ViewState["CurrentView"];
				return view == null ? CalendarView.SingleMonth : (CalendarView)view;
			}
			set { ViewState["CurrentView"] = value; }
		}

		[Category("Behavior")]
		[Description("The date the calendar shows.")]
		public DateTime Date
		{
			get
			{
				object date = ViewState["Date"];
				return date == null ? DateTime.Today : (DateTime)date;
			}
			set
			{
				DateTime old = Date;
				ViewState["Date"] = value;
				// A single timetable date that showed the old date follows the new one.
				TimetableDateCollection dates = TimetableSettings.Dates;
				if (dates.Count == 1 && dates[0].Value == old.Date)
					dates[0].Value = value.Date;
			}
		}

		[Category("Behavior")]
		[Description("The last date of the range the calendar shows.")]
		public DateTime EndDate
		{
			get
			{
				object date = ViewState["EndDate"];
				return date == null ? Date : (DateTime)date;
			}
			set { ViewState["EndDate"] = value; }
		}

		[Category("Appearance")]
		[DefaultValue(ThemeType.Default)]
		[Description("The stylesheet theme of the calendar.")]
		public ThemeType Theme
		{
			get
			{
				object theme = ViewState["Theme"];
				return theme == null ? ThemeType.Default : (ThemeType)theme;
			}
			set
			{
				if (Theme == value)
					return;
				ViewState["Theme"] = value;
				OnThemeChanged(new ThemeEventArgs());
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CultureInfo Culture
		{
			get
			{
				string name = (string)ViewState["Culture"];
				return name == null ? CultureInfo.CurrentCulture : CultureInfo.GetCultureInfo(name);
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				ViewState["Culture"] = value.Name;
				OnCultureChanged(new CultureEventArgs());
			}
		}

		[Category("Behavior")]
		[DefaultValue(false)]
		[Description("Whether the client posts the page back after each change.")]
		public bool AutoPostBack
		{
			get { return ViewState["AutoPostBack"] != null && (bool)ViewState["AutoPostBack"]; }
			set { ViewState["AutoPostBack"] = value; }
		}

		[Category("Behavior")]
		[DefaultValue(true)]
		[Description("Whether the client edits items in forms.")]
		public bool UseForms
		{
			get { return ViewState["UseForms"] == null || (bool)ViewState["UseForms"]; }
			set { ViewState["UseForms"] = value; }
		}

		[Category("Behavior")]
		[DefaultValue(false)]
		[Description("Whether the client shows tooltips over items.")]
		public bool ShowToolTips
		{
			get { return ViewState["ShowToolTips"] != null && (bool)ViewState["ShowToolTips"]; }
			set { ViewState["ShowToolTips"] = value; }
		}

		[Category("Appearance")]
		[DefaultValue("")]
		[Description("The format of the item tooltips.")]
		public string ItemTooltipFormat
		{
			get { return (string)ViewState["ItemTooltipFormat"] ?? ""; }
			set { ViewState["ItemTooltipFormat"] = value; }
		}

		[Category("Behavior")]
		[DefaultValue(GroupType.None)]
		[Description("How the views group or filter items by contacts, resources, locations or tasks.")]
		public GroupType GroupType
		{
			get
			{
				object type = ViewState["GroupType"];
				return type == null ? GroupType.None : (GroupType)type;
			}
			set { ViewState["GroupType"] = value; }
		}

		/// <summary>The grouping of <see cref="GroupType"/>; None when it filters.</summary>
		internal GroupType RealGroupType
		{
			get { return GroupType >= GroupType.FilterByContacts ? GroupType.None : GroupType; }
		}

		/// <summary>The filter of <see cref="GroupType"/>; None when it groups.</summary>
		internal GroupType RealFilterType
		{
			get { return GroupType >= GroupType.FilterByContacts ? GroupType : GroupType.None; }
		}

		/// <summary>The resources of the grouping or filter of <see cref="GroupType"/>.</summary>
		internal IList<Resource> GroupResources
		{
			get
			{
				switch (GroupType)
				{
					case GroupType.GroupByContacts:
					case GroupType.FilterByContacts:
						return new List<Resource>(Contacts);
					case GroupType.GroupByLocations:
					case GroupType.FilterByLocations:
						return new List<Resource>(Locations);
					case GroupType.GroupByTasks:
					case GroupType.FilterByTasks:
						return new List<Resource>(Tasks);
					case GroupType.GroupByResources:
					case GroupType.FilterByResources:
						return new List<Resource>(Resources);
					default:
						return new List<Resource>();
				}
			}
		}

		internal int GroupResourceCount
		{
			get { return RealGroupType == GroupType.None ? 0 : GroupResources.Count; }
		}

		[Browsable(false)]
		public ResourceCollection<Contact> Contacts
		{
			get { return Schedule.Contacts; }
		}

		[Browsable(false)]
		public ResourceCollection<Location> Locations
		{
			get { return Schedule.Locations; }
		}

		[Browsable(false)]
		public ResourceCollection<Task> Tasks
		{
			get { return Schedule.Tasks; }
		}

		[Browsable(false)]
		public ResourceCollection<Resource> Resources
		{
			get { return Schedule.Resources; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Selection Selection
		{
			get
			{
				if (_selection == null)
				{
					_selection = new Selection(this);
					if (IsTrackingViewState)
						TrackState(_selection);
				}
				return _selection;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ItemSelection ItemSelection
		{
			get
			{
				if (_itemSelection == null)
				{
					_itemSelection = new ItemSelection();
					if (IsTrackingViewState)
						TrackState(_itemSelection);
				}
				return _itemSelection;
			}
		}

		[Category("Behavior")]
		[Description("The offset added to the times of items before they are placed in the views.")]
		public TimeSpan TimeZoneOffset
		{
			get
			{
				object offset = ViewState["TimeZoneOffset"];
				return offset == null ? TimeSpan.Zero : (TimeSpan)offset;
			}
			set { ViewState["TimeZoneOffset"] = value; }
		}

		/// <summary>
		/// The text of a group header: a contact's name in the order of
		/// <see cref="ContactNameFormat"/> (F first, M middle, L last name), else the resource's name.
		/// </summary>
		internal string GetHeaderText(Resource resource)
		{
			Contact contact = resource as Contact;
			if (contact == null)
				return resource != null ? resource.Name : null;
			List<string> parts = new List<string>();
			foreach (string part in ContactNameFormat.Split(' '))
			{
				string name = part == "F" ? contact.FirstName : part == "M" ? contact.MiddleName : part == "L" ? contact.LastName : part;
				if (!string.IsNullOrEmpty(name))
					parts.Add(name);
			}
			return string.Join(" ", parts.ToArray());
		}

		internal bool IsDesignMode
		{
			get { return DesignMode; }
		}

		internal System.Globalization.Calendar GetCalendar()
		{
			return Culture.Calendar;
		}

		internal DateTimeFormatInfo GetDateTimeFormat()
		{
			return Culture.DateTimeFormat;
		}

		internal CultureInfo GetCulture()
		{
			return Culture;
		}

		/// <summary>
		/// The date format of the calendar's culture with the calendar's own week start.
		/// </summary>
		internal DateTimeFormatInfo CreateDateFormat()
		{
			return (DateTimeFormatInfo)GetDateTimeFormat().Clone();
		}

		internal bool IsWeekend(DateTime date)
		{
			return date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday;
		}
	}
}
