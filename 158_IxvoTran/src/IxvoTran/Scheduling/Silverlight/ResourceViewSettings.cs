using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using App.MultiCalendarCells;

namespace IxvoTran.Scheduling.Silverlight
{
	/// <summary>
	/// Represents a set of properties to setup a <see cref="ResourceView"/> control.
	/// </summary>
	/// <remarks>
	/// A ResourceViewSettings object lets you store the properties values in a single place. 
	/// To setup a ResourceView control with the values, simply call its <see cref="ResourceView.SetupView"/> method.
	/// Each <see cref="ResourceView"/> provides an instance of this class through its 
	/// <see cref="ResourceCalendarView.ResourceViewSettings"/> property.
	/// </remarks>
	public sealed class ResourceViewSettings : CalendarSettings
	{
		/// <summary>
		/// Creates a new ResourceViewSettings object.
		/// </summary>
		public ResourceViewSettings()
		{
			// Each style and timeline settings object is set here because every such property is
			// registered with a null default; without these lines the getters would return null on
			// a fresh instance and callers reading sub-properties would fail. Each instance gets
			// its own objects, so two settings objects never share one style through a default.
			SetValue(CalendarStyleProperty, new CalendarStyle());
			SetValue(HeaderStyleProperty, new CalendarStyle());
			SetValue(CellStyleProperty, new CalendarStyle());
			SetValue(WeekendStyleProperty, new CalendarStyle());
			SetValue(SelectedElementsStyleProperty, new CalendarStyle());
			// The three timeline objects are created even though Timelines defaults to 0, so all
			// three getters return an object whatever number of timelines is later chosen.
			SetValue(TopTimelineSettingsProperty, new TimelineSettings());
			SetValue(MiddleTimelineSettingsProperty, new TimelineSettings());
			SetValue(BottomTimelineSettingsProperty, new TimelineSettings());
		}

		/// <summary>
		/// Identifies the VisibleRows dependency property.
		/// </summary>
		public static readonly DependencyProperty VisibleRowsProperty = DependencyProperty.Register(
			"VisibleRows", typeof(int), typeof(ResourceViewSettings),
				new UpdateTypeMetadata(1, OnCompositePropertyChanged, UpdateType.UpdateAll));

		/// <summary>
		/// Identifies the CalendarStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty CalendarStyleProperty = DependencyProperty.Register(
			"CalendarStyle", typeof(CalendarStyle), typeof(ResourceViewSettings),
				new UpdateTypeMetadata(null, OnCompositePropertyChanged));

		/// <summary>
		/// Identifies the HeaderStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderStyleProperty = DependencyProperty.Register(
			"HeaderStyle", typeof(CalendarStyle), typeof(ResourceViewSettings),
				new UpdateTypeMetadata(null, OnCompositePropertyChanged));

		/// <summary>
		/// Identifies the CellStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty CellStyleProperty = DependencyProperty.Register(
			"CellStyle", typeof(CalendarStyle), typeof(ResourceViewSettings),
				new UpdateTypeMetadata(null, OnCompositePropertyChanged));

		/// <summary>
		/// Identifies the WeekendStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty WeekendStyleProperty = DependencyProperty.Register(
			"WeekendStyle", typeof(CalendarStyle), typeof(ResourceViewSettings),
				new UpdateTypeMetadata(null, OnCompositePropertyChanged));

		/// <summary>
		/// Identifies the SelectedElementsStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedElementsStyleProperty = DependencyProperty.Register(
			"SelectedElementsStyle", typeof(CalendarStyle), typeof(ResourceViewSettings),
				new UpdateTypeMetadata(null, OnCompositePropertyChanged));

		/// <summary>
		/// Identifies the BottomTimelineSettings dependency property.
		/// </summary>
		public static readonly DependencyProperty BottomTimelineSettingsProperty = DependencyProperty.Register(
			"BottomTimelineSettings", typeof(TimelineSettings), typeof(ResourceViewSettings),
				new UpdateTypeMetadata(null, OnCompositePropertyChanged));

		/// <summary>
		/// Identifies the MiddleTimelineSettings dependency property.
		/// </summary>
		public static readonly DependencyProperty MiddleTimelineSettingsProperty = DependencyProperty.Register(
			"MiddleTimelineSettings", typeof(TimelineSettings), typeof(ResourceViewSettings),
				new UpdateTypeMetadata(null, OnCompositePropertyChanged));

		/// <summary>
		/// Identifies the TopTimelineSettings dependency property.
		/// </summary>
		public static readonly DependencyProperty TopTimelineSettingsProperty = DependencyProperty.Register(
			"TopTimelineSettings", typeof(TimelineSettings), typeof(ResourceViewSettings),
				new UpdateTypeMetadata(null, OnCompositePropertyChanged));

		/// <summary>
		/// Identifies the ViewStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty ViewStyleProperty = DependencyProperty.Register(
			"ViewStyle", typeof(ResourceViewStyle), typeof(ResourceViewSettings),
				new UpdateTypeMetadata(ResourceViewStyle.General, OnPropertyChanged, UpdateType.UpdateAll));

		/// <summary>
		/// Identifies the CellSize dependency property.
		/// </summary>
		public static readonly DependencyProperty CellSizeProperty = DependencyProperty.Register(
			"CellSize", typeof(int), typeof(ResourceViewSettings),
				new UpdateTypeMetadata(0, OnPropertyChanged, UpdateType.UpdateAll));

		/// <summary>
		/// Identifies the TickSize dependency property.
		/// </summary>
		public static readonly DependencyProperty TickSizeProperty = DependencyProperty.Register(
			"TickSize", typeof(int), typeof(ResourceViewSettings),
				new UpdateTypeMetadata(0, OnPropertyChanged, UpdateType.UpdateAll));

		/// <summary>
		/// Identifies the Timelines dependency property.
		/// </summary>
		public static readonly DependencyProperty TimelinesProperty = DependencyProperty.Register(
			"Timelines", typeof(int), typeof(ResourceViewSettings),
				new UpdateTypeMetadata(0, OnPropertyChanged, UpdateType.Resize));

		/// <summary>
		/// Identifies the LaneSize dependency property.
		/// </summary>
		public static readonly DependencyProperty LaneSizeProperty = DependencyProperty.Register(
			"LaneSize", typeof(int), typeof(ResourceViewSettings),
				new UpdateTypeMetadata(0, OnPropertyChanged, UpdateType.UpdateItemPosition));

		/// <summary>
		/// Identifies the GroupRowHeader dependency property.
		/// </summary>
		public static readonly DependencyProperty GroupRowHeaderProperty = DependencyProperty.Register(
			"GroupRowHeader", typeof(bool), typeof(ResourceViewSettings),
				new UpdateTypeMetadata(false, OnPropertyChanged, UpdateType.UpdateAll));

		/// <summary>
		/// Identifies the RowHeaderSize dependency property.
		/// </summary>
		public static readonly DependencyProperty RowHeaderSizeProperty = DependencyProperty.Register(
			"RowHeaderSize", typeof(int), typeof(ResourceViewSettings),
				new UpdateTypeMetadata(0, OnPropertyChanged));

		/// <summary>
		/// Identifies the ExpandableRows dependency property.
		/// </summary>
		public static readonly DependencyProperty ExpandableRowsProperty = DependencyProperty.Register(
			"ExpandableRows", typeof(bool), typeof(ResourceViewSettings),
				new UpdateTypeMetadata(false, OnPropertyChanged));

		/// <summary>
		/// Identifies the EnableSnapping dependency property.
		/// </summary>
		public static readonly DependencyProperty EnableSnappingProperty = DependencyProperty.Register(
			"EnableSnapping", typeof(bool), typeof(ResourceViewSettings),
				new UpdateTypeMetadata(false, OnPropertyChanged, UpdateType.UpdateItemPosition));

		/// <summary>
		/// Identifies the BorderLineStyle dependency property.
		/// </summary>
		internal static readonly DependencyProperty BorderLineStyleProperty = DependencyProperty.Register(
			"SnapLines", typeof(LineStyle), typeof(ResourceViewSettings),
				new UpdateTypeMetadata(LineStyle.Invisible, OnPropertyChanged));

		/// <summary>
		/// Identifies the MinItemSize dependency property.
		/// </summary>
		public static readonly DependencyProperty MinItemSizeProperty = DependencyProperty.Register(
			"MinItemSize", typeof(int), typeof(ResourceViewSettings),
				new UpdateTypeMetadata(0, OnPropertyChanged, UpdateType.UpdateItemPosition));

		/// <summary>
		/// Identifies the SnapUnit dependency property.
		/// </summary>
		public static readonly DependencyProperty SnapUnitProperty = DependencyProperty.Register(
			"SnapUnit", typeof(TimeUnit), typeof(ResourceViewSettings),
				new UpdateTypeMetadata(TimeUnit.Second, OnPropertyChanged, UpdateType.UpdateItemPosition));

		/// <summary>
		/// Identifies the SnapUnitCount dependency property.
		/// </summary>
		public static readonly DependencyProperty SnapUnitCountProperty = DependencyProperty.Register(
			"SnapUnitCount", typeof(int), typeof(ResourceViewSettings),
				new UpdateTypeMetadata(0, OnPropertyChanged, UpdateType.UpdateItemPosition));

		/// <summary>
		/// Identifies the ExpandActiveItemOn dependency property.
		/// </summary>
		public static readonly DependencyProperty ExpandActiveItemOnProperty = DependencyProperty.Register(
			"ExpandActiveItemOn", typeof(ItemAction), typeof(ResourceViewSettings),
				new UpdateTypeMetadata(ItemAction.None, OnPropertyChanged));

		/// <summary>
		/// Identifies the RowHeaderTemplate dependency property.
		/// </summary>
		public static readonly DependencyProperty RowHeaderTemplateProperty = DependencyProperty.Register(
			"RowHeaderTemplate", typeof(DataTemplate), typeof(ResourceViewSettings),
				new UpdateTypeMetadata(null, OnPropertyChanged, UpdateType.UpdateAll));

		/// <summary>
		/// Identifies the LaneCount dependency property.
		/// </summary>
		public static readonly DependencyProperty LaneCountProperty = DependencyProperty.Register(
			"LaneCount", typeof(int), typeof(ResourceViewSettings),
				new UpdateTypeMetadata(0, OnPropertyChanged, UpdateType.UpdateAll));

		/// <summary>
		/// Gets or sets the style that will be applied to the calendar header.
		/// </summary>
		public CalendarStyle CalendarStyle
		{
			// The style objects are reference values: assigning a new object raises the change
			// callback, while changing a member of the object already held goes through whatever
			// that object itself reports, not through this setter.
			get { return (CalendarStyle)GetValue(CalendarStyleProperty); }
			set { SetValue(CalendarStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the style of the header.
		/// </summary>
		public CalendarStyle HeaderStyle
		{
			get { return (CalendarStyle)GetValue(HeaderStyleProperty); }
			set { SetValue(HeaderStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the style that will be applied to the calendar cells.
		/// </summary>
		public CalendarStyle CellStyle
		{
			get { return (CalendarStyle)GetValue(CellStyleProperty); }
			set { SetValue(CellStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the style applied to weekend cells.
		/// </summary>
		public CalendarStyle WeekendStyle
		{
			get { return (CalendarStyle)GetValue(WeekendStyleProperty); }
			set { SetValue(WeekendStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the appearance of selected elements.
		/// </summary>
		public CalendarStyle SelectedElementsStyle
		{
			get { return (CalendarStyle)GetValue(SelectedElementsStyleProperty); }
			set { SetValue(SelectedElementsStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the layout style of the ResourceView control.
		/// </summary>
		public ResourceViewStyle ViewStyle 
		{ 
			// ViewStyle defaults to ResourceViewStyle.General and a change is registered with
			// UpdateType.UpdateAll; it also changes what ShowGroupRowHeader and
			// AllowExpandableRows return without any change to GroupRowHeader or ExpandableRows.
			get { return (ResourceViewStyle)GetValue(ViewStyleProperty); } 
			set { SetValue(ViewStyleProperty, value); } 
		}

		/// <summary>
		/// Gets or sets the size of a cell.
		/// </summary>
        /// <remarks>
        /// The size is measured in pixels.
        /// </remarks>
		public int CellSize 
		{ 
			// CellSize, TickSize, LaneSize, RowHeaderSize, MinItemSize, SnapUnitCount, LaneCount
			// and Timelines all default to 0 here, and nothing in this class limits their range,
			// so negative or zero values reach the view unchanged.
			get { return (int)GetValue(CellSizeProperty); } 
			set { SetValue(CellSizeProperty, value); } 
		}

		/// <summary>
		/// Gets or sets the size of a timeline tick.
		/// </summary>
        /// <remarks>
        /// The size is measured in pixels.
        /// </remarks>
		public int TickSize 
		{ 
			get { return (int)GetValue(TickSizeProperty); } 
			set { SetValue(TickSizeProperty, value); } 
		}

		/// <summary>
		/// Gets or sets the number of timelines that will appear simultaneously at the top of the ResourceView control.
		/// </summary>
		public int Timelines 
		{ 
			// A change to Timelines is registered with UpdateType.Resize, a lighter update than
			// the UpdateAll used for CellSize and TickSize.
			get { return (int)GetValue(TimelinesProperty); } 
			set { SetValue(TimelinesProperty, value); } 
		}

		/// <summary>
		/// Gets an object that specifies the settings of the bottom timeline.
		/// </summary>
		public TimelineSettings BottomTimelineSettings
		{
			get { return (TimelineSettings)GetValue(BottomTimelineSettingsProperty); }
			set { SetValue(BottomTimelineSettingsProperty, value); }
		}

		/// <summary>
		/// Gets an object that specifies the settings of the middle timeline.
		/// </summary>
		public TimelineSettings MiddleTimelineSettings
		{
			get { return (TimelineSettings)GetValue(MiddleTimelineSettingsProperty); }
			set { SetValue(MiddleTimelineSettingsProperty, value); }
		}


		/// <summary>
		/// Gets an object that specifies the settings of the top timeline.
		/// </summary>
		public TimelineSettings TopTimelineSettings
		{
			get { return (TimelineSettings)GetValue(TopTimelineSettingsProperty); }
			set { SetValue(TopTimelineSettingsProperty, value); }
		}

		/// <summary>
		/// Gets or sets height of lanes.
		/// </summary>
        /// <remarks>
        /// The height is measured in pixels.
        /// </remarks>
		public int LaneSize 
		{ 
			// A change to LaneSize is registered with UpdateType.UpdateItemPosition, the same
			// update kind used by EnableSnapping, MinItemSize, SnapUnit and SnapUnitCount, because
			// these change where items are placed rather than the grid itself.
			get { return (int)GetValue(LaneSizeProperty); } 
			set { SetValue(LaneSizeProperty, value); } 
		}

		/// <summary>
		/// Gets or sets whether to show a header for each group of rows.
		/// </summary>
		/// <remarks>
		/// Note that this property affects only the "Normal" ResourceView. The "Timetrack" ResourceView always renders the group row headers regardless of the state of the property.
		/// </remarks>
		public bool GroupRowHeader
		{
			get { return (bool)GetValue(GroupRowHeaderProperty); }
			set { SetValue(GroupRowHeaderProperty, value); }
		}
		/// <summary>
		/// Effective value of GroupRowHeader for layout code: a Timetrack view always reports true,
		/// any other view style reports the stored property. Code that decides whether to draw
		/// group headers should read this rather than GroupRowHeader.
		/// </summary>
		internal bool ShowGroupRowHeader
		{
			get
			{
				// Timetrack overrides the stored value, so setting GroupRowHeader to false has no
				// effect on this result while ViewStyle is Timetrack.
				if (ViewStyle == ResourceViewStyle.Timetrack)
					return true;

				return GroupRowHeader;
			}
		}

		/// <summary>
		/// Gets or sets the width of the header at the left side of the control.
		/// </summary>
        /// <remarks>
        /// The size is measured in pixels.
        /// </remarks>
		public int RowHeaderSize 
		{ 
			// RowHeaderSize is registered without an explicit update type, unlike the other size
			// properties.
			get { return (int)GetValue(RowHeaderSizeProperty); } 
			set { SetValue(RowHeaderSizeProperty, value); } 
		}

		/// <summary>
		/// Gets or sets whether lanes can increase their height to accomodate overlapping items.
		/// </summary>
		/// <remarks>
		/// Note that this property has no effect in the "Timetrack" ResourceView.
		/// </remarks>
		public bool ExpandableRows 
		{ 
			get { return (bool)GetValue(ExpandableRowsProperty); } 
			set { SetValue(ExpandableRowsProperty, value); } 
		}
		/// <summary>
		/// Effective value of ExpandableRows: a Timetrack view always reports false, any other view
		/// style reports the stored property. Layout code should read this so the Timetrack rule is
		/// kept in one place.
		/// </summary>
		internal bool AllowExpandableRows
		{
			get
			{
				// Timetrack never grows lanes, whatever ExpandableRows holds.
				if (ViewStyle == ResourceViewStyle.Timetrack)
					return false;

				return ExpandableRows;
			}
		}

		/// <summary>
		/// Gets or sets which item action to expand.
		/// </summary>
		/// <remarks>
		/// Note that this property affects only the "Normal" ResourceView.
		/// </remarks>
		public ItemAction ExpandActiveItemOn
		{
			// ExpandActiveItemOn defaults to ItemAction.None and is registered without an explicit
			// update type.
			get { return (ItemAction)GetValue(ExpandActiveItemOnProperty); }
			set { SetValue(ExpandActiveItemOnProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether action positions should be modified according to the SnapUnit and SnapUnitsCount properties.
		/// </summary>
		public bool EnableSnapping 
		{ 
			// Snapping works together with SnapUnit, which defaults to TimeUnit.Second, and
			// SnapUnitCount, which defaults to 0; all three are registered with
			// UpdateType.UpdateItemPosition.
			get { return (bool)GetValue(EnableSnappingProperty); } 
			set { SetValue(EnableSnappingProperty, value); } 
		}
		/// <summary>
		/// Internal property whose dependency property is registered under the name "SnapLines",
		/// not "BorderLineStyle"; any lookup of the property by name has to use the registered
		/// name. The default is LineStyle.Invisible and a change uses the same metadata without an
		/// explicit update type as RowHeaderSize.
		/// </summary>
		internal LineStyle BorderLineStyle
		{
			get { return (LineStyle)GetValue(BorderLineStyleProperty); }
			set { SetValue(BorderLineStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the minium size of an item.
		/// </summary>
		public int MinItemSize 
		{ 
			get { return (int)GetValue(MinItemSizeProperty); } 
			set { SetValue(MinItemSizeProperty, value); } 
		}

		/// <summary>
		/// Gets or sets the time unit to snap action positions to.
		/// </summary>
		public TimeUnit SnapUnit 
		{ 
			get { return (TimeUnit)GetValue(SnapUnitProperty); } 
			set { SetValue(SnapUnitProperty, value); } 
		}

		/// <summary>
		/// Gets or sets number of time units to snap action positions to.
		/// </summary>
		public int SnapUnitCount 
		{ 
			get { return (int)GetValue(SnapUnitCountProperty); } 
			set { SetValue(SnapUnitCountProperty, value); } 
		}

		/// <summary>
		/// Gets or sets number of rows to display simultaneously inside the view.
		/// </summary>
		public int VisibleRows
		{
			// VisibleRows defaults to 1 and, like the style and timeline properties, is handled by
			// OnCompositePropertyChanged, but with UpdateType.UpdateAll set explicitly.
			get { return (int)GetValue(VisibleRowsProperty); }
			set { SetValue(VisibleRowsProperty, value); }
		}

		/// <summary>
		/// Gets or sets the template that will be used for the stored controls.
		/// </summary>
		public DataTemplate RowHeaderTemplate
		{
			// RowHeaderTemplate defaults to null and a change is registered with
			// UpdateType.UpdateAll.
			get { return (DataTemplate)GetValue(RowHeaderTemplateProperty); }
			set { SetValue(RowHeaderTemplateProperty, value); }
		}

		/// <summary>
		/// Gets or sets count of lanes per row.
		/// </summary>
        /// <remarks>
		/// If LaneCount is set to 0 then each row will have as much lanes as are needed.
		/// </remarks>
		public int LaneCount 
		{ 
			// A value of 0, which is the default, means a row has as many lanes as it needs; a
			// change is registered with UpdateType.UpdateAll.
			get { return (int)GetValue(LaneCountProperty); } 
			set { SetValue(LaneCountProperty, value); } 
		}
	}
}
