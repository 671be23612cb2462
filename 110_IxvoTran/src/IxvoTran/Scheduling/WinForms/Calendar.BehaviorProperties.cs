using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

#pragma warning disable CS0168, IDE0044, IDE0251, CA1416, IDE1006

namespace IxvoTran.Scheduling.WinForms
{
    /// <summary>
    /// Provides visual representation and manipulation of schedule events.
    /// </summary>
    public partial class Calendar : System.Windows.Forms.Control, ISupportInitialize
    {
        #region ObjectMembers

        /// <summary>
        /// Gives the secondary grouping actually applied. A custom secondary group type overrides
        /// the setting: if any resource matches that type, grouping is by resources, otherwise
        /// there is none. Without a custom type, the setting is dropped when it repeats the primary
        /// grouping or when its collection is empty.
        /// </summary>
        internal GroupType RealSecondaryGroupType
        {
            get
            {
                if (customSecondaryGroupType != null)
                {
                    return ScheduleHelpers.ToTypedList<Resource>(resources, customSecondaryGroupType).Count > 0
                        ? GroupType.GroupByResources
                        : GroupType.None;
                }

                if (secondaryGroupType == groupType) return GroupType.None;
                switch (secondaryGroupType)
                {
                    case GroupType.GroupByContacts:
                        if (contacts.Count == 0) return GroupType.None; break;
                    case GroupType.GroupByResources:
                        if (resources.Count == 0) return GroupType.None; break;
                    case GroupType.GroupByLocations:
                        if (locations.Count == 0) return GroupType.None; break;
                    case GroupType.GroupByTasks:
                        if (tasks.Count == 0) return GroupType.None; break;
                }

                return secondaryGroupType;
            }
        }

        /// <summary>
        /// Works like RealSecondaryGroupType, one level down. The tertiary setting is also dropped
        /// when it equals the raw secondary setting, even if that secondary grouping itself
        /// collapsed to None.
        /// </summary>
        internal GroupType RealTertiaryGroupType
        {
            get
            {
                if (customTertiaryGroupType != null)
                {
                    return ScheduleHelpers.ToTypedList<Resource>(resources, customTertiaryGroupType).Count > 0
                        ? GroupType.GroupByResources
                        : GroupType.None;
                }

                // Compares against the stored groupType and secondaryGroupType fields, not their
                // resolved values.
                if (tertiaryGroupType == groupType || tertiaryGroupType == secondaryGroupType) return GroupType.None;
                switch (tertiaryGroupType)
                {
                    case GroupType.GroupByContacts:
                        if (contacts.Count == 0) return GroupType.None; break;
                    case GroupType.GroupByResources:
                        if (resources.Count == 0) return GroupType.None; break;
                    case GroupType.GroupByLocations:
                        if (locations.Count == 0) return GroupType.None; break;
                    case GroupType.GroupByTasks:
                        if (tasks.Count == 0) return GroupType.None; break;
                }

                return tertiaryGroupType;
            }
        }

        internal DayOfWeek SecondWeekendDay
        {
            // Returns the day after firstWeekendDay, wrapping at the end of the week. For example,
            // Saturday (6) becomes (6 + 1) % 7 = 0, which is Sunday.
            get { return (DayOfWeek)(((int)firstWeekendDay + 1) % 7); }
        }

        internal bool IsRightToLeft
        {
            get { return RightToLeft == RightToLeft.Yes; }
        }

        internal bool IsGrouped
        {
            get
            {
                // Only these four grouping kinds count. None, or any other value of RealGroupType,
                // means ungrouped.
                return RealGroupType == GroupType.GroupByContacts ||
                       RealGroupType == GroupType.GroupByResources ||
                       RealGroupType == GroupType.GroupByLocations ||
                       RealGroupType == GroupType.GroupByTasks;
            }
        }

        #endregion

        #region ControlAppearance

        /// <summary>
        /// Gets or sets a value indicating which visual style the calendar child controls should have.
        /// </summary>
        [Category("Appearance")]
        [Description("The visual style of the calendar child controls.")]
        public ControlAppearance ControlAppearance
        {
            // Unspecified means "follow the theme". The getter then returns the theme's appearance
            // and never returns Unspecified.
            get { return appearance != ControlAppearance.Unspecified ? appearance : theme.ControlAppearance; }
            set
            {
                // Compares with the stored field, not the resolved value. Setting the theme's
                // current appearance explicitly still counts as a change.
                if (appearance == value) return;
                appearance = value;
                // Scrollbars are restyled only when the value really changes.
                scrollBars.ApplyAppearance();
            }
        }

        /// <summary>
        /// A value inherited from the theme is not persisted, so later theme changes still apply.
        /// </summary>
        private bool ShouldSerializeControlAppearance() => 
            appearance != ControlAppearance.Unspecified;

        private void ResetControlAppearance() =>
            ControlAppearance = ControlAppearance.Unspecified;

        #endregion

        #region ControlAppearanceStyle

        /// <summary>
        /// Gets the visual style for this component.
        /// </summary>
        [Category("Appearance")]
        [Description("The visualization settings for calendar child controls.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ControlStyle ControlStyle
        {
            // The style object is fixed for the control's lifetime. Because of the Content
            // serialization flag, the designer writes its properties rather than replacing it.
            get { return controlStyle; }
        }

        private bool ShouldSerializeControlStyle() => 
            controlStyle.ShouldSerialize();

        private void ResetControlStyle() => 
            controlStyle.Reset();

        #endregion

        #region EnsureVisibleSelection

        /// <summary>
        /// Gets or sets a value indicating whether the selected cells should be automatically brought into view.
        /// </summary>
        /// <value>true if you want the selected cells to be always in view; otherwise, false. The default value is true.</value>
        [Category("Behavior")]
        [Description("Specifies whether the selected cells should be automatically brought into view.")]
        [DefaultValue(true)]
        public bool EnsureVisibleSelection
        {
            get { return enableKeyboard; }
            set { enableKeyboard = value; }
        }

        #endregion

        #region KeepItemSelection

        /// <summary>
        /// Gets or sets whether the item selection is preserved when an item from the selection is clicked.
        /// </summary>
        /// <value>true if you want the item selection be preserved; otherwise false.</value>
        [Category("Behavior")]
        [Description("Indicates whether the item selection is preserved when an item from the selection is clicked.")]
        [DefaultValue(true)]
        public bool KeepItemSelection
        {
            get { return enableMouse; }
            set { enableMouse = value; }
        }

        #endregion

        #region EnableKeyboard

        /// <summary>
        /// Gets or sets a value indicating whether the selection can be manipulated through the keyboard.
        /// </summary>
        [Category("Behavior")]
        [Description("Indicates whether the selection can be manipulated through the keyboard.")]
        [DefaultValue(true)]
        public bool EnableKeyboard
        {
            get { return enableDragDrop; }
            set { enableDragDrop = value; }
        }

        #endregion

        #region EnableDragCreate

        /// <summary>
        /// Gets or sets a value indicating whether items are created merely by dragging in
        /// the control.
        /// </summary>
        [Category("Behavior")]
        [Description("Indicates whether items are created merely by dragging in the control.")]
        [DefaultValue(false)]
        public bool EnableDragCreate
        {
            get { return enableDragCreate; }
            set { enableDragCreate = value; }
        }

        #endregion

        #region StartEditAfterModify

        /// <summary>
        /// Gets or sets a value indicating whether the item is automatically in-place edited
        /// after it is modified.
        /// </summary>
        [Category("Behavior")]
        [Description("Indicates whether items are automatically in-place edited when they are modified.")]
        [DefaultValue(false)]
        public bool StartEditAfterModify
        {
            get { return showWeekNumbers; }
            set { showWeekNumbers = value; }
        }

        #endregion

        #region ToolTip

        /// <summary>
        /// Gets a <see cref="ToolTip"/> used for rendering item captions, hints and extended hints.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Windows.Forms.ToolTip ToolTip
        {
            get { return toolTip; }
        }

        #endregion

        #region Root

        /// <summary>
        /// Gets the top-level element that displays the schedule.
        /// </summary>
        internal ViewElement Root
        {
            get { return gridHost; }
        }

        #endregion

        #region InplaceAcceptOnEnter

        /// <summary>
        /// Gets or sets whether to accept (save) the in-place editor text when Enter is pressed.
        /// </summary>
        internal bool InplaceAcceptOnEnter
        {
            get { return drawGrid; }
            set { drawGrid = value; }
        }

        #endregion

        #region InplaceCancelOnEscape

        /// <summary>
        /// Gets or sets whether to cancel (close) the in-place editor when Escape is pressed.
        /// </summary>
        internal bool InplaceCancelOnEscape
        {
            get { return autoScroll; }
            set { autoScroll = value; }
        }

        #endregion

        #region IsControlDown

        internal static bool IsControlDown
        {
            // Checks the flag in the static Control.ModifierKeys. The result is true while Control
            // is held, whatever other modifiers are down.
            get { return (ModifierKeys & Keys.Control) > 0; }
        }

        #endregion

        #region IsShiftDown

        internal static bool IsShiftDown
        {
            // Checks the Shift flag in the static Control.ModifierKeys the same way.
            get { return (ModifierKeys & Keys.Shift) > 0; }
        }

        #endregion

        #region IsAltDown

        internal static bool IsAltDown
        {
            // Checks the Alt flag in the static Control.ModifierKeys the same way.
            get { return (ModifierKeys & Keys.Alt) > 0; }
        }

        #endregion

        #region PointedItem

        internal RecurrenceKey PointedItem
        {
            get { return hoverRenderer; }
        }

        #endregion

        #region HScrollerVisible

        /// <summary>
        /// Gets or sets whether the horizontal scroller should always be visible,
        /// always hidden or visible only when it is needed.
        /// </summary>
        [Category("Layout")]
        [Description("Specifies whether the horizontal scroller should always be visible, always hidden or visible only when it is needed.")]
        public State HScrollerVisible
        {
            get { return scrollBars.HScrollerVisible; }
            set
            {
                if (scrollBars.HScrollerVisible == value) return;
                scrollBars.HScrollerVisible = value;
                // Scroller visibility changes the space left for the view, so the view bounds must
                // be recomputed before repainting.
                gridHost.Bounds = GetViewBounds();
                Invalidate();
            }
        }

        /// <summary>
        /// Unspecified is the default state and is not written out.
        /// </summary>
        private bool ShouldSerializeHScrollerVisible() =>
            scrollBars.HScrollerVisible != State.Unspecified;

        private void ResetHScrollerVisible() =>
            scrollBars.HScrollerVisible = State.Unspecified;

        #endregion

        #region VScrollerVisible

        /// <summary>
        /// Gets or sets whether the vertical scroller should always be visible,
        /// always hidden or visible only when it is needed.
        /// </summary>
        [Category("Layout")]
        [Description("Specifies whether the vertical scroller should always be visible, always hidden or visible only when it is needed.")]
        public State VScrollerVisible
        {
            get { return scrollBars.VScrollerVisible; }
            set
            {
                if (scrollBars.VScrollerVisible == value) return;

                scrollBars.VScrollerVisible = value;
                // Bounds are recomputed before repainting, as for the horizontal scroller.
                gridHost.Bounds = GetViewBounds();
                Invalidate();
            }
        }

        private bool ShouldSerializeVScrollerVisible() =>
            scrollBars.VScrollerVisible != State.Unspecified;

        private void ResetVScrollerVisible() =>
           scrollBars.VScrollerVisible = State.Unspecified;

        #endregion

        #region EnableOptimization

        /// <summary>
        /// Indicates whether the control should try to optimize item rendering.
        /// </summary>
        [Description("Specifies whether the control should try to optimize item rendering.")]
        [DefaultValue(false)]
        public bool EnableOptimization
        {
            get { return optimizationEnabled; }
            set
            {
                if (optimizationEnabled == value) return;
                optimizationEnabled = value;

                // Caches are dropped only when optimization is turned off. Turning it on does
                // nothing here.
                if (!optimizationEnabled)
                    DisposeItemCachesInPlace();
            }
        }

        #endregion

        #region CurrentTime

        /// <summary>
        /// Gets or sets the current time, used in various situations, like drawing
        /// the current time line and checking if an event was added in the past.
        /// </summary>
        /// <value>A DateTime structure whose date and time properties are set of the 
        /// current date and time of the system.</value>
        [Description("The current time.")]
        public System.DateTime CurrentTime
        {
            // DateTime.MinValue marks "no override": the getter then follows the system clock and
            // never returns MinValue. Assigning 9:00 freezes the current-time line and past-item
            // checks at 9:00 until the value is reset.
            get
            {
                if (currentTimeValue == System.DateTime.MinValue)
                    return System.DateTime.Now;
                return currentTimeValue;
            }
            set { currentTimeValue = value; }
        }

        /// <summary>
        /// Only an explicit override is persisted; a live clock is never written to the designer
        /// file.
        /// </summary>
        private bool ShouldSerializeCurrentTime() =>
            currentTimeValue != System.DateTime.MinValue;

        /// <summary>
        /// Writing MinValue through the setter turns the live clock back on.
        /// </summary>
        private void ResetCurrentTime() =>
            CurrentTime = System.DateTime.MinValue;

        #endregion

        #region DragItemsOnDisabledAreas

        /// <summary>
        /// Indicates whether to update the position of items dragged over areas
        /// which do not allow items.
        /// </summary>
        [Description("Indicates whether to update the position of items dragged over areas which do not allow items.")]
        [DefaultValue(true)]
        public bool DragItemsOnDisabledAreas
        {
            get { return dragOnDisabledAreas; }
            set { dragOnDisabledAreas = value; }
        }

        #endregion

        #region ItemModificationStyle

        /// <summary>
        /// Gets or sets how items are processed when modified interactively.
        /// </summary>
        [Description("Specifies the way items are processed when modified interactively.")]
        [DefaultValue(ItemModificationStyle.InPlace)]
        public ItemModificationStyle ItemModificationStyle
        {
            get { return modificationStyle; }
            set { modificationStyle = value; }
        }

        #endregion

        /// <summary>
        /// Virtual item space needs both the List view and an explicit Enabled state. Unspecified
        /// counts as off.
        /// </summary>
        internal bool IsVirtualListView
        {
            get { return calendarView == CalendarView.List && listViewSettings.EnableVirtualItemSpace == State.Enabled; }
        }

        #region Windows designer box

        /// <summary>
        /// Hidden member inheritance override
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string Text
        {
            // Only forwards to the base control. The override exists so the attributes above can
            // hide the property from the designer and editor.
            get { return base.Text; }
            set { base.Text = value; }
        }

        /// <summary>
        /// Hidden member event inheritance override.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.EventHandler TextChanged
        {
            add { layoutChangedHandler += value; }
            remove { layoutChangedHandler -= value; }
        }

        /// <summary>
        /// Hidden member inheritance override.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Drawing.Font Font
        {
            // Forwards to the base Font; hidden from the designer in the same way.
            get { return base.Font; }
            set { base.Font = value; }
        }

        /// <summary>
        /// Hidden member event inheritance override.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.EventHandler FontChanged
        {
            add { fontChangedHandler += value; }
            remove { fontChangedHandler -= value; }
        }

        /// <summary>
        /// Hidden member inheritance override.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Drawing.Color ForeColor
        {
            // Forwards to the base ForeColor; hidden from the designer in the same way.
            get { return base.ForeColor; }
            set { base.ForeColor = value; }
        }

        /// <summary>
        /// Hidden member event inheritance override.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.EventHandler ForeColorChanged
        {
            add { dateRangeChangedHandler += value; }
            remove { dateRangeChangedHandler -= value; }
        }

        /// <summary>
        /// Hidden member inheritance override.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Drawing.Color BackColor
        {
            // Forwards to the base BackColor; hidden from the designer in the same way.
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        /// <summary>
        /// Hidden member event inheritance override.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.EventHandler BackColorChanged
        {
            add { backColorChangedHandler += value; }
            remove { backColorChangedHandler -= value; }
        }

        /// <summary>
        /// Hidden member inheritance override.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Drawing.Image BackgroundImage
        {
            // Forwards to the base BackgroundImage; hidden from the designer in the same way.
            get { return base.BackgroundImage; }
            set { base.BackgroundImage = value; }
        }

        /// <summary>
        /// Hidden member event inheritance override.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.EventHandler BackgroundImageChanged
        {
            add { backgroundImageChangedHandler += value; }
            remove { backgroundImageChangedHandler -= value; }
        }

        /// <summary>
        /// Hidden member inheritance override
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Windows.Forms.ImageLayout BackgroundImageLayout
        {
            // Forwards to the base BackgroundImageLayout; hidden from the designer in the same
            // way.
            get { return base.BackgroundImageLayout; }
            set { base.BackgroundImageLayout = value; }
        }

        #endregion

        #region Licensng

        /// <summary>
        /// Evaluated on every access. It reads the release date from the assembly's
        /// ReleaseDateAttribute through reflection and passes it with three resource strings. Any
        /// result other than Valid counts as unlicensed.
        /// </summary>
        internal bool IsLicensed => 
            Licensing.LicenseManager.CheckLicense((
                System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(
                    typeof(Licensing.ReleaseDateAttribute), false)[0] as 
                    Licensing.ReleaseDateAttribute).ToDateTime(), 
                    new string[] { StringResources.GetString(26440), StringResources.GetString(26399), StringResources.GetString(25365) }) == 
                Licensing.KeyValidity.Valid;

        /// <summary>
        /// Returns the stored designMode flag, not the base DesignMode property.
        /// </summary>
        internal bool IsDesignMode => designMode;

        /// <summary>
        /// Gets or sets the license key for the control.
        /// </summary>
        /// <value>The license key for this control.</value>
        [Description("The license key of the control.")]
        [DefaultValue("")]
        public string LicenseKey
        {
            get => 
                lastText;
            // Repeating the same key is ignored, so AddLicense runs once per distinct value. Any
            // other value, including null or an empty string, is passed on as it is.
            set
            {
                if (lastText == value)
                    return;

                lastText = value;

                Licensing.LicenseManager.AddLicense(value);
            }
        }

        /// <summary>
        /// Any non-null key is written by the designer, an empty one included.
        /// </summary>
        private bool ShouldSerializeLicenseKey() => 
            lastText != null;

        #endregion

        #region Events

        /// <summary>
        /// Windows designer box.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event System.EventHandler BackgroundImageLayoutChanged
        {
            add { backgroundImageLayoutChangedHandler += value; }
            remove { backgroundImageLayoutChangedHandler -= value; }
        }

        /// <summary>
        /// Occurs when the user changes month or year in the calendar header.
        /// </summary>
        [Description("Raised when the user selects another date using the month or year navigation controls on the calendar header area.")]
        public event System.EventHandler<DateChangedEventArgs> VisibleDateChanged
        {
            add { dateChangedHandler += value; }
            remove { dateChangedHandler -= value; }
        }

        /// <summary>
        /// Occurs when the control has scrolled.
        /// </summary>
        [Description("Occurs when a scrollbar value has changed.")]
        public event System.EventHandler Scroll
        {
            add { itemAddedHandler += value; }
            remove { itemAddedHandler -= value; }
        }

        /// <summary>
        /// Occurs when the calendar has date cell clicked.
        /// </summary>
        [Description("Occurs when the user clicks a date cell in the calendar.")]
        public event System.EventHandler<ResourceDateEventArgs> DateClick
        {
            add { dateClickHandler += value; }
            remove { dateClickHandler -= value; }
        }

        /// <summary>
        /// Occurs when the user clicks on a month cell in a SingleMonth and MonthRange views.
        /// </summary>
        [Description("Occurs when the user clicks on a month cell in a SingleMonth and MonthRange views.")]
        public event System.EventHandler<DateEventArgs> MonthCellClick
        {
            add { dateClickHandler2 += value; }
            remove { dateClickHandler2 -= value; }
        }

        /// <summary>
        /// Occurs when the hidden items icon for a cell is clicked.
        /// </summary>
        [Description("Occurs when a hidden items icon is clicked.")]
        public event System.EventHandler<DateEventArgs> HiddenItemClick
        {
            add { dateDoubleClickHandler += value; }
            remove { dateDoubleClickHandler -= value; }
        }

        /// <summary>
        /// Occurs when the calendar has item clicked.
        /// </summary>
        [Description("Occurs when the user clicks a schedule item.")]
        public event System.EventHandler<ItemMouseEventArgs> ItemClick
        {
            add { itemClickHandler += value; }
            remove { itemClickHandler -= value; }
        }

        /// <summary>
        /// Occurs when an item is about to be removed.
        /// </summary>
        [Description("Occurs when the user is about to delete a schedule item.")]
        public event System.EventHandler<ItemConfirmEventArgs> ItemDeleting
        {
            // Handlers attached here are kept in itemConfirmHandler, which also backs the
            // confirmation raised before a delete.
            add { itemConfirmHandler += value; }
            remove { itemConfirmHandler -= value; }
        }

        /// <summary>
        /// Occurs when a recurring item is about to be removed.
        /// </summary>
        [Description("Occurs when the user is about to delete a recurring item.")]
        public event System.EventHandler<RecurringItemConfirmEventArgs> RecurringItemDeleting
        {
            add { recurringItemConfirmHandler += value; }
            remove { recurringItemConfirmHandler -= value; }
        }

        #endregion
    }
}
