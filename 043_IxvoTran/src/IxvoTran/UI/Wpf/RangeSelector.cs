/*
 * Lets the user pick a sub-range SelectionStart to SelectionEnd inside Minimum to Maximum, either
 * by dragging an edge or the whole selection or by stepping it with two buttons. GetSelectionRect
 * maps values to pixels, and OnResizeOrMove turns that rectangle into margins for the thumb and
 * the unselected border after resizes and selection changes. The property-changed handlers move
 * the other values to keep Minimum ≤ SelectionStart ≤ SelectionEnd ≤ Maximum, with
 * updatingProperties stopping their own writes from cascading. Drags and button steps raise
 * ValueChanged, and the projection part's drawing is forwarded as DrawBackground.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

namespace IxvoTran.UI.Wpf
{
	public class RangeSelector : Control
	{
		public static readonly DependencyProperty MinimumProperty;
		public static readonly DependencyProperty MaximumProperty;
		public static readonly DependencyProperty SelectionStartProperty;
		public static readonly DependencyProperty SelectionEndProperty;
		public static readonly DependencyProperty MinimumSelectionLengthProperty;
		public static readonly DependencyProperty StepProperty;
		public static readonly DependencyProperty ButtonSizeProperty;
		public static readonly DependencyProperty ScrollBackgroundBrushProperty;
		public static readonly DependencyProperty ProjectionBrushProperty;
		public static readonly DependencyProperty SelectionBrushProperty;

        /// <summary>
        /// The defaults give a 0–100 range, a 0–10 selection and a minimum selection length of 5.
        /// The style-key override makes WPF apply the default style keyed by this type, which
        /// supplies the PART_ template.
        /// </summary>
        static RangeSelector()
        {
            MinimumProperty = DependencyProperty.Register(
				"Minimum",
				typeof(double),
				typeof(RangeSelector),
				new UIPropertyMetadata(0.0, OnMinimumChanged));

			MaximumProperty = DependencyProperty.Register(
				"Maximum",
				typeof(double),
				typeof(RangeSelector),
				new UIPropertyMetadata(100.0, OnMaximumChanged));

			SelectionStartProperty = DependencyProperty.Register(
				"SelectionStart",
				typeof(double),
				typeof(RangeSelector),
				new UIPropertyMetadata(0.0, OnSelectionStartChanged));

			SelectionEndProperty = DependencyProperty.Register(
				"SelectionEnd",
				typeof(double),
				typeof(RangeSelector),
				new UIPropertyMetadata(10.0, OnSelectionEndChanged));

			MinimumSelectionLengthProperty = DependencyProperty.Register(
				"MinimumSelectionLength",
				typeof(double),
				typeof(RangeSelector),
				new UIPropertyMetadata(5.0, OnMinimumSelectionLengthChanged));

			StepProperty = DependencyProperty.Register(
				"Step",
				typeof(double),
				typeof(RangeSelector),
				new UIPropertyMetadata(1.0));

			ButtonSizeProperty = DependencyProperty.Register(
				"ButtonSize",
				typeof(double),
				typeof(RangeSelector),
				new UIPropertyMetadata(16.0));

			ScrollBackgroundBrushProperty = DependencyProperty.Register(
				"ScrollBackgroundBrush",
				typeof(Brush),
				typeof(RangeSelector),
				new UIPropertyMetadata(Brushes.Silver));

			ProjectionBrushProperty = DependencyProperty.Register(
				"ProjectionBrush",
				typeof(Brush),
				typeof(RangeSelector),
				new UIPropertyMetadata(new SolidColorBrush(Color.FromArgb(50, 0, 0, 0))));

			SelectionBrushProperty = DependencyProperty.Register(
				"SelectionBrush",
				typeof(Brush),
				typeof(RangeSelector),
				new UIPropertyMetadata(new SolidColorBrush(Color.FromArgb(160, 176, 196, 222))));

			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
				typeof(RangeSelector),
				new FrameworkPropertyMetadata(typeof(RangeSelector)));

        }

        public RangeSelector()
        {
            // A resize changes how many pixels each value spans, so the margins are recomputed.
            SizeChanged += (s, e) =>
            {
                OnResizeOrMove();
            };
        }

		public override void OnApplyTemplate()
        {
			base.OnApplyTemplate();

			// Handlers are attached to the buttons and the projection at once, so the template
			// must provide them; a part of another type makes the cast throw.
			Button prev = (Button)GetTemplateChild("PART_DecrementButton");
			prev.Click += (s, e) =>
			{
				OnDecrementButtonClicked();
			};

			Button next = (Button)GetTemplateChild("PART_IncrementButton");
			next.Click += (s, e) =>
			{
				OnIncrementButtonClicked();
			};

			projection = (CustomDrawControl)GetTemplateChild("PART_Projection");
			projection.Draw += (s, e) =>
			{
				this.OnDrawBackground(e);
			};

			content = (Border)GetTemplateChild("PART_Content");
			unselected = (Border)GetTemplateChild("PART_Unselected");
			thumb = (SelectorThumb)GetTemplateChild("PART_Thumb");
		}
		
		protected override void OnMouseDown(MouseButtonEventArgs e)
        {
			base.OnMouseDown(e);

			// The press is tested against the selection rectangle widened by 5 px on each side,
			// which makes an edge easy to grab.
			Point position = e.GetPosition(projection);
			Rect rect = GetSelectionRect();
			if (rect.IsEmpty)
				return;

			rect.Inflate(5.0, 0.0);
			if (rect.Contains(position))
			{
				// The outer HandleWidth (10 px) at each end of the widened rectangle selects an
				// edge drag, and anywhere between moves the whole selection. Example: a selection
				// at x 100–200 widens to 95–205. A press at 98 drags the left edge, a press at 200
				// drags the right edge (195–205), and a press at 150 moves the content.
				Rect leftRect = rect;
				leftRect.Width = SelectorThumb.HandleWidth;

				Rect rightRect = rect;
				rightRect.X = rightRect.Right - SelectorThumb.HandleWidth;
				rightRect.Width = SelectorThumb.HandleWidth;

				if (leftRect.Contains(position))
					draggingData = DraggingData.Left;
				else if (rightRect.Contains(position))
					draggingData = DraggingData.Right;
				else
					draggingData = DraggingData.Content;

				// Each move computes its shift from these press-time values, so rounding does not
				// accumulate. The capture keeps moves and the release coming while the pointer is
				// outside.
				mouseStart = position;
				selectionStart = SelectionStart;
				selectionEnd = SelectionEnd;

				CaptureMouse();
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
        {
			base.OnMouseMove(e);

			Point position = e.GetPosition(projection);

			if(draggingData != DraggingData.None)
			{
				double width = projection.ActualWidth;

				if (width > 0.0)
				{
					// Example: a range of 0–100 across 200 px gives 0.5 per pixel, so a 40 px drag
					// shifts the value by 20.
					double offset = position.X - mouseStart.X;
					double scale = (Maximum - Minimum) / width;
					double shift = offset * scale;

                    // This suppresses the margin update in the SelectionStart and SelectionEnd
                    // handlers, so the thumb is laid out once, after the switch.
                    updatingSelection = true;

					switch (draggingData)
					{
						case DraggingData.Left:
							double newValue = selectionStart + shift;

							// The start is kept at or above Minimum and at least
							// MinimumSelectionLength below the end; if both limits apply, the
							// length limit is set last and wins.
							if (newValue < Minimum)
								newValue = Minimum;

							if (newValue > SelectionEnd - MinimumSelectionLength)
								newValue = SelectionEnd - MinimumSelectionLength;

							SelectionStart = newValue;
							break;

						case DraggingData.Right:
							newValue = selectionEnd + shift;

							// Mirror of the left edge: at most Maximum, and at least
							// MinimumSelectionLength past the start.
							if (newValue > Maximum)
								newValue = Maximum;

							if (newValue < SelectionStart + MinimumSelectionLength)
								newValue = SelectionStart + MinimumSelectionLength;

							SelectionEnd = newValue;
							break;

						case DraggingData.Content:
							double selLength = SelectionEnd - SelectionStart;

							double start = selectionStart + shift;
							double end = selectionEnd + shift;

							// The length stays fixed, and a passed bound pushes the selection back
							// against it. Example: in 0–100, selection 70–90 dragged by +20 gives
							// 90–110, clipped to 80–100.
							if(end > Maximum)
							{
								end = Maximum;
								start = end - selLength;
							}

							if(start < Minimum)
							{
								start = Minimum;
								end = start + selLength;
							}

							SelectionStart = start;
							SelectionEnd = end;
							break;
					}

                    updatingSelection = false;

                    OnResizeOrMove();

                    OnValueChanged(EventArgs.Empty);
				}
			}
			else
			{
				// With no drag, only the cursor changes. An empty rectangle contains no point, so
				// the cursor is cleared. Shrinking the widened rectangle by 10 px leaves an area 5
				// px inside each edge that shows the move cursor, and the 10 px band around each
				// edge shows the resize cursor.
				Rect rect = GetSelectionRect();
				if (!rect.IsEmpty)
					rect.Inflate(5.0, 0.0);

				if (rect.Contains(position))
				{
					rect.Inflate(-10.0, 0.0);
					if (rect.Contains(position))
						this.Cursor = Cursors.SizeAll;
					else
						this.Cursor = Cursors.SizeWE;
				}
				else
				{
					ClearValue(FrameworkElement.CursorProperty);
				}
			}
		}

		protected override void OnMouseUp(MouseButtonEventArgs e)
		{
			base.OnMouseUp(e);

			if(draggingData != DraggingData.None)
			{
				draggingData = DraggingData.None;

				ReleaseMouseCapture();
			}
		}

		private void OnResizeOrMove()
		{
			// Nothing is laid out before the template supplies the content part, and a drag defers
			// layout until both bounds are written.
			if (content == null)
				return;

            if (updatingSelection)
                return;

            Rect rect = GetSelectionRect();

			// The left margin is the rectangle's left edge, and the right margin is the space from
			// its right edge to the content width. Each margin is then truncated and 0.5 added
			// (37.8 becomes 37.5), which puts the thumb's 1 px edge lines on pixel centres so they
			// stay sharp.
			Thickness margin = new Thickness(
				rect.Left,
				0.0,
				content.ActualWidth - rect.Right,
				0.0);

            // assure odd margins
            margin.Left = (int)margin.Left + 0.5;
            margin.Right = (int)margin.Right + 0.5;

			unselected.Margin = 
			thumb.Margin = margin;
		}

		/// <summary>
		/// Proportional mapping across the content width. Example: range 0–100, selection 20–50 and
		/// width 300 give x 60 and width 90. Rect.Empty comes back before the template, for a
		/// zero-length range (so there is no division by zero), and for an empty or inverted
		/// selection.
		/// </summary>
		private Rect GetSelectionRect()
		{
			if (content == null)
				return Rect.Empty;

			if (Maximum == Minimum)
				return Rect.Empty;

			if (SelectionEnd <= SelectionStart)
				return Rect.Empty;

			double x = (SelectionStart - Minimum) / (Maximum - Minimum) * content.ActualWidth;
			double w = (SelectionEnd - SelectionStart) / (Maximum - Minimum) * content.ActualWidth;

			return new Rect(x, 0, w, this.ActualHeight - unselected.ActualHeight);
		}

		/// <summary>
		/// The selection moves left by Step with its length kept; near Minimum the shift shrinks.
		/// Example: Minimum 0, Step 1 and selection 0.4–10.4 shift by -0.4 to 0–10.
		/// </summary>
		private void OnDecrementButtonClicked()
		{
			double newStart = SelectionStart - Step;
			if (newStart < Minimum)
				newStart = Minimum;

			double shift = newStart - SelectionStart;

			SelectionStart = newStart;
			SelectionEnd = SelectionEnd + shift;

			OnValueChanged(EventArgs.Empty);
		}

        private void OnResizeOrMove(object s, SizeChangedEventArgs e)
        {
            OnResizeOrMove();
        }

		/// <summary>
		/// Mirror of the decrement: the end moves first, clamped to Maximum, and the start follows
		/// by the same shift.
		/// </summary>
		private void OnIncrementButtonClicked()
		{
			double newEnd = SelectionEnd + Step;
			if (newEnd > Maximum)
				newEnd = Maximum;

			double shift = newEnd - SelectionEnd;

			SelectionEnd = newEnd;
			SelectionStart = SelectionStart + shift;

			OnValueChanged(EventArgs.Empty);
		}

		protected virtual void OnValueChanged(EventArgs e)
		{
			if (ValueChanged != null)
				ValueChanged(this, e);
		}

		protected virtual void OnDrawBackground(DrawEventArgs e)
		{
			if (DrawBackground != null)
				DrawBackground(this, e);
		}

		public double Minimum
		{
			get { return (double)GetValue(MinimumProperty); }
			set { SetValue(MinimumProperty, value); }
		}

		static void OnMinimumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as RangeSelector).OnMinimumChanged((double)e.OldValue, (double)e.NewValue);
		}

		/// <summary>
		/// The SelectionStart and SelectionEnd writes below still refresh the thumb, since those
		/// handlers do that before checking the flag. A raised Minimum lifts Maximum if needed and
		/// slides the selection right with its length kept, then trims the end. Example: range
		/// 0–100, selection 5–15 and Minimum 10 give 10–20.
		/// </summary>
		private void OnMinimumChanged(double oldValue, double newValue)
		{
			if (updatingProperties)
				return;

			updatingProperties = true;

			if (Maximum < Minimum)
				Maximum = Minimum;

			double length = SelectionEnd - SelectionStart;

			if (SelectionStart < Minimum)
			{
				SelectionStart = Minimum;
				SelectionEnd = SelectionStart + length;
			}

			if (SelectionEnd > Maximum)
				SelectionEnd = Maximum;

			updatingProperties = false;
		}

		public double Maximum
		{
			get { return (double)GetValue(MaximumProperty); }
			set { SetValue(MaximumProperty, value); }
		}

		static void OnMaximumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as RangeSelector).OnMaximumChanged((double)e.OldValue, (double)e.NewValue);
		}

		/// <summary>
		/// Lowering Maximum pulls Minimum down if needed and clips the selection rather than
		/// sliding it. Example: range 0–100, selection 80–95 and Maximum 90 give 80–90.
		/// </summary>
		private void OnMaximumChanged(double oldValue, double newValue)
		{
			if (updatingProperties)
				return;

			updatingProperties = true;

			if (Minimum > Maximum)
				Minimum = Maximum;

			if (SelectionStart < Minimum)
				SelectionStart = Minimum;

			if (SelectionEnd > Maximum)
				SelectionEnd = Maximum;

			updatingProperties = false;
		}

		public double SelectionStart
		{
			get { return (double)GetValue(SelectionStartProperty); }
			set { SetValue(SelectionStartProperty, value); }
		}

		static void OnSelectionStartChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as RangeSelector).OnSelectionStartChanged((double)e.OldValue, (double)e.NewValue);
		}

		/// <summary>
		/// A direct write widens the range instead of rejecting the value. A start below Minimum
		/// lowers Minimum, and a start past the end carries the end, and if needed Maximum, along.
		/// </summary>
		private void OnSelectionStartChanged(double oldValue, double newValue)
		{
            OnResizeOrMove();

			if (updatingProperties)
				return;

			updatingProperties = true;

			if (SelectionEnd < SelectionStart)
				SelectionEnd = SelectionStart;

			if (Minimum > SelectionStart)
				Minimum = SelectionStart;

			if (Maximum < SelectionEnd)
				Maximum = SelectionEnd;
			
			updatingProperties = false;
		}

		public double SelectionEnd
		{
			get { return (double)GetValue(SelectionEndProperty); }
			set { SetValue(SelectionEndProperty, value); }
		}

		static void OnSelectionEndChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as RangeSelector).OnSelectionEndChanged((double)e.OldValue, (double)e.NewValue);
		}

		/// <summary>
		/// Mirror of the start: an end before the start pulls the start down, and the range grows
		/// to include the new bounds.
		/// </summary>
		private void OnSelectionEndChanged(double oldValue, double newValue)
		{
            OnResizeOrMove();

			if (updatingProperties)
				return;

			updatingProperties = true;

			if (SelectionStart > SelectionEnd)
				SelectionStart = SelectionEnd;

			if (Minimum > SelectionStart)
				Minimum = SelectionStart;

			if (Maximum < SelectionEnd)
				Maximum = SelectionEnd;
			
			updatingProperties = false;
		}

		public double MinimumSelectionLength
		{
			get { return (double)GetValue(MinimumSelectionLengthProperty); }
			set { SetValue(MinimumSelectionLengthProperty, value); }
		}

		static void OnMinimumSelectionLengthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as RangeSelector).OnMinimumSelectionLengthChanged((double)e.OldValue, (double)e.NewValue);
		}

		/// <summary>
		/// When the selection is shorter than the new length, it is extended to exactly that length,
		/// pushed left if it would pass Maximum. If the span is too short, the length itself is
		/// reduced to the span.
		/// </summary>
		private void OnMinimumSelectionLengthChanged(double oldValue, double newValue)
		{
			if (updatingProperties)
				return;

			updatingProperties = true;

			// Example: range 0–100, selection 95–98 and length 10 give 95–105, clipped to 90–100.
			// Writing MinimumSelectionLength below re-enters this handler, which returns at once
			// because of the flag.
			if (SelectionEnd < SelectionStart + MinimumSelectionLength)
			{
				SelectionEnd = SelectionStart + MinimumSelectionLength;

				if (SelectionEnd > Maximum)
				{
					SelectionEnd = Maximum;
					SelectionStart = SelectionEnd - MinimumSelectionLength;

					if (SelectionStart < Minimum)
					{
						SelectionStart = Minimum;
						MinimumSelectionLength = Maximum - Minimum;
					}
				}
			}

			updatingProperties = false;
		}

		public double Step
		{
			get { return (double)GetValue(StepProperty); }
			set { SetValue(StepProperty, value); }
		}

		public double ButtonSize
		{
			get { return (double)GetValue(ButtonSizeProperty); }
			set { SetValue(ButtonSizeProperty, value); }
		}

		public Brush ScrollBackgroundBrush
		{
			get { return (Brush)GetValue(ScrollBackgroundBrushProperty); }
			set { SetValue(ScrollBackgroundBrushProperty, value); }
		}

		public Brush ProjectionBrush
		{
			get { return (Brush)GetValue(ProjectionBrushProperty); }
			set { SetValue(ProjectionBrushProperty, value); }
		}

		public Brush SelectionBrush
		{
			get { return (Brush)GetValue(SelectionBrushProperty); }
			set { SetValue(SelectionBrushProperty, value); }
		}
		
		#region events
		public event EventHandler ValueChanged;
		public event EventHandler<DrawEventArgs> DrawBackground;
		#endregion

		#region fields

		/// <summary>
		/// updatingProperties is set while a handler adjusts other properties, so their handlers
		/// skip clamping. updatingSelection is set while a drag writes both bounds.
		/// </summary>
		private bool updatingProperties;
		private bool updatingSelection;

		#endregion
		#region controls
		
		private CustomDrawControl projection;
		private Border content;
		private Border unselected;
		private SelectorThumb thumb;

		private enum DraggingData
		{
			None,
			Left,
			Right,
			Content
		}

		/// <summary>
		/// Set on press and cleared on release; None means no drag is in progress.
		/// </summary>
		private DraggingData draggingData;
		private Point mouseStart;
		private double selectionStart;
		private double selectionEnd;

		#endregion
	}
}
