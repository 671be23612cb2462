using Microsoft.Maui.Graphics;
using System;
using System.Collections.Generic;
using System.Numerics;

namespace IxvoTran.Drawing
{
	/// <summary>
	/// Represents a matrix implementation for MAUI.
	/// </summary>
#if XAMARIN
	// The Xamarin.Forms flavour of the diagram model computes with this matrix (beside the platform's
	// IMatrix, which it does not implement).
	public sealed class MauiMatrix : IDisposable
#else
	public sealed class MauiMatrix : IMatrix, IDisposable
#endif
	{
		/// <summary>
		/// The System.Numerics row-vector convention applies: a point is transformed as p * m, and
		/// M31 and M32 hold the translation.
		/// </summary>
		private Matrix3x2 m;

		/// <summary>
		/// Initializes a new instance of the <see cref="MauiMatrix"/> class.
		/// </summary>
		public MauiMatrix()
		{
			m = Matrix3x2.Identity;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MauiMatrix"/> with the specified <see cref="Matrix3x2"/>.
		/// </summary>
		/// <param name="matrix">The <see cref="Matrix3x2"/> that represents the geometric transformation of this <see cref="MauiMatrix"/>.</param>
		public MauiMatrix(Matrix3x2 matrix)
		{
			m = matrix;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MauiMatrix"/> with the specified elements.
		/// </summary>
		/// <param name="m11">The value in the first row and first column of the new <see cref="MauiMatrix"/>.</param>
		/// <param name="m12">The value in the first row and second column of the new <see cref="MauiMatrix"/>.</param>
		/// <param name="m21">The value in the second row and first column of the new <see cref="MauiMatrix"/>.</param>
		/// <param name="m22">The value in the second row and second column of the new <see cref="MauiMatrix"/>.</param>
		/// <param name="m31">The value in the third row and first column of the new <see cref="MauiMatrix"/>.</param>
		/// <param name="m32">The value in the third row and second column of the new <see cref="MauiMatrix"/>.</param>
		public MauiMatrix(float m11, float m12, float m21, float m22, float m31, float m32)
		{
			m = new Matrix3x2(m11, m12, m21, m22, m31, m32);
		}

		/// <summary>
		/// Releases all resources used by this <see cref="IMatrix"/> object.
		/// </summary>
		public void Dispose()
		{
		}

		/// <summary>
		/// Resets this matrix to identity.
		/// </summary>
		public void Reset()
		{
			m = Matrix3x2.Identity;
		}

		/// <summary>
		/// Gets the x translation value (the dx value, or the element in the third row and first column) of this matrix.
		/// </summary>
		public double OffsetX
		{
			get { return m.M31; }
			// The value is narrowed to float, so large or very precise doubles lose precision.
			set { m.M31 = (float)value; }
		}

		/// <summary>
		/// Gets the y translation value (the dy value, or the element in the third row and second column) of this matrix.
		/// </summary>
		public double OffsetY
		{
			get { return m.M32; }
			set { m.M32 = (float)value; }
		}

		/// <summary>
		/// Gets a new <see cref="MauiMatrix"/> that is inverted from this <see cref="MauiMatrix"/>.
		/// </summary>
#if XAMARIN
		public MauiMatrix Inverse()
#else
		public IMatrix Inverse()
#endif
		{
			Matrix3x2 invM = Matrix3x2.Identity;
			// A singular matrix (for example, one with zero scale) has no inverse; null is
			// returned then, as callers such as Utilities.DeviceToDoc expect.
			if (!Matrix3x2.Invert(m, out invM))
				return null;
			return new MauiMatrix(invM);
		}

		/// <summary>
		/// Applies the geometric transformation represented by this <see cref="MauiMatrix"/> to a specified array of 2-D points.
		/// </summary>
		/// <param name="points">An array of <see cref="Point"/> structures that represents the points to transform.</param>
		public void TransformPoints(IList<Point> points)
		{
			for (int i = 0; i < points.Count; i++)
				points[i] = TransformPoint(points[i]);
		}

		/// <summary>
		/// Applies the geometric transformation represented by this <see cref="MauiMatrix"/> to a specfied <see cref="Point"/>.
		/// </summary>
		/// <param name="point">The <see cref="Point"/> to transform.</param>
		/// <returns>The transformed <see cref="Point"/>.</returns>
		public Point TransformPoint(Point point)
		{
			var p = point.GetPointF();
			p = p.TransformBy(m);
			return p.ToMauiPoint();
		}

		/// <summary>
		/// Gets a new rectangle that bounds a specified rectangle after the plane under the specified
		/// rectangle has undergone the geometric transformation represented by this <see cref="MauiMatrix"/>.
		/// </summary>
		/// <param name="rect">The rectangle to transform.</param>
		/// <returns>A new rectangle that bounds the retangle that represents the path after the geometric transformation represented by this <see cref="MauiMatrix"/> has been applied to it.</returns>
		public Rect TransformRect(Rect rect)
		{
			var p1 = rect.Location.GetPointF();
			var p2 = new Microsoft.Maui.Graphics.PointF((float)rect.Right, (float)rect.Bottom);
			var p3 = new Microsoft.Maui.Graphics.PointF((float)rect.Right, (float)rect.Top).TransformBy(m);
			var p4 = new Microsoft.Maui.Graphics.PointF((float)rect.Left, (float)rect.Bottom).TransformBy(m);

			p1 = p1.TransformBy(m);
			p2 = p2.TransformBy(m);

			// All four corners are mapped and bounded, so rotation, shear and flips are covered.
			return Rect.FromLTRB(Math.Min(Math.Min(p1.X, p2.X), Math.Min(p3.X, p4.X)), Math.Min(Math.Min(p1.Y, p2.Y), Math.Min(p3.Y, p4.Y)),
				Math.Max(Math.Max(p1.X, p2.X), Math.Max(p3.X, p4.X)), Math.Max(Math.Max(p1.Y, p2.Y), Math.Max(p3.Y, p4.Y)));
		}

		/// <summary>
		/// Applies a clockwise rotation about the origin to this <see cref="MauiMatrix"/>, prepending the rotation.
		/// </summary>
		/// <param name="angle">The angle of the rotation, in degrees.</param>
		public void RotateAt(double angle)
		{
			var r = Matrix3x2.CreateRotation((float)Utilities.Radians(angle));
			// r * m applies r to points before m does, which is what prepending means in the
			// row-vector convention.
			m = r * m;
		}

		/// <summary>
		/// Applies a clockwise rotation about the specified point to this <see cref="MauiMatrix"/>, prepending the rotation.
		/// </summary>
		/// <param name="angle">The angle of the rotation, in degrees.</param>
		/// <param name="point">The point at the center of the rotation.</param>
		public void RotateAt(double angle, Point point)
		{
			// pre-translate
			m = Matrix3x2.CreateTranslation((float)point.X, (float)point.Y) * m;

			// rotate
			m = Matrix3x2.CreateRotation((float)Utilities.Radians(angle)) * m;

			// post-translate
			m = Matrix3x2.CreateTranslation((float)-point.X, (float)-point.Y) * m;
		}

		/// <summary>
		/// Prepends the specified translation to this <see cref="MauiMatrix"/>.
		/// </summary>
		/// <param name="dx">The x value by which to translate this <see cref="MauiMatrix"/>.</param>
		/// <param name="dy">The y value by which to translate this <see cref="MauiMatrix"/>.</param>
		public void Translate(double dx, double dy)
		{
			var t = Matrix3x2.CreateTranslation((float)dx, (float)dy);
			// Prepended, so the translation happens in the local space before the existing
			// transform.
			m = t * m;
		}

		/// <summary>
		/// Prepends the specified scale vector (sx and sy) to this <see cref="MauiMatrix"/>.
		/// </summary>
		/// <param name="sx">The value by which to scale this <see cref="MauiMatrix"/> in the x-axis direction.</param>
		/// <param name="sy">The value by which to scale this <see cref="MauiMatrix"/> in the y-axis direction.</param>
		public void Scale(double sx, double sy)
		{
			var s = Matrix3x2.CreateScale((float)sx, (float)sy);
			m = s * m;
		}

		/// <summary>
		/// Prepends the specified shear vector (shx and shy) to this <see cref="MauiMatrix"/>.
		/// </summary>
		/// <param name="sx">The horizontal shear factor.</param>
		/// <param name="sy">The vertical shear factor.</param>
		public void Shear(double sx, double sy)
		{
			// A plain shear: sx shifts x by sx*y (M21) and sy shifts y by sy*x (M12).
			var sh = new Matrix3x2(1, (float)sy, (float)sx, 1, 0, 0);
			m = sh * m;
		}

		/// <summary>
		/// Multiplies this <see cref="MauiMatrix"/> by the specified <see cref="MauiMatrix"/> in the specified order.
		/// </summary>
		/// <param name="m">The <see cref="MauiMatrix"/> by which to multiply this <see cref="MauiMatrix"/>.</param>
		/// <param name="order">A <see cref="MatrixOrder"/> that specifies in which order to multiply the two matrices.</param>
#if XAMARIN
		public void Multiply(MauiMatrix m, MatrixOrder order)
#else
		public void Multiply(IMatrix m, MatrixOrder order)
#endif
		{
			// Throws InvalidCastException if the argument is an IMatrix of another type.
			var mm = (MauiMatrix)m;

			if (order == MatrixOrder.Prepend)
				this.m = mm.m * this.m;
			else
				this.m *= mm.m;
		}

		/// <summary>
		/// Gets the <see cref="Matrix3x2"/> that represents the geometric transformation of this <see cref="MauiMatrix"/>.
		/// </summary>
		public Matrix3x2 GetMatrix3x2()
		{
			return m;
		}

		/// <summary>
		/// Gets a value that indicates whether this <see cref="MauiMatrix"/> is the identity matrix.
		/// </summary>
		public bool IsIdentity
		{
			get { return m.IsIdentity; }
		}

		/// <summary>
		/// Creates an exact copy of this <see cref="MauiMatrix"/>.
		/// </summary>
		/// <returns>The <see cref="MauiMatrix"/> this method creates, cast as an object.</returns>
#if XAMARIN
		public MauiMatrix Clone()
#else
		public IMatrix Clone()
#endif
		{
			return new MauiMatrix(m);
		}

		/// <summary>
		/// Gets an array of floating-point values that represents the elements of this <see cref="MauiMatrix"/>.
		/// </summary>
		public float[] Elements
		{
			get
			{
				// Row-major order: M11, M12, M21, M22, then the translation values M31 and M32.
				return new float[] { m.M11, m.M12, m.M21, m.M22, m.M31, m.M32 };
			}
		}
	}
}
