#if MAUI
using Color = Microsoft.Maui.Graphics.Color;
#else
using Color = Xamarin.Forms.Color;
#endif

namespace IxvoTran.Drawing
{
	/// <summary>
	/// A brush whose colors are spread along a path, with each color placed at the matching entry
	/// of Positions.
	/// </summary>
	public class PathGradientBrush : Brush
	{
		public PathGradientBrush(IGraphicsPath path)
		{
			this.Path = path;
		}

		public IGraphicsPath Path { get; set; }

		public double[] Positions { get; set; }

		public Color[] Colors { get; set; }
#if MAUI || XAMARIN

		/// <summary>
		/// A gradient from the center color out to the surrounding one, over the bounds of what
		/// it fills.
		/// </summary>
		public PathGradientBrush(Color surroundingColor, Color centerColor)
		{
			Colors = new Color[] { centerColor, surroundingColor };
			Positions = new double[] { 0, 1 };
		}

		/// <summary>
		/// The color at the center: the first of <see cref="Colors"/>.
		/// </summary>
		public Color CenterColor
		{
			get { return Colors == null ? default(Color) : Colors[0]; }
			set { EnsureColors()[0] = value; }
		}

		/// <summary>
		/// The color at the boundary: the last of <see cref="Colors"/>.
		/// </summary>
		public Color SurroundingColor
		{
			get { return Colors == null ? default(Color) : Colors[Colors.Length - 1]; }
			set { EnsureColors()[Colors.Length - 1] = value; }
		}

		/// <summary>
		/// The boundary colors; this flavour draws one, so the array holds
		/// <see cref="SurroundingColor"/> and setting it takes the first color given.
		/// </summary>
		public Color[] SurroundColors
		{
			get { return Colors == null ? null : new Color[] { SurroundingColor }; }
			set { SurroundingColor = value[0]; }
		}

		/// <summary>
		/// The center of the gradient; kept with the brush and saved, while MauiGraphics centers
		/// the gradient in the filled bounds.
		/// </summary>
#if XAMARIN
		public Xamarin.Forms.Point CenterPoint { get; set; }
#else
		public Microsoft.Maui.Graphics.PointF CenterPoint { get; set; }
#endif

		/// <summary>
		/// The colors of a multicolor gradient, placed from the boundary (0) to the center (1);
		/// null for a gradient from the center color to the surrounding one.
		/// </summary>
		public ColorBlend InterpolationColors { get; set; }

		// A brush made from a path alone has no colors until its center or boundary color is set.
		private Color[] EnsureColors()
		{
			if (Colors == null)
			{
#if XAMARIN
				Colors = new Color[] { Color.White, Color.Black };
#else
				Colors = new Color[] { Microsoft.Maui.Graphics.Colors.White, Microsoft.Maui.Graphics.Colors.Black };
#endif
				Positions = new double[] { 0, 1 };
			}
			return Colors;
		}
#endif

		#region Brush implementation

		/// <summary>
		/// The clone shares the path, positions and colors arrays (and the interpolation colors)
		/// with this brush, so editing an array element affects both brushes.
		/// </summary>
		public override Brush Clone()
		{
			return new PathGradientBrush(this.Path)
			{
				Positions = this.Positions,
				Colors = this.Colors,
#if MAUI || XAMARIN
				CenterPoint = this.CenterPoint,
				InterpolationColors = this.InterpolationColors,
#endif
			};
		}

		public override int GetHashCode()
		{
			// Positions and Colors are read without null checks, so both must be set before
			// hashing or comparing.
			int hash = Path == null ? 0 : Path.GetHashCode();
			for (int i = 0; i < Positions.Length; i++)
				hash ^= Positions[i].GetHashCode();
			for (int i = 0; i < this.Colors.Length; i++)
				hash ^= this.Colors[i].GetHashCode();
			return hash;
		}

		public override bool Equals(Brush other)
		{
			PathGradientBrush solid = other as PathGradientBrush;
			if (solid == null)
				return false;

			// Paths are compared by reference, so two equal-looking paths built separately are not
			// equal.
			if (Path != solid.Path)
				return false;

			if (Positions.Length != solid.Positions.Length)
				return false;
			for (int i = 0; i < Positions.Length; i++)
				if(!DoubleUtils.AreClose(Positions[i], solid.Positions[i]))
					return false;
			if (this.Colors.Length != solid.Colors.Length)
				return false;
			for (int i = 0; i < this.Colors.Length; i++)
				if (this.Colors[i] != solid.Colors[i])
					return false;
			return true;
		}

		public override Color ToColor()
		{
			return Colors[0];
		}

		#endregion
	}
}
