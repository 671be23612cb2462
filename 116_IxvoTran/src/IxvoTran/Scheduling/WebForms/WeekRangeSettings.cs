/*
 * Holds the display settings of a week-range calendar view and keeps them across postbacks in
 * ASP.NET view state. Scalar options such as row count, spacing, formats and header heights live
 * directly in the ViewState bag, and each setter removes its key when given the default or a "not
 * set" marker. Nested style objects are created lazily on first read, subscribed so that their
 * changes raise OnViewChanged, and put into tracking mode when the settings already track.
 * SaveViewState writes each created child's state into the same bag under its property name, and
 * LoadViewState reads those entries back into the children. ShouldSerialize and Reset walk all of
 * these settings together for designer persistence.
 */
using Converters;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Collections.Generic;
using System;
using System.Drawing.Design;
using System.Globalization;

namespace IxvoTran.Scheduling.WebForms
{
	/// <summary>
	/// Settings object owned by a Calendar, passed to the base class; every change is reported
	/// through the base's OnViewChanged with a change source and update kind.
	/// </summary>
	public sealed class WeekRangeSettings : ViewSettings
	{

        /// <summary>
        /// Each of these child objects stays null until its property is first read; SaveViewState
        /// and TrackViewState skip the ones still null, so unread children add nothing to view
        /// state.
        /// </summary>
        Style _commonStyle = null;

        HeaderStyle _mainHeaderStyle = null;

        HeaderStyle _dayNamesHeaderStyle = null;

        /// <summary>
        /// Unlike the style fields, this child reports changes through SettingsChanged rather than
        /// Changed.
        /// </summary>
        CellSettings daySettings = null;

        CssBackground _evenMonthsFillColor = null;

        CssBackground _oddMonthsFillColor = null;

        internal WeekRangeSettings(Calendar calendar)
            : base(calendar)
        {
        }


        #region ShouldSerialize/Reset Methods

        /// <summary>
        /// Because the scalar setters remove their key whenever the default is assigned, a present
        /// key always means a non-default value, so a key check is enough here. Each
        /// ShouldSerializeX call reads its property, so this also creates every child style that
        /// does not exist yet.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return ShouldSerializeStyle() ||
                ShouldSerializeMainHeaderStyle() ||
                ShouldSerializeDayNamesHeaderStyle() ||
                ShouldSerializeEvenMonthsFillColor() ||
                ShouldSerializeOddMonthsFillColor() ||
                ShouldSerializeDaySettings() ||
                ViewState["MainHeaderHeight"] != null ||
                ViewState["DaySpacing"] != null ||
                ViewState["HeaderStyle"] != null ||
                ViewState["VisibleRows"] != null ||
                ViewState["MaxItems"] != null ||
                ViewState["ViewStyle"] != null ||
                ViewState["DayNamesHeader"] != null ||
                ViewState["DayOfWeekFormat"] != null ||
                ViewState["TitleSeparator"] != null ||
                ViewState["TitleFormat"] != null ||
                ViewState["DayNamesHeaderHeight"] != null;
        }

        /// <summary>
        /// Children are reset in place rather than replaced, so their event subscriptions and
        /// tracking state are kept; the scalar keys are removed so each getter returns its default
        /// again.
        /// </summary>
        internal void Reset()
        {
            ResetStyle();
            ResetMainHeaderStyle();
            ResetDayNamesHeaderStyle();
            ResetEvenMonthsFillColor();
            ResetOddMonthsFillColor();
            ResetDaySettings();
            ViewState.Remove("MainHeaderHeight");
            ViewState.Remove("DaySpacing");
            ViewState.Remove("HeaderStyle");
            ViewState.Remove("VisibleRows");
            ViewState.Remove("MaxItems");
            ViewState.Remove("ViewStyle");
            ViewState.Remove("DayNamesHeader");
            ViewState.Remove("DayOfWeekFormat");
            ViewState.Remove("TitleSeparator");
            ViewState.Remove("TitleFormat");
            ViewState.Remove("DayNamesHeaderHeight");
        }

        #endregion

        #region DV properties

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [NotifyParentProperty(true)]
        [Description("Default appearance settings for the calendar.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public override Style Style
        {
            // The first read creates the style, subscribes it, starts tracking if the owner
            // already tracks (so later edits are recorded as dirty), and reports a layout change;
            // later reads return the same instance.
            get
            {
                if (_commonStyle == null)
                {
                    _commonStyle = new Style();
                    _commonStyle.Changed += new EventHandler(this.OnStyleChanged);
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)_commonStyle).TrackViewState();
                    }
                    OnViewChanged(ChangeSources.Layout, UpdateKind.Common);
                }
                return _commonStyle;
            }
        }

        /// <summary>
        /// Reading Style here creates the style on first use, which also raises a view change.
        /// </summary>
        private bool ShouldSerializeStyle()
        {
            return this.Style.ShouldSerialize();
        }

        private void ResetStyle()
        {
            this.Style.Reset();
        }

		[PersistenceMode(PersistenceMode.InnerProperty)]
		[NotifyParentProperty(true)]
		[Description("Default appearance settings for the main header.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public HeaderStyle MainHeaderStyle
        {
            // Same lazy pattern as Style: create on first read, hook Changed, track if needed,
            // then notify with UpdateKind.Common.
            get
            {
                if (_mainHeaderStyle == null)
                {
                    _mainHeaderStyle = new HeaderStyle();
                    _mainHeaderStyle.Changed += new EventHandler(this.OnStyleChanged);
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)_mainHeaderStyle).TrackViewState();
                    }
                    OnViewChanged(ChangeSources.Layout, UpdateKind.Common);
                }
                return _mainHeaderStyle;
            }
        }

        /// <summary>
        /// Reading the property creates the header style on first call.
        /// </summary>
        private bool ShouldSerializeMainHeaderStyle()
        {
            return MainHeaderStyle.ShouldSerialize();
        }

        private void ResetMainHeaderStyle()
        {
            MainHeaderStyle.Reset();
        }

		[Description("Default appearance settings of the day names header.")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public HeaderStyle DayNamesHeaderStyle
        {
            // Lazily created like MainHeaderStyle; a separate instance, so the two headers are
            // styled independently.
            get
            {
                if (_dayNamesHeaderStyle == null)
                {
                    _dayNamesHeaderStyle = new HeaderStyle();
                    _dayNamesHeaderStyle.Changed += new EventHandler(this.OnStyleChanged);
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)_dayNamesHeaderStyle).TrackViewState();
                    }
                    OnViewChanged(ChangeSources.Layout, UpdateKind.Common);
                }
                return _dayNamesHeaderStyle;
            }
        }

        private bool ShouldSerializeDayNamesHeaderStyle()
        {
            return DayNamesHeaderStyle.ShouldSerialize();
        }

        private void ResetDayNamesHeaderStyle()
        {
            DayNamesHeaderStyle.Reset();
        }

        [PersistenceMode(PersistenceMode.Attribute)]
        [NotifyParentProperty(true)]
        [Description("The color of the background of even months.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CssBackground EvenMonthsFillColor
        {
            // Created lazily on first read like the header styles; the setter below can replace
            // the instance.
            get
            {
                if (_evenMonthsFillColor == null)
                {
                    _evenMonthsFillColor = new CssBackground();
                    _evenMonthsFillColor.Changed += new EventHandler(this.OnStyleChanged);
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)_evenMonthsFillColor).TrackViewState();
                    }
                    OnViewChanged(ChangeSources.Layout, UpdateKind.Common);
                }
                return _evenMonthsFillColor;
            }
            set
            {
                // The assigned instance replaces the lazy one and is hooked and tracked like it.
                // Assigning null makes the next read create a new default instance.
                if (_evenMonthsFillColor != null)
                    _evenMonthsFillColor.Changed -= new EventHandler(this.OnStyleChanged);
                _evenMonthsFillColor = value;
                if (_evenMonthsFillColor != null)
                {
                    _evenMonthsFillColor.Changed += new EventHandler(this.OnStyleChanged);
                    if (IsTrackingViewState)
                        ((IStateManager)_evenMonthsFillColor).TrackViewState();
                }
                // The setter notifies with UpdateKind.Any, while lazy creation in the getter
                // notifies with UpdateKind.Common.
                OnViewChanged(ChangeSources.Layout, UpdateKind.Any);
            }
        }

        private bool ShouldSerializeEvenMonthsFillColor()
        {
            return EvenMonthsFillColor.ShouldSerialize();
        }

        private void ResetEvenMonthsFillColor()
        {
            EvenMonthsFillColor.Reset();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.Attribute)]
        [Description("The color of the background of odd months.")]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public CssBackground OddMonthsFillColor
        {
            // Same lazy creation as EvenMonthsFillColor, with its own instance so even and odd
            // months can differ.
            get
            {
                if (_oddMonthsFillColor == null)
                {
                    _oddMonthsFillColor = new CssBackground();
                    _oddMonthsFillColor.Changed += new EventHandler(this.OnStyleChanged);
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)_oddMonthsFillColor).TrackViewState();
                    }
                    OnViewChanged(ChangeSources.Layout, UpdateKind.Common);
                }
                return _oddMonthsFillColor;
            }
            set
            {
                // The assigned instance replaces the lazy one and is hooked and tracked like it.
                // Assigning null makes the next read create a new default instance.
                if (_oddMonthsFillColor != null)
                    _oddMonthsFillColor.Changed -= new EventHandler(this.OnStyleChanged);
                _oddMonthsFillColor = value;
                if (_oddMonthsFillColor != null)
                {
                    _oddMonthsFillColor.Changed += new EventHandler(this.OnStyleChanged);
                    if (IsTrackingViewState)
                        ((IStateManager)_oddMonthsFillColor).TrackViewState();
                }
                // Notifies with UpdateKind.Any, as the even-months setter does.
                OnViewChanged(ChangeSources.Layout, UpdateKind.Any);
            }
        }

        private bool ShouldSerializeOddMonthsFillColor()
        {
            return OddMonthsFillColor.ShouldSerialize();
        }

        private void ResetOddMonthsFillColor()
        {
            OddMonthsFillColor.Reset();
        }

        [NotifyParentProperty(true)]
        [Description("Appearance settings for day cells.")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public CellSettings DaySettings
        {
            // The cell settings are built with the owning Calendar and CellKinds.Common, and on
            // creation they notify with UpdateKind.Any rather than Common.
            get
            {
                if (daySettings == null)
                {
                    daySettings = new CellSettings(Calendar, CellKinds.Common);
                    daySettings.SettingsChanged += new EventHandler(this.OnStyleChanged);
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)daySettings).TrackViewState();
                    }
                    OnViewChanged(ChangeSources.Layout, UpdateKind.Any);
                }
                return daySettings;
            }
        }

        private bool ShouldSerializeDaySettings()
        {
            return DaySettings.ShouldSerialize();
        }

        private void ResetDaySettings()
        {
            DaySettings.Reset();
        }

        [Description("The height of the main header.")]
        [DefaultValue(typeof(Unit), "")]
        [NotifyParentProperty(true)]
        public Unit MainHeaderHeight
        {
            // An absent key reads as Unit.Empty.
            get
            {
                object o = ViewState["MainHeaderHeight"];
                return (o == null) ? Unit.Empty : (Unit)o;
            }
            set
            {
                // Only a value of -1 removes the key; any other value must be 0 or more and is
                // stored. For example 20px is stored and notifies, -1 clears, and -5 throws.
                if (value.Value != -1)
                {
                    if (value.Value < 0)
                        throw new ArgumentException("MainHeaderHeight must be 0 or higher");

                    ViewState["MainHeaderHeight"] = value;
                    OnViewChanged(ChangeSources.Layout, UpdateKind.Any);
                }
                else
                    ViewState.Remove("MainHeaderHeight");
            }
        }

        [DefaultValue(0)]
        [Description("The space between adjacent days.")]
        [NotifyParentProperty(true)]
        public int DaySpacing
        {
            // An absent key reads as 0.
            get
            {
                object o = ViewState["DaySpacing"];
                return (o == null) ? 0 : (int)o;
            }
            set
            {
                // Accepts -1 and up, with no upper bound. Both 0 and -1 remove the key, so 0 is
                // never stored; 4 is stored and notifies, and -2 throws. Removing the key does not
                // raise OnViewChanged.
                if (value < -1)
                    throw new ArgumentException("DaySpacing cannot be negative");

                if (value != -1 && value != 0)
                {
                    ViewState["DaySpacing"] = value;
                    OnViewChanged(ChangeSources.Layout, UpdateKind.Any);
                }
                else
                    ViewState.Remove("DaySpacing");
            }
        }

        [Editor(typeof(HeaderStylesEditor), typeof(UITypeEditor))]
        [DefaultValue(WeekRangeHeaderStyle.Title)]
        [Description("Appearance settings for the main header.")]
        [NotifyParentProperty(true)]
        public WeekRangeHeaderStyle HeaderStyle
        {
            // An absent key reads as Title.
            get
            {
                object o = ViewState["HeaderStyle"];
                return (o == null) ? WeekRangeHeaderStyle.Title : (WeekRangeHeaderStyle)o;
            }
            set
            {
                // Unspecified and Title both clear the key, so reading back either gives Title;
                // any other style is stored and raises a layout change.
                if (value != WeekRangeHeaderStyle.Unspecified &&
                    value != WeekRangeHeaderStyle.Title)
                {
                    ViewState["HeaderStyle"] = value;
                    OnViewChanged(ChangeSources.Layout, UpdateKind.Any);
                }
                else
                    ViewState.Remove("HeaderStyle");
            }
        }

        [DefaultValue(5)]
        [Description("The number of weeks visible at a time.")]
        [NotifyParentProperty(true)]
        public int VisibleRows
        {
            // An absent key reads as 5 weeks.
            get { return (ViewState["VisibleRows"] == null) ? 5 : (int)ViewState["VisibleRows"]; }
            set
            {
                // The valid range is -1 to 10. For example 7 is stored and notifies, 5 or -1
                // removes the key so the getter returns 5, and 11 or -2 throws.
                if (value < -1 || value > 10)
                    throw new ArgumentException("The value '" + value.ToString() + "' is not valid for property 'VisibleRows'.", "value");

                if (value != -1 && value != 5)
                {
                    ViewState["VisibleRows"] = value;
                    OnViewChanged(ChangeSources.Layout, UpdateKind.Any);
                }
                else
                    ViewState.Remove("VisibleRows");
            }
        }

        [DefaultValue(0)]
        [Description("The maximum number of items to display in a cell.")]
        [NotifyParentProperty(true)]
        public int MaxItems
        {
            // An absent key reads as 0.
            get
            {
                object o = ViewState["MaxItems"];
                return (o == null) ? 0 : (int)o;
            }
            set
            {
                // The valid range is 0 to 20, plus -1. Both 0 and -1 remove the key, 12 is stored,
                // and 21 throws.
                if (value != -1 && (value < 0 || value > 20))
                    throw new ArgumentException("The value '" + value.ToString() + "' is not valid for property 'MaxItems'.", "value");

                if (value != -1 && value != 0)
                {
                    ViewState["MaxItems"] = value;
                    OnViewChanged(ChangeSources.Layout, UpdateKind.Any);
                }
                else
                    ViewState.Remove("MaxItems");
            }
        }

        [DefaultValue(WeekRangeViewStyle.WeekPerRow)]
        [Description("The style of the WeekRange view.")]
        [NotifyParentProperty(true)]
        public WeekRangeViewStyle ViewStyle
        {
            // An absent key reads as WeekPerRow.
            get
            {
                object o = ViewState["ViewStyle"];
                return (o == null) ? WeekRangeViewStyle.WeekPerRow : (WeekRangeViewStyle)o;
            }
            set
            {
                // Unspecified and WeekPerRow both clear the key; only other styles are stored and
                // notify.
                if (value != WeekRangeViewStyle.Unspecified &&
                    value != WeekRangeViewStyle.WeekPerRow)
                {
                    ViewState["ViewStyle"] = value;
                    OnViewChanged(ChangeSources.Layout, UpdateKind.Any);
                }
                else
                    ViewState.Remove("ViewStyle");
            }
        }

        [Description("Specifies whether to display the day names header.")]
        [DefaultValue(State.Enabled)]
        [NotifyParentProperty(true)]
        public State DayNamesHeader
        {
            // An absent key reads as Enabled, so the day names header shows unless another state
            // is stored.
            get
            {
                object o = ViewState["DayNamesHeader"];
                return (o == null) ? State.Enabled : (State)o;
            }
            set
            {
                // Unspecified and Enabled clear the key; any other State is stored and raises a
                // layout change.
                if (value != State.Unspecified &&
                    value != State.Enabled)
                {
                    ViewState["DayNamesHeader"] = value;
                    OnViewChanged(ChangeSources.Layout, UpdateKind.Any);
                }
                else
                    ViewState.Remove("DayNamesHeader");
            }
        }

        [Description("The format of the days of the week.")]
        [NotifyParentProperty(true)]
        [DefaultValue(DayOfWeekFormat.Abbreviated)]
        public DayOfWeekFormat DayOfWeekFormat
        {
            // An absent key reads as Abbreviated.
            get
            {
                object o = ViewState["DayOfWeekFormat"];
                return (o == null) ? DayOfWeekFormat.Abbreviated : (DayOfWeekFormat)o;
            }
            set
            {
                // Unspecified and Abbreviated both remove the key; other formats are stored and
                // notify.
                if (value != DayOfWeekFormat.Unspecified &&
                    value != DayOfWeekFormat.Abbreviated)
                {
                    ViewState["DayOfWeekFormat"] = value;
                    OnViewChanged(ChangeSources.Layout, UpdateKind.Any);
                }
                else
                    ViewState.Remove("DayOfWeekFormat");
            }
        }

        [NotifyParentProperty(true)]
        [Description("The string used as a separator in the calendar's title.")]
        [DefaultValue(" - ")]
        public string TitleSeparator
        {
            // An absent key reads as " - ".
            get
            {
                object o = ViewState["TitleSeparator"];
                return (o == null) ? " - " : (string)o;
            }
            set
            {
                // Null, empty and " - " all remove the key, so an empty separator cannot be
                // stored; reading back afterwards returns " - ".
                if (!string.IsNullOrEmpty(value) && value != " - ")
                {
                    ViewState["TitleSeparator"] = value;
                    OnViewChanged(ChangeSources.Layout, UpdateKind.Any);
                }
                else
                {
                    ViewState.Remove("TitleSeparator");
                }
            }
        }

        [DefaultValue("dd MMMM")]
        [NotifyParentProperty(true)]
        [Description("The format of the calendar's title.")]
        public string TitleFormat
        {
            // An absent key reads as "dd MMMM".
            get { return (string)(ViewState["TitleFormat"] ?? "dd MMMM"); }
            set
            {
                // Null, empty and the default pattern clear the key; any other pattern is checked
                // before it is stored.
                if (!string.IsNullOrEmpty(value) && value != "dd MMMM")
                {
                    try
                    {
                        // Formatting the current time with the pattern is only a check: an invalid
                        // pattern throws here, before the assignment below, so the stored format
                        // stays unchanged.
                        string test = DateTime.Now.ToString(value);
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }

                    ViewState["TitleFormat"] = value;
                    OnViewChanged(ChangeSources.Layout, UpdateKind.Any);
                }
                else
                {
                    ViewState.Remove("TitleFormat");
                }
            }
        }

        [Description("The height of the day names header.")]
        [NotifyParentProperty(true)]
        [DefaultValue(typeof(Unit), "")]
        public Unit DayNamesHeaderHeight
        {
            // An absent key reads as Unit.Empty.
            get
            {
                object o = ViewState["DayNamesHeaderHeight"];
                return (o == null) ? Unit.Empty : (Unit)o;
            }
            set
            {
                // Both an empty Unit and a value of -1 remove the key; any other value must be 0
                // or more, or an ArgumentException is thrown.
                if (!value.IsEmpty && value.Value != -1)
                {
                    if (value.Value < 0)
                        throw new ArgumentException("DayNamesHeaderHeight must be 0 or higher");

                    ViewState["DayNamesHeaderHeight"] = value;
                    OnViewChanged(ChangeSources.Layout, UpdateKind.Any);
                }
                else
                    ViewState.Remove("DayNamesHeaderHeight");
            }
        }

        #endregion

        /// <summary>
        /// Taken from the owning Calendar's Date with the time of day removed.
        /// </summary>
        internal DateTime StartDate
        {
            get
            {
                return Calendar.Date.Date;
            }
        }

        /// <summary>
        /// Taken from the Calendar's EndDate, also cut to midnight.
        /// </summary>
        internal DateTime EndDate
        {
            get
            {
                return Calendar.EndDate.Date;
            }
        }

        /// <summary>
        /// Shared handler for every child style and for DaySettings; any change inside them is
        /// reported as a layout change of kind Common.
        /// </summary>
        private void OnStyleChanged(object sender, EventArgs e)
        {
            OnViewChanged(ChangeSources.Layout, UpdateKind.Common);
        }

        /// <summary>
        /// Forwards the update type and cell types carried by the cell-settings event to
        /// OnViewChanged.
        /// </summary>
        private void OnCellSettingsChanged(object sender, CellSettingsChangedEventArgs e)
        {
            OnViewChanged(e.UpdateType, e.CellTypes);
        }

        /// <summary>
        /// A null state does nothing, not even the base load. Otherwise the bag is restored first,
        /// because the child states are read out of it afterwards.
        /// </summary>
        public override void LoadViewState(object savedState)
        {
            if (savedState != null)
            {
                base.LoadViewState(savedState);
                ((IStateManager)ViewState).LoadViewState(savedState);

                // Reading each property creates its child if needed, so a saved child state always
                // has an instance to load into.
                if (ViewState["Style"] != null)
                    ((IStateManager)Style).LoadViewState(ViewState["Style"]);

                if (ViewState["MainHeaderStyle"] != null)
                    ((IStateManager)MainHeaderStyle).LoadViewState(ViewState["MainHeaderStyle"]);

                if (ViewState["DayNamesHeaderStyle"] != null)
                    ((IStateManager)DayNamesHeaderStyle).LoadViewState(ViewState["DayNamesHeaderStyle"]);

                if (ViewState["EvenMonthsFillColor"] != null)
                    ((IStateManager)EvenMonthsFillColor).LoadViewState(ViewState["EvenMonthsFillColor"]);

                if (ViewState["OddMonthsFillColor"] != null)
                    ((IStateManager)OddMonthsFillColor).LoadViewState(ViewState["OddMonthsFillColor"]);

                if (ViewState["DaySettings"] != null)
                    DaySettings.LoadViewState(ViewState["DaySettings"]);
            }
        }

        public override object SaveViewState()
        {
            // Saving runs in two steps: each existing child's state is written into this object's
            // own bag under its property name, then the bag itself is saved. LoadViewState reads
            // the same keys back.
            object baseState = base.SaveViewState();

            // A child that was never created has its key removed, so a stale entry from an earlier
            // load is not saved again.
            if (_commonStyle != null)
                ViewState["Style"] = ((IStateManager)_commonStyle).SaveViewState();
            else
                ViewState.Remove("Style");

            if (_mainHeaderStyle != null)
                ViewState["MainHeaderStyle"] = ((IStateManager)_mainHeaderStyle).SaveViewState();
            else
                ViewState.Remove("MainHeaderStyle");

            if (_dayNamesHeaderStyle != null)
                ViewState["DayNamesHeaderStyle"] = ((IStateManager)_dayNamesHeaderStyle).SaveViewState();
            else
                ViewState.Remove("DayNamesHeaderStyle");

            if (_evenMonthsFillColor != null)
                ViewState["EvenMonthsFillColor"] = ((IStateManager)_evenMonthsFillColor).SaveViewState();
            else
                ViewState.Remove("EvenMonthsFillColor");

            if (_oddMonthsFillColor != null)
                ViewState["OddMonthsFillColor"] = ((IStateManager)_oddMonthsFillColor).SaveViewState();
            else
                ViewState.Remove("OddMonthsFillColor");

            // DaySettings saves through its own SaveViewState method, not through the
            // IStateManager cast used for the styles.
            if (daySettings != null)
                ViewState["DaySettings"] = daySettings.SaveViewState();

            // The returned object is the saved bag alone; it already carries the child states
            // stored above.
            object result = ((IStateManager)ViewState).SaveViewState();
            return result;
        }

        /// <summary>
        /// Only children that already exist are switched to tracking here. Children created later
        /// start tracking in their getters, where IsTrackingViewState is checked.
        /// </summary>
        public override void TrackViewState()
        {
            if (_commonStyle != null)
                ((IStateManager)_commonStyle).TrackViewState();

            if (_mainHeaderStyle != null)
                ((IStateManager)_mainHeaderStyle).TrackViewState();

            if (_dayNamesHeaderStyle != null)
                ((IStateManager)_dayNamesHeaderStyle).TrackViewState();

            if (_evenMonthsFillColor != null)
                ((IStateManager)_evenMonthsFillColor).TrackViewState();

            if (_oddMonthsFillColor != null)
                ((IStateManager)_oddMonthsFillColor).TrackViewState();

            if (daySettings != null)
                ((IStateManager)daySettings).TrackViewState();
            
            // Base tracking runs after the children are switched over.
            base.TrackViewState();
        }

	}
}
