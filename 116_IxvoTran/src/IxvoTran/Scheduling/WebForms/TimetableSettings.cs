/*
 * Holds the display settings of a timetable view owned by a Calendar: appearance styles, the list
 * of shown dates, header and cell sizes, the visible time range, the work-time interval, label
 * formats and on/off switches. Scalar settings live in the inherited ViewState bag. Most setters
 * remove their key when given the default or a -1 reset value, so a present key usually marks a
 * changed setting, and getters fall back to a fixed default when the key is absent. Styles and the
 * date collection are created on first access and join view-state tracking at that point. Changes
 * are reported through OnViewChanged, and SaveViewState, LoadViewState and TrackViewState carry
 * the child styles, dates and cell time across requests.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Windows.Forms.Design;
using Converters;

namespace IxvoTran.Scheduling.WebForms
{
	/// <summary>
	/// Relies on the base ViewSettings for ViewState, IsTrackingViewState, Calendar, OnViewChanged
	/// and the base view-state methods used throughout.
	/// </summary>
	public sealed class TimetableSettings : ViewSettings
	{
		/// <summary>
		/// Private dictionary written only by TrackViewState, which stores the current cell time in
		/// it. It is separate from the inherited ViewState bag that the properties read and write.
		/// </summary>
		private Dictionary<string, object> viewState;
		/// <summary>
		/// Backing fields for the lazily created styles. Each stays null until its property getter
		/// first runs, and SaveViewState and TrackViewState skip the ones that are still null.
		/// </summary>
		private Style _commonStyle;
		private HeaderStyle _mainHeaderStyle;
		private HeaderStyle _groupHeaderStyle;
		private HeaderStyle _timelineStyle;
		private Style _cellStyle;
		private Style _workTimeCellStyle;
		private Style _headerCellStyle;
		private ButtonsStyle _buttonstyle;
		/// <summary>
		/// Cell duration kept outside ViewState. A value of -1 ticks means unset, and CellTime then
		/// returns 30 minutes. SaveViewState stores it separately as a tick count.
		/// </summary>
		private TimeSpan _cellTime;

		internal TimetableSettings(Calendar owner)
			: base(owner)
		{
			// Starts at the unset marker so CellTime reports its default until a duration is
			// assigned.
			_cellTime = new TimeSpan(-1);
			// Tells the owner once at construction so that a full display update follows.
			OnViewChanged(ChangeSources.Display, UpdateKind.All);
		}

		#region Default appearance
		/// <summary>
		/// Sealed override of the base Style. It is the common style behind the overall calendar
		/// appearance.
		/// </summary>
		[Description("Default appearance settings for the calendar.")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public sealed override Style Style
		{
			get
			{
				// Created on first read. The new style subscribes to OnStyleChanged, so later
				// edits to it raise a cell-level display update.
				if(_commonStyle == null)
				{
					_commonStyle = new Style();
					_commonStyle.Changed += OnStyleChanged;
					// If tracking is already on, the new style must start tracking as well.
					// Otherwise changes made to it before SaveViewState would not be marked dirty
					// and would not persist.
					if(IsTrackingViewState) ((IStateManager)_commonStyle).TrackViewState();

					// Creating the style counts as a change. Even a read-only query such as
					// ShouldSerializeStyle therefore raises a cell update the first time it runs.
					OnViewChanged(ChangeSources.Display, UpdateKind.Cell);
				}
				return _commonStyle;
			}
		}

		/// <summary>
		/// The designer finds the ShouldSerialize and Reset methods named after a property by
		/// reflection. It uses them to decide whether to persist the property and to back its Reset
		/// command.
		/// </summary>
		private bool ShouldSerializeStyle()
		{
			return Style.ShouldSerialize();
		}

		private void ResetStyle()
		{
			Style.Reset();
		}

		/// <summary>
		/// Provides the main-header style of Timetable.
		/// </summary>
		[Description("Default appearance settings for the main header.")]
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public HeaderStyle MainHeaderStyle
		{
			get 
			{ 
				// Same lazy pattern as Style. The main and group header styles report a Cell-level
				// update when they are created.
				if(_mainHeaderStyle == null)
				{
					_mainHeaderStyle = new HeaderStyle();
					_mainHeaderStyle.Changed += OnStyleChanged;
					if(IsTrackingViewState) ((IStateManager)_mainHeaderStyle).TrackViewState();

					OnViewChanged(ChangeSources.Display, UpdateKind.Cell);
				}
				return _mainHeaderStyle;
			}
		}

		private bool ShouldSerializeMainHeaderStyle()
		{
			return MainHeaderStyle.ShouldSerialize();
		}

		private void ResetMainHeaderStyle()
		{
			MainHeaderStyle.Reset();
		}

		/// <summary>
		/// Default appearance settings for the group header.
		/// </summary>
		[Description("The default appearance settings for the group header.")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public HeaderStyle GroupHeaderStyle
		{
			get 
			{ 
				// Created on demand like the other styles, with the same tracking catch-up when
				// tracking is already on.
				if(_groupHeaderStyle == null)
				{
					_groupHeaderStyle = new HeaderStyle();
					_groupHeaderStyle.Changed += OnStyleChanged;
					if(IsTrackingViewState) ((IStateManager)_groupHeaderStyle).TrackViewState();

					OnViewChanged(ChangeSources.Display, UpdateKind.Cell);
				}
				return _groupHeaderStyle; 
			}
		}
		
		private bool ShouldSerializeGroupHeaderStyle()
		{
			return GroupHeaderStyle.ShouldSerialize();
		}

		private void ResetGroupHeaderStyle()
		{
			GroupHeaderStyle.Reset();
		}

		/// <summary>
		/// Provides the style of cells in the Timetable.
		/// </summary>
		[Description("Appearance settings for the cells.")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Style CellStyle
		{
			get 
			{
				if(_cellStyle == null)
				{
					// Unlike the header styles, the cell, header cell, timeline, work-time and
					// button styles raise an All-level update when they are created.
					_cellStyle = new Style();
					_cellStyle.Changed += OnStyleChanged;
					if(IsTrackingViewState) ((IStateManager)_cellStyle).TrackViewState();

					OnViewChanged(ChangeSources.Display, UpdateKind.All);
				}
				return _cellStyle; 
			}
		}

		private bool ShouldSerializeCellStyle()
		{
			return CellStyle.ShouldSerialize();
		}

		private void ResetCellStyle()
		{
			CellStyle.Reset();
		}

		/// <summary>
		/// Provides the style of header cells in the Timetable.
		/// </summary>
		[Description("Appearance settings for the cells.")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Style HeaderCellStyle
		{
			get 
			{
				if(_headerCellStyle == null)
				{
					_headerCellStyle = new Style();
					_headerCellStyle.Changed += OnStyleChanged;
					if(IsTrackingViewState) ((IStateManager)_headerCellStyle).TrackViewState();

					// An All-level update on creation, the same as CellStyle.
					OnViewChanged(ChangeSources.Display, UpdateKind.All);
				}
				return _headerCellStyle; 
			}
		}

		private bool ShouldSerializeHeaderCellStyle()
		{
			return HeaderCellStyle.ShouldSerialize();
		}

		private void ResetHeaderCellStyle()
		{
			HeaderCellStyle.Reset();
		}

		/// <summary>
		/// Provides the timeline-header style of Timetable.
		/// </summary>
		[Description("Appearance settings for the timeline header.")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public HeaderStyle TimelineStyle
		{
			get 
			{ 
				if(_timelineStyle == null)
				{
					// HeaderStyle instance, like the main and group header styles, but created
					// with an All-level update instead of Cell.
					_timelineStyle = new HeaderStyle();
					_timelineStyle.Changed += OnStyleChanged;
					if(IsTrackingViewState) ((IStateManager)_timelineStyle).TrackViewState();

					OnViewChanged(ChangeSources.Display, UpdateKind.All);
				}
				return _timelineStyle; 
			}
		}

		private bool ShouldSerializeTimelineStyle()
		{
			return TimelineStyle.ShouldSerialize();
		}

		private void ResetTimelineStyle()
		{
			TimelineStyle.Reset();
		}

		/// <summary>
		/// Provides the style of work time cells in Timetable.
		/// </summary>
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Appearance settings for cells in the work time interval.")]
		public Style WorkTimeCellStyle
		{
			get 
			{ 
				if(_workTimeCellStyle == null)
				{
					// Subscribes to OnStyleChanged, so edits to the work-time cell style later
					// raise only a Cell-level update.
					_workTimeCellStyle = new Style();
					_workTimeCellStyle.Changed += OnStyleChanged;
					if(IsTrackingViewState) ((IStateManager)_workTimeCellStyle).TrackViewState();

					OnViewChanged(ChangeSources.Display, UpdateKind.All);
				}
				return _workTimeCellStyle; 
			}
		}

		private bool ShouldSerializeWorkTimeCellStyle()
		{
			return WorkTimeCellStyle.ShouldSerialize();
		}

		private void ResetWorkTimeCellStyle()
		{
			WorkTimeCellStyle.Reset();
		}

		/// <summary>
		/// Provides the style of all automatically created navigation buttons.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Appearance settings for the navigation buttons.")]
		public ButtonsStyle ButtonStyle
		{
			get
			{
				if(_buttonstyle == null)
				{
					// Unlike the other styles, this one is tracked last in TrackViewState, after
					// the private dictionary is updated.
					_buttonstyle = new ButtonsStyle();
					_buttonstyle.Changed += OnStyleChanged;
					if(IsTrackingViewState) ((IStateManager)_buttonstyle).TrackViewState();

					OnViewChanged(ChangeSources.Display, UpdateKind.All);
				}
				return _buttonstyle;
			}
		}

		private bool ShouldSerializeButtonStyle()
		{
			return ButtonStyle.ShouldSerialize();
		}

		private void ResetButtonStyle()
		{
			ButtonStyle.Reset();
		}
		#endregion

		#region Date range
		private TimetableDateCollection _dates;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Description("A collection of all dates dislpayed in the timetable.")]
		public TimetableDateCollection Dates
		{
			get 
			{ 
				// Created on demand but, unlike the styles, not hooked to any change event, and
				// its creation calls no OnViewChanged.
				if(_dates == null)
				{
					_dates = new TimetableDateCollection(); 
					if(IsTrackingViewState)
						((IStateManager)_dates).TrackViewState();
				}
					
				return _dates; 
			}
		}

		/// <summary>
		/// The default is exactly one date equal to the owner calendar's date. An empty collection,
		/// two or more dates, or a single different date is persisted.
		/// </summary>
		private bool ShouldSerializeDates()
		{
			if(Dates.Count != 1)
				return true;

			// Calendar.Date.Date drops the time of day. A stored midnight entry therefore matches
			// a calendar date set to any hour of that same day.
			if(_dates[0].Value != Calendar.Date.Date)
				return true;

			return false;
		}

		/// <summary>
		/// Restores the state that ShouldSerializeDates treats as default: a single entry for the
		/// calendar's date.
		/// </summary>
		internal void ResetDates()
		{
			// Going through the Dates getter guarantees that _dates exists before the next line
			// uses the field directly.
			Dates.Clear();
			_dates.Add(new TimetableDate(Calendar.Date.Date));
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the size of the main header in units.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(typeof(Unit), "")]
		[Description("The size of the main header, in Units.")]
		[NotifyParentProperty(true)]
		public Unit MainHeaderSize
		{
			get
			{
				// An absent key means no explicit size, so Unit.Empty is returned.
				if(ViewState["MainHeaderSize"] == null)
					return Unit.Empty;
				else
					return (Unit)ViewState["MainHeaderSize"];
			}

			set
			{
				// Negative values are rejected except -1, which acts as a reset marker. For
				// example, -5px throws while -1px clears the setting.
				if(value.Value < 0 && value.Value != -1)
					throw new ArgumentException("Invalid "+value.ToString()+" size specified! Valid sizes are positive integer values.", "value");

				// An empty Unit or -1 clears the stored size and returns early, so no
				// OnViewChanged is raised for the reset.
				if(value.IsEmpty || value.Value == -1)
				{
					ViewState.Remove("MainHeaderSize");
					return;
				}

				ViewState["MainHeaderSize"] = value;
				OnViewChanged(ChangeSources.Display, UpdateKind.All);
			}
		}

		/// <summary>
		/// Gets or sets the minimum size of the header displaying the all-day items.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(Unit), "")]
		[Description("The minimum size of the header displaying all-day items.")]
		public Unit DayHeaderMinSize
		{
			get
			{
				// Stored under the key DayHeaderSize rather than the property name.
				// ShouldSerialize and Reset use that same key.
				if(ViewState["DayHeaderSize"] == null)
					return Unit.Empty;
				else
					return (Unit)ViewState["DayHeaderSize"];
			}

			set
			{
				if(value.Value < 0 && value.Value != -1)
					throw new ArgumentException("Invalid "+value.ToString()+" size specified! Valid sizes are positive integer values.", "value");

				if(value.IsEmpty || value.Value == -1)
				{
					ViewState.Remove("DayHeaderSize");
					return;
				}

				ViewState["DayHeaderSize"] = value;
				OnViewChanged(ChangeSources.Display, UpdateKind.All);
			}
		}

		/// <summary>
		/// Gets or sets the size of the secondary header in units.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(Unit), "")]
		[Description("The size of the secondary header.")]
		public Unit GroupHeaderSize
		{
			get
			{
				if(ViewState["GroupHeaderSize"] == null)
					return Unit.Empty;
				else
					return (Unit)ViewState["GroupHeaderSize"];
			}

			set
			{
				if(value.Value < 0 && value.Value != -1)
					throw new ArgumentException("Invalid "+value.ToString()+" size specified! Valid sizes are positive integer values.", "value");

				// Only -1 clears this setting. An empty Unit passes the range check and is stored
				// like any other value.
				if(value.Value == -1)
				{
					ViewState.Remove("GroupHeaderSize");
					return;
				}

				ViewState["GroupHeaderSize"] = value;
				OnViewChanged(ChangeSources.Display, UpdateKind.All);
			}
		}

		/// <summary>
		/// Gets or sets the size of timeline header in units.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(Unit), "")]
		[Description("The size of the timeline header.")]
		public Unit TimelineSize
		{
			get
			{
				if(ViewState["TimelineSize"] == null)
					return Unit.Empty;
				else
					return (Unit)ViewState["TimelineSize"];
			}

			set
			{
				if(value.Value < 0 && value.Value != -1)
					throw new ArgumentException("Invalid "+value.ToString()+" size specified! Valid sizes are positive integer values.", "value");

				if(value.IsEmpty || value.Value == -1)
				{
					ViewState.Remove("TimelineSize");
					return;
				}

				ViewState["TimelineSize"] = value;
				OnViewChanged(ChangeSources.Display, UpdateKind.All);
			}
		}

		/// <summary>
		/// Gets or sets the size of the cells in units.
		/// </summary>
		[Description("The size of the cells.")]
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(Unit), "25px")]
		public Unit CellSize
		{
			get
			{
				if(ViewState["CellSize"] == null)
					return Unit.Pixel(25);
				else
					return (Unit)ViewState["CellSize"];
			}

			set
			{
				// The minimum is 10. For example, 8px throws and 10px is stored, while -1 still
				// passes as the reset marker.
				if(value.Value < 10 && value.Value != -1)
					throw new ArgumentException("Invalid "+value.ToString()+" size specified! Valid sizes are positive integer values greater or equal to 10.", "value");

				// The 25px default or -1 removes the key, and the getter then falls back to 25px.
				// Unit equality compares the unit type too, so 25pt is not equal to the default
				// and is stored.
				if(value == Unit.Pixel(25) || value.Value == -1)
				{
					ViewState.Remove("CellSize");
					return;
				}

				ViewState["CellSize"] = value;
				OnViewChanged(ChangeSources.Display, UpdateKind.All);
			}
		}

		/// <summary>
		/// Gets or sets the size of the column bands in units.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Obsolete("This property is obsolete and has no effect in the control.", false)]
		[DefaultValue(typeof(Unit), "")]
		[Description("The size of the bands displayed on the left/top side of each timetable column.")]
		[NotifyParentProperty(true)]
		public Unit ColumnBandSize
		{
			get
			{
				// Marked obsolete, but it is still kept in ViewState and included in
				// ShouldSerialize and Reset like the other sizes.
				if(ViewState["ColumnBandSize"] == null)
					return Unit.Empty;
				else
					return (Unit)ViewState["ColumnBandSize"];
			}

			set
			{
				if(value.Value < 0 && value.Value != -1)
					throw new ArgumentException("Invalid "+value.ToString()+" size specified! Valid sizes are positive integer values.", "value");

				if(value.IsEmpty || value.Value == -1)
				{
					ViewState.Remove("ColumnBandSize");
					return;
				}

				ViewState["ColumnBandSize"] = value;
				OnViewChanged(ChangeSources.Display, UpdateKind.All);
			}
		}

		/// <summary>
		/// Gets or sets the format of day header labels.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("Specifies the format of days in the header.")]
		[NotifyParentProperty(true)]
		[DefaultValue("MMM dd, yyyy")]
		public string HeaderDateFormat
		{
			get 
			{ 
				// A stored empty string is treated like a missing one and yields the default
				// pattern.
				if(ViewState["HeaderDateFormat"] == null || ((string)ViewState["HeaderDateFormat"]) == String.Empty)
					return "MMM dd, yyyy";
				else
					return (string)ViewState["HeaderDateFormat"]; 
			}

			set 
			{ 
				if(value != null) 
				{
					try
					{
						// Formats the current time only to validate the pattern. The resulting
						// text is discarded.
						string y = DateTime.Now.ToString(value);
					}
					catch(Exception e)
					{
						// Any formatting error is thrown again as an ArgumentException that
						// carries only the original message.
						throw new System.ArgumentException(e.Message);
					}
				}
				
				// Null, empty or the default pattern clear the key, so only a custom pattern is
				// persisted and reported to the owner.
				if(String.IsNullOrEmpty(value) || value == "MMM dd, yyyy")
				{
					ViewState.Remove("HeaderDateFormat");
					return;
				}
				
				ViewState["HeaderDateFormat"] = value;
				OnViewChanged(ChangeSources.Display, UpdateKind.All);
			}
		}
	
		/// <summary>
		/// General format to apply to the values of DateTime specifiers ("{min}" and "{max}") used in the header's format.
		/// </summary>
		[NotifyParentProperty(true)]
		[Description("The string to use when formatting time values.")]
		[DefaultValue("h:mm tt")]
		public string GeneralFormat
		{
			get
			{
				if(ViewState["GeneralFormat"] == null)
					return "h:mm tt";
				else
					return (string)ViewState["GeneralFormat"];
			}

			set
			{
				if(value != null)
				{
					try
					{
						// Same validation as HeaderDateFormat, except that the original exception,
						// such as a FormatException, propagates unchanged.
						string t = DateTime.Now.ToString(value);
					}
					catch
					{
						throw;
					}
				}
				
				// Clearing returns before OnViewChanged. Reverting to the default is not reported
				// to the owner.
				if(String.IsNullOrEmpty(value) || value == "h:mm tt")
				{
					ViewState.Remove("GeneralFormat");
					return;
				}

				ViewState["GeneralFormat"] = value;
				OnViewChanged(ChangeSources.Display, UpdateKind.All);
			}
		}
	
		/// <summary>
		/// Specifies whether to use a 12-hour pattern to display timeline labels.
		/// </summary>
		[NotifyParentProperty(true)]
		[Description("Specifies whether to use a 12-hour format.")]
		[DefaultValue(State.Enabled)]
		public State TwelveHourFormat
		{
			get
			{
				if(ViewState["TwelveHourFormat"] == null)
					return State.Enabled;
				else
					return (State)ViewState["TwelveHourFormat"];
			}

			set
			{
				// Only Disabled is stored. Enabled or Unspecified removes the key, so the getter
				// returns Enabled, and the removal raises no change.
				if(value != State.Disabled)
				{
					ViewState.Remove("TwelveHourFormat");
					return;
				}
				
				ViewState["TwelveHourFormat"] = value;
				OnViewChanged(ChangeSources.Display, UpdateKind.All);
			}
		}
		
		/// <summary>
		/// Specifies whether the header displaying all-day items is shown.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(State.Enabled)]
		[Description("Specifies whether to show the header displaying all-day items.")]
		public State ShowDayHeader
		{
			get
			{
				if(ViewState["ShowDayHeader"] == null)
					return State.Enabled;
				else
					return (State)ViewState["ShowDayHeader"];
			}

			set
			{
				// Same pattern: Disabled is the only stored value, and anything else means the
				// default Enabled.
				if(value != State.Disabled)
				{
					ViewState.Remove("ShowDayHeader");
					return;
				}
				
				ViewState["ShowDayHeader"] = value;
				OnViewChanged(ChangeSources.Display, UpdateKind.All);
			}
		}

		/// <summary>
		/// Specifies whether navigation buttons are displayed.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(State.Disabled)]
		[Description("Specifies whether navigation buttons are displayed.")]
		public State ShowNavigationButtons
		{
			get
			{
				if(ViewState["ShowNavigationButtons"] == null)
					return State.Disabled;
				else
					return (State)ViewState["ShowNavigationButtons"];
			}

			set
			{
				// The polarity is reversed here. The default is Disabled, so only Enabled is
				// stored and any other value clears the key.
				if(value != State.Enabled)
				{
					ViewState.Remove("ShowNavigationButtons");
					return;
				}
				
				ViewState["ShowNavigationButtons"] = value;
				OnViewChanged(ChangeSources.Display, UpdateKind.All);
			}
		}

		/// <summary>
		/// Specifies whether the expand header button is displayed.
		/// </summary>
		[Description("Specifies whether the expand header button is displayed.")]
		[NotifyParentProperty(true)]
		[DefaultValue(State.Disabled)]
		public State ShowExpandButton
		{
			get
			{
				if(ViewState["ShowExpandButton"] == null)
					return State.Disabled;
				else
					return (State)ViewState["ShowExpandButton"];
			}

			set
			{
				// Like ShowNavigationButtons, only Enabled is stored.
				if(value != State.Enabled)
				{
					ViewState.Remove("ShowExpandButton");
					return;
				}
				
				ViewState["ShowExpandButton"] = value;
				OnViewChanged(ChangeSources.Display, UpdateKind.All);
			}
		}

		/// <summary>
		/// Gets or sets the start time of the Timetable, expressed in
		/// minutes since the beginning of the day.
		/// </summary>
		[PersistenceMode(PersistenceMode.Attribute)]
		[NotifyParentProperty(true)]
		[DefaultValue(0)]
		[Description("The start time of the timetable, expressed in minutes since the beginning of the day.")]
		public int StartTime
		{
			get
			{
				if(ViewState["StartTime"] == null)
					return 0;
				else
					return (int)ViewState["StartTime"];
			}

			set
			{
				// The range is 0 to 1440 minutes inclusive; for example, 480 is 8:00. -1 passes
				// the check as the reset marker.
				if(value != -1 && (value < 0 || value > 1440))
					throw new ArgumentException(value.ToString()+" start time specified! Valid time should be between 0 and 1440 minutes from the beginning of the day.", "value");

				// Zero is the default, so both 0 and -1 leave the key absent.
				if(value == 0 || value == -1)
				{
					ViewState.Remove("StartTime");
					return;
				}
				
				ViewState["StartTime"] = value;
				OnViewChanged(ChangeSources.Display, UpdateKind.All);
			}
		}

		/// <summary>
		/// Gets or sets the end time of the Timetable, expressed in minutes from the beginning of the day.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(1440)]
		[Description("The end time of the timetable, in minutes from the beginning of the day.")]
		[PersistenceMode(PersistenceMode.Attribute)]
		public int EndTime
		{
			get
			{
				if(ViewState["EndTime"] == null)
					return 1440;
				else
					return (int)ViewState["EndTime"];
			}

			set
			{
				// Allows up to 2880 minutes so the range can end on the following day. For
				// example, 1800 means 6:00 the next morning.
				if(value != -1 && (value < 0 || value > 2880))
					throw new ArgumentException("Invalid "+value.ToString()+" end time specified! Valid time should be between 0 and 2880 minutes from the beginning of the day.", "value");

				if(value == -1 || value == 1440)
				{
					ViewState.Remove("EndTime");
					return;
				}
				
				ViewState["EndTime"] = value;
				OnViewChanged(ChangeSources.Display, UpdateKind.All);
			}
		}

		/// <summary>
		/// Gets the end time of the timetable in case of overflow.
		/// </summary>
		internal int RealEndTime
		{
			get
			{
				// When the end is not after the start, it is read as next-day time. Start 1320
				// with end 360 gives 360 + 1440 = 1800, and equal values such as 480 and 480 give
				// 1920, a full day.
				int startTime = StartTime;
				int endTime = EndTime;
				return endTime > startTime ? endTime : endTime + 1440;
			}
		}

		/// <summary>
		/// Gets or sets the size of a single cell.
		/// </summary>
		[PersistenceMode(PersistenceMode.Attribute)]
		[NotifyParentProperty(true)]
		[Description("Time span in a single cell, accurate to the nearest second.")]
		public TimeSpan CellTime
		{
			get
			{
				// -1 ticks is the unset marker, so the 30-minute default applies.
				if(_cellTime.Ticks == -1) 
					return TimeSpans.FromMinutes(30);
				else
					return _cellTime;
			}
			set
			{
				// Exactly minus one day resets to the unset marker and returns without notifying
				// the owner.
				if(value.TotalDays == -1)
				{
					_cellTime = new TimeSpan(-1);
					return;
				}
				
				// Accepts from one second up to one day of ticks inclusive. A value of -1 ticks
				// skips this check and, left untouched by the rounding below, also becomes the
				// unset marker.
				if(value.Ticks != -1 && (value.Ticks < TimeSpan.TicksPerSecond || value.Ticks > TimeSpan.TicksPerDay)) 
					throw new ArgumentException("Invalid CellTime specified! Valid durations are between 1 second and 100 days.");

				TimeSpan accurateToSecond = value;
				if(value.Ticks != -1)
					accurateToSecond = new TimeSpan(value.Ticks - value.Ticks % TimeSpan.TicksPerSecond);

				// No notification is raised when the rounded value equals the current one.
				if(_cellTime == accurateToSecond) return;
				
				_cellTime = accurateToSecond;
				OnViewChanged(ChangeSources.Display, UpdateKind.All);
			}
		}

		private bool ShouldSerializeCellTime()
		{
			// Persisted only once a duration has been set, since -1 ticks means unset.
			return _cellTime.Ticks != -1;
		}

		private void ResetCellTime()
		{
			_cellTime = new TimeSpan(-1);
		}

		/// <summary>
		/// Gets or sets whether to group hours displayed in the timeline.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(State.Enabled)]
		[Description("Specifies whether hours displayed in the timeline are grouped.")]
		public State GroupHours
		{
			get
			{
				// Same Enabled-default pattern as TwelveHourFormat: only Disabled is ever stored.
				if(ViewState["GroupHours"] == null)
					return State.Enabled;
				else
					return (State)ViewState["GroupHours"];
			}

			set
			{
				if(value != State.Disabled)
				{
					ViewState.Remove("GroupHours");
					return;
				}
				
				ViewState["GroupHours"] = value;
				OnViewChanged(ChangeSources.Display, UpdateKind.All);
			}
		}

		/// <summary>
		/// Gets or sets whether to display the portion of the Timetable whithin work time with different style.
		/// </summary>
		[DefaultValue(State.Enabled)]
		[NotifyParentProperty(true)]
		[Description("Specifies whether to show work time with different style.")]
		public State ShowWorkTime
		{
			get
			{
				// Only Disabled is stored. Clearing back to Enabled raises no change.
				if(ViewState["ShowWorkTime"] == null)
					return State.Enabled;
				else
					return (State)ViewState["ShowWorkTime"];
			}

			set
			{
				if(value != State.Disabled)
				{
					ViewState.Remove("ShowWorkTime");
					return;
				}
				
				ViewState["ShowWorkTime"] = value;
				OnViewChanged(ChangeSources.Display, UpdateKind.All);
			}
		}

		/// <summary>
		/// Gets or sets whether to paint cells in weekend days with the style defined for work-time cells.
		/// </summary>
		[DefaultValue(State.Disabled)]
		[NotifyParentProperty(true)]
		[Description("Specifies whether to color work-time cells in weekend days.")]
		public State EnableWorkOnWeekends
		{
			get
			{
				if(ViewState["EnableWorkOnWeekends"] == null)
					return State.Disabled;
				else
					return (State)ViewState["EnableWorkOnWeekends"];
			}

			set
			{
				// Every value, the Disabled default included, is stored. After any assignment the
				// key exists and ShouldSerialize reports true, and the owner is asked for a
				// Rebuild rather than a Display update.
				ViewState["EnableWorkOnWeekends"] = value;
				OnViewChanged(ChangeSources.Rebuild, UpdateKind.All);
			}
		}

		/// <summary>
		/// Gets or sets whether to show the AM/PM timeline suffixes.
		/// </summary>
		[Description("Specifies whether to show the AM / PM suffixes.")]
		[NotifyParentProperty(true)]
		[DefaultValue(State.Enabled)]
		public State ShowAM
		{
			get
			{
				if(ViewState["ShowAM"] == null)
					return State.Enabled;
				else
					return (State)ViewState["ShowAM"];
			}

			set
			{
				// Only Disabled is stored, as with the other Enabled-default switches.
				if(value != State.Disabled)
				{
					ViewState.Remove("ShowAM");
					return;
				}
				
				ViewState["ShowAM"] = value;
				OnViewChanged(ChangeSources.Display, UpdateKind.All);
			}
		}

		/// <summary>
		/// Gets or sets whether to show the minutes in the header when the cell size is whole hours (on the hour).
		/// </summary>
		[DefaultValue(State.Enabled)]
		[NotifyParentProperty(true)]
		[Description("Specifies whether to show the minutes of each hour in the timeline header when whole hour cells are displayed.")]
		public State ShowMinutesInHourHeaders
		{
			get
			{
				if(ViewState["ShowMinutesInHourHeaders"] == null)
					return State.Enabled;
				else
					return (State)ViewState["ShowMinutesInHourHeaders"];
			}

			set
			{
				// Same clearing rule: anything but Disabled removes the key.
				if(value != State.Disabled)
				{
					ViewState.Remove("ShowMinutesInHourHeaders");
					return;
				}
				
				ViewState["ShowMinutesInHourHeaders"] = value;
				OnViewChanged(ChangeSources.Display, UpdateKind.All);
			}
		}


		/// <summary>
		/// Gets or sets the start hour of the day.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(TimeSpan), "08:00:00")]
		[Description("The first hour in the work time interval.")]
		public TimeSpan WorkTimeStartHour
		{
			get
			{
				if(ViewState["WorkTimeStartHour"] == null)
					return TimeSpans.FromHours(8);
				else
					return (TimeSpan)ViewState["WorkTimeStartHour"];
			}

			set
			{
				// The value must lie in [0, 1 day). For example, 23:59:59 is valid and 24:00
				// throws, while exactly minus one day is the reset marker.
				if(value.TotalDays != -1 && (value.TotalSeconds < 0 || value.TotalDays >= 1)) 
					throw new ArgumentException("Invalid "+value.ToString()+" start hour specified! Valid time should between 0 and one day in seconds.", "value");

				// The 8-hour default or the marker removes the key, and the getter then returns 8
				// hours again.
				if(value == TimeSpans.FromHours(8) || value.TotalDays == -1)
				{
					ViewState.Remove("WorkTimeStartHour");
					return;
				}
				
				ViewState["WorkTimeStartHour"] = value;
				OnViewChanged(ChangeSources.Display, UpdateKind.All);
			}
		}

		/// <summary>
		/// Gets or sets the end hour of the work time interval.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(TimeSpan), "17:30:00")]
		[Description("The last hour in the work time interval.")]
		public TimeSpan WorkTimeEndHour
		{
			get
			{
				// 1050 minutes is 17:30, which matches the DefaultValue attribute.
				if(ViewState["WorkTimeEndHour"] == null)
					return TimeSpans.FromMinutes(1050);
				else
					return (TimeSpan)ViewState["WorkTimeEndHour"];
			}

			set
			{
				// Unlike the start hour, the end may equal 24 hours exactly, since only TotalHours
				// above 24 is rejected.
				if(value.TotalDays != -1 && (value.TotalSeconds < 0 || value.TotalHours > 24)) 
					throw new ArgumentException("Invalid "+value.ToString()+" end hour specified! Valid time should between 0 and one day in seconds.", "value");

				if(value == TimeSpans.FromMinutes(1050) || value.TotalDays == -1)
				{
					ViewState.Remove("WorkTimeEndHour");
					return;
				}
				
				ViewState["WorkTimeEndHour"] = value;
				OnViewChanged(ChangeSources.Display, UpdateKind.All);
			}
		}


		/// <summary>
		/// Gets or sets the color used to display AM/PM clock abbreviation.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(Color), "")]
		[TypeConverter(typeof(System.Web.UI.WebControls.WebColorConverter))]
		[Description("The color of AM/PM clock abbreviation.")]
		public Color ClockAbbreviationColor
		{
			get
			{
				if(ViewState["ClockAbbreviationColor"] == null)
					return Color.Empty;
				else 
					return (Color)ViewState["ClockAbbreviationColor"];
			}

			set
			{
				// Color.Empty clears the key, and the getter then returns Color.Empty again. Any
				// other color is stored and reported.
				if(value.Equals(Color.Empty))
				{
					ViewState.Remove("ClockAbbreviationColor");
					return;
				}
				
				ViewState["ClockAbbreviationColor"] = value;
				OnViewChanged(ChangeSources.Display, UpdateKind.All);
			}
		}

		/// <summary>
		/// Gets or sets the color of ticks within Timetable's timeline.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(Color), "")]
		[TypeConverter(typeof(System.Web.UI.WebControls.WebColorConverter))]
		[Description("The color of ticks in a Timetable timeline.")]
		public Color TimelineTicksColor
		{
			get
			{
				// When the key is missing, the boxed Color.Empty stands in and is unboxed. The
				// result is the same as the if/else form used by the other getters.
				return (Color)(ViewState["TimelineTicksColor"] ?? Color.Empty);
			}

			set
			{
				if(value.IsEmpty)
				{
					ViewState.Remove("TimelineTicksColor");
					return;
				}
				
				ViewState["TimelineTicksColor"] = value;
				OnViewChanged(ChangeSources.Display, UpdateKind.All);
			}
		}

		/// <summary>
		/// Gets or sets the minutes pattern.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(MinuteFormat.LeadingZero)]
		[Description("Specifies how to format and display minutes.")]
		public MinuteFormat MinuteFormat
		{
			get
			{
				if(ViewState["MinuteFormat"] == null)
					return MinuteFormat.LeadingZero;
				else
					return (MinuteFormat)ViewState["MinuteFormat"];
			}

			set
			{
				// Only Unspecified clears. LeadingZero, the default, is still stored when assigned
				// explicitly, and any stored value requests a Rebuild.
				if(value == MinuteFormat.Unspecified) 
				{
					ViewState.Remove("MinuteFormat");
					return;
				}

				ViewState["MinuteFormat"] = value;
				OnViewChanged(ChangeSources.Rebuild, UpdateKind.All);
			}
		}

		/// <summary>
		/// Gets or sets whether the Timetable should be grouped first by resource and then by date.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(State.Disabled)]
		[Description("Specifies whether grouping is performed first by resource, then by date.")]
		public State ReverseGrouping
		{
			get 
			{ 
				if(ViewState["ReverseGrouping"] == null)
					return State.Disabled;
				else
					return (State)ViewState["ReverseGrouping"];
			}
			
			set 
			{ 
				// Only Unspecified clears. Enabled and Disabled are both stored and request a
				// Layout update.
				if(value == State.Unspecified)
				{
					ViewState.Remove("ReverseGrouping");
					return;
				}

				ViewState["ReverseGrouping"] = value;
				OnViewChanged(ChangeSources.Layout, UpdateKind.All);
			}
		}

		/// <summary>
		/// Gets or sets the number of days by which the Timetable should be scrolled horizontally when one of the navigation buttons is clicked.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(1)]
		[Description("The number of days to scroll when the user clicks the navigation buttons.")]
		public int ScrollStep
		{
			get
			{
				if(ViewState["ScrollStep"] == null)
					return 1;
				else
					return (int)ViewState["ScrollStep"];
			}

			set
			{
				// Zero passes the check and is stored. Only negatives other than -1 are rejected.
				if(value < 0 && value != -1)
					throw new ArgumentException("Invalid "+value.ToString()+" scroll step specified! Valid steps are positive integer values.", "value");

				if(value == -1)
				{
					ViewState.Remove("ScrollStep");
					return;
				}

				ViewState["ScrollStep"] = value;
				// Reported as a Navigation change, not a Display one.
				OnViewChanged(ChangeSources.Navigation, UpdateKind.All);
			}
		}

		/// <summary>
		/// Gets or sets the distance between the first item and its adjoining cell side.
		/// </summary>
		[DefaultValue(typeof(Unit), "5px")]
		[NotifyParentProperty(true)]
		[Description("The distance between the first item and its adjoining cell side.")]
		public Unit ItemOffset
		{
			get 
			{ 
				if(ViewState["ItemOffset"] == null)
					return Unit.Pixel(5);
				else
					return (Unit)ViewState["ItemOffset"];
			}

			set 
			{ 
				// Here -1 is converted implicitly to a Unit of -1 pixels for the comparison, so
				// -1px is the reset marker. Other negative values go to
				// ScheduleDateHelpers.ThrowArgumentOutOfRange with a message from
				// MessageResolver.GetMessage.
				if(value != -1 && value.Value < 0)
					ScheduleDateHelpers.ThrowArgumentOutOfRange("value", MessageResolver.GetMessage("Invalid {0} {1} specified! Valid values are greater than or equal to {2}.", new object[] { value, "item offset", 0 }));

				// Any other value, the 5px default included, is stored and triggers a Layout
				// update.
				if(value != -1)
					ViewState["ItemOffset"] = value;
				else
				{
					ViewState.Remove("ItemOffset");
					return;
				}

				OnViewChanged(ChangeSources.Layout, UpdateKind.All);
			}
		}
	
		/// <summary>
		/// Gets or sets the maximum number of all-day items displayed in the column header at once.
		/// </summary>
		[DefaultValue(4)]
		[NotifyParentProperty(true)]
		[Description("The maximum number of all-day items visible in the column header at once.")]
		public int MaxAllDayItems
		{
			get 
			{ 
				if(ViewState["MaxAllDayItems"] == null) return 4;
				else 
					return (int)ViewState["MaxAllDayItems"];
			}

			set 
			{ 
				// Valid values run from 1 to 20. For example, 0 or 21 is reported as out of range,
				// while -1 is the reset marker.
				if(value != -1 && (value < 1 || value > 20))
					ScheduleDateHelpers.ThrowArgumentOutOfRange("value", MessageResolver.GetMessage("Invalid {0} {1} value! Valid values are in the range [{2}, {3}].", new object[] { value, "MaxAllDayItems", 1, 20 }));

				// The default 4 or the marker removes the key. Only other counts in the range are
				// stored and reported.
				if(value == -1 || value == 4)
				{
					ViewState.Remove("MaxAllDayItems");
					return;
				}
				
				ViewState["MaxAllDayItems"] = value;
				OnViewChanged(ChangeSources.Display, UpdateKind.All);
			}
		}
		
		/// <summary>
		/// Gets or sets whether the main header is displayed and expanded or is collapsed. Collapsed header displays a "+" expand button which can be clicked to expand it.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool HeaderExpanded
		{
			get
			{
				if(ViewState["HeaderExpanded"] == null)
					return true;
				else
					return (bool)ViewState["HeaderExpanded"];
			}

			set
			{
				// Expanded is the default, so true clears the key and only false is stored and
				// reported.
				if(value)
				{
					ViewState.Remove("HeaderExpanded");
					return;
				}

				ViewState["HeaderExpanded"] = value;
				OnViewChanged(ChangeSources.Display, UpdateKind.All);
			}

		}

		/// <summary>
		/// Gets or sets the orientation of the Timetable.
		/// </summary>
		[DefaultValue(Orientation.Vertical)]
		[NotifyParentProperty(true)]
		[Description("The orientation of the view.")]
		public Orientation Orientation
		{
			get
			{
				// An absent key means Vertical.
				object o = ViewState["Orientation"];
				return o != null ? (Orientation)o : Orientation.Vertical;
			}
			set
			{
				// Vertical and Unspecified both clear the key, so only a horizontal orientation is
				// stored.
				if(value == Orientation.Vertical || value == Orientation.Unspecified)
				{
					ViewState.Remove("Orientation");
					return;
				}
				
				ViewState["Orientation"] = value;
				OnViewChanged(ChangeSources.Display, UpdateKind.All);
			}
		}

		#endregion

		#region Serialization

		internal bool ShouldSerialize()
		{
			// True when any style or the date list differs from its default, a cell time is set,
			// or any setting key is present. Since most setters remove keys on default values, a
			// present key usually means a custom value. Evaluation stops at the first true term,
			// and the style terms go through the lazy getters, so calling this can create styles
			// and raise OnViewChanged.
			return
				ShouldSerializeStyle() ||
				ShouldSerializeMainHeaderStyle() ||
				ShouldSerializeGroupHeaderStyle() ||
				ShouldSerializeCellStyle() ||
				ShouldSerializeHeaderCellStyle() ||
				ShouldSerializeTimelineStyle() ||
				ShouldSerializeWorkTimeCellStyle() ||
				ShouldSerializeButtonStyle() ||
				ShouldSerializeDates() ||
				ShouldSerializeCellTime() ||
				ViewState["MainHeaderSize"] != null || 
				ViewState["DayHeaderSize"] != null || 
				ViewState["GroupHeaderSize"] != null || 
				ViewState["TimelineSize"] != null || 
				ViewState["CellSize"] != null || 
				ViewState["ColumnBandSize"] != null || 
				ViewState["HeaderDateFormat"] != null || 
				ViewState["GeneralFormat"] != null || 
				ViewState["TwelveHourFormat"] != null || 
				ViewState["ShowDayHeader"] != null ||
				ViewState["ShowNavigationButtons"] != null ||
				ViewState["ShowExpandButton"] != null ||
				ViewState["StartTime"] != null || 
				ViewState["EndTime"] != null || 
				ViewState["GroupHours"] != null ||
				ViewState["ShowWorkTime"] != null || 
				ViewState["EnableWorkOnWeekends"] != null || 
				ViewState["ShowAM"] != null ||
				ViewState["ShowMinutesInHourHeaders"] != null ||
				ViewState["WorkTimeStartHour"] != null ||
				ViewState["WorkTimeEndHour"] != null ||
				ViewState["ClockAbbreviationColor"] != null || 
				ViewState["TimelineTicksColor"] != null ||
				ViewState["MinuteFormat"] != null ||
				ViewState["ReverseGrouping"] != null ||
				ViewState["ScrollStep"] != null || 
				ViewState["ItemOffset"] != null ||
				ViewState["MaxAllDayItems"] != null ||
				ViewState["HeaderExpanded"] != null;
		}

		internal void Reset()
		{
			// Returns every setting to its default. Styles are reset in place, the dates are
			// rebuilt from the calendar's date, the cell time goes back to unset, and each setting
			// key is removed; the removals themselves raise no OnViewChanged.
			ResetStyle();
			ResetMainHeaderStyle();
			ResetGroupHeaderStyle();
			ResetCellStyle();
			ResetHeaderCellStyle();
			ResetTimelineStyle();
			ResetWorkTimeCellStyle();
			ResetButtonStyle();
			// ResetDates goes through the Dates getter, so the collection is created here if it
			// did not exist yet.
			ResetDates();	
			ResetCellTime();

			ViewState.Remove("MainHeaderSize");
			ViewState.Remove("DayHeaderSize"); 
			ViewState.Remove("GroupHeaderSize"); 
			ViewState.Remove("TimelineSize");
			ViewState.Remove("CellSize");
			ViewState.Remove("ColumnBandSize"); 
			ViewState.Remove("HeaderDateFormat"); 
			ViewState.Remove("GeneralFormat"); 
			ViewState.Remove("TwelveHourFormat"); 
			ViewState.Remove("ShowDayHeader");
			ViewState.Remove("ShowNavigationButtons");
			ViewState.Remove("ShowExpandButton");
			ViewState.Remove("StartTime"); 
			ViewState.Remove("EndTime"); 
			ViewState.Remove("GroupHours");
			ViewState.Remove("ShowWorkTime"); 
			ViewState.Remove("EnableWorkOnWeekends"); 
			ViewState.Remove("ShowAM");
			ViewState.Remove("ShowMinutesInHourHeaders");
			ViewState.Remove("WorkTimeStartHour");
			ViewState.Remove("WorkTimeEndHour");
			ViewState.Remove("ClockAbbreviationColor"); 
			ViewState.Remove("TimelineTicksColor");
			ViewState.Remove("MinuteFormat");
			ViewState.Remove("ReverseGrouping");
			ViewState.Remove("ScrollStep"); 
			ViewState.Remove("ItemOffset");
			ViewState.Remove("MaxAllDayItems");
			ViewState.Remove("HeaderExpanded");
		}
		#endregion

		private void OnStyleChanged(object sender, EventArgs e)
		{
			// Handles the Changed event of every lazily created style. Any style edit requests a
			// cell-level display update.
			OnViewChanged(ChangeSources.Display, UpdateKind.Cell);
		}

		#region IStateManager interface implementation
		public override void LoadViewState(object savedState)
		{
			// A null state means nothing was saved, and all settings are left as they are.
			if(savedState != null)
			{
				((IStateManager)ViewState).LoadViewState(savedState);
				// The same saved object is also passed to the base class after the bag has been
				// filled.
				base.LoadViewState(savedState);

				// Child states are read from the bag under the keys that SaveViewState writes.
				// Reading through the property getters creates each style or the date collection
				// on demand before loading into it.
				if(ViewState["StyleSettings"] != null)
					((IStateManager)this.Style).LoadViewState(ViewState["StyleSettings"]);
				if(ViewState["DatesSettings"] != null)
					((IStateManager)Dates).LoadViewState(ViewState["DatesSettings"]);
				if(ViewState["CellStyleSettings"] != null)
					((IStateManager)CellStyle).LoadViewState(ViewState["CellStyleSettings"]);
				if(ViewState["TimelineStyleSettings"] != null)
					((IStateManager)TimelineStyle).LoadViewState(ViewState["TimelineStyleSettings"]);
				if(ViewState["WorkTimeCellStyleSettings"] != null)
					((IStateManager)WorkTimeCellStyle).LoadViewState(ViewState["WorkTimeCellStyleSettings"]);
				if(ViewState["MainHeaderStyleSettings"] != null)
					((IStateManager)MainHeaderStyle).LoadViewState(ViewState["MainHeaderStyleSettings"]);
				if(ViewState["GroupHeaderStyleSettings"] != null)
					((IStateManager)GroupHeaderStyle).LoadViewState(ViewState["GroupHeaderStyleSettings"]);
				if(ViewState["HeaderCellStyleSettings"] != null)
					((IStateManager)HeaderCellStyle).LoadViewState(ViewState["HeaderCellStyleSettings"]);
				if(ViewState["ButtonsStyleSettings"] != null)
					((IStateManager)ButtonStyle).LoadViewState(ViewState["ButtonsStyleSettings"]);
				// The cell time travels as a long tick count, so a saved -1 restores the unset
				// state.
				if(ViewState["CellTime"] != null)
					_cellTime = TimeSpan.FromTicks((long)ViewState["CellTime"]);
			}
		}

		public override object SaveViewState()
		{
			// Children that were never created have their entry removed, so the bag does not carry
			// an earlier snapshot for them.
			if(_commonStyle != null) ViewState["StyleSettings"] = ((IStateManager)_commonStyle).SaveViewState();
			else ViewState.Remove("StyleSettings");
			
			if(_dates != null) ViewState["DatesSettings"] = ((IStateManager)_dates).SaveViewState();
			else ViewState.Remove("DatesSettings");

			if(_cellStyle != null) ViewState["CellStyleSettings"] = ((IStateManager)_cellStyle).SaveViewState();
			else ViewState.Remove("CellStyleSettings");

			if(_timelineStyle != null) ViewState["TimelineStyleSettings"] = ((IStateManager)_timelineStyle).SaveViewState();
			else ViewState.Remove("TimelineStyleSettings");

			if(_buttonstyle != null) ViewState["ButtonsStyleSettings"] = ((IStateManager)_buttonstyle).SaveViewState();
			else ViewState.Remove("ButtonsStyleSettings");

			if(_workTimeCellStyle != null) ViewState["WorkTimeCellStyleSettings"] = ((IStateManager)_workTimeCellStyle).SaveViewState();
			else ViewState.Remove("WorkTimeCellStyleSettings");

			if(_mainHeaderStyle != null) ViewState["MainHeaderStyleSettings"] = ((IStateManager)_mainHeaderStyle).SaveViewState();
			else ViewState.Remove("MainHeaderStyleSettings");

			if(_groupHeaderStyle != null) ViewState["GroupHeaderStyleSettings"] = ((IStateManager)_groupHeaderStyle).SaveViewState();
			else ViewState.Remove("GroupHeaderStyleSettings");

			if(_headerCellStyle != null) ViewState["HeaderCellStyleSettings"] = ((IStateManager)_headerCellStyle).SaveViewState();
			else ViewState.Remove("HeaderCellStyleSettings");

			// Always written, even when unset, so the load side can restore the -1 marker.
			ViewState["CellTime"] = _cellTime.Ticks;

			// Saved last, after all child entries are in the bag, so everything travels in one
			// object.
			return ((IStateManager)ViewState).SaveViewState();
		}

		public override void TrackViewState()
		{
			// Starts tracking on each child that already exists. Children created later start
			// tracking in their getters through the IsTrackingViewState check.
			if(_commonStyle != null) ((IStateManager)_commonStyle).TrackViewState();
			if(_dates != null) ((IStateManager)_dates).TrackViewState();
			if(_cellStyle != null) ((IStateManager)_cellStyle).TrackViewState();
			if(_headerCellStyle != null) ((IStateManager)_headerCellStyle).TrackViewState();
			if(_timelineStyle != null) ((IStateManager)_timelineStyle).TrackViewState();
			if(_workTimeCellStyle != null) ((IStateManager)_workTimeCellStyle).TrackViewState();
			if(_mainHeaderStyle != null) ((IStateManager)_mainHeaderStyle).TrackViewState();
			if(_groupHeaderStyle != null) ((IStateManager)_groupHeaderStyle).TrackViewState();
			
			// The private dictionary is created on the first call. It holds the current cell time
			// as a TimeSpan and replaces any earlier entry.
			if(viewState == null)
				viewState = new Dictionary<string, object>();

			if(!viewState.ContainsKey("CellTime"))
				viewState.Add("CellTime", _cellTime);
			else
				viewState["CellTime"] = _cellTime;

			if(_buttonstyle != null) ((IStateManager)_buttonstyle).TrackViewState();
			// Base tracking runs last, after all children.
			base.TrackViewState();
		}
		#endregion
	}
}
