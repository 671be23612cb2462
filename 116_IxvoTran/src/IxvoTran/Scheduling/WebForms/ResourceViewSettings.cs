/*
 * Holds the display settings of the resource view: four appearance styles created on first access,
 * three timeline settings objects created in the constructor, and three numeric settings kept in
 * the ViewState bag with built-in defaults. Every change is reported through OnViewChanged with
 * ChangeSources.Settings and an UpdateKind that says whether a refresh, an appearance or a layout
 * update is needed. ShouldSerialize and Reset combine the per-member checks and resets for the
 * whole settings object. SaveViewState writes each child object's state into this object's own
 * ViewState bag under a fixed key, then saves the bag. LoadViewState restores the bag first and
 * then hands each stored entry back to its child.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Drawing.Design;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using Converters;

namespace IxvoTran.Scheduling.WebForms
{
	/// <summary>
	/// Contains settings related to the <see cref="ResourceView"/> view control.
	/// </summary>
	public sealed class ResourceViewSettings : ViewSettings
	{
		/// <summary>
		/// The four style fields stay null until their property getter is first read; the getter
		/// creates and wires the object then.
		/// </summary>
		Style _commonStyle;
		HeaderStyle _mainHeaderStyle;
		HeaderStyle _groupHeaderStyle;
		Style _gridStyle;
		/// <summary>
		/// The timeline fields are set in the constructor and never replaced, so they are non-null
		/// for the object's whole life.
		/// </summary>
		TimelineSettings _bottomTimelineSettings;
		TimelineSettings _middleTimelineSettings;
		TimelineSettings _topTimelineSettings;		
		
		internal ResourceViewSettings(Calendar cal)
			: base(cal)
		{
            
			// The top timeline counts years with a four-digit year format, the middle one months
			// with the full month name; the bottom one counts days and keeps the format that
			// TimelineDefaults.Bottom provides.
			_topTimelineSettings = new TimelineSettings(cal, TimelineDefaults.Top);
			_topTimelineSettings.Unit = TimeUnit.Year;
			_topTimelineSettings.Format = "yyyy";

			_middleTimelineSettings = new TimelineSettings(cal, TimelineDefaults.Middle);
			_middleTimelineSettings.Unit = TimeUnit.Month;
			_middleTimelineSettings.Format = "MMMM";

			_bottomTimelineSettings = new TimelineSettings(cal, TimelineDefaults.Bottom);
			_bottomTimelineSettings.Unit = TimeUnit.Day;
		}
        
        /// <summary>
        /// Returns true if any child object reports non-default content or any of the three numeric
        /// keys is present. Because the setters remove a key when given -1 or the default, a stored
        /// key always means a non-default value. The style checks go through the getters, so
        /// calling this creates all four styles.
        /// </summary>
        internal bool ShouldSerialize()
        {
            if (ShouldSerializeStyle() ||
                ShouldSerializeMainHeaderStyle() ||
                ShouldSerializeGroupHeaderStyle() ||
                ShouldSerializeGridStyle() ||
                ShouldSerializeBottomTimelineSettings() ||
                ShouldSerializeMiddleTimelineSettings() ||
                ShouldSerializeTopTimelineSettings() ||
                ViewState["GroupHeaderSize"] != null || 
                ViewState["VisibleCells"] != null ||
                ViewState["Timelines"] != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removing the three keys returns their getters to Unit.Empty, 14 and 2. This method
        /// raises no OnViewChanged of its own for those removals, though the style resets go
        /// through the getters and may create the styles.
        /// </summary>
        internal void Reset()
        {
            ResetStyle();
            ResetMainHeaderStyle();
            ResetGroupHeaderStyle();
            ResetGridStyle();
            ResetBottomTimelineSettings();
            ResetMiddleTimelineSettings();
            ResetTopTimelineSettings();
            ViewState.Remove("GroupHeaderSize");
            ViewState.Remove("VisibleCells");
            ViewState.Remove("Timelines");
        }

		/// <summary>
		/// Appearance settings applying to the common parts of the control.
		/// </summary>
		[DefaultValue(null),
		NotifyParentProperty(true),
		Description("The default appearance settings for the calendar."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public override Style Style
		{
			get
			{
				// Lazy creation: the Changed handler makes later edits raise a Refresh. If
				// tracking has already begun, the new style starts tracking too, so its changes
				// reach the saved state. Creation itself raises a Refresh here, while the other
				// styles raise Appearance.
				if (_commonStyle == null)
				{
					_commonStyle = new Style();
					_commonStyle.Changed += new EventHandler(OnStyleChanged);
					if (base.IsTrackingViewState)
						((IStateManager)_commonStyle).TrackViewState();
					OnViewChanged(ChangeSources.Settings, UpdateKind.Refresh);
				}
				return _commonStyle;
			}
		}

        private bool ShouldSerializeStyle()
        {
            // Reading Style here creates the common style if it does not exist yet.
            return Style.ShouldSerialize();
        }

        private void ResetStyle()
        {
            Style.Reset();
        }

		/// <summary>
		/// Appearance settings of the main headers.
		/// </summary>
		[
		DefaultValue(null),
		NotifyParentProperty(true),
		Description("Appearance settings for the main header."),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public HeaderStyle MainHeaderStyle
		{
			get
			{
				// Same lazy pattern as Style, except that creation raises an Appearance update.
				if (_mainHeaderStyle == null)
				{
					_mainHeaderStyle = new HeaderStyle();
					_mainHeaderStyle.Changed += new EventHandler(OnStyleChanged);
					if (base.IsTrackingViewState)
						((IStateManager)_mainHeaderStyle).TrackViewState();
					OnViewChanged(ChangeSources.Settings, UpdateKind.Appearance);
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

		/// <summary>
		/// Appearance settings of the group header.
		/// </summary>
		[DefaultValue(null),
		NotifyParentProperty(true),
		Description("Appearance settings for the group header."),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public HeaderStyle GroupHeaderStyle
		{
			get
			{
				// Same lazy pattern; the group header gets its own HeaderStyle separate from the
				// main header.
				if (_groupHeaderStyle == null)
				{
					_groupHeaderStyle = new HeaderStyle();
					_groupHeaderStyle.Changed += new EventHandler(OnStyleChanged);
					if (base.IsTrackingViewState)
						((IStateManager)_groupHeaderStyle).TrackViewState();
					OnViewChanged(ChangeSources.Settings, UpdateKind.Appearance);
				}
				return _groupHeaderStyle;
			}
		}

        private bool ShouldSerializeGroupHeaderStyle()
        {
            return GroupHeaderStyle.ShouldSerialize();
        }

        private void ResetGroupHeaderStyle()
        {
            GroupHeaderStyle.Reset();
        }

		/// <summary>
		/// Appearance settings of the grid in the resource view.
		/// </summary>
		[DefaultValue(null),
		NotifyParentProperty(true),
		Description("Appearance settings for the grid."),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public Style GridStyle
		{
			get
			{
				// Same lazy pattern; edits to the grid style raise a Refresh through
				// OnStyleChanged.
				if (_gridStyle == null)
				{
					_gridStyle = new Style();
					_gridStyle.Changed += new EventHandler(OnStyleChanged);
					if (base.IsTrackingViewState)
						((IStateManager)_gridStyle).TrackViewState();
					OnViewChanged(ChangeSources.Settings, UpdateKind.Appearance);
				}
				return _gridStyle;
			}
		}

        private bool ShouldSerializeGridStyle()
        {
            return GridStyle.ShouldSerialize();
        }

        private void ResetGridStyle()
        {
            GridStyle.Reset();
        }

		/// <summary>
		/// Gets or sets the size of the group header.
		/// </summary>
		[DefaultValue(typeof(Unit), ""),
		NotifyParentProperty(true),
		Description("The size of the group header, in Units."),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public Unit GroupHeaderSize
		{
			get
			{
				// An absent key means the size has never been set or was cleared, and the getter
				// reports Unit.Empty.
				if (ViewState["GroupHeaderSize"] == null)
					return Unit.Empty;
				return (Unit)ViewState["GroupHeaderSize"];
			}
			set
			{
                // Only the numeric Value is checked, not the unit type. For example, -5px throws,
                // -1 or an empty Unit clears the entry, and 20px is stored and raises a Layout
                // update.
                if (value.Value < 0 && value.Value != -1)
                    throw new ArgumentException("The value \"" + value + "\" is invalid.", "value");
                
                // Clearing the entry raises no change notification, unlike storing a value.
                if (value.IsEmpty || value.Value == -1)
                {
					ViewState.Remove("GroupHeaderSize");
                }
                else
                {
                    ViewState["GroupHeaderSize"] = value;
                    OnViewChanged(ChangeSources.Settings, UpdateKind.Layout);
                }
			}
		}

		/// <summary>
		/// Gets or sets the number of cells visible at once.
		/// </summary>
		[DefaultValue(14),
		NotifyParentProperty(true),
		Description("The number of cells to be visible at once.")]
		public int VisibleCells
		{
			get
			{
                // Without a stored entry the default of 14 applies; the stored object is an int,
                // so the cast unboxes it.
                object o = ViewState["VisibleCells"];
                if (o == null)
                    o = 14;
				return (int)o;
			}
			set
			{
                // Example: 0 or -3 throws; -1 or 14 removes the entry so the getter falls back to
                // 14; 10 is stored and raises a Layout update.
                if (value != -1 && value < 1)
                    throw new ArgumentException("The value \"" + value + "\" is invalid.");
                
				if (value == -1 || value == 14)
                {
					ViewState.Remove("VisibleCells");
                }
                else
                {
                    ViewState["VisibleCells"] = value;
                    OnViewChanged(ChangeSources.Settings, UpdateKind.Layout);
                }
			}
		}

		/// <summary>
		/// Gets or sets the number of timelines visible in the view.
		/// </summary>
		[
		DefaultValue(2),
		NotifyParentProperty(true),
		Description("The number of timelines displayed in the view.")]
		public int Timelines
		{
			get
			{
                // An absent entry means two timelines.
                if (ViewState["Timelines"] == null)
                    return 2;
				return (int)ViewState["Timelines"];
			}
			set
			{
                // Valid values are -1 and 1 to 3; anything else throws. -1 and the default 2
                // remove the entry, and neither raises a
                // layout change.
                if ((value > 3 || value < 1) && value != -1)
                    throw new ArgumentException("The value \"" + value + "\" is invalid.", "value");
                
                // Any other accepted value, such as 1 or 3, is stored and raises a Layout update.
                if (value == -1 || value == 2)
                {
					ViewState.Remove("Timelines");
                }
                else
                {
                    ViewState["Timelines"] = value;
                    OnViewChanged(ChangeSources.Settings, UpdateKind.Layout);
                }
			}
		}

		/// <summary>
		/// Gets the settings of the top timeline.
		/// </summary>
		[
		NotifyParentProperty(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		Description("The top timeline settings."),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public TimelineSettings TopTimelineSettings
		{
			get
			{
				// No setter exists; callers change the returned object in place, and it is never
				// null because the constructor creates it.
				return _topTimelineSettings;
			}
		}

        private bool ShouldSerializeTopTimelineSettings()
        {
            // Uses the field directly, since the timeline objects exist from construction and need
            // no lazy creation.
            return _topTimelineSettings.ShouldSerialize();
        }

        private void ResetTopTimelineSettings()
        {
            _topTimelineSettings.Reset();
        }

		/// <summary>
		/// Gets the settings of the middle timeline.
		/// </summary>
		[
		NotifyParentProperty(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		Description("The middle timeline settings."),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public TimelineSettings MiddleTimelineSettings
		{
			get
			{
				// Same as the top timeline: created in the constructor and edited in place.
				return _middleTimelineSettings;
			}
		}

        private bool ShouldSerializeMiddleTimelineSettings()
        {
            return _middleTimelineSettings.ShouldSerialize();
        }

        private void ResetMiddleTimelineSettings()
        {
            _middleTimelineSettings.Reset();
        }

		/// <summary>
		/// Gets the settings of the bottom timeline.
		/// </summary>
		[
		NotifyParentProperty(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		Description("The bottom timeline settings."),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public TimelineSettings BottomTimelineSettings
		{
			get
			{
				// Same as the top timeline: created in the constructor and edited in place.
				return _bottomTimelineSettings;
			}
		}

        private bool ShouldSerializeBottomTimelineSettings()
        {
            return _bottomTimelineSettings.ShouldSerialize();
        }

        private void ResetBottomTimelineSettings()
        {
            _bottomTimelineSettings.Reset();
        }

		/// <summary>
		/// Shared handler for the Changed event of all four styles; it ignores the sender and
		/// always asks for a Refresh.
		/// </summary>
		private void OnStyleChanged(object sender, EventArgs e)
		{
			OnViewChanged(ChangeSources.Settings, UpdateKind.Refresh);
		}

#region View State Managament

        /// <summary>
        /// Saves the current view state for the object.
        /// </summary>
        /// <returns>Object containing the current view state.</returns>
		public override object SaveViewState()
		{
			// Each child's state is stored in this object's own bag, so the single object returned
			// below carries everything. A style that was never created has its key removed, so
			// LoadViewState will not create it.
			if (_commonStyle != null)
				ViewState["CommonStyle"] = ((IStateManager)_commonStyle).SaveViewState();
			else
				ViewState.Remove("CommonStyle");
			
			if (_mainHeaderStyle != null)
				ViewState["MainHeaderStyle"] = ((IStateManager)_mainHeaderStyle).SaveViewState();
			else
				ViewState.Remove("MainHeaderStyle");

			if (_groupHeaderStyle != null)
            	ViewState["GroupHeaderStyle"] = ((IStateManager)_groupHeaderStyle).SaveViewState();
			else
				ViewState.Remove("GroupHeaderStyle");

			if (_gridStyle != null)
				ViewState["GridStyle"] = ((IStateManager)_gridStyle).SaveViewState();
			else
				ViewState.Remove("GridStyle");

			// The timelines are set in the constructor, so in practice these three branches always
			// store their state.
			if (_topTimelineSettings != null)
				ViewState["TopTimeline"] = ((IStateManager)_topTimelineSettings).SaveViewState();
			else
				ViewState.Remove("TopTimeline");

			if (_middleTimelineSettings != null)
				ViewState["MiddleTimeline"] = ((IStateManager)_middleTimelineSettings).SaveViewState();
			else
				ViewState.Remove("MiddleTimeline");

			if (_bottomTimelineSettings != null)
				ViewState["BottomTimeline"] = ((IStateManager)_bottomTimelineSettings).SaveViewState();
			else
				ViewState.Remove("BottomTimeline");

			object baseState = base.SaveViewState();
			// The value handed back is the saved state of the ViewState bag, which now includes
			// the child entries written above.
			return ((IStateManager)ViewState).SaveViewState();
		}

        /// <summary>
        /// Restore view-state information from a previous call to SaveViewState().
        /// </summary>
        /// <param name="state">State object that represents the ResourceViewSettings instance.</param>
		public override void LoadViewState(object state)
		{
			// A null state leaves every setting as it currently is.
			if (state != null)
			{
				((IStateManager)ViewState).LoadViewState(state);
				base.LoadViewState(state);
				// The bag must be loaded before these checks because the child entries are read
				// from it. Reading a style property here creates the style if needed, which
				// subscribes OnStyleChanged and raises OnViewChanged.
				if (ViewState["CommonStyle"] != null)
				{
					((IStateManager)this.Style).LoadViewState(ViewState["CommonStyle"]);
				}
				if (ViewState["MainHeaderStyle"] != null)
				{
					((IStateManager)this.MainHeaderStyle).LoadViewState(ViewState["MainHeaderStyle"]);
				}
                if (ViewState["GroupHeaderStyle"] != null)
				{
					((IStateManager)this.GroupHeaderStyle).LoadViewState(ViewState["GroupHeaderStyle"]);
				}
				if (ViewState["GridStyle"] != null)
				{
					((IStateManager)this.GridStyle).LoadViewState(ViewState["GridStyle"]);
				}
				// The timeline objects already exist, so their entries are loaded straight into
				// them.
				if (ViewState["TopTimeline"] != null)
				{
					((IStateManager)this.TopTimelineSettings).LoadViewState(ViewState["TopTimeline"]);
				}
				if (ViewState["MiddleTimeline"] != null)
				{
					((IStateManager)this.MiddleTimelineSettings).LoadViewState(ViewState["MiddleTimeline"]);
				}
				if (ViewState["BottomTimeline"] != null)
				{
					((IStateManager)this.BottomTimelineSettings).LoadViewState(ViewState["BottomTimeline"]);
				}
			}
		}

		/// <summary>
		/// Begin tracking changes to the state of the object.
		/// </summary>
		public override void TrackViewState()
		{
			// Only styles that already exist are told to track here; a style created later starts
			// tracking in its getter by checking IsTrackingViewState.
			if (_commonStyle != null)
				((IStateManager)_commonStyle).TrackViewState();

			if (_mainHeaderStyle != null)
				((IStateManager)_mainHeaderStyle).TrackViewState();

			if (_groupHeaderStyle != null)
				((IStateManager)_groupHeaderStyle).TrackViewState();

			if (_gridStyle != null)
				((IStateManager)_gridStyle).TrackViewState();

			// The timelines are non-null after construction, so they always begin tracking at this
			// point.
			if (_topTimelineSettings != null)
				((IStateManager)_topTimelineSettings).TrackViewState();

			if (_middleTimelineSettings != null)
				((IStateManager)_middleTimelineSettings).TrackViewState();

			if (_bottomTimelineSettings != null)
				((IStateManager)_bottomTimelineSettings).TrackViewState();

			// The child objects start tracking before the base class does.
			base.TrackViewState();
		}

#endregion
	}
}
