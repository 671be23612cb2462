/*
 * A WPF calendar control that shows one of five nested views (time, month, year, decade, century)
 * and keeps them in step through one shared date and selection. OnApplyTemplate gathers a Border
 * and a Cell for each view into two parallel lists indexed by the integer value of CurrentView, so
 * that value must match the list order. Date changes from the navigation buttons or cell scrolling
 * rebuild the header text; a change of CurrentView plays a zoom-and-fade transition between the
 * two views' Borders. Selections picked inside a cell flow back into DateSelection and Date and
 * are then pushed to every cell, guarded by the dateUpdate and skipUpdate flags.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Globalization;

namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// WPF control providing calendar/time selection functionality.
	/// </summary>
	public class Calendar : ContentControl
	{
		/// <summary>
		/// Cached Type of Calendar, used as the owner type for every dependency property registered
		/// in the static constructor.
		/// </summary>
		private static readonly Type calendarType;

		/// <summary>
		/// Property keys for the control; each is registered with its name, type and default in the
		/// static constructor, and the CLR wrappers further down read and write through them.
		/// </summary>
		public static readonly DependencyProperty HeaderHeightProperty;
		public static readonly DependencyProperty SubHeaderHeightProperty;
		public static readonly DependencyProperty WeekHeaderWidthProperty;
		public static readonly DependencyProperty ShowTodayProperty;
		public static readonly DependencyProperty ShowPaddingDaysProperty;
		public static readonly DependencyProperty SelectionOnTopProperty;
		public static readonly DependencyProperty CurrentViewProperty;
		public static readonly DependencyProperty WeekHeaderAlignmentProperty;
		public static readonly DependencyProperty DayOfWeekFormatProperty;
		public static readonly DependencyProperty SelectionModeProperty;
		public static readonly DependencyProperty MaxDrillInProperty;
		public static readonly DependencyProperty MaxDrillOutProperty;
		public static readonly DependencyProperty HeaderBorderThicknessProperty;
		public static readonly DependencyProperty ContentBorderThicknessProperty;
		public static readonly DependencyProperty ButtonBorderThicknessProperty;
		public static readonly DependencyProperty TimeViewFormatProperty;
		public static readonly DependencyProperty MonthViewFormatProperty;
		public static readonly DependencyProperty YearViewFormatProperty;
		public static readonly DependencyProperty DecadeViewFormatProperty;
		public static readonly DependencyProperty CenturyViewFormatProperty;
		public static readonly DependencyProperty ContentBackgroundProperty;
		public static readonly DependencyProperty ContentBorderBrushProperty;
		public static readonly DependencyProperty HeaderBackgroundProperty;
		public static readonly DependencyProperty HeaderBorderBrushProperty;
		public static readonly DependencyProperty ButtonBackgroundProperty;
		public static readonly DependencyProperty ButtonOverBackgroundProperty;
		public static readonly DependencyProperty ButtonPressedBackgroundProperty;
		public static readonly DependencyProperty ButtonBorderBrushProperty;
		public static readonly DependencyProperty DateProperty;
		internal static readonly DependencyProperty HeaderTextProperty;
		public static readonly DependencyProperty DateSelectionProperty;
		internal static readonly DependencyProperty HoverDateSelectionProperty;
		public static readonly DependencyProperty HolidaysDateSelectionProperty;
		internal static readonly DependencyProperty FocusDateProperty;
		public static readonly DependencyProperty HeaderProperty;
		public static readonly DependencyProperty HeaderTemplateProperty;
		public static readonly DependencyProperty DefaultItemTemplateProperty;
		public static readonly DependencyProperty PaddingItemTemplateProperty;
		public static readonly DependencyProperty TodayItemTemplateProperty;
		public static readonly DependencyProperty WeekendItemTemplateProperty;
		public static readonly DependencyProperty HolidayItemTemplateProperty;
		public static readonly DependencyProperty SelectionItemTemplateProperty;
		public static readonly DependencyProperty HoverItemTemplateProperty;
		public static readonly DependencyProperty FocusItemTemplateProperty;

		/// <summary>
		/// One Border per view, in the order time, month, year, decade, century; filled by
		/// OnApplyTemplate and still null until then, which the change callbacks check for.
		/// </summary>
		private List<Border> views;
		/// <summary>
		/// One Cell per view, parallel to views, so cells[i] is the content of views[i].
		/// </summary>
		private List<Cell> cells;
		/// <summary>
		/// True while a view transition is animating; cell selection changes and header clicks are
		/// ignored until the storyboard completes.
		/// </summary>
		private bool dateUpdate;
		/// <summary>
		/// True while a cell's selections are being copied back into this control, so the change
		/// callbacks do not push the same collections back out to every cell.
		/// </summary>
		private bool skipUpdate;

		/// <summary>
		/// Registers all dependency properties once per type; the defaults given here are shared by
		/// every Calendar instance.
		/// </summary>
		static Calendar()
		{
			calendarType = typeof(Calendar);

			HeaderHeightProperty = DependencyProperty.Register(StringTable.Get(35498), typeof(double), calendarType, new PropertyMetadata(30.0));
			SubHeaderHeightProperty = DependencyProperty.Register(StringTable.Get(35818), typeof(double), calendarType, new PropertyMetadata(25.0));
			WeekHeaderWidthProperty = DependencyProperty.Register(StringTable.Get(35714), typeof(double), calendarType, new PropertyMetadata(25.0));
			ShowTodayProperty = DependencyProperty.Register(StringTable.Get(35745), typeof(bool), calendarType, new PropertyMetadata(true, OnShowTodayChanged));
			ShowPaddingDaysProperty = DependencyProperty.Register(StringTable.Get(35653), typeof(bool), calendarType, new PropertyMetadata(false));
			SelectionOnTopProperty = DependencyProperty.Register(StringTable.Get(35690), typeof(bool), calendarType, new PropertyMetadata(false));
			CurrentViewProperty = DependencyProperty.Register(StringTable.Get(35588), typeof(CalendarView), calendarType, new PropertyMetadata(CalendarView.Month, OnCurrentViewChanged));
			WeekHeaderAlignmentProperty = DependencyProperty.Register(StringTable.Get(35608), typeof(WeekHeaderAlignment), calendarType, new PropertyMetadata(WeekHeaderAlignment.Left));
			DayOfWeekFormatProperty = DependencyProperty.Register(StringTable.Get(35020), typeof(DayOfWeekFormat), calendarType, new PropertyMetadata(DayOfWeekFormat.Abbreviated));
			SelectionModeProperty = DependencyProperty.Register(StringTable.Get(35068), typeof(SelectionMode), calendarType, new PropertyMetadata(SelectionMode.Single));
			MaxDrillInProperty = DependencyProperty.Register(StringTable.Get(35077), typeof(CalendarView), calendarType, new PropertyMetadata(CalendarView.Time, OnMaxDrillInChanged));
			MaxDrillOutProperty = DependencyProperty.Register(StringTable.Get(36151), typeof(CalendarView), calendarType, new PropertyMetadata(CalendarView.Century, OnMaxDrillOutChanged));
			HeaderBorderThicknessProperty = DependencyProperty.Register(StringTable.Get(33474), typeof(Thickness), calendarType, new PropertyMetadata(new Thickness(1)));
			ContentBorderThicknessProperty = DependencyProperty.Register(StringTable.Get(33512), typeof(Thickness), calendarType, new PropertyMetadata(new Thickness(1)));
			ButtonBorderThicknessProperty = DependencyProperty.Register(StringTable.Get(33521), typeof(Thickness), calendarType);
			TimeViewFormatProperty = DependencyProperty.Register(StringTable.Get(33439), typeof(string), calendarType, new PropertyMetadata(StringTable.Get(33452)));
			MonthViewFormatProperty = DependencyProperty.Register(StringTable.Get(33454), typeof(string), calendarType, new PropertyMetadata(StringTable.Get(33470)));
			YearViewFormatProperty = DependencyProperty.Register(StringTable.Get(33467), typeof(string), calendarType, new PropertyMetadata(StringTable.Get(33352)));
			DecadeViewFormatProperty = DependencyProperty.Register(StringTable.Get(33351), typeof(string), calendarType, new PropertyMetadata(StringTable.Get(33366)));
			CenturyViewFormatProperty = DependencyProperty.Register(StringTable.Get(33376), typeof(string), calendarType, new PropertyMetadata(StringTable.Get(33366)));
			ContentBackgroundProperty = DependencyProperty.Register(StringTable.Get(33288), typeof(Brush), calendarType, new PropertyMetadata(new SolidColorBrush(Colors.Gray)));
			ContentBorderBrushProperty = DependencyProperty.Register(StringTable.Get(33297), typeof(Brush), calendarType, new PropertyMetadata(new SolidColorBrush(Color.FromArgb(255, 40, 40, 40))));
			HeaderBackgroundProperty = DependencyProperty.Register(StringTable.Get(33008), typeof(Brush), calendarType, new PropertyMetadata(new SolidColorBrush(Colors.Gray)));
			HeaderBorderBrushProperty = DependencyProperty.Register(StringTable.Get(32899), typeof(Brush), calendarType, new PropertyMetadata(new SolidColorBrush(Color.FromArgb(255, 40, 40, 40))));
			ButtonBackgroundProperty = DependencyProperty.Register(StringTable.Get(32941), typeof(Brush), calendarType);
			ButtonOverBackgroundProperty = DependencyProperty.Register(StringTable.Get(33223), typeof(Brush), calendarType);
			ButtonPressedBackgroundProperty = DependencyProperty.Register(StringTable.Get(33254), typeof(Brush), calendarType);
			ButtonBorderBrushProperty = DependencyProperty.Register(StringTable.Get(34232), typeof(Brush), calendarType);
			// DateTime.Today is read once here, so the default Date is the day the type was
			// initialized, not the day each control is created.
			DateProperty = DependencyProperty.Register(StringTable.Get(34122), typeof(DateTime), calendarType, new PropertyMetadata(DateTime.Today, OnDateChanged));
			HeaderTextProperty = DependencyProperty.Register(StringTable.Get(34157), typeof(string), calendarType, new PropertyMetadata(string.Empty));
			// The change callback moves the CollectionChanged subscription from the old collection
			// to the new one and copies the collection to the cells.
			DateSelectionProperty = DependencyProperty.Register(StringTable.Get(34172), typeof(DateCollection), calendarType, new PropertyMetadata(null, OnDateSelectionChanged));
			HoverDateSelectionProperty = DependencyProperty.Register(StringTable.Get(34056), typeof(DateCollection), calendarType, new PropertyMetadata(null, OnHoverDateSelectionChanged));
			HolidaysDateSelectionProperty = DependencyProperty.Register(StringTable.Get(34100), typeof(DateCollection), calendarType);
			// DateTime.MinValue serves as "no focus date"; OnApplyTemplate only seeds the cells'
			// focus selections when the value differs from it.
			FocusDateProperty = DependencyProperty.Register(StringTable.Get(39656), typeof(DateTime), calendarType, new PropertyMetadata(DateTime.MinValue, OnFocusDateChanged));
			HeaderProperty = DependencyProperty.Register(StringTable.Get(39558), typeof(object), calendarType);
			HeaderTemplateProperty = DependencyProperty.Register(StringTable.Get(39571), typeof(DataTemplate), calendarType);
			// Each default here is a single empty DataTemplate instance, shared by all calendars
			// that do not set their own.
			DefaultItemTemplateProperty = DependencyProperty.Register(StringTable.Get(39485), typeof(DataTemplate), calendarType, new PropertyMetadata(new DataTemplate()));
			PaddingItemTemplateProperty = DependencyProperty.Register(StringTable.Get(39881), typeof(DataTemplate), calendarType, new PropertyMetadata(new DataTemplate()));
			TodayItemTemplateProperty = DependencyProperty.Register(StringTable.Get(39913), typeof(DataTemplate), calendarType, new PropertyMetadata(new DataTemplate()));
			WeekendItemTemplateProperty = DependencyProperty.Register(StringTable.Get(39814), typeof(DataTemplate), calendarType, new PropertyMetadata(new DataTemplate()));
			HolidayItemTemplateProperty = DependencyProperty.Register(StringTable.Get(39826), typeof(DataTemplate), calendarType, new PropertyMetadata(new DataTemplate()));
			SelectionItemTemplateProperty = DependencyProperty.Register(StringTable.Get(39870), typeof(DataTemplate), calendarType, new PropertyMetadata(new DataTemplate()));
			HoverItemTemplateProperty = DependencyProperty.Register(StringTable.Get(39748), typeof(DataTemplate), calendarType, new PropertyMetadata(new DataTemplate()));
			FocusItemTemplateProperty = DependencyProperty.Register(StringTable.Get(39804), typeof(DataTemplate), calendarType, new PropertyMetadata(new DataTemplate()));

			// Points the default style lookup at Calendar, so its theme style and template, which
			// must contain the named parts used in OnApplyTemplate, are applied.
			DefaultStyleKeyProperty.OverrideMetadata(calendarType, new FrameworkPropertyMetadata(calendarType));
		}

		/// <summary>
		/// Initializes a new instance of the Calendar class.
		/// </summary>
		public Calendar()
		{
			// Fills HeaderText and Header from the default Date and CurrentView before any
			// template exists.
			UpdateHeaderText();
			// Setting a new collection runs OnDateSelectionChanged, which subscribes to its
			// CollectionChanged; cells is still null, so nothing is pushed yet.
			DateSelection = new DateCollection();
		}

		/// <summary>
		/// Forwards key presses to the cell of the active view; requires the template to be
		/// applied, since cells is only built there.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			// Alt+F4 arrives as Key.System with SystemKey F4; it returns here so the cell never
			// treats it as navigation input.
			if ((Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt)
				if (e.Key == Key.System && e.SystemKey == Key.F4) return;
			// The integer value of CurrentView selects the matching cell.
			cells[(int)CurrentView].KeyProcessing(e);
		}

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			// Taking focus on click lets later key presses reach OnKeyDown.
			Focus();
		}

		/// <summary>
		/// Wires up the template parts: the template must supply both buttons, headerBorder and all
		/// five view Borders and Cells under these names, or the casts yield null and the
		/// dereferences below throw.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			IxvoTranButton previousButton = GetTemplateChild("previousButton") as IxvoTranButton;
			IxvoTranButton nextButton = GetTemplateChild("nextButton") as IxvoTranButton;

			previousButton.Click += OnPreviousButtonClick;
			nextButton.Click += OnNextButtonClick;

			Border headerBorder = GetTemplateChild("headerBorder") as Border;
			headerBorder.MouseLeftButtonDown += OnHeaderClick;

			// Order matters: list index equals the integer value of the view, as used by OnKeyDown
			// and OnCurrentViewChanged.
			views = new List<Border>();
			views.Add(GetTemplateChild("dayView") as Border);
			views.Add(GetTemplateChild("monthView") as Border);
			views.Add(GetTemplateChild("yearView") as Border);
			views.Add(GetTemplateChild("decadeView") as Border);
			views.Add(GetTemplateChild("centuryView") as Border);

			// Shows only the Border of the current view; the others stay collapsed until a view
			// transition reveals them.
			for (int i = 0; i < views.Count; i++)
			{
				if (i == (int)CurrentView)
					views[i].Visibility = Visibility.Visible;
				else
					views[i].Visibility = Visibility.Collapsed;
			}

			cells = new List<Cell>();
			cells.Add(GetTemplateChild("timeViewCell") as Cell);
			cells.Add(GetTemplateChild("monthViewCell") as Cell);
			cells.Add(GetTemplateChild("yearViewCell") as Cell);
			cells.Add(GetTemplateChild("decadeViewCell") as Cell);
			cells.Add(GetTemplateChild("centuryViewCell") as Cell);

			foreach (Cell cell in cells)
			{
				cell.DateSelectionChanged += OnCellDateSelectionChanged;
				cell.DateClicked += OnCellDateClicked;
				cell.Scrolled += OnCellScrolled;
				// Every cell receives the same DateSelection instance rather than its own copy.
				cell.DateSelection = DateSelection;
				
				// Only a focus date set before the template was applied is copied here; later
				// changes arrive through OnFocusDateChanged.
				if(FocusDate != DateTime.MinValue)
				{
					cell.FocusDateSelection.AddSingle(FocusDate);
				}

				// Only month cells get ShowToday at this point, although OnShowTodayChanged later
				// sets it on all cells.
				if (cell is MonthCell)
					cell.ShowToday = ShowToday;
			}
		}

		/// <summary>
		/// A date click inside a cell is re-raised to users as this control's DateClicked event
		/// with the same date.
		/// </summary>
		private void OnCellDateClicked(object sender, DateEventArgs e)
		{
			OnDateDoubleClick(new DateEventArgs(e.Date));
		}

		/// <summary>
		/// Maps a cell's scroll gesture onto the same stepping as the previous and next buttons;
		/// directions other than Left and Right do nothing.
		/// </summary>
		private void OnCellScrolled(object sender, DirectionEventArgs e)
		{
			if (e.Direction == NavigationDirection.Left)
				StepToPreviousView();
			
			if (e.Direction == NavigationDirection.Right)
				StepToNextView();
		}

		/// <summary>
		/// Pulls a selection made inside one cell back into the control, sets Date, and changes the
		/// view based on the cell's Tag.
		/// </summary>
		private void OnCellDateSelectionChanged(object sender, DateEventArgs e)
		{
			// Ignored during a view transition, so selection events fired while views animate do
			// not change the view again.
			if (dateUpdate)
				return;

			Cell cell = sender as Cell;

			// skipUpdate keeps the DateSelection and HoverDateSelection callbacks from pushing
			// these collections straight back to every cell.
			skipUpdate = true;
			DateSelection = cell.DateSelection;
			HoverDateSelection = cell.HoverDateSelection;
			skipUpdate = false;

			// Setting Date rebuilds the header text through OnDateChanged.
			Date = e.Date;

			// The cell's Tag string is parsed as an integer, reduced by one and floored at 0, then
			// raised to MaxDrillIn; e.g. Tag "3" gives 2 and Tag "0" gives -1, then 0, so picking
			// a date drops one view level but never below MaxDrillIn. A Tag that is not an integer
			// string makes int.Parse throw.
			CurrentView = (CalendarView)Math.Max((int)MaxDrillIn, Math.Max(int.Parse((string)cell.Tag) - 1, 0));
			// The public DateSelectionChanged event is raised only after the view change has been
			// requested.
			OnDateSelectionChanged(new DateEventArgs(e.Date));
		}
		/// <summary>
		/// Clicking the header moves one view level up (e.g. month to year), never past
		/// MaxDrillOut, and is ignored while a transition runs.
		/// </summary>
		private void OnHeaderClick(object sender, MouseButtonEventArgs e)
		{
			if (dateUpdate)
				return;

			int currView = (int)CurrentView;

			if (currView < (int)MaxDrillOut)
				CurrentView = (CalendarView)(currView + 1);
		}
		private void OnNextButtonClick(object sender, EventArgs e)
		{
			StepToNextView();
		}

		private void OnPreviousButtonClick(object sender, EventArgs e)
		{
			StepToPreviousView();
		}

		/// <summary>
		/// Moves Date back by one unit of the current view: a day, a month, a year, ten years or a
		/// hundred years.
		/// </summary>
		private void StepToPreviousView()
		{
			try
			{
				// These are separate ifs, not else-ifs, but only one matches because CurrentView
				// is read again and does not change in between.
				if (CurrentView == CalendarView.Time)
					Date = Date.AddDays(-1);
				if (CurrentView == CalendarView.Month)
					Date = Date.AddMonths(-1);
				if (CurrentView == CalendarView.Year)
					Date = Date.AddYears(-1);
				if (CurrentView == CalendarView.Decade)
					Date = Date.AddYears(-10);
				if (CurrentView == CalendarView.Century)
				{
					// Century stepping stops at year 100: e.g. year 150 minus 100 gives 50, which
					// is raised to 1 January 100, matching the lower century clamp in
					// OnCurrentViewChanged.
					var newDate = Date.AddYears(-100);
					if (newDate.Year < 100)
						newDate = new DateTime(100, 1, 1);
					Date = newDate;
				}
			}
			catch
			{
			}

			// Scrolled is raised even when Date did not change.
			OnScrolled(new EventArgs());
		}

		/// <summary>
		/// Mirror of StepToPreviousView moving forward; the century step is capped so the year
		/// never exceeds 9900.
		/// </summary>
		private void StepToNextView()
		{
			try
			{
				if (CurrentView == CalendarView.Time)
					Date = Date.AddDays(1);
				if (CurrentView == CalendarView.Month)
					Date = Date.AddMonths(1);
				if (CurrentView == CalendarView.Year)
					Date = Date.AddYears(1);
				if (CurrentView == CalendarView.Decade)
					Date = Date.AddYears(10);
				if (CurrentView == CalendarView.Century)
				{
					var newDate = Date.AddYears(100);
					// E.g. year 9850 plus 100 gives 9950, which is replaced by 1 January 9900.
					if (newDate.Year > 9900)
						newDate = new DateTime(9900, 1, 1);
					Date = newDate;
				}
			}
			catch
			{
			}

			OnScrolled(new EventArgs());
		}
		public double HeaderHeight
		{
			get { return (double)GetValue(HeaderHeightProperty); }
			set { SetValue(HeaderHeightProperty, value); }
		}

		public double SubHeaderHeight
		{
			get { return (double)GetValue(SubHeaderHeightProperty); }
			set { SetValue(SubHeaderHeightProperty, value); }
		}

		public double WeekHeaderWidth
		{
			get { return (double)GetValue(WeekHeaderWidthProperty); }
			set { SetValue(WeekHeaderWidthProperty, value); }
		}

		public bool ShowToday
		{
			get { return (bool)GetValue(ShowTodayProperty); }
			set { SetValue(ShowTodayProperty, value); }
		}

		/// <summary>
		/// Pushes the new ShowToday value to every cell once the template exists; before that,
		/// OnApplyTemplate reads the property itself.
		/// </summary>
		private static void OnShowTodayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			Calendar calendar = d as Calendar;
			if (calendar.cells != null)
				foreach (Cell cell in calendar.cells)
					cell.ShowToday = (bool)e.NewValue;
		}

		public bool ShowPaddingDays
		{
			get { return (bool)GetValue(ShowPaddingDaysProperty); }
			set { SetValue(ShowPaddingDaysProperty, value); }
		}

		public bool SelectionOnTop
		{
			get { return (bool)GetValue(SelectionOnTopProperty); }
			set { SetValue(SelectionOnTopProperty, value); }
		}

		public CalendarView CurrentView
		{
			get { return (CalendarView)GetValue(CurrentViewProperty); }
			set { SetValue(CurrentViewProperty, value); }
		}

		/// <summary>
		/// Static callback that forwards the old and new view to the instance method.
		/// </summary>
		private static void OnCurrentViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as Calendar).OnCurrentViewChanged(
				(CalendarView)e.OldValue,
				(CalendarView)e.NewValue);
		}

		/// <summary>
		/// Rebuilds the header, raises DrilledIn or DrilledOut, clamps Date into the range the new
		/// view can show, and animates from the old view's Border to the new one.
		/// </summary>
		private void OnCurrentViewChanged(CalendarView oldView, CalendarView newView)
		{
			UpdateHeaderText();
			// Before the template is applied only the header text changes; OnApplyTemplate later
			// shows the right Border directly.
			if (views == null)
				return;

			// A higher view index (e.g. month to year) counts as drilling out, a lower one as
			// drilling in.
			if ((int)newView > (int)oldView)
				RaiseDrilledOutEvent(new EventArgs());
			else
				RaiseDrilledInEvent(new EventArgs());
			
			// Each view keeps its range of years inside DateTime: the decade view limits Date to 1
			// January 10 through 1 January 9990 and the century view to years 100 through 9900,
			// the same bounds the stepping methods use.
			if (newView == CalendarView.Year && Date < new DateTime(1, 1, 1))
				Date = new DateTime(1, 1, 1);
			if (newView == CalendarView.Year && Date > new DateTime(9999, 1, 1))
				Date = new DateTime(9999, 1, 1);
			if (newView == CalendarView.Decade && Date < new DateTime(10, 1, 1))
				Date = new DateTime(10, 1, 1);
			if (newView == CalendarView.Decade && Date > new DateTime(9990, 1, 1))
				Date = new DateTime(9990, 1, 1);
			if (newView == CalendarView.Century && Date < new DateTime(100, 1, 1))
				Date = new DateTime(100, 1, 1);
			if (newView == CalendarView.Century && Date > new DateTime(9900, 1, 1))
				Date = new DateTime(9900, 1, 1);

			// The transform origin is the control's centre, so both Borders zoom about the middle
			// of the calendar.
			Calendar calendar = this;
			Border viewToke = views[(int)newView];
			Border prevToken = views[(int)oldView];
			// True when the new view has the higher index, i.e. when moving from a narrower to a
			// wider range such as month to year.
			bool driiIn = (int)oldView < (int)newView;
			double animationDuration = 250;
			double hOriginOffset = (calendar.ActualWidth / 2);
			double vOriginOffset = (calendar.ActualHeight / 2);

			// The incoming Border must be visible before its fade-in starts; the outgoing one is
			// collapsed only once the storyboard completes.
			viewToke.Visibility = Visibility.Visible;

			ScaleTransform newViewScaleTransform = new ScaleTransform();
			newViewScaleTransform.CenterX = hOriginOffset;
			newViewScaleTransform.CenterY = vOriginOffset;

			// A fresh ScaleTransform replaces any earlier RenderTransform so the
			// RenderTransform.ScaleX and ScaleY paths below have a target.
			viewToke.RenderTransform = newViewScaleTransform;

			DoubleAnimation newViewFadeIn = new DoubleAnimation();
			newViewFadeIn.Duration = new Duration(TimeSpan.FromMilliseconds(animationDuration));
			newViewFadeIn.From = 0;
			newViewFadeIn.To = 1;

			DoubleAnimation newViewScaleXIn = new DoubleAnimation();
			newViewScaleXIn.Duration = new Duration(TimeSpan.FromMilliseconds(animationDuration));

			DoubleAnimation newViewScaleYIn = new DoubleAnimation();
			newViewScaleYIn.Duration = new Duration(TimeSpan.FromMilliseconds(animationDuration));

			ScaleTransform prevViewScaleTransform = new ScaleTransform();
			prevViewScaleTransform.CenterX = hOriginOffset;
			prevViewScaleTransform.CenterY = vOriginOffset;

			prevToken.RenderTransform = prevViewScaleTransform;

			DoubleAnimation prevViewFadeOut = new DoubleAnimation();
			prevViewFadeOut.From = 1;
			prevViewFadeOut.To = 0;
			prevViewFadeOut.Duration = new Duration(TimeSpan.FromMilliseconds(animationDuration));

			DoubleAnimation prevViewScaleXOut = new DoubleAnimation();
			prevViewScaleXOut.Duration = new Duration(TimeSpan.FromMilliseconds(animationDuration));

			DoubleAnimation prevViewScaleYOut = new DoubleAnimation();
			prevViewScaleYOut.Duration = new Duration(TimeSpan.FromMilliseconds(animationDuration));

			// Moving to a higher index: the new view shrinks from twice its size to normal while
			// the old one shrinks to half, so the user seems to zoom out; the else branch reverses
			// both so the user seems to zoom in.
			if (driiIn)
			{
				newViewScaleXIn.From = 2;
				newViewScaleXIn.To = 1;

				newViewScaleYIn.From = 2;
				newViewScaleYIn.To = 1;

				prevViewScaleXOut.From = 1;
				prevViewScaleXOut.To = 0.5;

				prevViewScaleYOut.From = 1;
				prevViewScaleYOut.To = 0.5;
			}
			else
			{
				newViewScaleXIn.From = 0.5;
				newViewScaleXIn.To = 1;

				newViewScaleYIn.From = 0.5;
				newViewScaleYIn.To = 1;

				prevViewScaleXOut.From = 1;
				prevViewScaleXOut.To = 2;

				prevViewScaleYOut.From = 1;
				prevViewScaleYOut.To = 2;
			}

			// Each animation is passed to GridElementHelper.AddAnimation with its target Border
			// and property path, and all six run together for the same 250 ms.
			Storyboard transition = new Storyboard();

			GridElementHelper.AddAnimation(transition, newViewFadeIn, viewToke, new PropertyPath(OpacityProperty));
			GridElementHelper.AddAnimation(transition, prevViewFadeOut, prevToken, new PropertyPath(OpacityProperty));

			GridElementHelper.AddAnimation(transition, newViewScaleXIn, viewToke, new PropertyPath("RenderTransform.ScaleX"));
			GridElementHelper.AddAnimation(transition, newViewScaleYIn, viewToke, new PropertyPath("RenderTransform.ScaleY"));

			GridElementHelper.AddAnimation(transition, prevViewScaleXOut, prevToken, new PropertyPath("RenderTransform.ScaleX"));
			GridElementHelper.AddAnimation(transition, prevViewScaleYOut, prevToken, new PropertyPath("RenderTransform.ScaleY"));
			// Blocks cell selection changes and header clicks until Completed fires; if the
			// storyboard never completes, the flag stays set.
			this.dateUpdate = true;
			// The previous view is collapsed here, so both views are visible and overlap for the
			// length of the transition.
			transition.Completed += (object sender, EventArgs e) =>
			{
				prevToken.Visibility = Visibility.Collapsed;
				this.dateUpdate = false;
			};

			transition.Begin();
		}

		public WeekHeaderAlignment WeekHeaderAlignment
		{
			get { return (WeekHeaderAlignment)GetValue(WeekHeaderAlignmentProperty); }
			set { SetValue(WeekHeaderAlignmentProperty, value); }
		}

		public DayOfWeekFormat DayOfWeekFormat
		{
			get { return (DayOfWeekFormat)GetValue(DayOfWeekFormatProperty); }
			set { SetValue(DayOfWeekFormatProperty, value); }
		}

		public SelectionMode SelectionMode
		{
			get { return (SelectionMode)GetValue(SelectionModeProperty); }
			set { SetValue(SelectionModeProperty, value); }
		}

		public CalendarView MaxDrillIn
		{
			get { return (CalendarView)GetValue(MaxDrillInProperty); }
			set { SetValue(MaxDrillInProperty, value); }
		}

		/// <summary>
		/// Keeps MaxDrillIn no higher than MaxDrillOut: e.g. with MaxDrillOut at Year, setting
		/// MaxDrillIn to Century sets it back to Year.
		/// </summary>
		private static void OnMaxDrillInChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			Calendar calendar = d as Calendar;
			if (calendar.MaxDrillOut < (CalendarView)e.NewValue)
			{
				calendar.MaxDrillIn = calendar.MaxDrillOut;
				return;
			}
			calendar.MaxDrillIn = (CalendarView)e.NewValue;
		}

		public CalendarView MaxDrillOut
		{
			get { return (CalendarView)GetValue(MaxDrillOutProperty); }
			set { SetValue(MaxDrillOutProperty, value); }
		}

		/// <summary>
		/// The opposite guard: MaxDrillOut cannot go below MaxDrillIn; an attempt to do so sets it
		/// to MaxDrillIn instead.
		/// </summary>
		private static void OnMaxDrillOutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			Calendar calendar = d as Calendar;
			if (calendar.MaxDrillIn > (CalendarView)e.NewValue)
			{
				calendar.MaxDrillOut = calendar.MaxDrillIn;
				return;
			}
			calendar.MaxDrillOut = (CalendarView)e.NewValue;
		}

		public Thickness HeaderBorderThickness
		{
			get { return (Thickness)GetValue(HeaderBorderThicknessProperty); }
			set { SetValue(HeaderBorderThicknessProperty, value); }
		}

		public Thickness ContentBorderThickness
		{
			get { return (Thickness)GetValue(ContentBorderThicknessProperty); }
			set { SetValue(ContentBorderThicknessProperty, value); }
		}

		public Thickness ButtonBorderThickness
		{
			get { return (Thickness)GetValue(ButtonBorderThicknessProperty); }
			set { SetValue(ButtonBorderThicknessProperty, value); }
		}

		public string TimeViewFormat
		{
			get { return (string)GetValue(TimeViewFormatProperty); }
			set { SetValue(TimeViewFormatProperty, value); }
		}

		public string MonthViewFormat
		{
			get { return (string)GetValue(MonthViewFormatProperty); }
			set { SetValue(MonthViewFormatProperty, value); }
		}

		public string YearViewFormat
		{
			get { return (string)GetValue(YearViewFormatProperty); }
			set { SetValue(YearViewFormatProperty, value); }
		}

		public string DecadeViewFormat
		{
			get { return (string)GetValue(DecadeViewFormatProperty); }
			set { SetValue(DecadeViewFormatProperty, value); }
		}

		public string CenturyViewFormat
		{
			get { return (string)GetValue(CenturyViewFormatProperty); }
			set { SetValue(CenturyViewFormatProperty, value); }
		}

		public Brush ContentBackground
		{
			get { return (Brush)GetValue(ContentBackgroundProperty); }
			set	{ SetValue(ContentBackgroundProperty, value); }

		}

		public Brush ContentBorderBrush
		{
			get { return (Brush)GetValue(ContentBorderBrushProperty); }
			set { SetValue(ContentBorderBrushProperty, value); }
		}

		public Brush HeaderBackground
		{
			get { return (Brush)GetValue(HeaderBackgroundProperty); }
			set { SetValue(HeaderBackgroundProperty, value); }
		}

		public Brush HeaderBorderBrush
		{
			get {return (Brush) GetValue(HeaderBorderBrushProperty); }
			set { SetValue(HeaderBorderBrushProperty, value); }
		}

		public Brush ButtonBackground
		{
			get { return (Brush) GetValue(ButtonBackgroundProperty); }
			set { SetValue(ButtonBackgroundProperty, value); }
		}

		public Brush ButtonOverBackground
		{
			get { return (Brush) GetValue(ButtonOverBackgroundProperty); }
			set { SetValue(ButtonOverBackgroundProperty, value); }
		}

		public Brush ButtonPressedBackground
		{
			get { return (Brush) GetValue(ButtonPressedBackgroundProperty); }
			set { SetValue(ButtonPressedBackgroundProperty, value); }
		}

		public Brush ButtonBorderBrush
		{
			get { return (Brush) GetValue(ButtonBorderBrushProperty); }
			set { SetValue(ButtonBorderBrushProperty, value); }
		}
		public DateTime Date
		{
			get { return (DateTime)GetValue(DateProperty); }
			set { SetValue(DateProperty, value); }
		}

		/// <summary>
		/// Every Date change, including clamping and stepping, rebuilds the header text for the
		/// current view.
		/// </summary>
		private static void OnDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as Calendar).UpdateHeaderText();
		}

		/// <summary>
		/// Formats Date for the current view with the control's culture, then copies the text into
		/// Header so the HeaderTemplate displays it.
		/// </summary>
		private void UpdateHeaderText()
		{
			var view = CurrentView;
			var date = Date;

			if (view == CalendarView.Time)
			{
				// The "Y" standard format gives the culture's year-month pattern, so the time
				// view's header names the month and year.
				this.HeaderText = date.ToString("Y", GetDateTimeFormat());
			}

			if (view == CalendarView.Month)
			{
				// The month view lists months of one year, so its header shows only the four-digit
				// year.
				this.HeaderText = date.ToString("yyyy", GetDateTimeFormat());
			}

			if (view == CalendarView.Year)
				this.HeaderText = date.Year.ToString(GetDateTimeFormat());

			if (view == CalendarView.Decade)
			{
				// Rounds down to the start of the decade: e.g. 2024 % 10 = 4, so the header shows
				// 2020.
				int modDecade = date.Year % 10;
				this.HeaderText = (date.Year - modDecade).ToString(GetDateTimeFormat());
			}

			if (view == CalendarView.Century)
			{
				// Rounds down to the start of the century: e.g. 2024 % 100 = 24, so the header
				// shows 2000.
				int modDecade = date.Year % 100;
				this.HeaderText = (date.Year - modDecade).ToString(GetDateTimeFormat());
			}
			
			// Header is overwritten on each update, so a value a caller assigns to Header lasts
			// only until the next Date or view change.
			this.Header = this.HeaderText;
		}

		/// <summary>
		/// A new CultureInfo is built from the control's Language on each call, so a later Language
		/// change is used the next time the header is rebuilt.
		/// </summary>
		private DateTimeFormatInfo GetDateTimeFormat()
		{
			return new CultureInfo(this.Language.IetfLanguageTag).DateTimeFormat;
		}

		internal string HeaderText
		{
			get { return (string)GetValue(HeaderTextProperty); }
			set {  SetValue(HeaderTextProperty, value); }
		}

		public DateCollection DateSelection
		{
			get { return (DateCollection)GetValue(DateSelectionProperty); }
			set { SetValue(DateSelectionProperty, value); }
		}

		private static void OnDateSelectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as Calendar).OnDateSelectionChanged(e.OldValue as DateCollection, e.NewValue as DateCollection);
		}

		/// <summary>
		/// Moves the CollectionChanged subscription to the new collection so that edits made in
		/// place, not only replacements, reach the cells.
		/// </summary>
		private void OnDateSelectionChanged(DateCollection oldValue, DateCollection newValue)
		{
			if (oldValue != null)
				oldValue.CollectionChanged -= OnDateSelectionChanged;
			if (newValue != null)
				newValue.CollectionChanged += OnDateSelectionChanged;

			// Skipped while skipUpdate is set, i.e. while the collection came from a cell in the
			// first place.
			if (!skipUpdate)
				if (cells != null)
					foreach (Cell cell in cells)
						cell.DateSelection = DateSelection;
		}

		/// <summary>
		/// Runs when the current DateSelection is edited in place and hands the same collection to
		/// each cell again so it can refresh.
		/// </summary>
		private void OnDateSelectionChanged(object sender, EventArgs e)
		{
			if (!skipUpdate)
				if (cells != null)
					foreach (Cell cell in cells)
						cell.DateSelection = DateSelection;
		}

		internal DateCollection HoverDateSelection
		{
			get { return (DateCollection)GetValue(HoverDateSelectionProperty); }
			set { SetValue(HoverDateSelectionProperty, value); }
		}

		/// <summary>
		/// Hands the new hover collection to every cell unless the change came from a cell; it
		/// iterates cells without checking it has been built.
		/// </summary>
		private static void OnHoverDateSelectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if ((d as Calendar).skipUpdate)
				return;

			foreach (Cell cell in (d as Calendar).cells)
				cell.HoverDateSelection = (d as Calendar).HoverDateSelection;
		}

		public DateCollection HolidaysDateSelection
		{
			get { return (DateCollection)GetValue(HolidaysDateSelectionProperty); }
			set { SetValue(HolidaysDateSelectionProperty, value); }
		}

		internal DateTime FocusDate
		{
			get => (DateTime)GetValue(FocusDateProperty);
			set => SetValue(FocusDateProperty, value);
		}

		/// <summary>
		/// Adds the new focus date to each cell's FocusDateSelection once the template exists; what
		/// AddSingle does to earlier entries is up to DateCollection.
		/// </summary>
		private static void OnFocusDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			Calendar calendar = d as Calendar;
			if(calendar.cells != null)
				foreach (Cell cell in calendar.cells)
					cell.FocusDateSelection.AddSingle((DateTime)e.NewValue);
		}

		public object Header
		{
			get { return GetValue(HeaderProperty); }
			set { SetValue(HeaderProperty, value); }
		}

		public DataTemplate HeaderTemplate
		{
			get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
			set { SetValue(HeaderTemplateProperty, value); }
		}

		public DataTemplate DefaultItemTemplate
		{
			get { return (DataTemplate)GetValue(DefaultItemTemplateProperty); }
			set { SetValue(DefaultItemTemplateProperty, value); }
		}

		public DataTemplate PaddingItemTemplate
		{
			get { return (DataTemplate)GetValue(PaddingItemTemplateProperty); }
			set { SetValue(PaddingItemTemplateProperty, value); }
		}

		public DataTemplate TodayItemTemplate
		{
			get { return (DataTemplate)GetValue(TodayItemTemplateProperty); }
			set { SetValue(TodayItemTemplateProperty, value); }
		}

		public DataTemplate WeekendItemTemplate
		{
			get { return (DataTemplate)GetValue(WeekendItemTemplateProperty); }
			set { SetValue(WeekendItemTemplateProperty, value); }
		}

		public DataTemplate HolidayItemTemplate
		{
			get { return (DataTemplate)GetValue(HolidayItemTemplateProperty); }
			set { SetValue(HolidayItemTemplateProperty, value); }
		}

		public DataTemplate SelectionItemTemplate
		{
			get { return (DataTemplate)GetValue(SelectionItemTemplateProperty); }
			set { SetValue(SelectionItemTemplateProperty, value); }
		}

        public DataTemplate HoverItemTemplate
        {
            get { return (DataTemplate)GetValue(HoverItemTemplateProperty); }
            set { SetValue(HoverItemTemplateProperty, value); }
        }

		public DataTemplate FocusItemTemplate
		{
			get { return (DataTemplate)GetValue(FocusItemTemplateProperty); }
			set { SetValue(FocusItemTemplateProperty, value); }
		}

		/// <summary>
		/// Occurs when selection changes.
		/// </summary>
		public event EventHandler<DateEventArgs> DateSelectionChanged;

		/// <summary>
		/// Occurs when a date is clicked twice.
		/// </summary>
		public event EventHandler<DateEventArgs> DateClicked;

		/// <summary>
		/// Occurs when CurrentView is decremented
		/// </summary>
		public event EventHandler<EventArgs> DrilledIn;

		/// <summary>
		/// Occurs when CurrentView is incremented
		/// </summary>
		public event EventHandler<EventArgs> DrilledOut;

		/// <summary>
		/// Occurs when one of the next/prev buttons are clicked.
		/// </summary>
		public event EventHandler<EventArgs> Scrolled;

		/// <summary>
		/// Raises DateSelectionChanged only when a handler is attached; OnCellDateSelectionChanged
		/// calls it after updating Date and the view.
		/// </summary>
		private void OnDateSelectionChanged(DateEventArgs e)
		{
			if (DateSelectionChanged != null)
				DateSelectionChanged(this, e);
		}

		/// <summary>
		/// Raises the public DateClicked event for a date a cell reported as clicked.
		/// </summary>
		private void OnDateDoubleClick(DateEventArgs e)
		{
			if (DateClicked != null)
				DateClicked(this, e);
		}

		/// <summary>
		/// Raised from OnCurrentViewChanged when the new view has a lower index than the old one.
		/// </summary>
		private void RaiseDrilledInEvent(EventArgs e)
		{
			if (DrilledIn != null)
				DrilledIn(this, e);
		}

		/// <summary>
		/// Raised from OnCurrentViewChanged when the new view has a higher index than the old one.
		/// </summary>
		private void RaiseDrilledOutEvent(EventArgs e)
		{
			if (DrilledOut != null)
				DrilledOut(this, e);
		}

		/// <summary>
		/// Raised after every step from the buttons or a cell scroll, whether or not Date actually
		/// changed.
		/// </summary>
		private void OnScrolled(EventArgs e)
		{
			if (Scrolled != null)
				Scrolled(this, e);
		}
	}
}
