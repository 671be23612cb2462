/*
 * Holds the appearance and layout settings of a multi-month calendar view. Every scalar setting
 * lives in the inherited ViewState under its own key, and three style objects are created lazily
 * as child state. Each setter validates its input, then removes the key when given the default or
 * the sentinel -1, so the getter falls back to its built-in default. Any other value is stored and
 * reported as a full layout change through OnViewChanged. ShouldSerialize and Reset work over the
 * same keys and styles. SaveViewState folds the styles' state and the calendar's MonthSettings
 * state into ViewState before saving it, and LoadViewState unpacks them after restoring ViewState.
 */
using System;
using System.Web;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Globalization;
using System.Drawing.Design;
using Converters;

namespace IxvoTran.Scheduling.WebForms
{
    /// <summary>
    /// The settings for MonthRange view.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class MonthRangeSettings : ViewSettings
    {
        #region Members

        /// <summary>
        /// Backing field for Style; it stays null until the getter is first read, and SaveViewState
        /// and TrackViewState skip it while it is null.
        /// </summary>
        private Style _commonStyle;

        #endregion

        #region Constructors

        /// <summary>
        /// Internal, so only code in this assembly creates these settings; the calendar goes to the
        /// base class, and SaveViewState and LoadViewState later reach its MonthSettings through
        /// the Calendar property.
        /// </summary>
        internal MonthRangeSettings(Calendar calendar)
            : base(calendar)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reports whether any setting differs from its default. A scalar counts only if its
        /// ViewState key exists, since setters remove the key for default values. Going through the
        /// style getters creates each missing style before asking it, and each creation also calls
        /// OnViewChanged.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return (ShouldSerializeStyle() ||
                    ShouldSerializeMainHeaderStyle() ||
                    ShouldSerializeButtonStyle() ||
                    ViewState["HeaderStyle"] != null ||
                    ViewState["MaxItems"] != null ||
                    ViewState["TitleFormat"] != null ||
                    ViewState["HeaderSpacing"] != null ||
                    ViewState["TitleSeparator"] != null ||
                    ViewState["VisibleRows"] != null ||
                    ViewState["HeaderHeight"] != null ||
                    ViewState["MonthsPerRow"] != null ||
                    ViewState["NumberOfMonths"] != null ||
                    ViewState["MonthSpacing"] != null);
        }

        /// <summary>
        /// Returns all settings to their defaults by resetting the three styles and removing each
        /// scalar key, after which every getter returns its built-in default. The keys are the same
        /// ones ShouldSerialize checks.
        /// </summary>
        internal void Reset()
        {
            ResetStyle();
            ResetMainHeaderStyle();
            ResetButtonStyle();
            ViewState.Remove("HeaderStyle");
            ViewState.Remove("MaxItems");
            ViewState.Remove("TitleFormat");
            ViewState.Remove("HeaderSpacing");
            ViewState.Remove("TitleSeparator");
            ViewState.Remove("VisibleRows");
            ViewState.Remove("HeaderHeight");
            ViewState.Remove("MonthsPerRow");
            ViewState.Remove("NumberOfMonths");
            ViewState.Remove("MonthSpacing");
        }

        #endregion

        #region Public Properties

        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("The default appearance settings for the calendar.")]
        public override Style Style
        {
            get
            {
                // Created on first read rather than in the constructor. The Changed subscription
                // lets later edits to the style be reported as layout changes. If tracking has
                // already started, the new style must start tracking too, or its changes would not
                // be captured by SaveViewState.
                if (_commonStyle == null)
                {
                    _commonStyle = new Style();
                    _commonStyle.Changed += new EventHandler(OnStyleChanged);
                    if (IsTrackingViewState)
                        ((IStateManager)_commonStyle).TrackViewState();

                    OnViewChanged(ChangeSources.LayoutChanged, UpdateKind.Default);
                }
                return _commonStyle;
            }
        }

        private bool ShouldSerializeStyle()
        {
            // Reading Style here creates it if needed, so this call never sees null.
            return Style.ShouldSerialize();
        }

        private void ResetStyle()
        {
            Style.Reset();
        }

        private HeaderStyle _mainHeaderStyle;

        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("The default appearance settings for the main header.")]
        public HeaderStyle MainHeaderStyle
        {
            get
            {
                // Same lazy pattern as Style: created, hooked to OnStyleChanged, and put into
                // tracking when the settings are already tracking.
                if (_mainHeaderStyle == null)
                {
                    _mainHeaderStyle = new HeaderStyle();
                    _mainHeaderStyle.Changed += new EventHandler(OnStyleChanged);
                    if (IsTrackingViewState)
                        ((IStateManager)_mainHeaderStyle).TrackViewState();

                    OnViewChanged(ChangeSources.LayoutChanged, UpdateKind.Default);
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

        private ButtonsStyle _buttonsStyle;

        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("The appearance settings for the navigation buttons.")]
        public ButtonsStyle ButtonStyle
        {
            get
            {
                // Same lazy pattern as Style and MainHeaderStyle, sharing the OnStyleChanged
                // handler.
                if (_buttonsStyle == null)
                {
                    _buttonsStyle = new ButtonsStyle();
                    _buttonsStyle.Changed += new EventHandler(OnStyleChanged);
                    if (IsTrackingViewState)
                        ((IStateManager)_buttonsStyle).TrackViewState();

                    OnViewChanged(ChangeSources.LayoutChanged, UpdateKind.Default);
                }
                return _buttonsStyle;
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

        [NotifyParentProperty(true)]
        [DefaultValue(MonthRangeHeaderStyles.Title | MonthRangeHeaderStyles.Buttons)]
        [Description("Appearance settings for the header.")]
        [Editor(typeof(HeaderStylesEditor), typeof(UITypeEditor))]
        public MonthRangeHeaderStyles HeaderStyle
        {
            get
            {
                // With no key stored, the combination Title | Buttons is the default.
                object val = ViewState["HeaderStyle"];

                return (val == null ? (MonthRangeHeaderStyles.Title | MonthRangeHeaderStyles.Buttons) : (MonthRangeHeaderStyles)val);
            }
            set
            {
                // Unspecified and the default combination both clear the key, so they read back as
                // Title | Buttons. Any other combination, for example Title alone, is stored and
                // forces a full layout update.
                if ((value == MonthRangeHeaderStyles.Unspecified) ||
                    (value == (MonthRangeHeaderStyles.Title | MonthRangeHeaderStyles.Buttons)))
                {
                    ViewState.Remove("HeaderStyle");
                }
                else
                {
                    ViewState["HeaderStyle"] = value;
                    OnViewChanged(ChangeSources.LayoutChanged, UpdateKind.Full);
                }
            }
        }

        [NotifyParentProperty(true)]
        [DefaultValue(0)]
        [Description("The maximum number of items to display in a cell.")]
        public int MaxItems
        {
            get
            {
                object val = ViewState["MaxItems"];
                // The cast unboxes the stored object; the setter only ever stores ints under this
                // key.
                return (int)(val == null ? 0 : val);
            }
            set
            {
                // Accepts -1 through 20. Both -1 and 0 clear the key and read back as 0. For
                // example, setting 5 stores 5, while setting 21 or -2 throws ArgumentException and
                // leaves the previous value in place.
                if ((value != -1) &&
                    ((value < 0) || (value > 20)))
                {
                    throw new System.ArgumentException("Value (" + value + ") must be one of -1, 0, 1, 2, ..., 19 or 20.", "value");
                }
                else if ((value == -1) || (value == 0))
                {
                    ViewState.Remove("MaxItems");
                }
                else
                {
                    ViewState["MaxItems"] = value;
                    OnViewChanged(ChangeSources.LayoutChanged, UpdateKind.Full);
                }
            }
        }

        [NotifyParentProperty(true)]
        [DefaultValue("MMMM, yyyy")]
        [Description("The format of the month's title.")]
        public string TitleFormat
        {
            get
            {
                object val = ViewState["TitleFormat"];
                return (string)(val == null ? "MMMM, yyyy" : val);
            }
            set
            {
                // A null or empty string clears the key, so the getter returns "MMMM, yyyy" rather
                // than an empty format.
                if (String.IsNullOrEmpty(value) || (value == "MMMM, yyyy"))
                {
                    ViewState.Remove("TitleFormat");
                }
                else
                {
                    // Formatting the current time with the pattern tests it before anything is
                    // stored. If ToString throws, for example a FormatException for a bad pattern,
                    // the exception leaves the setter and ViewState keeps its previous value.
                    try
                    {
                        string test = DateTime.Now.ToString(value);
                    }
                    catch (System.Exception e)
                    {
                        throw e;
                    }

                    ViewState["TitleFormat"] = value;
                    OnViewChanged(ChangeSources.LayoutChanged, UpdateKind.Full);
                }
            }
        }

        [NotifyParentProperty(true)]
        [DefaultValue(0)]
        [Description("The space between headers.")]
        public int HeaderSpacing
        {
            get
            {
                // The null-coalescing fallback gives 0 when the key is absent.
                return (int)(ViewState["HeaderSpacing"] ?? 0);
            }
            set
            {
                // -1 is let through as a reset marker, like 0; any other negative value throws.
                // For example, 8 is stored, while -3 raises ArgumentException.
                if ((value != -1) &&
                    (value < 0))
                {
                    throw new System.ArgumentException("Value (" + value + ") must be greater or equal to 0.", "value");
                }
                else if ((value == 0) || (value == -1))
                {
                    ViewState.Remove("HeaderSpacing");
                }
                else
                {
                    ViewState["HeaderSpacing"] = value;
                    OnViewChanged(ChangeSources.LayoutChanged, UpdateKind.Full);
                }
            }
        }

        [NotifyParentProperty(true)]
        [DefaultValue(" - ")]
        [Description("The string used as a separator in title text when more than one month is displayed.")]
        public string TitleSeparator
        {
            get
            {
                object val = ViewState["TitleSeparator"];
                return (string)(val == null ? " - " : val);
            }
            set
            {
                if (String.IsNullOrEmpty(value) || (value == " - "))
                {
                    ViewState.Remove("TitleSeparator");
                }
                else
                {
                    ViewState["TitleSeparator"] = value;
                    OnViewChanged(ChangeSources.LayoutChanged, UpdateKind.Full);
                }
            }
        }

        [NotifyParentProperty(true)]
        [DefaultValue(2)]
        [Description("The number of rows to display at the same time.")]
        public int VisibleRows
        {
            get
            {
                if (ViewState["VisibleRows"] == null)
                    return 2;
                return (int)ViewState["VisibleRows"];
            }
            set
            {
                // Values must be positive, with -1 allowed as the reset marker. -1 and 2 remove
                // the key, so 3 is stored while 2 reads back from the default.
                if ((value != -1) &&
                    (value <= 0))
                {
                    throw new System.ArgumentException("Value (" + value + ") must be greater than 0.", "value");
                }
                else if ((value == -1) || (value == 2))
                {
                    ViewState.Remove("VisibleRows");
                }
                else
                {
                    ViewState["VisibleRows"] = value;
                    OnViewChanged(ChangeSources.LayoutChanged, UpdateKind.Full);
                }
            }
        }

        [NotifyParentProperty(true)]
        [DefaultValue(typeof(Unit), "")]
        [Description("The height of the header.")]
        public Unit HeaderHeight
        {
            get
            {
                object val = ViewState["HeaderHeight"];
                return (Unit)(val == null ? Unit.Empty : val);
            }
            set
            {
                // Only the numeric Value is checked, not the unit type, so any Unit whose Value is
                // -1 clears the key whatever its type. For example, Unit.Pixel(30) is stored,
                // Unit.Pixel(-5) throws, and Unit.Empty clears.
                if (!value.IsEmpty &&
                    (value.Value != -1) &&
                    (value.Value < 0))
                {
                    throw new ArgumentException("HeaderHeight must be greater or equal to zero");
                }
                else if (value.IsEmpty || (value.Value == -1))
                {
                    ViewState.Remove("HeaderHeight");
                }
                else
                {
                    ViewState["HeaderHeight"] = value;
                    OnViewChanged(ChangeSources.LayoutChanged, UpdateKind.Full);
                }
            }
        }

        [DefaultValue(2)]
        [NotifyParentProperty(true)]
        [Description("The number of months to display in a single row.")]
        public int MonthsPerRow
        {
            get
            {
                object val = ViewState["MonthsPerRow"];
                return (int)(val == null ? 2 : val);
            }
            set
            {
                // Range 1 to 12, with -1 as the reset marker. For example, 3 is stored, while 13
                // or 0 throws; -1 and the default 2 clear the key.
                if ((value != -1) &&
                    ((value <= 0) || (value > 12)))
                {
                    throw new System.ArgumentException("Value (" + value + ") must be between 1 and 12.", "value");
                }
                else if ((value == -1) || (value == 2))
                {
                    ViewState.Remove("MonthsPerRow");
                }
                else
                {
                    ViewState["MonthsPerRow"] = value;
                    OnViewChanged(ChangeSources.LayoutChanged, UpdateKind.Full);
                }
            }
        }

        [DefaultValue(4)]
        [NotifyParentProperty(true)]
        [Description("The total number of months to display.")]
        public int NumberOfMonths
        {
            get
            {
                object val = ViewState["NumberOfMonths"];
                return (int)(val == null ? 4 : val);
            }
            set
            {
                // Range 1 to 60; -1 and the default 4 clear the key. With the defaults, 4 months
                // at 2 per row make two rows.
                if ((value != -1) &&
                    ((value <= 0) || (value > 60)))
                {
                    throw new System.ArgumentException("Value (" + value + ") must be between 1 and 60.", "value");
                }
                else if ((value == -1) || (value == 4))
                {
                    ViewState.Remove("NumberOfMonths");
                }
                else
                {
                    ViewState["NumberOfMonths"] = value;
                    OnViewChanged(ChangeSources.LayoutChanged, UpdateKind.Full);
                }
            }
        }

        [DefaultValue(0)]
        [NotifyParentProperty(true)]
        [Description("The space between the border of the calendar and its contents.")]
        public int MonthSpacing
        {
            get
            {
                return (int)(ViewState["MonthSpacing"] ?? 0);
            }
            set
            {
                // Same pattern as HeaderSpacing: negatives other than -1 throw, and -1 or 0 clear
                // the key so the getter returns 0.
                if ((value != -1) &&
                    (value < 0))
                {
                    throw new System.ArgumentException("Value (" + value + ") must be greater or equal to 0.", "value");
                }
                else if ((value == -1) || (value == 0))
                {
                    ViewState.Remove("MonthSpacing");
                }
                else
                {
                    ViewState["MonthSpacing"] = value;
                    OnViewChanged(ChangeSources.LayoutChanged, UpdateKind.Full);
                }
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Handler attached to all three styles when they are created. Any change to a style is
        /// reported as a layout change with the Default update kind, whereas the scalar setters ask
        /// for a Full update.
        /// </summary>
        void OnStyleChanged(object sender, EventArgs e)
        {
            OnViewChanged(ChangeSources.LayoutChanged, UpdateKind.Default);
        }

        #endregion

        #region ViewState

        /// <summary>
        /// Packs everything into one object. Each existing style's state and the calendar's
        /// MonthSettings state are written into ViewState under their own keys, and then ViewState
        /// itself is saved. A style that was never created has its key removed, so state from an
        /// earlier save is not carried along.
        /// </summary>
        public override object SaveViewState()
        {
            object baseState = base.SaveViewState();
            // Save the range settings state
            if (_commonStyle != null)
                ViewState["CommonStyle"] = ((IStateManager)_commonStyle).SaveViewState();
            else
                ViewState.Remove("CommonStyle");
            if (_mainHeaderStyle != null)
                ViewState["MainHeaderStyle"] = ((IStateManager)_mainHeaderStyle).SaveViewState();
            else
                ViewState.Remove("MainHeaderStyle");
            if (_buttonsStyle != null)
                ViewState["ButtonStyle"] = ((IStateManager)_buttonsStyle).SaveViewState();
            else
                ViewState.Remove("ButtonStyle");

            // Save the month settings state
            object monthSettingsState = Calendar.MonthSettings.SaveViewState();
            // A null result means MonthSettings has nothing to save, so the key is dropped rather
            // than stored as null.
            if (monthSettingsState != null)
                ViewState["MonthSettings"] = monthSettingsState;
            else
                ViewState.Remove("MonthSettings");

            // This returned object is what LoadViewState receives on the next request.
            return ((IStateManager)ViewState).SaveViewState();
        }

        /// <summary>
        /// Expects the object returned by SaveViewState; a null state changes nothing. ViewState
        /// must be loaded first, because the style and MonthSettings states are then read from its
        /// keys. Reading the style properties creates any missing style before loading state into
        /// it.
        /// </summary>
        public override void LoadViewState(object state)
        {
            if (state != null)
            {
                base.LoadViewState(state);
                ((IStateManager)ViewState).LoadViewState(state);
                // Load the range settings state
                if (ViewState["CommonStyle"] != null)
                    ((IStateManager)Style).LoadViewState(ViewState["CommonStyle"]);
                if (ViewState["MainHeaderStyle"] != null)
                    ((IStateManager)MainHeaderStyle).LoadViewState(ViewState["MainHeaderStyle"]);
                if (ViewState["ButtonStyle"] != null)
                    ((IStateManager)ButtonStyle).LoadViewState(ViewState["ButtonStyle"]);

                // Load the month settings state
                if (ViewState["MonthSettings"] != null)
                    Calendar.MonthSettings.LoadViewState(ViewState["MonthSettings"]);
            }
        }

        /// <summary>
        /// Starts tracking on styles that already exist. Styles created later are put into tracking
        /// by their getters whenever IsTrackingViewState is true.
        /// </summary>
        public override void TrackViewState()
        {
            if (_commonStyle != null)
                ((IStateManager)_commonStyle).TrackViewState();
            if (_mainHeaderStyle != null)
                ((IStateManager)_mainHeaderStyle).TrackViewState();
            if (_buttonsStyle != null)
                ((IStateManager)_buttonsStyle).TrackViewState();

            base.TrackViewState();
        }
        #endregion
    }
}
