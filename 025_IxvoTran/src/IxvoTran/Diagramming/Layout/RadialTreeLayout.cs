/*
 * Lays out a tree as nested radial fans: each parent's children are placed on rays around the
 * parent's center, and the links from the parent can then be bent around subtrees in their way.
 * Layout builds a TreeStructure, then ComputeLevels recurses post-order, so every child that has
 * children of its own is arranged before it is moved as a block onto its ray. Positions live in
 * the TreeNode bounds and are copied onto the graph nodes only in the final traversal. Both ray
 * placement and link bending rely on PassLine, which records where a line crosses a circular
 * obstacle as a signed distance interval in a LineCollisionVerifier.
 */
using IxvoTran.Geometry2D;
using IxvoTran.Graphs;
using System;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Diagramming;
using Convert = IxvoTran.Geometry2D.Convert;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Represents the radial tree layout algorithm.
	/// </summary>
	[GraphLayoutAlgorithm(LayoutAlgorithmCategory.Hierarchical)]
	class RadialTreeLayout : GraphLayoutAlgorithm
	{
		/// <summary>
		/// Layout options for ComputeLevels, which reads level spacing, node spacing and the
		/// disposition and bending switches from them.
		/// </summary>
		private GraphLayout properties;
		/// <summary>
		/// Working tree rebuilt on each Layout call; PreviousBounds and Move traverse it.
		/// </summary>
		private TreeStructure tree;

		#region Interface GraphLayoutAlgorithm

		/// <summary>
		/// Executes the layout algorithm on an instance of <see cref="LayoutGraph"/>.
		/// </summary>
		/// <param name="graph">The graph that should be layouted by the algorithm.</param>
		/// <returns>True if the layout was successful, false otherwise.</returns>
		public bool Layout(LayoutGraph graph, GraphLayout properties)
		{
			return Layout(graph, properties, null);
		}

		/// <summary>
		/// Executes the layout algorithm on an instance of <see cref="LayoutGraph"/>.
		/// </summary>
		/// <param name="graph">The graph that should be layouted by the algorithm.</param>
		/// <param name="progress">Invoked before each phase in the layout procedure.</param>
		/// <returns>True if the layout was successful, false otherwise.</returns>
		public bool Layout(LayoutGraph graph, GraphLayout properties, LayoutProgressEventHandler progress)
		{
			// Must be set before ComputeLevels runs, since ComputeLevels reads it.
			this.properties = properties;
			tree = new TreeStructure(properties.Balance, properties.BalanceFunction);
			if (!tree.Build(graph, false, false, false))
				return false;

			var root = tree.Root;

			if (ComputeLevels(root))
			{
				// SetNodePosition copies each TreeNode's computed bounds onto its graph node;
				// until then only the TreeNode bounds have moved.
				tree.Traverse(tree.Root, new TreeNodeCustomData(new TreeTraversalOperation(SetNodePosition)));
				return true;
			}
			else return false;
		}

		#endregion

		/// <summary>
		/// Origin stays put and only its descendants move, so arranging children with children
		/// first makes their combined bounds final before they are shifted here.
		/// </summary>
		private bool ComputeLevels(TreeNode origin)
		{
			foreach (var n in origin.Children)
			{
				if (n.Children.Count > 0)
					ComputeLevels(n);
			}

			// Squaring keeps the center, e.g. a 40x20 rect at (0,0) becomes (0,-10,40,40), still
			// centered at (20,10).
			var bounds = EnsureSquare(origin.Bounds);
			var center = RectCenter(bounds);

			// Keys are angles in degrees, so the placement loop visits children in increasing
			// angle.
			var sorting = new SortedList<double, TreeNode>();
			if (properties.HonorInitialNodeDisposition)
			{
				for (int i = 0; i < origin.Children.Count; i++)
				{
					var child = origin.Children[i];

					var childCenter = PreviousCenter(child);
					// The first in-link is taken as the link to the parent; its endpoint on the
					// origin's side gives the direction the child currently lies in.
					var childLink = child.Node.InLinks[0];
					var sp = childLink.Origin == origin.Node ?
						childLink.Points.First :
						childLink.Points.Last;

					double dx = sp.X - center.X;
					double dy = sp.Y - center.Y;

					double angle = 0, radius = 0;
					Convert.CartesianToPolar(center, new Point(center.X + dx, center.Y + dy), ref angle, ref radius);

					// If that endpoint sits on the center the angle is undefined, so the child's
					// current subtree center is used instead.
					if (radius == 0)
						Convert.CartesianToPolar(center, childCenter, ref angle, ref radius);

					if (angle < 0)
						angle += 360;
					while (angle > 360)
						angle -= 360;

					// SortedList keys must be unique, so equal angles are nudged by 0.71 degrees,
					// wrapping past 360, until free.
					while (sorting.ContainsKey(angle))
					{
						angle += 0.71f;
						if (angle > 360)
							angle -= 360;
					}

					sorting[angle] = child;
				}
			}
			else
			{
				if (origin.Children.Count > 0)
				{
					double initial = 0;
					// Even spread from 0, e.g. three children at 0, 120 and 240 degrees.
					double delta = 360f / origin.Children.Count;
					for (int i = 0; i < origin.Children.Count; i++)
					{
						sorting.Add(initial, origin.Children[i]);
						initial += delta;
					}
				}
			}

			var p = center;

			if (sorting.Count > 0)
			{
				// Squares around children already placed in this call, each with half-side equal
				// to that child's subtree circle radius.
				var occupied = new List<Rect>();
				for (int i = 0; i < sorting.Keys.Count; i++)
				{
					var angle = sorting.Keys[i];
					var child = sorting[angle];
					var childSize = SubtreeCircleSize(child);
					// Base distance from the center, e.g. parent radius 20, LevelDistance 30 and
					// child radius 15 give 65.
					var offset = LargerCircleSize(origin) + properties.LevelDistance + childSize;
					// A point 1 unit along the ray; only its direction matters, since PassLine
					// works on the whole line with signed distances.
					var port = Convert.PolarToCartesian(p, angle, 1);

					var verifier = new LineCollisionVerifier();

					foreach (var r in occupied)
					{
						var test = r;
						// Growing each square by the new child's radius plus NodeDistance turns
						// "circles come too close" into "the child's center lies on the recorded
						// interval of the ray".
						test.Inflate(childSize + properties.NodeDistance, childSize + properties.NodeDistance);
						PassLine(test, p, port, verifier);
					}

					// A base distance inside a blocked interval is pushed to that interval's far
					// end; otherwise it is kept.
					offset = verifier.Optimize(offset);
					
					var newChildCenter = Convert.PolarToCartesian(p, angle, offset);
					var previousChildCenter = PreviousCenter(child);

					double dx = 0;
					double dy = 0;

					dx = newChildCenter.X - previousChildCenter.X;
					dy = newChildCenter.Y - previousChildCenter.Y;

					// Shifts the whole subtree so the center of its combined bounds lands on the
					// ray point; link points the traversal visits move with it.
					Move(child, dx, dy);

					occupied.Add(new Rect(
						newChildCenter.X - childSize,
						newChildCenter.Y - childSize,
						2 * childSize,
						2 * childSize));
				}

				if (properties.BendLinks)
				{
					foreach (var child in origin.Children)
					{
						var childLink = child.Node.InLinks[0];
						TreeNode source = origin;
						TreeNode target = child;
						// Source and target follow the link's direction, so routed points run from
						// the link's origin to its destination.
						if (origin.Node == childLink.Destination)
						{
							source = child;
							target = origin;
						}

						var ac = source.Center;
						var bc = target.Center;

						double theta = 0, r = 0;
						Convert.CartesianToPolar(ac, bc, ref theta, ref r);
						
						theta = FitAngleInRange(theta);

						// Each end is pulled back by its node's circumradius; ac is trimmed first
						// and bc is then measured from the trimmed ac, both on the same line.
						ac = EnlargeSegment(bc, ac, -1 * LargerCircleSize(source));
						bc = EnlargeSegment(ac, bc, -1 * LargerCircleSize(target));

						// Half the node spacing is the clearance kept around obstacles.
						var distance = properties.NodeDistance / 2;

						var verifier = new LineCollisionVerifier();
						var pMap = new Dictionary<Point, Point>(); // map from {T1, T2} to obstacle center
						var pMapExact = new Dictionary<Point, Point>(); // same as above, for obstacles hit only within the node distance margin

						// Obstacles are origin's descendants only; origin is not in the list, and
						// source and target are skipped below.
						var sorted = GetTreeNodes(origin);
						foreach (var node in sorted)
						{
							if (node != source && node != target)
							{
								// A square circumscribing the subtree bounds, so PassLine tests
								// against the circle of the subtree's circumradius.
								var rect = CollisionShape(PreviousBounds(node));
								var pass = PassLine(rect, ac, bc, verifier);

								if (pass != null)
								{
									pMap[pass.Value] = RectCenter(rect);
								}
								else
								{
									// A line that misses the circle but passes within the
									// clearance is recorded separately; the verifier receives both
									// kinds of interval.
									rect.Inflate(distance, distance);
									pass = PassLine(rect, ac, bc, verifier);

									if (pass != null)
									{
										pMapExact[pass.Value] = RectCenter(rect);
									}
								}
							}
						}

						childLink.Points.Clear();

						if (0 == childLink.Points.Count)
							childLink.Points.Add(ac);

						// After ac, points come in threes ending on an anchor; the points 1 unit
						// off each anchor keep the stretches between detours straight.
						childLink.Points.Add(EnlargeSegment(bc, ac, -1));

						var from = 0.0;
						var to = Math.Sqrt(Math.Pow(ac.X - bc.X, 2) + Math.Pow(ac.Y - bc.Y, 2));
						// Only intervals lying wholly between the trimmed ends get a detour; an
						// obstacle reaching behind ac or past bc gets none.
						var visible = verifier.GetPairs(from, to);

						// The verifier keeps intervals sorted, so detours are added from ac toward
						// bc.
						for (int i = 0; i < visible.Length; i += 2)
						{
							var t1 = visible[i];
							var t2 = visible[i + 1];
							Point obstacle;
							// Lookup needs the exact interval PassLine returned; an interval
							// merged with another in the verifier no longer matches and produces
							// no detour.
							if (pMap.TryGetValue(new Point(t1, t2), out obstacle))
							{
								var p1 = Convert.PolarToCartesian(ac, theta, t1);
								var p2 = Convert.PolarToCartesian(ac, theta, t2);
								var p3 = Convert.PolarToCartesian(ac, theta, (t1 + t2) / 2);

								double R = Distance(p1, obstacle);
								double lambda = 0, angle = 0;
								Convert.CartesianToPolar(obstacle, p3, ref angle, ref lambda);
								// For R 10, chord midpoint 6 from the center and clearance 4, r2 =
								// 6/10*4 = 2.4, so the apex p4 sits 12.4 from the center.
								double r2 = lambda / R * distance;
								lambda = R + r2;
								var p4 = Convert.PolarToCartesian(obstacle, angle, lambda);
								// Widens the chord to where the line meets a circle of radius
								// R+r2: half-chord sqrt(12.4²-6²) ≈ 10.85 versus 8 now, so extra ≈
								// 2.85 on each side.
								var extra = Math.Sqrt(Math.Pow(R + r2, 2) - Math.Pow(Distance(p3, obstacle), 2)) - Math.Abs(t1 - t2) / 2;

								t1 -= extra;
								t2 += extra;
								p1 = Convert.PolarToCartesian(ac, theta, t1);
								p2 = Convert.PolarToCartesian(ac, theta, t2);

								// A point 1 unit before p1 on the ac side, then p1; each curve
								// leg, p1 to p4 and p4 to p2, adds its two inner points.
								childLink.Points.Add(EnlargeSegment(bc, p1, 1));
								childLink.Points.Add(p1);

								var curves = MidCurvePoints(obstacle, p1, p4);
								childLink.Points.Add(curves[1]);
								childLink.Points.Add(curves[2]);

								childLink.Points.Add(p4);

								curves = MidCurvePoints(obstacle, p4, p2);
								childLink.Points.Add(curves[1]);
								childLink.Points.Add(curves[2]);

								childLink.Points.Add(p2);
								childLink.Points.Add(EnlargeSegment(ac, p2, 1));
							}
							else if (pMapExact.TryGetValue(new Point(t1, t2), out obstacle))
							{
								var p1 = Convert.PolarToCartesian(ac, theta, t1);
								var p2 = Convert.PolarToCartesian(ac, theta, t2);
								var p3 = Convert.PolarToCartesian(ac, theta, (t1 + t2) / 2);

								var r1 = Distance(p1, obstacle);

								double r0 = 0, lambda = 0;
								Convert.CartesianToPolar(obstacle, p3, ref lambda, ref r0);
								// The line only grazes the clearance ring, so the apex goes on
								// that ring toward the chord midpoint and the chord is not
								// widened.
								var p4 = Convert.PolarToCartesian(obstacle, lambda, r1);

								childLink.Points.Add(EnlargeSegment(bc, p1, 1));
								childLink.Points.Add(p1);

								var curves = MidCurvePoints(obstacle, p1, p4);
								childLink.Points.Add(curves[1]);
								childLink.Points.Add(curves[2]);

								childLink.Points.Add(p4);

								curves = MidCurvePoints(obstacle, p4, p2);
								childLink.Points.Add(curves[1]);
								childLink.Points.Add(curves[2]);

								childLink.Points.Add(p2);
								childLink.Points.Add(EnlargeSegment(ac, p2, 1));
							}
						}

						childLink.Points.Add(EnlargeSegment(ac, bc, -1));
						childLink.Points.Add(bc);

						childLink.IsModified = true;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Descendants in pre-order; the root itself is not included.
		/// </summary>
		private List<TreeNode> GetTreeNodes(TreeNode root)
		{
			var list = new List<TreeNode>();
			CollectTreeNodes(root, list);
			return list;
		}

		private void CollectTreeNodes(TreeNode root, List<TreeNode> list)
		{
			foreach (var child in root.Children)
			{
				list.Add(child);
				CollectTreeNodes(child, list);
			}
		}

		/// <summary>
		/// Union of the bounds of every node the traversal from node visits, read back from the
		/// slot MeasureBounds fills.
		/// </summary>
		private Rect PreviousBounds(TreeNode node)
		{
			var data = new TreeNodeCustomData(MeasureBounds);
			tree.Traverse(node, data);
			var bounds = (Rect)data.GetData(_bounds);
			return bounds;
		}

		/// <summary>
		/// Square centered on the rect with half-side equal to its circumradius, e.g. 60x80 gives
		/// 100x100.
		/// </summary>
		private Rect CollisionShape(Rect bounds)
		{
			var radius = LargerCircleSize(bounds);
			return new Rect(
				bounds.X + bounds.Width / 2 - radius,
				bounds.Y + bounds.Height / 2 - radius,
				2 * radius,
				2 * radius);
		}

		private void Move(TreeNode node, double dx, double dy)
		{
			// Both callbacks read the same shift, so node bounds and link points move together.
			var data = new TreeNodeCustomData(Translate, TranslateLink);
			data.SetData(_dx, dx);
			data.SetData(_dy, dy);
			tree.Traverse(node, data);
		}

		private void Translate(TreeNode node, TreeNodeCustomData data)
		{
			double dx = (double)data.GetData(_dx);
			double dy = (double)data.GetData(_dy);
			var temp = node.Bounds;
			temp.Offset(dx, dy);
			node.Bounds = temp;
		}

		private void TranslateLink(TreeLink link, TreeNodeCustomData data)
		{
			double dx = (double)data.GetData(_dx);
			double dy = (double)data.GetData(_dy);
			for (int i = 0; i < link.Points.Count; i++)
			{
				var temp = link.Points[i];
				temp.X += dx;
				temp.Y += dy;
				link.Points[i] = temp;
			}
		}

		/// <summary>
		/// Object identities serve only as slot keys for TreeNodeCustomData.
		/// </summary>
		private readonly object _bounds = new object();
		private readonly object _dx = new object();
		private readonly object _dy = new object();

		private void MeasureBounds(TreeNode node, TreeNodeCustomData data)
		{
			var current = data.GetData(_bounds);
			Rect bounds;
			// Null means no node has been visited yet, so the first node seeds the union.
			if (current == null)
				bounds = node.Bounds;
			else
				bounds = Rect.Union((Rect)current, node.Bounds);

			data.SetData(_bounds, bounds);
		}

		private Point PreviousCenter(TreeNode node)
		{
			return RectCenter(PreviousBounds(node));
		}

		private Rect EnsureSquare(Rect rect)
		{
			if (rect.Width < rect.Height)
				return new Rect(rect.X + rect.Width / 2 - rect.Height / 2, rect.Y, rect.Height, rect.Height);
			else
				return new Rect(rect.X, rect.Y + rect.Height / 2 - rect.Width / 2, rect.Width, rect.Width);
		}

		/// <summary>
		/// Intersections toward p2 keep positive distances and those behind p1 become negative:
		/// with p1 at the origin, p2 along +x and a circle of radius 5 at (10,0) the result is
		/// (5,15), and at (-10,0) it is (-15,-5). Null means the line misses.
		/// </summary>
		Point? PassLine(Rect bounds, Point p1, Point p2, LineCollisionVerifier verifier)
		{
			double t = 0, r = 0;
			Convert.CartesianToPolar(p1, p2, ref t, ref r);
			t = FitAngleInRange(t);

			Point ip1 = new Point(), ip2 = new Point();
			IntersectSegmentWithRect(bounds, p1, p2, ref ip1, ref ip2);

			// NaN comes from the square root of a negative discriminant, meaning no intersection.
			if (double.IsNaN(ip1.X) || double.IsNaN(ip1.Y) ||
				double.IsNaN(ip2.X) || double.IsNaN(ip2.Y))
				return null;

			double theta1 = 0, r1 = 0;
			double theta2 = 0, r2 = 0;
			Convert.CartesianToPolar(p1, ip1, ref theta1, ref r1);
			Convert.CartesianToPolar(p1, ip2, ref theta2, ref r2);

			theta1 = FitAngleInRange(theta1);
			theta2 = FitAngleInRange(theta2);

			if (Math.Abs(theta1 - t) > 0.001) r1 = -r1;
			if (Math.Abs(theta2 - t) > 0.001) r2 = -r2;

			var from = Math.Min(r1, r2);
			var to = Math.Max(r1, r2);
			verifier.Add(from, to);

			return new Point(from, to);
		}

		private static double Distance(Point a, Point b)
		{
			return Math.Sqrt(Math.Pow(a.X - b.X, 2) + Math.Pow(a.Y - b.Y, 2));
		}

		/// <summary>
		/// Moves destination along the ray from origin by distance: positive extends, negative
		/// pulls back. The polar call fills the angle into r and the radius into theta. Example:
		/// origin (0,0), destination (10,0), distance -1 gives (9,0).
		/// </summary>
		private static Point EnlargeSegment(Point origin, Point destination, double distance)
		{
			double r = 0, theta = 0;
			Convert.CartesianToPolar(origin, destination, ref r, ref theta);
			theta += distance;
			Point p = Convert.PolarToCartesian(origin, r, theta);
			return p;
		}

		/// <summary>
		/// Returns p1, two inner points and p2 for an arc around c; the inner points leave p1 and
		/// p2 perpendicular to their radii, at arc angle in radians times R / 2.9, e.g. R 10 and 90
		/// degrees give 15.71/2.9 ≈ 5.42.
		/// </summary>
		private static Point[] MidCurvePoints(Point c, Point p1, Point p2)
		{
			double R = Distance(p1, c);

			double y = 0;
			double x = 0;
			double a1 = 0;
			double a2 = 0;

			double angle = 0;

			Convert.CartesianToPolar(p1, c, ref y, ref angle);
			Convert.CartesianToPolar(p1, p2, ref a1, ref angle);
			Convert.CartesianToPolar(p2, p1, ref a2, ref angle);
			Convert.CartesianToPolar(p2, c, ref x, ref angle);

			y = FitAngleInRange(y);
			a1 = FitAngleInRange(a1);
			a2 = FitAngleInRange(a2);
			x = FitAngleInRange(x);

			double alpha1 = 0;
			double alpha2 = 0;

			// The turn from p1's radius toward the chord picks which perpendicular runs along the
			// arc.
			if (IsAxisRightDirection(y, a1))
			{
				alpha1 = y + 90;
				alpha2 = x - 90;
			}
			else
			{
				alpha1 = y - 90;
				alpha2 = x + 90;
			}

			double alpha = 0;
			// alpha is the angle between the two radius directions taken the short way, e.g. 350
			// and 10 give 20.
			if (IsAxisRightDirection(y, x))
				alpha = FitAngleInRange(x - y);
			else
				alpha = FitAngleInRange(y - x);

			var distance = (double)(alpha / 180 * Math.PI * R / 2.9);

			var c1 = Convert.PolarToCartesian(p1, alpha1, distance);
			var c2 = Convert.PolarToCartesian(p2, alpha2, distance);

			return new Point[]
			{
				 p1, c1, c2, p2
			};
		}

		/// <summary>
		/// True when the short turn from a1 to a2 increases the angle across the 360 wrap: (10,100)
		/// true, (100,10) false, (350,10) true.
		/// </summary>
		private static bool IsAxisRightDirection(double a1, double a2)
		{
			if (a1 < a2)
			{
				if (a2 - a1 < 180)
					return true;
				else
					return false;
			}
			else
			{
				if (a1 - a2 < 180)
					return false;
				else
					return true;
			}
		}

		/// <summary>
		/// Examples: -30 gives 330, and 725 gives 5.
		/// </summary>
		private static double FitAngleInRange(double angle)
		{
			if (angle < 0)
				angle += 360 * ((int)angle / 360 + 1);
			if (angle > 360)
				angle -= 360 * ((int)angle / 360);
			return angle;
		}

		private static Point RectCenter(Rect r)
		{
			return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
		}

		/// <summary>
		/// Intersects the line through p1 and p2 with the ellipse inscribed in rect, not with its
		/// edges; coordinates come out NaN when they do not meet.
		/// </summary>
		private static void IntersectSegmentWithRect(Rect rect, Point p1, Point p2, ref Point r1, ref Point r2)
		{
			double x1 = p1.X, y1 = p1.Y;
			double x2 = p2.X, y2 = p2.Y;

			if (Math.Abs(x1 - x2) > 0.0001)
			{
				double cx = (rect.Left + rect.Right) / 2;
				double cy = (rect.Top + rect.Bottom) / 2;
				double ax = (rect.Right - rect.Left) / 2;
				double ay = (rect.Bottom - rect.Top) / 2;

				// Substituting y = m·x + k into the ellipse equation gives aa·x² + bb·x + cc = 0.
				double m = (y1 - y2) / (x1 - x2);
				double k = (x1 * y2 - x2 * y1) / (x1 - x2);

				double aa = ay * ay + m * m * ax * ax;
				double bb = 2 * m * (k - cy) * ax * ax - 2 * cx * ay * ay;
				double cc = ay * ay * cx * cx + ax * ax * (k - cy) * (k - cy) - ax * ax * ay * ay;

				double tmp = Math.Sqrt(bb * bb - 4 * aa * cc);

				double x_cross1 = (-bb + tmp) / (2 * aa);
				double x_cross2 = (-bb - tmp) / (2 * aa);

				double y_cross1 = m * x_cross1 + k;
				double y_cross2 = m * x_cross2 + k;

				r1.X = x_cross1;
				r1.Y = y_cross1;
				r2.X = x_cross2;
				r2.Y = y_cross2;
			}
			else
			{
				// Near-vertical lines, with |Δx| ≤ 0.0001, use x = x1 and solve the ellipse for
				// both y values.
				double cx = (rect.Left + rect.Right) / 2;
				double cy = (rect.Top + rect.Bottom) / 2;
				double ax = (rect.Right - rect.Left) / 2;
				double ay = (rect.Bottom - rect.Top) / 2;
				double x_cross1 = x1;
				double y_cross1 = cy - Math.Sqrt((1 - (x_cross1 - cx) * (x_cross1 - cx) / (ax * ax)) * ay * ay);

				double x_cross2 = x1;
				double y_cross2 = cy + Math.Sqrt((1 - (x_cross2 - cx) * (x_cross2 - cx) / (ax * ax)) * ay * ay);

				r1.X = x_cross1;
				r1.Y = y_cross1;
				r2.X = x_cross2;
				r2.Y = y_cross2;
			}
		}

		#region Sizes

		double SubtreeCircleSize(TreeNode node)
		{
			// Circumradius of the node's whole subtree bounds, not just its own box.
			Rect b = PreviousBounds(node);
			return LargerCircleSize(b);
		}

		double LargerCircleSize(TreeNode node)
		{
			return LargerCircleSize(node.Bounds);
		}

		double LargerCircleSize(Rect rect)
		{
			// Half the diagonal, e.g. 60x80 gives 50.
			return (double)Math.Sqrt(Math.Pow(rect.Width / 2, 2) + Math.Pow(rect.Height / 2, 2));
		}
        #endregion

        void SetNodePosition(TreeNode node, TreeNodeCustomData data)
        {
            node.Node.Bounds = node.Bounds;
        }

        /// <summary>
        /// Keeps disjoint intervals as one flat sorted list: start0, end0, start1, end1, and so on.
        /// </summary>
        class LineCollisionVerifier
        {
            List<double> mSegments;

            public LineCollisionVerifier()
            {
                mSegments = new List<double>();
            }

            /// <summary>
            /// Adding (4,11) to [0,5,10,15] overlaps both pairs and leaves [0,15].
            /// </summary>
            public void Add(double from, double to)
            {
                // Get from/to
                var start = from;
                var end = to;

                // Find potential intersecting segments
                var index = -1;
                var count = -1;
                for (var i = 0; i < mSegments.Count; i += 2)
                {
                    var a1 = mSegments[i];
                    var b1 = mSegments[i + 1];

                    if (a1 <= end && b1 >= start)
                    {
                        if (-1 == index) index = i;
                        count = i + 1;

                        if (a1 < start)
                            start = a1;
                        if (b1 > end)
                            end = b1;
                    }
                }

                // Remove intersecting segments
                if (-1 != index)
                {
                    // Overlapping pairs are contiguous in the sorted list, so count-index+1
                    // removals at index drop them all.
                    for (var i = index; i <= count; i++)
                        mSegments.RemoveAt(index);
                }

                // Find where to append new segment
                var next = mSegments.Count;
                // Inserting before the first value greater than end keeps the list sorted.
                for (int i = 0; i < mSegments.Count; i++)
                {
                    if (mSegments[i] > end)
                    {
                        next = i;
                        break;
                    }
                }

                // Add new segment
                mSegments.Insert(next, start);
                mSegments.Insert(next + 1, end);
            }

            /// <summary>
            /// Keeps only pairs lying wholly inside [start, end]; pairs straddling a bound are
            /// dropped.
            /// </summary>
            public double[] GetPairs(double start, double end)
            {
                var result = new List<double>();

                for (var i = 0; i < mSegments.Count; i += 2)
                {
                    if (mSegments[i] >= start && mSegments[i] <= end &&
                        mSegments[i + 1] >= start && mSegments[i + 1] <= end)
                    {
                        result.Add(mSegments[i]);
                        result.Add(mSegments[i + 1]);
                    }
                }

                return result.ToArray();
            }

            /// <summary>
            /// With [5,12,20,30]: 8 gives 12, 15 gives 15, 25 gives 30 and 3 gives 3; only one jump
            /// is made.
            /// </summary>
            public double Optimize(double distance)
            {
                if (0 == mSegments.Count)
                    return distance;

                if (mSegments[0] > distance)
                    return distance;

                for (var i = 0; i < mSegments.Count; i += 2)
                {
                    if (mSegments[i] > distance)
                        return distance;

                    if (mSegments[i + 1] > distance)
                        return mSegments[i + 1];
                }

                return distance;
            }
        }

    }
}
