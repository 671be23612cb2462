using System;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Graphs;

namespace IxvoTran.Diagramming
{
	internal static class FP
	{
		internal static bool Equal(double f1, double f2)
		{
			// Exact comparison, with no tolerance.
			return (f1 == f2);
		}

		internal static bool EqualEpsilon(double f1, double f2)
		{
			// A difference equal to epsilon counts as unequal. The float constant widened to
			// double is not exactly 1e-5.
			const float epsilon = 0.00001f;
			double s1 = f1 - f2;
			return s1 >= 0 ? s1 < epsilon : -s1 < epsilon;
		}
        internal static bool EqualEpsilon(Point p1, Point p2)
        {
            return EqualEpsilon(p1.X, p2.X) && EqualEpsilon(p1.Y, p2.Y);
        }
	}

	/// <summary>
	/// Defines a rectangle using double-precision floating point coordinates.
	/// </summary>
	internal struct DRect
	{
		public double Left;
		public double Top;
		public double Right;
		public double Bottom;

		/// <summary>
		/// Defines an empty rectangle.
		/// </summary>
		public static DRect Empty = new DRect();

		public override bool Equals(object obj)
		{
			return obj is DRect && this == (DRect)obj;
		}

		public override int GetHashCode()
		{
			// Rectangles equal under == hash alike. The int cast drops fractions, so nearby
			// rectangles can collide.
			return (int)(17 * Left + 41 * Right + 29 * Top + 37 * Bottom);
		}

		public override String ToString()
		{
			return Left.ToString() + " " + Top.ToString() + " " + Right.ToString() + " " + Bottom.ToString();
		}

		/// <summary>
		/// Initializes a new DRect instance.
		/// </summary>
		public DRect(double l, double t, double r, double b)
		{
			Left = l;
			Top = t;
			Right = r;
			Bottom = b;
		}

		/// <summary>
		/// Initializes a new DRect instance.
		/// </summary>
		public DRect(System.Windows.Rect r)
		{
			Left = r.Left;
			Top = r.Top;
			Right = r.Right;
			Bottom = r.Bottom;
		}

		#region Properties
		/// <summary>
		/// Gets a value indicating whether the rectangle is empty (zero width or height).
		/// </summary>
		public bool IsEmpty
		{
			// Only exactly zero width or height counts; a rectangle with Right < Left is not
			// empty.
			get { return Left == Right || Top == Bottom; }
		}
		#endregion Properties

		#region Operators
		/// <summary>
		/// Compares two DRect instances for equality.
		/// </summary>
		/// <param name="r1">First instance.</param>
		/// <param name="r2">Second instance.</param>
		/// <returns>True if the two instances have equal coordinates.</returns>
		public static bool operator == (DRect r1, DRect r2)
		{
			return
				r1.Left == r2.Left && r1.Top == r2.Top &&
				r1.Right == r2.Right && r1.Bottom == r2.Bottom;
		}

		/// <summary>
		/// Compares two DRect instances for inequality.
		/// </summary>
		/// <param name="r1">First instance.</param>
		/// <param name="r2">Second instance.</param>
		/// <returns>True if the two instances don't have equal coordinates.</returns>
		public static bool operator != (DRect r1, DRect r2)
		{
			return !(r1 == r2);
		}
		#endregion Operators

		#region Geometry

		/// <summary>
		/// Checks whether the rectangle overlaps another rectangle.
		/// </summary>
		/// <param name="r">Rectangle being intersected with.</param>
		/// <returns>True if the rectangles intersect.</returns>
		public bool IntersectsWith(DRect r)
		{
			// Uses >= and <=, so rectangles sharing only an edge do not intersect.
			return OutsideOf(r) == false && r.OutsideOf(this) == false;
		}
				
		private bool OutsideOf(DRect r)
		{
			return
				// To the left
				((Left >= r.Right) ||
				// To the right
				(Right <= r.Left) ||
				// Above
				(Top >= r.Bottom)) ||
				// Below
				(Bottom <= r.Top);
		}

		/// <summary>
		/// Creates a rectangle that is stricktly contained in the two specified rectangles.
		/// </summary>
		/// <param name="r1">Left operand to the intersection operation, usually a sheet.</param>
		/// <param name="r2">Right operand to the intersection operation, usually a shape.</param>
		/// <returns>The new rectangle.</returns>
		public static DRect Intersect(DRect r1, DRect r2)
		{
			// No overlap test: (0,0,10,10) and (20,0,30,10) give (20,0,10,10), with Left > Right.
			return new DRect(
				Math.Max(r1.Left, r2.Left),
				Math.Max(r1.Top, r2.Top),
				Math.Min(r1.Right, r2.Right),
				Math.Min(r1.Bottom, r2.Bottom));
		}

		/// <summary>
		/// Combines two rectangles to form a rectangle that contains both of the original rectangles.
		/// </summary>
		/// <param name="r1">Left operand to the union operation.</param>
		/// <param name="r2">Right operand to the union operation.</param>
		/// <returns>The new rectangle.</returns>
		public static DRect Union(DRect r1, DRect r2)
		{
			// A union with Empty also takes in the point (0,0).
			return new DRect(
				Math.Min(r1.Left, r2.Left),
				Math.Min(r1.Top, r2.Top),
				Math.Max(r1.Right, r2.Right),
				Math.Max(r1.Bottom, r2.Bottom));
		}

		/// <summary>
		/// Checks whether the rectangle contains a point.
		/// </summary>
		/// <param name="point">Point to check.</param>
		/// <returns></returns>
		internal bool Contains(DPoint point)
		{
			// Borders are inclusive, unlike IntersectsWith.
			return
				point.X >= Left && point.X <= Right &&
				point.Y >= Top && point.Y <= Bottom;
		}
		#endregion

		/// <summary>
		/// Converts the rectangle to a Rect instance.
		/// </summary>
		/// <returns></returns>
		public Rect ToRectangleF()
		{
			return new Rect(Left, Top, Right - Left, Bottom - Top);
		}

		/// <summary>
		/// Calculates the rectangle's width.
		/// </summary>
		/// <returns></returns>
		public double GetWidth()
		{
			return Right - Left;
		}

		/// <summary>
		/// Calculates the rectangle's height.
		/// </summary>
		/// <returns></returns>
		public double GetHeight()
		{
			return Bottom - Top;
		}

		/// <summary>
		/// Checks if two rectangles share a common vertical projection.
		/// </summary>
		/// <param name="r1"></param>
		/// <param name="r2"></param>
		/// <returns></returns>
		public static bool EqualV(DRect r1, DRect r2)
		{
			return (r1.Top == r2.Top && r1.Bottom == r2.Bottom);
		}

		public static bool EqualH(DRect r1, DRect r2)
		{
			return (r1.Left == r2.Left && r1.Right == r2.Right);
		}

		/// <summary>
		/// Finds the closest point on the rectangle's border to the specified point inside the rectangle.
		/// </summary>
		/// <param name="point"></param>
		/// <param name="dx"></param>
		/// <param name="dy"></param>
		/// <returns></returns>
		internal DPoint GetNearbyBorderPoint(DPoint point, out int dx, out int dy)
		{
			// Strict < makes the first side tested win ties, in the order left, right, top,
			// bottom. For rect (0,0,100,50) and point (10,40), left and bottom are both 10 away,
			// so the result is (0,40) with dx -1.
			DPoint nearbyPoint = point;
			double dist;
			double minDist = double.MaxValue;
			dx = dy = 0;

			// left
			dist = Math.Abs(Left - point.X);
			if (dist < minDist)
			{
				minDist = dist;
				dx = -1;
				dy = 0;
				nearbyPoint = new DPoint(Left, point.Y);
			}

			// right
			dist = Math.Abs(Right - point.X);
			if (dist < minDist)
			{
				minDist = dist;
				dx = 1;
				dy = 0;
				nearbyPoint = new DPoint(Right, point.Y);
			}

			// top
			dist = Math.Abs(Top - point.Y);
			if (dist < minDist)
			{
				minDist = dist;
				dx = 0;
				dy = -1;
				nearbyPoint = new DPoint(point.X, Top);
			}

			// bottom
			dist = Math.Abs(Bottom - point.Y);
			if (dist < minDist)
			{
				minDist = dist;
				dx = 0;
				dy = 1;
				nearbyPoint = new DPoint(point.X, Bottom);
			}
			return nearbyPoint;
		}

		public double Distance(DPoint point)
		{
			if (Contains(point))
				return 0;

			// Within the X span the distance is to the nearer horizontal edge; past a corner it is
			// diagonal.
			if (Left <= point.X && point.X <= Right)
				return Math.Min(Math.Abs(point.Y - Top), Math.Abs(point.Y - Bottom));

			if (Top <= point.Y && point.Y <= Bottom)
				return Math.Min(Math.Abs(point.X - Left), Math.Abs(point.X - Right));

			if (point.X <= Left && point.Y <= Top)
				return point.Distance(Left, Top);
			if (point.X >= Right && point.Y <= Top)
				return point.Distance(Right, Top);
			if (point.X <= Left && point.Y >= Bottom)
				return point.Distance(Left, Bottom);
			if (point.X >= Right && point.Y >= Bottom)
				return point.Distance(Right, Bottom);

			return 0;
		}
	}

	/// <summary>
	/// Defines a point using double-precision floating point coordinates.
	/// </summary>
	internal struct DPoint
	{
		internal double X, Y;

		public DPoint(double x, double y)
		{
			X = x;
			Y = y;
		}

		public DPoint(Point p)
		{
			X = p.X;
			Y = p.Y;
		}

		public Point ToPointF()
		{
			return new Point(X, Y);
		}

		public override string ToString()
		{
			return X.ToString() + "," + Y.ToString();
		}

		internal double Distance(double x, double y)
		{
			double dx = X - x;
			double dy = Y - y;
			return Math.Sqrt(dx * dx + dy * dy);
		}
	}

	/// <summary>
	/// Synchronizes updates of diagram node and link components.
	/// </summary>
	internal class NodeUpdateMediator
	{
		private Dictionary<DiagramNode, Vector> movedNodes;
		private Set<DiagramLink> linksToUpdate;
		private object master;
		private static NodeUpdateMediator instance;

		#region Construction
		public NodeUpdateMediator(object master)
		{
			Master = master;
		}
		#endregion Construction

		#region Methods
		public void RegisterMovedNode(DiagramNode node, Vector offset)
		{
			// Created lazily; null means no node was registered.
			if (movedNodes == null)
				movedNodes = new Dictionary<DiagramNode, Vector>();
			// Registering a node again overwrites its earlier offset.
			movedNodes[node] = offset;
		}

		public bool AlreadyMoved(DiagramNode node)
		{
			return (movedNodes != null && movedNodes.ContainsKey(node));
		}

		public void RegisterLink(DiagramLink link)
		{
			if (linksToUpdate == null)
				linksToUpdate = new Set<DiagramLink>();
			linksToUpdate.Add(link);
		}

		public void UpdateLinks()
		{
			if (linksToUpdate != null)
			{
				foreach (DiagramLink link in linksToUpdate)
				{
					DiagramNode orgNode = link.Origin;
					DiagramNode destNode = link.Destination;
					// A link is translated only when both ends moved by the same offset. A link
					// with an unattached end, or with only one end moved, is recomputed from its
					// nodes instead.
					bool move = movedNodes != null &&
						orgNode != null && destNode != null &&
						movedNodes.ContainsKey(orgNode) && movedNodes.ContainsKey(destNode) &&
						movedNodes[orgNode] == movedNodes[destNode];
					if (move)
					{
						Utilities.OffsetPointCollection(link.ControlPoints, link.ControlPoints, movedNodes[orgNode]);
						link.UpdateFromPoints();
					}
					else
					{
						link.UpdatePosFromOrgAndDest();
					}
				}
			}
		}
		#endregion

		#region Properties
		public object Master
		{
			get { return master; }
			set { master = value; }
		}

		public static NodeUpdateMediator Current
		{
			// One shared instance for all callers.
			get { return instance; }
			set { instance = value; }
		}
		#endregion
	}
}
