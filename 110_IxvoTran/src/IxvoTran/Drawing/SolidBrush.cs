#if MAUI
using Color = Microsoft.Maui.Graphics.Color;
#else
using Color = Xamarin.Forms.Color;
#endif

namespace IxvoTran.Drawing
{
	public class SolidBrush : Brush
	{
		public SolidBrush(Color color)
		{
			Color = color;
		}

		public Color Color { get; set; }

		#region Brush implementation

		/// <summary>
		/// Copies only the color value; the clone is independent of this brush.
		/// </summary>
		public override Brush Clone()
		{
			return new SolidBrush(Color);
		}

		public override int GetHashCode()
		{
			return Color.GetHashCode();
		}

		public override bool Equals(Brush other)
		{
			SolidBrush solid = other as SolidBrush;
			if (solid == null)
				return false;

			// Equality is by color only, so two solid brushes with the same color compare equal.
			return Color == solid.Color;
		}

		public override Color ToColor()
		{
			return Color;
		}

		#endregion
	}
}
