using Xamarin.Forms;

namespace IxvoTran.Drawing
{
	/// <summary>
	/// A brush that fills with a hatch: lines of the foreground color over the background color,
	/// repeated every 8 pixels. AndroidGraphics fills with it through a bitmap shader.
	/// </summary>
	public class HatchBrush : Brush
	{
		public HatchBrush(HatchStyle style, Color foregroundColor, Color backgroundColor)
		{
			Style = style;
			ForegroundColor = foregroundColor;
			BackgroundColor = backgroundColor;
		}

		public HatchStyle Style { get; set; }

		public Color ForegroundColor { get; set; }

		public Color BackgroundColor { get; set; }

		public override Brush Clone()
		{
			return new HatchBrush(Style, ForegroundColor, BackgroundColor);
		}

		public override int GetHashCode()
		{
			return Style.GetHashCode() ^ ForegroundColor.GetHashCode() ^ BackgroundColor.GetHashCode();
		}

		public override bool Equals(Brush other)
		{
			var hatch = other as HatchBrush;
			return hatch != null && hatch.Style == Style &&
				hatch.ForegroundColor == ForegroundColor && hatch.BackgroundColor == BackgroundColor;
		}

		public override Color ToColor()
		{
			return ForegroundColor;
		}
	}
}
