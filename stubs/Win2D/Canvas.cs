// Stand-in for Win2D's core (Microsoft.Graphics.Canvas): devices, bitmaps and render targets
// (a size and a DPI), and a CanvasDrawingSession that records each drawing call
// (CanvasDrawOperation) with its outline mapped to device coordinates through the session's
// transform, its brush or colour, stroke and the clip of the layers then open; it doesn't
// rasterise.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Threading.Tasks;
using Microsoft.Graphics.Canvas.Brushes;
using Microsoft.Graphics.Canvas.Geometry;
using Microsoft.Graphics.Canvas.Text;
using Windows.Foundation;
using Windows.Storage.Streams;
using Windows.UI;

namespace Microsoft.Graphics.Canvas
{
	public enum CanvasAlphaMode { Premultiplied, Straight, Ignore }
	public enum CanvasAntialiasing { Antialiased, Aliased }
	public enum CanvasBitmapFileFormat { Auto, Bmp, Png, Jpeg, Tiff, Gif, JpegXR }

	public interface ICanvasResourceCreator
	{
		CanvasDevice Device { get; }
	}

	public interface ICanvasResourceCreatorWithDpi : ICanvasResourceCreator
	{
		float Dpi { get; }
	}

	public sealed class CanvasDevice : ICanvasResourceCreator, IDisposable
	{
		static readonly CanvasDevice shared = new CanvasDevice();

		public CanvasDevice Device => this;

		public static CanvasDevice GetSharedDevice() => shared;

		public void Dispose() { }
	}

	public class CanvasBitmap : ICanvasResourceCreatorWithDpi, IDisposable
	{
		public CanvasBitmap(ICanvasResourceCreator resourceCreator, float width, float height, float dpi)
		{
			Device = resourceCreator?.Device ?? CanvasDevice.GetSharedDevice();
			Size = new Size(width, height);
			Dpi = dpi;
		}

		public CanvasDevice Device { get; }
		public float Dpi { get; }
		/// <summary>The size in device-independent pixels.</summary>
		public Size Size { get; }
		public Rect Bounds => new Rect(0, 0, Size.Width, Size.Height);

		/// <summary>A bitmap from PNG data (its size from the header, at 96 DPI); null for other
		/// data.</summary>
		public static Task<CanvasBitmap> LoadAsync(ICanvasResourceCreator resourceCreator, Stream stream)
		{
			var header = new byte[24];
			int read = 0, n;
			while (read < 24 && (n = stream.Read(header, read, 24 - read)) > 0)
				read += n;
			if (read < 24 || header[0] != 137 || header[1] != 80 || header[2] != 78 || header[3] != 71)
				return Task.FromResult<CanvasBitmap>(null);
			int width = (header[16] << 24) | (header[17] << 16) | (header[18] << 8) | header[19];
			int height = (header[20] << 24) | (header[21] << 16) | (header[22] << 8) | header[23];
			return Task.FromResult(new CanvasBitmap(resourceCreator, width, height, 96));
		}

		public static Task<CanvasBitmap> LoadAsync(ICanvasResourceCreator resourceCreator, IRandomAccessStream stream) =>
			LoadAsync(resourceCreator, stream.AsStreamForRead());

		public static async Task<CanvasBitmap> LoadAsync(ICanvasResourceCreator resourceCreator, string fileName)
		{
			using (var stream = File.OpenRead(fileName))
				return await LoadAsync(resourceCreator, stream);
		}

		/// <summary>Writes the PNG signature and header naming the bitmap's size (nothing is
		/// rasterised, so there are no pixels to write).</summary>
		public Task SaveAsync(IRandomAccessStream stream, CanvasBitmapFileFormat fileFormat)
		{
			var s = stream.AsStreamForWrite();
			void Int(int v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
			s.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82 }, 0, 16);
			Int((int)Size.Width);
			Int((int)Size.Height);
			s.Flush();
			return Task.CompletedTask;
		}

		public void Dispose() { }
	}

	public class CanvasRenderTarget : CanvasBitmap
	{
		public CanvasRenderTarget(ICanvasResourceCreatorWithDpi resourceCreator, Size size)
			: base(resourceCreator, (float)size.Width, (float)size.Height, resourceCreator.Dpi)
		{
		}

		public CanvasRenderTarget(ICanvasResourceCreator resourceCreator, float width, float height, float dpi)
			: base(resourceCreator, width, height, dpi)
		{
		}

		/// <summary>What every session on this target drew, in order.</summary>
		public List<CanvasDrawOperation> Operations { get; } = new List<CanvasDrawOperation>();

		public CanvasDrawingSession CreateDrawingSession() => new CanvasDrawingSession(this, Operations);
	}

	/// <summary>One drawing call as the session received it.</summary>
	public sealed class CanvasDrawOperation
	{
		public string Name { get; set; }
		/// <summary>The outline in device coordinates, one list per figure.</summary>
		public List<Vector2[]> Figures { get; set; }
		public ICanvasBrush Brush { get; set; }
		public Color Color { get; set; }
		public float StrokeWidth { get; set; }
		public CanvasStrokeStyle StrokeStyle { get; set; }
		public string Text { get; set; }
		public CanvasTextFormat Format { get; set; }
		public CanvasBitmap Bitmap { get; set; }
		/// <summary>The bounds of the clip layers then open, in device coordinates.</summary>
		public Rect? Clip { get; set; }

		public Rect Bounds
		{
			get
			{
				var p = Figures.SelectMany(f => f).ToList();
				float l = p.Min(v => v.X), t = p.Min(v => v.Y);
				return new Rect(l, t, p.Max(v => v.X) - l, p.Max(v => v.Y) - t);
			}
		}
	}

	public sealed class CanvasActiveLayer : IDisposable
	{
		readonly Action close;

		internal CanvasActiveLayer(Action close) { this.close = close; }

		public void Dispose() => close();
	}

	public class CanvasDrawingSession : ICanvasResourceCreatorWithDpi, IDisposable
	{
		readonly List<CanvasDrawOperation> operations;
		readonly List<Rect> layers = new List<Rect>();

		public CanvasDrawingSession(ICanvasResourceCreatorWithDpi target, List<CanvasDrawOperation> operations)
		{
			Device = target.Device;
			Dpi = target.Dpi;
			this.operations = operations;
		}

		public CanvasDevice Device { get; }
		public float Dpi { get; }
		public Matrix3x2 Transform { get; set; } = Matrix3x2.Identity;
		public CanvasAntialiasing Antialiasing { get; set; }
		public bool IsDisposed { get; private set; }

		/// <summary>What was drawn, in order.</summary>
		public IReadOnlyList<CanvasDrawOperation> Operations => operations;

		Rect? Clip
		{
			get
			{
				if (layers.Count == 0)
					return null;
				var r = layers[0];
				foreach (var l in layers.Skip(1))
					r.Intersect(l);
				return r;
			}
		}

		void Record(string name, IEnumerable<Vector2[]> figures, ICanvasBrush brush, Color color, float strokeWidth = 0, CanvasStrokeStyle style = null,
			string text = null, CanvasTextFormat format = null, CanvasBitmap bitmap = null)
		{
			if (IsDisposed)
				throw new ObjectDisposedException(nameof(CanvasDrawingSession));
			var m = Transform;
			operations.Add(new CanvasDrawOperation
			{
				Name = name,
				Figures = figures.Select(f => f.Select(p => Vector2.Transform(p, m)).ToArray()).ToList(),
				Brush = brush,
				Color = brush is CanvasSolidColorBrush solid ? solid.Color : color,
				StrokeWidth = strokeWidth,
				StrokeStyle = style,
				Text = text,
				Format = format,
				Bitmap = bitmap,
				Clip = Clip
			});
		}

		static Vector2[] Box(Rect r) => new[]
		{
			new Vector2((float)r.X, (float)r.Y), new Vector2((float)(r.X + r.Width), (float)r.Y),
			new Vector2((float)(r.X + r.Width), (float)(r.Y + r.Height)), new Vector2((float)r.X, (float)(r.Y + r.Height))
		};

		static IEnumerable<Vector2[]> Ellipse(Vector2 c, float rx, float ry) =>
			CanvasGeometry.CreateEllipse(null, c, rx, ry).GetFigures();

		public void Clear(Color color) => Record("Clear", Enumerable.Empty<Vector2[]>(), null, color);

		public void DrawGeometry(CanvasGeometry geometry, ICanvasBrush brush, float strokeWidth, CanvasStrokeStyle strokeStyle) =>
			Record("DrawGeometry", geometry.GetFigures(), brush, default, strokeWidth, strokeStyle);

		public void DrawGeometry(CanvasGeometry geometry, Color color, float strokeWidth, CanvasStrokeStyle strokeStyle) =>
			Record("DrawGeometry", geometry.GetFigures(), null, color, strokeWidth, strokeStyle);

		public void FillGeometry(CanvasGeometry geometry, ICanvasBrush brush) => Record("FillGeometry", geometry.GetFigures(), brush, default);
		public void FillGeometry(CanvasGeometry geometry, Color color) => Record("FillGeometry", geometry.GetFigures(), null, color);

		public void DrawLine(Vector2 point0, Vector2 point1, ICanvasBrush brush, float strokeWidth, CanvasStrokeStyle strokeStyle) =>
			Record("DrawLine", new[] { new[] { point0, point1 } }, brush, default, strokeWidth, strokeStyle);

		public void DrawLine(Vector2 point0, Vector2 point1, Color color, float strokeWidth, CanvasStrokeStyle strokeStyle) =>
			Record("DrawLine", new[] { new[] { point0, point1 } }, null, color, strokeWidth, strokeStyle);

		public void DrawRectangle(float x, float y, float w, float h, ICanvasBrush brush, float strokeWidth, CanvasStrokeStyle strokeStyle) =>
			Record("DrawRectangle", new[] { Box(new Rect(x, y, w, h)) }, brush, default, strokeWidth, strokeStyle);

		public void DrawRectangle(float x, float y, float w, float h, Color color, float strokeWidth, CanvasStrokeStyle strokeStyle) =>
			Record("DrawRectangle", new[] { Box(new Rect(x, y, w, h)) }, null, color, strokeWidth, strokeStyle);

		public void FillRectangle(Rect rect, ICanvasBrush brush) => Record("FillRectangle", new[] { Box(rect) }, brush, default);
		public void FillRectangle(Rect rect, Color color) => Record("FillRectangle", new[] { Box(rect) }, null, color);

		public void DrawEllipse(Vector2 centerPoint, float radiusX, float radiusY, ICanvasBrush brush, float strokeWidth, CanvasStrokeStyle strokeStyle) =>
			Record("DrawEllipse", Ellipse(centerPoint, radiusX, radiusY), brush, default, strokeWidth, strokeStyle);

		public void DrawEllipse(Vector2 centerPoint, float radiusX, float radiusY, Color color, float strokeWidth, CanvasStrokeStyle strokeStyle) =>
			Record("DrawEllipse", Ellipse(centerPoint, radiusX, radiusY), null, color, strokeWidth, strokeStyle);

		public void FillEllipse(Vector2 centerPoint, float radiusX, float radiusY, ICanvasBrush brush) =>
			Record("FillEllipse", Ellipse(centerPoint, radiusX, radiusY), brush, default);

		public void FillEllipse(Vector2 centerPoint, float radiusX, float radiusY, Color color) =>
			Record("FillEllipse", Ellipse(centerPoint, radiusX, radiusY), null, color);

		/// <summary>Text in a box, aligned and wrapped by the format; one record per line.</summary>
		public void DrawText(string text, Rect layoutRectangle, ICanvasBrush brush, CanvasTextFormat format)
		{
			using (var layout = new CanvasTextLayout(this, text, format, (float)layoutRectangle.Width, (float)layoutRectangle.Height))
				foreach (var (line, box) in layout.LineBoxes)
					Record("DrawText", new[] { Box(new Rect(box.X + layoutRectangle.X, box.Y + layoutRectangle.Y, box.Width, box.Height)) }, brush, default, 0, null, line, format);
		}

		public void DrawText(string text, Rect layoutRectangle, Color color, CanvasTextFormat format) =>
			DrawText(text, layoutRectangle, new CanvasSolidColorBrush(this, color), format);

		/// <summary>Text from a point, unwrapped.</summary>
		public void DrawText(string text, Vector2 point, ICanvasBrush brush, CanvasTextFormat format)
		{
			using (var layout = new CanvasTextLayout(this, text, format, 0, 0))
				foreach (var (line, box) in layout.LineBoxes)
					Record("DrawText", new[] { Box(new Rect(box.X + point.X, box.Y + point.Y, box.Width, box.Height)) }, brush, default, 0, null, line, format);
		}

		public void DrawImage(CanvasBitmap bitmap, Rect destinationRectangle) =>
			Record("DrawImage", new[] { Box(destinationRectangle) }, null, default, 0, null, null, null, bitmap);

		public void DrawImage(CanvasBitmap bitmap, Rect destinationRectangle, Rect sourceRectangle) => DrawImage(bitmap, destinationRectangle);

		/// <summary>Opens a layer clipped to the geometry's bounds (in device coordinates) until
		/// it is disposed.</summary>
		public CanvasActiveLayer CreateLayer(float opacity, CanvasGeometry clipGeometry)
		{
			var bounds = clipGeometry.Transform(Transform).ComputeBounds();
			layers.Add(bounds);
			return new CanvasActiveLayer(() => layers.Remove(bounds));
		}

		public CanvasActiveLayer CreateLayer(float opacity, Rect clipRectangle) =>
			CreateLayer(opacity, CanvasGeometry.CreateRectangle(this, clipRectangle));

		public void Flush() { }

		public void Dispose() => IsDisposed = true;
	}
}
