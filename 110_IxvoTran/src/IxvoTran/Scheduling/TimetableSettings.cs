using System;
using IxvoTran.Drawing;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Represents visual settings of a calendar rendered as a timetable.
	/// </summary>
	public sealed class TimetableSettings : ViewSettings
	{
		/// <summary>
		/// Every field starts at its "unspecified" marker (-1, a TimeSpan of -1 ticks,
		/// State.Unspecified, Colors.Empty or null). Each getter then falls back to the owner's
		/// resolved style, or to a built-in default when there is no owner.
		/// </summary>
		internal TimetableSettings(Calendar owner) : base(owner)
		{
			timelineSize = -1;
			timelinePadding = -1;
			mainHeaderSize = -1;
			subHeaderSize = -1;
			cellSize = -1;

			dayHeaderBrush = null;
			infoHeaderBrush = null;

			startTime = -1;
			endTime = -1;
			cellTime = new TimeSpan(-1);
			workTimeStartHour = -1;
			workTimeEndHour = -1;
			showAM = State.Unspecified;
			showMinutesInHourHeaders = State.Unspecified;
			showCurrentTime = State.Unspecified;
			nowColor = Drawing.Colors.Empty;
			nowFillColor = Drawing.Colors.Empty;
			visibleColumns = -1;
			showDayHeader = State.Unspecified;
			showInfoHeader = State.Unspecified;
			dayHeaderMinSize = -1;
			infoHeaderSize = -1;
			maxAllDayItems = -1;
			headerDateFormat = null;
			minColumnSize = -1;
			minItemSize = -1;
			maxItemSize = -1;
			columnBandSize = -1;
			showNavigationButtons = State.Unspecified;
			showMoreItemsCue = State.Unspecified;
			orientation = Orientation.Unspecified;
			rotateHeaderTexts = State.Unspecified;
			rotateTimelineTexts = State.Unspecified;
			useZoom = State.Unspecified;
			zoomFactor = -1;
			generalFormat = null;
			minuteFormat = MinuteFormat.Unspecified;
			twelveHourFormat = State.Unspecified;
			hourFormat = null;
			groupHours = State.Unspecified;
			groupHourCount = -1;
			showWorkTime = State.Unspecified;
			selectWholeDayOnHeaderClick = State.Unspecified;
			scrollStep = -1;
			reverseGrouping = State.Unspecified;
			showPadding = State.Unspecified;
			enableSnapping = State.Unspecified;
			snapInterval = new TimeSpan(-1);
			enableDayItems = State.Unspecified;
			showItemSpans = State.Unspecified;
			itemOffset = -1;
			enableCollisions = State.Unspecified;
			enableWorkOnWeekends = State.Unspecified;

			// Dates and the style cascade are wired only when an owner exists. Without one, the
			// four styles have no cascade parent and no change handlers, and dates stays null.
			if (null != Owner)
			{
				dates = new DateCollection();
				dates.DatesCollPropChanged += OnDatesChanged;

				// Each local style cascades to the matching style of the owner's resolved theme.
				// Any property left unset on the local style is then read from the theme.
				style = new Style(Owner.ThemeInternal().TimetableSettings.Style);
				style.Changed += OnStyleChanged;
				cellStyle = new Style(Owner.ThemeInternal().TimetableSettings.CellStyle);
				cellStyle.Changed += OnStyleChanged;
				workTimeCellStyle = new Style(Owner.ThemeInternal().TimetableSettings.WorkTimeCellStyle);
				workTimeCellStyle.Changed += OnStyleChanged;
				timelineStyle = new Style(Owner.ThemeInternal().TimetableSettings.TimelineStyle);
				timelineStyle.Changed += OnStyleChanged;

				// When the calendar's style changes, the cascade parents are re-pointed by
				// OnOwnerChanged. The local styles keep their own overrides.
				Owner.ThemeChanged += OnOwnerChanged;
			}
			else
			{
				style = new Style();
				cellStyle = new Style();
				workTimeCellStyle = new Style();
				timelineStyle = new Style();
			}
		}

		/// <summary>
		/// Edits to any of the four styles only need a repaint, so they report Appearance.
		/// </summary>
		void OnStyleChanged(object sender, EventArgs args)
		{
			OnNotification(SettingsChange.Appearance);
		}

		/// <summary>
		/// Adding or removing dates changes which columns exist, so items must be arranged again.
		/// </summary>
		void OnDatesChanged(object sender, EventArgs args)
		{
			OnNotification(SettingsChange.Arrangement);
		}

		/// <summary>
		/// Cascade parents are reassigned rather than the styles recreated. This keeps user
		/// overrides and the Changed subscriptions made in the constructor.
		/// </summary>
		void OnOwnerChanged(object sender, EventArgs args)
		{
			if (null != Owner)
			{
				style.SetCascadeStyle(Owner.ThemeInternal().TimetableSettings.Style);
				cellStyle.SetCascadeStyle(Owner.ThemeInternal().TimetableSettings.CellStyle);
				workTimeCellStyle.SetCascadeStyle(Owner.ThemeInternal().TimetableSettings.WorkTimeCellStyle);
				timelineStyle.SetCascadeStyle(Owner.ThemeInternal().TimetableSettings.TimelineStyle);
			}
		}

		/// <summary>
		/// Returns every option to "unspecified" through the public setters, so each change still
		/// raises its notification. The dates are reduced to the owner's current date. This uses
		/// owner and dates without a null check, so it assumes the settings were built with an
		/// owner.
		/// </summary>
		internal void ResetAll()
		{
			CellSize = -1;
			cellStyle.Reset();
			CellTime = new TimeSpan(-1);
			ColumnBandSize = -1;
			// Clearing and then adding raises the Dates changed event twice. Each time the view is
			// asked to rearrange.
			dates.Clear();
			dates.Add(Owner.Date);
			DayHeaderBrush = null;
			DayHeaderMinSize = -1;
			EnableCollisions = State.Unspecified;
			EnableWorkOnWeekends = State.Unspecified;
			EnableDayItems = State.Unspecified;
			EnableSnapping = State.Unspecified;
			EndTime = -1;
			GeneralFormat = null;
			GroupHours = State.Unspecified;
			GroupHourCount = -1;
			HeaderDateFormat = null;
			InfoHeaderBrush = null;
			InfoHeaderSize = -1;
			ItemOffset = -1;
			MaxAllDayItems = -1;
			MaxItemSize = -1;
			MinColumnSize = -1;
			MinItemSize = -1;
			MinuteFormat = MinuteFormat.Unspecified;
			NowColor = Drawing.Colors.Empty;
			NowFillColor = Drawing.Colors.Empty;
			Orientation = Orientation.Unspecified;
			ReverseGrouping = State.Unspecified;
			RotateHeaderTexts = State.Unspecified;
			RotateTimelineTexts = State.Unspecified;
			ScrollStep = -1;
			SelectWholeDayOnHeaderClick = State.Unspecified;
			ShowAM = State.Unspecified;
			ShowCurrentTime = State.Unspecified;
			ShowDayHeader = State.Unspecified;
			ShowInfoHeader = State.Unspecified;
			ShowItemSpans = State.Unspecified;
			ShowMinutesInHourHeaders = State.Unspecified;
			ShowMoreItemsCue = State.Unspecified;
			ShowNavigationButtons = State.Unspecified;
			ShowPadding = State.Unspecified;
			ShowWorkTime = State.Unspecified;
			SnapInterval = new TimeSpan(-1);
			StartTime = -1;
			style.Reset();
			MainHeaderSize = -1;
			SubHeaderSize = -1;
			TimelineSize = -1;
			timelineStyle.Reset();
			TwelveHourFormat = State.Unspecified;
			HourFormat = null;
			UseZoom = State.Unspecified;
			VisibleColumns = -1;
			workTimeCellStyle.Reset();
			WorkTimeEndHour = -1;
			WorkTimeStartHour = -1;
			ZoomFactor = -1;
		}

		/// <summary>
		/// Width of one cell when zooming is on. The visible time range is divided into cells of
		/// CellTime, scaled by 100 / ZoomFactor, and fixedWidth is shared among them. When zooming
		/// is off, the plain CellSize is returned.
		/// </summary>
		internal int ZoomedCellSize(double fixedWidth)
		{
			if (UseZoom == State.Enabled)
			{
				// The span runs from StartTime up to the wrapped end time. For example, 0 to 1440
				// minutes is a full day.
				var dayWidth = new TimeSpan(
					TimeSpan.FromMinutes(
						ResolvedEndTime - StartTime).Ticks);

				// Example: a 1440-minute span with 30-minute cells gives 48 cells. ZoomFactor 200
				// turns that into 48 * 0.5 = 24, so a fixedWidth of 480 gives 20 per cell.
				int count = (int)((int)Math.Round((double)(
					(float)dayWidth.Ticks /
						CellTime.Ticks)) *
							(100f / ZoomFactor));
				// The count is kept at one or more, so the division below never divides by zero.
				if (count < 1)
					count = 1;
				double zoomedWidth = fixedWidth / count;
				// The width never drops below one unit, even when there are far more cells than
				// fixedWidth.
				if (zoomedWidth < 1)
					zoomedWidth = 1;
				return (int)zoomedWidth;
			}

			return CellSize;
		}

		/// <summary>
		/// Gets or sets the style of the timetable.
		/// </summary>
		public override Style Style
		{
			get { return style; }
			set
			{
				// A style cannot be removed, only replaced. Null is rejected before the old style
				// is detached.
				if (null == value)
					throw new ArgumentNullException(
						"value",
						String.Format(
						Resources.ExNullArgument,
						"Style"));

				// The handler is detached from the outgoing style first. Otherwise later edits to
				// that style would still trigger notifications here.
				style.Changed -= OnStyleChanged;

				// The outgoing style is cut from the theme cascade, so a caller who keeps it does
				// not see theme values through it.
				style.SetCascadeStyle(null);

				style = value;

				// The new style joins the owner's theme cascade in the same way as the one built
				// in the constructor.
				if (null != Owner)
					style.SetCascadeStyle(Owner.ThemeInternal().TimetableSettings.Style);

				style.Changed += OnStyleChanged;

				// The main style reports Layout rather than Appearance, because it can affect
				// sizes as well as colors.
				OnNotification(SettingsChange.Layout);
			}
		}

		/// <summary>
		/// Gets or sets the style of the timeline (vertical on the left).
		/// </summary>
		public Style TimelineStyle
		{
			get { return timelineStyle; }
			set
			{
				if (null == value)
					throw new ArgumentNullException(
						"value",
						String.Format(
						Resources.ExNullArgument,
						"TimelineStyle"));

				// Follows the same replace sequence as Style: detach, uncascade, assign,
				// recascade, reattach.
				timelineStyle.Changed -= OnStyleChanged;

				timelineStyle.SetCascadeStyle(null);

				timelineStyle = value;

				if (null != Owner)
					timelineStyle.SetCascadeStyle(Owner.ThemeInternal().TimetableSettings.TimelineStyle);

				timelineStyle.Changed += OnStyleChanged;

				OnNotification(SettingsChange.Appearance);
			}
		}

		/// <summary>
		/// Gets or sets the style of the background cells.
		/// </summary>
		public Style CellStyle
		{
			get { return cellStyle; }
			set
			{
				if (null == value)
					throw new ArgumentNullException(
						"value",
						String.Format(
						Resources.ExNullArgument,
						"CellStyle"));

				// Follows the same replace sequence as Style. A cell style change only needs a
				// repaint.
				cellStyle.Changed -= OnStyleChanged;

				cellStyle.SetCascadeStyle(null);

				cellStyle = value;

				if (null != Owner)
					cellStyle.SetCascadeStyle(Owner.ThemeInternal().TimetableSettings.CellStyle);

				cellStyle.Changed += OnStyleChanged;

				OnNotification(SettingsChange.Appearance);
			}
		}

		/// <summary>
		/// Gets or sets the style of the worktime background cells.
		/// </summary>
		public Style WorkTimeCellStyle
		{
			get { return workTimeCellStyle; }
			set
			{
				if (null == value)
					throw new ArgumentNullException(
						"value",
						String.Format(
						Resources.ExNullArgument,
						"WorkTimeCellStyle"));

				// Follows the same replace sequence as Style, for the cells inside work hours.
				workTimeCellStyle.Changed -= OnStyleChanged;

				workTimeCellStyle.SetCascadeStyle(null);

				workTimeCellStyle = value;

				if (null != Owner)
					workTimeCellStyle.SetCascadeStyle(Owner.ThemeInternal().TimetableSettings.WorkTimeCellStyle);

				workTimeCellStyle.Changed += OnStyleChanged;

				OnNotification(SettingsChange.Appearance);
			}
		}

		/// <summary>
		/// Gets or sets the thickness of the vertical timeline on the left.
		/// </summary>
		public int TimelineSize
		{
			get
			{
				return (-1 != timelineSize) ?
					timelineSize :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.TimelineSize :
						40;
			}
			set
			{
				// -1 is always accepted and means "use the theme or default". Any other negative
				// value throws.
				if (
					-1 != value && value < 0)
					throw new ArgumentOutOfRangeException(
					"value",
					String.Format(
					Resources.ExBelowLowBound,
					(value),
					"TimelineSize",
					0));

				// Assigning the current value raises no notification. All the setters below share
				// this rule.
				if (timelineSize == value)
					return;

				timelineSize = value;

				OnNotification(SettingsChange.Layout);
			}
		}

		/// <summary>
		/// Gets or sets the distance between the individual units of the timeline.
		/// </summary>
		public int TimelinePadding
		{
			get
			{
				return (-1 != timelinePadding) ?
					timelinePadding :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.TimelinePadding :
						10;
			}
			set
			{
				if (
					-1 != value && value < 0)
					throw new ArgumentOutOfRangeException(
					"value",
					String.Format(
					Resources.ExBelowLowBound,
					(value),
					"TimelinePadding",
					0));

				if (timelinePadding == value)
					return;

				timelinePadding = value;

				OnNotification(SettingsChange.Layout);
			}
		}

		/// <summary>
		/// Gets or sets the thickness of the column header bands.
		/// </summary>
		public int MainHeaderSize
		{
			get
			{
				return (-1 != mainHeaderSize) ?
					mainHeaderSize :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.MainHeaderSize :
						24;
			}
			set
			{
				if (
					-1 != value && value < 0)
					throw new ArgumentOutOfRangeException(
					"value",
					String.Format(
					Resources.ExBelowLowBound,
					(value),
					"MainHeaderSize",
					0));

				if (mainHeaderSize == value)
					return;

				mainHeaderSize = value;

				OnNotification(SettingsChange.Layout);
			}
		}

		/// <summary>
		/// Gets or sets the thickness of the second header band.
		/// </summary>
		public int SubHeaderSize
		{
			get
			{
				return (-1 != subHeaderSize) ?
					subHeaderSize :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.SubHeaderSize :
						0;
			}
			set
			{
				if (
					-1 != value && value < 0)
					throw new ArgumentOutOfRangeException(
					"value",
					String.Format(
					Resources.ExBelowLowBound,
					(value),
					"SubHeaderSize",
					0));

				if (subHeaderSize == value)
					return;

				subHeaderSize = value;

				OnNotification(SettingsChange.Layout);
			}
		}

		/// <summary>
		/// Gets or sets the size of the calendar cells.
		/// </summary>
		public int CellSize
		{
			get
			{
				return (-1 != cellSize) ?
					cellSize :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.CellSize :
						25;
			}
			set
			{
				// The smallest explicit cell size is 10. Values from 0 to 9 throw, as do other
				// negatives except -1.
				if (
					-1 != value && value < 10)
					throw new ArgumentOutOfRangeException(
					"value",
					String.Format(
					Resources.ExBelowLowBound,
					(value),
					"CellSize",
					10));

				if (cellSize == value)
					return;

				cellSize = value;

				OnNotification(SettingsChange.Layout);
			}
		}

		/// <summary>
		/// Gets or sets the brush used to fill data column headers.
		/// </summary>
		public Brush DayHeaderBrush
		{
			get
			{
				// Null doubles as the "unset" marker, so a null brush cannot be stored to override
				// a theme brush.
				return (null != dayHeaderBrush) ?
					dayHeaderBrush :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.DayHeaderBrush :
						null;
			}
			set
			{
				if (dayHeaderBrush == value)
					return;

				dayHeaderBrush = value;

				OnNotification(SettingsChange.Appearance);
			}
		}

		/// <summary>
		/// Gets or sets the brush used to fill info column headers.
		/// </summary>
		public Brush InfoHeaderBrush
		{
			get
			{
				return (null != infoHeaderBrush) ?
					infoHeaderBrush :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.InfoHeaderBrush :
						null;
			}
			set
			{
				if (infoHeaderBrush == value)
					return;

				infoHeaderBrush = value;

				OnNotification(SettingsChange.Appearance);
			}
		}

		/// <summary>
		/// Gets or sets the beginning of the period displayed by the timetable, in minutes
		/// since 0:00 of the current day.
		/// </summary>
		public int StartTime
		{
			get
			{
				return (-1 != startTime) ?
					startTime :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.StartTime :
						0;
			}
			set
			{
				// The start is limited to one day, 0 to 1440 minutes.
				if (
					-1 != value && (00 > value || value > 1440))
					throw new ArgumentOutOfRangeException(
					"value",
					String.Format(
					Resources.ExOutOfRange,
					(value),
					"StartTime",
					0,
					1440));

				if (startTime == value)
					return;

				startTime = value;

				OnNotification(SettingsChange.Arrangement);
			}
		}

		/// <summary>
		/// Gets or sets the end of the period displayed by the timetable, in minutes
		/// since 0:00 of the current day.
		/// </summary>
		public int EndTime
		{
			get
			{
				return (-1 != endTime) ?
					endTime :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.EndTime :
						1440;
			}
			set
			{
				// The end may reach 2880 minutes, two days, so a range can run past midnight into
				// the next day.
				if (
					-1 != value && (00 > value || value > 1440 + 1440))
					throw new ArgumentOutOfRangeException(
					"value",
					String.Format(
					Resources.ExOutOfRange,
					(value),
					"EndTime",
					0,
					2880));

				if (endTime == value)
					return;

				endTime = value;

				OnNotification(SettingsChange.Arrangement);
			}
		}

		/// <summary>
		/// Gives an end that is always later than StartTime. An end at or before the start is read
		/// as falling on the next day. Example: start 1320 (22:00) and end 120 give 1560. Start and
		/// end both 480 give 1920, a full 24 hours.
		/// </summary>
		internal int ResolvedEndTime
		{
			get
			{
				int start = StartTime;
				int end = EndTime;

				if (end > start)
					return end;
				else
					return end + 1440;

			}
		}

		/// <summary>
		/// Gets or sets the duration of time units displayed by the calendar.
		/// </summary>
		public TimeSpan CellTime
		{
			get
			{
				// The unset marker is a TimeSpan of exactly -1 ticks, not TimeSpan.Zero.
				return (-1 != cellTime.Ticks) ?
					cellTime :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.CellTime :
						TimeSpan.FromMinutes(30);
			}
			set
			{
				// The lower bound is 10000000 ticks, which is one second. Anything shorter throws,
				// except the -1-tick marker.
				if (
					-1 != value.Ticks && (TimeSpan.TicksPerSecond > value.Ticks || value.Ticks > TimeSpan.TicksPerDay))
					throw new ArgumentOutOfRangeException(
					"value",
					String.Format(
					Resources.ExOutOfRange,
					(value),
					"CellTime",
					"1 second",
					"10 days"));

				// Fractions of a second are cut off, not rounded. For example, 90.7 seconds is
				// stored as 90 seconds. The equality check compares the cut value, so setting 90.7
				// after 90 does nothing.
				var rounded = value;

				if (-1 != value.Ticks)
					rounded = new TimeSpan(
						value.Ticks - value.Ticks % TimeSpan.TicksPerSecond);

				if (cellTime == rounded)
					return;

				cellTime = rounded;

				OnNotification(SettingsChange.Arrangement);
			}
		}

		/// <summary>
		/// Gets or sets first worktime hour.
		/// </summary>
		public int WorkTimeStartHour
		{
			get
			{
				return (-1 != workTimeStartHour) ?
					workTimeStartHour :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.WorkTimeStartHour :
						8;
			}
			set
			{
				// The start hour is kept within one day, 0 to 24.
				if (
					-1 != value && (00 > value || value > 24))
					throw new ArgumentOutOfRangeException(
					"value",
					String.Format(
					Resources.ExOutOfRange,
					(value),
					"WorkTimeStartHour",
					0,
					24));

				if (workTimeStartHour == value)
					return;

				workTimeStartHour = value;

				OnNotification(SettingsChange.Appearance);
			}
		}

		/// <summary>
		/// Gets or sets last worktime hour.
		/// </summary>
		public int WorkTimeEndHour
		{
			get
			{
				return (-1 != workTimeEndHour) ?
					workTimeEndHour :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.WorkTimeEndHour :
						17;
			}
			set
			{
				// The end hour may reach 48, so work time can run past midnight.
				if (
					-1 != value && (00 > value || value > 24 + 24))
					throw new ArgumentOutOfRangeException(
					"value",
					String.Format(
					Resources.ExOutOfRange,
					(value),
					"WorkTimeEndHour",
					0,
					48));

				if (workTimeEndHour == value)
					return;

				workTimeEndHour = value;

				OnNotification(SettingsChange.Appearance);
			}
		}

		/// <summary>
		/// Treats an end hour at or before the start hour as falling on the next day. Example:
		/// start 22 and end 6 give 30. Start 8 and end 8 give 32, not an empty range.
		/// </summary>
		internal int ResolvedWorkTimeEndHour
		{
			get
			{
				int start = WorkTimeStartHour;
				int end = WorkTimeEndHour;

				if (end > start)
					return end;
				else
					return end + 24;

			}
		}

		/// <summary>
		/// Gets or sets whether hour captions display minutes.
		/// </summary>
		public MinuteFormat MinuteFormat
		{
			get
			{
				return (MinuteFormat.Unspecified != minuteFormat) ?
					minuteFormat :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.MinuteFormat :
						MinuteFormat.LeadingZero;
			}
			set
			{
				if (minuteFormat == value)
					return;

				minuteFormat = value;

				OnNotification(SettingsChange.Appearance);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the AM and PM designators should be displayed.
		/// </summary>
		public State ShowAM
		{
			get
			{
				return (State.Unspecified != showAM) ?
					showAM :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.ShowAM :
						State.Enabled;
			}
			set
			{
				if (showAM == value)
					return;

				showAM = value;

				OnNotification(SettingsChange.Appearance);
			}
		}

		/// <summary>
		/// Gets or sets whether to use 24 or 12 hour clock when displaying time.
		/// This setting is ignored if the <em>HourFormat</em> property is does not equal
		/// to its default value.
		/// </summary>
		/// <remarks>
		/// Most of the culture date and time formats are 24 hour.
		/// This properties allows changing the display format to 12 hour.
		/// </remarks>
		public State TwelveHourFormat
		{
			get
			{
				return (State.Unspecified != twelveHourFormat) ?
					twelveHourFormat :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.TwelveHourFormat :
						State.Enabled;
			}
			set
			{
				if (twelveHourFormat == value)
					return;

				twelveHourFormat = value;

				OnNotification(SettingsChange.Appearance);
			}
		}

		/// <summary>
		/// Gets or sets a custom hour format.
		/// </summary>
		/// <seealso cref="IxvoTran.Scheduling.TimetableSettings.TwelveHourFormat"/>
		public string HourFormat
		{
			get
			{
				return (null != hourFormat) ?
					hourFormat :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.HourFormat :
						null;
			}
			set
			{
				if (hourFormat == value)
					return;

				hourFormat = value;

				OnNotification(SettingsChange.Appearance);
			}
		}

		/// <summary>
		/// A non-empty HourFormat takes precedence. Otherwise "hh" is used for a 12-hour clock or
		/// "HH" for a 24-hour clock. An empty string set in HourFormat also falls through to these.
		/// </summary>
		internal string GetHourFormat()
		{
			if (!string.IsNullOrEmpty(
				HourFormat))
				return HourFormat;

			return
				TwelveHourFormat == State.Enabled ?
				"hh" : "HH";
		}

		/// <summary>
		/// Gets or sets a value indicating whether hour captions display minutes.
		/// </summary>
		public State ShowMinutesInHourHeaders
		{
			get
			{
				return (State.Unspecified != showMinutesInHourHeaders) ?
					showMinutesInHourHeaders :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.ShowMinutesInHourHeaders :
						State.Enabled;
			}
			set
			{
				if (showMinutesInHourHeaders == value)
					return;

				showMinutesInHourHeaders = value;

				OnNotification(SettingsChange.Appearance);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether a mark for the current time is displayed.
		/// </summary>
		public State ShowCurrentTime
		{
			get
			{
				return (State.Unspecified != showCurrentTime) ?
					showCurrentTime :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.ShowCurrentTime :
						State.Disabled;
			}
			set
			{
				if (showCurrentTime == value)
					return;

				showCurrentTime = value;

				OnNotification(SettingsChange.Appearance);
			}
		}

		/// <summary>
		/// Gets or sets the color used to draw the current time mark.
		/// </summary>
		public Xamarin.Forms.Color NowColor
		{
			get
			{
				// Colors.Empty is the unset marker, so that exact value cannot be stored as an
				// explicit color.
				return (nowColor != Drawing.Colors.Empty) ?
					nowColor :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.NowColor :
						Drawing.Colors.Orange;
			}
			set
			{
				if (nowColor == value)
					return;

				nowColor = value;

				OnNotification(SettingsChange.Appearance);
			}
		}

		/// <summary>
		/// Gets or sets the color used to fill the tip of the current time mark.
		/// </summary>
		public Xamarin.Forms.Color NowFillColor
		{
			get
			{
				return (nowFillColor != Drawing.Colors.Empty) ?
					nowFillColor :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.NowFillColor :
						Drawing.Colors.Orange;
			}
			set
			{
				if (nowFillColor == value)
					return;

				nowFillColor = value;

				OnNotification(SettingsChange.Appearance);
			}
		}

		/// <summary>
		/// Gets a collection of dates that specifies columns that should be displayed.
		/// </summary>
		public DateCollection Dates
		{
			// Dates has no setter. Callers change the collection itself, and the Changed handler
			// from the constructor triggers rearrangement.
			get { return dates; }
		}

		/// <summary>
		/// Gets or sets the number of columns that are visible at the same time.
		/// </summary>
		public int VisibleColumns
		{
			get
			{
				return (-1 != visibleColumns) ?
					visibleColumns :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.VisibleColumns :
						1;
			}
			set
			{
				if (
					-1 != value && 1 > value)
					throw new ArgumentOutOfRangeException(
					"value",
					String.Format(
					Resources.ExBelowLowBound,
					(value),
					"VisibleColumns",
					1));

				if (visibleColumns == value)
					return;

				visibleColumns = value;

				OnNotification(SettingsChange.Layout);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether header of the first visible data column
		/// should be visible.
		/// </summary>
		public State ShowDayHeader
		{
			get
			{
				return (State.Unspecified != showDayHeader) ?
					showDayHeader :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.ShowDayHeader :
						State.Disabled;
			}
			set
			{
				if (showDayHeader == value)
					return;

				showDayHeader = value;

				OnNotification(SettingsChange.Layout);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the info column header is visible.
		/// </summary>
		public State ShowInfoHeader
		{
			get
			{
				return (State.Unspecified != showInfoHeader) ?
					showInfoHeader :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.ShowInfoHeader :
						State.Disabled;
			}
			set
			{
				if (showInfoHeader == value)
					return;

				showInfoHeader = value;

				OnNotification(SettingsChange.Layout);
			}
		}

		/// <summary>
		/// Gets or sets the size of the first visible day header.
		/// </summary>
		public int DayHeaderMinSize
		{
			get
			{
				return (-1 != dayHeaderMinSize) ?
					dayHeaderMinSize :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.DayHeaderMinSize :
						20;
			}
			set
			{
				if (
					-1 != value && 5 > value)
					throw new ArgumentOutOfRangeException(
					"value",
					String.Format(
					Resources.ExBelowLowBound,
					(value),
					"DayHeaderMinSize",
					5));

				if (dayHeaderMinSize == value)
					return;

				dayHeaderMinSize = value;

				OnNotification(SettingsChange.Layout);
			}
		}

		/// <summary>
		/// Gets or sets the size of the header that corresponds to the info column.
		/// </summary>
		public int InfoHeaderSize
		{
			get
			{
				return (-1 != infoHeaderSize) ?
					infoHeaderSize :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.InfoHeaderSize :
						20;
			}
			set
			{
				if (
					-1 != value && 1 > value)
					throw new ArgumentOutOfRangeException(
					"value",
					String.Format(
					Resources.ExBelowLowBound,
					(value),
					"InfoHeaderSize",
					1));

				if (infoHeaderSize == value)
					return;

				infoHeaderSize = value;

				OnNotification(SettingsChange.Layout);
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of all day items visible in the timetable.
		/// </summary>
		public int MaxAllDayItems
		{
			get
			{
				return (-1 != maxAllDayItems) ?
					maxAllDayItems :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.MaxAllDayItems :
						4;
			}
			set
			{
				if (
					-1 != value && (1 > value || value > 20))
					throw new ArgumentOutOfRangeException(
					"value",
					String.Format(
					Resources.ExOutOfRange,
					(value),
					"MaxAllDayItems",
					1,
					20));

				if (maxAllDayItems == value)
					return;

				maxAllDayItems = value;

				OnNotification(SettingsChange.Layout);
			}
		}

		/// <summary>
		/// Gets or sets the format for the dates displayed in day headers and tooltips.
		/// </summary>
		public string HeaderDateFormat
		{
			get
			{
				return (null != headerDateFormat) ?
					headerDateFormat :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.HeaderDateFormat :
						"dddd, MMMM d";
			}
			set
			{
				// Invalid format strings are rejected here. DateTime.ToString throws
				// FormatException before anything is stored.
				if (null != value)
					DateTime.Now.ToString(value); // hack for check

				if (headerDateFormat == value)
					return;

				headerDateFormat = value;

				OnNotification(SettingsChange.Appearance);
			}
		}

		/// <summary>
		/// Gets or sets the minimum width of data columns.
		/// </summary>
		public int MinColumnSize
		{
			get
			{
				return (-1 != minColumnSize) ?
					minColumnSize :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.MinColumnSize :
						20;
			}
			set
			{
				if (
					-1 != value && 10 > value)
					throw new ArgumentOutOfRangeException(
					"value",
					String.Format(
					Resources.ExBelowLowBound,
					(value),
					"MinColumnSize",
					10));

				if (minColumnSize == value)
					return;

				minColumnSize = value;

				OnNotification(SettingsChange.Layout);
			}
		}

		/// <summary>
		/// Gets or sets the minimum height of timetable items.
		/// </summary>
		public int MinItemSize
		{
			get
			{
				return (-1 != minItemSize) ?
					minItemSize :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.MinItemSize :
						15;
			}
			set
			{
				if (
					-1 != value && 5 > value)
					throw new ArgumentOutOfRangeException(
					"value",
					String.Format(
					Resources.ExBelowLowBound,
					(value),
					"MinItemSize",
					5));

				if (minItemSize == value)
					return;

				minItemSize = value;

				OnNotification(SettingsChange.Appearance);
			}
		}

		/// <summary>
		/// Gets or sets the maximum height of timetable items.
		/// </summary>
		public int MaxItemSize
		{
			get
			{
				return (-1 != maxItemSize) ?
					maxItemSize :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.MaxItemSize :
						50;
			}
			set
			{
				// Unlike the other sizes, this value has no range check. Any integer, including
				// negatives other than -1, is stored.
				if (maxItemSize == value)
					return;

				maxItemSize = value;

				OnNotification(SettingsChange.Appearance);
			}
		}

		/// <summary>
		/// Gets or sets the thickness of the padding between individual columns.
		/// </summary>
		public int ColumnBandSize
		{
			get
			{
				return (-1 != columnBandSize) ?
					columnBandSize :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.ColumnBandSize :
						5;
			}
			set
			{
				if (
					-1 != value && 0 > value)
					throw new ArgumentOutOfRangeException(
					"value",
					String.Format(
					Resources.ExBelowLowBound,
					(value),
					"ColumnBandSize",
					0));

				if (columnBandSize == value)
					return;

				columnBandSize = value;

				OnNotification(SettingsChange.Appearance);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether previous/next navigation buttons are visible.
		/// </summary>
		public State ShowNavigationButtons
		{
			get
			{
				return (State.Unspecified != showNavigationButtons) ?
					showNavigationButtons :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.ShowNavigationButtons :
						State.Disabled;
			}
			set
			{
				if (showNavigationButtons == value)
					return;

				showNavigationButtons = value;

				OnNotification(SettingsChange.Layout);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the more items cues are visible.
		/// </summary>
		public State ShowMoreItemsCue
		{
			get
			{
				return (State.Unspecified != showMoreItemsCue) ?
					showMoreItemsCue :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.ShowMoreItemsCue :
						State.Enabled;
			}
			set
			{
				if (showMoreItemsCue == value)
					return;

				showMoreItemsCue = value;

				OnNotification(SettingsChange.Appearance);
			}
		}

		/// <summary>
		/// Gets or sets the orientation of the view.
		/// </summary>
		public Orientation Orientation
		{
			// Orientation is reported through ViewOrientation and decides IsHorizontal and
			// IsVertical. A change therefore requires a new layout.
			get { return orientation != Orientation.Unspecified ? orientation : (null != Owner ? Owner.ThemeInternal().TimetableSettings.Orientation : Orientation.Vertical); }
			set
			{
				if (orientation == value) return;
				orientation = value;
				OnNotification(SettingsChange.Layout);
			}
		}

		#region Rotation
		/// <summary>
		/// Gets or sets a value indicating whether date header texts should be rotated
		/// in horizontal orientation.
		/// </summary>
		public State RotateHeaderTexts
		{
			get
			{
				return rotateHeaderTexts != State.Unspecified ? rotateHeaderTexts : (null != Owner ? Owner.ThemeInternal().TimetableSettings.RotateHeaderTexts : State.Enabled);
			}
			set
			{
				if (rotateHeaderTexts == value) return;
				rotateHeaderTexts = value;
				OnNotification(SettingsChange.Appearance);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether list view timeline boxes
		/// should render with an inner text rotation
		/// in vertical orientation.
		/// </summary>
		public State RotateTimelineTexts
		{
			get
			{
				return rotateTimelineTexts != State.Unspecified ? rotateTimelineTexts : (null != Owner ? Owner.ThemeInternal().TimetableSettings.RotateTimelineTexts : State.Enabled);
			}
			set
			{
				if (rotateTimelineTexts == value) return;
				rotateTimelineTexts = value;
				OnNotification(SettingsChange.Appearance);
			}
		}
		#endregion

		/// <summary>
		/// Gets or sets a value indicating whether the CellTime property
		/// is affected by zooming.
		/// </summary>
		public State UseZoom
		{
			get
			{
				return useZoom != State.Unspecified ? useZoom : (null != Owner ? Owner.ThemeInternal().TimetableSettings.UseZoom : State.Disabled);
			}
			set
			{
				if (useZoom == value) return;
				useZoom = value;
				OnNotification(SettingsChange.Layout);
			}
		}

		/// <summary>
		/// Gets or sets the zoom factor.
		/// </summary>
		/// <seealso cref="IxvoTran.Scheduling.TimetableSettings.UseZoom"/>
		public int ZoomFactor
		{
			get
			{
				return (-1 != zoomFactor) ?
					zoomFactor :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.ZoomFactor :
						100;
			}
			set
			{
				// 100 is the lowest explicit zoom and means no scaling. 1000 shrinks the cell
				// count tenfold.
				if (
					-1 != value && (100 > value || value > 1000))
					throw new ArgumentOutOfRangeException(
					"value",
					String.Format(
					Resources.ExOutOfRange,
					(value),
					"ZoomFactor",
					100,
					1000));

				if (zoomFactor == value)
					return;

				zoomFactor = value;

				OnNotification(SettingsChange.Layout);
			}
		}

		/// <summary>
		/// Gets or sets the general format used to display the
		/// timing of a time item.
		/// </summary>
		public string GeneralFormat
		{
			get
			{
				return (null != generalFormat) ?
					generalFormat :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.GeneralFormat :
						"MMM d, yyyy";
			}
			set
			{
				// The format is validated the same way as HeaderDateFormat, by formatting the
				// current time once.
				if (null != value)
					DateTime.Now.ToString(value); // hack for check

				if (generalFormat == value)
					return;

				generalFormat = value;

				OnNotification(SettingsChange.Appearance);
			}
		}

		/// <summary>
		/// Gets or sets a value that determines whether the timetable
		/// arranges data column headers in groups with text on the top cell.
		/// </summary>
		public State GroupHours
		{
			get
			{
				return (State.Unspecified != groupHours) ?
					groupHours :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.GroupHours :
						State.Enabled;
			}
			set
			{
				if (groupHours == value)
					return;

				groupHours = value;

				OnNotification(SettingsChange.Appearance);
			}
		}

		/// <summary>
		/// Gets or sets the number of cells grouped together in a data column header.
		/// </summary>
		public int GroupHourCount
		{
			get
			{
				return (-1 != groupHourCount) ?
					groupHourCount :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.GroupHourCount :
						1;
			}
			set
			{
				// No range check is made, so zero or negative counts are stored as given.
				if (groupHourCount == value)
					return;

				groupHourCount = value;

				OnNotification(SettingsChange.Appearance);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether worktime cells are shown. Cells that are
		/// within visible worktime period are painted using the WorkTimeCellStyle.
		/// </summary>
		/// <seealso cref="IxvoTran.Scheduling.TimetableSettings.WorkTimeStartHour"/>
		/// <seealso cref="IxvoTran.Scheduling.TimetableSettings.WorkTimeEndHour"/>
		/// <seealso cref="IxvoTran.Scheduling.TimetableSettings.WorkTimeCellStyle"/>
		public State ShowWorkTime
		{
			get
			{
				return (State.Unspecified != showWorkTime) ?
					showWorkTime :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.ShowWorkTime :
						State.Enabled;
			}
			set
			{
				if (showWorkTime == value)
					return;

				showWorkTime = value;

				OnNotification(SettingsChange.Appearance);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether clicking data header selects all cells for
		/// the respective day.
		/// </summary>
		public State SelectWholeDayOnHeaderClick
		{
			get
			{
				return (State.Unspecified != selectWholeDayOnHeaderClick) ?
					selectWholeDayOnHeaderClick :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.SelectWholeDayOnHeaderClick :
						State.Enabled;
			}
			set
			{
				if (selectWholeDayOnHeaderClick == value)
					return;

				selectWholeDayOnHeaderClick = value;

				OnNotification(SettingsChange.Appearance);
			}
		}

		/// <summary>
		/// Gets or sets scrolling duration when you click a navigation control.
		/// </summary>
		public int ScrollStep
		{
			get
			{
				return (-1 != scrollStep) ?
					scrollStep :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.ScrollStep :
						1;
			}
			set
			{
				if (
					-1 != value && 0 > value)
					throw new ArgumentOutOfRangeException(
					"value",
					String.Format(
					Resources.ExBelowLowBound,
					(value),
					"ScrollStep",
					0));

				if (scrollStep == value)
					return;

				scrollStep = value;

				OnNotification(SettingsChange.Behavior);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether column header arrangement
		/// should be reversed.
		/// </summary>
		public State ReverseGrouping
		{
			get
			{
				return (State.Unspecified != reverseGrouping) ?
					reverseGrouping :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.ReverseGrouping :
						State.Disabled;
			}
			set
			{
				if (reverseGrouping == value)
					return;

				reverseGrouping = value;

				OnNotification(SettingsChange.Arrangement);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether a blank cell around the visible
		/// area is displayed.
		/// </summary>
		public State ShowPadding
		{
			get
			{
				return (State.Unspecified != showPadding) ?
					showPadding :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.ShowPadding :
						State.Enabled;
			}
			set
			{
				if (showPadding == value)
					return;

				showPadding = value;

				OnNotification(SettingsChange.Appearance);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether snapping
		/// of selections and inline editing boxes is enabled.
		/// </summary>
		public State EnableSnapping
		{
			get
			{
				return (State.Unspecified != enableSnapping) ?
					enableSnapping :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.EnableSnapping :
						State.Disabled;
			}
			set
			{
				if (enableSnapping == value)
					return;

				enableSnapping = value;

				OnNotification(SettingsChange.Behavior);
			}
		}

		/// <summary>
		/// Gets or sets snapping interval of selections and inline editing boxes.
		/// </summary>
		public TimeSpan SnapInterval
		{
			get
			{
				return (-1 != snapInterval.Ticks) ?
					snapInterval :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.SnapInterval :
						TimeSpan.FromMinutes(30);
			}
			set
			{
				// 10000000 ticks is one second and 36000000000 ticks is one hour. -1 ticks remains
				// the unset marker.
				if (
					-1 != value.Ticks && (TimeSpan.TicksPerSecond > value.Ticks || value.Ticks > TimeSpan.TicksPerHour))
					throw new ArgumentOutOfRangeException(
					"value",
					String.Format(
					Resources.ExOutOfRange,
					(value),
					"SnapInterval",
					"1 second",
					"1 hour"));

				var rounded = value;

				// Sub-second parts are cut off, in the same way as for CellTime.
				if (-1 != value.Ticks)
					rounded = new TimeSpan(
						value.Ticks - value.Ticks % TimeSpan.TicksPerSecond);

				if (snapInterval == rounded)
					return;

				snapInterval = rounded;

				OnNotification(SettingsChange.Behavior);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the user can edit items
		/// of the day by clicking the column header.
		/// </summary>
		public State EnableDayItems
		{
			get
			{
				return (State.Unspecified != enableDayItems) ?
					enableDayItems :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.EnableDayItems :
						State.Enabled;
			}
			set
			{
				if (enableDayItems == value)
					return;

				enableDayItems = value;

				OnNotification(SettingsChange.Arrangement);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether items can span more than one column.
		/// </summary>
		public State ShowItemSpans
		{
			get
			{
				return (State.Unspecified != showItemSpans) ?
					showItemSpans :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.ShowItemSpans :
						State.Enabled;
			}
			set
			{
				if (showItemSpans == value)
					return;

				showItemSpans = value;

				OnNotification(SettingsChange.Appearance);
			}
		}

		/// <summary>
		/// Gets or sets the offset at which items are arranged inside of
		/// a single column.
		/// </summary>
		public int ItemOffset
		{
			get
			{
				return (-1 != itemOffset) ?
					itemOffset :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.ItemOffset :
						0;
			}
			set
			{
				if (
					-1 != value && 0 > value)
					throw new ArgumentOutOfRangeException(
					"value",
					String.Format(
					Resources.ExBelowLowBound,
					(value),
					"ItemOffset",
					0));

				if (itemOffset == value)
					return;

				itemOffset = value;

				OnNotification(SettingsChange.Arrangement);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the items should be moved aside
		/// when they intersect.
		/// </summary>
		public State EnableCollisions
		{
			get
			{
				return (State.Unspecified != enableCollisions) ?
					enableCollisions :
					(null != Owner) ?
						Owner.ThemeInternal().TimetableSettings.EnableCollisions :
						State.Enabled;
			}
			set
			{
				if (enableCollisions == value)
					return;

				enableCollisions = value;

				OnNotification(SettingsChange.Arrangement);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether worksets belonging to
		/// calendar Saturdays and Sundays are visible when CellTime property
		/// is set to more than 1 day.
		/// </summary>
		public State EnableWorkOnWeekends
		{
			get
			{
				return
					(State.Unspecified != enableWorkOnWeekends) ? enableWorkOnWeekends : (null != Owner) ? Owner.ThemeInternal().TimetableSettings.EnableWorkOnWeekends : State.Disabled;
			}
			set
			{
				if (enableWorkOnWeekends == value)
					return;

				enableWorkOnWeekends = value;

				OnNotification(SettingsChange.Appearance);
			}
		}

		/// <summary>
		/// Compares against the resolved Orientation, so an unspecified value follows the theme or
		/// the Vertical default.
		/// </summary>
		internal bool IsHorizontal
		{
			get
			{
				return Orientation.Horizontal == Orientation;
			}
		}

		internal bool IsVertical
		{
			get
			{
				return Orientation.Vertical == Orientation;
			}
		}

		internal override Orientation Orientaion
		{
			get
			{
				return Orientation;
			}
		}

		/// <summary>
		/// Hour grouping requires cells that fit exactly into hours that start on the hour.
		/// Example: StartTime 0 with 15-minute cells qualifies. StartTime 90, or 45-minute cells,
		/// does not.
		/// </summary>
		internal bool CanGroupHours
		{
			get
			{
				int timeShift = StartTime;
				TimeSpan cellTime = CellTime;

				if (State.Disabled == GroupHours)
					return false;

				// A cell with leftover seconds can never align with hour boundaries.
				if (cellTime.Seconds != 0)
					return false;

				// TotalMinutes is truncated to whole minutes. Because seconds are zero here, this
				// only drops whole days and hours when the cell is longer than an hour, which the
				// 60 % cellMins test then rejects.
				int cellMins = (int)
					cellTime.TotalMinutes;

				// Because timeShift % 60 must be 0, the middle test (60 - timeShift) % cellMins is
				// always a multiple of 60 modulo cellMins. It therefore adds nothing beyond 60 %
				// cellMins == 0.
				return timeShift % 60 == 0 &&
					(60 - timeShift) % cellMins == 0 &&
					60 % cellMins == 0;
			}
		}

		private Style style;
		private Style cellStyle;
		private Style workTimeCellStyle;
		private Style timelineStyle;
		private int timelineSize;
		private int timelinePadding;
		private int mainHeaderSize;
		private int subHeaderSize;
		private int cellSize;
		private Brush dayHeaderBrush;
		private Brush infoHeaderBrush;
		private int startTime;
		private int endTime;
		private TimeSpan cellTime;
		private int workTimeStartHour;
		private int workTimeEndHour;
		private State showAM;
		private State showMinutesInHourHeaders;
		private State showCurrentTime;
		private Xamarin.Forms.Color nowColor;
		private Xamarin.Forms.Color nowFillColor;
		private DateCollection dates;
		private int visibleColumns;
		private State showDayHeader;
		private State showInfoHeader;
		private int dayHeaderMinSize;
		private int infoHeaderSize;
		private int maxAllDayItems;
		private string headerDateFormat;
		private int minColumnSize;
		private int minItemSize;
		private int maxItemSize;
		private int columnBandSize;
		private State showNavigationButtons;
		private State showMoreItemsCue;
		private Orientation orientation;
		private State rotateHeaderTexts;
		private State rotateTimelineTexts;
		private State useZoom;
		private int zoomFactor;
		private string generalFormat;
		private MinuteFormat minuteFormat;
		private State twelveHourFormat;
		private string hourFormat;
		private State groupHours;
		private int groupHourCount;
		private State showWorkTime;
		private State selectWholeDayOnHeaderClick;
		private int scrollStep;
		private State reverseGrouping;
		private State showPadding;
		private State enableSnapping;
		private TimeSpan snapInterval;
		private State enableDayItems;
		private State showItemSpans;
		private int itemOffset;
		private State enableCollisions;
		private State enableWorkOnWeekends;
	}
}
