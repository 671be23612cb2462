using System.Drawing;
using IxvoTran.Charting.Components;
using IxvoTran.Drawing;
using IxvoTran.Gauges;
using Brush = IxvoTran.Drawing.Brush;
using Color = System.Drawing.Color;

namespace IxvoTran.Charting.Gauges
{
	/// <summary>
	/// A base class for objects used to render gauges.
	/// </summary>
	/// <see cref="LinearGaugeRenderer"/>
	public abstract class GaugeRenderer : Component
	{
		/// <summary>
		/// Initializes a new instance of GaugeRenderer.
		/// </summary>
		protected GaugeRenderer()
		{
		}

		/// <summary>
		/// Gets the <see cref="Brush"/> object that defines how to render a pointer.
		/// </summary>
		internal Brush GetPointerBrush(Pointer pointer)
		{
			// An Ellipse pointer gets the radial brush. Every other shape gets the vertical linear
			// gradient, as Pointer.DefaultFill gives them.
			if (pointer.Shape == PointerShape.Ellipse)
			{
				return normalPointerBrush;
			}
			return barPointerBrush;
		}

		/// <summary>
		/// Gets the <see cref="IxvoTran.Drawing.Pen"/> object that defines how to render a pointer.
		/// </summary>
		internal IxvoTran.Drawing.Pen GetPointerPen(Pointer pointer)
		{
			// Every pointer shape shares the same dark pen, so the pointer argument is not used.
			return normalPointerPen;
		}

		/// <summary>
		/// Gets or sets the brush used to fill the gauge's face.
		/// </summary>
		public Brush Background
		{
			get
			{
				return this.backgroundBrush;
			}
			set
			{
				// Setting the same value again does nothing, which avoids a needless layout pass.
				// The nullable style properties compare with lifted equality, so two nulls count
				// as equal. The brushes compare by reference.
				if (this.backgroundBrush == value)
					return;

				this.backgroundBrush = value;
				// A new brush, thickness or font can change the measured size, so the layout is
				// invalidated and not only the drawing.
				InvalidateLayout();
			}
		}

		/// <summary>
		/// Gets or sets the brush used to stroke the gauge.
		/// </summary>
		public Brush Stroke
		{
			get
			{
				return this.strokeBrush;
			}
			set
			{
				if (this.strokeBrush == value)
					return;

				this.strokeBrush = value;
				InvalidateLayout();
			}
		}

		/// <summary>
		/// Gets or sets the thickness of stroke.
		/// </summary>
		public double? StrokeThickness
		{
			get
			{
				return strokeThickness;
			}
			set
			{
				if (strokeThickness == value)
					return;

				strokeThickness = value;
				InvalidateLayout();
			}
		}

		/// <summary>
		/// Gets or sets the brush used to fill scales.
		/// </summary>
		public Brush ScaleBackground
		{
			get
			{
				return this.scaleBrush;
			}
			set
			{
				if (this.scaleBrush == value)
					return;

				this.scaleBrush = value;
				InvalidateLayout();
			}
		}

		/// <summary>
		/// Gets or sets the brush used to stroke scales.
		/// </summary>
		public Brush ScaleStroke
		{
			get
			{
				return this.scalePenBrush;
			}
			set
			{
				if (this.scalePenBrush == value)
					return;

				this.scalePenBrush = value;
				InvalidateLayout();
			}
		}

		/// <summary>
		/// Gets or sets the thickness of scale stroke.
		/// </summary>
		public double? ScaleStrokeThickness
		{
			get
			{
				return scaleStrokeThickness;
			}
			set
			{
				if (scaleStrokeThickness == value)
					return;

				scaleStrokeThickness = value;
				InvalidateLayout();
			}
		}

		/// <summary>
		/// Gets or sets the brush used to fill pointers.
		/// </summary>
		public Brush PointerBackground
		{
			get
			{
				return this.pointerBrush;
			}
			set
			{
				if (this.pointerBrush == value)
					return;

				this.pointerBrush = value;
				InvalidateLayout();
			}
		}

		/// <summary>
		/// Gets or sets the brush used to stroke pointers.
		/// </summary>
		public Brush PointerStroke
		{
			get
			{
				return this.pointerBrushPen;
			}
			set
			{
				if (this.pointerBrushPen == value)
					return;

				this.pointerBrushPen = value;
				InvalidateLayout();
			}
		}

		/// <summary>
		/// Gets or sets the thickness of pointer stroke.
		/// </summary>
		public double? PointerStrokeThickness
		{
			get
			{
				return pointerStrokeThickness;
			}
			set
			{
				if (pointerStrokeThickness == value)
					return;

				pointerStrokeThickness = value;
				InvalidateLayout();
			}
		}

		/// <summary>
		/// Gets or sets the brush used to fill ticks.
		/// </summary>
		public Brush TickBackground
		{
			get
			{
				return this.tickBrush;
			}
			set
			{
				if (this.tickBrush == value)
					return;

				this.tickBrush = value;
				InvalidateLayout();
			}
		}

		/// <summary>
		/// Gets or sets the brush used to stroke ticks.
		/// </summary>
		public Brush TickStroke
		{
			get { return this.tickBrushPen; }
			set
			{
				if (this.tickBrushPen == value)
					return;

				this.tickBrushPen = value;
				InvalidateLayout();
			}
		}

		/// <summary>
		/// Gets or sets the thickness of tick stroke.
		/// </summary>
		public double? TickStrokeThickness
		{
			get
			{
				return tickStrokeThickness;
			}
			set
			{
				if (tickStrokeThickness == value)
					return;

				tickStrokeThickness = value;
				InvalidateLayout();
			}
		}

		/// <summary>
		/// Gets or sets the name of the font used for displaying gauge's labels.
		/// </summary>
		public string FontName
		{
			get { return this.fontName; }
			set
			{
				if (this.fontName == value)
					return;

				this.fontName = value;
				InvalidateLayout();
			}
		}

		/// <summary>
		/// Gets or sets the style of the font used for displaying labels.
		/// </summary>
		public System.Drawing.FontStyle? FontStyle
		{
			get
			{
				return fontStyle;
			}
			set
			{
				if (fontStyle == value)
					return;

				fontStyle = value;
				InvalidateLayout();
			}
		}

		/// <summary>
		/// Gets or sets the size of the font used for displaying labels.
		/// </summary>
		public double? FontSize
		{
			get
			{
				return fontSize;
			}
			set
			{
				if (fontSize == value)
					return;

				fontSize = value;
				InvalidateLayout();
			}
		}

		/* PRIVATE AND PROTECTED METHODS AND FIELDS */

		private Brush backgroundBrush;
		private Brush strokeBrush;
		/// <summary>
		/// A null thickness, font style or font size means the value is unset rather than zero.
		/// </summary>
		private double? strokeThickness;
		private Brush scaleBrush;
		private Brush scalePenBrush;
		private double? scaleStrokeThickness;
		private Brush pointerBrush;
		private Brush pointerBrushPen;
		private double? pointerStrokeThickness;
		private Brush tickBrush;
		private Brush tickBrushPen;
		private double? tickStrokeThickness;
		private string fontName;
		private System.Drawing.FontStyle? fontStyle;
		private double? fontSize;
		/// <summary>
		/// These brushes and the pen are static and shared by every renderer. Changing them would
		/// change the pointers of all gauges.
		/// </summary>
		private static readonly LinearGradientBrush barPointerBrush;
		private static readonly PathGradientBrush normalPointerBrush;
		private static readonly IxvoTran.Drawing.Pen normalPointerPen;

		/// <summary>
		/// Initializes static members of the class.
		/// </summary>
		static GaugeRenderer()
		{
			// The end colours passed here are replaced by InterpolationColors below. The angle of
			// 90 runs the blend across the bar's height.
			barPointerBrush = new LinearGradientBrush(Color.White, Color.White, 90);

			var barPointerColorBlend = new System.Drawing.Drawing2D.ColorBlend();
			// Positions and Colors must have the same length, start at 0 and end at 1, or GDI+
			// rejects the blend. Here dark gray holds from 0 to 0.4 and fades into white smoke
			// from 0.6.
			barPointerColorBlend.Positions = new[] { 0f, 0.4f, 0.6f, 1f };
			barPointerColorBlend.Colors = new[] { Color.DarkGray, Color.DarkGray, Color.WhiteSmoke, Color.WhiteSmoke };
			barPointerBrush.InterpolationColors = barPointerColorBlend;

			normalPointerBrush = new PathGradientBrush(Color.White, Color.White);
			var normalPointerPath = new System.Drawing.Drawing2D.GraphicsPath();
			// The path is a unit ellipse with its centre at (0.5, 0.5), so the gradient is defined
			// in normalized coordinates, and CenterPoint matches that centre.
			normalPointerPath.AddEllipse(new RectangleF(0, 0, 1, 1));
			normalPointerBrush.Path = normalPointerPath;
			normalPointerBrush.CenterPoint = new PointF(.5f, .5f);

			var normalPointerColorBlend = new System.Drawing.Drawing2D.ColorBlend();
			// Along this path gradient, dark gray holds to 0.2, then fades to white smoke by 0.8,
			// which gives a shaded rim and a light centre.
			normalPointerColorBlend.Positions = new[] { 0f, 0.2f, 0.8f, 1f };
			normalPointerColorBlend.Colors = new[] { Color.DarkGray, Color.DarkGray, Color.WhiteSmoke, Color.WhiteSmoke };
			normalPointerBrush.InterpolationColors = normalPointerColorBlend;

			// A width of 0 asks for the thinnest line the graphics device can draw.
			normalPointerPen = new IxvoTran.Drawing.Pen(Color.FromArgb(51, 51, 51), 0);
		}
	}
}
