using IxvoTran.Licensing;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// Specifies how cells are displayed in a List view.
	/// </summary>
	public sealed class ListViewSettings : CalendarSettings
	{
		/// <summary>
		/// Initializes a new instance of the ListViewSettings class.
		/// </summary>
		public ListViewSettings()
		{
			// Coercing each style property at construction runs its coerce callback once, so the
			// effective value comes from the callback even though no local value is set and the
			// registered default is null.
			this.CoerceValue(CellSettingsProperty);
			this.CoerceValue(CalendarStyleProperty);
			this.CoerceValue(HeaderStyleProperty);
			this.CoerceValue(SubHeaderStyleProperty);
			// All seven style properties share the OnCellSettingsChanged callback, so a change to
			// any of them is reported the same way as a change to CellSettings.
			this.CoerceValue(GroupHeaderStyleProperty);
			this.CoerceValue(SelectedElementsStyleProperty);
			this.CoerceValue(SelectedElementsHeaderStyleProperty);
		}	

		/// <summary>
		/// Identifies the CellSettings dependency property.
		/// </summary>
		public static readonly DependencyProperty CellSettingsProperty =
			DependencyProperty.Register("CellSettings",
					typeof(CellSettings),
					typeof(ListViewSettings),
					new CalendarPropertyMetadata(
						null,
						new PropertyChangedCallback(OnCellSettingsChanged),
						new CoerceValueCallback(OnCoerceCellSettingsValue)));


		/// <summary>
		/// Identifies the CalendarStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty CalendarStyleProperty =
			DependencyProperty.Register("CalendarStyle",
					typeof(CalendarStyle),
					typeof(ListViewSettings),
					new CalendarPropertyMetadata(
						null,
						new PropertyChangedCallback(OnCellSettingsChanged),
						new CoerceValueCallback(OnCoerceCalendarStyleValue)));


		/// <summary>
		/// Identifies the HeaderStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderStyleProperty =
			DependencyProperty.Register("HeaderStyle",
					typeof(CalendarStyle),
					typeof(ListViewSettings),
					new CalendarPropertyMetadata(
						null,
						new PropertyChangedCallback(OnCellSettingsChanged),
						new CoerceValueCallback(OnCoerceCalendarStyleValue)));


		/// <summary>
		/// Identifies the SubHeaderStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty SubHeaderStyleProperty =
			DependencyProperty.Register("SubHeaderStyle",
					typeof(CalendarStyle),
					typeof(ListViewSettings),
					new CalendarPropertyMetadata(
						null,
						new PropertyChangedCallback(OnCellSettingsChanged),
						new CoerceValueCallback(OnCoerceCalendarStyleValue)));


		/// <summary>
		/// Identifies the GroupHeaderStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty GroupHeaderStyleProperty =
			DependencyProperty.Register("GroupHeaderStyle",
					typeof(CalendarStyle),
					typeof(ListViewSettings),
					new CalendarPropertyMetadata(
						null,
						new PropertyChangedCallback(OnCellSettingsChanged),
						new CoerceValueCallback(OnCoerceCalendarStyleValue)));


		/// <summary>
		/// Identifies the SelectedElementsStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedElementsStyleProperty =
			DependencyProperty.Register("SelectedElementsStyle",
					typeof(CalendarStyle),
					typeof(ListViewSettings),
					new CalendarPropertyMetadata(
						null,
						new PropertyChangedCallback(OnCellSettingsChanged),
						new CoerceValueCallback(OnCoerceCalendarStyleValue)));


		/// <summary>
		/// Identifies the SelectedElementsHeaderStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedElementsHeaderStyleProperty =
			DependencyProperty.Register("SelectedElementsHeaderStyle",
					typeof(CalendarStyle),
					typeof(ListViewSettings),
					new CalendarPropertyMetadata(
						null,
						new PropertyChangedCallback(OnCellSettingsChanged),
						new CoerceValueCallback(OnCoerceCalendarStyleValue)));


		/// <summary>
		/// Gets or sets the cell settings used by the control.
		/// </summary>
		/// <value>A CellSettings object.</value>
		/// <remarks>
		/// <para>
		/// Use this property to set the appearance of individual 
		/// calendar cells and date cells in it.
		/// </para>
		/// </remarks>
		public CellSettings CellSettings
		{
			// The value read here is the coerced one, so it can differ from what was last
			// assigned.
			get { return (CellSettings)GetValue(CellSettingsProperty); }
			set { SetValue(CellSettingsProperty, value); }
		}


		/// <summary>
		/// Gets or sets the CalendarStyle object for the control.
		/// </summary>
		/// <value>A CalendarStyle object.</value>
		/// <remarks>
		/// <para>Use this property to change main calendar style.</para>
		/// </remarks>
		public CalendarStyle CalendarStyle
		{
			get { return (CalendarStyle)GetValue(CalendarStyleProperty); }
			set { SetValue(CalendarStyleProperty, value); }
		}


		/// <summary>
		/// Gets or sets the CalendarStyle object for the control.
		/// </summary>
		/// <value>A CalendarStyle object.</value>
		/// <remarks>
		/// <para>Use this property to change main header style.</para>
		/// </remarks>
		public CalendarStyle HeaderStyle
		{
			get { return (CalendarStyle)GetValue(HeaderStyleProperty); }
			set { SetValue(HeaderStyleProperty, value); }
		}


		/// <summary>
		/// Gets or sets the CalendarStyle object for the control.
		/// </summary>
		/// <value>A CalendarStyle object.</value>
		/// <remarks>
		/// <para>Use this property to change main subheader style.</para>
		/// </remarks>
		public CalendarStyle SubHeaderStyle
		{
			get { return (CalendarStyle)GetValue(SubHeaderStyleProperty); }
			set { SetValue(SubHeaderStyleProperty, value); }
		}


		/// <summary>
		/// Gets or sets the CalendarStyle object for the control.
		/// </summary>
		/// <value>A CalendarStyle object.</value>
		/// <remarks>
		/// <para>Use this property to change group header style.</para>
		/// </remarks>
		public CalendarStyle GroupHeaderStyle
		{
			get { return (CalendarStyle)GetValue(GroupHeaderStyleProperty); }
			set { SetValue(GroupHeaderStyleProperty, value); }
		}


		/// <summary>
		/// Gets or sets the CalendarStyle object for the control.
		/// </summary>
		/// <value>A CalendarStyle object.</value>
		/// <remarks>
		/// <para>Use this property to change selected elements style.</para>
		/// </remarks>
		public CalendarStyle SelectedElementsStyle
		{
			get { return (CalendarStyle)GetValue(SelectedElementsStyleProperty); }
			set { SetValue(SelectedElementsStyleProperty, value); }
		}


		/// <summary>
		/// Gets or sets the CalendarStyle object for the control.
		/// </summary>
		/// <value>A CalendarStyle object.</value>
		/// <remarks>
		/// <para>Use this property to change selected elements header style.</para>
		/// </remarks>
		public CalendarStyle SelectedElementsHeaderStyle
		{
			get { return (CalendarStyle)GetValue(SelectedElementsHeaderStyleProperty); }
			set { SetValue(SelectedElementsHeaderStyleProperty, value); }
		}




		/// <summary>
		/// Identifies the CellUnits dependency property.
		/// </summary>
		public static readonly DependencyProperty CellUnitsProperty =
			DependencyProperty.Register("CellUnits",
			typeof(TimeUnit),
			typeof(ListViewSettings),
			new CalendarPropertyMetadata(
				TimeUnit.Second,
				OnSettingsChanged,
				MetadataFlags.AffectsLayout));

		/// <summary>
		/// Gets or sets the time units that are grouped in a single cell.
		/// </summary>
		/// <value>The time units that are grouped in a single cell.</value>
		public TimeUnit CellUnits
		{
			// The default is TimeUnit.Second, and a change marks the view for relayout through
			// MetadataFlags.AffectsLayout.
			get { return (TimeUnit)GetValue(CellUnitsProperty); }
			set { SetValue(CellUnitsProperty, value); }
		}


		/// <summary>
		/// Identifies the NumberOfCells dependency property.
		/// </summary>
		public static readonly DependencyProperty NumberOfCellsProperty =
			DependencyProperty.Register("NumberOfCells",
			typeof(int),
			typeof(ListViewSettings),
			new CalendarPropertyMetadata(0,
				OnSettingsChanged,
				MetadataFlags.AffectsLayout));

		/// <summary>
		/// Gets or sets total number of cells in the control.
		/// </summary>
		public int NumberOfCells
		{
			// The default of 0 is not raised to 1 the way VisibleCells is, so code reading this
			// must allow for zero cells.
			get { return (int)GetValue(NumberOfCellsProperty); }
			set { SetValue(NumberOfCellsProperty, value); }
		}



		/// <summary>
		/// Identifies the VisibleCells dependency property.
		/// </summary>
		public static readonly DependencyProperty VisibleCellsProperty =
			DependencyProperty.Register("VisibleCells",
			typeof(int),
			typeof(ListViewSettings),
			new CalendarPropertyMetadata(0,
				new PropertyChangedCallback(OnVisibleCellsChanged),
				MetadataFlags.AffectsLayout));

		/// <summary>
		/// Gets or sets the number of visible cells in the control.
		/// </summary>
		public int VisibleCells
		{
			// The change callback raises values below 1 to 1, so after any assignment the stored
			// value is at least 1; only the registered default of 0 is never raised, since no
			// change callback runs for it.
			get { return (int)GetValue(VisibleCellsProperty); }
			set { SetValue(VisibleCellsProperty, value); }
		}

		/// <summary>
		/// Caps the visible count at the total, so a layout never asks for more cells than exist.
		/// With VisibleCells 10 and NumberOfCells 4 the result is 4; with NumberOfCells 0 it is 0
		/// even though VisibleCells is at least 1.
		/// </summary>
		internal int RealVisibleCells
		{
			get
			{
				return Math.Min(VisibleCells, NumberOfCells);
			}
		}




		/// <summary>
		/// Identifies the HeaderStyles dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderStylesProperty =
			DependencyProperty.Register("HeaderStyles",
			typeof(ListViewHeaderStyles),
			typeof(ListViewSettings),
			new CalendarPropertyMetadata(ListViewHeaderStyles.None,
				OnSettingsChanged)); 

		/// <summary>
		/// Gets or sets the set of buttons displayed in the view header.
		/// </summary>
		public ListViewHeaderStyles HeaderStyles
		{
			// The default is ListViewHeaderStyles.None.
			get { return (ListViewHeaderStyles)GetValue(HeaderStylesProperty); }
			set { SetValue(HeaderStylesProperty, value); }
		}


		/// <summary>
		/// Identifies the HeaderSize dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderSizeProperty =
			DependencyProperty.Register("HeaderSize",
			typeof(int),
			typeof(ListViewSettings),
			new CalendarPropertyMetadata(0,
				OnSettingsChanged));

		/// <summary>
		/// Gets or sets the size of the view headers.
		/// </summary>
		public int HeaderSize
		{
			get { return (int)GetValue(HeaderSizeProperty); }
			set { SetValue(HeaderSizeProperty, value); }
		}




		/// <summary>
		/// Identifies the Orientation dependency property.
		/// </summary>
		public static readonly DependencyProperty OrientationProperty =
			DependencyProperty.Register("Orientation",
			typeof(Orientation),
			typeof(ListViewSettings),
			new CalendarPropertyMetadata(Orientation.Horizontal,
				OnSettingsChanged,
				MetadataFlags.AffectsLayout));

		/// <summary>
		/// Gets or sets the orientation of the panel.
		/// </summary>
		public Orientation Orientation
		{
			// IsHorizontal and IsVertical both read this value, so exactly one of them is true for
			// the two Orientation values.
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}



		/// <summary>
		/// Identifies the ItemOrientation dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemOrientationProperty =
			DependencyProperty.Register("ItemOrientation",
			typeof(Orientation),
			typeof(ListViewSettings),
			new CalendarPropertyMetadata(Orientation.Horizontal,
				OnSettingsChanged,
				MetadataFlags.AffectsLayout));

		/// <summary>
		/// Gets or sets the orientation of the items.
		/// </summary>
		public Orientation ItemOrientation
		{
			get { return (Orientation)GetValue(ItemOrientationProperty); }
			set { SetValue(ItemOrientationProperty, value); }
		}




		/// <summary>
		/// Identifies the OddWeeksBrush dependency property.
		/// </summary>
		public static readonly DependencyProperty OddWeeksBrushProperty =
			DependencyProperty.Register("OddWeeksBrush",
			typeof(Brush),
			typeof(ListViewSettings),
			new CalendarPropertyMetadata(null,
				OnSettingsChanged,
				MetadataFlags.AffectsRender | MetadataFlags.AffectsBackground));

		/// <summary>
		/// Gets or sets the brush used to fill a background of cells that belong to odd weeks.
		/// </summary>
		public Brush OddWeeksBrush
		{
			// The default is null, so odd weeks get no fill of their own until a brush is set.
			get { return (Brush)GetValue(OddWeeksBrushProperty); }
			set { SetValue(OddWeeksBrushProperty, value); }
		}




		/// <summary>
		/// Identifies the EvenWeeksBrush dependency property.
		/// </summary>
		public static readonly DependencyProperty EvenWeeksBrushProperty =
			DependencyProperty.Register("EvenWeeksBrush",
			typeof(Brush),
			typeof(ListViewSettings),
			new CalendarPropertyMetadata(null,
				OnSettingsChanged,
				MetadataFlags.AffectsRender | MetadataFlags.AffectsBackground));

		/// <summary>
		/// Gets or sets the brush used to fill a background of cells that belong to even weeks.
		/// </summary>
		public Brush EvenWeeksBrush
		{
			get { return (Brush)GetValue(EvenWeeksBrushProperty); }
			set { SetValue(EvenWeeksBrushProperty, value); }
		}



		/// <summary>
		/// Identifies the <see cref="TitleFormat"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TitleFormatProperty =
			DependencyProperty.Register("TitleFormat",
					typeof(string),
					typeof(ListViewSettings),
					new CalendarPropertyMetadata(
						null,
						new PropertyChangedCallback(OnSettingsChanged)));


		/// <summary>
		/// Gets or sets the format used to display the view title.
		/// </summary>
		/// <value>A format string.</value>
		public string TitleFormat
		{
			// The default is null, so readers of this value must handle a missing format.
			get { return (string)GetValue(TitleFormatProperty); }
			set { SetValue(TitleFormatProperty, value); }
		}



		/// <summary>
		/// Identifies the RotateHeaderTexts dependency property.
		/// </summary>
		public static readonly DependencyProperty RotateHeaderTextsProperty =
			DependencyProperty.Register("RotateHeaderTexts",
			typeof(bool),
			typeof(ListViewSettings),
			new CalendarPropertyMetadata(false,
				OnSettingsChanged,
				MetadataFlags.AffectsLayout | MetadataFlags.AffectsRender));

		/// <summary>
		/// Gets or sets a value which determines whether the texts in the headers will be rotated.
		/// </summary>
		public bool RotateHeaderTexts
		{
			get { return (bool)GetValue(RotateHeaderTextsProperty); }
			set { SetValue(RotateHeaderTextsProperty, value); }
		}






		/// <summary>
		/// Identifies the RotateGroupHeaderTexts dependency property.
		/// </summary>
		public static readonly DependencyProperty RotateGroupHeaderTextsProperty =
			DependencyProperty.Register("RotateGroupHeaderTexts",
			typeof(bool),
			typeof(ListViewSettings),
			new CalendarPropertyMetadata(false,
				OnSettingsChanged,
				MetadataFlags.AffectsLayout | MetadataFlags.AffectsRender));


		/// <summary>
		/// Gets or sets a value which determines whether the texts in the group headers will be rotated.
		/// </summary>
		public bool RotateGroupHeaderTexts
		{
			get { return (bool)GetValue(RotateGroupHeaderTextsProperty); }
			set { SetValue(RotateGroupHeaderTextsProperty, value); }
		}




		/// <summary>
		/// Identifies the VisibleColumns dependency property.
		/// </summary>
		public static readonly DependencyProperty VisibleColumnsProperty =
			DependencyProperty.Register("VisibleColumns",
					typeof(int),
					typeof(ListViewSettings),
					new CalendarPropertyMetadata(0,
						new PropertyChangedCallback(OnVisibleColumnsChanged),
						MetadataFlags.AffectsLayout));

		/// <summary>
		/// Gets or sets how many columns/rows will be visible at once, when orientation is horizontal/vertical.
		/// </summary>
		public int VisibleColumns
		{
			// The change callback keeps assigned values at 1 or more, in the same way as
			// VisibleCells.
			get { return (int)GetValue(VisibleColumnsProperty); }
			set { SetValue(VisibleColumnsProperty, value); }
		}




		/// <summary>
		/// Identifies the ShowGroupHeader dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowGroupHeaderProperty =
			DependencyProperty.Register("ShowGroupHeader",
			typeof(bool),
			typeof(ListViewSettings),
			new CalendarPropertyMetadata(false,
				OnSettingsChanged));


		/// <summary>
		/// Gets or sets a value indicating whether the control should display the group header.
		/// </summary>
		public bool ShowGroupHeader
		{
			get { return (bool)GetValue(ShowGroupHeaderProperty); }
			set { SetValue(ShowGroupHeaderProperty, value); }
		}



		/// <summary>
		/// Identifies the GroupHeaderSize dependency property.
		/// </summary>
		public static readonly DependencyProperty GroupHeaderSizeProperty =
			DependencyProperty.Register("GroupHeaderSize",
			typeof(int),
			typeof(ListViewSettings),
			new CalendarPropertyMetadata(0,
				OnSettingsChanged));


		/// <summary>
		/// Gets or sets the group header size.
		/// </summary>
		public int GroupHeaderSize
		{
			get { return (int)GetValue(GroupHeaderSizeProperty); }
			set { SetValue(GroupHeaderSizeProperty, value); }
		}




		/// <summary>
		/// Identifies the EnableSnapping dependency property.
		/// </summary>
		public readonly static DependencyProperty EnableSnappingProperty =
			DependencyProperty.Register("EnableSnapping",
			typeof(bool),
			typeof(ListViewSettings),
			new CalendarPropertyMetadata(false,
				OnSettingsChanged,
				MetadataFlags.AffectsRender | MetadataFlags.AffectsInteraction));

		/// <summary>
		/// Gets or sets a value indicating whether items snap to the snap unit.
		/// </summary>
		public bool EnableSnapping
		{
			get { return (bool)GetValue(EnableSnappingProperty); }
			set { SetValue(EnableSnappingProperty, value); }
		}



		/// <summary>
		/// Identifies the FreeDrag dependency property.
		/// </summary>
		public readonly static DependencyProperty FreeDragProperty =
			DependencyProperty.Register("FreeDrag",
			typeof(bool),
			typeof(ListViewSettings),
			new CalendarPropertyMetadata(false,
				OnSettingsChanged,
				MetadataFlags.AffectsRender | MetadataFlags.AffectsInteraction));

		/// <summary>
		/// Gets or sets a value indicating whether items can be dragged freely.
		/// </summary>
		public bool FreeDrag
		{
			get { return (bool)GetValue(FreeDragProperty); }
			set { SetValue(FreeDragProperty, value); }
		}



		/// <summary>
		/// Identifies the EnableVirtualItemSpace dependency property.
		/// </summary>
		public readonly static DependencyProperty EnableVirtualItemSpaceProperty =
			DependencyProperty.Register("EnableVirtualItemSpace",
			typeof(bool),
			typeof(ListViewSettings),
			new CalendarPropertyMetadata(false,
				OnSettingsChanged,
				MetadataFlags.AffectsLayout));

		/// <summary>
		/// Gets or sets a value indicating whether the control uses a virtual item space.
		/// </summary>
		public bool EnableVirtualItemSpace
		{
			get { return (bool)GetValue(EnableVirtualItemSpaceProperty); }
			set { SetValue(EnableVirtualItemSpaceProperty, value); }
		}





		/// <summary>
		/// Identifies the TotalLaneCount dependency property.
		/// </summary>
		public readonly static DependencyProperty TotalLaneCountProperty =
			DependencyProperty.Register("TotalLaneCount",
			typeof(int),
			typeof(ListViewSettings),
			new CalendarPropertyMetadata(0,
				OnSettingsChanged,
				MetadataFlags.AffectsLayout));


		/// <summary>
		/// Gets or sets the total lanes count.
		/// </summary>
		public int TotalLaneCount
		{
			get { return (int)GetValue(TotalLaneCountProperty); }
			set { SetValue(TotalLaneCountProperty, value); }
		}




		/// <summary>
		/// Identifies the ShowNavigationButtons dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowNavigationButtonsProperty =
			DependencyProperty.Register("ShowNavigationButtons",
			typeof(bool),
			typeof(ListViewSettings),
			new CalendarPropertyMetadata(false,
				OnSettingsChanged));


		/// <summary>
		/// Gets or sets a value indicating whether the control should display scrolling buttons.
		/// </summary>
		public bool ShowNavigationButtons
		{
			get { return (bool)GetValue(ShowNavigationButtonsProperty); }
			set { SetValue(ShowNavigationButtonsProperty, value); }
		}




		/// <summary>
		/// Identifies the ScrollStep dependency property.
		/// </summary>
		public static readonly DependencyProperty ScrollStepProperty =
			DependencyProperty.Register("ScrollStep",
			typeof(int),
			typeof(ListViewSettings),
			new CalendarPropertyMetadata(0,
							OnSettingsChanged));

		/// <summary>
		/// Gets or sets the scroll step used when navigation buttons are pressed.
		/// </summary>
		public int ScrollStep
		{
			get { return (int)GetValue(ScrollStepProperty); }
			set { SetValue(ScrollStepProperty, value); }
		}




		/// <summary>
		/// Identifies the SnapUnit dependency property.
		/// </summary>
		public static readonly DependencyProperty SnapUnitProperty =
			DependencyProperty.Register("SnapUnit",
			typeof(TimeUnit),
			typeof(ListViewSettings),
			new CalendarPropertyMetadata(TimeUnit.Second,
				OnSettingsChanged,
				MetadataFlags.AffectsRender | MetadataFlags.AffectsInteraction));

		/// <summary>
		/// Gets or sets the time unit in which the ListView items snap.
		/// </summary>
		public TimeUnit SnapUnit
		{
			get { return (TimeUnit)GetValue(SnapUnitProperty); }
			set { SetValue(SnapUnitProperty, value); }
		}

		/// <summary>
		/// Identifies the SnapUnitCount dependency property.
		/// </summary>
		public static readonly DependencyProperty SnapUnitCountProperty =
			DependencyProperty.Register("SnapUnitCount",
			typeof(int),
			typeof(ListViewSettings),
			new CalendarPropertyMetadata(0,
							OnSnapUnitCountChanged,
							MetadataFlags.AffectsRender | MetadataFlags.AffectsInteraction));

		/// <summary>
		/// Gets or sets at which unit interval should the ListViewItems snap.
		/// </summary>
		public int SnapUnitCount
		{
			// The change callback keeps assigned values at 1 or more, so a snap interval of zero
			// units never stays stored after an assignment.
			get { return (int)GetValue(SnapUnitCountProperty); }
			set { SetValue(SnapUnitCountProperty, value); }
		}



		/// <summary>
		/// Gets a value indicating whether this instance is horizontal.
		/// </summary>
		/// <value><c>true</c> if this instance is horizontal; otherwise, <c>false</c>.</value>
		internal bool IsHorizontal
		{
			get { return Orientation == Orientation.Horizontal; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance is vertical.
		/// </summary>
		/// <value><c>true</c> if this instance is vertical; otherwise, <c>false</c>.</value>
		internal bool IsVertical
		{
			get { return Orientation == Orientation.Vertical; }
		}

        internal static void OnVisibleCellsChanged(DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
			// Writing the property from inside its own change callback starts a nested change
			// notification with the value 1. That nested call passes the check and forwards the
			// change, and then this outer call forwards the original event as well.
			if ((d as ListViewSettings).VisibleCells < 1)
				(d as ListViewSettings).VisibleCells = 1;

            // This runs even when the value was just raised to 1, so listeners get the original
            // event after the nested one.
            OnSettingsChanged(d, e);
		}

        internal static void OnVisibleColumnsChanged(DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
			// Uses the same clamp-then-forward pattern as OnVisibleCellsChanged, with the same
			// nested notification.
			if ((d as ListViewSettings).VisibleColumns < 1)
				(d as ListViewSettings).VisibleColumns = 1;

            OnSettingsChanged(d, e);
		}

        internal static void OnSnapUnitCountChanged(DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
			// Uses the same clamp-then-forward pattern, so the snap interval stays at least one
			// SnapUnit once it has been assigned.
			if ((d as ListViewSettings).SnapUnitCount < 1)
				(d as ListViewSettings).SnapUnitCount = 1;

            OnSettingsChanged(d, e);
		}
	}
}
