/*
 * Presents one calendar item as a templated WPF control and keeps its display state in step with
 * the owning calendar and the item. The constructor binds calendar settings and icon visibilities,
 * and the view and orientation bindings feed a shared callback that recomputes the effective
 * Orientation. Property changes on the item and its recurrence master arrive through weak event
 * subscriptions and are turned into layout actions on the calendar. Layout code in the assembly
 * assigns the start and end cells, grid placement, border flags and template references through
 * internal properties, and assigning a cell refreshes the matching time at once.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.ComponentModel;
using System.Collections.Generic;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// IWeakEventListener lets PropertyChangedEventManager deliver item changes without the item
	/// holding a strong reference to this presenter.
	/// </summary>
	public class ItemPresenter : Control, IWeakEventListener
	{
		static ItemPresenter()
		{
			// Points the default style key at this type, so the theme style and template declared
			// for ItemPresenter are used rather than those of Control.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ItemPresenter), new FrameworkPropertyMetadata(typeof(ItemPresenter)));
		}

		public ItemPresenter(Calendar calendar)
		{
			// These four bindings track calendar settings; a change to the current view or to
			// either orientation setting reaches OnOrientationPropertyChanged through the property
			// callbacks.
			SetBinding(ItemSettingsProperty, new Binding("ItemSettings") { Source = calendar });
			SetBinding(CurrentViewProperty, new Binding("CurrentView") { Source = calendar });
			SetBinding(ListItemOrientationProperty, new Binding("ListViewSettings.ItemOrientation") { Source = calendar });
			SetBinding(TimetableItemOrientationProperty, new Binding("TimetableSettings.Orientation") { Source = calendar });
				
			// The reminder icon shows whenever the item has a reminder. NullVisibilityConverter maps a
			// non-null value to Visible and null to Collapsed.
			Binding showReminderIconBinding = new Binding("Item.Reminder") { Source = this };
			showReminderIconBinding.Converter = new NullVisibilityConverter();
			SetBinding(ReminderIconVisibilityProperty, showReminderIconBinding);

			// Both recurrence icons bind to the same value; the converter parameter chooses which
			// recurrence state makes each one visible.
			Binding showRecurrenceOccurrenceIcon = new Binding("ItemData.RecurrenceState") { Source = this };
			showRecurrenceOccurrenceIcon.Converter = new RecurrenceVisibilityConverter();
			showRecurrenceOccurrenceIcon.ConverterParameter = "Occurrence";
			SetBinding(RecurrenceIconVisibilityProperty, showRecurrenceOccurrenceIcon);

			Binding showRecurrenceExceptionIcon = new Binding("ItemData.RecurrenceState") { Source = this };
			showRecurrenceExceptionIcon.Converter = new RecurrenceVisibilityConverter();
			showRecurrenceExceptionIcon.ConverterParameter = "Exception";
			SetBinding(RecurrenceExceptionIconVisibilityProperty, showRecurrenceExceptionIcon);

			// Keeps keyboard focus from stopping on the presenter itself.
			IsTabStop = false;
			Calendar = calendar;

			// All four borders start enabled, overriding the false field initializers.
			DrawLeftBorder = true;
			DrawTopBorder = true;
			DrawRightBorder = true;
			DrawBottomBorder = true;
		}

		protected override HitTestResult HitTestCore(PointHitTestParameters hitTestParameters)
		{
			// Any point within the rendered bounds counts as a hit, whatever the template draws
			// there; points outside return null so the hit test passes on.
			bool hitTestSucceeded = new Rect(RenderSize).Contains(hitTestParameters.HitPoint);
						
			if (!hitTestSucceeded)
			{
				return null;
			}

			return new PointHitTestResult(this, hitTestParameters.HitPoint);
		}

		#region visual children

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			// Header stays null when the template has no PART_HeaderText or that part is not a
			// FrameworkElement.
			Header = GetTemplateChild("PART_HeaderText") as FrameworkElement;
		}

		#endregion

		#region item

		public static readonly DependencyProperty ItemProperty = DependencyProperty.Register(
			"Item", typeof(Item), typeof(ItemPresenter),
			new PropertyMetadata(OnItemChanged));

		public Item Item
		{
			get { return (Item)GetValue(ItemProperty); }
			internal set { SetValue(ItemProperty, value); }
		}

		private static void OnItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as ItemPresenter).OnItemChanged(e.OldValue as Item, e.NewValue as Item);
		}

		/// <summary>
		/// Detaches from the old item and its recurrence master before attaching to the new ones,
		/// so a reused presenter reacts only to its current item. The empty property name
		/// subscribes to every property change, and changes on the master arrive with the master as
		/// sender.
		/// </summary>
		protected virtual void OnItemChanged(Item oldItem, Item newItem)
		{
			if (oldItem != null)
			{
				PropertyChangedEventManager.RemoveListener(oldItem, this, "");

				if(oldItem.Recurrence != null && oldItem.Recurrence.Master != null)
				{
					PropertyChangedEventManager.RemoveListener(oldItem.Recurrence.Master, this, "");
				}
			}

			if (newItem != null)
			{
				PropertyChangedEventManager.AddListener(newItem, this, "");

				if (newItem.Recurrence != null && newItem.Recurrence.Master != null)
				{
					PropertyChangedEventManager.AddListener(newItem.Recurrence.Master, this, "");
				}
			}
		}

		bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			// Only PropertyChangedEventManager events are handled and acknowledged with true; any
			// other manager type is reported as unhandled.
			if (managerType == typeof(PropertyChangedEventManager))
			{
				OnItemPropertyChanged(sender, e as PropertyChangedEventArgs);
				return true;
			}
			return false;
		}

		/// <summary>
		/// The checks are independent, but the property names differ, so at most one group fires.
		/// Settings, reminder, state and children changes request a Settings layout action without
		/// an item; time changes do so only when recurrences are expanded and the sender has a
		/// recurrence; data, resource, always-on-top and group changes pass the changed item along.
		/// </summary>
		private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			string propName = e.PropertyName;
			var changedItem = sender as Item;

			if (propName == "Settings" || propName == "Reminder" || propName == "State" || propName == "Children")
			{
				Calendar.ApplyViewAction(LayoutChangeKind.Settings, null);
			}

			if (propName == "StartTime" || propName == "EndTime")
			{
				if (Calendar.ExpandRecurrences && changedItem.Recurrence != null)
				{
					Calendar.ApplyViewAction(LayoutChangeKind.Settings, null);
				}
			}

			if (propName == "Data" || propName == "Resource" || propName == "AlwaysOnTop" || propName == "Group")
			{
				Calendar.ApplyViewAction(LayoutChangeKind.Settings, changedItem);
			}

			// The virtual hook runs for every change, including names none of the checks above
			// match.
			OnItemPropertyChanged(propName);
		}

		/// <summary>
		/// Extension point for derived presenters, called after the calendar has been told about
		/// the change.
		/// </summary>
		protected virtual void OnItemPropertyChanged(string propertyName)
		{
		}

        #endregion

        #region calendar

        public static readonly DependencyProperty CalendarProperty = DependencyProperty.Register(
            "Calendar", typeof(Calendar), typeof(ItemPresenter),
            new PropertyMetadata(null));

        /// <summary>
        /// Assigned by the constructor; OnItemPropertyChanged depends on it being set before any
        /// item change arrives.
        /// </summary>
        public Calendar Calendar
        {
            get { return (Calendar)GetValue(CalendarProperty); }
            internal set { SetValue(CalendarProperty, value); }
        }

        #endregion

        #region itemSettings

        public static readonly DependencyProperty ItemSettingsProperty = DependencyProperty.Register(
		"ItemSettings", typeof(ItemSettings), typeof(ItemPresenter),
		new PropertyMetadata(null));

		public ItemSettings ItemSettings
		{
			get { return (ItemSettings)GetValue(ItemSettingsProperty); }
			internal set { SetValue(ItemSettingsProperty, value); }
		}

		#endregion

		#region showReminderIcon

		/// <summary>
		/// Collapsed until the constructor's binding supplies a value; the two recurrence icon
		/// properties below follow the same pattern.
		/// </summary>
		public static readonly DependencyProperty ReminderIconVisibilityProperty = DependencyProperty.Register(
			"ReminderIconVisibility", typeof(Visibility), typeof(ItemPresenter),
			new PropertyMetadata(Visibility.Collapsed));

		public Visibility ReminderIconVisibility
		{
			get { return (Visibility)GetValue(ReminderIconVisibilityProperty); }
			internal set { SetValue(ReminderIconVisibilityProperty, value); }
		}

		#endregion

		#region showRecurrenceIcon

		public static readonly DependencyProperty RecurrenceIconVisibilityProperty = DependencyProperty.Register(
			"RecurrenceIconVisibility", typeof(Visibility), typeof(ItemPresenter),
			new PropertyMetadata(Visibility.Collapsed));

		public Visibility RecurrenceIconVisibility
		{
			get { return (Visibility)GetValue(RecurrenceIconVisibilityProperty); }
			internal set { SetValue(RecurrenceIconVisibilityProperty, value); }
		}

		#endregion

		#region showRecurrenceExceptionIcon

		public static readonly DependencyProperty RecurrenceExceptionIconVisibilityProperty = DependencyProperty.Register(
			"RecurrenceExceptionIconVisibility", typeof(Visibility), typeof(ItemPresenter),
			new PropertyMetadata(Visibility.Collapsed));

		public Visibility RecurrenceExceptionIconVisibility
		{
			get { return (Visibility)GetValue(RecurrenceExceptionIconVisibilityProperty); }
			internal set { SetValue(RecurrenceExceptionIconVisibilityProperty, value); }
		}

		#endregion

		#region status

		public static readonly DependencyProperty SelectedProperty = DependencyProperty.Register(
			"Selected", typeof(bool), typeof(ItemPresenter),
			new PropertyMetadata(false));

		public bool Selected
		{
			get { return (bool)GetValue(SelectedProperty); }
			internal set { SetValue(SelectedProperty, value); }
		}

		#endregion

		#region orientation

		/// <summary>
		/// The effective orientation exposed to the template, starting as Horizontal and recomputed
		/// by OnOrientationPropertyChanged.
		/// </summary>
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(
			"Orientation", typeof(System.Windows.Controls.Orientation), typeof(ItemPresenter),
			new PropertyMetadata(System.Windows.Controls.Orientation.Horizontal, OnOrientationChanged));

		public Orientation Orientation
		{
			get { return (Orientation)GetValue(OrientationProperty); }
			internal set { SetValue(OrientationProperty, value); }
		}

		private static void OnOrientationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as ItemPresenter).OnOrientationChanged(
				(Orientation)e.OldValue, (Orientation)e.NewValue);
		}

		/// <summary>
		/// Extension point for derived presenters whenever the effective orientation changes.
		/// </summary>
		protected virtual void OnOrientationChanged(
			Orientation oldOrientation, Orientation newOrientation)
		{
		}

		#endregion

		#region CurrentView

		/// <summary>
		/// Private and used only as a binding target, so that a change of the calendar's current
		/// view re-runs the orientation logic; the two orientation properties below work the same
		/// way.
		/// </summary>
		private static readonly DependencyProperty CurrentViewProperty = DependencyProperty.Register(
		"CurrentView", typeof(CalendarView), typeof(ItemPresenter),
		new PropertyMetadata(OnOrientationPropertyChanged));

		private CalendarView CurrentView
		{
			get { return (CalendarView)GetValue(CurrentViewProperty); }
			set { SetValue(CurrentViewProperty, value); }
		}

		#endregion

		#region ListItemOrientation

		private static readonly DependencyProperty ListItemOrientationProperty = DependencyProperty.Register(
			"ListItemOrientation", typeof(System.Windows.Controls.Orientation), typeof(ItemPresenter),
			new PropertyMetadata(OnOrientationPropertyChanged));

		internal Orientation ListItemOrientation
		{
			get { return (Orientation)GetValue(ListItemOrientationProperty); }
			set { SetValue(ListItemOrientationProperty, value); }
		}

		#endregion

		#region TimetableItemOrientation

		private static readonly DependencyProperty TimetableItemOrientationProperty = DependencyProperty.Register(
			"TimetableItemOrientation", typeof(System.Windows.Controls.Orientation), typeof(ItemPresenter),
			new PropertyMetadata(OnOrientationPropertyChanged));

		internal Orientation TimetableItemOrientation
		{
			get { return (Orientation)GetValue(TimetableItemOrientationProperty); }
			set { SetValue(TimetableItemOrientationProperty, value); }
		}

		#endregion

		#region OrientationPropertyChanged

		private static void OnOrientationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as ItemPresenter).OnOrientationPropertyChanged();
		}

		/// <summary>
		/// The locals named vertical and horizontal hold the list and timetable settings, not fixed
		/// orientations. For example, in Timetable view with a Horizontal timetable setting, a
		/// Complex item gets Vertical and any other item type gets Horizontal; List view takes the
		/// list setting unchanged; every other view is Horizontal.
		/// </summary>
		private void OnOrientationPropertyChanged()
		{
			CalendarView currentView = CurrentView;
			System.Windows.Controls.Orientation vertical = this.ListItemOrientation;
			System.Windows.Controls.Orientation horizontal = this.TimetableItemOrientation;

			if (currentView == CalendarView.List)
			{
				Orientation = vertical;
			}
			else if (currentView == CalendarView.Timetable)
			{
				// The timetable setting is inverted for Complex items only.
				if (ItemType == ItemType.Complex)
				{
					Orientation = horizontal == System.Windows.Controls.Orientation.Horizontal ?
						System.Windows.Controls.Orientation.Vertical :
						System.Windows.Controls.Orientation.Horizontal;
				}
				else
				{
					Orientation = horizontal;
				}
			}
			else
			{
				Orientation = System.Windows.Controls.Orientation.Horizontal;
			}
		}

		#endregion

		#region arrows

		/// <summary>
		/// Both arrow visibilities default to Collapsed and have internal setters, so only code in
		/// this assembly can show them.
		/// </summary>
		public static readonly DependencyProperty StartArrowImageVisibilityProperty = DependencyProperty.Register(
			"StartArrowImageVisibility", typeof(Visibility), typeof(ItemPresenter),
			new PropertyMetadata(Visibility.Collapsed));

		public Visibility StartArrowImageVisibility
		{
			get { return (Visibility)GetValue(StartArrowImageVisibilityProperty); }
			internal set { SetValue(StartArrowImageVisibilityProperty, value); }
		}

		public static readonly DependencyProperty EndArrowImageVisibilityProperty = DependencyProperty.Register(
			"EndArrowImageVisibility", typeof(Visibility), typeof(ItemPresenter),
			new PropertyMetadata(Visibility.Collapsed));

		public Visibility EndArrowImageVisibility
		{
			get { return (Visibility)GetValue(EndArrowImageVisibilityProperty); }
			internal set { SetValue(EndArrowImageVisibilityProperty, value); }
		}

		#endregion

		#region style

		public static readonly DependencyProperty ItemStyleProperty = DependencyProperty.Register(
			"ItemStyle", typeof(CalendarStyle), typeof(ItemPresenter),
			new PropertyMetadata(null));

		public CalendarStyle ItemStyle
		{
			get { return (CalendarStyle)GetValue(ItemStyleProperty); }
			internal set { SetValue(ItemStyleProperty, value); }
		}

		/// <summary>
		/// Defaults to a fixed identifier string; the internal setter lets assembly code choose
		/// another key.
		/// </summary>
		public static readonly DependencyProperty StyleKeyProperty = DependencyProperty.Register(
		"StyleKey", typeof(string), typeof(ItemPresenter),
		new PropertyMetadata("2313D8A1-3F6C-5CB0-A70D-A4A118B1BD2B"));

		public string StyleKey
		{
			get { return (string)GetValue(StyleKeyProperty); }
			internal set { SetValue(StyleKeyProperty, value); }
		}

		#endregion

		#region MoveBandVisibility

		/// <summary>
		/// Unlike most properties here, the move band settings have public setters, so templates
		/// and consumers can change them directly.
		/// </summary>
		public static readonly DependencyProperty MoveBandVisibilityProperty = DependencyProperty.Register(
			"MoveBandVisibility", typeof(Visibility), typeof(ItemPresenter),
			new PropertyMetadata(Visibility.Visible));

		public Visibility MoveBandVisibility
		{
			get { return (Visibility)GetValue(MoveBandVisibilityProperty); }
			set { SetValue(MoveBandVisibilityProperty, value); }
		}

		#endregion

		#region MoveBandMargin

		/// <summary>
		/// Registered without metadata, so the default is a zero Thickness on every side.
		/// </summary>
		public static readonly DependencyProperty MoveBandMarginProperty = DependencyProperty.Register(
			"MoveBandMargin", typeof(Thickness), typeof(ItemPresenter), null);

		public Thickness MoveBandMargin
		{
			get { return (Thickness)GetValue(MoveBandMarginProperty); }
			set { SetValue(MoveBandMarginProperty, value); }
		}

		#endregion

		#region HeaderTextMargin

		/// <summary>
		/// Also defaults to a zero Thickness; the private setter means only this class can change
		/// it.
		/// </summary>
		public static readonly DependencyProperty HeaderTextMarginProperty = DependencyProperty.Register(
			"HeaderTextMargin", typeof(Thickness), typeof(ItemPresenter), null);

		public Thickness HeaderTextMargin
		{
			get { return (Thickness)GetValue(HeaderTextMarginProperty); }
			private set { SetValue(HeaderTextMarginProperty, value); }
		}

		#endregion

		#region StartTime

		/// <summary>
		/// Mirrors the first visible date of StartCell, refreshed whenever StartCell is assigned or
		/// UpdateTimes runs; EndTime mirrors the last visible date of EndCell in the same way.
		/// </summary>
		public static readonly DependencyProperty StartTimeProperty = DependencyProperty.Register(
			"StartTime", typeof(DateTime), typeof(ItemPresenter),
			new PropertyMetadata(OnStartTimeChanged));

		public DateTime StartTime
		{
			get { return (DateTime)GetValue(StartTimeProperty); }
			private set { SetValue(StartTimeProperty, value); }
		}

		private static void OnStartTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as ItemPresenter).OnStartTimeChanged((DateTime)e.OldValue, (DateTime)e.NewValue);
		}

		protected virtual void OnStartTimeChanged(DateTime oldValue, DateTime newValue)
		{
		}

		#endregion

		#region EndTime

		public static readonly DependencyProperty EndTimeProperty = DependencyProperty.Register(
			"EndTime", typeof(DateTime), typeof(ItemPresenter),
			new PropertyMetadata(OnEndTimeChanged));

		public DateTime EndTime
		{
			get { return (DateTime)GetValue(EndTimeProperty); }
			private set { SetValue(EndTimeProperty, value); }
		}

		private static void OnEndTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as ItemPresenter).OnEndTimeChanged((DateTime)e.OldValue, (DateTime)e.NewValue);
		}

		protected virtual void OnEndTimeChanged(DateTime oldValue, DateTime newValue)
		{
		}

		#endregion

		/// <summary>
		/// Re-reads both boundary dates from the current cells, for use after the cells' visible
		/// range moves; both StartCell and EndCell must already be set, or the call throws.
		/// </summary>
		internal void UpdateTimes()
		{
			StartTime = startCell.FirstVisibleDate();
			EndTime = endCell.LastVisibleDate();
		}

		/// <summary>
		/// Setting the type re-evaluates Orientation, because Timetable view inverts the
		/// orientation for Complex items.
		/// </summary>
		internal ItemType ItemType
		{
			get { return itemType; }
			set
			{
				itemType = value;
				OnOrientationPropertyChanged();
			}
		}

		/// <summary>
		/// Layout state for this presenter; the recurrence icon bindings read RecurrenceState
		/// through this property.
		/// </summary>
		internal ItemLayoutState ItemData
		{
			get { return this.data; }
			set { this.data = value; }
		}

		internal CalendarViewBase StartCell
		{
			get { return this.startCell; }
			set 
			{ 
				// Assigning a cell updates StartTime from it at once, so a null cell throws here.
				this.startCell = value;
				StartTime = startCell.FirstVisibleDate();
			}
		}

		internal CalendarViewBase EndCell
		{
			get { return this.endCell; }
			set 
			{ 
				// Same as StartCell: the cell's last visible date becomes EndTime straight away,
				// and a null cell throws.
				this.endCell = value;
				EndTime = endCell.LastVisibleDate();
			}
		}

		internal FrameworkElement StartElement
		{
			get { return this.startElement; }
			set { this.startElement = value; }
		}

		internal FrameworkElement EndElement
		{
			get { return this.endElement; }
			set { this.endElement = value; }
		}

		/// <summary>
		/// This and the placement values below are stored as given, with no range checks and no
		/// change notification.
		/// </summary>
		internal int ColumnSpanOffset
		{
			get { return this.columnSpanOffset; }
			set { this.columnSpanOffset = value; }
		}

		internal FrameworkElement Projection
		{
			get { return this.projection; }
			set { this.projection = value; }
		}

		internal FrameworkElement Header
		{
			get { return this.headerText; }
			set { this.headerText = value; }
		}

		/// <summary>
		/// The border flags are plain fields, so changing one does not by itself cause the
		/// presenter to redraw.
		/// </summary>
		internal bool DrawLeftBorder
		{
			get { return this.drawLeftBorder; }
			set { this.drawLeftBorder = value; }
		}

		internal bool DrawTopBorder
		{
			get { return this.drawTopBorder; }
			set { this.drawTopBorder = value; }
		}

		internal bool DrawRightBorder
		{
			get { return this.drawRightBorder; }
			set { this.drawRightBorder = value; }
		}

		internal bool DrawBottomBorder
		{
			get { return this.drawBottomBorder; }
			set { this.drawBottomBorder = value; }
		}

		/// <summary>
		/// Image references are stored for other code; assigning one does not change the template.
		/// </summary>
		internal Image StartArrowImage
		{
			get { return this.startArrowImage; }
			set { this.startArrowImage = value; }
		}

		internal Image EndArrowImage
		{
			get { return this.endArrowImage; }
			set { this.endArrowImage = value; }
		}

		internal Image ReminderImage
		{
			get { return this.reminderImage; }
			set { this.reminderImage = value; }
		}

		internal Image RecurrenceImage
		{
			get { return this.recurrenceImage; }
			set { this.recurrenceImage = value; }
		}

		internal int Column
		{
			get { return this.column; }
			set { this.column = value; }
		}

		internal int Row
		{
			get { return this.row; }
			set { this.row = value; }
		}

		internal int ColumnSpan
		{
			get { return this.columnSpan; }
			set { this.columnSpan = value; }
		}

		internal int RowSpan
		{
			get { return this.rowSpan; }
			set { this.rowSpan = value; }
		}

		private ItemLayoutState data;
		/// <summary>
		/// Writing this field directly skips the orientation refresh that the ItemType setter
		/// performs.
		/// </summary>
		internal ItemType itemType;
		private CalendarViewBase startCell, endCell;
		private FrameworkElement startElement;
		private FrameworkElement endElement;
		private int columnSpanOffset;
		private FrameworkElement projection;
		private FrameworkElement headerText;
		/// <summary>
		/// The false initializers are overridden, since the constructor sets all four flags to
		/// true.
		/// </summary>
		private bool drawLeftBorder = false, drawTopBorder = false,
			drawRightBorder = false, drawBottomBorder = false;
		private Image startArrowImage, endArrowImage, reminderImage, recurrenceImage;
		int column, row, columnSpan, rowSpan;

		#region converters

		/// <summary>
		/// One-way only: ConvertBack throws, so a binding that uses it must not write values back.
		/// </summary>
		private class NullVisibilityConverter : IValueConverter
		{
			public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
			{
				return value != null ? Visibility.Visible : Visibility.Collapsed;
			}

			public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// The value must be a RecurrenceState, otherwise the cast throws. The parameter Occurrence
		/// or Exception picks which state shows the icon.
		/// </summary>
		private class RecurrenceVisibilityConverter : IValueConverter
		{
			public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
			{
				var recState = (RecurrenceState)value;
				var recType = (string)parameter;

				if (recType == "Occurrence")
				{
					return recState == RecurrenceState.Occurrence ? Visibility.Visible : Visibility.Collapsed;
				}
				else if(recType == "Exception")
				{
					return recState == RecurrenceState.Exception ? Visibility.Visible : Visibility.Collapsed;
				}
				else
				{
					// Any other parameter makes the icon visible regardless of the recurrence
					// state.
					return Visibility.Visible;
				}
			}

			public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
			{
				throw new NotSupportedException();
			}
		}

		#endregion
	}
}
