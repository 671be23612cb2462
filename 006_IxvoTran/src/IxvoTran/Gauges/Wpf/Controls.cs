using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using IxvoTran.Gauges.Wpf;

/// <summary>
/// Represents a tick in a <see cref="BaseScale"/>.
/// </summary>
internal class TickMarker : System.Windows.Controls.ContentControl
{
	double value;
	double rawValue;
	BaseScale scale;
	private TickSettings settings;

	/// <summary>
	/// The parameterless constructor leaves scale and settings null. Layout then skips the scale
	/// calls, and ToString and Settings depend on settings being set.
	/// </summary>
	private TickMarker()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="TickMarker"/> class.
	/// </summary>
	/// <param name="scale">The scale this tick belongs to.</param>
	/// <param name="settings">The tick settings that define its appearance.</param>
	public TickMarker(BaseScale scale, TickSettings settings)
	{
		this.scale = scale;
		this.settings = settings;
	}

	/// <summary>
	/// Returns a string that represents the current <see cref="TickMarker"/>.
	/// </summary>
	/// <returns>A string that represents the current <see cref="TickMarker"/>.</returns>
	public override string ToString()
	{
		// This needs settings to be non-null, which only the public constructor guarantees.
		return string.Format(ResourceStrings.GetString(9605), settings.TickType, this.Value);
	}

	/// <summary>
	/// When overridden in a derived class, measures the size in layout required for child elements and determines a size for the <see cref="T:System.Windows.FrameworkElement"/>-derived class.
	/// </summary>
	/// <param name="availableSize">The available size that parent elements can give to child elements.</param>
	/// <returns>
	/// The size that this element determines it needs during layout, based on its calculations of child element sizes.
	/// </returns>
	protected override Size MeasureOverride(Size availableSize)
	{
		Size s = availableSize;
		if (scale != null)
		{
			// With a scale, the scale alone decides the tick's size from the available space.
			// Without one, the tick falls back to ordinary content measuring below.
			s = scale.GetTickSize(this, availableSize);

			// The base measure still runs with the scale-chosen size so the content gets measured,
			// but its result is discarded: the tick's size comes only from the scale, whatever its
			// content asks for.
			base.MeasureOverride(s);
			return s;
		}

		return base.MeasureOverride(availableSize);
	}

	/// <summary>
	/// When overridden in a derived class, positions child elements and determines a size for a <see cref="T:System.Windows.FrameworkElement"/> derived class.
	/// </summary>
	/// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
	/// <returns>
	/// The actual size that is used after the element is arranged in layout.
	/// </returns>
	protected override Size ArrangeOverride(Size finalSize)
	{
		if (scale != null)
		{
			// The scale positions the tick before the base arrange runs, so any placement it sets
			// applies to this arrange pass.
			scale.ArrangeTick(this);
		}
		return base.ArrangeOverride(finalSize);
	}

	/// <summary>
	/// Invoked when an unhandled <see cref="M:System.Windows.Input.Mouse.MouseDown"/> attached event reaches an element in its route that is derived from this class. Implement this method to add class handling for this event.
	/// </summary>
	/// <param name="e">The <see cref="T:System.Windows.Input.MouseButtonEventArgs"/> that contains the event data. This event data reports details about the mouse button that was pressed and the handled state.</param>
	protected override void OnMouseDown(MouseButtonEventArgs e)
	{
		base.OnMouseDown(e);
		OnMouseDownImpl(e);
	}

	private void OnMouseDownImpl(MouseButtonEventArgs e)
	{
		// Handlers run after the base mouse handling, and only when at least one subscriber is
		// attached. The event args are passed on unchanged, so a handler can mark the click
		// handled.
		if (Clicked != null)
			Clicked(this, e);
	}

	/// <summary>
	/// Gets or sets the VALUE property for the tick.
	/// </summary>
	/// <value>The tick value.</value>
	public double Value
	{
		// Value and RawValue are plain fields rather than dependency properties, so changing them
		// raises no property change and does not invalidate layout by itself.
		get { return value; }
		set { this.value = value; }
	}

	/// <summary>
	/// Gets or sets the RAW VALUE property for the tick.
	/// </summary>
	/// <value>The tick raw value.</value>
	public double RawValue
	{
		get { return rawValue; }
		set { rawValue = value; }
	}

	/// <summary>
	/// All three dependency properties are registered with this type as owner, so it must be
	/// initialized before the registrations that follow it in declaration order.
	/// </summary>
	private static readonly Type tickDP = typeof(TickMarker);

	/// <summary>
	/// Identifies the <see cref="Stroke"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register(ResourceStrings.GetString(8215), typeof(Brush), tickDP, new PropertyMetadata(null));
	
	internal event EventHandler<MouseButtonEventArgs> Clicked;

	/// <summary>
	/// Gets the settings that define the appearance of the tick.
	/// </summary>
	/// <value>The settings.</value>
	public TickSettings Settings
	{
		get
		{
			return settings;
		}
	}

	/// <summary>
	/// Gets or sets the brush used to draw the tick outline.
	/// </summary>
	/// <value>The stroke brush.</value>
	public Brush Stroke
	{
		get { return (Brush)GetValue(StrokeProperty); }
		set { SetValue(StrokeProperty, value); }
	}

	/// <summary>
	/// Identifies the <see cref="StrokeThickness"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register(ResourceStrings.GetString(8430), typeof(double), tickDP, new PropertyMetadata(0.0));
	
	/// <summary>
	/// Gets or sets the thickness of the tick outline.
	/// </summary>
	/// <value>The stroke thickness.</value>
	public double StrokeThickness
	{
		get { return (double)GetValue(StrokeThicknessProperty); }
		set { SetValue(StrokeThicknessProperty, value); }
	}

	/// <summary>
	/// Identifies the <see cref="Fill"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty FillProperty = DependencyProperty.Register(ResourceStrings.GetString(8398), typeof(Brush), tickDP, new PropertyMetadata(null));
	
	/// <summary>
	/// Gets or sets the brush used to fill the tick.
	/// </summary>
	/// <value>The fill brush.</value>
	public Brush Fill
	{
		get { return (Brush)GetValue(FillProperty); }
		set { SetValue(FillProperty, value); }
	}
}

namespace IxvoTran.Gauges.Wpf
{
	/// <summary>
	/// Represents a tick label in a <see cref="BaseScale"/>.
	/// </summary>
	internal class TickLabel : System.Windows.Controls.ContentControl
	{
		BaseScale scale;
		TickSettings settings;

		private TickLabel()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TickLabel"/> class.
		/// </summary>
		/// <param name="scale">The scale this tick label belongs to.</param>
		/// <param name="settings">The tick settings that define its appearance.</param>
		public TickLabel(BaseScale scale, TickSettings settings)
		{
			this.scale = scale;
			this.settings = settings;
		}

		/// <summary>
		/// When overridden in a derived class, measures the size in layout required for child elements and determines a size for the <see cref="T:System.Windows.FrameworkElement"/>-derived class.
		/// </summary>
		/// <param name="availableSize">The available size that parent elements can give to child elements.</param>
		/// <returns>
		/// The size that this element determines it needs during layout, based on its calculations of child element sizes.
		/// </returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			// ActualFontSize is only recomputed while measuring, so it follows the gauge's size
			// after each layout pass. Without a scale it keeps its previous value, initially 10.
			if (scale != null)
			{
				// The font size is clamped to at least 1, so a tiny gauge or a zero or negative
				// result from the scale never yields an unusable font size. For example, a
				// computed 0.4 becomes 1.
				this.ActualFontSize = Math.Max(1, scale.GetLengthInAxis(settings.FontSize));
			}

			return base.MeasureOverride(availableSize);
		}

		/// <summary>
		/// When overridden in a derived class, positions child elements and determines a size for a <see cref="T:System.Windows.FrameworkElement"/> derived class.
		/// </summary>
		/// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
		/// <returns>
		/// The actual size that is used after the element is arranged in layout.
		/// </returns>
		protected override Size ArrangeOverride(Size finalSize)
		{
			if (scale != null)
			{
				// The scale places the label before the base arrange runs. A label with no scale
				// is arranged like plain content.
				scale.ArrangeTickLabel(this);
			}
			return base.ArrangeOverride(finalSize);
		}

		/// <summary>
		/// Gets or sets the VALUE property for this tick label.
		/// </summary>
		/// <value>The tick value.</value>
		public object Value
		{
			// Value is typed as object so that a label can show any content, while RawValue keeps
			// the numeric value.
			get { return (object)GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}

		/// <summary>
		/// Gets or sets the RAW VALUE property for this tick label.
		/// </summary>
		/// <value>The tick raw value.</value>
		public double RawValue
		{
			get { return (double)GetValue(RawValueProperty); }
			set { SetValue(RawValueProperty, value); }
		}

		/// <summary>
		/// Gets or sets the actual size of the font the tick label uses.
		/// </summary>
		/// <value>The actual size of the font.</value>
		public double ActualFontSize
		{
			get { return (double)GetValue(ActualFontSizeProperty); }
			set { SetValue(ActualFontSizeProperty, value); }
		}

		/// <summary>
		/// Gets the settings that define the appearance of this tick label.
		/// </summary>
		/// <value>The settings.</value>
		public TickSettings Settings
		{
			get
			{
				return settings;
			}
		}

		/// <summary>
		/// This must be declared before the dependency property registrations that use it. Static
		/// fields initialize in textual order, so moving it below them would pass a null owner
		/// type.
		/// </summary>
		private static readonly Type tickLabelDP = typeof(TickLabel);

		/// <summary>
		/// Identifies the <see cref="Value"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(ResourceStrings.GetString(9902), typeof(object), tickLabelDP, new PropertyMetadata(null));
		
		/// <summary>
		/// Identifies the <see cref="RawValue"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty RawValueProperty = DependencyProperty.Register(ResourceStrings.GetString(9892), typeof(double), tickLabelDP, new PropertyMetadata(0.0));

		/// <summary>
		/// Identifies the <see cref="ActualFontSize"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ActualFontSizeProperty = DependencyProperty.Register(ResourceStrings.GetString(9915), typeof(double), tickLabelDP, new PropertyMetadata(10.0));
	}
}
