// Stand-in for Android.Graphics.Matrix: an affine transform (x' = a·x + c·y + e,
// y' = b·x + d·y + f). A Pre* call puts the new operation before the existing ones, a Post* call
// after them.
using System;

namespace Android.Graphics
{
	public class Matrix : Java.Lang.Object
	{
		float a = 1, b, c, d = 1, e, f;

		public Matrix()
		{
		}

		public Matrix(Matrix src)
		{
			Set(src);
		}

		public bool IsIdentity => a == 1 && b == 0 && c == 0 && d == 1 && e == 0 && f == 0;

		public void Reset() => Set(null);

		public void Set(Matrix src)
		{
			if (src == null)
			{
				a = d = 1; b = c = e = f = 0;
			}
			else
			{
				a = src.a; b = src.b; c = src.c; d = src.d; e = src.e; f = src.f;
			}
		}

		/// <summary>The six values a, b, c, d, e, f.</summary>
		public float[] Values => new[] { a, b, c, d, e, f };

		// this = this × m: m acts on points first.
		void Pre(float ma, float mb, float mc, float md, float me, float mf)
		{
			float na = a * ma + c * mb, nb = b * ma + d * mb;
			float nc = a * mc + c * md, nd = b * mc + d * md;
			float ne = a * me + c * mf + e, nf = b * me + d * mf + f;
			a = na; b = nb; c = nc; d = nd; e = ne; f = nf;
		}

		// this = m × this: m acts on points last.
		void Post(float ma, float mb, float mc, float md, float me, float mf)
		{
			float na = ma * a + mc * b, nb = mb * a + md * b;
			float nc = ma * c + mc * d, nd = mb * c + md * d;
			float ne = ma * e + mc * f + me, nf = mb * e + md * f + mf;
			a = na; b = nb; c = nc; d = nd; e = ne; f = nf;
		}

		public void PreConcat(Matrix m) => Pre(m.a, m.b, m.c, m.d, m.e, m.f);
		public void PostConcat(Matrix m) => Post(m.a, m.b, m.c, m.d, m.e, m.f);
		public void PreTranslate(float dx, float dy) => Pre(1, 0, 0, 1, dx, dy);
		public void PostTranslate(float dx, float dy) => Post(1, 0, 0, 1, dx, dy);
		public void PreScale(float sx, float sy) => Pre(sx, 0, 0, sy, 0, 0);

		public void SetScale(float sx, float sy)
		{
			Reset();
			a = sx; d = sy;
		}

		public void PreRotate(float degrees)
		{
			double r = degrees * Math.PI / 180;
			float cos = (float)Math.Cos(r), sin = (float)Math.Sin(r);
			Pre(cos, sin, -sin, cos, 0, 0);
		}

		public void PreRotate(float degrees, float px, float py)
		{
			PreTranslate(px, py);
			PreRotate(degrees);
			PreTranslate(-px, -py);
		}

		public bool Invert(Matrix inverse)
		{
			float det = a * d - b * c;
			if (det == 0 || float.IsNaN(det))
				return false;
			inverse.a = d / det;
			inverse.b = -b / det;
			inverse.c = -c / det;
			inverse.d = a / det;
			inverse.e = (c * f - d * e) / det;
			inverse.f = (b * e - a * f) / det;
			return true;
		}

		public void MapPoints(float[] pts)
		{
			for (int i = 0; i + 1 < pts.Length; i += 2)
			{
				float x = pts[i], y = pts[i + 1];
				pts[i] = a * x + c * y + e;
				pts[i + 1] = b * x + d * y + f;
			}
		}

		/// <summary>Maps the rectangle to the bounding box of its mapped corners; true when it
		/// stays a rectangle (no rotation or shear).</summary>
		public bool MapRect(RectF rect)
		{
			var pts = new[] { rect.Left, rect.Top, rect.Right, rect.Top, rect.Right, rect.Bottom, rect.Left, rect.Bottom };
			MapPoints(pts);
			rect.Set(Math.Min(Math.Min(pts[0], pts[2]), Math.Min(pts[4], pts[6])),
				Math.Min(Math.Min(pts[1], pts[3]), Math.Min(pts[5], pts[7])),
				Math.Max(Math.Max(pts[0], pts[2]), Math.Max(pts[4], pts[6])),
				Math.Max(Math.Max(pts[1], pts[3]), Math.Max(pts[5], pts[7])));
			return b == 0 && c == 0;
		}
	}
}
