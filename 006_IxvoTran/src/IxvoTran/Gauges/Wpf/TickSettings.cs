using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

namespace IxvoTran.Gauges.Wpf
{
	/// <summary>
	/// The settings of one level of ticks and labels (major, middle, minor). A scale holds one
	/// object per level among its items and rebuilds its ticks when any property changes.
	/// </summary>
	public abstract class TickSettings : Control, INotifyPropertyChanged
	{
		private static readonly Type typeOfControl = typeof(TickSettings);

		public static readonly DependencyProperty CountProperty = Register(nameof(Count), typeof(int), 0);
		public static readonly DependencyProperty StepProperty = Register(nameof(Step), typeof(double), double.NaN);
		public static readonly DependencyProperty TickWidthProperty = Register(nameof(TickWidth), typeof(Length), new Length(1, LengthType.Relative));
		public static readonly DependencyProperty TickHeightProperty = Register(nameof(TickHeight), typeof(Length), new Length(1, LengthType.Relative));
		public static readonly DependencyProperty TickOffsetProperty = Register(nameof(TickOffset), typeof(Length), new Length(0, LengthType.Relative));
		public static readonly DependencyProperty TickAlignmentProperty = Register(nameof(TickAlignment), typeof(Alignment), Alignment.InnerInside);
		public static readonly DependencyProperty TickShapeProperty = Register(nameof(TickShape), typeof(TickShape), TickShape.Rectangle);
		public static readonly DependencyProperty TickStyleProperty = Register(nameof(TickStyle), typeof(Style), null);
		public static readonly DependencyProperty ShowTicksProperty = Register(nameof(ShowTicks), typeof(bool), true);
		public static readonly DependencyProperty ShowLabelsProperty = Register(nameof(ShowLabels), typeof(bool), true);
		public static readonly DependencyProperty ShowMaxValueTickProperty = Register(nameof(ShowMaxValueTick), typeof(DisplayType), DisplayType.Auto);
		public static readonly DependencyProperty LabelOffsetProperty = Register(nameof(LabelOffset), typeof(Length), new Length(12, LengthType.Relative));
		public static readonly DependencyProperty LabelAlignmentProperty = Register(nameof(LabelAlignment), typeof(Alignment), Alignment.InnerInside);
		public static readonly DependencyProperty LabelRotationProperty = Register(nameof(LabelRotation), typeof(LabelRotation), LabelRotation.None);
		public static readonly DependencyProperty LabelFormatProperty = Register(nameof(LabelFormat), typeof(string), null);
		public new static readonly DependencyProperty FontSizeProperty = Register(nameof(FontSize), typeof(Length), new Length(10, LengthType.Relative));
		public static readonly DependencyProperty FillProperty = Register(nameof(Fill), typeof(Brush), null);
		public static readonly DependencyProperty StrokeProperty = Register(nameof(Stroke), typeof(Brush), null);
		public static readonly DependencyProperty StrokeThicknessProperty = Register(nameof(StrokeThickness), typeof(double), 0.0);
		public static readonly DependencyProperty CustomIntervalsProperty = Register(nameof(CustomIntervals), typeof(CustomIntervalCollection), null);

		private static DependencyProperty Register(string name, Type type, object defaultValue)
		{
			return DependencyProperty.Register(name, type, typeOfControl,
				new PropertyMetadata(defaultValue, OnSettingChanged));
		}

		/// <summary>
		/// Every change is passed on to the scale holding these settings, which rebuilds its ticks.
		/// </summary>
		private static void OnSettingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			TickSettings settings = (TickSettings)d;
			if (settings.PropertyChanged != null)
				settings.PropertyChanged(settings, new PropertyChangedEventArgs(e.Property.Name));
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public abstract TickType TickType { get; }

		public int Count
		{
			get { return (int)GetValue(CountProperty); }
			set { SetValue(CountProperty, value); }
		}

		/// <summary>
		/// The distance between two ticks in scale values; when NaN or 0, Count decides.
		/// </summary>
		public double Step
		{
			get { return (double)GetValue(StepProperty); }
			set { SetValue(StepProperty, value); }
		}

		public Length TickWidth
		{
			get { return (Length)GetValue(TickWidthProperty); }
			set { SetValue(TickWidthProperty, value); }
		}

		public Length TickHeight
		{
			get { return (Length)GetValue(TickHeightProperty); }
			set { SetValue(TickHeightProperty, value); }
		}

		public Length TickOffset
		{
			get { return (Length)GetValue(TickOffsetProperty); }
			set { SetValue(TickOffsetProperty, value); }
		}

		public Alignment TickAlignment
		{
			get { return (Alignment)GetValue(TickAlignmentProperty); }
			set { SetValue(TickAlignmentProperty, value); }
		}

		public TickShape TickShape
		{
			get { return (TickShape)GetValue(TickShapeProperty); }
			set { SetValue(TickShapeProperty, value); }
		}

		/// <summary>
		/// The style of the ticks when TickShape is Custom.
		/// </summary>
		public Style TickStyle
		{
			get { return (Style)GetValue(TickStyleProperty); }
			set { SetValue(TickStyleProperty, value); }
		}

		/// <summary>
		/// The style of the ticks for a built-in TickShape: a path of the shape, stretched over the
		/// tick's size and painted with its Fill, Stroke and StrokeThickness.
		/// </summary>
		public Style EffectiveTickStyle
		{
			get
			{
				string data = GetShapeData(TickShape);
				if (data == null)
					return null;

				FrameworkElementFactory path = new FrameworkElementFactory(typeof(Path));
				path.SetValue(Path.DataProperty, Geometry.Parse(data));
				path.SetValue(Shape.StretchProperty, Stretch.Fill);
				path.SetBinding(Shape.FillProperty, new Binding(nameof(TickMarker.Fill)) { RelativeSource = RelativeSource.TemplatedParent });
				path.SetBinding(Shape.StrokeProperty, new Binding(nameof(TickMarker.Stroke)) { RelativeSource = RelativeSource.TemplatedParent });
				path.SetBinding(Shape.StrokeThicknessProperty, new Binding(nameof(TickMarker.StrokeThickness)) { RelativeSource = RelativeSource.TemplatedParent });

				Style style = new Style(typeof(TickMarker));
				style.Setters.Add(new Setter(TemplateProperty, new ControlTemplate(typeof(TickMarker)) { VisualTree = path }));
				return style;
			}
		}

		/// <summary>
		/// The built-in shapes in a unit box from -0.5 to 0.5 (as the GDI+ gauges draw them).
		/// </summary>
		private static string GetShapeData(TickShape shape)
		{
			switch (shape)
			{
				case TickShape.Ellipse: return "M -0.5,0 A 0.5,0.5 0 1 1 0.5,0 A 0.5,0.5 0 1 1 -0.5,0 z";
				case TickShape.Rectangle: return "M -0.5,-0.5 L 0.5,-0.5 L 0.5,0.5 L -0.5,0.5 z";
				case TickShape.RoundRect: return "M -0.3,-0.5 L 0.3,-0.5 Q 0.5,-0.5 0.5,-0.3 L 0.5,0.3 Q 0.5,0.5 0.3,0.5 L -0.3,0.5 Q -0.5,0.5 -0.5,0.3 L -0.5,-0.3 Q -0.5,-0.5 -0.3,-0.5 z";
				case TickShape.Rhombus: return "M -0.5,0 L 0,-0.5 L 0.5,0 L 0,0.5 z";
				case TickShape.Line: return "M 0,-0.5 L 0,0.5";
				case TickShape.Triangle: return "M 0,-0.5 L 0.5,0.4 L -0.5,0.4 z";
				case TickShape.Arrow1: return "M 0.5,0.5 L 0.5,-0.5 L -0.5,-0.2 L -0.2,0";
				case TickShape.Arrow2: return "M 0.5,0.5 L 0.5,-0.5 L -0.5,0 L 0.5,0.5";
				case TickShape.Arrow3: return "M 0,-0.5 L 0.5,0.5 L -0.5,0.5";
				default: return null;
			}
		}

		public bool ShowTicks
		{
			get { return (bool)GetValue(ShowTicksProperty); }
			set { SetValue(ShowTicksProperty, value); }
		}

		public bool ShowLabels
		{
			get { return (bool)GetValue(ShowLabelsProperty); }
			set { SetValue(ShowLabelsProperty, value); }
		}

		public DisplayType ShowMaxValueTick
		{
			get { return (DisplayType)GetValue(ShowMaxValueTickProperty); }
			set { SetValue(ShowMaxValueTickProperty, value); }
		}

		public Length LabelOffset
		{
			get { return (Length)GetValue(LabelOffsetProperty); }
			set { SetValue(LabelOffsetProperty, value); }
		}

		public Alignment LabelAlignment
		{
			get { return (Alignment)GetValue(LabelAlignmentProperty); }
			set { SetValue(LabelAlignmentProperty, value); }
		}

		public LabelRotation LabelRotation
		{
			get { return (LabelRotation)GetValue(LabelRotationProperty); }
			set { SetValue(LabelRotationProperty, value); }
		}

		public string LabelFormat
		{
			get { return (string)GetValue(LabelFormatProperty); }
			set { SetValue(LabelFormatProperty, value); }
		}

		/// <summary>
		/// The label font size, absolute or relative to the scale.
		/// </summary>
		public new Length FontSize
		{
			get { return (Length)GetValue(FontSizeProperty); }
			set { SetValue(FontSizeProperty, value); }
		}

		public Brush Fill
		{
			get { return (Brush)GetValue(FillProperty); }
			set { SetValue(FillProperty, value); }
		}

		public Brush Stroke
		{
			get { return (Brush)GetValue(StrokeProperty); }
			set { SetValue(StrokeProperty, value); }
		}

		public double StrokeThickness
		{
			get { return (double)GetValue(StrokeThicknessProperty); }
			set { SetValue(StrokeThicknessProperty, value); }
		}

		/// <summary>
		/// Value intervals whose ticks take another fill, stroke or thickness.
		/// </summary>
		public CustomIntervalCollection CustomIntervals
		{
			get { return (CustomIntervalCollection)GetValue(CustomIntervalsProperty); }
			set { SetValue(CustomIntervalsProperty, value); }
		}
	}
}
