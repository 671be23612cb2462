using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.Globalization;
using Converters;

namespace IxvoTran.Scheduling.WebForms
{
	/// <summary>
	/// Contains settings applied to the Month view of the Calendar. Available for the
	/// server-side API only.
	/// </summary>
	/// <remarks>Available for the server-side API only.</remarks>
	/// <example>
	/// <code lang="CS">
	/// using System;
	/// using System.Web.UI;
	/// using System.Web.UI.WebControls;
	/// 
	/// using IxvoTran.Scheduling;
	/// using IxvoTran.Scheduling.WebForms;
	/// 
	/// public partial class _Default : System.Web.UI.Page 
	/// {
	///     protected void Page_Init(Object sender, EventArgs e)
	///     {
	///         // Display the Month view.
	///         Calendar1.CurrentView = CalendarView.Month;
	/// 
	///         // Make scheduled items span the entire cell to which they belong.
	///         Calendar1.MonthSettings.MaxItems = 0;
	///     
	///         // Display two full weeks before the current month starts and one
	///         // full week after the current month ends.
	///         Calendar1.MonthSettings.LeadingWeekCount = 2;
	///         Calendar1.MonthSettings.TrailingWeekCount = 1;
	/// 
	///         // Hide days from adjacent months.
	///         Calendar1.MonthSettings.ShowPaddingDays = State.Disabled;
	/// 
	///         // Show week header cells with week number in the form 'Week 41'.
	///         Calendar1.MonthSettings.WeekHeaderStyle = MonthWeekHeaderStyle.Numbers;
	///         Calendar1.MonthSettings.WeekHeaderFormat = "\"Week\" ww";
	///     }
	/// 
	///     protected void Page_Load(Object sender, EventArgs e)
	///     {
	///         if (!IsPostBack)
	///         {
	///             // Show the current day.
	///             Calendar1.Date = DateTime.Today;
	/// 
	///             // Add a scheduled item to demonstrate 'Leading' and 'Trailing' days.
	///             Item it = new IxvoTran.Scheduling.Item();
	///             it.Text = "An item.";
	///             it.StartTime = DateTime.Today.AddDays(-14);
	///             it.EndTime = DateTime.Today.AddDays(7);
	///             Calendar1.Items.Add(it);
	///         }
	///     }
	/// }
	/// </code>
	/// <code lang="VB">
	/// Imports Microsoft.VisualBasic
	/// Imports System
	/// Imports System.Web.UI
	/// Imports System.Web.UI.WebControls
	/// 
	/// Imports IxvoTran.Scheduling
	/// Imports IxvoTran.Scheduling.WebForms
	/// 
	/// Partial Public Class _Default
	///     Inherits System.Web.UI.Page
	///     
	///     Protected Sub Page_Init(ByVal sender As Object, ByVal e As EventArgs)
	///         ' Display the Month view.
	///         Calendar1.CurrentView = CalendarView.Month
	/// 
	///         ' Make scheduled items span the entire cell to which they belong.
	///         Calendar1.MonthSettings.MaxItems = 0
	///     
	///         ' Display two full weeks before the current month starts and one
	///         ' full week after the current month ends.
	///         Calendar1.MonthSettings.LeadingWeekCount = 2
	///         Calendar1.MonthSettings.TrailingWeekCount = 1
	///     
	///         ' Hide days from adjacent months.
	///         Calendar1.MonthSettings.ShowPaddingDays = State.Disabled
	/// 
	///         ' Show week header cells with week number in the form 'Week 41'.
	///         Calendar1.MonthSettings.WeekHeaderStyle = MonthWeekHeaderStyle.Number
	///         Calendar1.MonthSettings.WeekHeaderFormat = """Week"" ww"
	///     End Sub
	///     
	///     Protected Sub Page_Load(ByVal sender As Object, ByVal e As EventArgs)
	///         If Not IsPostBack Then
	///             ' Show the current day.
	///             Calendar1.Date = DateTime.Today
	/// 
	///             ' Add a scheduled item to demonstrate 'Leading' and 'Trailing' days.
	///             Dim it As IxvoTran.Scheduling.Item = new IxvoTran.Scheduling.Item()
	///             it.Text = "An item."
	///             it.StartTime = DateTime.Today.AddDays(-14)
	///             it.EndTime = DateTime.Today.AddDays(7)
	///             Calendar1.Items.Add(it)
	///         End If
	///     End Sub
	/// End Class
	/// </code>
	/// </example>
	/// <seealso cref="ViewSettings"/>
	public sealed class MonthSettings : ViewSettings
	{
	    
		#region Private Members

		private bool ShouldSerializeStyle()
		{
			return Style.ShouldSerialize();
		}
		private void ResetStyle()
		{
			Style.Reset();
		}

        internal MonthSettings(Calendar calendar)
            : base(calendar)
        {
        }
        /// <summary>
        /// True when any sub-style reports changes or any Partial key is present. Each setter
        /// removes its key when it gets a default value, so a present key means a non-default
        /// setting.
        /// </summary>
        internal bool ShouldSerialize()
        {
            if (this.ShouldSerializeStyle() == true) return true;
            if (this.ShouldSerializeMainHeaderStyle() == true) return true;
            if (this.ShouldSerializeDayNamesHeaderStyle() == true) return true;
            if (this.ShouldSerializeWeekNumbersHeaderStyle() == true) return true;
            if (this.ShouldSerializePaddingDaysStyle() == true) return true;
            if (this.ShouldSerializePaddingDaysHeaderStyle() == true) return true;
            if (this.ShouldSerializeButtonStyle() == true) return true;
            if (this.ShouldSerializeDaySettings() == true) return true;
            // This key list must match the keys the setters write and the ones Reset removes; a
            // key left out here would not be serialized.
            if (ViewState["PartialMainHeaderHeightKey"] != null) return true;
            if (ViewState["PartialDaySpacingKey"] != null) return true;
            if (ViewState["PartialHeaderStyleKey"] != null) return true;
            if (ViewState["PartialMaxItemsKey"] != null) return true;
            if (ViewState["PartialDayNamesHeaderKey"] != null) return true;
            if (ViewState["PartialDayOfWeekFormatKey"] != null) return true;
            if (ViewState["PartialTitleFormatKey"] != null) return true;
            if (ViewState["PartialDayNamesHeaderHeightKey"] != null) return true;
            if (ViewState["PartialShowPaddingItemsKey"] != null) return true;
            if (ViewState["PartialShowPaddingDaysKey"] != null) return true;
            if (ViewState["PartialHideTrailingWeeksKey"] != null) return true;
            if (ViewState["PartialWeekHeaderStyleKey"] != null) return true;
            if (ViewState["PartialWeekNumbersHeaderWidthKey"] != null) return true;
            if (ViewState["PartialHeaderSpacingKey"] != null) return true;
            if (ViewState["PartialLeadingWeekCountKey"] != null) return true;
            if (ViewState["PartialTrailingWeekCountKey"] != null) return true;
            if (ViewState["PartialWeekHeaderFormatKey"] != null) return true;
            return false;
        }

        /// <summary>
        /// Resetting a sub-style goes through its getter, so a style that was never created is
        /// created here, which raises a Style invalidation.
        /// </summary>
        internal void Reset()
        {
            this.ResetStyle();
            this.ResetMainHeaderStyle();
            this.ResetDayNamesHeaderStyle();
            this.ResetWeekNumbersHeaderStyle();
            this.ResetPaddingDaysStyle();
            this.ResetPaddingDaysHeaderStyle();
            this.ResetButtonStyle();
            this.ResetDaySettings();
            // Keys are removed directly, so no Property invalidation is raised for these settings.
            ViewState.Remove("PartialMainHeaderHeightKey");
            ViewState.Remove("PartialDaySpacingKey");
            ViewState.Remove("PartialHeaderStyleKey");
            ViewState.Remove("PartialMaxItemsKey");
            ViewState.Remove("PartialDayNamesHeaderKey");
            ViewState.Remove("PartialDayOfWeekFormatKey");
            ViewState.Remove("PartialTitleFormatKey");
            ViewState.Remove("PartialDayNamesHeaderHeightKey");
            ViewState.Remove("PartialShowPaddingItemsKey");
            ViewState.Remove("PartialShowPaddingDaysKey");
            ViewState.Remove("PartialHideTrailingWeeksKey");
            ViewState.Remove("PartialWeekHeaderStyleKey");
            ViewState.Remove("PartialWeekNumbersHeaderWidthKey");
            ViewState.Remove("PartialHeaderSpacingKey");
            ViewState.Remove("PartialLeadingWeekCountKey");
            ViewState.Remove("PartialTrailingWeekCountKey");
            ViewState.Remove("PartialWeekHeaderFormatKey");
        }
		#endregion

		///<summary>
		///Gets the appearance settings of the calendar.
		///</summary>
		[
		PersistenceMode(PersistenceMode.InnerProperty),
		NotifyParentProperty(true),
		Description("Default appearance settings of the calendar."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public override Style Style
		{
			// Created lazily. A new style subscribes to Changed, starts tracking if tracking is
			// already on, and invalidates the layout once at creation.
			get
			{
				if (_commonStyle == null)
				{
					_commonStyle = new Style();
					_commonStyle.Changed += OnStyleChanged;
					// Without this, a style created after TrackViewState would not record its
					// changes, and those changes would be lost on postback.
					if (IsTrackingViewState)
					{
						((IStateManager)_commonStyle).TrackViewState();
					}
					OnViewChanged(ChangeSources.Layout, UpdateKind.Style);
				}
				return _commonStyle;
			}
		}
		private Style _commonStyle;

		///<summary>
		///Specifies the appearance settings of the main header.
		///</summary>
		[
		PersistenceMode(PersistenceMode.InnerProperty),
		NotifyParentProperty(true),
		Description("Default appearance settings of the main header."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public HeaderStyle MainHeaderStyle
		{
			get
			{
                if (_mainHeaderStyle == null)
                {
                    _mainHeaderStyle = new HeaderStyle();
                    _mainHeaderStyle.Changed += OnStyleChanged;
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)_mainHeaderStyle).TrackViewState();
                    }
                    OnViewChanged(ChangeSources.Layout, UpdateKind.Style);
                }
                return _mainHeaderStyle;
			}
		}
		private HeaderStyle _mainHeaderStyle;

        private bool ShouldSerializeMainHeaderStyle()
        {
            return MainHeaderStyle.ShouldSerialize();
        }

		private void ResetMainHeaderStyle()
		{
			MainHeaderStyle.Reset();
		}


		///<summary>
		///Specifies the appearance settings of the names of the days in the header.
		///</summary>
		[
		PersistenceMode(PersistenceMode.InnerProperty),
		NotifyParentProperty(true),
		Description("Default appearance settings of the day names header."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public HeaderStyle DayNamesHeaderStyle
		{
			get
			{
                if (_dayNamesHeaderStyle == null)
                {
                    _dayNamesHeaderStyle = new HeaderStyle();
                    _dayNamesHeaderStyle.Changed += OnStyleChanged;
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)_dayNamesHeaderStyle).TrackViewState();
                    }
                    OnViewChanged(ChangeSources.Layout, UpdateKind.Style);
                }
                return _dayNamesHeaderStyle;
			}
		}
		private HeaderStyle _dayNamesHeaderStyle;

        private bool ShouldSerializeDayNamesHeaderStyle()
        {
            return DayNamesHeaderStyle.ShouldSerialize();
        }

        private void ResetDayNamesHeaderStyle()
		{
			DayNamesHeaderStyle.Reset();
		}


		///<summary>
		///Specifies the appearance settings of the numbers of the weeks in the header.
		///</summary>
		[
		PersistenceMode(PersistenceMode.InnerProperty),
		NotifyParentProperty(true),
		Description("Default appearance settings of the week numbers header."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public HeaderStyle WeekNumbersHeaderStyle
		{
			get
			{
                if (_weekNumbersHeaderStyle == null)
                {
                    _weekNumbersHeaderStyle = new HeaderStyle();
                    _weekNumbersHeaderStyle.Changed += OnStyleChanged;
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)_weekNumbersHeaderStyle).TrackViewState();
                    }
                    OnViewChanged(ChangeSources.Layout, UpdateKind.Style);
                }
                return _weekNumbersHeaderStyle;
			}
		}
		private HeaderStyle _weekNumbersHeaderStyle;

        private bool ShouldSerializeWeekNumbersHeaderStyle()
        {
            return WeekNumbersHeaderStyle.ShouldSerialize();
        }
		private void ResetWeekNumbersHeaderStyle()
		{
			WeekNumbersHeaderStyle.Reset();
		}


		///<summary>
		///Specifies the appearance of the days from previous and next months.
		///</summary>
		[
		PersistenceMode(PersistenceMode.InnerProperty),
		NotifyParentProperty(true),
		Description("The appearance settings for the days from previous and next months, shown when the ShowPaddingDays property is enabled."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public Style PaddingDaysStyle
		{
			get
			{
				if (paddingDaysStyle == null)
				{
					paddingDaysStyle = new Style();
					paddingDaysStyle.Changed += OnStyleChanged;
					if (IsTrackingViewState)
					{
						((IStateManager)paddingDaysStyle).TrackViewState();
					}
					OnViewChanged(ChangeSources.Layout, UpdateKind.Style);
				}
				return paddingDaysStyle;
			}
		}
		private Style paddingDaysStyle;

        private bool ShouldSerializePaddingDaysStyle()
        {
            return PaddingDaysStyle.ShouldSerialize();
        }
		private void ResetPaddingDaysStyle()
		{
			PaddingDaysStyle.Reset();
		}

		///<summary>
		///Specifies the appearance of the headers of the days from previous and next months.
		///</summary>
		[
		PersistenceMode(PersistenceMode.InnerProperty),
		NotifyParentProperty(true),
		Description("The appearance settings for the headers of the days from previous and next months, shown when the ShowPaddingDays property is enabled."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public HeaderStyle PaddingDaysHeaderStyle
		{
			get
			{
				if (paddingDaysHeaderStyle == null)
				{
					paddingDaysHeaderStyle = new HeaderStyle();
					paddingDaysHeaderStyle.Changed += OnStyleChanged;
					if (IsTrackingViewState)
					{
						((IStateManager)paddingDaysHeaderStyle).TrackViewState();
					}
					OnViewChanged(ChangeSources.Layout, UpdateKind.Style);
				}
				return paddingDaysHeaderStyle;
			}
		}
		private HeaderStyle paddingDaysHeaderStyle;

        private bool ShouldSerializePaddingDaysHeaderStyle()
        {
            return PaddingDaysHeaderStyle.ShouldSerialize();
        }
		private void ResetPaddingDaysHeaderStyle()
		{
			PaddingDaysHeaderStyle.Reset();
		}
		///<summary>
		///Gets a ButtonsStyle attributes that can be used to set the appearance of the navigation buttons.
		///</summary>
		[
		PersistenceMode(PersistenceMode.InnerProperty),
		NotifyParentProperty(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Description("Appearance settings for the navigation buttons.")
		]
		public ButtonsStyle ButtonStyle
		{
			get
			{
                if (_buttonsStyle == null)
                {
                    _buttonsStyle = new ButtonsStyle();
                    _buttonsStyle.Changed += OnStyleChanged;
                    // This uses the IStateManager form of the tracking flag, while the other
                    // getters read IsTrackingViewState directly.
                    if (((IStateManager)this).IsTrackingViewState)
                    {
                        ((IStateManager)_buttonsStyle).TrackViewState();
                    }
                    OnViewChanged(ChangeSources.Layout, UpdateKind.Style);
                }
                return _buttonsStyle;
			}
		}
        private ButtonsStyle _buttonsStyle;

        private bool ShouldSerializeButtonStyle()
        {
            return ButtonStyle.ShouldSerialize();
        }

		private void ResetButtonStyle()
		{
			ButtonStyle.Reset();
		}


		///<summary>
		///Specifies the appearance settings of day cells.
		///</summary>
		[
		PersistenceMode(PersistenceMode.InnerProperty),
		NotifyParentProperty(true),
		Description("Appearance settings for day cells."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))
        ]
		public CellSettings DaySettings
		{
			get
			{
				if (daySettings == null)
				{
                    // Day cells are built for the owning calendar with CellKinds.Day. A change is
                    // raised through SettingsChanged, which is handled by the same Style
                    // invalidation as the other styles.
                    daySettings = new CellSettings(this.Calendar, CellKinds.Day);
					daySettings.SettingsChanged += OnStyleChanged;
					if (IsTrackingViewState)
					{
						((IStateManager)daySettings).TrackViewState();
					}
					OnViewChanged(ChangeSources.Layout, UpdateKind.Style);
				}
				return daySettings;
			}
		}
		private CellSettings daySettings;

        private bool ShouldSerializeDaySettings()
        {
            return DaySettings.ShouldSerialize();
        }
		private void ResetDaySettings()
		{
			DaySettings.Reset();
		}


		///<summary>
		///Specifies the height of the main header. Relevant only for the Month view.
		///</summary>
		///<remarks>Set the MainHeaderHeight to Unit.Empty if the height should not be explicitly set
        ///in the user's application.</remarks>
		[
		NotifyParentProperty(true),
		DefaultValue(typeof(Unit), ""),
		Description("The height of the main header.")
		]
		public Unit MainHeaderHeight
		{
			get
			{
				object headerHeight = ViewState["PartialMainHeaderHeightKey"];
				return (headerHeight != null) ? (Unit)headerHeight : Unit.Empty;
			}
			set
			{
				// -1 clears the stored height. Any other negative value throws, and zero or a
				// positive size is stored.
				if (value.Value != -1)
                {
                    if (value.Value < 0)
                        throw new System.ArgumentException("Main Header height cannot be negative.");
                }
                else
                {
                    // Clearing returns without calling Invalidate, so no redraw is requested when
                    // the height goes back to empty.
                    ViewState.Remove("PartialMainHeaderHeightKey");
                    return;
                }
				ViewState["PartialMainHeaderHeightKey"] = value;
				OnViewChanged(ChangeSources.Layout, UpdateKind.Property);
			}
		}


		///<summary>
		///Gets or sets the space between the day cells in the Month view.
		///</summary>
		[
		NotifyParentProperty(true),
		DefaultValue(0),
		Description("The space between adjacent days.")
		]
		public int DaySpacing
		{
			get
			{
				return (int)(ViewState["PartialDaySpacingKey"] ?? 0);
			}
			set
			{
				// Only -1 gets past the guard among negatives, and both -1 and 0 then clear the
				// stored value.
				if (value < -1) // '0' means unspecified.
					throw new ArgumentException("The day spacing value cannot be negative.");
				if ((value == -1) || (value == 0))
				{
					ViewState.Remove("PartialDaySpacingKey");
					return;
				}
				ViewState["PartialDaySpacingKey"] = value;
				OnViewChanged(ChangeSources.Layout, UpdateKind.Property);
			}
		}


		/// <summary>
		/// Specifies the appearance settings for the main header of the month.
		/// </summary>
		[
		NotifyParentProperty(true),
        DefaultValue(MonthHeaderStyles.Title | MonthHeaderStyles.MonthButtons),
        Editor(typeof(HeaderStylesEditor), typeof(UITypeEditor)),
		Description("Appearance settings for the month's header.")
		]
		public MonthHeaderStyles HeaderStyle
		{
			get
			{
                object headerStyle = ViewState["PartialHeaderStyleKey"];
                return (headerStyle != null) ? (MonthHeaderStyles)headerStyle :
                    MonthHeaderStyles.Title | MonthHeaderStyles.MonthButtons;
            }
			set
			{
                // Unspecified and the default flag pair both clear the key. Any other combination,
                // including Title alone, is stored.
                if ((value == MonthHeaderStyles.Unspecified) ||
                    (value == (MonthHeaderStyles.Title | MonthHeaderStyles.MonthButtons)))
                {
                    ViewState.Remove("PartialHeaderStyleKey");
                    return;
                }

                ViewState["PartialHeaderStyleKey"] = value;
				OnViewChanged(ChangeSources.Layout, UpdateKind.Property);
			}
		}

		///<summary>
		///Specifies the maximum number of scheduled items shown in a cell.
		///</summary>
		[
		NotifyParentProperty(true),
		DefaultValue(0),
		Description("The maximum number of items to display in a cell.")
		]
		public int MaxItems
		{
			get
			{
				object maxItems = ViewState["PartialMaxItemsKey"];
                return (maxItems != null) ? (int)maxItems : 0;
			}
			set
			{
				// -1 is the only value allowed past the upper-bound check as a clear marker.
				// Values above 20 throw, and other negatives are not rejected here.
				if (value != -1)
				{
                    if (value > 20)
                       throw new ArgumentException("The value " + value.ToString() + " is not valid for MaxItems", "value");
				}
				// Zero is also the default, so the key is removed and the getter falls back to 0.
				if ((value == -1) || (value == 0))  // '0' means unspecified.
				{
					ViewState.Remove("PartialMaxItemsKey");
					return;
				}
				ViewState["PartialMaxItemsKey"] = value;
				OnViewChanged(ChangeSources.Layout, UpdateKind.Property);
			}
		}


		///<summary>
		///Gets or sets whether the names of the days are shown in the header.
		///</summary>
		[
		NotifyParentProperty(true),
        DefaultValue(State.Enabled),
		Description("Specifies whether day names are displayed in the month's header.")
		]
		public State DayNamesHeader
		{
			get
			{
				object allowNames = ViewState["PartialDayNamesHeaderKey"];
                return (allowNames != null) ? (State)allowNames : State.Enabled;
			}
			set
			{
                // Unspecified is treated as the default, Enabled, so only a non-default state
                // takes up view state.
                if (value == State.Unspecified || value == State.Enabled)
				{
					ViewState.Remove("PartialDayNamesHeaderKey");
					return;
				}
				ViewState["PartialDayNamesHeaderKey"] = value;
				OnViewChanged(ChangeSources.Layout, UpdateKind.Property);
			}
		}

		///<summary>
		///Gets or sets the format of the string that indicates the day of the week.
		///</summary>
		///<remarks>You could set the <see cref="DayOfWeekFormat">DayOfWeekFormat</see> to
        ///Abbreviated, Full or FirstThreeCharacters.</remarks>
		[
		NotifyParentProperty(true),
		DefaultValue(DayOfWeekFormat.Abbreviated),
		Description("The format of the string that indicates the day of the week.")
		]
		public DayOfWeekFormat DayOfWeekFormat
		{
			get
			{
				object dayFormat = ViewState["PartialDayOfWeekFormatKey"];
                return (dayFormat != null) ? (DayOfWeekFormat)dayFormat : DayOfWeekFormat.Abbreviated;
			}
			set
			{
                // Unspecified and Abbreviated both leave no entry, and the getter then returns
                // Abbreviated.
                if (value == DayOfWeekFormat.Unspecified ||
					value == DayOfWeekFormat.Abbreviated)
				{
					ViewState.Remove("PartialDayOfWeekFormatKey");
					return;
				}
				ViewState["PartialDayOfWeekFormatKey"] = value;
				OnViewChanged(ChangeSources.Layout, UpdateKind.Property);
			}
		}

		///<summary>
		///Gets or sets the format of the string that indicates the year and the month.
		///</summary>
		[
		NotifyParentProperty(true),
		DefaultValue("MMMM, yyyy"),
		Description("The format of the string that shows the year.")
		]
		public string TitleFormat
		{
			get
			{
                return (string)(ViewState["PartialTitleFormatKey"] ?? "MMMM, yyyy");
			}
			set
			{
				// A null, empty or default format removes the key, so the getter returns "MMMM,
				// yyyy". Any other format is tried against DateTime.Now first, and one that makes
				// ToString throw is never stored.
				if (!string.IsNullOrEmpty(value) && value != "MMMM, yyyy")
				{
					// Invalid format string will cause this to throw an exception.
					try
					{
						// The result is unused; the call is made only so that it throws for a
						// format DateTime cannot apply.
						string s = DateTime.Now.ToString(value);
					}
					catch (Exception ex)
					{
						throw ex;
					}
				}
				else
				{
					ViewState.Remove("PartialTitleFormatKey");
					return;
				}
				ViewState["PartialTitleFormatKey"] = value;
				OnViewChanged(ChangeSources.Layout, UpdateKind.Property);
			}
		}

		///<summary>
		///Specifies the height of the day names header. Relevant only for the Month view.
		///</summary>
		///<remarks>Set the DayNamesHeaderHeight to Unit.Empty if the height should not be explicitly set
        ///in the user's application.</remarks>
		[
		NotifyParentProperty(true),
		DefaultValue(typeof(Unit), ""),
		Description("The height of the day names header.")
		]
		public Unit DayNamesHeaderHeight
		{
			get
			{
				object headerHeight = ViewState["PartialDayNamesHeaderHeightKey"];
                return (headerHeight != null) ? (Unit)headerHeight : Unit.Empty;
			}
			set
			{
				// An empty Unit and -1 both mean "not set" and skip the negative check; for
				// example Unit.Pixel(-5) throws while Unit.Empty clears the value.
				if (!value.IsEmpty && value.Value != -1 && value.Value < 0)
					throw new System.ArgumentException("Day Names Header height cannot be negative.");
				if ((value.IsEmpty) || (value.Value == -1))
				{
					ViewState.Remove("PartialDayNamesHeaderHeightKey");
					return;
				}
				ViewState["PartialDayNamesHeaderHeightKey"] = value;
				OnViewChanged(ChangeSources.Layout, UpdateKind.Property);
			}
		}


		///<summary>
		///Gets or sets whether to display items outside the current date range in the Month view.
		///</summary>
		/// <remarks>See the LeadingWeekCount and TrailingWeekCount properties for more information.</remarks>
		[
		DefaultValue(State.Enabled),
		NotifyParentProperty(true),
		Description("Specifies whether items are shown in padding days.")
		]
		public State ShowPaddingItems
		{
			get
			{
				object showItems = ViewState["PartialShowPaddingItemsKey"];
                return (showItems != null) ? (State)showItems : State.Enabled;
			}
			set
			{
				// Only Disabled is stored, because the default is Enabled; Unspecified and Enabled
				// both clear the key.
				if (value != State.Disabled)
				{
					ViewState.Remove("PartialShowPaddingItemsKey");
					return;
				}
				ViewState["PartialShowPaddingItemsKey"] = value;
				OnViewChanged(ChangeSources.Layout, UpdateKind.Property);
			}
		}

		///<summary>
		///Specifies whether days in weeks do not contain days from the current month should be shown.
		///</summary>
		[
        DefaultValue(State.Enabled),
		NotifyParentProperty(true),
		Description("Specifies whether days from the previous and next months at displayed so that the whole grid of day cells is filled.")
		]
		public State ShowPaddingDays
		{
			get
			{
				object showDays = ViewState["PartialShowPaddingDaysKey"];
                return (showDays != null) ? (State)showDays : State.Enabled;
			}
			set
			{
				// This follows the same rule as ShowPaddingItems: only Disabled is kept, and
				// anything else falls back to Enabled.
				if (value != State.Disabled)
				{
					ViewState.Remove("PartialShowPaddingDaysKey");
					return;
				}
				ViewState["PartialShowPaddingDaysKey"] = value;
				OnViewChanged(ChangeSources.Layout, UpdateKind.Property);
			}
		}

		///<summary>
		///Specifies whether to hide trailing weeks, which do not contains days from the current month.
		///</summary>
		[
		NotifyParentProperty(true),
        DefaultValue(State.Disabled),
		Description("Specifies whether to display trailing weeks, which do not contain days from the current month.")
		]
		public State HideTrailingWeeks
		{
			get
			{
				object hideWeeks = ViewState["PartialHideTrailingWeeksKey"];
                return (hideWeeks != null) ? (State)hideWeeks : State.Disabled;
			}
			set
			{
                // The default here is Disabled, so only Enabled is stored.
                if (value != State.Enabled)
				{
					ViewState.Remove("PartialHideTrailingWeeksKey");
					return;
				}
				ViewState["PartialHideTrailingWeeksKey"] = value;
				OnViewChanged(ChangeSources.Layout, UpdateKind.Property);
			}
		}

		///<summary>
		///Gets or sets the type of the header of each row.
		///</summary>
		[
		NotifyParentProperty(true),
		DefaultValue(MonthWeekHeaderStyle.None),
		Description("Appearance settings for the week header.")
		]
		public MonthWeekHeaderStyle WeekHeaderStyle
		{
			get
			{
				object weekHeaderView = ViewState["PartialWeekHeaderStyleKey"];
                return (weekHeaderView != null) ? (MonthWeekHeaderStyle)weekHeaderView :
                    MonthWeekHeaderStyle.None;
			}
			set
			{
                // Unspecified and None both clear the key, and the getter then returns None.
                if (value == MonthWeekHeaderStyle.Unspecified || value == MonthWeekHeaderStyle.None)
				{
					ViewState.Remove("PartialWeekHeaderStyleKey");
					return;
				}
				ViewState["PartialWeekHeaderStyleKey"] = value;
				OnViewChanged(ChangeSources.Layout, UpdateKind.Property);
			}
		}

		///<summary>
		///Gets or sets the width of the week header.
		///</summary>
		[
		NotifyParentProperty(true),
		DefaultValue(typeof(Unit), ""),
		Description("The width of the header, which displays week numbers.")
		]
		public Unit WeekNumbersHeaderWidth
		{
			get
			{
				object headerHeight = ViewState["PartialWeekNumbersHeaderWidthKey"];
                return (headerHeight != null) ? (Unit)headerHeight : Unit.Empty;
			}
			set
			{
				// This follows the same rule as DayNamesHeaderHeight: Empty or -1 clears the
				// width, other negatives throw, and zero or more is stored.
				if (!value.IsEmpty && value.Value != -1 && value.Value < 0)
					throw new System.ArgumentException("The value " + value.ToString() + " is not valid for WeekNumbersWidth", "value");
				if ((value.IsEmpty) || (value.Value == -1))
				{
					ViewState.Remove("PartialWeekNumbersHeaderWidthKey");
					return;
				}
				ViewState["PartialWeekNumbersHeaderWidthKey"] = value;
				OnViewChanged(ChangeSources.Layout, UpdateKind.Property);
			}
		}

		///<summary>
		///Specifies the space between the different headers.
		///</summary>
		[
		NotifyParentProperty(true),
		DefaultValue(0),
		Description("The space between headers.")
		]
		public int HeaderSpacing
		{
			get
			{
				object spacing = ViewState["PartialHeaderSpacingKey"];
                return (spacing != null) ? (int)spacing : 0;
			}
			set
			{
				// -1 clears the value; any other negative throws, and zero also clears since it
				// equals the default.
				if (value != -1)
				{
                    if (value < 0)
				    	throw new System.ArgumentException("The value " + value.ToString() + " is not valid for HeaderSpacing", "value");
                }
				if (value == 0 || value == -1)
				{
					ViewState.Remove("PartialHeaderSpacingKey");
					return;
				}
				ViewState["PartialHeaderSpacingKey"] = value;
				OnViewChanged(ChangeSources.Layout, UpdateKind.Property);
			}
		}

		///<summary>
		///Gets or sets the number of week rows displayed before the first week of the current month.
		///</summary>
		[
		NotifyParentProperty(true),
		DefaultValue(0),
		Description("The number of full weeks displayed from the previous month.")
		]
		public int LeadingWeekCount
		{
			get
			{
				return (int)(ViewState["PartialLeadingWeekCountKey"] ?? 0);
			}
			set
			{
				// The range is 0 to 5, and -1 means clear; 0 and -1 both leave no stored value.
				if (value != -1)
				{
                    if (value < 0 || value > 5)
                        throw new System.ArgumentException("The value " + value.ToString() + " is not valid for LeadingWeekCount");
                }

                if (value == 0 || value == -1)
                {
                    ViewState.Remove("PartialLeadingWeekCountKey");
                    return;
                }

                ViewState["PartialLeadingWeekCountKey"] = value;
                OnViewChanged(ChangeSources.Layout, UpdateKind.Property);
			}
		}

		///<summary>
		///Gets or sets the number of week rows displayed after the last week of the current month.
		///</summary>
		[
		NotifyParentProperty(true),
		DefaultValue(0),
		Description("The number of full weeks displayed from the next month.")
		]
		public int TrailingWeekCount
		{
			get
			{
				object trailing = ViewState["PartialTrailingWeekCountKey"];
				return (trailing != null) ? (int)trailing : 0;
			}
			set
			{
				// -3 is the "unspecified" marker for this property, unlike the -1 used elsewhere,
				// because -1 and -2 are accepted as stored values.
				if (value != -3)
				{
					// The accepted range is -2 to 5; for example -2 and 3 are stored, -3 clears
					// the value, and 6 or -4 throw.
					if (value < -2 || value > 5)
						throw new System.ArgumentException("The value " + value.ToString() + " is not valid for TrailingWeekCount");
				}

                // Zero is the default returned by the getter, so it is removed rather than stored;
                // this keeps ShouldSerialize false for a default setting.
                if (value == 0 || value == -3)  // '0' means unspecified.
                {
                    ViewState.Remove("PartialTrailingWeekCountKey");
                    return;
                }

                ViewState["PartialTrailingWeekCountKey"] = value;
                OnViewChanged(ChangeSources.Layout, UpdateKind.Property);
			}
		}

		///<summary>
		///Contains header text format as string. Default value is "%w".
		///</summary>
		[
		NotifyParentProperty(true),
		DefaultValue("%w"),
		Description("The format of the text displayed in the header.")
		]
		public string WeekHeaderFormat
		{
			get
			{
				object weekHeaderFormat = ViewState["PartialWeekHeaderFormatKey"];
				return (weekHeaderFormat != null) ? (string)weekHeaderFormat : "%w";
			}
			set
			{
                // Null, empty and "%w" all clear the key, so the getter never returns an empty
                // format.
                if (string.IsNullOrEmpty(value) || value == "%w")
				{
					ViewState.Remove("PartialWeekHeaderFormatKey");
					return;
				}
			    ViewState["PartialWeekHeaderFormatKey"] = value;
				OnViewChanged(ChangeSources.Layout, UpdateKind.Property);
			}
		}

        /// <summary>
        /// Any change to a sub-style invalidates the whole layout with the Style update kind.
        /// </summary>
        private void OnStyleChanged(object sender, EventArgs e)
        {
            OnViewChanged(ChangeSources.Layout, UpdateKind.Style);
        }

        /// <summary>
        /// Forwards the update type and cell types carried by the event.
        /// </summary>
        private void OnCellSettingsChanged(object sender, CellSettingsChangedEventArgs e)
        {
            OnViewChanged(e.UpdateType, e.CellTypes);
        }
        /// <summary>
        /// Restores the settings bag first, then feeds each saved sub-style state back into its
        /// object; touching a style getter here creates that style if it did not exist yet.
        /// </summary>
        public override void LoadViewState(Object savedState)
        {
            if (savedState != null)
            {
                // The base state is loaded from the same savedState object that the local
                // ViewState bag is loaded from, so both must agree on its shape.
                base.LoadViewState(savedState);
                ((IStateManager)ViewState).LoadViewState(savedState);
                // Each sub-style is only loaded when its key is present, so a style that was never
                // created on the previous request stays uncreated unless some other code asks for
                // it.
                if (ViewState["CommonStyleKey"] != null)
                    ((IStateManager)this.Style).LoadViewState(ViewState["CommonStyleKey"]);
                if (ViewState["MainHeaderStyleKey"] != null)
                    ((IStateManager)MainHeaderStyle).LoadViewState(ViewState["MainHeaderStyleKey"]);
                if (ViewState["DayNamesHeaderKey"] != null)
                    ((IStateManager)DayNamesHeaderStyle).LoadViewState(ViewState["DayNamesHeaderKey"]);
                if (ViewState["WeekNumbersHeaderKey"] != null)
                    ((IStateManager)WeekNumbersHeaderStyle).LoadViewState(ViewState["WeekNumbersHeaderKey"]);
                if (ViewState["PaddingDaysKey"] != null)
                    ((IStateManager)PaddingDaysStyle).LoadViewState(ViewState["PaddingDaysKey"]);
                if (ViewState["PaddingDaysHeaderKey"] != null)
                    ((IStateManager)PaddingDaysHeaderStyle).LoadViewState(ViewState["PaddingDaysHeaderKey"]);
                if (ViewState["ButtonsStyleKey"] != null)
                    ((IStateManager)ButtonStyle).LoadViewState(ViewState["ButtonsStyleKey"]);
                if (ViewState["DaySettingsKey"] != null)
                    ((IStateManager)DaySettings).LoadViewState(ViewState["DaySettingsKey"]);
            }
        }
        
		///<summary>
		/// Saves changes to the Web control's view state.
		///</summary>
		public override object SaveViewState()
		{
			// The value returned by the base call is discarded; only the local bag's saved state
			// is returned.
			base.SaveViewState();
			// A style that was never created has its key removed, so a stale entry from an earlier
			// save cannot be replayed on the next load.
			if (_commonStyle != null)
				ViewState["CommonStyleKey"] = ((IStateManager)_commonStyle).SaveViewState();
			else
				ViewState.Remove("CommonStyleKey");
            if (_mainHeaderStyle != null)
                ViewState["MainHeaderStyleKey"] = ((IStateManager)_mainHeaderStyle).SaveViewState();
			else
				ViewState.Remove("MainHeaderStyleKey");
            if (_dayNamesHeaderStyle != null)
                ViewState["DayNamesHeaderKey"] = ((IStateManager)_dayNamesHeaderStyle).SaveViewState();
			else
				ViewState.Remove("DayNamesHeaderKey");
            if (_weekNumbersHeaderStyle != null)
                ViewState["WeekNumbersHeaderKey"] = ((IStateManager)_weekNumbersHeaderStyle).SaveViewState();
			else
				ViewState.Remove("WeekNumbersHeaderKey");
            if (paddingDaysStyle != null)
                ViewState["PaddingDaysKey"] = ((IStateManager)paddingDaysStyle).SaveViewState();
			else
				ViewState.Remove("PaddingDaysKey");
            if (paddingDaysHeaderStyle != null)
                ViewState["PaddingDaysHeaderKey"] = ((IStateManager)paddingDaysHeaderStyle).SaveViewState();
			else
				ViewState.Remove("PaddingDaysHeaderKey");
            if (_buttonsStyle != null)
                ViewState["ButtonsStyleKey"] = ((IStateManager)_buttonsStyle).SaveViewState();
			else
				ViewState.Remove("ButtonsStyleKey");
			if (daySettings != null)
				ViewState["DaySettingsKey"] = ((IStateManager)daySettings).SaveViewState();
			else
				ViewState.Remove("DaySettingsKey");

			// This must come after all the sub-style keys are written, or the returned state would
			// miss them.
			return ((IStateManager)ViewState).SaveViewState();
		}

		///<summary>
		/// Causes ASP.NET to track changes to the settings' view state so they can 
		/// be stored in the object's ViewState property.
		///</summary>
		public override void TrackViewState()
		{
			if (_commonStyle != null)
			{
				((IStateManager)_commonStyle).TrackViewState();
			}
            if (_mainHeaderStyle != null)
            {
                ((IStateManager)_mainHeaderStyle).TrackViewState();
            }
            if (_dayNamesHeaderStyle != null)
            {
                ((IStateManager)_dayNamesHeaderStyle).TrackViewState();
            }
            if (_weekNumbersHeaderStyle != null)
            {
                ((IStateManager)_weekNumbersHeaderStyle).TrackViewState();
            }
            if (paddingDaysStyle != null)
            {
                ((IStateManager)paddingDaysStyle).TrackViewState();
            }
            if (paddingDaysHeaderStyle != null)
            {
                ((IStateManager)paddingDaysHeaderStyle).TrackViewState();
            }
            if (_buttonsStyle != null)
            {
                ((IStateManager)_buttonsStyle).TrackViewState();
            }
            if (daySettings != null)
			{
				((IStateManager)daySettings).TrackViewState();
			}

			// The base starts tracking last, after every created sub-style is already tracking.
			base.TrackViewState();
		}
	}
}
