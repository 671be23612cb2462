// Stand-in for Microsoft.Maui.Graphics.Skia (not served here): the canvas state of SkiaCanvas,
// holding the SkiaSharp paints for fill, stroke and text.
using SkiaSharp;

namespace Microsoft.Maui.Graphics.Skia
{
	public class SkiaCanvasState : CanvasState
	{
		private float alpha = 1;

		public SkiaCanvasState()
		{
			FillPaint = new SKPaint { Style = SKPaintStyle.Fill, Color = SKColors.White, IsAntialias = true };
			StrokePaint = new SKPaint { Style = SKPaintStyle.Stroke, Color = SKColors.Black, StrokeWidth = 1, StrokeMiter = CanvasDefaults.DefaultMiterLimit, IsAntialias = true };
			FontPaint = new SKPaint { Color = SKColors.Black, IsAntialias = true, Typeface = SKTypeface.Default, TextSize = 12 };
		}

		public SkiaCanvasState(SkiaCanvasState prototype) : base(prototype)
		{
			alpha = prototype.alpha;
			FillPaint = prototype.FillPaint.Clone();
			StrokePaint = prototype.StrokePaint.Clone();
			FontPaint = prototype.FontPaint.Clone();
			Font = prototype.Font;
		}

		public SKPaint FillPaint { get; }

		public SKPaint StrokePaint { get; }

		public SKPaint FontPaint { get; }

		public IFont Font { get; set; }

		public float Alpha
		{
			get { return alpha; }
			set { alpha = value; }
		}

		public SKPaint FillPaintWithAlpha => WithAlpha(FillPaint);

		public SKPaint StrokePaintWithAlpha => WithAlpha(StrokePaint);

		public SKPaint FontPaintWithAlpha => WithAlpha(FontPaint);

		private SKPaint WithAlpha(SKPaint paint)
		{
			if (alpha >= 1)
				return paint;
			var result = paint.Clone();
			result.Color = paint.Color.WithAlpha((byte)(paint.Color.Alpha * alpha));
			return result;
		}

		public override void Dispose()
		{
			FillPaint.Dispose();
			StrokePaint.Dispose();
			FontPaint.Dispose();
			base.Dispose();
		}
	}
}
