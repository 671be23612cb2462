#if MAUI
using Color = Microsoft.Maui.Graphics.Color;
using LineCap = Microsoft.Maui.Graphics.LineCap;
#else
using Color = Xamarin.Forms.Color;
using LineCap = Xamarin.Forms.Shapes.PenLineCap;
#endif


namespace IxvoTran.Drawing
{
#if MAUI || XAMARIN
	public class Pen : System.IDisposable
#else
	public class Pen
#endif
	{
		public Pen(Color color)
		{
			Color = color;
			// Width 1 matches the two-argument constructor's usual call; Unit stays Pixel, the
			// enum's zero value.
			Width = 1;
		}

		public Pen(Color color, double width)
		{
			this.Color = color;
			this.Width = width;
		}

		public Pen(Color color, double width, PenUnit unit)
		{
			this.Color = color;
			this.Width = width;
			this.Unit = unit;
		}

		public Pen(Brush brush, double width)
		{
			this.Brush = brush;
			this.Width = width;
		}

		/// <summary>
		/// Unit is copied; DashPattern is shared by
		/// reference.
		/// </summary>
		public Pen Clone()
		{
			return new Pen(this.Color, this.Width, this.Unit)
			{
				Brush = this.Brush,
				DashStyle = this.DashStyle,
				DashPattern = this.DashPattern
			};
		}

		public double Width { get; set; }

		public Color Color { get; set; }

		public Brush Brush { get; set; }

		public DashStyle DashStyle { get; set; }

		public double[] DashPattern { get; set; }

		public PenUnit Unit { get; set; }

		public LineJoin LineJoin { get; set; }

		public double MiterLimit { get; set; } = 10;
#if MAUI || XAMARIN

		public LineCap StartCap { get; set; }

		/// <summary>
		/// Kept with the pen; the canvas draws both ends with <see cref="StartCap"/>.
		/// </summary>
		public LineCap EndCap { get; set; }

		/// <summary>
		/// How far into the dash pattern the line starts, in pen widths.
		/// </summary>
		public double DashOffset { get; set; }

		/// <summary>
		/// The parallel lines of a compound pen, kept with the pen and saved; the canvas draws one.
		/// </summary>
		public float[] CompoundArray { get; set; }

		/// <summary>
		/// Where the line lies about the outline; kept with the pen, the canvas centers it.
		/// </summary>
		public PenAlignment Alignment { get; set; }

		// The MAUI.Graphics objects hold nothing to release; the diagram model, shared with the GDI+
		// flavour, disposes of them in using blocks.
		public void Dispose()
		{
		}
#endif
	}
}
