using System.Windows;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// Defines the appearance and behaviour of the items in all views: their size, padding, the
	/// bands for moving and resizing, the icons shown and their styles.
	/// </summary>
	public class ItemSettings : CalendarSettings
	{
		/// <summary>
		/// Initializes a new instance of the ItemSettings class. The styles are coerced here so that
		/// each instance has style objects of its own from the start.
		/// </summary>
		public ItemSettings()
		{
			CoerceValue(CalendarStyleProperty);
			CoerceValue(SelectedItemStyleProperty);
			CoerceValue(PointedItemStyleProperty);
			CoerceValue(PointedSelectedItemStyleProperty);
		}

		/// <summary>
		/// Identifies the CalendarStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty CalendarStyleProperty =
			DependencyProperty.Register("CalendarStyle", typeof(CalendarStyle), typeof(ItemSettings),
				new CalendarPropertyMetadata(null, OnPropertyChanged, CoerceStyleProperty, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the SelectedItemStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedItemStyleProperty =
			DependencyProperty.Register("SelectedItemStyle", typeof(CalendarStyle), typeof(ItemSettings),
				new CalendarPropertyMetadata(null, OnPropertyChanged, CoerceStyleProperty, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the PointedItemStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty PointedItemStyleProperty =
			DependencyProperty.Register("PointedItemStyle", typeof(CalendarStyle), typeof(ItemSettings),
				new CalendarPropertyMetadata(null, OnPropertyChanged, CoerceStyleProperty, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the PointedSelectedItemStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty PointedSelectedItemStyleProperty =
			DependencyProperty.Register("PointedSelectedItemStyle", typeof(CalendarStyle), typeof(ItemSettings),
				new CalendarPropertyMetadata(null, OnPropertyChanged, CoerceStyleProperty, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the CapIncompleteSegments dependency property.
		/// </summary>
		public static readonly DependencyProperty CapIncompleteSegmentsProperty =
			DependencyProperty.Register("CapIncompleteSegments", typeof(bool), typeof(ItemSettings),
				new CalendarPropertyMetadata(false, OnPropertyChanged, MetadataFlags.ItemPositions));

		/// <summary>
		/// Identifies the EnableDefaultRendering dependency property.
		/// </summary>
		public static readonly DependencyProperty EnableDefaultRenderingProperty =
			DependencyProperty.Register("EnableDefaultRendering", typeof(bool), typeof(ItemSettings),
				new CalendarPropertyMetadata(true, OnPropertyChanged, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the HeaderSize dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderSizeProperty =
			DependencyProperty.Register("HeaderSize", typeof(int), typeof(ItemSettings),
				new CalendarPropertyMetadata(20, OnPropertyChanged, MetadataFlags.ItemPositions));

		/// <summary>
		/// Identifies the ItemsVisible dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemsVisibleProperty =
			DependencyProperty.Register("ItemsVisible", typeof(bool), typeof(ItemSettings),
				new CalendarPropertyMetadata(true, OnPropertyChanged, MetadataFlags.ItemPositions));

		/// <summary>
		/// Identifies the MoveBandSize dependency property.
		/// </summary>
		public static readonly DependencyProperty MoveBandSizeProperty =
			DependencyProperty.Register("MoveBandSize", typeof(int), typeof(ItemSettings),
				new CalendarPropertyMetadata(5, OnPropertyChanged, MetadataFlags.AffectsInteraction));

		/// <summary>
		/// Identifies the Padding dependency property.
		/// </summary>
		public static readonly DependencyProperty PaddingProperty =
			DependencyProperty.Register("Padding", typeof(Thickness), typeof(ItemSettings),
				new CalendarPropertyMetadata(new Thickness(2), OnPropertyChanged, MetadataFlags.ItemPositions));

		/// <summary>
		/// Identifies the ResizeBandSize dependency property.
		/// </summary>
		public static readonly DependencyProperty ResizeBandSizeProperty =
			DependencyProperty.Register("ResizeBandSize", typeof(int), typeof(ItemSettings),
				new CalendarPropertyMetadata(0, OnPropertyChanged, MetadataFlags.AffectsInteraction));

		/// <summary>
		/// Identifies the ScaleClocks dependency property.
		/// </summary>
		public static readonly DependencyProperty ScaleClocksProperty =
			DependencyProperty.Register("ScaleClocks", typeof(bool), typeof(ItemSettings),
				new CalendarPropertyMetadata(false, OnPropertyChanged, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the ShowContinuationArrows dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowContinuationArrowsProperty =
			DependencyProperty.Register("ShowContinuationArrows", typeof(bool), typeof(ItemSettings),
				new CalendarPropertyMetadata(true, OnPropertyChanged, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the ShowItemEffect dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowItemEffectProperty =
			DependencyProperty.Register("ShowItemEffect", typeof(bool), typeof(ItemSettings),
				new CalendarPropertyMetadata(false, OnPropertyChanged, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the ShowMoreItemsCue dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowMoreItemsCueProperty =
			DependencyProperty.Register("ShowMoreItemsCue", typeof(bool), typeof(ItemSettings),
				new CalendarPropertyMetadata(true, OnPropertyChanged, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the ShowRecurrenceExceptionIcons dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowRecurrenceExceptionIconsProperty =
			DependencyProperty.Register("ShowRecurrenceExceptionIcons", typeof(bool), typeof(ItemSettings),
				new CalendarPropertyMetadata(true, OnPropertyChanged, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the ShowRecurrenceIcons dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowRecurrenceIconsProperty =
			DependencyProperty.Register("ShowRecurrenceIcons", typeof(bool), typeof(ItemSettings),
				new CalendarPropertyMetadata(true, OnPropertyChanged, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the ShowReminderIcons dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowReminderIconsProperty =
			DependencyProperty.Register("ShowReminderIcons", typeof(bool), typeof(ItemSettings),
				new CalendarPropertyMetadata(true, OnPropertyChanged, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the Size dependency property.
		/// </summary>
		public static readonly DependencyProperty SizeProperty =
			DependencyProperty.Register("Size", typeof(int), typeof(ItemSettings),
				new CalendarPropertyMetadata(19, OnPropertyChanged, MetadataFlags.ItemPositions));

		/// <summary>
		/// Identifies the UseExtendedStyles dependency property.
		/// </summary>
		public static readonly DependencyProperty UseExtendedStylesProperty =
			DependencyProperty.Register("UseExtendedStyles", typeof(bool), typeof(ItemSettings),
				new CalendarPropertyMetadata(false, OnPropertyChanged, MetadataFlags.AffectsRender));

		/// <summary>
		/// Identifies the UseStyledText dependency property.
		/// </summary>
		public static readonly DependencyProperty UseStyledTextProperty =
			DependencyProperty.Register("UseStyledText", typeof(bool), typeof(ItemSettings),
				new CalendarPropertyMetadata(false, OnPropertyChanged, MetadataFlags.AffectsRender));

		/// <summary>
		/// Gets or sets the style of the items.
		/// </summary>
		public CalendarStyle CalendarStyle
		{
			get { return (CalendarStyle)GetValue(CalendarStyleProperty); }
			set { SetValue(CalendarStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the style of the selected items.
		/// </summary>
		public CalendarStyle SelectedItemStyle
		{
			get { return (CalendarStyle)GetValue(SelectedItemStyleProperty); }
			set { SetValue(SelectedItemStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the style of the item under the mouse.
		/// </summary>
		public CalendarStyle PointedItemStyle
		{
			get { return (CalendarStyle)GetValue(PointedItemStyleProperty); }
			set { SetValue(PointedItemStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the style of a selected item under the mouse.
		/// </summary>
		public CalendarStyle PointedSelectedItemStyle
		{
			get { return (CalendarStyle)GetValue(PointedSelectedItemStyleProperty); }
			set { SetValue(PointedSelectedItemStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether item segments that continue in another cell are capped.
		/// </summary>
		public bool CapIncompleteSegments
		{
			get { return (bool)GetValue(CapIncompleteSegmentsProperty); }
			set { SetValue(CapIncompleteSegmentsProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the items are drawn with their default look.
		/// </summary>
		public bool EnableDefaultRendering
		{
			get { return (bool)GetValue(EnableDefaultRenderingProperty); }
			set { SetValue(EnableDefaultRenderingProperty, value); }
		}

		/// <summary>
		/// Gets or sets the size of an item's header.
		/// </summary>
		public int HeaderSize
		{
			get { return (int)GetValue(HeaderSizeProperty); }
			set { SetValue(HeaderSizeProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether items are shown.
		/// </summary>
		public bool ItemsVisible
		{
			get { return (bool)GetValue(ItemsVisibleProperty); }
			set { SetValue(ItemsVisibleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the size of the band by which an item is moved.
		/// </summary>
		public int MoveBandSize
		{
			get { return (int)GetValue(MoveBandSizeProperty); }
			set { SetValue(MoveBandSizeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the space between the items and their cells.
		/// </summary>
		public Thickness Padding
		{
			get { return (Thickness)GetValue(PaddingProperty); }
			set { SetValue(PaddingProperty, value); }
		}

		/// <summary>
		/// Gets or sets the size of the bands at an item's ends by which it is resized.
		/// </summary>
		public int ResizeBandSize
		{
			get { return (int)GetValue(ResizeBandSizeProperty); }
			set { SetValue(ResizeBandSizeProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the clock icons are scaled with the item.
		/// </summary>
		public bool ScaleClocks
		{
			get { return (bool)GetValue(ScaleClocksProperty); }
			set { SetValue(ScaleClocksProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether arrows mark items that continue outside the view.
		/// </summary>
		public bool ShowContinuationArrows
		{
			get { return (bool)GetValue(ShowContinuationArrowsProperty); }
			set { SetValue(ShowContinuationArrowsProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the items' visual effect is shown.
		/// </summary>
		public bool ShowItemEffect
		{
			get { return (bool)GetValue(ShowItemEffectProperty); }
			set { SetValue(ShowItemEffectProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether a cue marks cells with more items than are shown.
		/// </summary>
		public bool ShowMoreItemsCue
		{
			get { return (bool)GetValue(ShowMoreItemsCueProperty); }
			set { SetValue(ShowMoreItemsCueProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether recurrence exceptions show their icon.
		/// </summary>
		public bool ShowRecurrenceExceptionIcons
		{
			get { return (bool)GetValue(ShowRecurrenceExceptionIconsProperty); }
			set { SetValue(ShowRecurrenceExceptionIconsProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether recurring items show their icon.
		/// </summary>
		public bool ShowRecurrenceIcons
		{
			get { return (bool)GetValue(ShowRecurrenceIconsProperty); }
			set { SetValue(ShowRecurrenceIconsProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether items with a reminder show its icon.
		/// </summary>
		public bool ShowReminderIcons
		{
			get { return (bool)GetValue(ShowReminderIconsProperty); }
			set { SetValue(ShowReminderIconsProperty, value); }
		}

		/// <summary>
		/// Gets or sets the size of an item across the time axis.
		/// </summary>
		public int Size
		{
			get { return (int)GetValue(SizeProperty); }
			set { SetValue(SizeProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the pointed item styles are used.
		/// </summary>
		public bool UseExtendedStyles
		{
			get { return (bool)GetValue(UseExtendedStylesProperty); }
			set { SetValue(UseExtendedStylesProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the item texts may hold styled (formatted) text.
		/// </summary>
		public bool UseStyledText
		{
			get { return (bool)GetValue(UseStyledTextProperty); }
			set { SetValue(UseStyledTextProperty, value); }
		}
	}
}
