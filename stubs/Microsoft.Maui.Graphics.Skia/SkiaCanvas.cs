// Stand-in for Microsoft.Maui.Graphics.Skia (not served here): an ICanvas that draws on a
// SkiaSharp SKCanvas. Written from what 038's SkiaCanvasEx, SkiaBitmapExportContextEx and
// MauiGraphics call; every ICanvas operation draws through SkiaSharp.
using System;
using System.Numerics;
using Microsoft.Maui.Graphics.Text;
using SkiaSharp;

namespace Microsoft.Maui.Graphics.Skia
{
	public class SkiaCanvas : AbstractCanvas<SkiaCanvasState>
	{
		private SKCanvas canvas;

		public SkiaCanvas() : base(new StateService(), new StringSizeService())
		{
		}

		public SKCanvas Canvas
		{
			get { return canvas; }
			set { canvas = value; }
		}

		protected override float PlatformStrokeSize { set { CurrentState.StrokePaint.StrokeWidth = value; } }

		public override Color FillColor
		{
			set
			{
				CurrentState.FillPaint.Shader = null;
				CurrentState.FillPaint.Color = value.AsSKColor();
			}
		}

		public override Color FontColor { set { CurrentState.FontPaint.Color = value.AsSKColor(); } }

		public override IFont Font
		{
			set
			{
				CurrentState.Font = value;
				CurrentState.FontPaint.Typeface = value.ToSKTypeface();
			}
		}

		public override float FontSize { set { CurrentState.FontPaint.TextSize = value; } }

		public override float Alpha { set { CurrentState.Alpha = value; } }

		public override bool Antialias
		{
			set
			{
				CurrentState.FillPaint.IsAntialias = value;
				CurrentState.StrokePaint.IsAntialias = value;
				CurrentState.FontPaint.IsAntialias = value;
			}
		}

		public override BlendMode BlendMode
		{
			set
			{
				SKBlendMode mode = value == BlendMode.Multiply ? SKBlendMode.Multiply :
					value == BlendMode.Screen ? SKBlendMode.Screen :
					value == BlendMode.Clear ? SKBlendMode.Clear :
					value == BlendMode.Copy ? SKBlendMode.Src : SKBlendMode.SrcOver;
				CurrentState.FillPaint.BlendMode = mode;
				CurrentState.StrokePaint.BlendMode = mode;
			}
		}

		public override float MiterLimit { set { CurrentState.StrokePaint.StrokeMiter = value; } }

		public override Color StrokeColor { set { CurrentState.StrokePaint.Color = value.AsSKColor(); } }

		public override LineCap StrokeLineCap
		{
			set
			{
				CurrentState.StrokePaint.StrokeCap = value == LineCap.Round ? SKStrokeCap.Round :
					value == LineCap.Square ? SKStrokeCap.Square : SKStrokeCap.Butt;
			}
		}

		public override LineJoin StrokeLineJoin
		{
			set
			{
				CurrentState.StrokePaint.StrokeJoin = value == LineJoin.Round ? SKStrokeJoin.Round :
					value == LineJoin.Bevel ? SKStrokeJoin.Bevel : SKStrokeJoin.Miter;
			}
		}

		protected override void PlatformSetStrokeDashPattern(float[] strokePattern, float strokeDashOffset, float strokeSize)
		{
			if (strokePattern == null || strokePattern.Length == 0)
			{
				CurrentState.StrokePaint.PathEffect = null;
				return;
			}
			float[] intervals = new float[strokePattern.Length % 2 == 0 ? strokePattern.Length : strokePattern.Length * 2];
			for (int i = 0; i < intervals.Length; i++)
				intervals[i] = strokePattern[i % strokePattern.Length] * Math.Max(strokeSize, 1);
			CurrentState.StrokePaint.PathEffect = SKPathEffect.CreateDash(intervals, strokeDashOffset);
		}

		protected override void PlatformDrawLine(float x1, float y1, float x2, float y2)
		{
			canvas.DrawLine(x1, y1, x2, y2, CurrentState.StrokePaintWithAlpha);
		}

		private static SKPath ArcPath(float x, float y, float width, float height, float startAngle, float endAngle, bool clockwise, bool closed)
		{
			float sweep = GeometryUtil.GetSweep(startAngle, endAngle, clockwise);
			var path = new SKPath();
			path.AddArc(new SKRect(x, y, x + width, y + height), -startAngle, clockwise ? sweep : -sweep);
			if (closed)
				path.Close();
			return path;
		}

		protected override void PlatformDrawArc(float x, float y, float width, float height, float startAngle, float endAngle, bool clockwise, bool closed)
		{
			using (var path = ArcPath(x, y, width, height, startAngle, endAngle, clockwise, closed))
				canvas.DrawPath(path, CurrentState.StrokePaintWithAlpha);
		}

		public override void FillArc(float x, float y, float width, float height, float startAngle, float endAngle, bool clockwise)
		{
			using (var path = ArcPath(x, y, width, height, startAngle, endAngle, clockwise, true))
				canvas.DrawPath(path, CurrentState.FillPaintWithAlpha);
		}

		protected override void PlatformDrawRectangle(float x, float y, float width, float height)
		{
			canvas.DrawRect(x, y, width, height, CurrentState.StrokePaintWithAlpha);
		}

		public override void FillRectangle(float x, float y, float width, float height)
		{
			canvas.DrawRect(x, y, width, height, CurrentState.FillPaintWithAlpha);
		}

		protected override void PlatformDrawRoundedRectangle(float x, float y, float width, float height, float cornerRadius)
		{
			canvas.DrawRoundRect(x, y, width, height, cornerRadius, cornerRadius, CurrentState.StrokePaintWithAlpha);
		}

		public override void FillRoundedRectangle(float x, float y, float width, float height, float cornerRadius)
		{
			canvas.DrawRoundRect(x, y, width, height, cornerRadius, cornerRadius, CurrentState.FillPaintWithAlpha);
		}

		protected override void PlatformDrawEllipse(float x, float y, float width, float height)
		{
			canvas.DrawOval(new SKRect(x, y, x + width, y + height), CurrentState.StrokePaintWithAlpha);
		}

		public override void FillEllipse(float x, float y, float width, float height)
		{
			canvas.DrawOval(new SKRect(x, y, x + width, y + height), CurrentState.FillPaintWithAlpha);
		}

		/// <summary>
		/// Converts a path; arcs are added by their bounding oval and angles.
		/// </summary>
		protected static SKPath ToPlatformPath(PathF path, WindingMode windingMode = WindingMode.NonZero)
		{
			var result = new SKPath { FillType = windingMode == WindingMode.NonZero ? SKPathFillType.Winding : SKPathFillType.EvenOdd };
			int point = 0, angle = 0, clockwise = 0;
			foreach (var operation in path.SegmentTypes)
			{
				switch (operation)
				{
					case PathOperation.Move:
						result.MoveTo(path[point].X, path[point++].Y);
						break;
					case PathOperation.Line:
						result.LineTo(path[point].X, path[point++].Y);
						break;
					case PathOperation.Quad:
						result.QuadTo(path[point].X, path[point].Y, path[point + 1].X, path[point + 1].Y);
						point += 2;
						break;
					case PathOperation.Cubic:
						result.CubicTo(path[point].X, path[point].Y, path[point + 1].X, path[point + 1].Y, path[point + 2].X, path[point + 2].Y);
						point += 3;
						break;
					case PathOperation.Arc:
						var topLeft = path[point++];
						var bottomRight = path[point++];
						float start = path.GetArcAngle(angle++), end = path.GetArcAngle(angle++);
						bool cw = path.GetArcClockwise(clockwise++);
						float sweep = GeometryUtil.GetSweep(start, end, cw);
						result.ArcTo(new SKRect(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y), -start, cw ? sweep : -sweep, false);
						break;
					case PathOperation.Close:
						result.Close();
						break;
				}
			}
			return result;
		}

		protected override void PlatformDrawPath(PathF path)
		{
			using (var platformPath = ToPlatformPath(path))
				canvas.DrawPath(platformPath, CurrentState.StrokePaintWithAlpha);
		}

		public override void FillPath(PathF path, WindingMode windingMode)
		{
			using (var platformPath = ToPlatformPath(path, windingMode))
				canvas.DrawPath(platformPath, CurrentState.FillPaintWithAlpha);
		}

		public override void ClipPath(PathF path, WindingMode windingMode = WindingMode.NonZero)
		{
			using (var platformPath = ToPlatformPath(path, windingMode))
				canvas.ClipPath(platformPath, SKClipOperation.Intersect, true);
		}

		public override void ClipRectangle(float x, float y, float width, float height)
		{
			canvas.ClipRect(new SKRect(x, y, x + width, y + height));
		}

		public override void SubtractFromClip(float x, float y, float width, float height)
		{
			canvas.ClipRect(new SKRect(x, y, x + width, y + height), SKClipOperation.Difference);
		}

		protected override void PlatformRotate(float degrees, float radians, float x, float y)
		{
			canvas.RotateDegrees(degrees, x, y);
		}

		protected override void PlatformRotate(float degrees, float radians)
		{
			canvas.RotateDegrees(degrees);
		}

		protected override void PlatformScale(float fx, float fy)
		{
			canvas.Scale(fx, fy);
		}

		protected override void PlatformTranslate(float tx, float ty)
		{
			canvas.Translate(tx, ty);
		}

		protected override void PlatformConcatenateTransform(Matrix3x2 transform)
		{
			var matrix = transform.AsMatrix();
			canvas.Concat(ref matrix);
		}

		public override void DrawString(string value, float x, float y, HorizontalAlignment horizontalAlignment)
		{
			var paint = CurrentState.FontPaintWithAlpha;
			float width = paint.MeasureText(value);
			if (horizontalAlignment == HorizontalAlignment.Center)
				x -= width / 2;
			else if (horizontalAlignment == HorizontalAlignment.Right)
				x -= width;
			canvas.DrawText(value, x, y, paint);
		}

		public override void DrawString(string value, float x, float y, float width, float height,
			HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment,
			TextFlow textFlow = TextFlow.ClipBounds, float lineSpacingAdjustment = 0)
		{
			var paint = CurrentState.FontPaintWithAlpha;
			string[] lines = (value ?? "").Split('\n');
			float lineHeight = paint.FontSpacing + lineSpacingAdjustment;
			float top = y;
			if (verticalAlignment == VerticalAlignment.Center)
				top += (height - lineHeight * lines.Length) / 2;
			else if (verticalAlignment == VerticalAlignment.Bottom)
				top += height - lineHeight * lines.Length;
			canvas.Save();
			if (textFlow == TextFlow.ClipBounds)
				canvas.ClipRect(new SKRect(x, y, x + width, y + height));
			for (int i = 0; i < lines.Length; i++)
			{
				float lineX = x;
				float lineWidth = paint.MeasureText(lines[i]);
				if (horizontalAlignment == HorizontalAlignment.Center)
					lineX += (width - lineWidth) / 2;
				else if (horizontalAlignment == HorizontalAlignment.Right)
					lineX += width - lineWidth;
				canvas.DrawText(lines[i], lineX, top + i * lineHeight - paint.FontMetrics.Ascent, paint);
			}
			canvas.Restore();
		}

		public override void DrawText(IAttributedText value, float x, float y, float width, float height)
		{
			DrawString(value?.Text, x, y, width, height, HorizontalAlignment.Left, VerticalAlignment.Top);
		}

		public override void SetShadow(SizeF offset, float blur, Color color)
		{
			SKImageFilter filter = color == null ? null :
				SKImageFilter.CreateDropShadow(offset.Width, offset.Height, blur / 2, blur / 2, color.AsSKColor());
			CurrentState.FillPaint.ImageFilter = filter;
			CurrentState.StrokePaint.ImageFilter = filter;
			CurrentState.FontPaint.ImageFilter = filter;
		}

		public override void SetFillPaint(Paint paint, RectF rectangle)
		{
			var fill = CurrentState.FillPaint;
			fill.Shader = null;
			if (paint is SolidPaint solid)
			{
				fill.Color = solid.Color.AsSKColor();
			}
			else if (paint is GradientPaint gradient)
			{
				var stops = gradient.GetSortedStops();
				var colors = new SKColor[stops.Length];
				var positions = new float[stops.Length];
				for (int i = 0; i < stops.Length; i++)
				{
					colors[i] = stops[i].Color.AsSKColor();
					positions[i] = stops[i].Offset;
				}
				fill.Color = SKColors.White;
				if (gradient is LinearGradientPaint linear)
				{
					var start = new SKPoint(rectangle.X + (float)linear.StartPoint.X * rectangle.Width, rectangle.Y + (float)linear.StartPoint.Y * rectangle.Height);
					var end = new SKPoint(rectangle.X + (float)linear.EndPoint.X * rectangle.Width, rectangle.Y + (float)linear.EndPoint.Y * rectangle.Height);
					fill.Shader = SKShader.CreateLinearGradient(start, end, colors, positions, SKShaderTileMode.Clamp);
				}
				else if (gradient is RadialGradientPaint radial)
				{
					var center = new SKPoint(rectangle.X + (float)radial.Center.X * rectangle.Width, rectangle.Y + (float)radial.Center.Y * rectangle.Height);
					float radius = (float)radial.Radius * Math.Max(rectangle.Width, rectangle.Height);
					fill.Shader = SKShader.CreateRadialGradient(center, Math.Max(radius, 0.001f), colors, positions, SKShaderTileMode.Clamp);
				}
			}
			else if (paint is ImagePaint imagePaint && imagePaint.Image is SkiaImage image && image.PlatformRepresentation != null)
			{
				fill.Color = SKColors.White;
				fill.Shader = SKShader.CreateBitmap(image.PlatformRepresentation, SKShaderTileMode.Repeat, SKShaderTileMode.Repeat);
			}
			else if (paint is PatternPaint patternPaint && patternPaint.Pattern != null)
			{
				var pattern = patternPaint.Pattern;
				int width = Math.Max(1, (int)Math.Ceiling(pattern.StepX)), height = Math.Max(1, (int)Math.Ceiling(pattern.StepY));
				var bitmap = new SKBitmap(width, height);
				using (var tileCanvas = new SKCanvas(bitmap))
				{
					var drawer = new SkiaCanvas { Canvas = tileCanvas };
					pattern.Draw(drawer);
				}
				fill.Color = SKColors.White;
				fill.Shader = SKShader.CreateBitmap(bitmap, SKShaderTileMode.Repeat, SKShaderTileMode.Repeat);
			}
			else if (paint != null)
			{
				fill.Color = paint.BackgroundColor.AsSKColor();
			}
		}

		public override void DrawImage(IImage image, float x, float y, float width, float height)
		{
			SKBitmap bitmap = (image as SkiaImage)?.PlatformRepresentation;
			if (bitmap == null && image != null)
			{
				using (var stream = new System.IO.MemoryStream())
				{
					image.Save(stream);
					stream.Position = 0;
					bitmap = SKBitmap.Decode(stream);
				}
			}
			if (bitmap == null)
				return;
			using (var paint = new SKPaint { Color = SKColors.White.WithAlpha((byte)(255 * Math.Min(1, CurrentState.Alpha))) })
			using (var skImage = SKImage.FromBitmap(bitmap))
				canvas.DrawImage(skImage, new SKRect(x, y, x + width, y + height), new SKSamplingOptions(SKFilterMode.Linear), paint);
		}

		public override void SaveState()
		{
			canvas?.Save();
			base.SaveState();
		}

		public override bool RestoreState()
		{
			canvas?.Restore();
			return base.RestoreState();
		}

		public override void ResetState()
		{
			base.ResetState();
			if (canvas != null)
			{
				canvas.RestoreToCount(1);
				canvas.ResetMatrix();
			}
		}

		private class StateService : ICanvasStateService<SkiaCanvasState>
		{
			public SkiaCanvasState CreateNew(object context) => new SkiaCanvasState();

			public SkiaCanvasState CreateCopy(SkiaCanvasState prototype) => new SkiaCanvasState(prototype);
		}

		private class StringSizeService : IStringSizeService
		{
			public SizeF GetStringSize(string value, IFont font, float fontSize)
			{
				using (var paint = new SKPaint { Typeface = font.ToSKTypeface(), TextSize = fontSize })
				{
					string[] lines = (value ?? "").Split('\n');
					float width = 0;
					foreach (var line in lines)
						width = Math.Max(width, paint.MeasureText(line));
					return new SizeF(width, paint.FontSpacing * lines.Length);
				}
			}

			public SizeF GetStringSize(string value, IFont font, float fontSize, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment)
			{
				return GetStringSize(value, font, fontSize);
			}
		}
	}
}
