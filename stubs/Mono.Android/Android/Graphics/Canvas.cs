// Stand-in for Android.Graphics.Canvas: it records each drawing call (CanvasOperation) with its
// outline mapped to device coordinates through the current matrix, a copy of its paint and the
// clip bounds then in force; it doesn't rasterise. Clips are kept as device-space bounds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Graphics
{
	/// <summary>One drawing call as the canvas received it.</summary>
	public sealed class CanvasOperation
	{
		public string Name { get; set; }
		/// <summary>The outline in device coordinates: x, y pairs.</summary>
		public float[] Points { get; set; }
		public Paint Paint { get; set; }
		public string Text { get; set; }
		public Bitmap Bitmap { get; set; }
		public Color Color { get; set; }
		public RectF Clip { get; set; }

		public RectF Bounds
		{
			get
			{
				var r = new RectF(float.MaxValue, float.MaxValue, float.MinValue, float.MinValue);
				for (int i = 0; i + 1 < Points.Length; i += 2)
					r.Set(Math.Min(r.Left, Points[i]), Math.Min(r.Top, Points[i + 1]), Math.Max(r.Right, Points[i]), Math.Max(r.Bottom, Points[i + 1]));
				return r;
			}
		}
	}

	public class Canvas : Java.Lang.Object
	{
		Matrix matrix = new Matrix();
		RectF clip;
		readonly Stack<(Matrix matrix, RectF clip)> saved = new Stack<(Matrix, RectF)>();
		Bitmap bitmap;

		public Canvas()
		{
		}

		public Canvas(Bitmap bitmap)
		{
			SetBitmap(bitmap);
		}

		/// <summary>What was drawn, in order.</summary>
		public List<CanvasOperation> Operations { get; } = new List<CanvasOperation>();

		public int Width => bitmap?.Width ?? 0;
		public int Height => bitmap?.Height ?? 0;
		public int SaveCount => saved.Count + 1;

		public void SetBitmap(Bitmap bitmap)
		{
			this.bitmap = bitmap;
			matrix.Reset();
			clip = bitmap == null ? null : new RectF(0, 0, bitmap.Width, bitmap.Height);
		}

		/// <summary>The clip bounds in device coordinates (null: none).</summary>
		public RectF ClipBounds => clip == null ? null : new RectF(clip.Left, clip.Top, clip.Right, clip.Bottom);

		public Matrix Matrix
		{
			get => new Matrix(matrix);
			set => matrix = new Matrix(value);
		}

		public int Save()
		{
			saved.Push((new Matrix(matrix), ClipBounds));
			return saved.Count;
		}

		public void Restore()
		{
			if (saved.Count == 0)
				throw new InvalidOperationException("Underflow in restore");
			(matrix, clip) = saved.Pop();
		}

		public void Translate(float dx, float dy) => matrix.PreTranslate(dx, dy);
		public void Scale(float sx, float sy) => matrix.PreScale(sx, sy);
		public void Rotate(float degrees) => matrix.PreRotate(degrees);
		public void Rotate(float degrees, float px, float py) => matrix.PreRotate(degrees, px, py);

		public bool ClipRect(float left, float top, float right, float bottom) => ClipRect(left, top, right, bottom, Region.Op.Intersect);

		public bool ClipRect(float left, float top, float right, float bottom, Region.Op op)
		{
			var r = new RectF(left, top, right, bottom);
			matrix.MapRect(r);
			return Clip(r, op);
		}

		public bool ClipPath(Path path) => ClipPath(path, Region.Op.Intersect);

		public bool ClipPath(Path path, Region.Op op)
		{
			var device = new Path(path);
			device.Transform(matrix);
			var r = new RectF();
			device.ComputeBounds(r, true);
			return Clip(r, op);
		}

		bool Clip(RectF r, Region.Op op)
		{
			switch (op)
			{
				case Region.Op.Intersect:
					clip = clip == null ? r : new RectF(Math.Max(clip.Left, r.Left), Math.Max(clip.Top, r.Top),
						Math.Max(Math.Max(clip.Left, r.Left), Math.Min(clip.Right, r.Right)), Math.Max(Math.Max(clip.Top, r.Top), Math.Min(clip.Bottom, r.Bottom)));
					break;
				case Region.Op.Replace:
					clip = r;
					break;
				case Region.Op.Union:
				case Region.Op.Xor:
					if (clip != null)
						clip = new RectF(Math.Min(clip.Left, r.Left), Math.Min(clip.Top, r.Top), Math.Max(clip.Right, r.Right), Math.Max(clip.Bottom, r.Bottom));
					break;
				case Region.Op.ReverseDifference:
					clip = r;
					break;
			}
			return clip == null || (clip.Width() > 0 && clip.Height() > 0);
		}

		void Record(string name, float[] points, Paint paint, string text = null, Bitmap image = null)
		{
			matrix.MapPoints(points);
			Operations.Add(new CanvasOperation
			{
				Name = name,
				Points = points,
				Paint = paint == null ? null : new Paint(paint),
				Text = text,
				Bitmap = image,
				Color = paint?.Color ?? Color.Black,
				Clip = ClipBounds
			});
		}

		void Record(string name, Path path, Paint paint) =>
			Record(name, path.GetContours().SelectMany(c => c).ToArray(), paint);

		public void DrawColor(Color color)
		{
			Operations.Add(new CanvasOperation { Name = "Color", Points = new float[0], Color = color, Clip = ClipBounds });
		}

		public void DrawRect(float left, float top, float right, float bottom, Paint paint) =>
			Record("Rect", new[] { left, top, right, top, right, bottom, left, bottom }, paint);

		public void DrawRect(RectF rect, Paint paint) => DrawRect(rect.Left, rect.Top, rect.Right, rect.Bottom, paint);

		public void DrawOval(RectF oval, Paint paint)
		{
			var path = new Path();
			path.AddOval(oval, Path.Direction.Cw);
			Record("Oval", path, paint);
		}

		public void DrawCircle(float cx, float cy, float radius, Paint paint)
		{
			var path = new Path();
			path.AddCircle(cx, cy, radius, Path.Direction.Cw);
			Record("Circle", path, paint);
		}

		public void DrawArc(RectF oval, float startAngle, float sweepAngle, bool useCenter, Paint paint)
		{
			var path = new Path();
			path.AddArc(oval, startAngle, sweepAngle);
			if (useCenter)
			{
				path.LineTo((oval.Left + oval.Right) / 2, (oval.Top + oval.Bottom) / 2);
				path.Close();
			}
			Record("Arc", path, paint);
		}

		public void DrawPath(Path path, Paint paint) => Record("Path", path, paint);

		public void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint) =>
			Record("Line", new[] { startX, startY, stopX, stopY }, paint);

		/// <summary>Draws independent segments, four values each.</summary>
		public void DrawLines(float[] pts, Paint paint) => Record("Lines", (float[])pts.Clone(), paint);

		/// <summary>Draws the bitmap through a matrix; the outline is the bitmap's mapped
		/// rectangle.</summary>
		public void DrawBitmap(Bitmap bitmap, Matrix matrix, Paint paint)
		{
			var points = new float[] { 0, 0, bitmap.Width, 0, bitmap.Width, bitmap.Height, 0, bitmap.Height };
			matrix?.MapPoints(points);
			Record("Bitmap", points, paint, null, bitmap);
		}

		public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
		{
			var m = new Matrix();
			m.PreTranslate(left, top);
			DrawBitmap(bitmap, m, paint);
		}

		/// <summary>Draws text from its baseline origin; the outline is its box (an ascent of
		/// one text size above the baseline, a descent of 0.2 below).</summary>
		public void DrawText(string text, float x, float y, Paint paint)
		{
			float width = paint.MeasureText(text);
			if (paint.TextAlign == Paint.Align.Center)
				x -= width / 2;
			else if (paint.TextAlign == Paint.Align.Right)
				x -= width;
			float top = y - paint.TextSize, bottom = y + 0.2f * paint.TextSize;
			Record("Text", new[] { x, top, x + width, top, x + width, bottom, x, bottom }, paint, text);
		}
	}
}
