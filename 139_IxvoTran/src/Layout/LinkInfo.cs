/*
 * Holds a link with a flag and per-axis index limits for its points, and finds a link point inside
 * a rectangle. The constructor reads the first two and last two points, so the link needs at least
 * two.
 */
using System.Windows;
using IxvoTran.Diagramming;
using IxvoTran.Graphs;

namespace IxvoTran.Layout
{
	internal class LinkInfo
	{
		public ILink _link;
		public string _flag;

		public int xFirst;
		public int yFirst;
		public int xLast;
		public int yLast;

		public LinkInfo()
		{
		}

		public LinkInfo(ILink link, string flag)
		{
			_link = link;
			_flag = flag;

			int length = link.Points.Count;
			xFirst = 0;
			yFirst = 0;
			xLast = length;
			yLast = length;

			// xFirst becomes 1 when the first segment changes X, and xLast becomes length - 1 when
			// the last segment does. For points (0,0), (10,0), (10,5): xFirst is 1, yFirst 0,
			// xLast 3, yLast 2.
			if (_link.Points[0].X != _link.Points[1].X)
				xFirst = 1;
			if (_link.Points[0].Y != _link.Points[1].Y)
				yFirst = 1;

			if (_link.Points[_link.Points.Count - 1].X != _link.Points[_link.Points.Count - 2].X)
				xLast = length - 1;
			if (_link.Points[_link.Points.Count - 1].Y != _link.Points[_link.Points.Count - 2].Y)
				yLast = length - 1;
		}

		/// <summary>
		/// Checks the inner points in order, then the last point, then the first. Returns the X or
		/// Y of the first point inside rect (any flag other than "X" gives Y), or 0 when none is
		/// inside.
		/// </summary>
		public double GetDisplacement(Rect rect, string flag)
		{
			Point point;
			for (int j=1;j<_link.Points.Count-1; j++)
			{
				point = _link.Points[j];
				if (RectangleOperations.ContainsPointF(rect, point))
				{
					if (flag == "X")
						return point.X;
					else
						return point.Y;
				}
			}

			point = _link.Points[_link.Points.Count - 1];
			if (RectangleOperations.ContainsPointF(rect, point))
			{
				if (flag == "X")
					return point.X;
				else
					return point.Y;
			}

			point = _link.Points[0];
			if (RectangleOperations.ContainsPointF(rect, point))
			{
				if (flag == "X")
					return point.X;
				else
					return point.Y;
			}

			return 0;
		}
	}
}
