using Microsoft.Maui.Graphics;

namespace IxvoTran.Drawing
{
	/// <summary>
	/// A brush of the MAUI.Graphics flavour that fills with a hatch: foreground lines over a
	/// background color, drawn as a repeating pattern.
	/// </summary>
	public class HatchBrush : Brush
	{
		public HatchBrush(Color foregroundColor, Color backgroundColor)
		{
			ForegroundColor = foregroundColor;
			BackgroundColor = backgroundColor;
		}

		public Color ForegroundColor { get; set; }

		public Color BackgroundColor { get; set; }

		/// <summary>
		/// The paint that MauiGraphics fills with: an 8 by 8 tile holding the background and a
		/// diagonal foreground line.
		/// </summary>
		public PatternPaint PatternPaint()
		{
			return new PatternPaint { Pattern = new HatchPattern(ForegroundColor, BackgroundColor) };
		}

		private class HatchPattern : IPattern
		{
			private readonly Color foreground, background;

			public HatchPattern(Color foreground, Color background)
			{
				this.foreground = foreground;
				this.background = background;
			}

			public float Width => 8;
			public float Height => 8;
			public float StepX => 8;
			public float StepY => 8;

			public void Draw(ICanvas canvas)
			{
				canvas.FillColor = background;
				canvas.FillRectangle(0, 0, 8, 8);
				canvas.StrokeColor = foreground;
				canvas.StrokeSize = 1;
				canvas.DrawLine(0, 8, 8, 0);
			}
		}

		public override Brush Clone()
		{
			return new HatchBrush(ForegroundColor, BackgroundColor);
		}

		public override bool Equals(Brush other)
		{
			return other is HatchBrush hatch && Equals(hatch.ForegroundColor, ForegroundColor) && Equals(hatch.BackgroundColor, BackgroundColor);
		}

		public override int GetHashCode()
		{
			return ForegroundColor.GetHashCode() ^ BackgroundColor.GetHashCode();
		}

		public override Color ToColor()
		{
			return ForegroundColor;
		}
	}
}
