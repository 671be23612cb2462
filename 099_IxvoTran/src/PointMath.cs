using System;
using System.Collections;
using System.Drawing;
using IxvoTran.Layout;

/// <summary>
/// Defines commonly used vector functions.
/// </summary>
internal class PointMath
{
	public static PointF MidPoint(PointF p1, PointF p2)
	{			
		// Min plus half the absolute difference gives the usual average, e.g. (2,10) and (6,4)
		// give (4,7), independent of argument order.
		return new PointF(Math.Min(p1.X, p2.X) + Math.Abs(p1.X - p2.X) / 2f, 
					Math.Min(p1.Y, p2.Y) + Math.Abs(p1.Y - p2.Y) / 2f);
	}

	public static PointF OffsetPointPerpendicular(PointF p1, PointF p2, float length, bool reversed)
	{
		 // Threshold is e to the power -12, about 6.1e-6, for treating the vector as vertical.
		 float epsilon = (float) Math.Pow(Math.E, -12);
		 if (Math.Abs(p2.X - p1.X) < epsilon)
		 {
			 // Vector is parallel to OY axis - set X to match line X, and Y is near p1.Y
			 float x1 = p2.X;
			 float y1;
			 float mY1 = p2.Y - p1.Y;
			 // With reversed the point lies length along the line from p1 toward p2; otherwise
			 // length back from p2 toward p1.
			 if (reversed)
				 y1 = p1.Y + Math.Sign(mY1) * length;
			 else
				 y1 = p2.Y - Math.Sign(mY1) * length;

			 return new PointF(x1, y1);
		 }
		 else
		 {
			 float mX = p2.X - p1.X;
			 float mY = p2.Y - p1.Y;
			 float r = mY / mX;

			 float x2;
			 float y2;
			 float x;
			 float y;

			 // r equal to -1 uses length over root 2 for both offsets, with opposite signs.
			 if (Math.Abs(r + 1) < epsilon)
			 {
				 // This path is to be taken if vector defined by p1 and p2 is parallel to line y = -x
				 x = (float) Math.Sqrt(length * length / 2f);
				 y = -x;
			 }
			 else
			 {					
				 x = (float) Math.Sqrt(length * length / (r * r + 1f));
				 y = r * x;
			 }
			 if (reversed)
			 {
				 // Math.Sign(mX) picks the direction along the line, toward the other end.
				 x2 = p1.X + Math.Sign(mX) * x;
				 y2 = p1.Y + Math.Sign(mX) * y;
			 }
			 else
			 {
				 x2 = p2.X - Math.Sign(mX) * x;
				 y2 = p2.Y - Math.Sign(mX) * y;
			 }
			 return new PointF(x2, y2);
		 }
	}

	public static float Distance2D(PointF p1, PointF p2)
	{
		return (float) Math.Sqrt((double)((p2.X - p1.X) * (p2.X - p1.X) + (p2.Y - p1.Y)  * (p2.Y - p1.Y)));
	}

	public static float Distance3D(Point3D p1, Point3D p2)
	{
		return (float)Math.Sqrt((double)((p2.X - p1.X) * (p2.X - p1.X) + (p2.Y - p1.Y) * (p2.Y - p1.Y) + (p2.Z - p1.Z) * (p2.Z - p1.Z)));
	}

	public static float DistanceWithBias(PointF p1, PointF p2, float distance)
	{
		// distance is added to the squared distance before the root, not to the result; a value of
		// 16 with points 3 apart gives 5.
		return (float)Math.Sqrt((double)((p2.X - p1.X) * (p2.X - p1.X) + (p2.Y - p1.Y) * (p2.Y - p1.Y) + distance));
	}

	/// <summary>
	/// Adds middle point of first two points and inserts it in between.
	/// </summary>
	internal static ArrayList InsertMidPoint(ArrayList pointArray)
	{
		// Only exactly two points get a midpoint; other counts are returned unchanged.
		if (pointArray.Count != 2)
			return pointArray;
		if (!(pointArray[0] is PointF) || !(pointArray[1] is PointF))
			return pointArray;
		PointF point1 = (PointF)pointArray[0];
		PointF point2 = (PointF)pointArray[1];
		PointF middlePoint = PointMath.MidPoint(point1, point2);
		// Inserts in place, so the list passed in now holds three points.
		pointArray.Insert(1, middlePoint);
		return pointArray;
	}

	/// <summary>
	/// Same as the ArrayList overload, without type checks because the items are already points.
	/// </summary>
	internal static PointList InsertMidPoint(PointList pointColl)
	{
		if (pointColl.Count != 2)
			return pointColl;
		PointF point1 = pointColl[0];
		PointF point2 = pointColl[1];
		PointF middlePoint = PointMath.MidPoint(point1, point2);
		pointColl.Insert(1, middlePoint);
		return pointColl;
	}
}
