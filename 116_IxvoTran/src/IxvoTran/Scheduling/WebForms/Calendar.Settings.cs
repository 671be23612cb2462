using System;
using System.Web;
using System.Globalization;
using System.Web.UI;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Web.UI.Design.WebControls;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WebForms.Design;
using System.Drawing.Imaging;
using System.Web.UI.HtmlControls;
using System.Text;
using System.ComponentModel.Design;
using Converters;
namespace IxvoTran.Scheduling.WebForms;

/// <summary>
/// Lets users view and edit calendar and scheduling data.
/// </summary>
public partial class Calendar : WebControl, IScriptControl, IPostBackDataHandler, IPostBackEventHandler
{
    /// <summary>
    /// Specifies whether users are allowed to edit items interactively.
    /// </summary>
    [Category("Behavior")]
    [DefaultValue(true)]
    [NotifyParentProperty(true)]
    [Description("Specifies whether users are allowed to edit items interactively.")]
    public bool AllowInplaceEdit
    {
        get
        {
            // An unset key means the default, so a missing entry reads as true; only false is ever
            // stored.
            if (ViewState["AllowInplaceEdit"] == null)
                return true;
            return (bool)ViewState["AllowInplaceEdit"];
        }
        set
        {
            // Setting the default removes the key instead of storing true, which keeps the saved
            // page state smaller and makes the getter fall back to true.
            if (value)
                ViewState.Remove("AllowInplaceEdit");
            else
                ViewState["AllowInplaceEdit"] = value;
        }
    }

    /// <summary>
    /// Specifies how to format and display contact names in the timetable header.
    /// </summary>
    [DefaultValue("F M L")]
    [Description("Specifies how to format and display contact names in the timetable header.")]
    [NotifyParentProperty(true)]
    public string ContactNameFormat
    {
        get
        {
            if (ViewState["ContactNameFormat"] == null)
                return "F M L";
            return (string)ViewState["ContactNameFormat"];
        }
        set
        {
            // Null is rejected because the getter treats a missing key as the default "F M L", so
            // a stored null could never be told apart from the default.
            if (value == null)
                throw new ArgumentNullException(
                    "value", 
                    IxvoTran.Scheduling.Localization.StateMessages.GetString(
                        IxvoTran.Scheduling.Localization.Strings.ParameterCannotBeNull, 
                        new object[] { "value" }));

            // The default value is never stored; setting "F M L" clears the entry so the getter
            // returns the default again.
            if (value == "F M L")
                ViewState.Remove("ContactNameFormat");
            else
            {
                // Writing an equal value is skipped so the entry is not marked dirty and written
                // into the saved state again without need.
                if ((ViewState["ContactNameFormat"] as string) == value)
                    return;

                ViewState["ContactNameFormat"] = value;
            }
        }
    }

    /// <summary>
    /// The modifier key (Control, Alt or Shift) which when pressed allows
    /// users to interactively clone items.
    /// </summary>
    [NotifyParentProperty(true)]
    [DefaultValue(typeof(Keys), "Shift")]
    [Category("Misc")]
    [Editor(typeof(KeyModifierEditor), typeof(UITypeEditor))]
    [Description("The modifier key (Control, Alt or Shift) " +
        "which when pressed allows users to interactively clone items.")]
    public Keys ItemCloneKey
    {
        get
        {
            // With no entry the clone key is Shift, which matches the DefaultValue attribute; only
            // keys other than Shift are stored.
            if (ViewState["ItemCloneKey"] == null)
                return Keys.Shift;
            return (Keys)ViewState["ItemCloneKey"];
        }  
        set
        {
            // Shift is the default, so it is removed rather than stored; any other key, including
            // None, is kept in the saved state.
            if (value == Keys.Shift)
                ViewState.Remove("ItemCloneKey");
            else
                ViewState["ItemCloneKey"] = value;
        }
    }

    /// <summary>
    /// The modifier key (Control, Alt or Shift) which when pressed allows
    /// users to drag items between diferrent contacts, locations and tasks
    /// in a grouped view.
    /// </summary>
    [NotifyParentProperty(true)]
    [DefaultValue(typeof(Keys), "None")]
    [Category("Misc")]
    [Editor(typeof(KeyModifierEditor), typeof(UITypeEditor))]
    [Description("The modifier key (Control, Alt or Shift) " +
        "which when pressed allows users to drag items between diferrent contacts, locations and tasks in a grouped view.")]
    public Keys ItemChangeResourceKey
    {
        // This key is held in a field, not in ViewState, so a value set in code is not restored on
        // postback by this property.
        get => itemChangeResourceKey; 
	set
        {
            if (itemChangeResourceKey == value)
                return;

            itemChangeResourceKey = value;
        }
    }

    /// <summary>
    /// Indicates whether Items are written in the current ViewState.
    /// </summary>
    /// <remarks>
    /// Disabling this property does not disable the
    /// restoring of the property values in the ViewState.
    /// </remarks>
    [NotifyParentProperty(true)]
    [DefaultValue(true)]
    [Category("Behavior")]
    [Description("Indicates whether Items are written in the current ViewState.")]
    public bool EnableScheduleItemsState
    {
        // These flags only take effect once passed to the schedule through SetViewStatePersistence
        // in the Schedule property; changing one after the schedule has started tracking does not
        // update it.
        get => enableScheduleItemsState; 
        set => enableScheduleItemsState = value;
    }

    /// <summary>
    /// Indicates whether Contacts are written in the current ViewState.
    /// </summary>
    [NotifyParentProperty(true)]
    [DefaultValue(true)]
    [Category("Behavior")]
    [Description("Indicates whether Contacts are written in the current ViewState.")]
    public bool EnableScheduleContactsState
    {
        get => enableScheduleContactsState; 
        set => enableScheduleContactsState = value;
    }

    /// <summary>
    /// Indicates whether Locations are written in the current ViewState.
    /// </summary>
    /// <remarks>
    /// Disabling this property does not disable the
    /// restoring of the property values in the ViewState.
    /// </remarks>
    [NotifyParentProperty(true)]
    [DefaultValue(true)]
    [Category("Behavior")]
    [Description("Indicates whether Locations are written in the current ViewState.")]
    public bool EnableScheduleLocationsState
    {
        get => enableScheduleLocationsState; 
        set => enableScheduleLocationsState = value;
    }

    /// <summary>
    /// Indicates whether Tasks are written in the current ViewState.
    /// </summary>
    [NotifyParentProperty(true)]
    [DefaultValue(true)]
    [Category("Behavior")]
    [Description("Indicates whether Tasks are written in the current ViewState.")]
    public bool EnableScheduleTasksState
    {
        get => enableScheduleTasksState; 
        set => enableScheduleTasksState = value;
    }

    /// <summary>
    /// Indicates whether Resources are written in the current ViewState. 
    /// </summary>
    /// <remarks>
    /// Disabling this property does not disable the
    /// restoring of the property values in the ViewState.
    /// </remarks>
    [NotifyParentProperty(true)]
    [DefaultValue(true)]
    [Category("Behavior")]
    [Description("Indicates whether Resources are written in the current ViewState.")]
    public bool EnableScheduleResourcesState
    {
        get => enableScheduleResourcesState; 
        set => enableScheduleResourcesState = value;
    }

    /// <summary>
    /// Indicates whether ViewSettings are written in the current ViewState.
    /// </summary>
    /// <remarks>
    /// Disabling this property does not disable the
    /// restoring of the property values in the ViewState.
    /// </remarks>
    [NotifyParentProperty(true)]
    [DefaultValue(true)]
    [Category("Behavior")]
    [Description("Indicates whether ViewSettings are written in the current ViewState.")]
    public bool EnableViewSettingsState
    {
        get => enableViewSettingsState; 
        set => enableViewSettingsState = value;
    }

    /// <summary>
    /// Gets a value indicating the font properties associated with the object.
    /// </summary>
    /// <value></value>
    /// <returns>A <see cref="T:System.Web.UI.WebControls.FontInfo"/> that represents the font associated with the object.</returns>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override FontInfo Font => base.Font;

    /// <summary>
    /// Gets or sets the foreground color (typically the color of the text) of the control.
    /// </summary>
    /// <value></value>
    /// <returns>One of the <see cref="P:System.Web.UI.WebControls.WebControl.ForeColor"/> values. The default is <see cref="F:System.Drawing.Color.Empty"/>.</returns>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Color ForeColor
    {
        get => base.ForeColor;
        set => base.ForeColor = value;
    }

    /// <summary>
    /// Gets or sets the background color of the Web control.
    /// </summary>
    /// <value></value>
    /// <returns>One of the <see cref="P:System.Drawing.Color"/> values. The default is <see cref="F:System.Drawing.Color.Empty"/>.</returns>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Color BackColor
    {
        get => base.BackColor;
        set => base.BackColor = value;
    }

    /// <summary>
    /// Gets or sets the border color of the Web control.
    /// </summary>
    /// <value></value>
    /// <returns>One of the Color values. The default is <see cref="F:System.Drawing.Color.Empty"/>.</returns>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Color BorderColor
    {
        get => base.BorderColor;
        set => base.BorderColor = value;
    }

    /// <summary>
    /// Gets or sets the border style of the Web control.
    /// </summary>
    /// <value></value>
    /// <returns>One of the <see cref="P:System.Web.UI.WebControls.WebControl.BorderStyle"/> values. The default is <see cref="F:System.Web.UI.WebControls.BorderStyle.NotSet"/>.</returns>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override BorderStyle BorderStyle
    {
        get => base.BorderStyle;
        set => base.BorderStyle = value;
    }

    /// <summary>
    /// Gets or sets the width of the border of the Web control.
    /// </summary>
    /// <value></value>
    /// <returns>The width of the border of the Web control.</returns>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Unit BorderWidth { get => base.BorderWidth; set => base.BorderWidth = value; }

    /// <summary>
    /// Gets the <see cref="Schedule"/> object defining the
    /// ViewState and other settings.
    /// </summary>
    /// <remarks>
    /// When this property is set to a valid object, the items,
    /// tasks, resources and locations from that schedule will
    /// be available in the schedule view. This is especially
    /// convenient when the same data needs to be shown in two
    /// calendar controls on different pages, or when the data
    /// needs to be generated in data access logic.
    /// </remarks>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Schedule Schedule
    {
        get
        {
            // The schedule is created on first access, so this getter never returns null.
            if (_schedule == null)
                _schedule = new Schedule();

            // Persistence flags are applied once, when the control tracks state but the schedule
            // does not yet; after that later flag changes are not pushed through here.
            if (IsTrackingViewState && !_schedule.IsTrackingViewState)
                _schedule.SetViewStatePersistence(EnableScheduleContactsState, EnableScheduleItemsState, EnableScheduleLocationsState, EnableScheduleResourcesState, EnableScheduleTasksState);

            return _schedule;
        }
        set
        {
            // A null schedule is rejected so the getter's lazy creation stays the only way to get
            // a fresh empty schedule.
            if (value == null)
                throw new ArgumentNullException("value");

            // Assigning the same instance again does nothing, so its persistence settings are not
            // reapplied.
            if (_schedule != value)
            {
                _schedule = value;
                // A schedule set before tracking starts gets its flags later, from the getter, on
                // first access after tracking begins.
                if (IsTrackingViewState)
                    _schedule.SetViewStatePersistence(EnableScheduleContactsState, EnableScheduleItemsState, EnableScheduleLocationsState, EnableScheduleResourcesState, EnableScheduleTasksState);
            }
        }
    }

    internal CellSettings CellSettings
    {
        get
        {
            // Views without their own cell settings, such as MonthRange, Timetable and
            // ResourceView, fall back to the month day settings.
            switch (CurrentView)
            {
                case CalendarView.SingleMonth:
                    return MonthSettings.DaySettings;
                case CalendarView.List:
                    return ListViewSettings.CellSettings;
                case CalendarView.WeekRange:
                    return WeekRangeSettings.DaySettings;
                default:
                    return MonthSettings.DaySettings;
            }
        }
    }

    /// <summary>
    /// Appearance settings for a month in the SingleMonth and MonthRange views.
    /// </summary>
    /// <remarks>
    /// The appearance settings are shared by all months in the SingleMonth
    /// and MonthRange views.The header of the month can be rendered with
    /// standard HTML tags (DIV, SPAN etc.), by including ASP.NET controls 
    /// in it or by applying a template.</remarks>
    [Category("Appearance")]
    [Description("Appearance settings for a month in the SingleMonth and MonthRange views.")]
    [NotifyParentProperty(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [PersistenceMode(PersistenceMode.InnerProperty)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public MonthSettings MonthSettings
    {
        get
        {
            if (_monthSettings == null)
                _monthSettings = new MonthSettings(this);

            // Once the control tracks state, the child starts tracking on first access, so changes
            // made after that point are saved in its state.
            if (IsTrackingViewState)
                if (!_monthSettings.IsTrackingViewState)
                    _monthSettings.TrackViewState();

            return _monthSettings;
        }
    }

    private bool ShouldSerializeMonthSettings()
    {
        return MonthSettings.ShouldSerialize();
    }

    private void ResetMonthSettings()
    {
        MonthSettings.Reset();
    }
    
    /// <summary>
    /// Appearance settings for the MonthRange view.
    /// </summary>
    [NotifyParentProperty(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Category("Appearance")]
    [Description("Appearance settings for the MonthRange view.")]
    [PersistenceMode(PersistenceMode.InnerProperty)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public MonthRangeSettings MonthRangeSettings
    {
        get
        {
            if (_monthRangeSettings == null)
                _monthRangeSettings = new MonthRangeSettings(this);

            if (IsTrackingViewState)
                if (!_monthRangeSettings.IsTrackingViewState)
                    _monthRangeSettings.TrackViewState();

            return _monthRangeSettings;
        }
    }

    private bool ShouldSerializeMonthRangeSettings()
    {
        return MonthRangeSettings.ShouldSerialize();
    }

    private void ResetMonthRangeSettings()
    {
        MonthRangeSettings.Reset();
    }

    /// <summary>
    /// Appearance settings for the WeekRange view.
    /// </summary>
    [Category("Appearance")]
    [Description("Appearance settings for the WeekRange view.")]
    [NotifyParentProperty(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [PersistenceMode(PersistenceMode.InnerProperty)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public WeekRangeSettings WeekRangeSettings
    {
        get
        {
            if (_weekRangeSettings == null)
                _weekRangeSettings = new WeekRangeSettings(this);

            if (IsTrackingViewState)
                if (!_weekRangeSettings.IsTrackingViewState)
                    _weekRangeSettings.TrackViewState();

            return _weekRangeSettings;
        }
    }

    private bool ShouldSerializeWeekRangeSettings()
    {
        return WeekRangeSettings.ShouldSerialize();
    }

    private void ResetWeekRangeSettings()
    {
        WeekRangeSettings.Reset();
    }


    /// <summary>
    /// The appearance settings for the List view.
    /// </summary>
    [Category("Appearance")]
    [Description("The appearance settings for the List view.")]
    [NotifyParentProperty(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [PersistenceMode(PersistenceMode.InnerProperty)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public ListViewSettings ListViewSettings
    {
        get
        {
            if (_listViewSettings == null)
                _listViewSettings = new ListViewSettings(this);

            if (IsTrackingViewState)
                if (!_listViewSettings.IsTrackingViewState)
                    _listViewSettings.TrackViewState();

            return _listViewSettings;
        }
    }

    private bool ShouldSerializeListViewSettings()
    {
        return ListViewSettings.ShouldSerialize();
    }

    private void ResetListViewSettings()
    {
        ListViewSettings.Reset();
    }

    /// <summary>
    /// Appearance settings for the Timetable view.
    /// </summary>
    /// <remarks>
    /// The appearance settings are shared by all timetables in the Timetable view.
    /// The header of the timetable can be rendered with standard HTML tags (DIV, SPAN etc.),
    /// by including ASP.NET controls in it or by applying a template.</remarks>
    [Category("Appearance")]
    [Description("Appearance settings for the Timetable view.")]
    [NotifyParentProperty(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [PersistenceMode(PersistenceMode.InnerProperty)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [RefreshProperties(RefreshProperties.Repaint)]
    public TimetableSettings TimetableSettings
    {
        get
        {
            if (_timetableSettings == null)
                _timetableSettings = new TimetableSettings(this);

            // Unlike the other settings getters, this calls TrackViewState on every access while
            // the control is tracking, without first checking whether it already tracks.
            if (IsTrackingViewState)
                _timetableSettings.TrackViewState();

            return _timetableSettings;
        }
    }

    private bool ShouldSerializeTimetableSettings()
    {
        return TimetableSettings.ShouldSerialize();
    }

    private void ResetTimetableSettings()
    {
        TimetableSettings.Reset();
    }
    
    /// <summary>
    /// The appearance settings for the Resource view.
    /// </summary>
    [Category("Appearance")]
    [Description("The appearance settings for the Resource view.")]
    [NotifyParentProperty(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [PersistenceMode(PersistenceMode.InnerProperty)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public ResourceViewSettings ResourceViewSettings
    {
        get
        {
            if (_resourceViewSettings == null)
                _resourceViewSettings = new ResourceViewSettings(this);

            if (IsTrackingViewState)
                if (!_resourceViewSettings.IsTrackingViewState)
                    _resourceViewSettings.TrackViewState();

            return _resourceViewSettings;
        }
    }

    private bool ShouldSerializeResourceViewSettings()
    {
        return ResourceViewSettings.ShouldSerialize();
    }

    private void ResetResourceViewSettings()
    {
        ResourceViewSettings.Reset();
    }

    /// <summary>
    /// Appearance settings for the schedule items in all views.
    /// </summary>
    [Category("Appearance")]
    [Description("General settings for the appearance of schedule items in all views.")]
    [NotifyParentProperty(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [PersistenceMode(PersistenceMode.InnerProperty)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [RefreshProperties(RefreshProperties.Repaint)]
    public ItemSettings ItemSettings
    {
        get
        {
            if (_itemSettings == null)
                _itemSettings = new ItemSettings(this);

            // The call goes through IStateManager, and like the timetable settings it runs on
            // every access while tracking, with no prior check.
            if (IsTrackingViewState)
                ((IStateManager)_itemSettings).TrackViewState();

            return _itemSettings;
        }
    }

    private bool ShouldSerializeItemSettings()
    {
        return ItemSettings.ShouldSerialize();
    }

    private void ResetItemSettings()
    {
        ItemSettings.Reset();
    }

    /// <summary>
    /// Settings used to customize various UI controls within the calendar.
    /// </summary>
    [Category("Appearance")]
    [Description("Settings used to customize various UI controls within the calendar.")]
    [NotifyParentProperty(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [PersistenceMode(PersistenceMode.InnerProperty)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public LocalizationInfo LocalizationInfo
    {
        get
        {
            // Lazily created so the getter never returns null; a null assigned through the setter
            // is replaced by a new instance on the next read.
            if (_localizationInfo == null)
                _localizationInfo = new LocalizationInfo();

            if (IsTrackingViewState)
                if (!_localizationInfo.IsTrackingViewState)
                    _localizationInfo.TrackViewState();

            return _localizationInfo;
        }
        set => _localizationInfo = value;
    }

    private bool ShouldSerializeLocalizationInfo()
    {
        return LocalizationInfo.ShouldSerialize();
    }

    /// <summary>
    /// Gets or sets the width of the Web server control.
    /// </summary>
    /// <value></value>
    /// <returns>The <see cref="P:System.Web.UI.WebControls.WebControl.Width"/> of the control.
    /// The default value is <see cref="F:System.Web.UI.WebControls.Unit.Empty"/>, which is equal to
    /// <see cref="F:System.Web.UI.WebControls.Unit.Pixel"/>.</returns>
    ///<exception cref="T:System.ArgumentException">The property is set to a negative value. </exception>
    [Description("The width of the control.")]
    [DefaultValue(typeof(Unit), "400px")]
    public override Unit Width { get => base.Width; set => base.Width = value; }

    /// <summary>
    /// Gets or sets the height of the Web server control.
    /// </summary>
    /// <value></value>
    /// <returns>The <see cref="P:System.Web.UI.WebControls.WebControl.Height"/> of the control in pixels.
    /// The default value is <see cref="F:System.Web.UI.WebControls.Unit.Empty"/>, which is equal to
    /// <see cref="F:System.Web.UI.WebControls.Unit.Pixel"/>.</returns>
    /// <exception cref="T:System.ArgumentException">The property is set to a value less than -1 pixel. </exception>
    [Description("The height of the control.")]
    [DefaultValue(typeof(Unit), "300px")]
    public override Unit Height { get => base.Height; set => base.Height = value; }

    /// <summary>
    /// The hidden field name includes ClientID, so several calendars on one page each get their own
    /// field.
    /// </summary>
    internal string PostDataField => "_calendar$" + ClientID + "_ClickProcessed";

    /// <summary>
    /// Gets the value of the HtmlTextWriterTag for the control.
    /// </summary>
    /// <value></value>
    /// <returns>One of the <see cref="T:System.Web.UI.HtmlTextWriterTag"/> values.</returns>
    protected override HtmlTextWriterTag TagKey => HtmlTextWriterTag.Div;

    /// <summary>
    /// Renders the HTML opening tag of the control to the specified writer.
    /// </summary>
    /// <param name="writer">A <see cref="T:System.Web.UI.HtmlTextWriter"/> that represents the output stream to render HTML content on the client.</param>
    protected override void AddAttributesToRender(HtmlTextWriter writer)
    {
        base.AddAttributesToRender(writer);
        // Each view gets its own CSS class so the theme stylesheet can style it; a view not listed
        // gives an empty class, and a user CssClass then starts with a space.
        string class_name = "";
        switch (CurrentView)
        {
            case CalendarView.SingleMonth:
                class_name = "mfs_sm_cal";
                break;
            case CalendarView.MonthRange:
                class_name = "mfs_mr_cal";
                break;
            case CalendarView.Timetable:
                class_name = "mfs_tt_cal";
                break;
            case CalendarView.WeekRange:
                class_name = "mfs_wr_cal";
                break;
            case CalendarView.List:
                class_name = "mfs_lv_cal";
                break;
            case CalendarView.ResourceView:
                class_name = "mfs_rv_cal";
                break;
        }

        // The user CssClass is added after the view class, so both are in the one class attribute
        // written below.
        if (!string.IsNullOrEmpty(CssClass))
            class_name += " " + CssClass;
        
        writer.AddAttribute(HtmlTextWriterAttribute.Class, class_name);
    }

    /// <summary>
    /// Called when the page is rendered on the client.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnPreRender(EventArgs e)
    {
        // A ScriptManager must be on the page because the control registers itself as a script
        // control; without one an HttpException with a localized message is thrown.
        _sm = ScriptManager.GetCurrent(Page);

        if (_sm == null)
            throw new HttpException(Scheduling.Localization.StateMessages.GetString(Scheduling.Localization.Strings.AddScriptManager));
		
        _sm.RegisterScriptControl(this);

        // In design mode no stylesheet is added and no page header is needed.
        if (!DesignMode)
        {

        // The theme stylesheet goes into the page head, so the head must run on the server;
        // otherwise a NullReferenceException explains the requirement.
        if (Page.Header != null)
        {
            HtmlLink link;
            // Each branch links the embedded stylesheet resource for its theme; an unknown theme
            // falls back to the Standard stylesheet.
            switch (Theme)
            {
                case ThemeType.Standard:
                    link = new HtmlLink();
                    link.Href = Page.ClientScript.GetWebResourceUrl(GetType(),
                    "IxvoTran.Scheduling.WebForms.Resources.Standard.Scheduling.css");
                    link.Attributes.Add("type", "text/css");
                    link.Attributes.Add("rel", "stylesheet");
                    Page.Header.Controls.Add(link);
                    break;
                case ThemeType.Vista:
                    link = new HtmlLink();
                    link.Href = Page.ClientScript.GetWebResourceUrl(GetType(),
                    "IxvoTran.Scheduling.WebForms.Resources.Vista.Scheduling.css");
                    link.Attributes.Add("type", "text/css");
                    link.Attributes.Add("rel", "stylesheet");
                    Page.Header.Controls.Add(link);
                    break;
                case ThemeType.Silver:
                    link = new HtmlLink();
                    link.Href = Page.ClientScript.GetWebResourceUrl(GetType(),
                    "IxvoTran.Scheduling.WebForms.Resources.Silver.Scheduling.css");
                    link.Attributes.Add("type", "text/css");
                    link.Attributes.Add("rel", "stylesheet");
                    Page.Header.Controls.Add(link);
                    break;
                case ThemeType.Lila:
                    link = new HtmlLink();
                    link.Href = Page.ClientScript.GetWebResourceUrl(GetType(),
                    "IxvoTran.Scheduling.WebForms.Resources.Lila.Scheduling.css");
                    link.Attributes.Add("type", "text/css");
                    link.Attributes.Add("rel", "stylesheet");
                    Page.Header.Controls.Add(link);
                    break;
                case ThemeType.Windows2003:
                    link = new HtmlLink();
                    link.Href = Page.ClientScript.GetWebResourceUrl(GetType(),
                    "IxvoTran.Scheduling.WebForms.Resources.Windows2003.Scheduling.css");
                    link.Attributes.Add("type", "text/css");
                    link.Attributes.Add("rel", "stylesheet");
                    Page.Header.Controls.Add(link);
                    break;
                default:
                    link = new HtmlLink();
                    link.Href = Page.ClientScript.GetWebResourceUrl(GetType(),
                    "IxvoTran.Scheduling.WebForms.Resources.Standard.Scheduling.css");
                    link.Attributes.Add("type", "text/css");
                    link.Attributes.Add("rel", "stylesheet");
                    Page.Header.Controls.Add(link);
                    break;
            }

        }
        else
        {
            throw new NullReferenceException("Cannot use Calendar unless page has a <head runat=\"server\">");	
        }
        }

        // Web extensions are added before the base pre-render runs.
        InjectWebExtensions();
        base.OnPreRender(e);

        // The hidden field is registered on every request so its value is posted back under
        // PostDataField.
        Page.ClientScript.RegisterHiddenField(PostDataField, "");
        // This asks the page to call the postback data handler for this control even when no
        // posted field has its UniqueID.
        Page.RegisterRequiresPostBack(this);
    }
}
