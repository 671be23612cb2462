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

		#region Brush implementation

		/// <summary>
		/// The clone shares the path, positions and colors arrays with this brush, so editing an
		/// array element affects both brushes.
		/// </summary>
		public override Brush Clone()
		{
			return new PathGradientBrush(this.Path)
			{
				Positions = this.Positions,
				Colors = this.Colors,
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
