using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// Represents a Rating element that contains content
	/// and can be laid out in a <see cref="RatingGrid"/>.
	/// </summary>
	public class RatingElement : Button
	{
		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="RatingElement"/>
		/// class.
		/// </summary>
		public RatingElement()
		{
		}

		/// <summary>
		/// Identifies the <see cref="ShapeData"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShapeDataProperty =
			DependencyProperty.Register(
				"ShapeData", typeof(string),
				typeof(RatingElement),
				new PropertyMetadata(""));

		/// <summary>
		/// Gets or sets geometry path from which to construct
		/// the symbol to draw.
		/// </summary>
		public string ShapeData
		{
			// An unset ShapeData returns the registered default, an empty string rather than null.
			get { return (string)GetValue(ShapeDataProperty); }
			set { SetValue(ShapeDataProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="Orientation"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty OrientationProperty =
			DependencyProperty.Register(
				"Orientation", typeof(Orientation),
				typeof(RatingElement),
				new PropertyMetadata(Orientation.Horizontal));

		/// <summary>
		/// Gets or sets the <see cref="RatingElement"/> item's orientation,
		/// horizontal or vertical.
		/// </summary>
		/// <remarks>
		/// Orientation is irelevant for <see cref="RatingElement"/>s because
		/// they have own orientation that can be set through the
		/// <see cref="RatingGrid"/>.
		/// </remarks>
		public Orientation Orientation
		{
			// Stored value only; nothing in this class reads it to change layout.
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="ShapeStretch"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShapeStretchProperty =
		   DependencyProperty.Register(
			   "ShapeStretch", typeof(RatingStretch),
			   typeof(RatingElement),
			   new PropertyMetadata(RatingStretch.Uniform, OnShapeStretchChanged));

		/// <summary>
		/// Gets or sets how the shape sized to fit its allocated space.
		/// </summary>
		public RatingStretch ShapeStretch
		{
			get { return (RatingStretch)GetValue(ShapeStretchProperty); }
			set { SetValue(ShapeStretchProperty, value); }
		}

		/// <summary>
		/// Mirrors ShapeStretch onto the WPF Stretch property. None maps to Uniform and Fill maps
		/// to Fill; any other value, including Uniform, leaves Stretch unchanged.
		/// </summary>
		static void OnShapeStretchChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// The cast assumes the callback is only raised for RatingElement instances, which
			// holds because the property is registered with this owner type.
			RatingElement element = d as RatingElement;
			RatingStretch value = (RatingStretch)e.NewValue;

			switch (value)
			{
				case RatingStretch.None:
					// None is shown as Uniform, so a shape with stretch None still scales while
					// keeping its aspect ratio.
					element.Stretch = System.Windows.Media.Stretch.Uniform;
					break;
				case RatingStretch.Fill:
					element.Stretch = System.Windows.Media.Stretch.Fill;
					break;
			}
		}

		/// <summary>
		/// Identifies the <see cref="Stretch"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty StretchProperty =
		   DependencyProperty.Register(
			   "Stretch", typeof(System.Windows.Media.Stretch),
			   typeof(RatingElement),
			   new PropertyMetadata(System.Windows.Media.Stretch.Uniform));

		/// <summary>
		/// Gets or sets how the content should be sized to fit its allocated space.
		/// </summary>
		public System.Windows.Media.Stretch Stretch
		{
			// Also written by OnShapeStretchChanged, so a later ShapeStretch change overwrites a
			// value set here directly.
			get { return (System.Windows.Media.Stretch)GetValue(StretchProperty); }
			set { SetValue(StretchProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="ContentTextVisibility"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ContentTextVisibilityProperty =
		   DependencyProperty.Register(
			   "ContentTextVisibility", typeof(Visibility),
			   typeof(RatingElement),
			   new PropertyMetadata(Visibility.Visible));

		/// <summary>
		/// Gets or sets a value that indicates whether the content text should be visible.
		/// </summary>
		public Visibility ContentTextVisibility
		{
			get { return (Visibility)GetValue(ContentTextVisibilityProperty); }
			set { SetValue(ContentTextVisibilityProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="ShapeBackground"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShapeBackgroundProperty =
		   DependencyProperty.Register(
			   "ShapeBackground", typeof(RatingBrushCollection),
			   typeof(RatingElement),
			   new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the shape background brush collection 
		/// of the default element style.
		/// </summary>
		public RatingBrushCollection ShapeBackground
		{
			// Defaults to null, so templates reading it must cope with no collection being
			// assigned.
			get { return (RatingBrushCollection)GetValue(ShapeBackgroundProperty); }
			set { SetValue(ShapeBackgroundProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="ShapeBorderBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShapeBorderBrushProperty =
		  DependencyProperty.Register(
			  "ShapeBorderBrush", typeof(RatingBrushCollection),
			  typeof(RatingElement),
			  new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the brush that draws the border 
		/// of the shape in the default element style.
		/// </summary>
		public RatingBrushCollection ShapeBorderBrush
		{
			// Same null default as ShapeBackground; the collection is shared by reference wherever
			// it is assigned.
			get { return (RatingBrushCollection)GetValue(ShapeBorderBrushProperty); }
			set { SetValue(ShapeBorderBrushProperty, value); }
		}

	}
}
