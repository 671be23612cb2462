using System;
using System.ComponentModel;
using System.Drawing;

namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Specifies various properties of the timeline displayed in the resource view.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class TimelineSettings
	{
		/// <summary>
		/// Creates settings for one kind of timeline. Every value starts unset, so each getter
		/// defers to the calendar-wide settings for the same timeline kind, or to a fixed default
		/// when there is no calendar.
		/// </summary>
		internal TimelineSettings(Calendar calendar, TimelineKind timelineKind)
		{
			this.calendar = calendar;
			this.timelineKind = timelineKind;
			// The sentinels set here (Unspecified, -1, null, Color.Empty) mark a value as unset;
			// the getters, ShouldSerialize and Reset methods all test for these exact values.
			this.unit = TimeUnit.Unspecified;
			this.unitCount = -1;
			this.format = null;
			this.size = -1;
			this.showCurrentTime = State.Unspecified;
			this.tickSize = -1;
			this.spanCellCount = -1;
			this.spanTexts = State.Unspecified;
			this.showTicks = State.Unspecified;
			this.nowColor = Color.Empty;
			this.nowFillColor = Color.Empty;
			this.extendedCurrentTimeMarker = State.Unspecified;

			// Without a calendar the style has no cascade parent and theme changes are not
			// tracked.
			if (calendar != null)
			{
				// The style cascades from the calendar-wide timeline style, so unset style values
				// follow the defaults.
				this.style = new Style(CalendarSettings.Style);
				this.style.Changed += new EventHandler(OnStyleChanged);
				// This subscription is never removed here, so the calendar keeps a reference to
				// these settings for as long as it lives.
				calendar.ThemeChanged += new EventHandler(OnThemeChanged);
			}
			else
				this.style = new Style();
		}

		/// <summary>
		/// True when any value differs from its unset sentinel, so a designer persists the whole
		/// group only when something was set. ExtendedCurrentTimeMarker is part of this check.
		/// </summary>
		internal bool ShouldSerialize()
		{
			return
				ShouldSerializeFormat() ||
				ShouldSerializeNowColor() ||
				ShouldSerializeNowFillColor() ||
				ShouldSerializeShowCurrentTime() ||
				ShouldSerializeShowTicks() ||
				ShouldSerializeSize() ||
				ShouldSerializeSpanCellCount() ||
				ShouldSerializeSpanTexts() ||
				ShouldSerializeStyle() ||
				ShouldSerializeTickSize() ||
				ShouldSerializeUnit() ||
				ShouldSerializeUnitCount() ||
				ShouldSerializeExtendedCurrentTimeMarker()
			;
		}

		/// <summary>
		/// Each reset goes through the public setter, so every value that actually changes raises
		/// its own Changed notification.
		/// </summary>
		internal void Reset()
		{
			this.ResetFormat();
			this.ResetNowColor();
			this.ResetNowFillColor();
			this.ResetShowCurrentTime();
			this.ResetShowTicks();
			this.ResetSize();
			this.ResetSpanCellCount();
			this.ResetSpanTexts();
			this.ResetStyle();
			this.ResetTickSize();
			this.ResetUnit();
			this.ResetUnitCount();
			this.ResetExtendedCurrentTimeMarker();
		}

		/// <summary>
		/// Any style change needs only a repaint, not a rebuild.
		/// </summary>
		private void OnStyleChanged(object sender, EventArgs e)
		{
			NotifyChanged(new CellUpdateEventArgs(UpdateType.Repaint, CellTypeFlags.Timeline));
		}

		/// <summary>
		/// Re-points the cascade at the calendar-wide style, because a theme change can replace
		/// that style object.
		/// </summary>
		private void OnThemeChanged(object sender, EventArgs e)
		{
			if (this.calendar != null)
				this.style.SetCascadeStyle(CalendarSettings.Style);
		}

		private void NotifyChanged(CellUpdateEventArgs e)
		{
			if (Changed != null)
				Changed(this, e);
		}

		/// <summary>
		/// The calendar-wide settings for the same timeline kind. Reading this requires a non-null
		/// calendar, which is why every caller checks for one first.
		/// </summary>
		private TimelineSettings CalendarSettings
		{
			get
			{
				return this.calendar.GetDefaultSettings().ResourceViewSettings.GetTimelineSettings(this.timelineKind);
			}
		}

		/// <summary>
		/// Specifies the style of this timeline.
		/// </summary>
		[Description("The style of the timeline.")]
		public Style Style
		{
			get
			{
				return style;
			}
			// Null is rejected, so the style is never null after construction.
			set
			{
				if (value == null)
					throw new ArgumentNullException(StringResources.GetString(19501),
						MessageFormatter.Format(StringResources.GetString(20439), new object[] { StringResources.GetString(19491) }));

				// The old style is detached from its handler and its cascade before the swap, so
				// it stops raising repaints for this timeline.
				style.Changed -= new EventHandler(OnStyleChanged);
				style.SetCascadeStyle(null);
				style = value;
				if (this.calendar != null)
					style.SetCascadeStyle(CalendarSettings.Style);
				style.Changed += new EventHandler(OnStyleChanged);
				NotifyChanged(new CellUpdateEventArgs(UpdateType.Repaint, CellTypeFlags.Timeline));
			}
		}

		private bool ShouldSerializeStyle()
		{
			return style.ShouldSerialize();
		}

		private void ResetStyle()
		{
			style.Reset();
		}

		/// <summary>
		/// The time unit of the timeline.
		/// </summary>
		[Description("The time unit of the timeline.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public TimeUnit Unit
		{
			get
			{
				// Resolution order: own value, then the calendar-wide value, then Day.
				if (this.unit != TimeUnit.Unspecified)
					return this.unit;
				else if (this.calendar != null)
					return CalendarSettings.Unit;
				else
					return TimeUnit.Day;
			}
			set
			{
				if (this.unit == value)
					return;

				this.unit = value;
				// A unit change needs a rebuild, not just a repaint, because the cell layout
				// changes.
				NotifyChanged(new CellUpdateEventArgs(UpdateType.Rebuild, CellTypeFlags.Timeline));
			}
		}

		private bool ShouldSerializeUnit()
		{
			return this.unit != TimeUnit.Unspecified;
		}

		private void ResetUnit()
		{
			this.Unit = TimeUnit.Unspecified;
		}

		/// <summary>
		/// The number of units between adjacent ticks in the timeline.
		/// </summary>
		[Description("The number of units between adjacent ticks in the timeline.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int UnitCount
		{
			get
			{
				if (this.unitCount != -1)
					return this.unitCount;
				else if (this.calendar != null)
					return CalendarSettings.UnitCount;
				else
					return 1;
			}
			set
			{
				// -1 is accepted as the unset sentinel; any other value must be at least 1, so 0
				// and negatives other than -1 throw.
				if (value != -1)
					if (value <= 0)
						ScheduleHelpers.ThrowArgumentOutOfRange(StringResources.GetString(20462),
							MessageFormatter.Format(StringResources.GetString(20456),
								new object[] { value, StringResources.GetString(20467), 1 }));

				// Setting an equal value returns early, so no change notification is raised.
				if (this.unitCount == value)
					return;

				this.unitCount = value;
				NotifyChanged(new CellUpdateEventArgs(UpdateType.Rebuild, CellTypeFlags.Timeline));
			}
		}

		private bool ShouldSerializeUnitCount()
		{
			return this.unitCount != -1;
		}

		private void ResetUnitCount()
		{
			this.UnitCount = -1;
		}

		/// <summary>
		/// The format of the dates used in the timeline.
		/// </summary>
		/// <remarks>
		/// Set this property to change the default date format used in the timeline.
		/// </remarks>
		[Description("The format of the displayed dates in the timeline.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string Format
		{
			get
			{
				if (this.format != null)
					return this.format;
				else if (this.calendar != null)
					return CalendarSettings.Format;
				else
					return StringResources.GetString(20376);
			}
			set
			{
				// A null format clears the value so the fallback is used. A non-null format is
				// checked by formatting the current time with it, so a pattern that DateTime
				// rejects throws here and is never stored.
				if (value != null)
				{
					try
					{
						DateTime.Now.ToString(value);
					}
					catch (Exception)
					{
						// The exception is rethrown unchanged, leaving the stored format as it
						// was.
						throw;
					}
				}

				if (this.format == value)
					return;

				this.format = value;
				// A format change only alters text, so a repaint is enough.
				NotifyChanged(new CellUpdateEventArgs(UpdateType.Repaint, CellTypeFlags.Timeline));
			}
		}

		private bool ShouldSerializeFormat()
		{
			return this.format != null;
		}

		private void ResetFormat()
		{
			this.Format = null;
		}

		/// <summary>
		/// The size of the timeline.
		/// </summary>
		[Description("The size of the timeline.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Size
		{
			get
			{
				// With no calendar, the size falls back to 24.
				if (this.size != -1)
					return this.size;
				else if (this.calendar != null)
					return CalendarSettings.Size;
				else
					return 24;
			}
			set
			{
				// -1 means unset. Zero is allowed, but any other negative value throws.
				if (value != -1)
					if (value < 0)
						ScheduleHelpers.ThrowArgumentOutOfRange(StringResources.GetString(20364),
							MessageFormatter.Format(StringResources.GetString(20406),
								new object[] { value, StringResources.GetString(20353), 0 }));

				if (this.size == value)
					return;

				this.size = value;
				// A size change alters layout and therefore needs a rebuild.
				NotifyChanged(new CellUpdateEventArgs(UpdateType.Rebuild, CellTypeFlags.Timeline));
			}
		}

		private bool ShouldSerializeSize()
		{
			return this.size != -1;
		}

		private void ResetSize()
		{
			this.Size = -1;
		}


		/// <summary>
		/// Indicates whether to show tick lines in the timeline.
		/// </summary>
		[Description("Specifies whether the timeline displays tick lines.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public State ShowTicks
		{
			get
			{
				if (this.showTicks != State.Unspecified)
					return this.showTicks;
				else if (this.calendar != null)
					return CalendarSettings.ShowTicks;
				else
					return State.Enabled;
			}
			set
			{
				if (this.showTicks == value)
					return;

				this.showTicks = value;
				NotifyChanged(new CellUpdateEventArgs(UpdateType.Repaint, CellTypeFlags.Timeline));
			}
		}

		private bool ShouldSerializeShowTicks()
		{
			return this.showTicks != State.Unspecified;
		}

		private void ResetShowTicks()
		{
			this.ShowTicks = State.Unspecified;
		}


		/// <summary>
		/// The size of the ticks in the timeline.
		/// </summary>
		[Description("The size of the ticks displayed in the timeline.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int TickSize
		{
			get
			{
				if (this.tickSize != -1)
					return this.tickSize;
				else if (this.calendar != null)
					return CalendarSettings.TickSize;
				else
					return 7;
			}
			set
			{
				// -1 means unset; 0 and positive values are accepted.
				if (value != -1)
					if (value < 0)
						ScheduleHelpers.ThrowArgumentOutOfRange(StringResources.GetString(20295),
							MessageFormatter.Format(StringResources.GetString(20113),
								new object[] { value, StringResources.GetString(20399), 0 }));

				if (this.tickSize == value)
					return;

				this.tickSize = value;
				// A tick size change only repaints; the layout stays as it is.
				NotifyChanged(new CellUpdateEventArgs(UpdateType.Repaint, CellTypeFlags.Timeline));
			}
		}

		private bool ShouldSerializeTickSize()
		{
			return this.tickSize != -1;
		}

		private void ResetTickSize()
		{
			this.TickSize = -1;
		}


		/// <summary>
		/// Indicates whether headers will span more than one cell.
		/// </summary>
		[Description("Specifies whether some cell texts will span more than one cell.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public State SpanTexts
		{
			get
			{
				// With no calendar, spanning headers are off.
				if (this.spanTexts != State.Unspecified)
					return this.spanTexts;
				else if (this.calendar != null)
					return CalendarSettings.SpanTexts;
				else
					return State.Disabled;
			}
			set
			{
				if (this.spanTexts == value)
					return;

				this.spanTexts = value;
				NotifyChanged(new CellUpdateEventArgs(UpdateType.Repaint, CellTypeFlags.Timeline));
			}
		}

		private bool ShouldSerializeSpanTexts()
		{
			return this.spanTexts != State.Unspecified;
		}

		private void ResetSpanTexts()
		{
			this.SpanTexts = State.Unspecified;
		}


		/// <summary>
		/// Indicates the number of cells to span.
		/// </summary>
		[Description("The number of cells to span.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int SpanCellCount
		{
			get
			{
				if (this.spanCellCount != -1)
					return this.spanCellCount;
				else if (this.calendar != null)
					return CalendarSettings.SpanCellCount;
				else
					return 0;
			}
			set
			{
				// -1 means unset; 0 is both allowed and the fallback default.
				if (value != -1)
					if (value < 0)
						ScheduleHelpers.ThrowArgumentOutOfRange(StringResources.GetString(20038),
							MessageFormatter.Format(StringResources.GetString(20032),
								new object[] { value, StringResources.GetString(20156), 0 }));

				if (this.spanCellCount == value)
					return;

				this.spanCellCount = value;
				NotifyChanged(new CellUpdateEventArgs(UpdateType.Repaint, CellTypeFlags.Timeline));
			}
		}

		private bool ShouldSerializeSpanCellCount()
		{
			return this.spanCellCount != -1;
		}

		private void ResetSpanCellCount()
		{
			this.SpanCellCount = -1;
		}

		/// <summary>
		/// Indicates whether current time will be visualized in the timeline.
		/// </summary>
		[Description("Specifies whether to indicate the current time in the timeline.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public State ShowCurrentTime
		{
			get
			{
				if (this.showCurrentTime != State.Unspecified)
					return this.showCurrentTime;
				else if (this.calendar != null)
					return CalendarSettings.ShowCurrentTime;
				else
					return State.Disabled;
			}
			set
			{
				if (this.showCurrentTime == value)
					return;

				this.showCurrentTime = value;
				NotifyChanged(new CellUpdateEventArgs(UpdateType.Repaint, CellTypeFlags.Timeline));
			}
		}

		private bool ShouldSerializeShowCurrentTime()
		{
			return this.showCurrentTime != State.Unspecified;
		}

		private void ResetShowCurrentTime()
		{
			this.ShowCurrentTime = State.Unspecified;
		}

		/// <summary>
		/// Indicates whether current-time will be visualized along the full vertical extent of resource view.
		/// </summary>
		[Description("Specifies whether current-time marker spans the full extent of resource view.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public State ExtendedCurrentTimeMarker
		{
			get
			{
				// With no calendar, the full-height marker is off.
				if (this.extendedCurrentTimeMarker != State.Unspecified)
					return this.extendedCurrentTimeMarker;
				else if (this.calendar != null)
					return CalendarSettings.ExtendedCurrentTimeMarker;
				else
					return State.Disabled;
			}
			set
			{
				if (this.extendedCurrentTimeMarker == value)
					return;

				this.extendedCurrentTimeMarker = value;
				NotifyChanged(new CellUpdateEventArgs(UpdateType.Repaint, CellTypeFlags.Timeline));
			}
		}

		private bool ShouldSerializeExtendedCurrentTimeMarker()
		{
			return this.extendedCurrentTimeMarker != State.Unspecified;
		}

		private void ResetExtendedCurrentTimeMarker()
		{
			this.ExtendedCurrentTimeMarker = State.Unspecified;
		}

		/// <summary>
		/// Indicates the color used to mark the current time in the timeline.
		/// </summary>
		[Description("The color used to mark the current time in the timeline.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color NowColor
		{
			get
			{
				// Color.Empty is the unset marker, so Empty can't be stored as an explicit colour;
				// with no calendar the fallback is Orange.
				if (!this.nowColor.Equals(Color.Empty))
					return this.nowColor;
				else if (this.calendar != null)
					return CalendarSettings.NowColor;
				else
					return Color.Orange;
			}
			set
			{
				// Equals on Color also compares names, so a named colour and an ARGB colour with
				// the same value count as a change.
				if (this.nowColor.Equals(value))
					return;

				this.nowColor = value;
				NotifyChanged(new CellUpdateEventArgs(UpdateType.Repaint, CellTypeFlags.Timeline));
			}
		}

		private bool ShouldSerializeNowColor()
		{
			return !this.nowColor.Equals(Color.Empty);
		}

		private void ResetNowColor()
		{
			this.NowColor = Color.Empty;
		}

		/// <summary>
		/// Indicates the fill color used to mark the current time in the timeline.
		/// </summary>
		[Description("The fill color used to mark the current time in the timeline.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color NowFillColor
		{
			get
			{
				// Empty falls back just as NowColor does, with the same Orange default.
				if (!this.nowFillColor.Equals(Color.Empty))
					return this.nowFillColor;
				else if (this.calendar != null)
					return CalendarSettings.NowFillColor;
				else
					return Color.Orange;
			}
			set
			{
				if (this.nowFillColor.Equals(value))
					return;

				this.nowFillColor = value;
				NotifyChanged(new CellUpdateEventArgs(UpdateType.Repaint, CellTypeFlags.Timeline));
			}
		}

		private bool ShouldSerializeNowFillColor()
		{
			return !this.nowFillColor.Equals(Color.Empty);
		}

		private void ResetNowFillColor()
		{
			this.NowFillColor = Color.Empty;
		}

		/// <summary>
		/// Raised with the kind of update needed: a Rebuild for layout-affecting values, a Repaint
		/// for the rest.
		/// </summary>
		internal event EventHandler<CellUpdateEventArgs> Changed;

		/// <summary>
		/// The calendar whose settings this timeline falls back to.
		/// </summary>
		private Calendar calendar;

		/// <summary>
		/// The kind of timeline these settings belong to.
		/// </summary>
		private TimelineKind timelineKind;

		/// <summary>
		/// Contains the style of the timeline.
		/// </summary>
		private Style style;

		/// <summary>
		/// Contains the Unit of Time.
		/// </summary>
		private TimeUnit unit;

		/// <summary>
		/// Contains the Unit Count.
		/// </summary>
		private int unitCount;

		/// <summary>
		/// Contains the Date Format of the timeline.
		/// </summary>
		private string format;

		/// <summary>
		/// Contains the Size of the timeline.
		/// </summary>
		private int size;

		/// <summary>
		/// Contains the Show Current Time toggle.
		/// </summary>
		private State showCurrentTime;

		/// <summary>
		/// Contains the Tick Size.
		/// </summary>
		private int tickSize;

		/// <summary>
		/// Contains the Span Cell Count.
		/// </summary>
		private int spanCellCount;

		/// <summary>
		/// Contains the Span Texts toggle.
		/// </summary>
		private State spanTexts;

		/// <summary>
		/// Contains the Show Ticks toggle.
		/// </summary>
		private State showTicks;

		/// <summary>
		/// Contains the toggle showing whether to use an extended current time marker.
		/// </summary>
		private State extendedCurrentTimeMarker;

		/// <summary>
		/// Contains the Now color.
		/// </summary>
		private Color nowColor = Color.Empty;

		/// <summary>
		/// Contains the Now fill color.
		/// </summary>
		private Color nowFillColor = Color.Empty;
	}
}
