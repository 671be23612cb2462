namespace IxvoTran.Scheduling
{
	using System;
	using Drawing;
		
	/// <summary>
	/// Encapsulates settings affecting the appearance and behavior of a ListView.
	/// </summary>
	public sealed class ListViewSettings : ViewSettings
	{
		/// <summary>
		/// Cell settings are created before the styles so that their change events are already
		/// routed to this view.
		/// </summary>
		internal ListViewSettings(Calendar c) : base(c)
		{
			cellSettings = new CellSettings(c, SettingsSet.List);
			cellSettings.Changed += new EventHandler<ViewSettingsChangedEventArgs>(cellSettingsChanged);

			// With a calendar, both styles start from the launch defaults and follow them. Without
			// one they are plain styles and nothing is subscribed.
			if (c != null)
			{
				style = new Style(c.ThemeInternal().ListViewSettings.Style);
				style.Changed	    += new EventHandler(styleChanged);
				groupHeaderStyle = new Style(c.ThemeInternal().ListViewSettings.GroupHeaderStyle);
				groupHeaderStyle.Changed += new EventHandler(styleChanged);

				// When launch info changes, the styles are re-pointed at the new defaults. Every
				// value getter below reads LaunchInfo on each call, so values that were never set
				// follow the change without further work.
				c.ThemeChanged += LaunchInfoChanged;
			}
			else
			{
				this.style = new Style();
				this.groupHeaderStyle = new Style();
			}
		}
		private void styleChanged(object sender, EventArgs e)
		{
			OnVisualInvalidated(InvalidationType.Layout);
		}
		/// <summary>
		/// Nothing happens here when the calendar has gone, and the current cascade is left in
		/// place.
		/// </summary>
		private void LaunchInfoChanged(object sender, EventArgs e)
		{
			Calendar c = this.Owner;
			if (c != null)
			{
				style.SetCascadeStyle(Owner.ThemeInternal().ListViewSettings.Style);
				groupHeaderStyle.SetCascadeStyle(Owner.ThemeInternal().ListViewSettings.GroupHeaderStyle);
			}
		}
		/// <summary>
		/// The cell settings decide how much of the view to update, and that choice is passed on
		/// unchanged.
		/// </summary>
		private void cellSettingsChanged(object sender, ViewSettingsChangedEventArgs e)
		{
			RaiseChanged(e.ChangeType);
		}
		/// <summary>
		/// Each property is set to its "unset" marker (-1, Unspecified or null), so its getter
		/// falls back to the launch info or to the built-in default. Every setter below raises its
		/// own invalidation, so one reset can request many redraws. The styles are reset in place,
		/// which keeps their subscriptions and cascades.
		/// </summary>
		internal void ResetToDefault()
		{
			this.ContentsMargin = -1;
			this.CellSettings.Localize();
			this.CellSpacing = -1;
			this.CellUnits = TimeUnit.Unspecified;
			this.EnableMilestoneMode = State.Unspecified;
			this.EnableSnapping = State.Unspecified;
			this.EnableVirtualItemSpace = State.Unspecified;
			this.EvenWeeksBrush = null;
			this.FooterFormat = null;
			this.FooterSize = -1;
			this.FreeDrag = State.Unspecified;
			this.GroupHeaderSize = -1;
			GroupHeaderStyle.Reset();
			this.HeaderSize = -1;
			this.HeaderStyle = ListViewHeaderStyles.Unspecified;
			this.MainHeaderFormat = null;
			this.MainHeaderSize = -1;
			this.NumberOfCells = -1;
			this.OddWeeksBrush = null;
			this.Orientation = IxvoTran.Scheduling.Orientation.Unspecified;
			this.ItemOrientation = IxvoTran.Scheduling.Orientation.Unspecified;
			this.RotateHeaderTexts = State.Unspecified;
			this.RotateGroupHeaderTexts = State.Unspecified;
			this.ScrollStep = -1;
			this.ShowGroupHeader = State.Unspecified;
			this.ShowNavigationButtons = State.Unspecified;
			this.SnapUnit = TimeUnit.Unspecified;
			this.Style.Reset();
			this.SubHeaderSize = -1;
			this.SubHeaderDivisions = -1;
			this.SubTitleFormat = null;
			this.TitleFormat = null;
			this.TotalLaneCount = -1;
			this.VisibleColumns = -1;
		}

		/// <summary>
		/// Gets an object which specifies how cells are to be painted, holds settings affecting
		/// their appearance and can be used to register cell events.
		/// </summary>
		public CellSettings CellSettings
		{
			get { return cellSettings; }
		}

		CellSettings cellSettings;

		/// <summary>
		/// Gets or sets the style object that determines the appearance of time view controls.
		/// </summary>
		public override Style Style
		{
			get { return this.style; }

			set
			{
				// Style must not be null, so a caller can never leave this settings object without
				// a style to draw with.
				if (value == null)
					throw new ArgumentNullException(
						Resources.stParamStyle, string.Format(
						Resources.ExNullArgument, Resources.stParamStyle));

				// The old style is unsubscribed first so that later edits to it no longer ask this
				// view to redraw once it has been replaced.
				style.Changed -= new EventHandler(styleChanged);

				// Clearing the cascade on the outgoing style detaches it from the launch defaults,
				// so a style handed back to the caller carries no fallback link to this calendar.
				style.SetCascadeStyle(null);
				style = value;
				// The new style falls back to the calendar's launch defaults only when a calendar
				// is present. Without a calendar it stands alone.
				if (this.Owner != null)
					style.SetCascadeStyle(Owner.ThemeInternal().ListViewSettings.Style);

				// Subscribing after the cascade is set keeps the SetCascadeStyle call from raising
				// a change through this handler before the assignment is complete.
				style.Changed += new EventHandler(styleChanged);
				// One layout pass is requested for the swap itself, whether or not the new style
				// differs from the old one.
				OnVisualInvalidated(InvalidationType.Layout);
			}
		}
		Style style;

		/// <summary>
		/// Gets or sets the style object that describes the appearance of group headers.
		/// </summary>
		public Style GroupHeaderStyle
		{
			get { return groupHeaderStyle; }

			set
			{
				if (value == null)
					throw new ArgumentNullException(
						Resources.stParamStyle, string.Format(
						Resources.ExNullArgument, Resources.stParamStyle));

				// The group header style is swapped in the same order as Style: unsubscribe,
				// detach, assign, cascade, subscribe, redraw.
				groupHeaderStyle.Changed -= new EventHandler(styleChanged);

				groupHeaderStyle.SetCascadeStyle(null);
				groupHeaderStyle = value;
				if (this.Owner != null)
					groupHeaderStyle.SetCascadeStyle(Owner.ThemeInternal().ListViewSettings.GroupHeaderStyle);

				groupHeaderStyle.Changed += new EventHandler(styleChanged);
				OnVisualInvalidated(InvalidationType.Layout);
			}
		}
		Style groupHeaderStyle;

		/// <summary>
		/// Gets or sets the size unit of cells in the control.
		/// </summary>
		/// <remarks>
		/// Default value of this property is <b>TimeUnit.Unspecified</b>, 
		/// which means that Calendar.LaunchInfo settings will be used. 
		/// This property can take one of these values: Millisecond, 
		/// Second, Minute, Hour, Day, Week.
		/// </remarks>
		public TimeUnit CellUnits
		{
			// Values are resolved in this order: the value set here, then the calendar's launch
			// info, then a fixed default. For example, with nothing set and no calendar, CellUnits
			// is Day.
			get
			{
				if (cellUnits != TimeUnit.Unspecified) return cellUnits;
				if (Owner != null) return Owner.ThemeInternal().ListViewSettings.CellUnits;
				return TimeUnit.Day;
			}
			set
			{
				if (cellUnits == value) return;
				cellUnits = value;
				OnVisualInvalidated();
			}
		}
		TimeUnit cellUnits = TimeUnit.Unspecified;

		/// <summary>
		/// Gets or sets the number of cells that are displayed in the control.
		/// </summary>
		/// <seealso cref="CellUnits"/>
		public int NumberOfCells
		{
			get
			{
				// -1 means unset. With no calendar, 14 cells are shown.
				if (numberCells != -1) return numberCells;
				if (Owner != null) return Owner.ThemeInternal().ListViewSettings.NumberOfCells;
				return 14;
			}
			set
			{
				// -1 is accepted so a caller can revert to the fallback. Any other value below 1
				// throws.
				if (value != -1 && value < 1)
					throw new ArgumentOutOfRangeException(
						Resources.stParamNumCells, string.Format(
						Resources.ExBelowLowBound, value, Resources.stParamNumCells, 1));

				// There is no equality check here, so assigning the current value still requests a
				// redraw.
				numberCells = value;
				OnVisualInvalidated();
			}
		}
		int numberCells = -1;

		/// <summary>
		/// Gets or sets which groups of buttons and labels the control displays inside the header.
		/// </summary>
		public ListViewHeaderStyles HeaderStyle
		{
			get
			{
				if (headerStyle != ListViewHeaderStyles.Unspecified) return headerStyle;
				if (Owner != null) return Owner.ThemeInternal().ListViewSettings.HeaderStyle;
				return ListViewHeaderStyles.SubheaderPerCell | ListViewHeaderStyles.Title;
			}
			set
			{
				if (headerStyle == value) return;
				headerStyle = value;
				OnVisualInvalidated(InvalidationType.Layout);
			}
		}
		ListViewHeaderStyles headerStyle = ListViewHeaderStyles.Unspecified;

		/// <summary>
		/// Gets or sets vertical space in pixels which the header bar occupies.
		/// </summary>
		public int HeaderSize
		{
			get
			{
				if (headerSize != -1) return headerSize;
				if (Owner != null) return Owner.ThemeInternal().ListViewSettings.HeaderSize;
				return 80;
			}
			set
			{
				// -1 reverts to the fallback. Zero is allowed and gives the header no space.
				if (value != -1 && value < 0)
					throw new ArgumentOutOfRangeException(
						Resources.stParamSize, string.Format(
						Resources.ExBelowLowBound, value, Resources.stParamSize, 0));

				// Assigning the current value returns early, so it raises no layout pass.
				if (headerSize == value) return;
				headerSize = value;
				OnVisualInvalidated(InvalidationType.Layout);
			}
		}
		int headerSize = -1;

		/// <summary>
		/// Gets or sets vertical space in pixels which the main header occupies.
		/// </summary>
		public int MainHeaderSize
		{
			get
			{
				if (mainHeaderSize != -1) return mainHeaderSize;
				if (Owner != null) return Owner.ThemeInternal().ListViewSettings.MainHeaderSize;
				return 80;
			}
			set
			{
				// -1 reverts to the fallback, and zero is allowed. Any other negative value
				// throws.
				if (value != -1 && value < 0)
					throw new ArgumentOutOfRangeException(
						Resources.stParamMainHeaderSize, string.Format(
						Resources.ExBelowLowBound, value, Resources.stParamMainHeaderSize, 0));

				if (mainHeaderSize == value) return;
				mainHeaderSize = value;
				OnVisualInvalidated(InvalidationType.Layout);
			}
		}
		int mainHeaderSize = -1;

		/// <summary>
		/// Gets or sets vertical space in pixels which the footer bar occupies.
		/// </summary>
		public int FooterSize
		{
			get
			{
				if (footerSize != -1) return footerSize;
				if (Owner != null) return Owner.ThemeInternal().ListViewSettings.FooterSize;
				return 80;
			}
			set
			{
				// -1 reverts to the fallback, and zero is allowed. Any other negative value
				// throws.
				if (value != -1 && value < 0)
					throw new ArgumentOutOfRangeException(
						Resources.stParamSize, string.Format(
						Resources.ExBelowLowBound, value, Resources.stParamSize, 0));

				if (footerSize == value) return;
				footerSize = value;
				OnVisualInvalidated(InvalidationType.Layout);
			}
		}
		int footerSize = -1;

		/// <summary>
		/// Gets or sets vertical space in pixels which the sub-header bar of each cell occupies.
		/// </summary>
		/// <seealso cref="CellUnits"/>
		public int SubHeaderSize
		{
			get
			{
				if (subHeaderSize != -1) return subHeaderSize;
				if (Owner != null) return Owner.ThemeInternal().ListViewSettings.SubHeaderSize;
				return 32;
			}
			set
			{
				// -1 reverts to the fallback, and zero is allowed. Any other negative value
				// throws.
				if (value != -1 && value < 0)
					throw new ArgumentOutOfRangeException(
						Resources.stParamSubHeaderSize, string.Format(
						Resources.ExBelowLowBound, value, Resources.stParamSubHeaderSize, 0));

				if (subHeaderSize == value) return;
				subHeaderSize = value;
				OnVisualInvalidated(InvalidationType.Layout);
			}
		}
		int subHeaderSize = -1;

		/// <summary>
		/// Gets or sets the margin between columns and control bounds.
		/// </summary>
		public int ContentsMargin
		{
			get
			{
				if (contentsMargin != -1) return contentsMargin;
				if (Owner != null) return Owner.ThemeInternal().ListViewSettings.ContentsMargin;
				return 1;
			}
			set
			{
				// -1 reverts to the fallback, and zero is allowed. Any other negative value
				// throws.
				if (value != -1 && value < 0)
					throw new ArgumentOutOfRangeException(
						Resources.stParamMargin, string.Format(
						Resources.ExBelowLowBound, value, Resources.stParamMargin, 0));

				if (contentsMargin == value) return;
				contentsMargin = value;
				OnVisualInvalidated(InvalidationType.Layout);
			}
		}
		int contentsMargin = -1;


		/// <summary>
		/// Gets or sets the orientation of content area (cells, appointments, tasks).
		/// </summary>
		/// <remarks>
		/// If this property is set to IxvoTran.Scheduling.Orientation.Vertical, 
		/// cells in the control will be displayed from left to right and 
		/// tip for cell title will appear above cells (like on a calendar page).
		/// If this property is set to IxvoTran.Scheduling.Orientation.Horizontal, 
		/// cells in the control will be displayed from top to bottom and 
		/// tip for cell title will appear to the left of cells.
		/// </remarks>
		public Orientation Orientation
		{
			get
			{
				if (orientation != IxvoTran.Scheduling.Orientation.Unspecified) return orientation;
				if (Owner != null) return Owner.ThemeInternal().ListViewSettings.Orientation;
				return Orientation.Vertical;
			}
			set
			{
				if (orientation == value) return;
				orientation = value;
				OnVisualInvalidated(InvalidationType.Layout);
			}
		}
		Orientation orientation = Orientation.Unspecified;

		/// <summary>
		/// Gets or sets the orientation of content area for tasks and appointments.
		/// </summary>
		/// <remarks>
		/// If this property is set to IxvoTran.Scheduling.Orientation.Vertical, 
		/// tasks will be displayed from left to right, otherwise will be displayed from top to bottom.
		/// </remarks>
		public Orientation ItemOrientation
		{
			// Unlike the other properties, this one never consults launch info directly. When
			// unset it mirrors Orientation, which does.
			get
			{
				if (appointmentOrientation != IxvoTran.Scheduling.Orientation.Unspecified)
					return appointmentOrientation;
				return this.Orientation;
			}
			set
			{
				if (appointmentOrientation == value) return;
				appointmentOrientation = value;
				// This uses the default invalidation rather than an explicit Layout pass.
				OnVisualInvalidated();
			}
		}
		Orientation appointmentOrientation = Orientation.Unspecified;

		/// <summary>
		/// Gets or sets a fill style for odd numbered rows or columns.
		/// </summary>
		public Brush OddWeeksBrush
		{
			get
			{
				// null means unset, so assigning null reverts to the launch brush rather than
				// forcing no fill. The result can still be null when no calendar or launch brush
				// exists.
				if (oddWeeksBrush != null) return oddWeeksBrush;
				if (Owner != null) return Owner.ThemeInternal().ListViewSettings.OddWeeksBrush;
				return null;
			}
			set
			{
				if (oddWeeksBrush == value) return;
				oddWeeksBrush = value;
				// Brushes only change painting, so a content redraw is requested, not a layout
				// pass.
				OnVisualInvalidated(InvalidationType.Content);
			}
		}
		Brush oddWeeksBrush = null;

		/// <summary>
		/// Gets or sets a fill style for even numbered rows or columns.
		/// </summary>
		public Brush EvenWeeksBrush
		{
			get
			{
				// null reverts to the launch brush. The result may still be null.
				if (evenWeeksBrush != null) return evenWeeksBrush;
				if (Owner != null) return Owner.ThemeInternal().ListViewSettings.EvenWeeksBrush;
				return null;
			}
			set
			{
				if (evenWeeksBrush == value) return;
				evenWeeksBrush = value;
				OnVisualInvalidated(InvalidationType.Content);
			}
		}
		Brush evenWeeksBrush = null;

		/// <summary>
		/// Gets or sets spacing between cells.
		/// </summary>
		public int CellSpacing
		{
			get
			{
				if (cellSpacing != -1) return cellSpacing;
				if (Owner != null) return Owner.ThemeInternal().ListViewSettings.CellSpacing;
				return 1;
			}
			set
			{
				// -1 reverts to the fallback, and zero is allowed for cells that touch. Any other
				// negative value throws.
				if (value != -1 && value < 0)
					throw new ArgumentOutOfRangeException(
						Resources.stParamSpacing, string.Format(
						Resources.ExBelowLowBound, value, Resources.stParamSpacing, 0));

				if (cellSpacing == value) return;
				cellSpacing = value;
				OnVisualInvalidated(InvalidationType.Layout);
			}
		}
		int cellSpacing = -1;

		/// <summary>
		/// Gets or sets a string that formats cell header text.
		/// </summary>
		/// <remarks>
		/// Standard DateTime format strings are supported. For more details see
		/// DateTime.ToString() method.
		/// </remarks>
		public string TitleFormat
		{
			get
			{
				// null means unset. With no calendar, "t" is used.
				if (titleFormat != null) return titleFormat;
				if (Owner != null) return Owner.ThemeInternal().ListViewSettings.TitleFormat;
				return "t";
			}
			set
			{
				if (value != null)
				{
					// The result of ToString is discarded. The call exists so that an invalid
					// format throws here, before the field changes and before any redraw is
					// requested. A null value skips the check and reverts to the fallback.
					DateTime d = DateTime.Now;
					d.ToString(value);
				}

				if (titleFormat == value) return;
				titleFormat = value;
				OnVisualInvalidated(InvalidationType.Content);
			}
		}
		string titleFormat = null;

		/// <summary>
		/// Gets or sets a string that formats the text of a sub-header inside each cell.
		/// </summary>
		/// <remarks>
		/// Standard DateTime format strings are supported. For more details see
		/// DateTime.ToString() method.
		/// </remarks>
		public string SubTitleFormat
		{
			get
			{
				if (subTitleFormat != null) return subTitleFormat;
				if (Owner != null) return Owner.ThemeInternal().ListViewSettings.SubTitleFormat;
				return "HH.mm.ss.fff";
			}
			set
			{
				if (value != null)
				{
					// An invalid format throws before the field changes, the same check
					// TitleFormat makes.
					DateTime d = DateTime.Now;
					d.ToString(value);
				}

				if (subTitleFormat == value) return;
				subTitleFormat = value;
				OnVisualInvalidated(InvalidationType.Content);
			}
		}
		string subTitleFormat = null;

		/// <summary>
		/// Gets or sets a string that formats the text of a main header.
		/// </summary>
		/// <remarks>
		/// Standard DateTime format strings are supported. For more details see
		/// DateTime.ToString() method.
		/// </remarks>
		public string MainHeaderFormat
		{
			get
			{
				if (mainHeaderFormat != null) return mainHeaderFormat;
				if (Owner != null) return Owner.ThemeInternal().ListViewSettings.MainHeaderFormat;
				return "D";
			}
			set
			{
				if (value != null)
				{
					// An invalid format throws before the field changes, the same check
					// TitleFormat makes.
					DateTime d = DateTime.Now;
					d.ToString(value);
				}

				if (mainHeaderFormat == value) return;
				mainHeaderFormat = value;
				OnVisualInvalidated(InvalidationType.Content);
			}
		}
		string mainHeaderFormat = null;

		/// <summary>
		/// Gets or sets a string that formats the text of a footer.
		/// </summary>
		/// <remarks>
		/// Standard DateTime format strings are supported. For more details see
		/// DateTime.ToString() method.
		/// </remarks>
		public string FooterFormat
		{
			get
			{
				if (footerFormat != null) return footerFormat;
				if (Owner != null) return Owner.ThemeInternal().ListViewSettings.FooterFormat;
				return "";
			}
			set
			{
				if (value != null)
				{
					// An invalid format throws before the field changes, the same check
					// TitleFormat makes.
					DateTime d = DateTime.Now;
					d.ToString(value);
				}

				if (footerFormat == value) return;
				footerFormat = value;
				OnVisualInvalidated(InvalidationType.Content);
			}
		}
		string footerFormat = null;

		/// <summary>
		/// Gets or sets whether header texts will be displayed vertically or horizontally.
		/// </summary>
		public State RotateHeaderTexts
		{
			get
			{
				if (rotateHeaderTexts != State.Unspecified) return rotateHeaderTexts;
				if (Owner != null) return Owner.ThemeInternal().ListViewSettings.RotateHeaderTexts;
				return State.Enabled;
			}
			set
			{
				if (rotateHeaderTexts == value) return;
				rotateHeaderTexts = value;
				OnVisualInvalidated(InvalidationType.Content);
			}
		}
		State rotateHeaderTexts = State.Unspecified;

		/// <summary>
		/// Gets or sets whether group header texts will be displayed vertically or horizontally.
		/// </summary>
		public State RotateGroupHeaderTexts
		{
			get
			{
				if (rotateGroupHeaderTexts != State.Unspecified) return rotateGroupHeaderTexts;
				if (Owner != null) return Owner.ThemeInternal().ListViewSettings.RotateGroupHeaderTexts;
				return State.Enabled;
			}
			set
			{
				if (rotateGroupHeaderTexts == value) return;
				rotateGroupHeaderTexts = value;
				OnVisualInvalidated(InvalidationType.Content);
			}
		}
		State rotateGroupHeaderTexts = State.Unspecified;

		/// <summary>
		/// Gets or sets the number of daily appointments per days that a week is divided.
		/// </summary>
		public int VisibleColumns
		{
			get
			{
				if (columnsPerWeek != -1) return columnsPerWeek;
				if (Owner != null) return Owner.ThemeInternal().ListViewSettings.VisibleColumns;
				return 1;
			}
			set
			{
				// No range check is made here. Any int, including -1 to revert, is stored as
				// given.
				if (columnsPerWeek == value) return;
				columnsPerWeek = value;
				OnVisualInvalidated(InvalidationType.Layout);
			}
		}
		int columnsPerWeek = -1;

		/// <summary>
		/// Gets or sets whether a group header is displayed above each cell.
		/// </summary>
		public State ShowGroupHeader
		{
			get
			{
				if (showGroupHeader != State.Unspecified) return showGroupHeader;
				if (Owner != null) return Owner.ThemeInternal().ListViewSettings.ShowGroupHeader;
				return State.Disabled;
			}
			set
			{
				if (showGroupHeader == value) return;
				showGroupHeader = value;
				OnVisualInvalidated(InvalidationType.Layout);
			}
		}
		State showGroupHeader = State.Unspecified;

		/// <summary>
		/// Gets or sets the height of the group header.
		/// </summary>
		public int GroupHeaderSize
		{
			get
			{
				if (groupHeaderSize != -1) return groupHeaderSize;
				if (Owner != null) return Owner.ThemeInternal().ListViewSettings.GroupHeaderSize;
				return 0;
			}
			set
			{
				// No range check is made here. -1 reverts to the fallback, which is 0 when there
				// is no calendar.
				if (groupHeaderSize == value) return;
				groupHeaderSize = value;
				OnVisualInvalidated(InvalidationType.Layout);
			}
		}
		int groupHeaderSize = -1;

		/// <summary>
		/// Gets or sets whether tasks and appointments will be snapped to cell borders when dragged.
		/// </summary>
		public State EnableSnapping
		{
			get
			{
				if (enableSnapping != State.Unspecified) return enableSnapping;
				if (Owner != null) return Owner.ThemeInternal().ListViewSettings.EnableSnapping;
				return State.Enabled;
			}
			set
			{
				if (enableSnapping == value) return;
				enableSnapping = value;
				OnVisualInvalidated(InvalidationType.Layout);
			}
		}
		State enableSnapping = State.Unspecified;

		internal bool IsSnappingEnabled
		{
			get
			{
				// This reads the resolved EnableMilestoneMode, so launch info counts too.
				// Milestone mode switches snapping off whatever EnableSnapping says.
				if (EnableMilestoneMode == State.Enabled) return false;
				return EnableSnapping == State.Enabled;
			}
		}

		/// <summary>
		/// Gets or sets whether tasks and appointments can move freely inside the visible area.
		/// </summary>
		public State FreeDrag
		{
			get
			{
				if (freeDrag != State.Unspecified) return freeDrag;
				if (Owner != null) return Owner.ThemeInternal().ListViewSettings.FreeDrag;
				return State.Disabled;
			}
			set
			{
				if (freeDrag == value) return;
				freeDrag = value;
				OnVisualInvalidated(InvalidationType.Content);
			}
		}
		State freeDrag = State.Unspecified;
		
		/// <summary>
		/// Gets or sets whether space between tasks and appointments is considered empty.
		/// </summary>
		public State EnableVirtualItemSpace
		{
			get
			{
				if (virtualItemSpace != State.Unspecified) return virtualItemSpace;
				if (Owner != null) return Owner.ThemeInternal().ListViewSettings.EnableVirtualItemSpace;
				return State.Disabled;
			}
			set
			{
				if (virtualItemSpace == value) return;
				virtualItemSpace = value;
				OnVisualInvalidated();
			}
		}
		State virtualItemSpace = State.Unspecified;

		/// <summary>
		/// Gets or sets the total number of horizontal lanes displayed for task intervals.
		/// </summary>
		public int TotalLaneCount
		{
			get
			{
				if (totalLaneCount != -1) return totalLaneCount;
				if (Owner != null) return Owner.ThemeInternal().ListViewSettings.TotalLaneCount;
				return 0;
			}
			set
			{
				// No range check is made here. -1 reverts to the fallback, which is 0 when there
				// is no calendar.
				if (totalLaneCount == value) return;
				totalLaneCount = value;
				OnVisualInvalidated();
			}
		}
		int totalLaneCount = -1;

		/// <summary>
		/// Gets or sets whether buttons for quick navigation inside the view are displayed in the header and footer.
		/// </summary>
		public State ShowNavigationButtons
		{
			get
			{
				if (showNavigationButtons != State.Unspecified) return showNavigationButtons;
				if (Owner != null) return Owner.ThemeInternal().ListViewSettings.ShowNavigationButtons;
				return State.Disabled;
			}
			set
			{
				if (showNavigationButtons == value) return;
				showNavigationButtons = value;
				OnVisualInvalidated(InvalidationType.Layout);
			}
		}
		State showNavigationButtons = State.Unspecified;

		/// <summary>
		/// Gets or sets pixels to be scrolled when one of the scroll buttons is pressed.
		/// </summary>
		public int ScrollStep
		{
			get
			{
				if (scrollStep != -1) return scrollStep;
				if (Owner != null) return Owner.ThemeInternal().ListViewSettings.ScrollStep;
				return 1;
			}
			set
			{
				// -1 reverts to the fallback, and zero is allowed. Any other negative value
				// throws.
				if (value != -1 && value < 0)
					throw new ArgumentOutOfRangeException(
						Resources.stParamStep, string.Format(
						Resources.ExBelowLowBound, value, Resources.stParamStep, 0));

				if (scrollStep == value) return;
				scrollStep = value;
				// Scroll distance affects only interaction, so no layout or content redraw is
				// requested.
				OnVisualInvalidated(InvalidationType.Interaction);
			}
		}
		int scrollStep = -1;

		/// <summary>
		/// Gets or sets how many columns to divide sub-header per each cell.
		/// </summary>
		public int SubHeaderDivisions
		{
			get
			{
				if (subHeaderDivisions != -1) return subHeaderDivisions;
				if (Owner != null) return Owner.ThemeInternal().ListViewSettings.SubHeaderDivisions;
				return 1;
			}
			set
			{
				// The lower bound is 1 because each cell needs at least one sub-header column. -1
				// reverts to the fallback.
				if (value != -1 && value < 1)
					throw new ArgumentOutOfRangeException(
						Resources.stParamDivisions, string.Format(
						Resources.ExBelowLowBound, value, Resources.stParamDivisions, 1));

				if (subHeaderDivisions == value) return;
				subHeaderDivisions = value;
				OnVisualInvalidated(InvalidationType.Content);
			}
		}
		int subHeaderDivisions = -1;

		/// <summary>
		/// Gets or sets the units in which snap distance is measured.
		/// </summary>
		public TimeUnit SnapUnit
		{
			get
			{
				if (snapUnit != TimeUnit.Unspecified) return snapUnit;
				if (Owner != null) return Owner.ThemeInternal().ListViewSettings.SnapUnit;
				return TimeUnit.Second;
			}
			set
			{
				if (snapUnit == value) return;
				snapUnit = value;
				// The snap unit changes only drag behaviour, so only interaction is invalidated.
				OnVisualInvalidated(InvalidationType.Interaction);
			}
		}
		TimeUnit snapUnit = TimeUnit.Unspecified;

		/// <summary>
		/// Gets or sets whether tasks will display only their start time.
		/// </summary>
		public State EnableMilestoneMode
		{
			get
			{
				if (milestoneMode != State.Unspecified) return milestoneMode;
				if (Owner != null) return Owner.ThemeInternal().ListViewSettings.EnableMilestoneMode;
				return State.Disabled;
			}
			set
			{
				if (milestoneMode == value) return;
				milestoneMode = value;
				// Milestone mode also switches snapping off through IsSnappingEnabled, so a layout
				// pass is requested.
				OnVisualInvalidated(InvalidationType.Layout);
			}
		}
		State milestoneMode = State.Unspecified;

		/// <summary>
		/// These two test the resolved ItemOrientation, so they follow Orientation when
		/// ItemOrientation is unset.
		/// </summary>
		internal bool IsHorizontalItemOrientation
		{
			get { return ItemOrientation == Orientation.Horizontal; }
		}
		internal bool IsVerticalItemOrientation
		{
			get { return ItemOrientation == Orientation.Vertical; }
		}
		/// <summary>
		/// Header text runs along the same axis as the cells.
		/// </summary>
		internal override Orientation Orientaion
		{
			get { return Orientation; }
		}	
	}
}
