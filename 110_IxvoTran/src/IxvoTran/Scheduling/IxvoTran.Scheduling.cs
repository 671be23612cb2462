/*
 * Tracks a calendar's selected time range and optional resource, and defines the abstract theme
 * that supplies its defaults. Every Set overload funnels into SetCore, which orders the two
 * instants, stores the resource and raises Changed. AllowMultiple, Enabled and the
 * selected-elements style fall back to the owning calendar's theme while left unspecified. Save
 * and Restore carry the range and a resource id through a private snapshot, with the Updating flag
 * collapsing the change notifications into one. Theme exposes per-view settings and built-in
 * instances, and builds themes from XML through DefaultSettingsTheme.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace IxvoTran.Scheduling;

public sealed class Selection
{
	/// <summary>
	/// Holds the resource by id rather than by reference, so Apply resolves it again against the
	/// schedule current at restore time.
	/// </summary>
	private class SelectionState
	{
		private DateTime start;

		private DateTime end;

		private string resourceId;

		internal SelectionState(Selection selection)
		{
			start = selection.StartTime;
			end = selection.EndTime;
			if (selection.Resource != null)
			{
				resourceId = selection.Resource.Id;
			}
			else
			{
				resourceId = null;
			}
		}

		internal void Apply(Selection selection)
		{
			Resource resource = null;
			// A null or empty id restores the range with no resource.
			if (!string.IsNullOrEmpty(resourceId))
			{
				resource = FindResource(selection.Owner.Schedule, resourceId);
			}
			// Raising Updating suppresses the Changed that Set would fire; lowering it fires
			// exactly one Changed, even when SetCore ignored the call because selection is
			// disabled.
			selection.Updating = true;
			selection.Set(start, end, resource);
			selection.Updating = false;
		}

		/// <summary>
		/// Searches contacts, then resources, locations and tasks; the first collection holding the
		/// id wins, and null is returned when none does.
		/// </summary>
		private static Resource FindResource(Schedule schedule, string id)
		{
			if (schedule.Contacts.Contains(id))
			{
				return schedule.Contacts[id];
			}
			if (schedule.Resources.Contains(id))
			{
				return schedule.Resources[id];
			}
			if (schedule.Locations.Contains(id))
			{
				return schedule.Locations[id];
			}
			if (schedule.Tasks.Contains(id))
			{
				return schedule.Tasks[id];
			}
			return null;
		}
	}

	private Calendar calendar;

	private Resource resource;

	private DateTime startTime;

	private DateTime endTime;

	private Style selectedElementsStyle;

	private State allowMultiple;

	private State enabled;

	private bool updating;

	public Style SelectedElementsStyle
	{
		get
		{
			return selectedElementsStyle;
		}
		set
		{
			// The old style is unsubscribed and cut from its cascade parent first, so it stops
			// raising events for this selection; a null value throws instead.
			if (value != null)
			{
				selectedElementsStyle.Changed -= OnStyleChanged;
				selectedElementsStyle.SetCascadeStyle(null);
				selectedElementsStyle = value;
				if (Owner != null)
				{
					selectedElementsStyle.SetCascadeStyle(Owner.ThemeInternal().SelectionSelectedElementsStyle);
				}
				selectedElementsStyle.Changed += OnStyleChanged;
				OnSelectedElementsStyleChanged(EventArgs.Empty);
				return;
			}
			throw new ArgumentNullException(StringResources.GetString(6525), string.Format(Resources.ExNullArgument, StringResources.GetString(6523)));
		}
	}

	public bool IsEmpty
	{
		get
		{
			// Empty means both ends equal DateTime.MinValue, the state the constructor and Reset
			// leave.
			if (StartTime == DateTime.MinValue)
			{
				return EndTime == DateTime.MinValue;
			}
			return false;
		}
	}

	public State AllowMultiple
	{
		get
		{
			// Unspecified resolves to the owner's theme value, or to Enabled when there is no
			// owner.
			if (allowMultiple == State.Unspecified)
			{
				if (Owner != null)
				{
					return Owner.ThemeInternal().SelectionAllowMultiple;
				}
				return State.Enabled;
			}
			return allowMultiple;
		}
		set
		{
			if (allowMultiple != value)
			{
				allowMultiple = value;
				// Tests the resolved value, so assigning Unspecified also resets the selection
				// when the theme says Disabled.
				if (AllowMultiple == State.Disabled)
				{
					Reset();
				}
				OnAllowMultipleChanged(EventArgs.Empty);
			}
		}
	}

	public State Enabled
	{
		get
		{
			if (enabled == State.Unspecified)
			{
				if (Owner != null)
				{
					return Owner.ThemeInternal().SelectionEnabled;
				}
				return State.Enabled;
			}
			return enabled;
		}
		set
		{
			if (enabled != value)
			{
				enabled = value;
				// Any resolved value other than Enabled clears the current range.
				if (Enabled != State.Enabled)
				{
					Reset();
				}
				OnEnabledChanged(EventArgs.Empty);
			}
		}
	}

	internal Calendar Owner
	{
		get
		{
			return calendar;
		}
		private set
		{
			calendar = value;
		}
	}

	public Resource Resource
	{
		get
		{
			return resource;
		}
		private set
		{
			resource = value;
		}
	}

	public DateTime StartTime
	{
		get
		{
			return startTime;
		}
		private set
		{
			startTime = value;
		}
	}

	public DateTime EndTime
	{
		get
		{
			return endTime;
		}
		private set
		{
			endTime = value;
		}
	}

	/// <summary>
	/// Builds a new two-element list on every read.
	/// </summary>
	internal List<DateTime> Bounds => new List<DateTime>(new DateTime[2] { StartTime, EndTime });

	internal bool Updating
	{
		get
		{
			return updating;
		}
		set
		{
			// Only a real transition calls OnChanged; going to true is silent because OnChanged
			// checks the flag, going to false raises Changed.
			if (updating != value)
			{
				updating = value;
				OnChanged(EventArgs.Empty);
			}
		}
	}

	public event EventHandler Changed;

	public event EventHandler SelectedElementsStyleChanged;

	internal event EventHandler Modified;

	internal event EventHandler AllowMultipleChanged;

	internal event EventHandler EnabledChanged;

	internal Selection(Calendar calendar)
	{
		Owner = calendar;
		allowMultiple = State.Unspecified;
		enabled = State.Unspecified;
		StartTime = DateTime.MinValue;
		EndTime = DateTime.MinValue;
		updating = false;
		if (calendar != null)
		{
			// The style cascades from the theme's default, and ThemeChanged re-links it when the
			// theme is replaced.
			selectedElementsStyle = new Style(calendar.ThemeInternal().SelectionSelectedElementsStyle);
			selectedElementsStyle.Changed += OnStyleChanged;
			calendar.ThemeChanged += OnCalendarStyleChanged;
		}
		else
		{
			selectedElementsStyle = new Style();
		}
	}

	internal void ResetSettings()
	{
		// These setters raise their change events only when the stored value actually differs.
		AllowMultiple = State.Unspecified;
		Enabled = State.Unspecified;
		selectedElementsStyle.Reset();
	}

	public object Save()
	{
		return new SelectionState(this);
	}

	public void Restore(object state)
	{
		// Objects not produced by Save are ignored without error.
		SelectionState selectionState = state as SelectionState;
		if (selectionState != null)
		{
			selectionState.Apply(this);
		}
	}

	private void OnCalendarStyleChanged(object sender, EventArgs e)
	{
		if (Owner != null)
		{
			selectedElementsStyle.SetCascadeStyle(Owner.ThemeInternal().SelectionSelectedElementsStyle);
		}
	}

	public void Set(DateTime date)
	{
		// Spans exactly 24 hours from the given instant, not whole calendar days: 5 May 09:00
		// selects up to 6 May 09:00.
		Set(date, date.AddDays(1.0));
	}

	public void Set(DateTime start, DateTime end)
	{
		SetCore(start, end, null);
	}

	public void Set(DateTime start, DateTime end, Resource resource)
	{
		SetCore(start, end, resource);
	}

	internal void SetCore(DateTime start, DateTime end, Resource resource)
	{
		// While disabled, calls are dropped silently and no Changed is raised.
		if (Enabled != State.Enabled)
		{
			return;
		}
		// Reversed input is swapped, so Set(10:00, 08:00) stores 08:00 to 10:00.
		if (start <= end)
		{
			StartTime = start;
			EndTime = end;
		}
		else
		{
			StartTime = end;
			EndTime = start;
		}
		// The two-argument overloads pass null here, clearing any previous resource.
		Resource = resource;
		OnChanged(EventArgs.Empty);
	}

	public bool Contains(DateTime date)
	{
		// The range is half-open: the start instant is contained, the end instant is not.
		return StartTime <= date && date < EndTime;
	}

	internal bool Overlaps(DateTime start, DateTime end)
	{
		// Half-open test: a selection of 08:00 to 10:00 does not overlap 10:00 to 12:00.
		return StartTime < end && start < EndTime;
	}

	internal bool ContainsCell(DateTime date, Resource resource)
	{
		if (!Contains(date))
		{
			return false;
		}
		// The cell must also match the selection's resource by ==, so a selection without a
		// resource matches only cells passed a null resource.
		return Resource == resource;
	}

	public bool ContainsDay(DateTime date)
	{
		DateTime day = date.Date;
		if (StartTime.Date <= day)
		{
			// A day is contained when it begins before the end instant. A selection from 3 May
			// 00:00 to 4 May 12:00 contains 3 May and 4 May.
			return day < EndTime;
		}
		return false;
	}

	public void Reset()
	{
		// Unlike SetCore this skips the Enabled check and raises Changed even when the selection
		// was already empty.
		DateTime dateTime = (StartTime = DateTime.MinValue);
		EndTime = dateTime;
		OnChanged(EventArgs.Empty);
	}

	private void OnStyleChanged(object sender, EventArgs e)
	{
		OnSelectedElementsStyleChanged(EventArgs.Empty);
	}

	private void OnChanged(EventArgs e)
	{
		// Notifications are held back while Updating is set.
		if (!updating && Changed != null)
		{
			Changed(this, e);
		}
	}

	private void OnSelectedElementsStyleChanged(EventArgs e)
	{
		if (SelectedElementsStyleChanged != null)
		{
			SelectedElementsStyleChanged(this, e);
		}
	}

	private void OnModified(EventArgs e)
	{
		if (Modified != null)
		{
			Modified(this, e);
		}
	}

	private void OnAllowMultipleChanged(EventArgs e)
	{
		if (AllowMultipleChanged != null)
		{
			AllowMultipleChanged(this, e);
		}
	}

	private void OnEnabledChanged(EventArgs e)
	{
		if (EnabledChanged != null)
		{
			EnabledChanged(this, e);
		}
	}
}
public abstract class Theme
{
	public abstract MonthSettings MonthSettings { get; }

	public abstract ListViewSettings ListViewSettings { get; }

	public abstract ResourceViewSettings ResourceViewSettings { get; }

	public abstract TimetableSettings TimetableSettings { get; }

	public abstract WeekRangeSettings WeekRangeSettings { get; }

	public abstract ItemSettings ItemSettings { get; }

	public abstract State SelectionEnabled { get; }

	public abstract Style SelectionSelectedElementsStyle { get; }

	public abstract State SelectionAllowMultiple { get; }

	/// <summary>
	/// Shortcuts to the shared built-in theme instances.
	/// </summary>
	public static Theme Standard => BuiltInThemes.Standard;

	public static Theme Dark => BuiltInThemes.Dark;

	public static Theme Light => BuiltInThemes.Light;

	protected Theme()
	{
	}

	/// <summary>
	/// Both overloads parse the XML into a DefaultSettingsTheme and return it as the abstract type.
	/// </summary>
	public static Theme LoadFromXml(Stream stream)
	{
		XDocument doc = XDocument.Load(stream);
		DefaultSettingsTheme theme = new DefaultSettingsTheme();
		theme.LoadSettingsFromXml(doc);
		return theme;
	}

	public static Theme LoadFromXml(XDocument document)
	{
		DefaultSettingsTheme theme = new DefaultSettingsTheme();
		theme.LoadSettingsFromXml(document);
		return theme;
	}

	/// <summary>
	/// These factories create settings objects with a null owner argument for derived themes to
	/// return.
	/// </summary>
	protected ListViewSettings CreateListViewSettings()
	{
		return new ListViewSettings(null);
	}

	protected ItemSettings CreateItemSettings()
	{
		return new ItemSettings(null);
	}

	protected MonthSettings CreateMonthSettings()
	{
		return new MonthSettings(null);
	}

	protected ResourceViewSettings CreateResourceViewSettings()
	{
		return new ResourceViewSettings(null);
	}

	protected TimetableSettings CreateTimetableSettings()
	{
		return new TimetableSettings(null);
	}

	protected WeekRangeSettings CreateWeekRangeSettings()
	{
		return new WeekRangeSettings(null);
	}

	internal CellSettings GetCellSettings(SettingsSet kind)
	{
		// Day maps to the month view's day settings and Week to the week-range day settings; any
		// other kind yields null.
		return kind switch
		{
			SettingsSet.Day => MonthSettings.DaySettings, 
			SettingsSet.List => ListViewSettings.CellSettings, 
			SettingsSet.Week => WeekRangeSettings.DaySettings, 
			_ => null, 
		};
	}
}
