// Stand-in for CoreGraphics' CGPoint, CGSize, CGRect and CGAffineTransform. An affine transform
// maps (x, y) to (xx·x + xy·y + x0, yx·x + yy·y + y0); Translate, Scale and Rotate put the new
// operation before the given transform, as CoreGraphics does.
using System;

namespace CoreGraphics
{
	public struct CGPoint
	{
		public CGPoint(nfloat x, nfloat y) { X = x; Y = y; }
		public CGPoint(double x, double y) { X = (nfloat)x; Y = (nfloat)y; }
		public CGPoint(float x, float y) { X = x; Y = y; }

		public nfloat X { get; set; }
		public nfloat Y { get; set; }

		public static readonly CGPoint Empty = new CGPoint(0, 0);

		public override string ToString() => $"({X}, {Y})";
	}

	public struct CGSize
	{
		public CGSize(nfloat width, nfloat height) { Width = width; Height = height; }
		public CGSize(double width, double height) { Width = (nfloat)width; Height = (nfloat)height; }
		public CGSize(float width, float height) { Width = width; Height = height; }

		public nfloat Width { get; set; }
		public nfloat Height { get; set; }

		public static readonly CGSize Empty = new CGSize(0, 0);
	}

	public struct CGRect
	{
		public CGRect(nfloat x, nfloat y, nfloat width, nfloat height) { X = x; Y = y; Width = width; Height = height; }
		public CGRect(double x, double y, double width, double height) : this((nfloat)x, (nfloat)y, (nfloat)width, (nfloat)height) { }
		public CGRect(float x, float y, float width, float height) : this((nfloat)x, (nfloat)y, (nfloat)width, (nfloat)height) { }
		public CGRect(CGPoint location, CGSize size) : this(location.X, location.Y, size.Width, size.Height) { }

		public nfloat X { get; set; }
		public nfloat Y { get; set; }
		public nfloat Width { get; set; }
		public nfloat Height { get; set; }

		public nfloat Left => X;
		public nfloat Top => Y;
		public nfloat Right => X + Width;
		public nfloat Bottom => Y + Height;
		public CGPoint Location => new CGPoint(X, Y);
		public CGSize Size => new CGSize(Width, Height);
		public bool IsEmpty => Width <= 0 || Height <= 0;

		public static readonly CGRect Empty = new CGRect(0, 0, 0, 0);

		public static CGRect FromLTRB(double left, double top, double right, double bottom) =>
			new CGRect(left, top, right - left, bottom - top);

		public override string ToString() => $"({X}, {Y}, {Width}, {Height})";
	}

	public struct CGAffineTransform
	{
		public nfloat xx, yx, xy, yy, x0, y0;

		public CGAffineTransform(nfloat xx, nfloat yx, nfloat xy, nfloat yy, nfloat x0, nfloat y0)
		{
			this.xx = xx; this.yx = yx; this.xy = xy; this.yy = yy; this.x0 = x0; this.y0 = y0;
		}

		public static CGAffineTransform MakeIdentity() => new CGAffineTransform(1, 0, 0, 1, 0, 0);
		public static CGAffineTransform MakeTranslation(nfloat tx, nfloat ty) => new CGAffineTransform(1, 0, 0, 1, tx, ty);
		public static CGAffineTransform MakeScale(nfloat sx, nfloat sy) => new CGAffineTransform(sx, 0, 0, sy, 0, 0);

		public static CGAffineTransform MakeRotation(nfloat angle)
		{
			var cos = (nfloat)Math.Cos(angle);
			var sin = (nfloat)Math.Sin(angle);
			return new CGAffineTransform(cos, sin, -sin, cos, 0, 0);
		}

		public bool IsIdentity => xx == 1 && yx == 0 && xy == 0 && yy == 1 && x0 == 0 && y0 == 0;

		/// <summary>a then b: the transform that applies a to a point, then b.</summary>
		public static CGAffineTransform Multiply(CGAffineTransform a, CGAffineTransform b) =>
			new CGAffineTransform(
				a.xx * b.xx + a.yx * b.xy, a.xx * b.yx + a.yx * b.yy,
				a.xy * b.xx + a.yy * b.xy, a.xy * b.yx + a.yy * b.yy,
				a.x0 * b.xx + a.y0 * b.xy + b.x0, a.x0 * b.yx + a.y0 * b.yy + b.y0);

		public static CGAffineTransform Translate(CGAffineTransform t, nfloat tx, nfloat ty) => Multiply(MakeTranslation(tx, ty), t);
		public static CGAffineTransform Scale(CGAffineTransform t, nfloat sx, nfloat sy) => Multiply(MakeScale(sx, sy), t);
		public static CGAffineTransform Rotate(CGAffineTransform t, nfloat angle) => Multiply(MakeRotation(angle), t);

		/// <summary>The inverse; a singular transform is handed back unchanged.</summary>
		public static CGAffineTransform CGAffineTransformInvert(CGAffineTransform t)
		{
			double det = t.xx * t.yy - t.yx * t.xy;
			if (det == 0)
				return t;
			return new CGAffineTransform((nfloat)(t.yy / det), (nfloat)(-t.yx / det), (nfloat)(-t.xy / det), (nfloat)(t.xx / det),
				(nfloat)((t.xy * t.y0 - t.yy * t.x0) / det), (nfloat)((t.yx * t.x0 - t.xx * t.y0) / det));
		}

		public CGAffineTransform Invert() => CGAffineTransformInvert(this);

		public CGPoint TransformPoint(CGPoint p) =>
			new CGPoint(xx * p.X + xy * p.Y + x0, yx * p.X + yy * p.Y + y0);

		/// <summary>The bounding box of the mapped rectangle.</summary>
		public CGRect TransformRect(CGRect r)
		{
			var a = TransformPoint(new CGPoint(r.Left, r.Top));
			var b = TransformPoint(new CGPoint(r.Right, r.Top));
			var c = TransformPoint(new CGPoint(r.Right, r.Bottom));
			var d = TransformPoint(new CGPoint(r.Left, r.Bottom));
			double l = Math.Min(Math.Min(a.X, b.X), Math.Min(c.X, d.X)), t = Math.Min(Math.Min(a.Y, b.Y), Math.Min(c.Y, d.Y));
			double rr = Math.Max(Math.Max(a.X, b.X), Math.Max(c.X, d.X)), bb = Math.Max(Math.Max(a.Y, b.Y), Math.Max(c.Y, d.Y));
			return CGRect.FromLTRB(l, t, rr, bb);
		}
	}
}
