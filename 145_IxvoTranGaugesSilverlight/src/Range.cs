using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

#if SILVERLIGHT
namespace IxvoTran.Gauges.Silverlight
#else
namespace IxvoTran.Gauges.Wpf
#endif
{
	/// <summary>
	/// Represents a range element that provides visual style to a linear or radial gauge scale.
	/// </summary>
	public class Range : Control
	{
		/// <summary>
		/// Static initializers run in textual order, and the registrations below read this field.
		/// It must stay above them, or they would register with a null owner type.
		/// </summary>
		static readonly System.Type thisType = typeof(Range);

		/// <summary>
		/// Identifies the MinValue dependency property.
		/// </summary>
		public static readonly DependencyProperty MinValueProperty =
			DependencyProperty.Register("MinValue",
			typeof(double),
			thisType,
			new PropertyMetadata(new PropertyChangedCallback(OnMinValueChanged)));

		/// <summary>
		/// Identifies the MaxValue dependency property.
		/// </summary>
		public static readonly DependencyProperty MaxValueProperty =
			DependencyProperty.Register("MaxValue",
			typeof(double),
			thisType,
			new PropertyMetadata(new PropertyChangedCallback(OnMaxValueChanged)));

		/// <summary>
		/// Identifies the Alignment dependency property.
		/// </summary>
		public static readonly DependencyProperty AlignmentProperty =
			DependencyProperty.Register("Alignment",
			typeof(Alignment),
			thisType,
			new PropertyMetadata(new PropertyChangedCallback(OnAlignmentChanged)));

		/// <summary>
		/// Identifies the StartWidth dependency property.
		/// </summary>
		public static readonly DependencyProperty StartWidthProperty =
			DependencyProperty.Register("StartWidth",
			typeof(Length),
			thisType,
			new PropertyMetadata(new Length(5, LengthType.Relative), 
			new PropertyChangedCallback(OnStartWidthChanged)));

		/// <summary>
		/// Identifies the EndWidth dependency property.
		/// </summary>
		public static readonly DependencyProperty EndWidthProperty =
			DependencyProperty.Register("EndWidth",
			typeof(Length),
			thisType,
			new PropertyMetadata(new Length(5, LengthType.Relative), 
			new PropertyChangedCallback(OnEndWidthChanged)));

		/// <summary>
		/// Identifies the Offset dependency property.
		/// </summary>
		public static readonly DependencyProperty OffsetProperty =
			DependencyProperty.Register("Offset",
			typeof(Length),
			thisType,
			new PropertyMetadata(new PropertyChangedCallback(OnOffsetChanged)));

		/// <summary>
		/// The default style supplies the template, which must contain a Path named "shape" for the
		/// geometry to show.
		/// </summary>
		public Range()
			: base()
		{
			this.DefaultStyleKey = thisType;
			// The scale computes the geometry from the current size, so any resize rebuilds it.
			this.SizeChanged += (s, e) => { UpdatePathData(); };
		}

		/// <summary>
		/// Identifies the Fill dependency property.
		/// </summary>
		public static readonly DependencyProperty FillProperty =
			DependencyProperty.Register("Fill",
			typeof(Brush),
			thisType,
			new PropertyMetadata(null));

		/// <summary>
		/// Identifies the Stroke dependency property.
		/// </summary>
		public static readonly DependencyProperty StrokeProperty =
			DependencyProperty.Register("Stroke",
			typeof(Brush),
			thisType,
			new PropertyMetadata(null));

		/// <summary>
		/// Identifies the StrokeThicknessProperty dependency property.
		/// </summary>
		public static readonly DependencyProperty StrokeThicknessProperty =
			DependencyProperty.Register("StrokeThickness",
			typeof(double),
			thisType,
			new PropertyMetadata(0d));

		/// <summary>
		/// Identifies the AutoSize dependency property.
		/// </summary>
		public static readonly DependencyProperty AutoSizeProperty =
			DependencyProperty.Register("AutoSize",
			typeof(bool),
			thisType,
			new PropertyMetadata(false, new PropertyChangedCallback(OnAutoSizeChanged)));

		protected override Size MeasureOverride(Size constraint)
		{
			BaseScale scale = BaseScale.GetScale(this);
			if (scale != null)
			{
				// On a scale, the scale decides the size and its adjusted constraint is reported
				// as the desired size. Without a scale, normal control measuring applies.
				constraint = scale.GetRangeSize(this, constraint);
				Size result = base.MeasureOverride(constraint); 
				return constraint;
			}
			else
			{
				return base.MeasureOverride(constraint);
			}
		}

		protected override Size ArrangeOverride(Size arrangeBounds)
		{
			return base.ArrangeOverride(arrangeBounds);
		}

		internal void UpdatePathData()
		{
			// This silently does nothing until the range is on a scale and its template has
			// produced the "shape" part.
			BaseScale scale = BaseScale.GetScale(this);
			if (scale != null)
			{
				// GetTemplateChild returns null before the template is applied, and the "as" cast
				// also gives null if the part is not a Path.
				Path shape = this.GetTemplateChild("shape") as Path;
				if (shape != null)
					shape.Data = scale.GetRangeGeometry(this);
			}
		}

		/// <summary>
		/// Gets or sets the minimum value of this range.
		/// </summary>
		public double MinValue
		{
			get { return (double)GetValue(MinValueProperty); }
			set { SetValue(MinValueProperty, value); }
		}

		/// <summary>
		/// Each geometry-related property rebuilds the path as soon as it changes. Fill, Stroke and
		/// StrokeThickness have no callback because they do not change the shape.
		/// </summary>
		private static void OnMinValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as Range).UpdatePathData();
		}

		/// <summary>
		/// Gets or sets the maximum value of this range.
		/// </summary>
		public double MaxValue
		{
			get { return (double)GetValue(MaxValueProperty); }
			set { SetValue(MaxValueProperty, value); }
		}

		private static void OnMaxValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as Range).UpdatePathData();
		}

		/// <summary>
		/// Gets or sets the alignment of this range.
		/// </summary>
		public Alignment Alignment
		{
			get { return (Alignment)GetValue(AlignmentProperty); }
			set { SetValue(AlignmentProperty, value); }
		}

		private static void OnAlignmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as Range).UpdatePathData();
		}

		/// <summary>
		/// Gets or sets the start width of this range.
		/// </summary>
		public Length StartWidth
		{
			// Because Length is a struct, the caller gets a copy. To change it, assign a whole new
			// Length so the change callback runs.
			get { return (Length)GetValue(StartWidthProperty); }
			set { SetValue(StartWidthProperty, value); }
		}

		private static void OnStartWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as Range).UpdatePathData();
		}

		/// <summary>
		/// Gets or sets the end width of this range.
		/// </summary>
		public Length EndWidth
		{
			get { return (Length)GetValue(EndWidthProperty); }
			set { SetValue(EndWidthProperty, value); }
		}

		private static void OnEndWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as Range).UpdatePathData();
		}
		
		/// <summary>
		/// Gets or sets the offset of this range relative to the position defined by its alignment.
		/// </summary>
		public Length Offset
		{
			// No default value is registered, so Offset starts as default(Length): value 0 with
			// whichever LengthType member is zero.
			get { return (Length)GetValue(OffsetProperty); }
			set { SetValue(OffsetProperty, value); }
		}

		private static void OnOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as Range).UpdatePathData();
		}

		/// <summary>
		/// Gets or sets the Fill for this range.
		/// </summary>
		public Brush Fill
		{
			get { return GetValue(FillProperty) as Brush; }
			set { SetValue(FillProperty, value); }
		}

		/// <summary>
		/// Gets or sets the stroke for this range.
		/// </summary>
		public Brush Stroke
		{
			get { return GetValue(StrokeProperty) as Brush; }
			set { SetValue(StrokeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the thickness of the stroke for this range.
		/// </summary>
		public double StrokeThickness
		{
			get { return (double)GetValue(StrokeThicknessProperty); }
			set { SetValue(StrokeThicknessProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this range supports auto sizing
		/// by modifying its start and end widths depending on its minimum and maximum
		/// values.
		/// </summary>
		public bool AutoSize
		{
			get { return (bool)GetValue(AutoSizeProperty); }
			set { SetValue(AutoSizeProperty, value); }
		}

		/// <summary>
		/// The path is rebuilt here so the scale can apply the new auto-size setting when it
		/// computes the geometry.
		/// </summary>
		private static void OnAutoSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as Range).UpdatePathData();
		}

		/// <summary>
		/// Identify the dependency properties that choose which edges of the range band are
		/// stroked: the start and end caps and the inner and outer sides (all by default).
		/// </summary>
		public static readonly DependencyProperty CapStartProperty =
			DependencyProperty.Register("CapStart", typeof(bool), thisType, new PropertyMetadata(true, OnAutoSizeChanged));

		public static readonly DependencyProperty CapEndProperty =
			DependencyProperty.Register("CapEnd", typeof(bool), thisType, new PropertyMetadata(true, OnAutoSizeChanged));

		public static readonly DependencyProperty StrokeInsideProperty =
			DependencyProperty.Register("StrokeInside", typeof(bool), thisType, new PropertyMetadata(true, OnAutoSizeChanged));

		public static readonly DependencyProperty StrokeOutsideProperty =
			DependencyProperty.Register("StrokeOutside", typeof(bool), thisType, new PropertyMetadata(true, OnAutoSizeChanged));

		public bool CapStart
		{
			get { return (bool)GetValue(CapStartProperty); }
			set { SetValue(CapStartProperty, value); }
		}

		public bool CapEnd
		{
			get { return (bool)GetValue(CapEndProperty); }
			set { SetValue(CapEndProperty, value); }
		}

		public bool StrokeInside
		{
			get { return (bool)GetValue(StrokeInsideProperty); }
			set { SetValue(StrokeInsideProperty, value); }
		}

		public bool StrokeOutside
		{
			get { return (bool)GetValue(StrokeOutsideProperty); }
			set { SetValue(StrokeOutsideProperty, value); }
		}

        /// <summary>
        /// Occurs when the range is clicked.
        /// </summary>
        internal event EventHandler<MouseButtonEventArgs> Clicked;

        /// <summary>
        /// Raises the MouseLeftButtonDown event.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // The base handler runs first. Clicked then fires on the button press, not on release.
            base.OnMouseLeftButtonDown(e);
            OnClicked(e);
        }

        /// <summary>
        /// Raises the Clicked event.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        private void OnClicked(MouseButtonEventArgs e)
        {
            // The event is internal, so only code in this assembly can subscribe. With no
            // subscribers, the press is simply not reported.
            if (Clicked != null)
                Clicked(this, e);
        }
	}
}
