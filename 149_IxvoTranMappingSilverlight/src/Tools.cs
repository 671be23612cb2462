/*
 * Tracks a drag selection by keeping the fixed start point and the latest point reported through
 * Update. GetBounds turns the two points into a box through RectFromPoints.
 */
using System;
using System.Windows;

namespace IxvoTran.Mapping.Silverlight
{
	internal class SelectionTool
	{
		private System.Windows.Point start, end;

		public SelectionTool(System.Windows.Point start)
		{
			this.start = start;
			this.end = start;
		}

		public void Update(System.Windows.Point current)
		{
			end = current;
		}

		public Rect GetBounds()
		{
			return Tools.RectFromPoints(start, end);
		}
	}

	internal static class Tools
	{
		public static IxvoTran.Mapping.Point ToPoint(System.Windows.Point point)
		{
			return new IxvoTran.Mapping.Point(point.X, point.Y);
		}

		public static Rect RectFromPoints(System.Windows.Point start, System.Windows.Point end)
		{
			// Taking min and max per axis gives the same box whichever direction the drag went,
			// including up and left.
			double left = Math.Min(start.X, end.X);
			double top = Math.Min(start.Y, end.Y);
			double right = Math.Max(start.X, end.X);
			double bottom = Math.Max(start.Y, end.Y);

			return new Rect(left, top, right, bottom);
		}
	}
}
