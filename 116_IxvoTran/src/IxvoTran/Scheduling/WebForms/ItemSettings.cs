using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using IxvoTran.Scheduling.Localization;

namespace IxvoTran.Scheduling.WebForms
{
	/// <summary>
	/// Represents the item settings used by a <see cref="Calendar">Calendar</see> control.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ItemSettings : IStateManager
	{
		internal ItemSettings(Calendar calendar)
		{
			_calendar = calendar;
		}

		internal bool ShouldSerialize()
		{
			// True when any setting differs from its default, which lets the calendar omit the
			// whole block from markup when nothing was changed. EnableTags is not checked.
			return ShouldSerializeHeaderSize() ||
				ShouldSerializeItemsVisible() ||
				ShouldSerializeResizeBandSize() ||
				ShouldSerializeShowContinuationArrows() ||
				ShouldSerializeShowMoreItemsCue() ||
				ShouldSerializeShowRecurrenceExceptionIcons() ||
				ShouldSerializeShowRecurrenceIcons() ||
				ShouldSerializeShowReminderIcons() ||
				ShouldSerializeStyle() ||
				ShouldSerializeSize() ||
				ShouldSerializeCssClass() ||
				ShouldSerializeSpacing();
		}

		internal void Reset()
		{
			// Each reset goes through the property setter with its sentinel value, so the matching
			// view-state entry is removed.
			ResetHeaderSize();
			ResetItemsVisible();
			ResetResizeBandSize();
			ResetShowContinuationArrows();
			ResetShowMoreItemsCue();
			ResetShowRecurrenceExceptionIcons();
			ResetShowRecurrenceIcons();
			ResetShowReminderIcons();
			ResetStyle();
			ResetSize();
			ResetCssClass();
			ResetSpacing();
		}

		/// <summary>
		/// Changes to the style are forwarded as changes to these settings, so the calendar hears
		/// about both through a single event.
		/// </summary>
		private void OnStyleChanged(object sender, EventArgs e)
		{
			OnSettingsChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Raises the <see cref="SettingsChanged">SettingsChanged</see> event.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected virtual void OnSettingsChanged(EventArgs e)
		{
			if (SettingsChanged != null)
				SettingsChanged(this, e);
		}

		/// <summary>
		/// Fired when a property of the item settings has changed.
		/// </summary>
		public event EventHandler SettingsChanged;

		/// <summary>
		/// Gets the <see cref="ItemStyle">ItemStyle</see> for items which are not
		/// assigned an explicit style.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(null)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("The ItemStyle for items which are not assigned an explicit style.")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ItemStyle Style
		{
			get
			{
				// The style is created on first access and wired to raise SettingsChanged. If the
				// settings already track view state, the new style is made to track as well, so
				// its changes survive postbacks.
				if (_style == null)
				{
					_style = new ItemStyle();
					_style.Changed += new EventHandler(OnStyleChanged);
					if (IsTrackingViewState)
						((IStateManager)_style).TrackViewState();
				}

				return _style;
			}
		}

		/// <summary>
		/// Gets or sets the width or height of the item.
		/// </summary>
		[DefaultValue(17)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("The width or height of the item depending on whether items are arranged horizontally or vertically.")]
		public int Size
		{
			get
			{
				return (ViewState["Size"] == null) ? 17 : (int)ViewState["Size"];
			}
			set
			{
				// -1 is the reset sentinel and is allowed alongside zero and positives; any other
				// negative value throws.
				if (value < 0 && value != -1)
					throw new ArgumentException( String.Format(Strings.CannotBeSetToNegative, value, "Size",
						0), Strings.PropertyChangeFailed );
				else
				{
					// Storing only non-default values keeps view state small. Both 17 and -1 clear
					// the entry, so the getter reports 17 again. Note that only a stored value
					// raises SettingsChanged; going back to the default does not.
					if (value == 17 || value == -1)
						ViewState.Remove("Size");
					else
					{
						ViewState["Size"] = value;
						OnSettingsChanged(EventArgs.Empty);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the style sheet class rendered by the control.
		/// </summary>
		[Description("The name of the CSS class used for styling appointments whose CSS style is not explicitly specified.")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[CssClassProperty()]
		public string CssClass
		{
			get
			{
				return (ViewState["CssClass"] == null) ? String.Empty : ViewState["CssClass"].ToString();
			}
			set
			{
				if (string.IsNullOrEmpty(value))
					ViewState.Remove("CssClass");
				else
				{
					ViewState["CssClass"] = value;
					OnSettingsChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether to display a 'more items' link in a calendar
		/// cell which isn't big enough to contain all of its items.
		/// </summary>
		/// <remarks>
		/// 'More items' is displayed, when the size of the calendar item is
		/// bigger than the 'Size' property specifies. The 'Size' property
		/// refers to either the width or height of the calendar item,
		/// depending on the item layout. 
		/// </remarks>
		[NotifyParentProperty(true)]
		[DefaultValue(State.Enabled)]
		[Description("Specifies whether to display a 'more items' link in a calendar cell which isn't big enough to contain all of its items.")]
		public State ShowMoreItemsCue
		{
			get
			{
				return ( ViewState["ShowMoreItemsCue"] == null ) ? State.Enabled :
					(State)ViewState["ShowMoreItemsCue"];
			}
			set
			{
				// Only Disabled is stored. Enabled and Unspecified both clear the entry, so the
				// getter reports Enabled; Reset passes Unspecified for this reason.
				if(value != State.Disabled)
					ViewState.Remove("ShowMoreItemsCue");
				else
				{
					ViewState["ShowMoreItemsCue"] = value;
					OnSettingsChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether to draw arrows between segments of a multi-segment
		/// schedule item. The arrows indicates that the schedule item spans
		/// over multiple cells, even when some segments are not visible.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(State.Enabled)]
		[Description("Draws arrows between incomplete segments of a schedule item that spans over multiple cells.")]
		public State ShowContinuationArrows
		{
			get
			{
				return (ViewState["ShowContinuationArrows"] == null) ? State.Enabled :
					(State)ViewState["ShowContinuationArrows"];
			}
			set
			{
				if(value != State.Disabled)
					ViewState.Remove("ShowContinuationArrows");
				else
				{
					ViewState["ShowContinuationArrows"] = value;
					OnSettingsChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether to show scheduled items in the calendar.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(State.Enabled)]
		[Description("Specifies whether schedule items are displayed in the calendar.")]
		public State ItemsVisible
		{
			get
			{
				return (ViewState["ItemsVisible"] == null) ? State.Enabled :
					(State)ViewState["ItemsVisible"];
			}
			set
			{
				if(value != State.Disabled)
					ViewState.Remove("ItemsVisible");
				else
				{
					ViewState["ItemsVisible"] = value;
					OnSettingsChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether calendar items can contain tags in their headers.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(State.Disabled)]
		[Description("Specifies whether tags are allowed in the header text of the item.")]
		public State EnableTags
		{
			get
			{
				return (ViewState["EnableTags"] == null) ? State.Disabled :
					(State)ViewState["EnableTags"];
			}
			set
			{
				// Here the default is Disabled, so only Enabled is stored and every other value
				// clears the entry. EnableTags is not part of ShouldSerialize or Reset.
				if(value != State.Enabled)
					ViewState.Remove("EnableTags");
				else
				{
					ViewState["EnableTags"] = value;
					OnSettingsChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the width of the item's resize handle.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(5)]
		[Description("The width of the item's resize handle.")]
		public int ResizeBandSize
		{
			get
			{
				return (ViewState["ResizeBandSize"] == null) ? 5 :
					(int)ViewState["ResizeBandSize"];
			}
			set
			{
				if(value < 0 && value != -1)
					throw new ArgumentException( String.Format(Strings.CannotBeSetToNegative, value, "ResizeBandSize",
						"0"), Strings.PropertyChangeFailed );
				else
				{
					// 5 is the default and -1 the reset sentinel; either clears the entry so the
					// getter yields 5.
					if(value == 5 || value == -1)
						ViewState.Remove("ResizeBandSize");
					else
					{
						ViewState["ResizeBandSize"] = value;
						OnSettingsChanged(EventArgs.Empty);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the height of the item header for a non all day items.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(Unit), "20px")]
		[Description("The size of the item header for non-all day appointments. Used in Timetable view.")]
		public Unit HeaderSize
		{
			get
			{
				return ViewState["HeaderSize"] == null ? Unit.Pixel(20) : (Unit)ViewState["HeaderSize"];
			}
			set
			{
				// Only the numeric part is checked, so -1 in any unit counts as the reset
				// sentinel.
				if( value.Value < 0 && value.Value != -1 )
					throw new ArgumentException( String.Format(Strings.CannotBeSetToNegative , value , "HeaderSize",
						"0"), Strings.PropertyChangeFailed );
				else
				{
					// The default is removed only when both the number and the unit match: 20px is
					// dropped, while 20pt or 20% is stored as an explicit value.
					if(( value.Value == 20 && value.Type == UnitType.Pixel ) || value.Value == -1)
						ViewState.Remove("HeaderSize");
					else
					{
						ViewState["HeaderSize"] = value;
						OnSettingsChanged(EventArgs.Empty);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the space between adjacent items.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(1)]
		[Description("The space between adjacent items.")]
		public int Spacing
		{
			get
			{
				return (ViewState["Spacing"] == null) ? 1 :
					(int)ViewState["Spacing"];
			}
			set
			{
				// Same sentinel rule as Size: -1 resets to the default of 1 and other negatives
				// throw.
				if(value < 0 && value != -1)
					throw new ArgumentException( String.Format(Strings.CannotBeSetToNegative, value, "ItemsSpacing",
						0 ) );
				else
				{
					if(value == 1 || value == -1)
						ViewState.Remove("Spacing");
					else
					{
						ViewState["Spacing"] = value;
						OnSettingsChanged(EventArgs.Empty);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether to display an icon, which indicates a recurrence item.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue( State.Enabled )]
		[Description("Shows or hides an icon that indicates a recurrent item.")]
		public State ShowRecurrenceIcons
		{
			get
			{
				return (ViewState["ShowRecurrenceIcons"] == null) ? State.Enabled :
					(State)ViewState["ShowRecurrenceIcons"];
			}
			set
			{
				if (value != State.Disabled)
					ViewState.Remove("ShowRecurrenceIcons");
				else
				{
					ViewState["ShowRecurrenceIcons"] = value;
					OnSettingsChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether to display an icon, which indicates a recurrence exception.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(State.Enabled)]
		[Description("Shows or hides an icon, which indicates that a recurrence item has been editted.")]
		public State ShowRecurrenceExceptionIcons
		{
			get
			{
				return (ViewState["ShowRecurrenceExceptionIcons"] == null) ? 
					State.Enabled : (State)ViewState["ShowRecurrenceExceptionIcons"];
			}
			set
			{
				if(value != State.Disabled)
					ViewState.Remove("ShowRecurrenceExceptionIcons");
				else
				{
					ViewState["ShowRecurrenceExceptionIcons"] = value;
					OnSettingsChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether to display an icon, which indicates a reminder.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue( State.Enabled )]
		[Description("Shows or hides an icon that indicates a reminder.")]
		public State ShowReminderIcons
		{
			get
			{
				return (ViewState["ShowReminderIcons"] == null) ? 
					State.Enabled : (State)ViewState["ShowReminderIcons"];
			}
			set
			{
				if(value != State.Disabled)
					ViewState.Remove("ShowReminderIcons");
				else
				{
					ViewState["ShowReminderIcons"] = value;
					OnSettingsChanged(EventArgs.Empty);
				}
			}
		}

		private bool ShouldSerializeStyle()
		{
			// Reading Style here creates the style instance if it does not exist yet.
			return Style.ShouldSerialize();
		}

		internal bool ShouldSerializeSize()
		{
			return ViewState["Size"] != null;
		}

		private bool ShouldSerializeCssClass()
		{
			// Comparing the property value gives the same result as a null check, because the
			// setter never stores an empty string.
			return CssClass != String.Empty;
		}

		internal bool ShouldSerializeSpacing()
		{
			return ViewState["Spacing"] != null;
		}

		private bool ShouldSerializeShowMoreItemsCue()
		{
			return ShowMoreItemsCue != State.Enabled;
		}

		private bool ShouldSerializeShowContinuationArrows()
		{ 
			return ShowContinuationArrows != State.Enabled;
		}

		private bool ShouldSerializeItemsVisible()
		{
			return ViewState["ItemsVisible"] != null;
		}

		internal bool ShouldSerializeResizeBandSize()
		{
			return ViewState["ResizeBandSize"] != null;
		}

		private bool ShouldSerializeHeaderSize()
		{
			return ViewState["HeaderSize"] != null;
		}

		private bool ShouldSerializeShowRecurrenceIcons()
		{
			return ViewState["ShowRecurrenceIcons"] != null;
		}

		private bool ShouldSerializeShowRecurrenceExceptionIcons()
		{
			return ViewState["ShowRecurrenceExceptionIcons"] != null;
		}

		private bool ShouldSerializeShowReminderIcons()
		{
			return ViewState["ShowReminderIcons"] != null;
		}

		private void ResetStyle()
		{
			Style.Reset();
		}

		private void ResetSize()
		{
			// -1 is the setter's sentinel for clearing the stored value; it is never kept.
			Size = -1;
		}

		private void ResetSpacing()
		{
			Spacing = -1;
		}

		private void ResetCssClass()
		{
			CssClass = String.Empty;
		}

		private void ResetShowMoreItemsCue()
		{
			ShowMoreItemsCue = State.Unspecified;
		}

		private void ResetShowContinuationArrows()
		{
			ShowContinuationArrows = State.Unspecified;
		}

		private void ResetItemsVisible()
		{
			ItemsVisible = State.Unspecified;
		}

		private void ResetResizeBandSize()
		{
			ResizeBandSize = -1;
		}

		private void ResetHeaderSize()
		{
			// Only the numeric part decides the reset, so the pixel unit here does not matter.
			HeaderSize = Unit.Pixel(-1);	
		}

		private void ResetShowRecurrenceIcons()
		{
			ShowRecurrenceIcons = State.Unspecified;
		}

		private void ResetShowRecurrenceExceptionIcons()
		{
			ShowRecurrenceExceptionIcons = State.Unspecified;
		}

		private void ResetShowReminderIcons()
		{
			ShowReminderIcons = State.Unspecified;
		}
				
		#region IStateManager implementation

		#region Members

		private StateBag viewState;
		private bool marked;
		#endregion

		#region Properties

		/// <summary>
		/// Gets the view state contents for these item settings.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected virtual StateBag ViewState
		{
			get
			{
				// Created lazily; when tracking has already begun, the new bag must track at once
				// or changes made now would be dropped from saved state.
				if (viewState == null)
				{
					viewState = new StateBag();
					if (marked)
						((IStateManager)viewState).TrackViewState();
				}

				return viewState;
			}
		}

		/// <summary>
		/// Gets a value that indicates whether the changes made to the state of
		/// the item settings are saved to their StateBag.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsTrackingViewState
		{
			get { return marked; }
		}
		#endregion

		#region Methods

		/// <summary>
		/// Restores the saved view state configuration of the <see cref="ItemSettings"/> object.
		/// </summary>
		/// <param name="state">The state of the <see cref="ItemSettings"/> to be restored.</param>
		public void LoadViewState(object state)
		{
			if (state != null)
			{
				((IStateManager)ViewState).LoadViewState(state);

				// The style's state travels inside this bag under the "Style" key, so the bag must
				// be loaded first; Style is then created on demand and given its own saved part.
				if (ViewState["Style"] != null)
					((IStateManager)Style).LoadViewState(ViewState["Style"]);
			}
		}

		/// <summary>
		/// Saves the changes of the item settings' view state.
		/// </summary>
		public object SaveViewState()
		{
			// Folding the style's state into the bag before saving it is what lets LoadViewState
			// find it under "Style". A style never touched is left out, which keeps the saved
			// state empty when nothing changed.
			if (_style != null)
				ViewState["Style"] = ((IStateManager)_style).SaveViewState();

			// Null when no property was ever set or read through ViewState, so an untouched
			// instance saves nothing.
			if (viewState != null)
				return ((IStateManager)viewState).SaveViewState();

			return null;
		}

		/// <summary>
		/// Forces the <see cref="ItemSettings"/> object to track changes made
		/// to its view state.
		/// </summary>
		public void TrackViewState()
		{
			// The flag is set first so that a bag or style created later by the lazy getters
			// starts tracking too; the ones already created are switched on here.
			marked = true;
			if (viewState != null)
				((IStateManager)viewState).TrackViewState();

			if (_style != null)
				((IStateManager)_style).TrackViewState();
		}

		#endregion

		#endregion

		#region Data
		private Calendar _calendar;
		private ItemStyle _style;
		#endregion
	}
}
