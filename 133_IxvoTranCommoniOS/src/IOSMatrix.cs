/*
 * Adapts a Core Graphics affine transform to the shared IMatrix interface. Translate, Scale and
 * RotateAt change the stored transform in place, while Inverse and Clone return new instances.
 * Incoming doubles are narrowed to float.
 */
using System.Collections.Generic;

using Xamarin.Forms;
using IxvoTran.Drawing;
using CoreGraphics;

namespace IxvoTran.Common.iOS
{
	public sealed class IOSMatrix : IMatrix
	{
		public IOSMatrix()
		{
			matrix = CGAffineTransform.MakeIdentity();
		}

		public IOSMatrix(CGAffineTransform matrix)
		{
			this.matrix = matrix;
		}

		public void Dispose()
		{
		}

		public void Reset()
		{
			matrix = CGAffineTransform.MakeIdentity();
		}

		public double OffsetX
		{
			get { return matrix.x0; }
			set { matrix.x0 = (float)value; }
		}

		public double OffsetY
		{
			get { return matrix.y0; }
			set { matrix.y0 = (float)value; }
		}

		public IMatrix Inverse()
		{
			return new IOSMatrix(CGAffineTransform.CGAffineTransformInvert(matrix));
		}

		public void TransformPoints(IList<Point> points)
		{
			// Writes the results back into the caller's list.
			for (int i = 0; i < points.Count; i++)
				points[i] = TransformPoint(points[i]);
		}

		public Point TransformPoint(Point point)
		{
			return matrix.TransformPoint(point.ToCGPoint()).ToPoint();
		}

		public Rectangle TransformRect(Rectangle rect)
		{
			return matrix.TransformRect(rect.ToCGRect()).ToRectangle();
		}

		public void RotateAt(double angle)
		{
			this.RotateAt(angle, Point.Zero);
		}

		/// <summary>
		/// Each CGAffineTransform call applies its step before the existing transform. A point is
		/// therefore shifted by -point, rotated, shifted back, and then mapped by the earlier
		/// matrix, which makes the rotation pivot on point.
		/// </summary>
		public void RotateAt(double angle, Point point)
		{
			matrix = CGAffineTransform.Translate(matrix, (float)point.X, (float)point.Y);
			
			matrix = CGAffineTransform.Rotate(matrix, (float)Utilities.Radians(angle));
			
			matrix = CGAffineTransform.Translate(matrix, -(float)point.X, -(float)point.Y);
		}

		public void Translate(double dx, double dy)
		{
			matrix = CGAffineTransform.Translate(matrix, (float)dx, (float)dy);
		}

		public void Scale(double sx, double sy)
		{
			matrix = CGAffineTransform.Scale(matrix, (float)sx, (float)sy);
		}

		public CGAffineTransform GetAffineTransform()
		{
			return matrix;
		}

		public bool IsIdentity
		{
			get { return matrix.IsIdentity; }
		}

		public IMatrix Clone()
		{
			return new IOSMatrix(matrix);
		}

		private CGAffineTransform matrix;
	}
}
