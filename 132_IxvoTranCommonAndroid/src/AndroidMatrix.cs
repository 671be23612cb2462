/*
 * Wraps an Android Matrix behind IMatrix, and the transform calls use the Pre methods, so a newly
 * added operation acts on points before the existing ones. Inverse takes its target Matrix from a
 * static pool. Only instances created by Inverse give their Matrix back to that pool on Dispose;
 * other instances dispose it.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using IxvoTran.Drawing;
using Xamarin.Forms;
using Point = Xamarin.Forms.Point;
using Rectangle = Xamarin.Forms.Rectangle;

namespace IxvoTran.Common.Android
{
	internal sealed class AndroidMatrix : IMatrix, IDisposable
	{
		private Matrix native;
		/// <summary>
		/// True only for instances made by Inverse.
		/// </summary>
		private bool cacheOnDispose = false;
		/// <summary>
		/// Matrix pool shared by all instances, filled by Dispose of pooled instances and by failed
		/// inversions, and drained by Inverse.
		/// </summary>
		private static readonly Queue<Matrix> cache = new Queue<Matrix>();
		private RectF transformBuffer;

		public AndroidMatrix()
		{
			this.native = new Matrix();
		}

		public AndroidMatrix(Matrix matrix)
		{
			this.native = matrix;
		}

		private AndroidMatrix(Matrix matrix, bool cacheOnDispose) : this(matrix)
		{
			this.cacheOnDispose = cacheOnDispose;
		}

		public void Dispose()
		{
			if (this.native == null)
				return;

			if (this.cacheOnDispose)
			{
				cache.Enqueue(this.native);
				// Clearing native makes a repeated Dispose return early, so the same Matrix is
				// never queued twice.
				this.native = null;
			}
			else
			{
				this.native.Dispose();
			}
		}

		public void Reset()
		{
			this.native.Reset();
		}

		public IMatrix Inverse()
		{
			if (this.native == null)
				return null;

			Matrix matrix = cache.Count > 0 ? cache.Dequeue() : new Matrix();
			if (matrix == null)
				matrix = new Matrix();

			try
			{
				if (this.native.Invert(matrix))
				{
					return new AndroidMatrix(matrix, true);
				}
			}
			catch
			{
				// Ignored
            }
			
			// Returns null when the matrix is singular, when Invert throws, or when this instance
			// has been disposed. On the first two paths the matrix taken from the pool is put back.
			cache.Enqueue(matrix);
			return null;
		}

		public void TransformPoints(IList<Point> points)
		{
			// Points are packed as x0, y0, x1, y1 for MapPoints, which maps them in place; Point
			// is a struct, so each mapped value is written back into the list.
			float[] buffer = new float[points.Count * 2];

			for (int i = 0; i < points.Count; i++)
			{
				buffer[2 * i] = (float)points[i].X;
				buffer[2 * i + 1] = (float)points[i].Y;
			}

			this.native.MapPoints(buffer);

			for (int i = 0; i < points.Count; i++)
			{
				Point point = points[i];
				point.X = buffer[2 * i];
				point.Y = buffer[2 * i + 1];
				points[i] = point;
			}
		}

		public Point TransformPoint(Point point)
		{
			float[] points = new float[2] { (float)point.X, (float)point.Y };

			this.native.MapPoints(points);
			point.X = points[0];
			point.Y = points[1];

			return point;
		}

		public Rectangle TransformRect(Rectangle rect)
		{
			if (this.transformBuffer == null)
				this.transformBuffer = new RectF();

			this.transformBuffer.Set((float)rect.Left, (float)rect.Top, (float)rect.Right, (float)rect.Bottom);
			// MapRect stores the axis-aligned bounds of the mapped rectangle, so under a rotation
			// the result can be larger than the input.
			this.native.MapRect(this.transformBuffer);

			return Rectangle.FromLTRB(this.transformBuffer.Left, this.transformBuffer.Top, this.transformBuffer.Right, this.transformBuffer.Bottom);
		}

		public void RotateAt(double angle)
		{
			this.native.PreRotate((float)angle);
		}

		public void RotateAt(double angle, Point point)
		{
			this.native.PreRotate((float)angle, (float)point.X, (float)point.Y);
		}

		public void Translate(double dx, double dy)
		{
			this.native.PreTranslate((float)dx, (float)dy);
		}

		public void Scale(double sx, double sy)
		{
			this.native.PreScale((float)sx, (float)sy);
		}

		public IMatrix Clone()
		{
			// The Matrix copy constructor gives an independent matrix, and the clone is not
			// pooled.
			return new AndroidMatrix(new Matrix(this.native));
		}

		public bool IsIdentity
		{
			get { return this.native.IsIdentity; }
		}

		internal Matrix Native
		{
			get { return this.native; }
		}

		public double OffsetX
		{
			get;
			set;
		}

		public double OffsetY
		{
			get;
			set;
		}
	}
}
