using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace IxvoTran.Drawing
{
	/// <summary>
	/// Describes transformation matrix.
	/// </summary>
	public interface IMatrix : IDisposable
	{
		/// <summary>
		/// Gets whether this is an identity matrix.
		/// </summary>
		bool IsIdentity { get; }

		/// <summary>
		/// Gets the translation offset in x direction.
		/// </summary>
		double OffsetX { get; }

		/// <summary>
		/// Gets the translation offset in y direction.
		/// </summary>
		double OffsetY { get; }

		/// <summary>
		/// Creates a clone of this matrix.
		/// </summary>
		IMatrix Clone();

		/// <summary>
		/// Resets this matrix to identity matrix.
		/// </summary>
		void Reset();

		/// <summary>
		/// Creates an inverse of this matrix.
		/// </summary>
		IMatrix Inverse();
		
		/// <summary>
		/// Applies this matrix to an array of points.
		/// </summary>
		void TransformPoints(IList<Point> points);

		/// <summary>
		/// Applies this matrix to a point.
		/// </summary>
		Point TransformPoint(Point point);

		/// <summary>
		/// Applies this matrix to a rectangle.
		/// </summary>
		Rectangle TransformRect(Rectangle rect);

		/// <summary>
		/// Applies a clockwise rotation to this matrix, around the point (0, 0)
		/// in the x-y plane.
		/// </summary>
		void RotateAt(double angle);

		/// <summary>
		/// Applies a clockwise rotation to this matrix, around a specified point.
		/// </summary>
		void RotateAt(double angle, Point point);

		/// <summary>
		/// Applies a translation to this matrix.
		/// </summary>
		void Translate(double dx, double dy);

		/// <summary>
		/// Applies a scaling to this matrix.
		/// </summary>
		void Scale(double sx, double sy);
	}
}
