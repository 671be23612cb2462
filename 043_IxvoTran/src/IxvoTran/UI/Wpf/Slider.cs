/*
 * Implements a WPF slider control that shows either a single value thumb or a selection range,
 * with start, end and middle mover thumbs. It can be laid out horizontally or vertically, with
 * optional tick lines and labels. All state lives in dependency properties: their change callbacks
 * snap and clamp incoming values by setting the property again, which re-enters the callback, and
 * once a value is stable they raise the matching event and call ReorganizeAll with flags that
 * rebuild ticks, reposition thumbs, or both. OnApplyTemplate must run before thumbs can be
 * positioned, because it collects the eight template thumbs into a list whose fixed index order
 * ReorganizeAll relies on. Thumb drags, the increment and decrement buttons, and a DispatcherTimer
 * started by pressing the control all change values only by assigning these properties, so every
 * input path goes through the same coercion.
 */
namespace IxvoTran.UI.Wpf
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;

    /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/Class/*' />
    public class Slider : Control
    {
        /// <summary>
        /// Identifies the minimum slider value.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register(
                nameof(Minimum),
                typeof(double),
                typeof(Slider),
                new PropertyMetadata(
                    0.0,
                    new PropertyChangedCallback(MinimumChanged)));

        /// <summary>
        /// Identifies the maximum slider value.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register(
                nameof(Maximum),
                typeof(double),
                typeof(Slider),
                new PropertyMetadata(
                    100.0,
                    new PropertyChangedCallback(MaximumChanged)));

        /// <summary>
        /// Identifies the minimum range span.
        /// </summary>
        public static readonly DependencyProperty MinimumRangeSpanProperty =
            DependencyProperty.Register(
                nameof(MinimumRangeSpan),
                typeof(double),
                typeof(Slider),
                new PropertyMetadata(
                    10.0,
                    new PropertyChangedCallback(MinimumRangeSpanChanged)));

        /// <summary>
        /// Identifies the maximum range span.
        /// </summary>
        public static readonly DependencyProperty MaximumRangeSpanProperty =
            DependencyProperty.Register(
                nameof(MaximumRangeSpan),
                typeof(double),
                typeof(Slider),
                new PropertyMetadata(
                    60.0,
                    new PropertyChangedCallback(MaximumRangeSpanChanged)));

        /// <summary>
        /// Identifies the small change value.
        /// </summary>
        public static readonly DependencyProperty SmallChangeProperty =
            DependencyProperty.Register(
                nameof(SmallChange),
                typeof(double),
                typeof(Slider),
                new PropertyMetadata(
                    0.1,
                    new PropertyChangedCallback(SmallChangeChanged)));

        /// <summary>
        /// Identifies the large change value.
        /// </summary>
        public static readonly DependencyProperty LargeChangeProperty =
            DependencyProperty.Register(
                nameof(LargeChange),
                typeof(double),
                typeof(Slider),
                new PropertyMetadata(
                    1.0,
                    new PropertyChangedCallback(LargeChangeChanged)));

        /// <summary>
        /// Identifies the slider current value.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(
                nameof(Value),
                typeof(double),
                typeof(Slider),
                new PropertyMetadata(
                    0.0,
                    new PropertyChangedCallback(ValuePropertyChanged)));

        /// <summary>
        /// Identifies the slider selection start value.
        /// </summary>
        public static readonly DependencyProperty SelectionStartProperty =
            DependencyProperty.Register(
                nameof(SelectionStart),
                typeof(double),
                typeof(Slider),
                new PropertyMetadata(
                    10.0,
                    new PropertyChangedCallback(SelectionStartPropertyChanged)));

        /// <summary>
        /// Identifies the slider selection end value.
        /// </summary>
        public static readonly DependencyProperty SelectionEndProperty =
            DependencyProperty.Register(
                nameof(SelectionEnd),
                typeof(double),
                typeof(Slider),
                new PropertyMetadata(
                    20.0,
                    new PropertyChangedCallback(SelectionEndPropertyChanged)));

        /// <summary>
        /// Identifies the tick frequency.
        /// </summary>
        public static readonly DependencyProperty TickFrequencyProperty =
            DependencyProperty.Register(
                nameof(TickFrequency),
                typeof(double),
                typeof(Slider),
                new PropertyMetadata(
                    10.0,
                    new PropertyChangedCallback(TickFrequencyChanged)));

        /// <summary>
        /// Identifies the size of the ticks.
        /// </summary>
        public static readonly DependencyProperty TickSizeProperty =
            DependencyProperty.Register(
                nameof(TickSize),
                typeof(double),
                typeof(Slider),
                new PropertyMetadata(
                    10.0,
                    new PropertyChangedCallback(TickSizeChanged)));

        /// <summary>
        /// Identifies the thickness of the ticks.
        /// </summary>
        public static readonly DependencyProperty TickThicknessProperty =
            DependencyProperty.Register(
                nameof(TickThickness),
                typeof(double),
                typeof(Slider),
                new PropertyMetadata(
                    1.0,
                    new PropertyChangedCallback(TickThicknessChanged)));

        /// <summary>
        /// Identifies the size of the buttons.
        /// </summary>
        public static readonly DependencyProperty ButtonSizeProperty =
            DependencyProperty.Register(
                nameof(ButtonSize),
                typeof(double),
                typeof(Slider),
                new PropertyMetadata(
                    20.0,
                    new PropertyChangedCallback(ButtonSizeChanged)));

        /// <summary>
        /// Identifies the size of the thumb.
        /// </summary>
        public static readonly DependencyProperty ThumbSizeProperty =
            DependencyProperty.Register(
                nameof(ThumbSize),
                typeof(double),
                typeof(Slider),
                new PropertyMetadata(
                    8.0,
                    new PropertyChangedCallback(ThumbSizeChanged)));

        /// <summary>
        /// Identifies the snap interval.
        /// </summary>
        public static readonly DependencyProperty SnapIntervalProperty =
            DependencyProperty.Register(
                nameof(SnapInterval),
                typeof(double),
                typeof(Slider),
                new PropertyMetadata(
                    0.1,
                    new PropertyChangedCallback(SnapIntervalChanged)));

        /// <summary>
        /// Identifies the size of the track margin.
        /// </summary>
        public static readonly DependencyProperty RailMarginProperty =
            DependencyProperty.Register(
                nameof(RailMargin),
                typeof(Thickness),
                typeof(Slider),
                new PropertyMetadata(
                    new Thickness(6),
                    new PropertyChangedCallback(ReorganizeAll)));

        /// <summary>
        /// Identifies the size of the track outer border.
        /// </summary>
        public static readonly DependencyProperty RailOuterBorderThicknessProperty =
            DependencyProperty.Register(
                nameof(RailOuterBorderThickness),
                typeof(Thickness),
                typeof(Slider),
                new PropertyMetadata(
                    new Thickness(1, 1, 1, 1)));

        /// <summary>
        /// Identifies the size of the track inner border.
        /// </summary>
        public static readonly DependencyProperty RailInnerBorderThicknessProperty =
            DependencyProperty.Register(
                nameof(RailInnerBorderThickness),
                typeof(Thickness),
                typeof(Slider),
                new PropertyMetadata(
                    new Thickness(1)));

        /// <summary>
        /// Identifies whether the slider should display a selection range.
        /// </summary>
        public static readonly DependencyProperty IsSelectionRangeEnabledProperty =
            DependencyProperty.Register(
                nameof(IsSelectionRangeEnabled),
                typeof(bool),
                typeof(Slider),
                new PropertyMetadata(
                    true,
                    new PropertyChangedCallback(ReorganizePointers)));

        /// <summary>
        /// Identifies whether the slider handle is moved to the point
        /// that is clicked by user.
        /// </summary>
        public static readonly DependencyProperty IsMoveToPointEnabledProperty =
            DependencyProperty.Register(
                nameof(IsMoveToPointEnabled),
                typeof(bool),
                typeof(Slider),
                new PropertyMetadata(false));

        /// <summary>
        /// Identifies whether the slider direction is reversed.
        /// </summary>
        public static readonly DependencyProperty IsDirectionReversedProperty =
            DependencyProperty.Register(
                nameof(IsDirectionReversed),
                typeof(bool),
                typeof(Slider),
                new PropertyMetadata(
                    false,
                    new PropertyChangedCallback(ReorganizeAll)));

        /// <summary>
        /// Identifies whether the slider value snaps to the snap interval.
        /// </summary>
        public static readonly DependencyProperty IsSnapValueEnabledProperty =
            DependencyProperty.Register(
                nameof(IsSnapValueEnabled),
                typeof(bool),
                typeof(Slider),
                new PropertyMetadata(true));

        /// <summary>
        /// Identifies whether the slider has custom ticks.
        /// </summary>
        internal static readonly DependencyProperty IsCustomTicksEnabledProperty =
            DependencyProperty.Register(
                nameof(IsCustomTicksEnabled),
                typeof(bool),
                typeof(Slider),
                new PropertyMetadata(
                    false));

        /// <summary>
        /// Identifies the slider orientation.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register(
                nameof(Orientation),
                typeof(Orientation),
                typeof(Slider),
                new PropertyMetadata(
                    Orientation.Horizontal,
                    new PropertyChangedCallback(ReorganizeAll)));

        /// <summary>
        /// Identifies whether the slider handles should be visible.
        /// </summary>
        public static readonly DependencyProperty HandlesVisibilityProperty =
            DependencyProperty.Register(
                nameof(HandlesVisibility),
                typeof(Visibility),
                typeof(Slider),
                new PropertyMetadata(
                    Visibility.Visible,
                    new PropertyChangedCallback(ReorganizeAll)));

        /// <summary>
        /// Identifies the slider tick placement.
        /// </summary>
        public static readonly DependencyProperty TickPlacementProperty =
            DependencyProperty.Register(
                nameof(TickPlacement),
                typeof(TickPlacement),
                typeof(Slider),
                new PropertyMetadata(
                    TickPlacement.Both,
                    new PropertyChangedCallback(ReorganizeTicks)));

        /// <summary>
        /// Identifies the slider tick type.
        /// </summary>
        public static readonly DependencyProperty TickTypeProperty =
            DependencyProperty.Register(
                nameof(TickType),
                typeof(TickType),
                typeof(Slider),
                new PropertyMetadata(
                    TickType.NumberAndLine,
                    new PropertyChangedCallback(ReorganizeTicks)));

        /// <summary>
        /// Identifies the slider tick format.
        /// </summary>
        public static readonly DependencyProperty TickTextFormatProperty =
            DependencyProperty.Register(
                nameof(TickTextFormat),
                typeof(string),
                typeof(Slider),
                new PropertyMetadata(
                    "F1",
                    new PropertyChangedCallback(ReorganizeTicks)));

        /// <summary>
        /// Identifies the slider tick brush.
        /// </summary>
        public static readonly DependencyProperty TickBrushProperty =
            DependencyProperty.Register(
                nameof(TickBrush),
                typeof(Brush),
                typeof(Slider),
                new PropertyMetadata(
                    new SolidColorBrush(Colors.Black),
                    new PropertyChangedCallback(ReorganizeTicks)));

        /// <summary>
        /// Identifies the background of the slider rail.
        /// </summary>
        public static readonly DependencyProperty RailBackgroundProperty =
            DependencyProperty.Register(
                nameof(RailBackground),
                typeof(Brush),
                typeof(Slider),
                new PropertyMetadata(
                    new SolidColorBrush(Colors.Blue)));

        /// <summary>
        /// Identifies the slider rail outer border brush.
        /// </summary>
        public static readonly DependencyProperty RailOuterBorderBrushProperty =
            DependencyProperty.Register(
                nameof(RailOuterBorderBrush),
                typeof(Brush),
                typeof(Slider),
                new PropertyMetadata(
                    new SolidColorBrush(Colors.Black)));

        /// <summary>
        /// Identifies the slider rail inner border brush.
        /// </summary>
        public static readonly DependencyProperty RailInnerBorderBrushProperty =
            DependencyProperty.Register(
                nameof(RailInnerBorderBrush),
                typeof(Brush),
                typeof(Slider),
                new PropertyMetadata(
                    new SolidColorBrush(Colors.LightGray)));

        /// <summary>
        /// Identifies slider buttons background.
        /// </summary>
        public static readonly DependencyProperty ButtonBackgroundProperty =
            DependencyProperty.Register(
                nameof(ButtonBackground),
                typeof(Brush),
                typeof(Slider),
                new PropertyMetadata(
                    new SolidColorBrush(Colors.LightGray)));

        /// <summary>
        /// Identifies slider buttons over state background.
        /// </summary>
        public static readonly DependencyProperty ButtonOverBackgroundProperty =
            DependencyProperty.Register(
                nameof(ButtonOverBackground),
                typeof(Brush),
                typeof(Slider),
                new PropertyMetadata(null));

        /// <summary>
        /// Identifies slider buttons pressed state background.
        /// </summary>
        public static readonly DependencyProperty ButtonPressedBackgroundProperty =
            DependencyProperty.Register(
                nameof(ButtonPressedBackground),
                typeof(Brush),
                typeof(Slider),
                new PropertyMetadata(null));

        /// <summary>
        /// Identifies slider buttons border brush.
        /// </summary>
        public static readonly DependencyProperty ButtonBorderBrushProperty =
            DependencyProperty.Register(
                nameof(ButtonBorderBrush),
                typeof(Brush),
                typeof(Slider),
                new PropertyMetadata(
                    new SolidColorBrush(Colors.LightGray)));

        /// <summary>
        /// Identifies slider buttons border thickness.
        /// </summary>
        public static readonly DependencyProperty ButtonBorderThicknessProperty =
            DependencyProperty.Register(
                nameof(ButtonBorderThickness),
                typeof(Thickness),
                typeof(Slider),
                new PropertyMetadata(
                    new Thickness(1)));

        /// <summary>
        /// Identifies slider thumbs background.
        /// </summary>
        public static readonly DependencyProperty ThumbBackgroundProperty =
            DependencyProperty.Register(
                nameof(ThumbBackground),
                typeof(Brush),
                typeof(Slider),
                new PropertyMetadata(
                    new SolidColorBrush(Colors.LightGray)));

        /// <summary>
        /// Identifies slider thumbs border brush.
        /// </summary>
        public static readonly DependencyProperty ThumbBorderBrushProperty =
            DependencyProperty.Register(
                nameof(ThumbBorderBrush),
                typeof(Brush),
                typeof(Slider),
                new PropertyMetadata(
                    new SolidColorBrush(Colors.LightGray)));

        /// <summary>
        /// Identifies slider thumbs border thickness.
        /// </summary>
        public static readonly DependencyProperty ThumbBorderThicknessProperty =
            DependencyProperty.Register(
                nameof(ThumbBorderThickness),
                typeof(Thickness),
                typeof(Slider),
                new PropertyMetadata(
                    new Thickness(1)));

        /// <summary>
        /// Template grid that receives horizontal tick elements; OrganizeTicks uses it only when
        /// Orientation is Horizontal and draws nothing if the template lacks it.
        /// </summary>
        private Grid tickGrid;
        /// <summary>
        /// Vertical counterpart of tickGrid, used only when Orientation is Vertical.
        /// </summary>
        private Grid tickGridVert;
        /// <summary>
        /// Holds the eight template thumbs in a fixed order: 0 selection start, 1 selection end, 2
        /// mover and 3 value for horizontal, then 4 to 7 with the same roles for vertical. It is
        /// null before OnApplyTemplate and empty when any part was missing, and in both cases
        /// ReorganizeAll leaves the thumbs unmoved.
        /// </summary>
        private List<Thumb> thumbsList;
        /// <summary>
        /// Repeats rail-press steps while the left button is held; TimerTick changes the timer's
        /// own interval to give a pause and then a faster repeat.
        /// </summary>
        private DispatcherTimer timer;
        /// <summary>
        /// Snapshots taken in OnThumbDragStarted at the start of every thumb drag.
        /// </summary>
        private double initialSelectionStartValue;
        private double initialSelectionEndValue;
        /// <summary>
        /// Selection width at drag start; while the mover thumb drags,
        /// SelectionStartPropertyChanged keeps SelectionEnd exactly this far above the new start.
        /// </summary>
        private double initialSelectionRangeValue;
        private double initialValue;
        /// <summary>
        /// True from the start of a drag on the thumb tagged "2" until any drag completes; it
        /// switches SelectionStartPropertyChanged into its move-the-whole-range mode.
        /// </summary>
        private bool dragStarted;
        /// <summary>
        /// Direction the timer steps in; it is set on mouse press and reset to None on release or
        /// after a move-to-point jump.
        /// </summary>
        private AutoValueChange autoValueChange;
        /// <summary>
        /// Value under the mouse at press time, in value units after direction mirroring; timer
        /// steps stop at this value rather than passing it.
        /// </summary>
        private double autoValueChangePoint;

        static Slider()
        {
            // Makes WPF look up the control's default style and template under the Slider type
            // key, so template parts such as PART_ValueThumb come from that style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Slider), new FrameworkPropertyMetadata(typeof(Slider)));
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/Constructor/*' />
        public Slider()
        {
            // Ticks and thumbs are placed at fractional pixel offsets, for example a half-pixel
            // shift to centre a tick line; this asks WPF to align rendered edges to device pixels.
            SnapsToDevicePixels = true;

            // The timer is created stopped and is started only from OnMouseLeftButtonDown when a
            // step direction is found.
            timer = new DispatcherTimer();
            timer.Tick += TimerTick;
            timer.Stop();
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/OnApplyTemplate/*' />
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The order of these Add calls fixes the indexes that ReorganizeAll uses; for example,
            // thumbsList[6] must be the vertical mover. Reordering them would move the wrong
            // thumbs.
            thumbsList = new List<Thumb>();
            thumbsList.Add(GetTemplateChild("PART_SelectionStartThumb") as Thumb);
            thumbsList.Add(GetTemplateChild("PART_SelectionEndThumb") as Thumb);
            thumbsList.Add(GetTemplateChild("PART_SelectionMoverThumb") as Thumb);
            thumbsList.Add(GetTemplateChild("PART_ValueThumb") as Thumb);
            thumbsList.Add(GetTemplateChild("PART_SelectionStartThumbVert") as Thumb);
            thumbsList.Add(GetTemplateChild("PART_SelectionEndThumbVert") as Thumb);
            thumbsList.Add(GetTemplateChild("PART_SelectionMoverThumbVert") as Thumb);
            thumbsList.Add(GetTemplateChild("PART_ValueThumbVert") as Thumb);

            // Drag handlers are attached in order until the first missing part, where the list is
            // cleared so pointer placement is disabled. Thumbs before that point keep their
            // handlers: if the vertical end thumb (index 5) is missing, thumbs 0 to 4 still raise
            // drag events, but nothing is repositioned.
            for (int i = 0; i < 8; i++)
            {
                if (thumbsList[i] == null)
                {
                    thumbsList.Clear();
                    break;
                }

                thumbsList[i].DragStarted += OnThumbDragStarted;
                thumbsList[i].DragDelta += OnThumbDragDelta;
                thumbsList[i].DragCompleted += OnThumbDragCompleted;
            }

            // These handlers sit on the slider itself, so any press on the control that reaches it
            // can start rail stepping, and any resize triggers a full relayout.
            SizeChanged += OnSliderSizeChanged;
            MouseLeftButtonDown += OnMouseLeftButtonDown;
            MouseLeftButtonUp += OnMouseLeftButtonUp;

            // Buttons are looked up as IxvoTranButton; a missing part, or one of another type,
            // yields null and is skipped, leaving that button unwired.
            IxvoTranButton selectionStartIncrementButton = GetTemplateChild("PART_SelectionStartIncrementButton") as IxvoTranButton;
            IxvoTranButton selectionStartDecrementButton = GetTemplateChild("PART_SelectionStartDecrementButton") as IxvoTranButton;
            IxvoTranButton selectionEndIncrementButton = GetTemplateChild("PART_SelectionEndIncrementButton") as IxvoTranButton;
            IxvoTranButton selectionEndDecrementButton = GetTemplateChild("PART_SelectionEndDecrementButton") as IxvoTranButton;

            if (selectionStartIncrementButton != null)
            {
                selectionStartIncrementButton.Click += OnSelectionStartIncrementButtonClick;
            }

            if (selectionStartDecrementButton != null)
            {
                selectionStartDecrementButton.Click += OnSelectionStartDecrementButtonClick;
            }

            // The end buttons share the handlers of the start buttons. Those handlers choose
            // SelectionStart or SelectionEnd from IsDirectionReversed, not from which button
            // raised Click, so the start and end increment buttons act identically.
            if (selectionEndIncrementButton != null)
            {
                selectionEndIncrementButton.Click += OnSelectionStartIncrementButtonClick;
            }

            if (selectionEndDecrementButton != null)
            {
                selectionEndDecrementButton.Click += OnSelectionStartDecrementButtonClick;
            }

            // Both tick grids are optional; OrganizeTicks checks the one for the current
            // orientation for null before drawing.
            tickGrid = GetTemplateChild("PART_TickGrid") as Grid;
            tickGridVert = GetTemplateChild("PART_TickGridVert") as Grid;
        }
        
        /// <summary>
        /// Pixel length over which a thumb's leading edge travels from Minimum to Maximum. It is
        /// the control's extent along the axis minus both rail margins, both paddings, one thumb
        /// and two buttons. Example: ActualWidth 300, RailMargin 6 per side, Padding 0, ThumbSize 8
        /// and visible 20-pixel buttons give 300 − 12 − 0 − 8 − 40 = 240. Before layout,
        /// ActualWidth is 0 and the result is negative; OrganizeTicks skips drawing whenever it is
        /// under 1.
        /// </summary>
        private double RailSize
        {
#pragma warning disable IDE0066
            get
            {
                if (Orientation == Orientation.Horizontal)
                {
                    return ActualWidth
                        - (RailMargin.Left + RailMargin.Right)
                        - (Padding.Left + Padding.Right)
                        - ThumbSize
                        - (ActualButSize * 2);
                }
                else
                {
                    return ActualHeight
                        - (RailMargin.Top + RailMargin.Bottom)
                        - (Padding.Top + Padding.Bottom)
                        - ThumbSize
                        - (ActualButSize * 2);
                }
            }
#pragma warning restore IDE0066
        }

        /// <summary>
        /// Buttons reserve space only when HandlesVisibility is Visible; Hidden and Collapsed both
        /// give 0, which lengthens RailSize by twice ButtonSize.
        /// </summary>
        private double ActualButSize
        {
            get
            {
                if (HandlesVisibility == Visibility.Visible)
                {
                    return ButtonSize;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Rounds val to the nearest multiple of SnapInterval when snapping is on, and otherwise
        /// returns it unchanged. The value is first rounded to four decimals through an "F4"
        /// string, using the current culture both ways, and subtracting its remainder against
        /// SnapInterval gives the lower grid point. Example: val 3.47 with SnapInterval 0.1 gives
        /// prev ≈ 3.4 and next ≈ 3.5; since 3.47 − 3.4 exceeds 3.5 − 3.47, about 3.5 is returned.
        /// </summary>
        private double TrySnapValue(double val)
        {
            if (IsSnapValueEnabled)
            {
                double prev = double.Parse(val.ToString("F4")) - (double.Parse(val.ToString("F4")) % SnapInterval);

                // For negative values the remainder is negative, so the point found lies above
                // the value and is moved down one interval.
                if (prev > val)
                {
                    prev -= SnapInterval;
                }

                double next = prev + SnapInterval;

                // A SnapInterval of 0 makes the remainder NaN, so prev and next are NaN and the
                // value passes through unsnapped.
                if (double.IsNaN(prev) || double.IsNaN(next))
                {
                    return val;
                }

                // A value exactly halfway between two grid points goes to the upper one.
                if (val - prev >= next - val)
                {
                    return next;
                }
                else
                {
                    return prev;
                }
            }
            else
            {
                return val;
            }
        }

        /// <summary>
        /// Releasing the button ends any rail stepping and frees the mouse capture taken on press.
        /// </summary>
        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ReleaseMouseCapture();
            autoValueChange = AutoValueChange.None;
            timer.Stop();
        }

        /// <summary>
        /// Capturing the mouse lets the release arrive here even if the pointer has left the
        /// control, so the timer still stops. The press position becomes a value: the offset of the
        /// Minimum position (padding, button, margin and half a thumb) is removed, the rest is
        /// scaled by range over RailSize, and Minimum is added. Example: p.X 150, RailMargin.Left
        /// 6, ThumbSize 8, button 20, Padding 0, RailSize 240 and range 0 to 100 give (150 − 6 − 4
        /// − 20) × 100 / 240 = 50.
        /// </summary>
        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CaptureMouse();

            Point p = e.GetPosition(this);

            if (Orientation == Orientation.Horizontal)
            {
                autoValueChangePoint = (p.X - RailMargin.Left - (ThumbSize / 2) - ActualButSize - Padding.Left) * (Maximum - Minimum) / RailSize + Minimum;
            }
            else
            {
                // Vertical values grow upward, so the distance is measured from the bottom edge as
                // ActualHeight − p.Y, using the bottom margin and padding.
                autoValueChangePoint = (ActualHeight - p.Y - RailMargin.Bottom - (ThumbSize / 2) - ActualButSize - Padding.Bottom) * (Maximum - Minimum) / RailSize + Minimum;
            }

            if (IsDirectionReversed)
            {
                // Mirrors the point within the range so that reversed sliders map screen to value
                // backwards; with a range of 0 to 100, a computed 30 becomes 70.
                autoValueChangePoint = Maximum + Minimum - autoValueChangePoint;
            }

            // With a selection, a press beyond SelectionEnd grows the end and a press before
            // SelectionStart grows the start; a press inside the selection sets no direction here.
            // Without a selection, the press is compared against Value.
            if (IsSelectionRangeEnabled)
            {
                if (autoValueChangePoint > SelectionEnd)
                {
                    autoValueChange = AutoValueChange.Up;
                }
                else if (autoValueChangePoint < SelectionStart)
                {
                    autoValueChange = AutoValueChange.Down;
                }
            }
            else
            {
                if (autoValueChangePoint > Value)
                {
                    autoValueChange = AutoValueChange.Up;
                }
                else if (autoValueChangePoint < Value)
                {
                    autoValueChange = AutoValueChange.Down;
                }
            }

            // The first tick is scheduled almost at once, so the first step happens on press;
            // TimerTick then lengthens the interval.
            if (autoValueChange != AutoValueChange.None)
            {
                timer.Start();
                timer.Interval = TimeSpan.FromSeconds(0.00001);
            }
        }

        /// <summary>
        /// Changes the interval on each tick to give a key-repeat pattern. The first tick, seen
        /// with the tiny start interval, sets 0.5 s; the next, seen with 0.5 s, sets 0.1 s, which
        /// is then kept. Steps therefore land at about 0 s, 0.5 s, 0.6 s, 0.7 s and onward until
        /// the button is released.
        /// </summary>
        private void TimerTick(object sender, EventArgs e)
        {
            if (timer.Interval < TimeSpan.FromSeconds(0.1))
            {
                timer.Interval = TimeSpan.FromSeconds(0.5);
            }
            else if (timer.Interval > TimeSpan.FromSeconds(0.1))
            {
                timer.Interval = TimeSpan.FromSeconds(0.1);
            }

            // In move-to-point mode the target is set in one assignment, which the property
            // callbacks still snap and clamp. The timer then stops, so each press makes a single
            // jump.
            if (IsMoveToPointEnabled)
            {
                if (IsSelectionRangeEnabled)
                {
                    if (autoValueChange == AutoValueChange.Up)
                    {
                        SelectionEnd = autoValueChangePoint;
                    }
                    else if (autoValueChange == AutoValueChange.Down)
                    {
                        SelectionStart = autoValueChangePoint;
                    }
                }
                else
                {
                    if (autoValueChange == AutoValueChange.Up)
                    {
                        Value = autoValueChangePoint;
                    }
                    else if (autoValueChange == AutoValueChange.Down)
                    {
                        Value = autoValueChangePoint;
                    }
                }

                autoValueChange = AutoValueChange.None;
                timer.Stop();
            }
            else
            {
                // The step is LargeChange, raised to SnapInterval when snapping so it cannot be
                // rounded away. Example: with LargeChange 0.04 and SnapInterval 0.1, moving 5.0 to
                // 5.04 would snap back to 5.0 and never advance.
                double step = LargeChange;

                if (step < SnapInterval && IsSnapValueEnabled)
                {
                    step = SnapInterval;
                }

                if (IsSelectionRangeEnabled)
                {
                    if (autoValueChange == AutoValueChange.Up)
                    {
                        // Math.Min stops stepping at the pressed value instead of passing it.
                        // Example: SelectionEnd 20, target 47 and step 10 give 30, 40, then 47,
                        // and later ticks keep assigning 47 until release.
                        SelectionEnd = Math.Min(SelectionEnd + step, autoValueChangePoint);
                    }
                    else if (autoValueChange == AutoValueChange.Down)
                    {
                        SelectionStart = Math.Max(SelectionStart - step, autoValueChangePoint);
                    }
                }
                else
                {
                    if (autoValueChange == AutoValueChange.Up)
                    {
                        Value = Math.Min(Value + step, autoValueChangePoint);
                    }
                    else if (autoValueChange == AutoValueChange.Down)
                    {
                        Value = Math.Max(Value - step, autoValueChangePoint);
                    }
                }
            }
        }

        /// <summary>
        /// Both increment buttons run this handler. The step is SmallChange, raised to SnapInterval
        /// when snapping so a snap cannot cancel it. In selection mode, SelectionEnd normally moves
        /// up, and SelectionStart moves down when reversed. Without a selection, Value moves up, or
        /// down when reversed. Each assignment still passes through the range and span limits in
        /// the property callbacks.
        /// </summary>
        private void OnSelectionStartIncrementButtonClick(object sender, EventArgs e)
        {
            double step = SmallChange;
            
            if (step < SnapInterval)
            {
                if (IsSnapValueEnabled)
                {
                    step = SnapInterval;
                }
            }

            if (IsDirectionReversed)
            {
                if (IsSelectionRangeEnabled)
                {
                    SelectionStart -= step;
                }
                else
                {
                    Value -= step;
                }
            }
            else
            {
                if (IsSelectionRangeEnabled)
                {
                    SelectionEnd += step;
                }
                else
                {
                    Value += step;
                }
            }
        }

        /// <summary>
        /// Mirror of the increment handler: normally SelectionStart or Value moves down, and when
        /// reversed SelectionEnd or Value moves up. Together the two handlers only widen a
        /// selection, never narrow it, within MaximumRangeSpan.
        /// </summary>
        private void OnSelectionStartDecrementButtonClick(object sender, EventArgs e)
        {
            double step = SmallChange;

            if (step < SnapInterval)
            {
                if (IsSnapValueEnabled)
                {
                    step = SnapInterval;
                }
            }

            if (IsDirectionReversed)
            {
                if (IsSelectionRangeEnabled)
                {
                    SelectionEnd += step;
                }
                else
                {
                    Value += step;
                }
            }
            else
            {
                if (IsSelectionRangeEnabled)
                {
                    SelectionStart -= step;
                }
                else
                {
                    Value -= step;
                }
            }
        }
        
        /// <summary>
        /// RailSize depends on ActualWidth and ActualHeight, so every resize rebuilds the ticks and
        /// repositions the thumbs.
        /// </summary>
        private void OnSliderSizeChanged(object sender, SizeChangedEventArgs e)
        {
            ReorganizeAll(RefreshFlags.All);
        }

        /// <summary>
        /// Records the selection and value at drag start. The thumb's Tag must be a string holding
        /// an integer: a non-string Tag fails the cast and a non-numeric one fails int.Parse, and
        /// both throw.
        /// </summary>
        private void OnThumbDragStarted(object sender, DragStartedEventArgs e)
        {
            initialSelectionStartValue = SelectionStart;
            initialSelectionEndValue = SelectionEnd;
            initialSelectionRangeValue = SelectionEnd - SelectionStart;
            initialValue = Value;

            // Tag "2" marks the thumb that drags the whole selection.
            if (int.Parse((string)(sender as Thumb).Tag) == 2)
            {
                dragStarted = true;
            }
        }

        /// <summary>
        /// Each drag event's pixel change is converted to a value change and added to the current
        /// property. Example: 24 pixels horizontally, with range 0 to 100 and RailSize 240, give 24
        /// × 100 / 240 = 10.
        /// </summary>
        private void OnThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
            int thumbTag = int.Parse((string)(sender as Thumb).Tag);

            double dif = 0;

            if (Orientation == Orientation.Horizontal)
            {
                dif = e.HorizontalChange * (Maximum - Minimum) / RailSize;
            }
            else
            {
                // Screen Y grows downward while vertical values grow upward, hence the sign flip.
                dif = -(e.VerticalChange * (Maximum - Minimum) / RailSize);
            }

            if (IsDirectionReversed)
            {
                // A reversed direction negates the delta once more, so dragging right lowers the
                // value.
                dif = -dif;
            }

            if (thumbTag == 0)
            {
                SelectionStart += dif;
            }

            if (thumbTag == 1)
            {
                SelectionEnd += dif;
            }

            // Tag 2 changes only SelectionStart; because dragStarted is set for it,
            // SelectionStartPropertyChanged then shifts SelectionEnd to keep the width.
            if (thumbTag == 2)
            {
                SelectionStart += dif;
            }

            if (thumbTag == 3)
            {
                Value += dif;
            }
        }

        private void OnThumbDragCompleted(object sender, DragCompletedEventArgs e)
        {
            // Clears the whole-range mode after any thumb drag ends, so later SelectionStart
            // changes go back to the span-limited path.
            dragStarted = false;
        }

        /// <summary>
        /// Rebuilds the tick marks in the grid for the current orientation. It returns without
        /// drawing when RailSize is under 1, as before the first layout, or when that orientation's
        /// tick grid is absent.
        /// </summary>
        private void OrganizeTicks()
        {
            if (RailSize < 1)
            {
                return;
            }

            if ((Orientation == Orientation.Horizontal && tickGrid == null) ||
                 (Orientation == Orientation.Vertical && tickGridVert == null))
            {
                return;
            }

            Grid actualGrid = null;

            if (Orientation == Orientation.Horizontal)
            {
                actualGrid = tickGrid;
            }
            else
            {
                actualGrid = tickGridVert;
            }

            // Clear the old ticks
            for (int i = actualGrid.Children.Count - 1; i >= 0; i--)
            {
                // Only Grid children tagged "Tick" are removed, so other template content in the
                // grid survives. Walking backwards keeps each removal from shifting items not yet
                // visited.
                UIElement elem = actualGrid.Children[i];
                if (elem is Grid && elem.GetValue(TagProperty) is string && (string)elem.GetValue(TagProperty) == "Tick")
                {
                    actualGrid.Children.Remove(elem);
                }
            }

            // Pixels per value unit; for example, RailSize 240 over a range of 0 to 100 gives 2.4.
            // When Maximum equals Minimum this is infinite, so the loop draws one tick and ends.
            double freqInPointers = RailSize / (Maximum - Minimum);
            double railStart = 0;

            if (Orientation == Orientation.Horizontal)
            {
                // Pixel offset of the Minimum tick from the grid's leading edge: the button, the
                // leading rail margin and half a thumb.
                railStart = ActualButSize + RailMargin.Left + (ThumbSize / 2);
            }
            else
            {
                railStart = ActualButSize + RailMargin.Bottom + (ThumbSize / 2);
            }

            double currPos = railStart;
            double currTickNum = Minimum;

            // The do-while draws at least one tick, at Minimum, and advances position and label
            // together by TickFrequency. TickFrequency is kept at 1 or more by its callback, so
            // the loop always advances. Example: with a range of 0 to 100 and TickFrequency 10, it
            // draws 0, 10, 20 and onward while the position is short of the rail end.
            do
            {
                if (TickPlacement == TickPlacement.TopLeft || TickPlacement == TickPlacement.Both)
                {
                    DrawTick(currPos, false, actualGrid, currTickNum);
                }

                if (TickPlacement == TickPlacement.BottomRight || TickPlacement == TickPlacement.Both)
                {
                    DrawTick(currPos, true, actualGrid, currTickNum);
                }

                currPos += TickFrequency * freqInPointers;
                currTickNum += TickFrequency;
            }
            while (currPos < RailSize + railStart);

            // A tick labelled Maximum is always drawn at the rail end, whatever the loop reached.
            // With a range of 0 to 95 and TickFrequency 10, it sits just after the 90 tick.
            if (TickPlacement == TickPlacement.TopLeft || TickPlacement == TickPlacement.Both)
            {
                DrawTick(RailSize + railStart, false, actualGrid, Maximum);
            }

            if (TickPlacement == TickPlacement.BottomRight || TickPlacement == TickPlacement.Both)
            {
                DrawTick(RailSize + railStart, true, actualGrid, Maximum);
            }
        }

        /// <summary>
        /// Adds one tick element: a small two-part grid placed position pixels along the axis,
        /// holding a line, a label or both, with currPos as the label value. Horizontal ticks use
        /// two rows and a left margin; vertical ticks use two columns and a bottom margin. The part
        /// sized TickSize holds the line and the other part holds the label, and the two swap
        /// between the top-left and bottom-right placements.
        /// </summary>
        private void DrawTick(double position, bool topLeft, Grid target, double currPos)
        {
            Grid tick = new Grid();

            if (Orientation == Orientation.Horizontal)
            {
                tick.RowDefinitions.Add(new RowDefinition());
                tick.RowDefinitions.Add(new RowDefinition());

                if (IsDirectionReversed)
                {
                    // Mirrors the position across the content width for reversed sliders; with
                    // ActualWidth 300 and no padding, a position of 30 becomes 270.
                    position = ActualWidth - (Padding.Left + Padding.Right) - position;
                }

                // Subtracting half of TickThickness centres the line on position; position 54 with
                // thickness 1 gives a left margin of 53.5.
                tick.Margin = new Thickness(position - (TickThickness / 2), 0, 0, 0);
                tick.HorizontalAlignment = HorizontalAlignment.Left;

                // Top-left ticks go to row 2 of the target grid and bottom-right ticks stay in row
                // 0; every horizontal tick goes in column 3.
                if (topLeft)
                {
                    Grid.SetRow(tick, 2);
                    tick.RowDefinitions[0].Height = new GridLength(TickSize);
                }
                else
                {
                    tick.RowDefinitions[1].Height = new GridLength(TickSize);
                }

                Grid.SetColumn(tick, 3);
            }
            else
            {
                tick.ColumnDefinitions.Add(new ColumnDefinition());
                tick.ColumnDefinitions.Add(new ColumnDefinition());

                if (IsDirectionReversed)
                {
                    // Vertical ticks are measured from the bottom, matching values that grow
                    // upward; the reversed mirroring uses heights instead of widths.
                    position = ActualHeight - (Padding.Top + Padding.Bottom) - position;
                }

                tick.Margin = new Thickness(0, 0, 0, position - (TickThickness / 2));
                tick.VerticalAlignment = VerticalAlignment.Bottom;

                if (topLeft)
                {
                    Grid.SetColumn(tick, 2);
                    tick.ColumnDefinitions[0].Width = new GridLength(TickSize);
                }
                else
                {
                    tick.ColumnDefinitions[1].Width = new GridLength(TickSize);
                }

                Grid.SetRow(tick, 3);
            }

            // OrganizeTicks looks for the "Tick" tag when clearing old ticks; without it, ticks
            // would pile up on each rebuild.
            tick.SetValue(TagProperty, "Tick");
            // A Z-index of −1 keeps ticks behind the other children of the tick grid.
            tick.SetValue(Panel.ZIndexProperty, -1);
            target.Children.Add(tick);

            // A Border with thickness on only one edge draws a single line: its left edge for
            // horizontal sliders and its bottom edge for vertical ones.
            if (TickType == TickType.Line ||
                TickType == TickType.NumberAndLine)
            {
                Border border = new Border
                {
                    BorderBrush = TickBrush
                };

                if (Orientation == Orientation.Horizontal)
                {
                    border.BorderThickness = new Thickness(TickThickness, 0, 0, 0);

                    if (!topLeft)
                    {
                        Grid.SetRow(border, 1);
                    }
                }
                else
                {
                    border.BorderThickness = new Thickness(0, 0, 0, TickThickness);

                    if (!topLeft)
                    {
                        Grid.SetColumn(border, 1);
                    }
                }

                tick.Children.Add(border);
            }

            if (TickType == TickType.NumberAndText ||
                TickType == TickType.NumberAndLine)
            {
                // The range is floored at 1 so dist stays finite for an empty range. The label
                // gets the width of one tick interval and is shifted back by half of it to centre
                // on the tick. Example: RailSize 240, range 100 and TickFrequency 10 give dist
                // 2.4, a width of 24 and a −12 left margin.
                double range = Math.Max(Maximum - Minimum, 1);
                double dist = RailSize / range;

                // The label formats the tick value with TickTextFormat, so the default "F1" shows
                // one decimal place; the font size equals TickSize.
                TextBlock text = new TextBlock
                {
                    Foreground = TickBrush,
                    Text = currPos.ToString(TickTextFormat),
                    FontSize = TickSize,
                    TextAlignment = TextAlignment.Center
                };

                if (Orientation == Orientation.Horizontal)
                {
                    text.Width = TickFrequency * dist;
                    text.Margin = new Thickness(-text.Width / 2, 0, 0, 0);

                    if (topLeft)
                    {
                        Grid.SetRow(text, 1);
                    }
                }
                else
                {
                    text.Height = TickFrequency * dist;
                    text.Margin = new Thickness(0, 0, 0, -text.Height / 2);

                    if (topLeft)
                    {
                        Grid.SetColumn(text, 1);
                    }
                }

                tick.Children.Add(text);
            }
        }

        /// <summary>
        /// Applies the requested refresh scope from the flags. The tick step runs first, so the
        /// early return below for missing thumbs never skips it.
        /// </summary>
        private void ReorganizeAll(RefreshFlags flags)
        {
            if ((flags & RefreshFlags.ReorganizeTicks) == RefreshFlags.ReorganizeTicks)
            {
                OrganizeTicks();
            }

            if ((flags & RefreshFlags.MovePointers) == RefreshFlags.MovePointers)
            {
                // The list is null before OnApplyTemplate and empty after a template with a
                // missing thumb.
                if (thumbsList == null || thumbsList.Count == 0)
                {
                    return;
                }

                // Only the thumbs for the current mode and orientation are moved; the others keep
                // their last margins.
                if (IsSelectionRangeEnabled)
                {
                    double selectionStartPos;
                    double selectionEndPos;

                    if (Orientation == Orientation.Horizontal)
                    {
                        // Maps a value to a pixel offset: the fraction of the range times
                        // RailSize, plus the leading margin. Example: SelectionStart 10, range 0
                        // to 100, RailSize 240 and RailMargin.Left 6 give 24 + 6 = 30.
                        selectionStartPos = ((SelectionStart - Minimum) / (Maximum - Minimum) * RailSize) + RailMargin.Left;
                        selectionEndPos = ((SelectionEnd - Minimum) / (Maximum - Minimum) * RailSize) + RailMargin.Left;

                        if (IsDirectionReversed)
                        {
                            // Reversed placement mirrors the offset as RailSize − pos + 2 ×
                            // margin; with pos 30 this is 240 − 30 + 12 = 222, the same distance
                            // from the far end. Both forms are clamped to margin through RailSize
                            // + margin, so values outside Minimum..Maximum park the thumb at a
                            // rail end.
                            thumbsList[0].Margin = new Thickness(Math.Min(Math.Max((RailSize - selectionStartPos) + (RailMargin.Left * 2), RailMargin.Left), RailSize + RailMargin.Left), 0, 0, 0);
                            thumbsList[1].Margin = new Thickness(Math.Min(Math.Max((RailSize - selectionEndPos) + (RailMargin.Left * 2), RailMargin.Left), RailSize + RailMargin.Left), 0, 0, 0);
                            // In reversed mode the end thumb has the smaller offset, so the mover
                            // is placed from it. The mover starts ThumbSize − 2 past that thumb's
                            // leading edge, and its width spans the gap plus 4, overlapping each
                            // thumb by 2 pixels. The width is floored at 0 when the thumbs touch.
                            thumbsList[2].Margin = new Thickness(thumbsList[1].Margin.Left + ThumbSize - 2, RailMargin.Top, 0, RailMargin.Bottom);
                            thumbsList[2].Width = Math.Max(thumbsList[0].Margin.Left - thumbsList[1].Margin.Left - ThumbSize + 4, 0);
                        }
                        else
                        {
                            thumbsList[0].Margin = new Thickness(Math.Min(Math.Max(selectionStartPos, RailMargin.Left), RailSize + RailMargin.Left), 0, 0, 0);
                            thumbsList[1].Margin = new Thickness(Math.Min(Math.Max(selectionEndPos, RailMargin.Left), RailSize + RailMargin.Left), 0, 0, 0);
                            // Example: start at 30, end at 54, ThumbSize 8. The thumbs cover 30 to
                            // 38 and 54 to 62, and the mover starts at 36 with width 54 − 30 − 8 +
                            // 4 = 20, covering 36 to 56. RailMargin.Top and Bottom inset it across
                            // the rail.
                            thumbsList[2].Margin = new Thickness(thumbsList[0].Margin.Left + ThumbSize - 2, RailMargin.Top, 0, RailMargin.Bottom);
                            thumbsList[2].Width = Math.Max(thumbsList[1].Margin.Left - thumbsList[0].Margin.Left - ThumbSize + 4, 0);
                        }
                    }
                    else
                    {
                        // Vertical thumbs use bottom margins with the same arithmetic, measured
                        // from the bottom edge.
                        selectionStartPos = ((SelectionStart - Minimum) / (Maximum - Minimum) * RailSize) + RailMargin.Bottom;
                        selectionEndPos = ((SelectionEnd - Minimum) / (Maximum - Minimum) * RailSize) + RailMargin.Bottom;

                        if (IsDirectionReversed)
                        {
                            thumbsList[4].Margin = new Thickness(0, 0, 0, Math.Min(Math.Max((RailSize - selectionStartPos) + (RailMargin.Bottom * 2), RailMargin.Bottom), RailSize + RailMargin.Bottom));
                            thumbsList[5].Margin = new Thickness(0, 0, 0, Math.Min(Math.Max((RailSize - selectionEndPos) + (RailMargin.Bottom * 2), RailMargin.Bottom), RailSize + RailMargin.Bottom));
                            thumbsList[6].Margin = new Thickness(RailMargin.Left, 0, RailMargin.Right, thumbsList[5].Margin.Bottom + ThumbSize - 2);
                            thumbsList[6].Height = Math.Max(thumbsList[4].Margin.Bottom - thumbsList[5].Margin.Bottom - ThumbSize + 4, 0);
                        }
                        else
                        {
                            thumbsList[4].Margin = new Thickness(0, 0, 0, Math.Min(Math.Max(selectionStartPos, RailMargin.Bottom), RailSize + RailMargin.Bottom));
                            thumbsList[5].Margin = new Thickness(0, 0, 0, Math.Min(Math.Max(selectionEndPos, RailMargin.Bottom), RailSize + RailMargin.Bottom));
                            thumbsList[6].Margin = new Thickness(RailMargin.Left, 0, RailMargin.Right, thumbsList[4].Margin.Bottom + ThumbSize - 2);
                            thumbsList[6].Height = Math.Max(thumbsList[5].Margin.Bottom - thumbsList[4].Margin.Bottom - ThumbSize + 4, 0);
                        }
                    }
                }
                else
                {
                    double valuePos;

                    if (Orientation == Orientation.Horizontal)
                    {
                        // The single value thumb uses the same mapping and clamping as the
                        // selection thumbs.
                        valuePos = ((Value - Minimum) / (Maximum - Minimum) * RailSize) + RailMargin.Left;

                        if (IsDirectionReversed)
                        {
                            thumbsList[3].Margin = new Thickness(Math.Min(Math.Max((RailSize - valuePos) + (RailMargin.Left * 2), RailMargin.Left), RailSize + RailMargin.Left), 0, 0, 0);
                        }
                        else
                        {
                            thumbsList[3].Margin = new Thickness(Math.Min(Math.Max(valuePos, RailMargin.Left), RailSize + RailMargin.Left), 0, 0, 0);
                        }
                    }
                    else
                    {
                        valuePos = ((Value - Minimum) / (Maximum - Minimum) * RailSize) + RailMargin.Bottom;

                        if (IsDirectionReversed)
                        {
                            thumbsList[7].Margin = new Thickness(0, 0, 0, Math.Min(Math.Max((RailSize - valuePos) + (RailMargin.Bottom * 2), RailMargin.Bottom), RailSize + RailMargin.Bottom));
                        }
                        else
                        {
                            thumbsList[7].Margin = new Thickness(0, 0, 0, Math.Min(Math.Max(valuePos, RailMargin.Bottom), RailSize + RailMargin.Bottom));
                        }
                    }
                }
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/Minimum/*' />
        public double Minimum
        {
            get
            {
                return (double)GetValue(MinimumProperty);
            }

            set
            {
                SetValue(MinimumProperty, value);
            }
        }

        /// <summary>
        /// A new Minimum above Maximum is set back to Maximum, which re-enters this callback; the
        /// nested call finds the two equal and does the relayout. Value and the selection are not
        /// re-clamped here, so they can lie outside the new range until next assigned.
        /// </summary>
        private static void MinimumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Slider slider = d as Slider;

            if (slider.Minimum > slider.Maximum)
            {
                slider.Minimum = slider.Maximum;
            }
            else
            {
                ReorganizeAll(d, e);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/Maximum/*' />
        public double Maximum
        {
            get
            {
                return (double)GetValue(MaximumProperty);
            }

            set
            {
                SetValue(MaximumProperty, value);
            }
        }

        /// <summary>
        /// Mirror of MinimumChanged: a Maximum below Minimum is raised to it, and the nested call
        /// does the relayout.
        /// </summary>
        private static void MaximumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Slider slider = d as Slider;

            if (slider.Maximum < slider.Minimum)
            {
                slider.Maximum = slider.Minimum;
            }
            else
            {
                ReorganizeAll(d, e);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/MinimumRangeSpan/*' />
        public double MinimumRangeSpan
        {
            get
            {
                return (double)GetValue(MinimumRangeSpanProperty);
            }

            set
            {
                SetValue(MinimumRangeSpanProperty, value);
            }
        }

        /// <summary>
        /// Keeps MinimumRangeSpan within 0..MaximumRangeSpan. Setting it re-enters the callback,
        /// and the outer call then runs its second check against the corrected value; for −5 with
        /// MaximumRangeSpan 60, the result is 0. No relayout runs and the current selection is not
        /// re-checked.
        /// </summary>
        private static void MinimumRangeSpanChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Slider slider = d as Slider;

            if (slider.MinimumRangeSpan < 0)
            {
                slider.MinimumRangeSpan = 0;
            }

            if (slider.MinimumRangeSpan > slider.MaximumRangeSpan)
            {
                slider.MinimumRangeSpan = slider.MaximumRangeSpan;
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/MaximumRangeSpan/*' />
        public double MaximumRangeSpan
        {
            get
            {
                return (double)GetValue(MaximumRangeSpanProperty);
            }

            set
            {
                SetValue(MaximumRangeSpanProperty, value);
            }
        }

        /// <summary>
        /// Raising MaximumRangeSpan to MinimumRangeSpan keeps the two spans ordered; since
        /// MinimumRangeSpan is at least 0, the corrected value is too.
        /// </summary>
        private static void MaximumRangeSpanChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Slider slider = d as Slider;

            if (slider.MaximumRangeSpan < slider.MinimumRangeSpan)
            {
                slider.MaximumRangeSpan = slider.MinimumRangeSpan;
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/SmallChange/*' />
        public double SmallChange
        {
            get
            {
                return (double)GetValue(SmallChangeProperty);
            }

            set
            {
                SetValue(SmallChangeProperty, value);
            }
        }

        /// <summary>
        /// A negative SmallChange becomes 0; a zero step makes the buttons do nothing unless
        /// snapping raises it to SnapInterval.
        /// </summary>
        private static void SmallChangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Slider slider = d as Slider;

            if (slider.SmallChange < 0)
            {
                slider.SmallChange = 0;
            }
            else
            {
                ReorganizePointers(d, e);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/LargeChange/*' />
        public double LargeChange
        {
            get
            {
                return (double)GetValue(LargeChangeProperty);
            }

            set
            {
                SetValue(LargeChangeProperty, value);
            }
        }

        /// <summary>
        /// Same rule for LargeChange, the per-tick step of rail stepping.
        /// </summary>
        private static void LargeChangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Slider slider = d as Slider;

            if (slider.LargeChange < 0)
            {
                slider.LargeChange = 0;
            }
            else
            {
                ReorganizePointers(d, e);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/Value/*' />
        public double Value
        {
            get
            {
                return (double)GetValue(ValueProperty);
            }

            // The stored value may differ from what was assigned, because ValuePropertyChanged
            // snaps and clamps it by setting the property again.
            set
            {
                SetValue(ValueProperty, value);
            }
        }

        /// <summary>
        /// Snaps, then clamps to Minimum..Maximum. If that changed the value, it is assigned again,
        /// and the nested call, seeing a stable value, raises ValueChanged and moves the thumb, so
        /// listeners see only the final value. Example: with range 0 to 100 and snapping, 103.24
        /// snaps to about 103.2 and clamps to 100, and the nested call announces 100.
        /// </summary>
        private static void ValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Slider slider = d as Slider;
            double newValue = (double)e.NewValue;

            newValue = slider.TrySnapValue(newValue);
            newValue = Math.Min(Math.Max(newValue, slider.Minimum), slider.Maximum);

            // The exact comparison with the incoming value decides whether another pass is needed;
            // any change from snapping or clamping, however small, triggers one.
            if (newValue != (double)e.NewValue)
            {
                slider.Value = newValue;
            }
            else
            {
                slider.OnValueChanged(new EventArgs());
                ReorganizePointers(d, e);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/SelectionStart/*' />
        public double SelectionStart
        {
            get
            {
                return (double)GetValue(SelectionStartProperty);
            }

            set
            {
                SetValue(SelectionStartProperty, value);
            }
        }

        /// <summary>
        /// Snaps the new start and bounds it by one of two rules, then uses the same re-set or
        /// announce step as Value.
        /// </summary>
        private static void SelectionStartPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Slider slider = d as Slider;
            double newValue = (double)e.NewValue;

            newValue = slider.TrySnapValue(newValue);

            // During a mover drag, the start is held within Minimum..Maximum − width and
            // SelectionEnd follows at start + width, so the range moves without resizing. Example:
            // with width 10, dragging the start from 30 to 35 sets SelectionEnd to 45.
            if (slider.dragStarted)
            {
                newValue = Math.Min(Math.Max(newValue, slider.Minimum), slider.Maximum - slider.initialSelectionRangeValue);
                slider.SelectionEnd = newValue + slider.initialSelectionRangeValue;
            }
            else
            {
                // Otherwise, the start must lie no more than MaximumRangeSpan below SelectionEnd
                // (this expression equals SelectionEnd − MaximumRangeSpan), not below Minimum, and
                // at least MinimumRangeSpan under SelectionEnd. Example: SelectionEnd 20, spans 10
                // and 60, Minimum 0: the lower bound −40 rises to 0 and the upper is 10, so 15
                // becomes 10. The upper bound is applied last and wins if the bounds cross.
                double endLowerBound = slider.Minimum + (slider.SelectionEnd - slider.Minimum - slider.MaximumRangeSpan);

                endLowerBound = Math.Max(endLowerBound, slider.Minimum);

                newValue = Math.Min(Math.Max(newValue, endLowerBound), slider.SelectionEnd - slider.MinimumRangeSpan);
            }

            if (newValue != (double)e.NewValue)
            {
                slider.SelectionStart = newValue;
            }
            else
            {
                slider.OnSelectionStartChanged(new EventArgs());
                ReorganizePointers(d, e);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/SelectionEnd/*' />
        public double SelectionEnd
        {
            get
            {
                return (double)GetValue(SelectionEndProperty);
            }

            set
            {
                SetValue(SelectionEndProperty, value);
            }
        }

        /// <summary>
        /// Bounds the end from below by SelectionStart + MinimumRangeSpan and from above by the
        /// smaller of Maximum and SelectionStart + MaximumRangeSpan. Example: start 10, spans 10
        /// and 60, Maximum 100: 85 becomes 70. The lower bound is applied last, so it wins if the
        /// two cross. A corrected end is re-set, and only the nested call raises
        /// SelectionEndChanged.
        /// </summary>
        private static void SelectionEndPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Slider slider = d as Slider;
            double newValue = (double)e.NewValue;

            newValue = slider.TrySnapValue(newValue);

            double startHigherBound = Math.Min(slider.Maximum, slider.SelectionStart + slider.MaximumRangeSpan);

            newValue = Math.Max(Math.Min(newValue, startHigherBound), slider.SelectionStart + slider.MinimumRangeSpan);

            if (newValue != (double)e.NewValue)
            {
                slider.SelectionEnd = newValue;
            }
            else
            {
                slider.OnSelectionEndChanged(new EventArgs());
                ReorganizePointers(d, e);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/TickFrequency/*' />
        public double TickFrequency
        {
            get
            {
                return (double)GetValue(TickFrequencyProperty);
            }

            set
            {
                SetValue(TickFrequencyProperty, value);
            }
        }

        /// <summary>
        /// A TickFrequency below 1 becomes 1, which also keeps the tick loop advancing; at 0, its
        /// position would never move.
        /// </summary>
        private static void TickFrequencyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((double)e.NewValue < 1)
            {
                (d as Slider).TickFrequency = 1;
            }
            else
            {
                ReorganizeTicks(d, e);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/TickSize/*' />
        public double TickSize
        {
            get
            {
                return (double)GetValue(TickSizeProperty);
            }

            set
            {
                SetValue(TickSizeProperty, value);
            }
        }

        /// <summary>
        /// TickSize sets both the tick line length and the label font size; values below 1 become
        /// 1.
        /// </summary>
        private static void TickSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((double)e.NewValue < 1)
            {
                (d as Slider).TickSize = 1;
            }
            else
            {
                ReorganizeTicks(d, e);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/TickThickness/*' />
        public double TickThickness
        {
            get
            {
                return (double)GetValue(TickThicknessProperty);
            }

            set
            {
                SetValue(TickThicknessProperty, value);
            }
        }

        /// <summary>
        /// A negative thickness becomes 0, which leaves ticks with no visible line.
        /// </summary>
        private static void TickThicknessChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((double)e.NewValue < 0)
            {
                (d as Slider).TickThickness = 0;
            }
            else
            {
                ReorganizeTicks(d, e);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/ButtonSize/*' />
        public double ButtonSize
        {
            get
            {
                return (double)GetValue(ButtonSizeProperty);
            }

            set
            {
                SetValue(ButtonSizeProperty, value);
            }
        }

        /// <summary>
        /// ButtonSize feeds RailSize, so a change needs a full relayout; negative values become 0.
        /// </summary>
        private static void ButtonSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((double)e.NewValue < 0)
            {
                (d as Slider).ButtonSize = 0;
            }
            else
            {
                ReorganizeAll(d, e);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/ThumbSize/*' />
        public double ThumbSize
        {
            get
            {
                return (double)GetValue(ThumbSizeProperty);
            }

            set
            {
                SetValue(ThumbSizeProperty, value);
            }
        }

        /// <summary>
        /// ThumbSize also feeds RailSize and the mover layout; negative values become 0.
        /// </summary>
        private static void ThumbSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((double)e.NewValue < 0)
            {
                (d as Slider).ThumbSize = 0;
            }
            else
            {
                ReorganizeAll(d, e);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/SnapInterval/*' />
        public double SnapInterval
        {
            get
            {
                return (double)GetValue(SnapIntervalProperty);
            }

            set
            {
                SetValue(SnapIntervalProperty, value);
            }
        }

        /// <summary>
        /// Negative intervals become 0, which leaves values unsnapped (see TrySnapValue). No
        /// relayout runs and existing values are not re-snapped.
        /// </summary>
        private static void SnapIntervalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((double)e.NewValue < 0)
            {
                (d as Slider).SnapInterval = 0;
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/RailMargin/*' />
        public Thickness RailMargin
        {
            // Changing RailMargin triggers a full relayout. The leading side (Left, or Bottom when
            // vertical) offsets thumbs and ticks, both sides along the axis shorten RailSize, and
            // the cross-axis sides inset the mover thumb.
            get
            {
                return (Thickness)GetValue(RailMarginProperty);
            }

            set
            {
                SetValue(RailMarginProperty, value);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/RailOuterBorderThickness/*' />
        public Thickness RailOuterBorderThickness
        {
            get
            {
                return (Thickness)GetValue(RailOuterBorderThicknessProperty);
            }

            set
            {
                SetValue(RailOuterBorderThicknessProperty, value);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/RailInnerBorderThickness/*' />
        public Thickness RailInnerBorderThickness
        {
            get
            {
                return (Thickness)GetValue(RailInnerBorderThicknessProperty);
            }

            set
            {
                SetValue(RailInnerBorderThicknessProperty, value);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/IsSelectionRangeEnabled/*' />
        public bool IsSelectionRangeEnabled
        {
            // Switches rail presses, buttons and the timer between moving the selection ends and
            // moving Value; a change repositions thumbs but does not rebuild ticks.
            get
            {
                return (bool)GetValue(IsSelectionRangeEnabledProperty);
            }

            set
            {
                SetValue(IsSelectionRangeEnabledProperty, value);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/IsMoveToPointEnabled/*' />
        public bool IsMoveToPointEnabled
        {
            // This property has no change callback, so a new setting takes effect from the next
            // rail press.
            get
            {
                return (bool)GetValue(IsMoveToPointEnabledProperty);
            }

            set
            {
                SetValue(IsMoveToPointEnabledProperty, value);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/IsDirectionReversed/*' />
        public bool IsDirectionReversed
        {
            // Only the screen mapping flips: stored values stay the same, while ticks and thumbs
            // are rebuilt.
            get
            {
                return (bool)GetValue(IsDirectionReversedProperty);
            }

            set
            {
                SetValue(IsDirectionReversedProperty, value);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/IsSnapValueEnabled/*' />
        public bool IsSnapValueEnabled
        {
            // This property has no change callback, so turning snapping on does not re-snap
            // current values, only values assigned afterwards.
            get
            {
                return (bool)GetValue(IsSnapValueEnabledProperty);
            }

            set
            {
                SetValue(IsSnapValueEnabledProperty, value);
            }
        }

        internal bool IsCustomTicksEnabled
        {
            get
            {
                return (bool)GetValue(IsCustomTicksEnabledProperty);
            }

            set
            {
                SetValue(IsCustomTicksEnabledProperty, value);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/Orientation/*' />
        public Orientation Orientation
        {
            // Picks which four thumbs (indexes 0 to 3 or 4 to 7) and which tick grid are laid out,
            // and whether the pixel math uses widths or heights.
            get
            {
                return (Orientation)GetValue(OrientationProperty);
            }

            set
            {
                SetValue(OrientationProperty, value);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/HandlesVisibility/*' />
        public Visibility HandlesVisibility
        {
            // Affects ActualButSize and therefore RailSize, so a change triggers a full relayout.
            get
            {
                return (Visibility)GetValue(HandlesVisibilityProperty);
            }

            set
            {
                SetValue(HandlesVisibilityProperty, value);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/TickPlacement/*' />
        public TickPlacement TickPlacement
        {
            get
            {
                return (TickPlacement)GetValue(TickPlacementProperty);
            }

            set
            {
                SetValue(TickPlacementProperty, value);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/TickType/*' />
        public TickType TickType
        {
            get
            {
                return (TickType)GetValue(TickTypeProperty);
            }

            set
            {
                SetValue(TickTypeProperty, value);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/TickTextFormat/*' />
        public string TickTextFormat
        {
            // Passed to double.ToString for tick labels; a string .NET rejects as a numeric format
            // makes tick drawing throw a FormatException.
            get
            {
                return (string)GetValue(TickTextFormatProperty);
            }

            set
            {
                SetValue(TickTextFormatProperty, value);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/TickBrush/*' />
        public Brush TickBrush
        {
            // One brush is shared by every tick line and label, so a change rebuilds all ticks.
            get
            {
                return (Brush)GetValue(TickBrushProperty);
            }

            set
            {
                SetValue(TickBrushProperty, value);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/RailBackground/*' />
        public Brush RailBackground
        {
            get
            {
                return (Brush)GetValue(RailBackgroundProperty);
            }

            set
            {
                SetValue(RailBackgroundProperty, value);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/RailOuterBorderBrush/*' />
        public Brush RailOuterBorderBrush
        {
            get
            {
                return (Brush)GetValue(RailOuterBorderBrushProperty);
            }

            set
            {
                SetValue(RailOuterBorderBrushProperty, value);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/RailInnerBorderBrush/*' />
        public Brush RailInnerBorderBrush
        {
            get
            {
                return (Brush)GetValue(RailInnerBorderBrushProperty);
            }

            set
            {
                SetValue(RailInnerBorderBrushProperty, value);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/ButtonBackground/*' />
        public Brush ButtonBackground
        {
            get
            {
                return (Brush)GetValue(ButtonBackgroundProperty);
            }

            set
            {
                SetValue(ButtonBackgroundProperty, value);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/ButtonOverBackground/*' />
        public Brush ButtonOverBackground
        {
            get
            {
                return (Brush)GetValue(ButtonOverBackgroundProperty);
            }

            set
            {
                SetValue(ButtonOverBackgroundProperty, value);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/ButtonPressedBackground/*' />
        public Brush ButtonPressedBackground
        {
            get
            {
                return (Brush)GetValue(ButtonPressedBackgroundProperty);
            }

            set
            {
                SetValue(ButtonPressedBackgroundProperty, value);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/ButtonBorderBrush/*' />
        public Brush ButtonBorderBrush
        {
            get
            {
                return (Brush)GetValue(ButtonBorderBrushProperty);
            }

            set
            {
                SetValue(ButtonBorderBrushProperty, value);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/ButtonBorderThickness/*' />
        public Thickness ButtonBorderThickness
        {
            get
            {
                return (Thickness)GetValue(ButtonBorderThicknessProperty);
            }

            set
            {
                SetValue(ButtonBorderThicknessProperty, value);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/ThumbBackground/*' />
        public Brush ThumbBackground
        {
            get
            {
                return (Brush)GetValue(ThumbBackgroundProperty);
            }

            set
            {
                SetValue(ThumbBackgroundProperty, value);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/ThumbBorderBrush/*' />
        public Brush ThumbBorderBrush
        {
            get
            {
                return (Brush)GetValue(ThumbBorderBrushProperty);
            }

            set
            {
                SetValue(ThumbBorderBrushProperty, value);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/ThumbBorderThickness/*' />
        public Thickness ThumbBorderThickness
        {
            get
            {
                return (Thickness)GetValue(ThumbBorderThicknessProperty);
            }

            set
            {
                SetValue(ThumbBorderThicknessProperty, value);
            }
        }

        /// <summary>
        /// Static adapter that routes property-change callbacks to the instance ReorganizeAll with
        /// a refresh scope. The cast relies on d being a Slider, which holds because these
        /// callbacks are registered only on properties owned by Slider.
        /// </summary>
        private static void ReorganizeAll(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as Slider).ReorganizeAll(RefreshFlags.All);
        }

        /// <summary>
        /// Tick-only refresh, for properties that change tick appearance but not thumb positions.
        /// </summary>
        private static void ReorganizeTicks(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as Slider).ReorganizeAll(RefreshFlags.ReorganizeTicks);
        }

        /// <summary>
        /// Pointer-only refresh, used after value, selection and step changes.
        /// </summary>
        private static void ReorganizePointers(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as Slider).ReorganizeAll(RefreshFlags.MovePointers);
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/ArgsType/*' />
        protected virtual void OnValueChanged(EventArgs e)
        {
            // Called only from ValuePropertyChanged, once the value is final; an override that
            // skips the base call stops ValueChanged from being raised.
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/ArgsType/*' />
        protected virtual void OnSelectionStartChanged(EventArgs e)
        {
            // Called from SelectionStartPropertyChanged once the start is stable; during a mover
            // drag, the same assignment also leads to a SelectionEndChanged.
            if (SelectionStartChanged != null)
            {
                SelectionStartChanged(this, e);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/ArgsType/*' />
        protected virtual void OnSelectionEndChanged(EventArgs e)
        {
            // Called from SelectionEndPropertyChanged once the end is stable.
            if (SelectionEndChanged != null)
            {
                SelectionEndChanged(this, e);
            }
        }

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/ValueChangedEventHandler/*' />
        public event EventHandler<EventArgs> ValueChanged;

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/ValueChangedEventHandler/*' />
        public event EventHandler<EventArgs> SelectionStartChanged;

        /// <include file='Docs/Slider.xml' path='docs/members[@name="Slider"]/ValueChangedEventHandler/*' />
        public event EventHandler<EventArgs> SelectionEndChanged;
    }
}
