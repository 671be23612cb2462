/*
 * Static geometry helpers for layout code: they grow or shift rectangles, test whether two
 * segments cross, and measure point distance.
 */
using System;
using System.Windows;

namespace IxvoTran.Layout
{
	internal static class Utilities
	{
		public static Rect Inflate(Rect rect, double x, double y)
		{
			// A negative inflate is clamped so the size stops at zero: width 10 with x = -8 gives
			// x = -5 and width 0.
			if (rect.Width + 2.0f * x < 0.0f)
				x = -rect.Width / 2f;

			if (rect.Height + 2.0f * y < 0.0f) 
				y = -rect.Height / 2f;


			return new Rect(rect.X - x, rect.Y - y, rect.Width + 2.0f * x, rect.Height + 2.0f * y);
		}

		public static bool Intersect(Point p1, Point p2, Point p3, Point p4)
		{
			// The segments cross when each one's endpoints fall on opposite sides of the other's
			// line, or touch it.
			return Ccw(p1, p2, p3) * Ccw(p1, p2, p4) <= 0 &&
			 Ccw(p3, p4, p1) * Ccw(p3, p4, p2) <= 0;
		}

		public static int Ccw(Point p0, Point p1, Point p2)
		{
			double v1 = p1.X - p0.X;
			double v2 = p2.X - p0.X;
			double w1 = p1.Y - p0.Y;
			double w2 = p2.Y - p0.Y;

			// Collinear points also give -1.
			return v1 * w2 > w1 * v2 ? 1 : -1;
		}

		public static Rect Offset(Rect rect, double x, double y)
		{
			// Rect is a struct, so the caller's rectangle is left unchanged.
			rect.X += x;
			rect.Y += y;

			return rect;
		}

		public static Rect NormalizeRect(Rect rc)
		{
			return rc;
		}

		public static double Distance(this Point p1, Point p2)
		{
			double dx = p1.X - p2.X;
			double dy = p1.Y - p2.Y;
			return Math.Sqrt(dx * dx + dy * dy);
		}
	}
}
