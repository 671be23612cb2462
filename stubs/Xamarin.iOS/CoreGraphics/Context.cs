// Stand-in for CoreGraphics' CGContext with its colours, gradients and images: the context
// records each drawing call (CGContextOperation) with its outline mapped to device coordinates
// through the current transform (CTM), the colours and line width then set, and the clip bounds;
// it doesn't rasterise. Clips are kept as device-space bounds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace CoreGraphics
{
	public enum CGLineJoin { Miter, Round, Bevel }

	public enum CGPathDrawingMode { Fill, EOFill, Stroke, FillStroke, EOFillStroke }

	[Flags]
	public enum CGGradientDrawingOptions { None = 0, DrawsBeforeStartLocation = 1, DrawsAfterEndLocation = 2 }

	public enum CGColorSpaceModel { Unknown = -1, Monochrome, RGB }

	public class CGColorSpace : IDisposable
	{
		CGColorSpace(CGColorSpaceModel model) { Model = model; }

		public CGColorSpaceModel Model { get; }

		public static CGColorSpace CreateDeviceRGB() => new CGColorSpace(CGColorSpaceModel.RGB);
		public static CGColorSpace CreateDeviceGray() => new CGColorSpace(CGColorSpaceModel.Monochrome);

		public void Dispose() { }
	}

	public class CGColor : IDisposable
	{
		public CGColor(nfloat red, nfloat green, nfloat blue, nfloat alpha)
		{
			Components = new[] { red, green, blue, alpha };
			ColorSpace = CGColorSpace.CreateDeviceRGB();
		}

		public CGColor(nfloat gray, nfloat alpha)
		{
			Components = new[] { gray, alpha };
			ColorSpace = CGColorSpace.CreateDeviceGray();
		}

		public nfloat[] Components { get; }
		public CGColorSpace ColorSpace { get; }
		public nfloat Alpha => Components[Components.Length - 1];

		public void Dispose() { }

		public override string ToString() => "CGColor(" + string.Join(", ", Components) + ")";
	}

	public class CGGradient : IDisposable
	{
		public CGGradient(CGColorSpace colorspace, CGColor[] colors, nfloat[] locations)
		{
			if (locations != null && locations.Length != colors.Length)
				throw new ArgumentException("colors and locations differ in length");
			Colors = colors;
			Locations = locations;
		}

		public CGColor[] Colors { get; }
		public nfloat[] Locations { get; }

		public void Dispose() { }
	}

	public class CGImage : IDisposable
	{
		public CGImage(int width, int height)
		{
			Width = width;
			Height = height;
		}

		public int Width { get; }
		public int Height { get; }

		public void Dispose() { }
	}

	/// <summary>One drawing call as the context received it.</summary>
	public sealed class CGContextOperation
	{
		public string Name { get; set; }
		/// <summary>The outline in device coordinates, one list per subpath.</summary>
		public List<List<CGPoint>> Figures { get; set; }
		public CGColor FillColor { get; set; }
		public CGColor StrokeColor { get; set; }
		public nfloat LineWidth { get; set; }
		public CGLineJoin LineJoin { get; set; }
		public nfloat[] Dash { get; set; }
		public CGGradient Gradient { get; set; }
		public CGImage Image { get; set; }
		public string Text { get; set; }
		public CGRect? Clip { get; set; }

		public CGRect Bounds
		{
			get
			{
				var points = Figures.SelectMany(f => f).ToList();
				return CGRect.FromLTRB(points.Min(p => (double)p.X), points.Min(p => (double)p.Y), points.Max(p => (double)p.X), points.Max(p => (double)p.Y));
			}
		}
	}

	public class CGContext : IDisposable
	{
		sealed class State
		{
			public CGAffineTransform Ctm = CGAffineTransform.MakeIdentity();
			public CGRect? Clip;
			public CGColor Fill = new CGColor(0, 0, 0, 1), Stroke = new CGColor(0, 0, 0, 1);
			public nfloat LineWidth = 1, MiterLimit = 10;
			public CGLineJoin LineJoin;
			public nfloat[] Dash;
			public bool Antialias = true;

			public State Clone() => (State)MemberwiseClone();
		}

		State state = new State();
		readonly Stack<State> saved = new Stack<State>();
		CGPath path = new CGPath();

		/// <summary>A context on a surface of the given size (its clip); zero: unbounded.</summary>
		public CGContext(nfloat width, nfloat height)
		{
			Width = width;
			Height = height;
			if (width > 0 && height > 0)
				state.Clip = new CGRect(0, 0, width, height);
		}

		public nfloat Width { get; }
		public nfloat Height { get; }

		/// <summary>What was drawn, in order.</summary>
		public List<CGContextOperation> Operations { get; } = new List<CGContextOperation>();

		public void SaveState() => saved.Push(state.Clone());

		public void RestoreState()
		{
			if (saved.Count > 0)
				state = saved.Pop();
		}

		public CGAffineTransform GetCTM() => state.Ctm;
		public void ConcatCTM(CGAffineTransform transform) => state.Ctm = CGAffineTransform.Multiply(transform, state.Ctm);
		public void TranslateCTM(nfloat tx, nfloat ty) => ConcatCTM(CGAffineTransform.MakeTranslation(tx, ty));
		public void ScaleCTM(nfloat sx, nfloat sy) => ConcatCTM(CGAffineTransform.MakeScale(sx, sy));
		public void RotateCTM(nfloat angle) => ConcatCTM(CGAffineTransform.MakeRotation(angle));

		public void SetFillColor(CGColor color) => state.Fill = color;
		public void SetStrokeColor(CGColor color) => state.Stroke = color;
		public void SetLineWidth(nfloat width) => state.LineWidth = width;
		public void SetLineJoin(CGLineJoin join) => state.LineJoin = join;
		public void SetMiterLimit(nfloat limit) => state.MiterLimit = limit;
		public void SetLineDash(nfloat phase, nfloat[] lengths) => state.Dash = lengths == null || lengths.Length == 0 ? null : lengths;
		public void SetShouldAntialias(bool shouldAntialias) => state.Antialias = shouldAntialias;

		public CGRect GetClipBoundingBox() =>
			state.Clip.HasValue ? state.Ctm.Invert().TransformRect(state.Clip.Value) : new CGRect(-1e9, -1e9, 2e9, 2e9);

		// The current path: built in user space, kept in device space.
		public void BeginPath() => path = new CGPath();
		public void AddPath(CGPath p) => path.AddPath(new CGPath(p, state.Ctm));
		public void MoveTo(nfloat x, nfloat y) => path.MoveToPoint(state.Ctm.TransformPoint(new CGPoint(x, y)));
		public void AddLineToPoint(nfloat x, nfloat y) => path.AddLineToPoint(state.Ctm.TransformPoint(new CGPoint(x, y)));
		public void ClosePath() => path.CloseSubpath();

		public void AddRect(CGRect rect)
		{
			var p = new CGPath();
			p.AddRect(rect);
			AddPath(p);
		}

		public void AddEllipseInRect(CGRect rect)
		{
			var p = new CGPath();
			p.AddEllipseInRect(rect);
			AddPath(p);
		}

		public void AddLines(CGPoint[] points)
		{
			var p = new CGPath();
			p.AddLines(points);
			AddPath(p);
		}

		CGPath TakePath()
		{
			var p = path;
			path = new CGPath();
			return p;
		}

		void Record(string name, List<List<CGPoint>> figures, bool fill, bool stroke, CGGradient gradient = null, CGImage image = null, string text = null)
		{
			Operations.Add(new CGContextOperation
			{
				Name = name,
				Figures = figures,
				FillColor = fill ? state.Fill : null,
				StrokeColor = stroke ? state.Stroke : null,
				LineWidth = state.LineWidth,
				LineJoin = state.LineJoin,
				Dash = stroke ? state.Dash : null,
				Gradient = gradient,
				Image = image,
				Text = text,
				Clip = state.Clip
			});
		}

		public void DrawPath(CGPathDrawingMode mode)
		{
			bool fill = mode != CGPathDrawingMode.Stroke, stroke = mode == CGPathDrawingMode.Stroke || mode == CGPathDrawingMode.FillStroke || mode == CGPathDrawingMode.EOFillStroke;
			Record(mode.ToString(), TakePath().Flatten(), fill, stroke);
		}

		public void FillPath() => DrawPath(CGPathDrawingMode.Fill);
		public void EOFillPath() => DrawPath(CGPathDrawingMode.EOFill);
		public void StrokePath() => DrawPath(CGPathDrawingMode.Stroke);

		public void FillRect(CGRect rect) { BeginPath(); AddRect(rect); FillPath(); }
		public void StrokeRect(CGRect rect) { BeginPath(); AddRect(rect); StrokePath(); }
		public void FillEllipseInRect(CGRect rect) { BeginPath(); AddEllipseInRect(rect); FillPath(); }
		public void StrokeEllipseInRect(CGRect rect) { BeginPath(); AddEllipseInRect(rect); StrokePath(); }

		/// <summary>Strokes independent segments, two points each.</summary>
		public void StrokeLineSegments(CGPoint[] points)
		{
			BeginPath();
			for (int i = 0; i + 1 < points.Length; i += 2)
			{
				MoveTo(points[i].X, points[i].Y);
				AddLineToPoint(points[i + 1].X, points[i + 1].Y);
			}
			StrokePath();
		}

		/// <summary>Intersects the clip with the bounds of the current path.</summary>
		public void Clip() => ClipDevice(TakePath().BoundingBox);
		public void EOClip() => Clip();
		public void ClipToRect(CGRect rect) => ClipDevice(state.Ctm.TransformRect(rect));

		void ClipDevice(CGRect r)
		{
			if (state.Clip.HasValue)
			{
				var c = state.Clip.Value;
				double l = Math.Max(c.Left, r.Left), t = Math.Max(c.Top, r.Top);
				r = CGRect.FromLTRB(l, t, Math.Max(l, Math.Min(c.Right, r.Right)), Math.Max(t, Math.Min(c.Bottom, r.Bottom)));
			}
			state.Clip = r;
		}

		/// <summary>Paints a gradient over the clip; the outline recorded is the clip.</summary>
		public void DrawLinearGradient(CGGradient gradient, CGPoint startPoint, CGPoint endPoint, CGGradientDrawingOptions options) =>
			RecordGradient("LinearGradient", gradient);

		public void DrawRadialGradient(CGGradient gradient, CGPoint startCenter, nfloat startRadius, CGPoint endCenter, nfloat endRadius, CGGradientDrawingOptions options) =>
			RecordGradient("RadialGradient", gradient);

		void RecordGradient(string name, CGGradient gradient)
		{
			var clip = state.Clip ?? new CGRect(0, 0, Width, Height);
			var outline = new List<CGPoint> { clip.Location, new CGPoint(clip.Right, clip.Top), new CGPoint(clip.Right, clip.Bottom), new CGPoint(clip.Left, clip.Bottom) };
			Record(name, new List<List<CGPoint>> { outline }, false, false, gradient);
		}

		/// <summary>Draws an image into a rectangle (in user space).</summary>
		public void DrawImage(CGRect rect, CGImage image)
		{
			var p = new CGPath();
			p.AddRect(rect);
			Record("Image", new CGPath(p, state.Ctm).Flatten(), false, false, null, image);
		}

		/// <summary>Records text drawn in the given box (in user space) in the fill colour.</summary>
		public void RecordText(string text, CGRect box, CGColor color)
		{
			var p = new CGPath();
			p.AddRect(box);
			var fill = state.Fill;
			state.Fill = color ?? fill;
			Record("Text", new CGPath(p, state.Ctm).Flatten(), true, false, null, null, text);
			state.Fill = fill;
		}

		public void Dispose()
		{
		}
	}
}
