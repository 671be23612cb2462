/*
 * Lays out a tree radially: each node's children are set on a ring around it, either at angles
 * taken from their current link ends or at even spacing, and the parent-child links can then be
 * re-routed around other branches. The public Arrange builds a Tree from the root INode and hands
 * its root to the private recursive Arrange. That method works bottom-up, so a child's subtree is
 * already arranged before the whole subtree is shifted into place around its parent. Branch bounds
 * and shifts are computed by walking subtrees with a MethodCallVisitor that carries running data
 * under three key objects. Node bounds reach the INodes only through Apply, after the layout has
 * run, while link points are rewritten in place during it.
 */
using System;
using System.Windows;
using System.Collections.Generic;

using IxvoTran.Geometry2D;
using Convert = IxvoTran.Geometry2D.Convert;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Per-call state lives in _info and _tree, which every call to the public Arrange replaces and
	/// which all helpers below read.
	/// </summary>
	[Access(AccessType.Public)]
	internal class SolarTreeLayout : ITreeLayout
	{
		/// <summary>
		/// These are identity keys for the visitor's data slots: the running union of bounds in
		/// CalcBounds, and the x and y shift read by OffsetNode and OffsetLink.
		/// </summary>
		private readonly object _CalcBoundsData = new object();
		private readonly object _XOffsetData = new object();
		private readonly object _YOffsetData = new object();
		private TreeLayoutInfo _info;

		private Tree _tree;

		/// <summary>
		/// Same as the three-argument overload, with no progress object.
		/// </summary>
		public bool Arrange(INode rootNode, TreeLayoutInfo info)
		{
			return Arrange(rootNode, info, null);
		}

		public bool Arrange(INode rootNode, TreeLayoutInfo info, LayoutProgress progress)
		{
			// The options and the tree are kept in fields so the recursive Arrange and its helpers
			// can read them without taking them as parameters.
			_info = info;
			_tree = new Tree(info.Balance);
			// If the tree can't be built, nothing is arranged and false is returned.
			if (!_tree.Build(rootNode, false, false, false))
				return false;

			TreeNode root = _tree.Root;
			if (Arrange(root))
			{
				// Node bounds have so far changed only on the TreeNodes; this walk copies them
				// onto the INodes.
				_tree.WalkTree(_tree.Root, new MethodCallVisitor(Apply));
				return true;
			}
			return false;
		}

		/// <summary>
		/// Works in post-order. Each child that has children is arranged first, so its subtree
		/// already has its final shape. The children are then given angles around root, pushed out
		/// until they clear earlier siblings, and shifted as whole branches. With BendLinks, their
		/// links are also rebuilt.
		/// </summary>
		private bool Arrange(TreeNode root)
		{
			// break recursion at leaves
			foreach (TreeNode child in root.Children)
			{
				var node = child;
				if (node.Children.Count > 0)
					Arrange(node);
			}

			// calc circle bounds for root node
			Rect nodeSphereBounds = MakeSquare(root.Bounds);
			// MakeSquare keeps the center of root.Bounds, so this point is root's own center and
			// serves as the pole for every angle below.
			Point center = Center(nodeSphereBounds);

			// calc existing angular locations
			SortedList<double, TreeNode> relativeAngles = new SortedList<double, TreeNode>();
			if (_info.HonorInitialNodeDisposition)
			{
				// calc radial angle of child nodes as specified by the user
				for (int i = 0; i < root.Children.Count; i++)
				{
					var child = root.Children[i];
					Point branchCenter = GetBranchCenter(child);

					// find the link to this node
					var link = child.Node.InLinks[0];
					// Takes the end of the link that touches root: its first point when root is
					// the link's origin, otherwise its last. The bearing of that point from root's
					// center becomes the child's angle.
					var connectionPoint = link.Origin == root.Node ? Interop.First(link.Points) : Interop.Last(link.Points);
				
					// transform the connection point in surface coordinates
					double chX = connectionPoint.X - center.X;
					double chY = connectionPoint.Y - center.Y;

					double chAngle = 0;
					double chDistance = 0;
					Convert.CartesianToPolar(center, new Point(center.X + chX, center.Y + chY), ref chAngle, ref chDistance);

					// how to deal with nodes that are right in the center of the surface?
					if (chDistance == 0)
						Convert.CartesianToPolar(center, branchCenter, ref chAngle, ref chDistance);				

					// ensure positive angles
					if (chAngle < 0)
						chAngle += 360;
					// After the single +360 above, this loop brings values above 360 down; for
					// example, 730 becomes 10.
					while (chAngle > 360)
						chAngle -= 360;

					// angle taken
					while (relativeAngles.ContainsKey(chAngle))
					{
						// A child whose angle is already taken steps on by about 0.71 degrees,
						// wrapping past 360, until a free key is found. For example, two children
						// at 90 get 90 and about 90.71.
						chAngle += 0.71f; 
						if (chAngle > 360) chAngle -= 360;
					}
					relativeAngles[chAngle] = child;
				}
			}
			else
			{
				// equal radial offset between children
				if (root.Children.Count > 0)
				{
					double offset = 0;
					// Spacing starts at 0 degrees; for example, 4 children get 0, 90, 180 and 270.
					double delta = 360.0f / (float)root.Children.Count;
					for (int i = 0; i < root.Children.Count; i++)
					{
						relativeAngles.Add(offset, root.Children[i]);
						offset += delta;
					}
				}
			}

			Point nodeOrigin = center;

			// rotate children around the node
			if (relativeAngles.Count > 0)
			{
				// Holds the circles of children already placed around root, which each later child
				// must clear.
				List<Rect> offsetBranchBounds = new List<Rect>();
				for (int i = 0; i < relativeAngles.Keys.Count; i++)
				{
					TreeNode child = relativeAngles[relativeAngles.Keys[i]];
					double childRadius = GetBranchRadius(child);
					// The start distance lets the child's circle just clear root's circle plus
					// LevelDistance. For example, root radius 50, LevelDistance 30 and child
					// radius 20 give 100.
					double distance = Radius(root) + _info.LevelDistance + childRadius;

					child.Text = i.ToString();

					double childAngle = relativeAngles.Keys[i];
					// A unit step along the child's bearing; together with nodeOrigin it defines
					// the ray along which IntersectEllipse measures distances.
					Point next = Convert.PolarToCartesian(nodeOrigin, childAngle, 1);
					Interval i1 = new Interval();
					foreach (Rect rect in offsetBranchBounds)
					{
						Rect r = rect;

						Rect inflated = r;
						// Growing a placed circle by this child's radius plus NodeDistance turns
						// "circles at least NodeDistance apart" into "child center outside the
						// grown circle". The ranges hit on the ray are therefore distances the
						// child's center may not take.
						inflated = Utilities.Inflate(inflated, childRadius + _info.NodeDistance, childRadius + _info.NodeDistance);
						IntersectEllipse(inflated, nodeOrigin, next, i1);
					}
 
					// A start distance inside a blocked range moves to that range's far end, which
					// is free because Add merges touching ranges. For example, blocked [80,130]
					// turns 100 into 130.
					distance = i1.NextFree(distance);
					Point dest = Convert.PolarToCartesian(nodeOrigin, childAngle, distance);
					var childNodeCenter = GetBranchCenter(child);
					var dockPoint = Interop.Last(child.Node.InLinks[0].Points);
				
					double moveX = 0;
					double moveY = 0;
					// The shift brings the center of the child's whole branch, not only the child
					// node, onto dest, so the arranged subtree moves as one.
					moveX = dest.X - childNodeCenter.X;
					moveY = dest.Y - childNodeCenter.Y;

					OffsetBranch(child, moveX, moveY);
					// Records the circle the branch now occupies, centered on dest, for the
					// siblings placed after it.
					offsetBranchBounds.Add(new Rect(dest.X - childRadius, dest.Y - childRadius,
						childRadius * 2, childRadius * 2));
				}
				// Routing runs only after all children are placed, so every sibling branch is in
				// its final spot when obstacles are gathered.
				if (_info.BendLinks)
				{
					// surface links
					foreach (TreeNode child in root.Children)
					{
						TreeNode sphere = child;
						// node links include connection points at container bounds
						// remove the connection points are reposition
						var link = sphere.Node.InLinks[0];

						TreeNode origin = root;
						TreeNode dest = child;

						// Origin and dest follow the link's direction, so points are emitted from
						// the link's origin toward its destination.
						if (root.Node == link.Destination)
						{
							origin = child;
							dest = root;
						}
					
						Point originCenter = origin.Center;
						Point destCenter = dest.Center;
					
						double ocAngle = 0;
						double ocDist = 0;
						Convert.CartesianToPolar(originCenter, destCenter, ref ocAngle, ref ocDist);
						ocAngle = Normalize(ocAngle);

						// inflate node spheres to avoid a tangential intersection
						originCenter = AwayFrom(destCenter, originCenter, - Radius(origin));
						destCenter = AwayFrom(originCenter, destCenter, - Radius(dest));

						// we need to generate a route (between nodes) avoiding all other nodes
						// if we iterate over vertices that start in the center 
						// destination node might "appear" several times, first as end
						// then as a vertex
						double targetRadius = _info.NodeDistance / 2;

						// the distance from origin's center along the orientation link angle
						// store all allowed radians for this link
						Interval free = new Interval();

						// intersecting spheres (and opposite outer radius) and add ellipse 
						// bounds (calc angles and add to the interval)
						Dictionary<Point, Point> intersectedNodes = new Dictionary<Point, Point>();
						// Both maps go from the (near, far) distance pair returned by
						// IntersectEllipse to the center of the crossed circle. Ranges read back
						// from free are looked up here to find the circle that caused them.
						Dictionary<Point, Point> expandedNodes = new Dictionary<Point, Point>();

						// all descendant nodes of the root
						List<TreeNode> others = AllChildren(root);

						foreach (TreeNode node in others)
						{
							TreeNode current = node;
							if (current == origin || current == dest)
								continue;

							// Each other branch counts as the circle around its whole bounds, so
							// grandchildren are covered both on their own and inside their
							// parent's branch.
							Rect otherBounds = GetContainingCircleBounds(GetBranchBounds(current));
							// The test is against the infinite line, so crossings behind the
							// origin or beyond dest also go into free; GetRanges filters them out
							// below.
							var intersection = IntersectEllipse(otherBounds, originCenter, destCenter, free);
							if (intersection.HasValue)
							{
								intersectedNodes[intersection.Value] = Center(otherBounds);
								continue;
							}

							// do it again with an inflated bounds
							otherBounds = Utilities.Inflate(otherBounds, targetRadius, targetRadius);
				
							// A branch the line missed is tested again with its circle grown by
							// half of NodeDistance, catching lines that pass too close; such hits
							// go to expandedNodes.
							intersection = IntersectEllipse(otherBounds, originCenter, destCenter, free);
							if (intersection.HasValue)
							{
								expandedNodes[intersection.Value] = Center(otherBounds);
								continue;
							}
						}

						// The old route is dropped. The new one starts on origin's circle, then a
						// point 1 unit toward dest fixes the direction of the first segment.
						link.Points.Clear();
                        link.Points.Add(originCenter);

						link.Points.Add(AwayFrom(destCenter, originCenter, - 1));

						double ostart = 0;
						// This is the length of the straight route; only blocked ranges lying
						// wholly between 0 and this length get a detour.
						double oend = Math.Sqrt((Math.Pow(originCenter.X - destCenter.X, 2) +
							(Math.Pow(originCenter.Y - destCenter.Y, 2))));


						// The result is flat pairs: ranges[j] and ranges[j + 1] are the near and
						// far distance of one blocked stretch, in ascending order.
						double[] ranges = free.GetRanges(ostart, oend);
						for (int j = 0; j < ranges.Length; j += 2)
						{
							double from = ranges[j];
							double to = ranges[j + 1];

							// A range formed by merging overlapping circles no longer equals any
							// recorded pair, so it matches neither map and the route runs straight
							// through it.
							if (intersectedNodes.TryGetValue(new Point(from, to), out var node))
							{
								Point fromPoint = Convert.PolarToCartesian(originCenter, ocAngle, from);
								Point toPoint = Convert.PolarToCartesian(originCenter, ocAngle, to);

								// The halfway point of the blocked stretch on the straight route;
								// the detour's apex is placed on the bearing from the crossed
								// circle's center through this point.
								Point desiredMid = Convert.PolarToCartesian(originCenter, ocAngle, (from + to) / 2);

								double distanceToNodeCenter = Distance(fromPoint, node);
								double radAngle = 0;
								double extDist = 0;
								// The two outputs are handed to PolarToCartesian below in the same
								// order, so control is found from node along the bearing that
								// leads to desiredMid.
								Convert.CartesianToPolar(node, desiredMid, ref extDist, ref radAngle);

								// length of a radius supporting the desired angle range
								double radRatio = radAngle / distanceToNodeCenter * targetRadius;
								radAngle = distanceToNodeCenter + radRatio;

								// this is the new distance to export
								Point control = Convert.PolarToCartesian(node, extDist, radAngle);

								// desiredMid is at the center of the half chord of the current circle
								// the distance from the half-chord to the arc
								double arcExtension = Math.Sqrt(Math.Pow(distanceToNodeCenter + radRatio, 2) - Math.Pow(Distance(desiredMid, node), 2));

								// we have to extend the angular range adding `arcExtension` to both sides
								double arclen = Math.Abs(from - to);
								// Each end of the stretch moves outward by the half-chord of the
								// larger circle at desiredMid minus half the current stretch. For
								// example, half-chord 30 and stretch 40 give 10, so [100,140]
								// becomes [90,150].
								arcExtension = (arcExtension - arclen / 2);

								from -= arcExtension;
								to += arcExtension;

								// re-calculate now
								fromPoint =
									Convert.PolarToCartesian(originCenter, ocAngle, from);
								toPoint =
									Convert.PolarToCartesian(originCenter, ocAngle, to);

								// One detour adds, in order: a point 1 unit before the stretch,
								// its start, two Bezier handles, the apex, two more handles, its
								// end, and a point 1 unit after it.
								link.Points.Add(AwayFrom(destCenter, fromPoint, 1));
								link.Points.Add(fromPoint);

								// approximate the arc with bezier curves
								Point[] bez = BezierFromArc(node, fromPoint, control);
								// Only the middle two points of each curve are added, because the
								// arc's ends are already in the list.
								link.Points.Add(bez[1]);
								link.Points.Add(bez[2]);
								link.Points.Add(control);

								bez = BezierFromArc(node, control, toPoint);
								link.Points.Add(bez[1]);
								link.Points.Add(bez[2]);
								link.Points.Add(toPoint);

								link.Points.Add(AwayFrom(originCenter, toPoint, 1));
							}
							else if (expandedNodes.TryGetValue(new Point(from, to), out node))
							{
								Point fromPoint = Convert.PolarToCartesian(originCenter, ocAngle, from);
								Point toPoint = Convert.PolarToCartesian(originCenter, ocAngle, to);

								Point desiredMid = Convert.PolarToCartesian(originCenter, ocAngle, (from + to) / 2);

								double distanceToNodeCenter = Distance(fromPoint, node);
								double radAngle = 0;
								double extDist = 0;
								// For a near miss, the apex stays at fromPoint's distance from
								// node's center and the stretch is not widened.
								Convert.CartesianToPolar(node, desiredMid, ref extDist, ref radAngle);

								// this is the new distance to export
								Point control = Convert.PolarToCartesian(node, extDist, distanceToNodeCenter);

								link.Points.Add(AwayFrom(destCenter, fromPoint, 1));
								link.Points.Add(fromPoint);

								// approximate the arc with bezier curves
								Point[] bez = BezierFromArc(node, fromPoint, control);
								link.Points.Add(bez[1]);
								link.Points.Add(bez[2]);
								link.Points.Add(control);

								bez = BezierFromArc(node, control, toPoint);
								link.Points.Add(bez[1]);
								link.Points.Add(bez[2]);
								link.Points.Add(toPoint);

                                link.Points.Add(AwayFrom(originCenter, toPoint, 1));
							}
						}

						// The route ends with a point 1 unit before dest's circle point and then
						// that point itself.
						link.Points.Add(AwayFrom(originCenter, destCenter, - 1));
						link.Points.Add(destCenter);
						link.IsModified = true;
					}

				}
				
			}
			
			// Every path here returns true, so the public Arrange can only fail through Build.
			return true;
		}

		// collects all descendant nodes of the specified node
		private List<TreeNode> AllChildren(TreeNode node)
		{
			// Returns every descendant in depth-first pre-order, without node itself; this list is
			// the obstacle set for link routing.
			List<TreeNode> children = new List<TreeNode>();
			CollectChildren(node, children);
			return children;
		}

		private void CollectChildren(TreeNode node, List<TreeNode> children)
		{
			foreach (TreeNode child in node.Children)
			{
				children.Add(child);
				CollectChildren(child, children);
			}
		}

		/// <summary>
		/// Returns the union of the bounds of each node the walk visits from node; CalcBounds keeps
		/// the running rectangle in the visitor.
		/// </summary>
		private Rect GetBranchBounds(TreeNode node)
		{
			MethodCallVisitor calcBounds = new MethodCallVisitor(CalcBounds);
			_tree.WalkTree(node, calcBounds);
			Rect bounds = (Rect)calcBounds.GetData(_CalcBoundsData);
			return bounds;
		}

		private Rect GetContainingCircleBounds(Rect rect)
		{
			// Returns a square of side twice the half-diagonal, centered on rect, so its inscribed
			// circle passes through rect's corners. For example, a 60 by 80 rect gives a 100 by
			// 100 square.
			double radius = Radius(rect);
			return new Rect(rect.X + rect.Width / 2 - radius,
				rect.Y + rect.Height / 2 - radius, radius * 2, radius * 2);
		}

		private void OffsetBranch(TreeNode node, double dx, double dy)
		{
			// The shift travels with the visitor, so one walk moves both node bounds and link
			// points by the same amount.
			MethodCallVisitor offset = new MethodCallVisitor(OffsetNode, OffsetLink);
			offset.SetData(_XOffsetData, dx);
			offset.SetData(_YOffsetData, dy);
			_tree.WalkTree(node, offset);
		}

		private void CalcBounds(TreeNode node, MethodCallVisitor visitor)
		{
			// A null slot marks the first node visited, whose bounds start the union.
			object obj = visitor.GetData(_CalcBoundsData);
			Rect bounds;
			if (obj == null)
				bounds = node.Bounds;
			else
			{
				// Rect is a struct, so Union changes only this local copy, which must be stored
				// back into the visitor.
				bounds = (Rect)obj;
				bounds.Union(node.Bounds);
			}
			visitor.SetData(_CalcBoundsData, bounds);
		}

		private void OffsetNode(TreeNode node, MethodCallVisitor visitor)
		{
			double moveX = (double)visitor.GetData(_XOffsetData);
			double moveY = (double)visitor.GetData(_YOffsetData);
			var bounds = node.Bounds;
			// node.Bounds returns a copy of the struct, so the shifted rect has to be assigned
			// back.
			bounds = Interop.OffsetRect(bounds, moveX, moveY);
			node.Bounds = bounds;
		}

		private void OffsetLink(ILink link, MethodCallVisitor visitor)
		{
			double offsetX = (double)visitor.GetData(_XOffsetData);
			double offsetY = (double)visitor.GetData(_YOffsetData);

			// Point is a struct, so each point is changed as a copy and written back by index;
			// without that, the list would keep the old coordinates.
			for (int i = 0; i < link.Points.Count; i++)
			{
                Point point = link.Points[i];
                point.X += offsetX;
				point.Y += offsetY;
				link.Points[i] = point;
			}
		}

		private Point GetBranchCenter(TreeNode node)
		{
			return Center(GetBranchBounds(node));
		}

		/// <summary>
		/// Returns a square with the longer side, sharing rect's center. For example, a 40 by 100
		/// rect at x 0 becomes a 100 by 100 square at x -30.
		/// </summary>
		private Rect MakeSquare(Rect rect)
		{
			if (rect.Width < rect.Height)
				return new Rect(
					rect.X + rect.Width / 2 - rect.Height / 2, rect.Y, rect.Height, rect.Height);

			return new Rect(rect.X, rect.Y + rect.Height / 2 - rect.Width / 2, rect.Width, rect.Width);
		}

		/// <summary>
		/// Adds to e the distances along the ray from start through end at which the line crosses
		/// the ellipse, and returns them as (near, far). A crossing whose bearing differs from the
		/// ray's lies behind start and counts as negative. When GetEllipseIntr reports NaN, nothing
		/// is added and null is returned.
		/// </summary>
		private Point? IntersectEllipse(Rect ellipse, Point start, Point end, Interval e)
		{
			double refAngle = 0;
			double distance = 0;
			Convert.CartesianToPolar(start, end, ref refAngle, ref distance);
			refAngle = Normalize(refAngle);

			Point points1, points2;
			points1 = new Point();
			points2 = new Point();
			GetEllipseIntr(ellipse, start, end, ref points1, ref points2);

			if (double.IsNaN(points1.X)
				|| double.IsNaN(points1.Y)
				|| double.IsNaN(points2.X)
				|| double.IsNaN(points2.Y))
				return null;

			double ang1 = 0;
			double dist1 = 0;
			double ang2 = 0;
			double dist2 = 0;

			Convert.CartesianToPolar(start, points1, ref ang1, ref dist1);
			Convert.CartesianToPolar(start, points2, ref ang2, ref dist2);
			ang1 = Normalize(ang1);
			ang2 = Normalize(ang2);

			if (Math.Abs(ang1 - refAngle) > 0.001)
				dist1 = -dist1;

			if (Math.Abs(ang2 - refAngle) > 0.001)
				dist2 = -dist2;

			double a = Math.Min(dist1, dist2);
			double b = Math.Max(dist1, dist2);
			e.Add(a, b);
			return new Point(a, b);
		}

		private static double Distance(Point a, Point b)
		{
			return (double)Math.Sqrt((Math.Pow(a.X - b.X, 2) +
				(Math.Pow(a.Y - b.Y, 2))));
		}

		/// <summary>
		/// Moves point along the ray from center by distance, where a negative value moves it
		/// toward center. For example, a point 10 from center with -4 ends up 6 from it.
		/// </summary>
		private static Point AwayFrom(Point center, Point point, double distance)
		{
			double tmpAngle = 0;
			double tmpDist = 0;
			Convert.CartesianToPolar(center, point, ref tmpAngle, ref tmpDist);
			tmpDist += distance;
			Point proposed = Convert.PolarToCartesian(center, tmpAngle, tmpDist); 
			return proposed;
		}

		/// <summary>
		/// Builds a cubic Bezier for the arc around center from start to end. The handles leave
		/// start and end at right angles to the bearings toward center.
		/// </summary>
		private static Point[] BezierFromArc(Point center, Point start, Point end)
		{
			double arcRadius = Distance(start, center);
			double startAngle = 0;	double endAngle = 0;
			double og = 0;
			double startInt = 0;
			double endInt = 0;
			double initPolarAngle = 0;

			Convert.CartesianToPolar(start, center, ref startAngle, ref initPolarAngle);
			Convert.CartesianToPolar(start, end, ref endInt, ref initPolarAngle);
			Convert.CartesianToPolar(end, start, ref og, ref initPolarAngle);
			Convert.CartesianToPolar(end, center, ref endAngle, ref initPolarAngle);

			startAngle = Normalize(startAngle);
			endInt = Normalize(endInt);
			og = Normalize(og);
			endAngle = Normalize(endAngle);

			double perpAngleStart = 0;
			double perpAngleEnd = 0;

			// Ccw on the bearings start-to-center and start-to-end picks which side of its radius
			// the start handle goes to; the end handle turns the other way.
			if (Ccw(startAngle, endInt))
			{
				perpAngleStart = startAngle + 90;
				perpAngleEnd = endAngle - 90;
			}
			else
			{
				perpAngleStart = startAngle - 90;
				perpAngleEnd = endAngle + 90;
			}

			double radAngle = 0;
			if (Ccw(startAngle, endAngle))
				radAngle = Normalize(endAngle - startAngle);
			else
				radAngle = Normalize(startAngle - endAngle);

			// Handle length is the arc length divided by 2.9; for example, a 90 degree arc of
			// radius 29 gives handles about 15.7 long.
			double perpRad = radAngle / 180 * Math.PI * arcRadius / 2.9;

			Point p1 = Convert.PolarToCartesian(start, perpAngleStart, perpRad);
			Point p2 = Convert.PolarToCartesian(end, perpAngleEnd, perpRad);

			return new Point[]{start, p1, p2, end};
		}

		/// <summary>
		/// True when b lies less than 180 degrees past a going the increasing way, wrapping at 360.
		/// For example, (350, 10) is true, while (10, 350) and equal angles are false.
		/// </summary>
		private static bool Ccw(double a, double b)
		{
			if (a < b)
			{
				if (b - a < 180)
					return true;
				else
					return false;
			}
			else
			{
				if (a - b < 180)
					return false;
				else
					return true;
			}
		}

		private static double Normalize(double angle)
		{
			// For example, -30 becomes 330 and 725 becomes 5; exactly 360 is kept.
			if (angle < 0) angle += 360 * ((int)angle / 360 + 1);
			if (angle > 360) angle -= 360 * ((int)angle / 360);
			return angle;
		}

		private static Point Center(Rect rect)
		{
			return new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
		}

		/// <summary>Get the intersections of a line with an ellipse</summary>
		private static void GetEllipseIntr(Rect rcBox, Point pt1, Point pt2, ref Point r1, ref Point r2)
		{
			double left, right, top, bottom;
			left = Math.Min(pt1.X, pt2.X);
			top = Math.Min(pt1.Y, pt2.Y);
			right = Math.Max(pt1.X, pt2.X);
			bottom = Math.Max(pt1.Y, pt2.Y);

			Rect rcLines = new Rect(
				left,
				top,
				right - left,
				bottom - top);

			// Common factors
			double x1 = pt1.X;
			double y1 = pt1.Y;
			double x2 = pt2.X;
			double y2 = pt2.Y;

			// The line is written as y = m x + c and substituted into the ellipse inscribed in
			// rcBox, giving a quadratic whose roots are the crossings. If the line misses, the
			// discriminant is negative and Math.Sqrt makes all four coordinates NaN.
			if (Math.Abs(x1 - x2) > 0.0001)
			{
				double C7 = (rcBox.Left + rcBox.Right) / 2;     // mid pt
				double C3 = (rcBox.Top + rcBox.Bottom) / 2;
				double rx = (rcBox.Right - rcBox.Left) / 2;	    // radius
				double ry = (rcBox.Bottom - rcBox.Top) / 2;

				double m = (y1 - y2) / (x1 - x2);
				double c = (x1 * y2 - x2 * y1) / (x1 - x2);	    // y intercept

				double A = ry * ry + m * m * rx * rx;
				double B = 2 * m * (c - C3) * rx * rx - 2 * C7 * ry * ry;
				double C = ry * ry * C7 * C7 + rx * rx * (c - C3) * (c - C3) - rx * rx * ry * ry;
				double rad = Math.Sqrt(B * B - 4 * A * C);
				double x01 = (double)(-B + rad) / (2 * A);
				double x02 = (double)(-B - rad) / (2 * A);
				double y01 = m * x01 + c;
				double y02 = m * x02 + c;

				r1.X = x01;
				r1.Y = y01;
				r2.X = x02;
				r2.Y = y02;
			}
			// Special case for a vertical line
			else
			{
				double C7 = (rcBox.Left + rcBox.Right) / 2;     // mid pt
				double C3 = (rcBox.Top + rcBox.Bottom) / 2;
				double rx = (rcBox.Right - rcBox.Left) / 2;     // radius
				double ry = (rcBox.Bottom - rcBox.Top) / 2;

				// A vertical line is solved for y at x = x1; outside the ellipse's width the
				// square root gives NaN.
				double x0 = x1;
				double y01 = C3 - (double)Math.Sqrt((1 - ((x0 - C7) * (x0 - C7)) / (rx * rx)) * ry * ry);
				double y02 = C3 + (double)Math.Sqrt((1 - ((x0 - C7) * (x0 - C7)) / (rx * rx)) * ry * ry);

				r1.X = x0;
				r1.Y = y01;
				r2.X = x0;
				r2.Y = y02;
			}
		}

		/// <summary>
		/// Uses the half-diagonal of the whole branch's bounds, so the circle covers every node of
		/// the subtree.
		/// </summary>
		private double GetBranchRadius(TreeNode node)
		{
			Rect bounds = GetBranchBounds(node);
			return Radius(bounds);
		}

		/// <summary>
		/// Uses the node's own bounds only, ignoring its descendants.
		/// </summary>
		private double Radius(TreeNode node)
		{
			return Radius(node.Bounds);
		}

		private double Radius(Rect bounds)
		{
			return (double)Math.Sqrt(Math.Pow(bounds.Width / 2, 2) + Math.Pow(bounds.Height / 2, 2));
		}

		private void Apply(TreeNode node, MethodCallVisitor visitor)
		{
			node.Node.Bounds = node.Bounds;
		}

		/// <summary>
		/// Holds disjoint closed ranges, sorted and stored flat as start, end, start, end.
		/// </summary>
		private class Interval
		{
			private List<double> inner;

			public Interval()
			{
				inner = new List<double>();
			}

			public void Add(double start, double end)
			{
				double a = start;
				double b = end;
				int startPos = -1;
				int endPos = -1;

				for (int i = 0; i < inner.Count; i += 2)
				{
					double n = inner[i];
					double n1 = inner[i + 1];

					// Every stored range that overlaps or touches [a, b] widens a and b. Because
					// the ranges are sorted and disjoint, these form one run from startPos to
					// endPos. For example, [0,5,10,15] plus (4,12) gives [0,15].
					if (n <= b && n1 >= a)
					{
						if (startPos == -1)
							startPos = i;

						endPos = i + 1;

						if (n < a)
							a = n;
						if (n1 > b)
							b = n1;
					}
				}

				if (startPos != -1)
				{
					// Removing at startPos repeatedly deletes the run, since each removal shifts
					// the next entry down.
					for (int i = startPos; i <= endPos; i++)
						inner.RemoveAt(startPos);
				}

				int pos = inner.Count;
				// Insertion goes before the first entry above b, which after the merge is the
				// start of the next range, so the list stays sorted.
				for (int i = 0; i < inner.Count; i++)
				{
					if (inner[i] > b)
					{
						pos = i;
						break;
					}
				}

				inner.Insert(pos, a);
				inner.Insert(pos + 1, b);
			}

			public double[] GetRanges(double from, double to)
			{
				List<double> ranges = new List<double>();
				for (int i = 0; i < inner.Count; i += 2)
				{
					// A range crossing either bound is left out.
					if (inner[i] >= from && inner[i] <= to &&
						inner[i + 1] >= from && inner[i + 1] <= to)
					{
						ranges.Add(inner[i]);
						ranges.Add(inner[i + 1]);
					}
				}

				return ranges.ToArray();
			}

			/// <summary>
			/// For example, with [10,20,30,40], 15 gives 20 and 25 gives 25.
			/// </summary>
			public double NextFree(double from)
			{
				if (inner.Count == 0)
					return from;

				if (inner[0] > from)
					return from;

				for (int i = 0; i < inner.Count; i += 2)
				{
					if (inner[i] > from)
						return from;
					if (inner[i + 1] > from)
						return inner[i + 1];
				}

				return from;
			}
		}

	}
}
