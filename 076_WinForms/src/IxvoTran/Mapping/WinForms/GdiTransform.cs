/*
 * Maps points and rectangles between world and device coordinates with a GDI+ Matrix. Forward
 * mappings convert points to PointF and apply the supplied matrix. The reverse mapping applies an
 * inverted copy of that matrix, which is built on first use and then reused.
 */
using System.Drawing;
using IxvoTran.Mapping;
using System.Drawing.Drawing2D;

namespace IxvoTran.Mapping.WinForms
{
	public class GdiTransform : IxvoTran.Mapping.ITransform
	{
		System.Drawing.Drawing2D.Matrix matrix;
		/// <summary>
		/// Null until the first DeviceToWorld call, then reused by every later call.
		/// </summary>
		System.Drawing.Drawing2D.Matrix inverseMatrix;

		public GdiTransform(System.Drawing.Drawing2D.Matrix matrix)
		{
			this.matrix = matrix;
		}

		public IxvoTran.Mapping.Point WorldToDevice (IxvoTran.Mapping.Point point)
		{
			return TransformPoint(this.matrix, point);
		}

		public IxvoTran.Mapping.Point[] WorldToDevice (IxvoTran.Mapping.Point[] points)
		{
			IxvoTran.Mapping.Point[] result = new IxvoTran.Mapping.Point[points.Length];
			PointF[] pts = ToPointFArray(points);
			this.matrix.TransformPoints(pts);
			for(int i = 0; i < pts.Length; i ++)
				result[i] = new Point(pts[i].X, pts[i].Y);
			return result;
		}

		public IxvoTran.Mapping.Rect WorldToDevice (IxvoTran.Mapping.Rect rect)
		{
			IxvoTran.Mapping.Point[] result = new IxvoTran.Mapping.Point[2];
			// Only the two corners are mapped, so under rotation the result spans those corners
			// rather than bounding all four.
			PointF[] pts = ToPointFArray(new IxvoTran.Mapping.Point[] {
				new IxvoTran.Mapping.Point(rect.XMin, rect.YMin),
				new IxvoTran.Mapping.Point(rect.XMax, rect.YMax)});
			this.matrix.TransformPoints(pts);
			for(int i = 0; i < pts.Length; i ++)
				result[i] = new Point(pts[i].X, pts[i].Y);
			return new Rect(result[0], result[1]);
		}

		public IxvoTran.Mapping.Point DeviceToWorld (IxvoTran.Mapping.Point point)
		{
			if (inverseMatrix == null)
			{
				// Clone keeps the caller's matrix unchanged, because Invert modifies the matrix in
				// place.
				inverseMatrix = matrix.Clone();
				inverseMatrix.Invert();
			}

			return TransformPoint(this.inverseMatrix, point);
		}

		IxvoTran.Mapping.Point TransformPoint(System.Drawing.Drawing2D.Matrix m, IxvoTran.Mapping.Point p)
		{
			System.Drawing.PointF[] pts = new PointF[] {ToPointF(p)};
			m.TransformPoints(pts);
			return new Point(pts[0].X, pts[0].Y);
		}

		internal static PointF[] ToPointFArray(IxvoTran.Mapping.Point[] p)
		{
			PointF[] result = new PointF[p.Length];
			for(int i = 0; i < p.Length; i ++)
				result[i] = ToPointF(p[i]);
			return result;
		}

		internal static PointF ToPointF(IxvoTran.Mapping.Point p)
		{
			// Narrowing to float can lose precision for large world coordinates.
			return new PointF((float)p.X, (float)p.Y);
		}
	}
}
