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
			: this(HatchStyle.BackwardDiagonal, foregroundColor, backgroundColor)
		{
		}

		public HatchBrush(HatchStyle hatchStyle, Color foregroundColor, Color backgroundColor)
		{
			HatchStyle = hatchStyle;
			ForegroundColor = foregroundColor;
			BackgroundColor = backgroundColor;
		}

		/// <summary>
		/// The lines of the pattern: horizontal, vertical, either diagonal or a cross of two. The
		/// percent styles are drawn as the backward diagonal, a dark diagonal twice as thick.
		/// </summary>
		public HatchStyle HatchStyle { get; set; }

		public Color ForegroundColor { get; set; }

		public Color BackgroundColor { get; set; }

		/// <summary>
		/// The paint that MauiGraphics fills with: an 8 by 8 tile holding the background and the
		/// foreground lines of the hatch style.
		/// </summary>
		public PatternPaint PatternPaint()
		{
			return new PatternPaint { Pattern = new HatchPattern(HatchStyle, ForegroundColor, BackgroundColor) };
		}

		private class HatchPattern : IPattern
		{
			private readonly HatchStyle style;
			private readonly Color foreground, background;

			public HatchPattern(HatchStyle style, Color foreground, Color background)
			{
				this.style = style;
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
				canvas.StrokeSize = style == HatchStyle.DarkDownwardDiagonal ? 2 : 1;
				switch (style)
				{
					case HatchStyle.Horizontal:
						canvas.DrawLine(0, 0.5f, 8, 0.5f);
						break;
					case HatchStyle.Vertical:
						canvas.DrawLine(0.5f, 0, 0.5f, 8);
						break;
					case HatchStyle.Cross:
						canvas.DrawLine(0, 0.5f, 8, 0.5f);
						canvas.DrawLine(0.5f, 0, 0.5f, 8);
						break;
					case HatchStyle.ForwardDiagonal:
					case HatchStyle.DarkDownwardDiagonal:
						canvas.DrawLine(0, 0, 8, 8);
						break;
					case HatchStyle.DiagonalCross:
						canvas.DrawLine(0, 0, 8, 8);
						canvas.DrawLine(0, 8, 8, 0);
						break;
					default:
						canvas.DrawLine(0, 8, 8, 0);
						break;
				}
			}
		}

		public override Brush Clone()
		{
			return new HatchBrush(HatchStyle, ForegroundColor, BackgroundColor);
		}

		public override bool Equals(Brush other)
		{
			return other is HatchBrush hatch && hatch.HatchStyle == HatchStyle && Equals(hatch.ForegroundColor, ForegroundColor) && Equals(hatch.BackgroundColor, BackgroundColor);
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
