/*
 * Holds a calendar web control's list-view appearance and layout settings and keeps them in
 * ASP.NET view state across postbacks. Scalar options live directly in the inherited ViewState
 * bag, and their setters remove the key when given a default or the -1 sentinel, so mostly
 * explicit values are stored. Style-like sub-objects are created lazily by their getters, hooked
 * to OnStyleChanged or OnCellSettingsChanged, and enrolled in state tracking if tracking has
 * already begun. Changes end in OnViewChanged with an update kind that says how much work the
 * change needs. SaveViewState folds each sub-object's state into the bag under its own key, and
 * LoadViewState reverses this after restoring the bag.
 */
using Converters;

namespace IxvoTran.Scheduling.WebForms
{
    using System;
    using System.Web.UI;
    using System.ComponentModel;
    using System.Web.UI.WebControls;
    using Style = IxvoTran.Scheduling.Style;
    using Orientation = IxvoTran.Scheduling.Orientation;


    /// <summary>
    /// Defines settings for the calendar's ListView appearance.
    /// </summary>
    public sealed class ListViewSettings : ViewSettings
    {
     
        /// <summary>
        /// Backing fields for the lazily created sub-objects. Each stays null until its property is
        /// first read, or until a fill color is assigned. SaveViewState and TrackViewState test for
        /// null to skip objects that were never touched.
        /// </summary>
        private Style _commonStyle;
        private HeaderStyle _mainHeaderStyle;
        private HeaderStyle _groupHeaderStyle;
        private ButtonsStyle _buttonStyle;
        private CssBackground _evenWeeksFillColor;
        private CssBackground _oddWeeksFillColor;
        private CellSettings cellSettings;


        /// <summary>
        /// Only passes the owning calendar to the base. No sub-object exists yet, so a fresh
        /// instance holds no state of its own.
        /// </summary>
        internal ListViewSettings(Calendar owner)
            : base(owner)
        { }


        /// <summary>
        /// Reports whether anything differs from the defaults, for designer serialization of the
        /// calendar markup. Each sub-object check goes through its property getter, so calling this
        /// creates every sub-object that did not exist yet.
        /// </summary>
        internal Boolean ShouldSerialize()
        {
            // Setters remove a key when given its default or -1, so a key that is present means
            // the value was set explicitly. Any present key, or any sub-object with content, makes
            // the result true.
            if (!ShouldSerializeCellSettings() &&
                !ShouldSerializeStyle() &&
                !ShouldSerializeMainHeaderStyle() &&
                !ShouldSerializeGroupHeaderStyle() &&
                !ShouldSerializeButtonStyle() &&
                !ShouldSerializeEvenWeeksFillColor() &&
                !ShouldSerializeOddWeeksFillColor() &&
                ViewState["CellSpacing"] == null &&
                ViewState["MaxItems"] == null &&
                ViewState["TitleFormat"] == null &&
                ViewState["CellUnits"] == null &&
                ViewState["ShowNavigationButtons"] == null &&
                ViewState["HeaderStyle"] == null &&
                ViewState["GroupHeaderSize"] == null &&
                ViewState["VisibleCells"] == null &&
                ViewState["NumberOfCells"] == null &&
                ViewState["MainHeaderSize"] == null &&
                ViewState["Orientation"] == null)
                return false;

            return true;
        }


        /// <summary>
        /// Returns every setting to its default. Sub-objects are reset in place rather than
        /// replaced, so their event handlers and tracking stay attached. The keyed scalars are
        /// dropped from the bag, which makes their getters fall back to defaults.
        /// </summary>
        internal void Reset()
        {
            ResetCellSettings();
            ResetStyle();
            ResetMainHeaderStyle();
            ResetGroupHeaderStyle();
            ResetButtonStyle();
            ResetEvenWeeksFillColor();
            ResetOddWeeksFillColor();
            // Removing keys directly bypasses the setters, so no validation and no OnViewChanged
            // call runs for these scalars.
            ViewState.Remove("CellSpacing");
            ViewState.Remove("MaxItems");
            ViewState.Remove("TitleFormat");
            ViewState.Remove("CellUnits");
            ViewState.Remove("ShowNavigationButtons");
            ViewState.Remove("HeaderStyle");
            ViewState.Remove("GroupHeaderSize");
            ViewState.Remove("VisibleCells");
            ViewState.Remove("NumberOfCells");
            ViewState.Remove("MainHeaderSize");
            ViewState.Remove("Orientation");
        }


        [
        PersistenceMode(
            PersistenceMode.InnerProperty),
        NotifyParentProperty(true),
        TypeConverter(
            typeof(ExpandableObjectConverter)),
        Description(
            "Appearance settings for cells.")
        ]
        public CellSettings CellSettings
        {
            get
            {
                // Created on first read with the calendar and the list-view cell kind. Its
                // ViewChanged event goes through OnCellSettingsChanged, so cell-level changes
                // reach the calendar with their own update details.
                if (cellSettings == null)
                {
                    cellSettings = new CellSettings(Calendar, CellKinds.ListViewCells);
                    cellSettings.ViewChanged += new EventHandler<CellSettingsChangedEventArgs>(OnCellSettingsChanged);

                    // If the page is already tracking state, the new object must track too;
                    // otherwise edits made to it now would be missing from the next SaveViewState.
                    if (IsTrackingViewState)
                        ((IStateManager)cellSettings).TrackViewState();

                    // Creating the object counts as a change, so even a first read asks for a
                    // render update.
                    OnViewChanged(ChangeSources.ListView, UpdateKind.Render);
                }

                return cellSettings;
            }
        }

        /// <summary>
        /// Goes through the getter, so it never sees null and creates the object if needed.
        /// </summary>
        private Boolean ShouldSerializeCellSettings()
        {
            return CellSettings.ShouldSerialize();
        }

        private void ResetCellSettings()
        {
            CellSettings.Reset();
        }


        [
        PersistenceMode(
            PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(
            DesignerSerializationVisibility.Content),
        NotifyParentProperty(true),
        Description(
            "The default appearance settings for the calendar.")
        ]
        public override Style Style
        {
            get
            {
                // Same lazy create, subscribe, track and notify steps as CellSettings. Any Changed
                // event from this style only asks for a render update, through OnStyleChanged.
                if (_commonStyle == null)
                {
                    _commonStyle = new Style();
                    _commonStyle.Changed += new EventHandler(OnStyleChanged);

                    if (IsTrackingViewState)
                        ((IStateManager)_commonStyle).TrackViewState();

                    OnViewChanged(ChangeSources.ListView, UpdateKind.Render);
                }

                return _commonStyle;
            }
        }

        private Boolean ShouldSerializeStyle()
        {
            return Style.ShouldSerialize();
        }

        private void ResetStyle()
        {
            Style.Reset();
        }


        [
        PersistenceMode(
            PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(
            DesignerSerializationVisibility.Content),
        NotifyParentProperty(true),
        Description(
            "The default appearance settings for the main header.")
        ]
        public HeaderStyle MainHeaderStyle
        {
            get
            {
                // Same lazy pattern as Style. The main and group header styles are separate
                // instances, so editing one leaves the other unchanged.
                if (_mainHeaderStyle == null)
                {
                    _mainHeaderStyle = new HeaderStyle();
                    _mainHeaderStyle.Changed += new EventHandler(OnStyleChanged);

                    if (IsTrackingViewState)
                        ((IStateManager)_mainHeaderStyle).TrackViewState();

                    OnViewChanged(ChangeSources.ListView, UpdateKind.Render);
                }

                return _mainHeaderStyle;
            }
        }

        private Boolean ShouldSerializeMainHeaderStyle()
        {
            return MainHeaderStyle.ShouldSerialize();
        }

        private void ResetMainHeaderStyle()
        {
            MainHeaderStyle.Reset();
        }


        [
        PersistenceMode(
            PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(
            DesignerSerializationVisibility.Content),
        DefaultValue((String)null),
        NotifyParentProperty(true),
        Description(
            "The default appearance settings for the group header.")
        ]
        public HeaderStyle GroupHeaderStyle
        {
            get
            {
                // Created lazily with the same steps as MainHeaderStyle, but as its own
                // HeaderStyle instance.
                if (_groupHeaderStyle == null)
                {
                    _groupHeaderStyle = new HeaderStyle();
                    _groupHeaderStyle.Changed += new EventHandler(OnStyleChanged);

                    if (IsTrackingViewState)
                        ((IStateManager)_groupHeaderStyle).TrackViewState();

                    OnViewChanged(ChangeSources.ListView, UpdateKind.Render);
                }

                return _groupHeaderStyle;
            }
        }

        private Boolean ShouldSerializeGroupHeaderStyle()
        {
            return GroupHeaderStyle.ShouldSerialize();
        }

        private void ResetGroupHeaderStyle()
        {
            GroupHeaderStyle.Reset();
        }


        [
        PersistenceMode(
            PersistenceMode.InnerProperty),
        NotifyParentProperty(true),
        Description(
            "The appearance settings for buttons in the List view.")
        ]
        public ButtonsStyle ButtonStyle
        {
            get
            {
                // Created lazily like the header styles; its edits also end in a render update.
                if (_buttonStyle == null)
                {
                    _buttonStyle = new ButtonsStyle();
                    _buttonStyle.Changed += new EventHandler(OnStyleChanged);

                    if (IsTrackingViewState)
                        ((IStateManager)_buttonStyle).TrackViewState();

                    OnViewChanged(ChangeSources.ListView, UpdateKind.Render);
                }

                return _buttonStyle;
            }
        }

        private Boolean ShouldSerializeButtonStyle()
        {
            return ButtonStyle.ShouldSerialize();
        }

        private void ResetButtonStyle()
        {
            ButtonStyle.Reset();
        }


        [
        PersistenceMode(
            PersistenceMode.Attribute),
        NotifyParentProperty(true),
        TypeConverter(
            typeof(ExpandableObjectConverter)),
        Description(
            "The color to fill the background of cells in even weeks."),
        DesignerSerializationVisibility(
            DesignerSerializationVisibility.Content)
        ]
        public CssBackground EvenWeeksFillColor
        {
            get
            {
                // Created lazily like the styles. Because this property also has a setter, a later
                // assignment can replace the instance the getter built.
                if (_evenWeeksFillColor == null)
                {
                    _evenWeeksFillColor = new CssBackground();
                    _evenWeeksFillColor.Changed += new EventHandler(OnStyleChanged);

                    if (IsTrackingViewState)
                        ((IStateManager)_evenWeeksFillColor).TrackViewState();

                    OnViewChanged(ChangeSources.ListView, UpdateKind.Render);
                }

                return _evenWeeksFillColor;
            }
            set
            {
                // Detaches the handler from the outgoing object first, so edits to a replaced
                // background no longer trigger view changes. Removing a freshly built delegate
                // works because delegates for the same target and method compare equal.
                if (_evenWeeksFillColor != null)
                    _evenWeeksFillColor.Changed -= new EventHandler(OnStyleChanged);
                _evenWeeksFillColor = value;
                // Null is accepted: the field becomes null, and the next read of the getter builds
                // a new default background.
                if (_evenWeeksFillColor != null)
                {
                    _evenWeeksFillColor.Changed += new EventHandler(OnStyleChanged);
                    // An assigned object is enrolled in tracking like a lazily created one, so its
                    // later edits are saved.
                    if (IsTrackingViewState)
                        ((IStateManager)_evenWeeksFillColor).TrackViewState();
                }
                // Assignment signals a Background update. Creating the object in the getter, or a
                // change to the object itself, raises a Render update instead.
                OnViewChanged(ChangeSources.ListView, UpdateKind.Background);
            }
        }

        private Boolean ShouldSerializeEvenWeeksFillColor()
        {
            return EvenWeeksFillColor.ShouldSerialize();
        }

        private void ResetEvenWeeksFillColor()
        {
            EvenWeeksFillColor.Reset();
        }


        [
        PersistenceMode(
            PersistenceMode.Attribute),
        TypeConverter(
            typeof(ExpandableObjectConverter)),
        NotifyParentProperty(true),
        Description(
            "The color to paint the background of cells in odd weeks."),
        DesignerSerializationVisibility(
            DesignerSerializationVisibility.Content)
        ]
        public CssBackground OddWeeksFillColor
        {
            get
            {
                if (_oddWeeksFillColor == null)
                {
                    _oddWeeksFillColor = new CssBackground();
                    _oddWeeksFillColor.Changed += new EventHandler(OnStyleChanged);

                    if (IsTrackingViewState)
                        ((IStateManager)_oddWeeksFillColor).TrackViewState();

                    OnViewChanged(ChangeSources.ListView, UpdateKind.Render);
                }

                return _oddWeeksFillColor;
            }
            set
            {
                // Same replacement steps as EvenWeeksFillColor: detach, store, reattach and track,
                // then a Background update.
                if (_oddWeeksFillColor != null)
                    _oddWeeksFillColor.Changed -= new EventHandler(OnStyleChanged);
                _oddWeeksFillColor = value;
                if (_oddWeeksFillColor != null)
                {
                    _oddWeeksFillColor.Changed += new EventHandler(OnStyleChanged);
                    if (IsTrackingViewState)
                        ((IStateManager)_oddWeeksFillColor).TrackViewState();
                }
                OnViewChanged(ChangeSources.ListView, UpdateKind.Background);
            }
        }


        private Boolean ShouldSerializeOddWeeksFillColor()
        {
            return OddWeeksFillColor.ShouldSerialize();
        }

        private void ResetOddWeeksFillColor()
        {
            OddWeeksFillColor.Reset();
        }


        [
        DefaultValue(0),
        Description(
            "The distance between adjacent cells."),
        NotifyParentProperty(true)
        ]
        public Int32 CellSpacing
        {
            get
            {
                return (Int32)(ViewState["CellSpacing"] ?? 0);
            }
            set
            {
                // -1 is the accepted sentinel for going back to the default, and any other
                // negative number throws. For example, -5 fails, while -1 and 0 both clear the
                // stored value.
                if ((value != -1) && (value < 0))
                    throw new ArgumentException(
                        "Invalid value: " + value.ToString() + ". Cell spacing must be greater or equal to 0.");

                // 0 equals the default, so it is removed rather than stored, and this raises no
                // OnViewChanged. A positive value such as 4 is stored and triggers an Initialize
                // update.
                if ((value == -1) || (value == 0))
                {
                    ViewState.Remove("CellSpacing");
                }
                else
                {
                    ViewState["CellSpacing"] = value;
                    OnViewChanged(ChangeSources.ListView, UpdateKind.Initialize);
                }
            }
        }


        [
        DefaultValue(0),
        Description(
            "The maximum number of items to display in a day cell."),
        NotifyParentProperty(true)
        ]
        public Int32 MaxItems
        {
            get
            {
                return (Int32)(ViewState["MaxItems"] ?? 0);
            }
            set
            {
                // The valid range is 0 to 20 plus the -1 sentinel. For example, 21 or -2 throw, 20
                // is stored, and 0 or -1 clear the key so the getter returns 0.
                if ((value != -1) && ((value < 0) || (value > 20)))
                    throw new ArgumentException(
                        "Invalid value: " + value.ToString() + ". MaxItems must be between 0 and 20.", "value");

                if ((value == -1) || (value == 0))
                {
                    ViewState.Remove("MaxItems");
                }
                else
                {
                    ViewState["MaxItems"] = value;
                    // A new item limit only asks for an Items update rather than Initialize.
                    OnViewChanged(ChangeSources.ListView, UpdateKind.Items);
                }
            }
        }


        [
        DefaultValue("ddd,<br />dd MMM"), 
        NotifyParentProperty(true),
        Description(
            "The format of text in cell titles.")
        ]
        public String TitleFormat
        {
            get
            {
                return (String)(ViewState["TitleFormat"] ?? "ddd,<br />dd MMM");
            }
            set
            {
                // Checks the format by applying it to the current time. A pattern that DateTime
                // formatting rejects throws, and the exception is rethrown before anything is
                // stored. A null value skips this check.
                if (value != null)
                    try
                    {
                        String test = DateTime.Now.ToString(value);
                    }
                    catch (Exception)
                    {
                        throw;
                    } 

                // Assigning exactly the default string removes the key. The comparison is ordinal
                // and case-sensitive, so only a differing format is stored and triggers
                // Initialize. A stored null still reads back as the default through the getter's
                // fallback.
                if ("ddd,<br />dd MMM" == value)
                {
                    ViewState.Remove("TitleFormat");
                }
                else
                {
                    ViewState["TitleFormat"] = value;
                    OnViewChanged(ChangeSources.ListView, UpdateKind.Initialize);
                }
            }
        }


        [
        DefaultValue(TimeUnit.Day),
        NotifyParentProperty(true),
        Description(
            "The resolution of the list view.")
        ]
        public TimeUnit CellUnits
        {
            get
            {
                return (TimeUnit)(ViewState["CellUnits"] ?? TimeUnit.Day);
            }
            set
            {
                // Unspecified is treated like the default Day and clears the key, so the getter
                // reports Day for both.
                if ((value == TimeUnit.Day) || (value == TimeUnit.Unspecified))
                {
                    ViewState.Remove("CellUnits");
                }
                else
                {
                    ViewState["CellUnits"] = value;
                    OnViewChanged(ChangeSources.ListView, UpdateKind.Initialize);
                }
            }
        }


        [
        DefaultValue(State.Disabled),
        NotifyParentProperty(true),
        Description(
            "Specifies whether navigation buttons are displayed.")
        ]
        public State ShowNavigationButtons
        {
            get
            {
                return (State)(ViewState["ShowNavigationButtons"] ?? State.Disabled);
            }
            set
            {
                // Unspecified and Disabled both clear the key, so the getter reports Disabled.
                // Only an explicit other state is stored and triggers Initialize.
                if ((value == State.Disabled) || (value == State.Unspecified))
                {
                    ViewState.Remove("ShowNavigationButtons");
                }
                else
                {
                    ViewState["ShowNavigationButtons"] = value;
                    OnViewChanged(ChangeSources.ListView, UpdateKind.Initialize);
                }
            }
        }


        [
        DefaultValue(ListViewHeaderStyles.Title),
        NotifyParentProperty(true),
        Description(
            "The appearance settings of the header.")
        ]
        public ListViewHeaderStyles HeaderStyle
        {
            get
            {
                return (ListViewHeaderStyles)(ViewState["HeaderStyle"] ?? ListViewHeaderStyles.Title);
            }
            set
            {
                // Unspecified is folded into the default Title, so both read back as Title.
                if ((value == ListViewHeaderStyles.Title) || (value == ListViewHeaderStyles.Unspecified))
                {
                    ViewState.Remove("HeaderStyle");
                }
                else
                {
                    ViewState["HeaderStyle"] = value;
                    OnViewChanged(ChangeSources.ListView, UpdateKind.Initialize);
                }
            }
        }


        [
        DefaultValue(typeof(Unit), ""),
        RefreshProperties(RefreshProperties.Repaint),
        Description(
            "The size of the group header, in Units."),
        NotifyParentProperty(true)
        ]
        public Unit GroupHeaderSize
        {
            get
            {
                // Returns Unit.Empty when no size has been stored.
                if (ViewState["GroupHeaderSize"] == null)
                    return Unit.Empty;

                return (Unit)ViewState["GroupHeaderSize"];
            }
            set
            {
                // Validation reads the numeric part of the unit whatever its type. A negative
                // pixel or percent size therefore throws unless it is exactly -1.
                if ((value.Value < 0) && (value.Value != -1))
                    throw new ArgumentException(
                        "Invalid value: " + value.ToString() + ". GroupHeaderSize must be greater or equal to 0.", "value");

                // An empty unit or -1 clears the key. Any other size, including 0, is stored and
                // triggers Initialize.
                if (value.IsEmpty || (value.Value == -1))
                {
                    ViewState.Remove("GroupHeaderSize");
                }
                else
                {
                    ViewState["GroupHeaderSize"] = value;
                    OnViewChanged(ChangeSources.ListView, UpdateKind.Initialize);
                }
            }
        }

      

        [
        DefaultValue(7),
        NotifyParentProperty(true),
        Description(
            "The number of cells to be visible at once.")
        ]
        public Int32 VisibleCells
        {
            get
            {
                return (Int32)(ViewState["VisibleCells"] ?? 7);
            }
            set
            {
                // Values below 1 throw, except the -1 sentinel. Unlike CellSpacing, the default 7
                // is not special: setting 7 stores it explicitly, which makes ShouldSerialize
                // return true, and only -1 clears the key.
                if ((value != -1) && (value < 1))
                    throw new ArgumentException("Invalid value: " + value.ToString() + ". VisibleCells must be greater than 1.");

                if (value == -1)
                {
                    ViewState.Remove("VisibleCells");
                }
                else
                {
                    ViewState["VisibleCells"] = value;
                    OnViewChanged(ChangeSources.ListView, UpdateKind.Initialize);
                }
            }
        }


        [
        DefaultValue(14),
        NotifyParentProperty(true),
        Description(
            "The total number of cells to display.")
        ]
        public Int32 NumberOfCells
        {
            get
            {
                return (Int32)(ViewState["NumberOfCells"] ?? 14);
            }
            set
            {
                // Same rule as VisibleCells: below 1 throws unless it is -1. Setting the default
                // 14 stores it, and only -1 clears the key.
                if ((value < 1) && (value != -1))
                    throw new ArgumentException(
                        "Invalid value: " + value.ToString() + ". NumberOfCells must be greater or equal to 1.", "value");

                if (value == -1)
                {
                    ViewState.Remove("NumberOfCells");
                }
                else
                {
                    ViewState["NumberOfCells"] = value;
                    OnViewChanged(ChangeSources.ListView, UpdateKind.Initialize);
                }
            }
        }

       
        [
        DefaultValue(typeof(Unit), ""),
        NotifyParentProperty(true),
        Description(
            "The size of the main header.")
        ]
        public Unit MainHeaderSize
        {
            get
            {
                return (Unit)(ViewState["MainHeaderSize"] ?? Unit.Empty);
            }
            set
            {
                // An empty unit skips the range check. Otherwise, a negative numeric part other
                // than -1 throws.
                if (!value.IsEmpty)
                    if ((value.Value < 0) && (value.Value != -1))
                        throw new ArgumentException(
                            "Invalid value: " + value.Value.ToString() + ". MainHeaderSize must be greater or equal to 0.", "value");

                // Only a numeric part of -1 removes the key. An empty unit reaches the else branch
                // and is stored, so the getter returns it and ShouldSerialize sees the key as set.
                if (value.Value == -1)
                {
                    ViewState.Remove("MainHeaderSize");
                }
                else
                {
                    ViewState["MainHeaderSize"] = value;
                    OnViewChanged(ChangeSources.ListView, UpdateKind.Initialize);
                }
            }
        }


        [
        DefaultValue(Orientation.Horizontal),
        NotifyParentProperty(true),
        Description(
            "The orientation of the view.")
        ]
        public Orientation Orientation
        {
            get
            {
                return (Orientation)(ViewState["Orientation"] ?? Orientation.Horizontal);
            }
            set
            {
                // Unspecified is folded into the default Horizontal and clears the key. Any other
                // orientation is stored and triggers Initialize.
                if ((value == Orientation.Horizontal) || (value == Orientation.Unspecified))
                {
                    ViewState.Remove("Orientation");
                }
                else
                {
                    ViewState["Orientation"] = value;
                    OnViewChanged(ChangeSources.ListView, UpdateKind.Initialize);
                }
            }
        }


        /// <summary>
        /// Shared handler for every style and background sub-object. Any appearance edit only needs
        /// a render update, not re-initialization.
        /// </summary>
        private void OnStyleChanged(object sender, EventArgs e)
        {
            OnViewChanged(ChangeSources.ListView, UpdateKind.Render);
        }

        /// <summary>
        /// Forwards the update type and cell types carried by the event straight to OnViewChanged.
        /// The cell settings therefore decide how much work their change needs.
        /// </summary>
        private void OnCellSettingsChanged(object sender, CellSettingsChangedEventArgs e)
        {
            OnViewChanged(e.UpdateType, e.CellTypes);
        }

    
        #region Implementation 

        /// <summary>
        /// Folds every sub-object's state into the ViewState bag under its field name, then saves
        /// the bag itself. The single returned object carries everything LoadViewState expects.
        /// </summary>
        public override object SaveViewState()
        {
            // A sub-object that was never created has its key removed, so state from an earlier
            // round trip does not linger in the bag and get restored later.
            if (_commonStyle != null)
                ViewState["_commonStyle"] = ((IStateManager)_commonStyle).SaveViewState();
            else
                ViewState.Remove("_commonStyle");

            if (_mainHeaderStyle != null)
                ViewState["_mainHeaderStyle"] = ((IStateManager)_mainHeaderStyle).SaveViewState();
            else
                ViewState.Remove("_mainHeaderStyle");

            if (_groupHeaderStyle != null)
                ViewState["_groupHeaderStyle"] = ((IStateManager)_groupHeaderStyle).SaveViewState();
            else
                ViewState.Remove("_groupHeaderStyle");

            if (cellSettings != null)
                ViewState["cellSettings"] = ((IStateManager)cellSettings).SaveViewState();
            else
                ViewState.Remove("cellSettings");

            if (_buttonStyle != null)
                ViewState["_buttonStyle"] = ((IStateManager)_buttonStyle).SaveViewState();
            else
                ViewState.Remove("_buttonStyle");

            if (_evenWeeksFillColor != null)
                ViewState["_evenWeeksFillColor"] = ((IStateManager)_evenWeeksFillColor).SaveViewState();
            else
                ViewState.Remove("_evenWeeksFillColor");

            if (_oddWeeksFillColor != null)
                ViewState["_oddWeeksFillColor"] = ((IStateManager)_oddWeeksFillColor).SaveViewState();
            else
                ViewState.Remove("_oddWeeksFillColor");

            Object state = base.SaveViewState();
            // The bag is saved last, so it includes the sub-object entries written above.
            return ((IStateManager)ViewState).SaveViewState();
        }

        public override void LoadViewState(object state)
        {
            // Null state means nothing was saved and leaves all settings untouched.
            if (state != null)
            {
                ((IStateManager)ViewState).LoadViewState(state);
                
                // The bag must be restored before the checks below, since they read the sub-object
                // states out of it. The base receives the same state object.
                base.LoadViewState(state);

                // Reads through the property rather than the field, so the sub-object is created
                // on demand if it has not been accessed on this request. That creation also raises
                // a render update.
                if (ViewState["_commonStyle"] != null)
                    ((IStateManager)Style).LoadViewState(ViewState["_commonStyle"]);

                if (ViewState["_mainHeaderStyle"] != null)
                    ((IStateManager)MainHeaderStyle).LoadViewState(ViewState["_mainHeaderStyle"]);

                if (ViewState["_groupHeaderStyle"] != null)
                    ((IStateManager)GroupHeaderStyle).LoadViewState(ViewState["_groupHeaderStyle"]);

                if (ViewState["cellSettings"] != null)
                    ((IStateManager)CellSettings).LoadViewState(ViewState["cellSettings"]);

                if (ViewState["_buttonStyle"] != null)
                    ((IStateManager)ButtonStyle).LoadViewState(ViewState["_buttonStyle"]);

                if (ViewState["_evenWeeksFillColor"] != null)
                    ((IStateManager)EvenWeeksFillColor).LoadViewState(ViewState["_evenWeeksFillColor"]);

                if (ViewState["_oddWeeksFillColor"] != null)
                    ((IStateManager)OddWeeksFillColor).LoadViewState(ViewState["_oddWeeksFillColor"]);

            }

        }

        /// <summary>
        /// Starts tracking only on sub-objects that already exist. Ones created later begin
        /// tracking in their getters when IsTrackingViewState is true.
        /// </summary>
        public override void TrackViewState()
        {
            if (_commonStyle != null)
                ((IStateManager)_commonStyle).TrackViewState();

            if (_mainHeaderStyle != null)
                ((IStateManager)_mainHeaderStyle).TrackViewState();

            if (_groupHeaderStyle != null)
                ((IStateManager)_groupHeaderStyle).TrackViewState();

            if (cellSettings != null)
                ((IStateManager)cellSettings).TrackViewState();

            if (_buttonStyle != null)
                ((IStateManager)_buttonStyle).TrackViewState();

            if (_evenWeeksFillColor != null)
                ((IStateManager)_evenWeeksFillColor).TrackViewState();

            if (_oddWeeksFillColor != null)
                ((IStateManager)_oddWeeksFillColor).TrackViewState();
 
            // Finally hands over to the base so its own tracking starts as well.
            base.TrackViewState();
        }

        #endregion /Implementation 
    }
}
