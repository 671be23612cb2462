using System;

namespace IxvoTran.Graphs
{
	/// <summary>
	/// Specifies integer coordinates of a point in the XY-plane.
	/// </summary>
	public struct Point
	{
		/// <summary>
		/// Fields are public and mutable, so a Point stored in a dictionary or list is copied, not
		/// shared.
		/// </summary>
		public int X;
		public int Y;

		/// <summary>
		/// Initializes a new instance of the <see cref="Point"/> structure.
		/// </summary>
		/// <param name="x">The x-coordinate of the point.</param>
		/// <param name="y">The y-coordinate of the point.</param>
		public Point(int x, int y)
		{
			X = x;
			Y = y;
		}

		/// <summary>
		/// Calculates distance between the current and another point along
		/// vertical and horizontal lines.
		/// </summary>
		/// <param name="p">The point to calculate distance to.</param>
		/// <returns>The manhattan distance between the points.</returns>
		public int ManhDistance(Point p)
		{
			return Math.Abs(X - p.X) + Math.Abs(Y - p.Y);
		}

		/// <summary>
		/// Determines whether the specified <see cref="Object"/> is equal to
		/// the current <see cref="Object"/>.
		/// </summary>
		/// <param name="obj">The <see cref="Object"/> to compare with the
		/// current <see cref="Object"/>.</param>
		/// <returns>
		/// True if the two <see cref="Object"/> instances evaluate to the same value; otherwise, False.
		/// </returns>
		public override bool Equals(object obj)
		{
			// The cast throws for null or for any type other than Point.
			Point p = (Point) obj;

			return X == p.X && 
				Y == p.Y;
		}

		/// <summary>
		/// Serves as a hash function.
		/// </summary>
		/// <returns>A hash code for the current <see cref="Object"/></returns>
		public override int GetHashCode()
		{
			// Distinct points can share a hash, e.g. (50, 0) and (0, 1) both give 50. Equal points
			// always hash the same.
			return X + Y * 50;
		}

		/// <summary>
		/// Returns a <see cref="String"/> representation of the current <see cref="Object"/>.
		/// </summary>
		/// <returns>A <see cref="String"/> representation of the value of the current <see cref="Object"/>.</returns>
		public override string ToString()
		{
			return X.ToString() + LocalizedStrings.GetString(21424) + Y.ToString();
		}
	}

	/// <summary>
	/// Specifies floating point coordinates of a point in the XY-plane.
	/// </summary>
	public struct PointF
	{
		public float X;
		public float Y;

		/// <summary>
		/// Initializes a new instance of the <see cref="PointF"/> structure.
		/// </summary>
		/// <param name="x">The x-coordinate of the point.</param>
		/// <param name="y">The y-coordinate of the point.</param>
		public PointF(float x, float y)
		{
			X = x;
			Y = y;
		}

		/// <summary>
		/// Determines whether the specified <see cref="Object"/> is equal to
		/// the current <see cref="Object"/>.
		/// </summary>
		/// <param name="obj">The <see cref="Object"/> to compare with the
		/// current <see cref="Object"/>.</param>
		/// <returns>
		/// True if the two <see cref="Object"/> instances evaluate to the same value; otherwise, False.
		/// </returns>
		public override bool Equals(object obj)
		{
			// The cast throws for null or for any type other than PointF.
			PointF p = (PointF) obj;

			return X == p.X && 
				Y == p.Y;
		}

		/// <summary>
		/// Serves as a hash function.
		/// </summary>
		/// <returns>A hash code for the current <see cref="Object"/></returns>
		public override int GetHashCode()
		{
			// Truncation to int maps nearby fractional points to the same hash, which Equals still
			// tells apart.
			return (int) (X + Y * 50);
		}

		/// <summary>
		/// Returns a <see cref="String"/> representation of the current <see cref="Object"/>.
		/// </summary>
		/// <returns>A <see cref="String"/> representation of the value of the current <see cref="Object"/>.</returns>
		public override string ToString()
		{
			return X.ToString() + LocalizedStrings.GetString(21430) + Y.ToString();
		}
	}

	/// <summary>
	/// Specifies double-precision floating point coordinates of a point in the
	/// XY-plane.
	/// </summary>
	public struct PointD
	{
		public double X;
		public double Y;

		public PointD(double x, double y)
		{
			X = x;
			Y = y;
		}

		/// <summary>
		/// Determines whether the specified <see cref="Object"/> is equal to
		/// the current <see cref="Object"/>.
		/// </summary>
		/// <param name="obj">The <see cref="Object"/> to compare with the
		/// current <see cref="Object"/>.</param>
		/// <returns>
		/// True if the two <see cref="Object"/> instances evaluate to the same value; otherwise, False.
		/// </returns>
		public override bool Equals(object obj)
		{
			PointD p = (PointD) obj;

			return X == p.X && 
				Y == p.Y;
		}

		/// <summary>
		/// Serves as a hash function.
		/// </summary>
		/// <returns>A hash code for the current <see cref="Object"/></returns>
		public override int GetHashCode()
		{
			// Truncation to int maps nearby fractional points to the same hash, which Equals still
			// tells apart.
			return (int) (X + Y * 50);
		}

		/// <summary>
		/// Returns a <see cref="String"/> representation of the current <see cref="Object"/>.
		/// </summary>
		/// <returns>A <see cref="String"/> representation of the value of the current <see cref="Object"/>.</returns>
		public override string ToString()
		{
			return X.ToString() + LocalizedStrings.GetString(21426) + Y.ToString();
		}
	}
}
