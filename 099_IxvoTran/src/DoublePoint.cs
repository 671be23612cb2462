using System;
using System.Linq;
using System.Drawing;
#if !MAUI
using IxvoTran.Geometry;
#endif

/// <summary>
/// Represents point.
/// </summary>
struct DoublePoint
{
	/// <summary>
	/// Get the x-coordinate of the point.
	/// </summary>
	internal double X;

	/// <summary>
	/// Get the y-coordinate of the point.
	/// </summary>
	internal double Y;

	/// <summary>
	/// Initializes point by the specified coordinates.
	/// </summary>
	/// <param name="x"></param>
	/// <param name="y"></param>
	public DoublePoint(double x, double y)
	{
		X = x;
		Y = y;
	}

	/// <summary>
	/// Converts GDI point into DoublePoint.
	/// </summary>
	/// <param name="p"></param>
	public DoublePoint(PointF p)
	{
		X = p.X;
		Y = p.Y;
	}

	/// <summary>
	/// Converts the point into a GDI+ point.
	/// </summary>
	/// <returns></returns>
	public PointF ToPointF()
	{
		// Narrowing to float can lose precision.
		return new PointF((float)X, (float)Y);
	}

	public override string ToString()
	{
		return X.ToString() + StringDecoder.Lookup(52412) + Y.ToString();
	}

	/// <summary>
	/// Euclidean distance; e.g. from (0,0) to (3,4) it is 5.
	/// </summary>
	internal double DistanceTo(double x, double y)
	{
		double dx = X - x;
		double dy = Y - y;
		return Math.Sqrt(dx * dx + dy * dy);
	}
}
