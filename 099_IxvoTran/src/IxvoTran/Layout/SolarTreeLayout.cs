/*
 * Lays out a tree radially. Each node's children are spread around it by angle, pushed outward
 * until their subtree circles clear earlier siblings, and moved as rigid blocks. After that, links
 * can be rerouted with curved detours around subtrees they would cross. Arrange builds a Tree,
 * then BalanceSubtree recurses post-order, so every child subtree already has its final shape
 * before its parent places it. Subtree bounds and moves go through tree.Visit with
 * MethodCallVisitor callbacks, which pass data in visitor properties keyed by the private rectRC,
 * MoveX and MoveY objects. TreeInterval collects blocked distance ranges along a ray, and the
 * settings and tree live in fields that every helper reads.
 */
using IxvoTran.Geometry2D;
using System;
using System.Collections;
using System.Collections.Generic;
using Windows.Foundation;
using Convert = IxvoTran.Geometry2D.Convert;

using IxvoTran.Diagramming;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Solar tree layout algorithm.
	/// </summary>
	[Access(AccessType.Internal)]
	internal class SolarTreeLayout : ITreeLayout
	{
		/// <summary>
		/// Same as the three-argument overload with no progress callback.
		/// </summary>
		public bool Arrange(INode root, TreeLayoutInfo settings)
		{
			return Arrange(root, settings, null);
		}

		/// <summary>
		/// Returns false when the tree can't be built from root. The settings and tree are kept in
		/// fields because BalanceSubtree and every helper read them, so each call replaces the
		/// previous call's state.
		/// </summary>
		public bool Arrange(INode root, TreeLayoutInfo settings, LayoutProgress callback)
		{
			tli = settings;

			tree = new Tree(settings.TheDiagram, settings.TheGraph);
			if(tree.InitFrom(root, false, false, false))
			{
				TreeNode treeRoot = tree.Root;
				if(BalanceSubtree(treeRoot))
				{
					// Runs only after the whole layout and copies each node's final bounds into
					// its parent link's OriginalBounds.
					tree.Visit(tree.Root, new MethodCallVisitor(UpdateOriginalLinks));
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Arranges the specified subtree around the specified root node.
		/// </summary>
		/// <param name="root">Root of the subtree that is about to be arranged.</param>
		private bool BalanceSubtree(TreeNode root)
		{
			// branch on children
			foreach(TreeNode child in root.Children)
				if(child.Children.Count > 0)
					BalanceSubtree(child);

			// rectange of root node
			Windows.Foundation.Point rootPos = GetCenter(Square(root.Bounds));

			// Keyed by angle in degrees, so children are later placed in increasing-angle order.
			// The recursive calls above have already fixed each child subtree's internal shape.
			SortedList<double, TreeNode> directions = new SortedList<double, TreeNode>();

			if(tli.AllowFanLayout)
			{
				for(int i = 0; i < root.Children.Count; i++)
				{
                    TreeNode child = root.Children[i];

                    // line which connects both nodes
                    Windows.Foundation.Point treeChildPos = GetSubtreeCenter(child);
                    // The link's point next to the root gives the direction in which the link
                    // currently leaves the root, so the existing fan order is kept.
                    ILink link = child.ParentLink.SourceLinks[0];
                    // When the link's SourceNode is the root's ParentLink, the root end is the
                    // start of the point list, so the second point is used; otherwise the
                    // second-to-last point is used.
                    Windows.Foundation.Point linkTerminal = (link.SourceNode == root.ParentLink) ?
                        Interop.GetSecondPoint(link.SourcePoints) : Interop.GetSecondToLastPoint(link.SourcePoints);
					double LDX = linkTerminal.X - rootPos.X, LDY = linkTerminal.Y - rootPos.Y;
					double r = 0, phi = 0;
					// Offsetting rootPos by LDX and LDY rebuilds linkTerminal, so phi is the angle
					// from the root center to that point and r is its distance.
					Convert.CartesianToPolar(rootPos, new Windows.Foundation.Point(rootPos.X+ LDX, rootPos.Y + LDY), ref phi, ref r);
					// A terminal on the root center has no direction, so the child subtree's
					// center is used instead.
					if(r == 0)
						Convert.CartesianToPolar(rootPos, treeChildPos, ref phi, ref r);

                    // map angle range to [0-360]
                    if (phi < 0.0)
						phi += 360.0;
					// Adding 360 once handles one negative turn, e.g. -90 becomes 270.
					while(phi > 360.0)
						phi -= 360.0;

                    // see if any other node has the same polar coordinates;
                    // this may happen in the case of fan layout;
                    // if this is the case, shift the coordinate a bit to
                    // accommodate both nodes in the dictionary;
                    // the shift should not be too large, otherwise the
                    // order of the nodes will not be maintained
                    while (directions.ContainsKey(phi))
					{
						// The 0.71-degree nudge keeps the key unique, because the indexer below
						// would otherwise replace the earlier child; e.g. two children at 45 end
						// up at 45 and 45.71.
						phi += 0.71f;
						if(phi > 360)
							phi -= 360;
					}

					directions[phi] = child;
				}
			}
			else
			{
				if(root.Children.Count > 0)
				{
					// place child nodes with equal angles between them
					double Ф = 0;
					// With four children the angles are 0, 90, 180 and 270.
					double dФ = 360f / root.Children.Count;
					for(int i = 0; i < root.Children.Count; i++)
					{
						directions.Add(Ф, root.Children[i]);
						Ф += dФ;
					}
				}
			}

			// move child nodes tree-by-tree
			Windows.Foundation.Point rnCenter = rootPos;
			if(directions.Count > 0)
			{
				List<Windows.Foundation.Rect> treeUnions = new List<Windows.Foundation.Rect>();
				for(int i = 0; i < directions.Keys.Count; i++)
				{
					double angle = directions.Keys[i];
					TreeNode childTreeRoot = directions[angle];

					// STEP 1: compute the distance
					double childTreeBound = GetBoundingRadius(childTreeRoot);
					// The starting distance clears the root: e.g. root half-diagonal 25,
					// MinDistance 10 and child subtree radius 20 give 55 from the root center.
					double radialDistance = GetBoundsRadius(root)+ tli.MinDistance+ childTreeBound;

                    // check if this tree intersects any one
                    // of the previously processed ones
					Windows.Foundation.Point newChildRootCenter =
						Convert.PolarToCartesian(rnCenter, angle, 1);

					// newChildRootCenter is only a point one unit along the angle, giving
					// MovementInterval the ray direction.
					TreeInterval movementInterval = new TreeInterval();
					foreach(Windows.Foundation.Rect oTreeRect in treeUnions)
					{
						Windows.Foundation.Rect inflatedBounds = oTreeRect;
						// Each earlier subtree's square is inflated by this subtree's radius plus
						// MinDistanceLeaf. A center outside the inscribed circle then keeps both
						// subtree circles at least MinDistanceLeaf apart.
						inflatedBounds = Utilities.InflateRect(inflatedBounds, childTreeBound + tli.MinDistanceLeaf,
							childTreeBound + tli.MinDistanceLeaf);
						MovementInterval(inflatedBounds, rnCenter, newChildRootCenter, movementInterval);
					}

					// get only free places between root and this tree
                    radialDistance = movementInterval.GetValue(radialDistance);
					// GetValue keeps radialDistance when it is free, or moves it to the end of the
					// blocked range containing it, e.g. 55 inside [40, 90] becomes 90.
					Windows.Foundation.Point newPos = Convert.PolarToCartesian(rnCenter, angle, radialDistance);

					// move this node to a new place
					Windows.Foundation.Point childTreeRootCenter = GetSubtreeCenter(childTreeRoot);
					double dX = 0, dY = 0;
                    // The offset moves the subtree's bounding center, not the child node, onto
                    // newPos, and MoveSubTree shifts every node and link the visit reaches.
                    dX = newPos.X - childTreeRootCenter.X;
                    dY = newPos.Y - childTreeRootCenter.Y;

                    // offset children by new position of parent
                    MoveSubTree(childTreeRoot, dX, dY);

                    // add this rectangle to the list
                    treeUnions.Add(new Windows.Foundation.Rect(
						newPos.X - childTreeBound, newPos.Y - childTreeBound, childTreeBound * 2, childTreeBound * 2));
				}

				// Reroutes each child's link as a straight line with Bezier detours around other
				// descendants of root that the line passes through or near.
				if(tli.LinkCrossings)
				{
					foreach(TreeNode child in root.Children)
                    {
                        ILink bestlink = child.ParentLink.SourceLinks[0];
                        TreeNode pnSmallAngle = root;
						TreeNode pnBigAngle = child;
						// When the link's TargetNode is the root's ParentLink, the ends are
						// swapped so the point list starts at the child.
						if(root.ParentLink == bestlink.TargetNode)
						{
							pnSmallAngle = child;
							pnBigAngle = root;
                        }

                        Windows.Foundation.Point rnSmall = pnSmallAngle.Center;
                        Windows.Foundation.Point rnBig = pnBigAngle.Center;

                        double smlAngle = 0, bigAngle = 0; // to record angles
						// smlAngle gets the direction from the small end to the big end; the
						// second ref receives the distance.
						Convert.CartesianToPolar(rnSmall, rnBig, ref smlAngle, ref bigAngle); // recalc them
						smlAngle = MapAngle(smlAngle);

						// move both childTreeRoots in each other direction
						rnSmall = OffsetPoint(rnBig, rnSmall, -GetBoundsRadius(pnSmallAngle)); // decrease r for both since points are in centers
						// Each end is pulled toward the other by its node's half-diagonal so the
						// path starts and ends outside the nodes. With centers 100 apart and radii
						// 20 and 30, the remaining segment is 50 long.
						rnBig = OffsetPoint(rnSmall, rnBig, -GetBoundsRadius(pnBigAngle)); // and spline will be event from border

						double dBreadth = tli.MinDistanceLeaf / 2;

						// Every successful shape test adds its range to movementInterval. The
						// dictionaries map the exact (start, end) distance pair to the circle
						// center so the detour can be built later.
						TreeInterval movementInterval = new TreeInterval();
                        Dictionary<Windows.Foundation.Point, Windows.Foundation.Point> leftIntersections =
                            new Dictionary<Windows.Foundation.Point, Windows.Foundation.Point>();
                        Dictionary<Windows.Foundation.Point, Windows.Foundation.Point> rightIntersections =
                            new Dictionary<Windows.Foundation.Point, Windows.Foundation.Point>();

						// iterate through all the nodes and check,
						// if they are intersected by the link between the parent and his child
						foreach(TreeNode treeOIter in GetAllInnerNodes(root))
						{
							if(treeOIter != pnBigAngle && treeOIter != pnSmallAngle)
							{
								// SquareOutEx turns the subtree bounds into the square whose
								// inscribed circle encloses the whole rectangle, which is the
								// shape GetIntersections tests.
								Windows.Foundation.Rect rectTree = SquareOutEx(TreeBounding(treeOIter));
								// The test uses the infinite line, so hits beyond either end get
								// distances outside [0, totalDistance] and are dropped by
								// GetIntervals below.
								Windows.Foundation.Point? intersection = MovementInterval(rectTree, rnSmall, rnBig, movementInterval);
								// A line through the tight circle is recorded as a left hit. Only
								// a miss is retried against the circle widened by dBreadth, and a
								// hit there is recorded as a right hit.
								if(intersection.HasValue)
								{
									leftIntersections[intersection.Value] = GetCenter(rectTree);
								}
								else
								{
									rectTree = Utilities.InflateRect(rectTree, dBreadth, dBreadth);
									intersection = MovementInterval(rectTree, rnSmall, rnBig, movementInterval);
									if(intersection.HasValue)
									{
										rightIntersections[intersection.Value] = GetCenter(rectTree);
									}
								}
							}
						}

                        // create link path in such way, that it will intersect all those trees
                        bestlink.SourcePoints.Clear();
						bestlink.SourcePoints.Add(rnSmall);
                        // The second point lies one unit from the start toward the big end. The
                        // list grows as a start point followed by groups of three, two controls
                        // and an on-path point, matching the layout CreateBezierPoints returns.
                        bestlink.SourcePoints.Add(OffsetPoint(rnBig, rnSmall, -1));
                        double lastDistance = 0;
						double totalDistance = Distance(rnSmall, rnBig);

						// Only ranges lying wholly within the segment are returned, in increasing
						// distance. Merged ranges that no longer equal a recorded pair find no
						// dictionary entry below and produce no detour.
						double[] offsets = movementInterval.GetIntervals(lastDistance, totalDistance);

						for(int oii = 0; oii < offsets.Length; oii += 2)
						{
							// dRight is the entry distance and dLeft the exit distance along the
							// segment.
							double dRight = offsets[oii];
							double dLeft = offsets[oii+1];
							Windows.Foundation.Point key = new Windows.Foundation.Point(dRight, dLeft);
							if(leftIntersections.TryGetValue(key, out Windows.Foundation.Point value))
							{
								Windows.Foundation.Point pSmall = Convert.PolarToCartesian(rnSmall, smlAngle, dRight);
                                Windows.Foundation.Point pBigg = Convert.PolarToCartesian(rnSmall, smlAngle, dLeft);
                                Windows.Foundation.Point pIntr = Convert.PolarToCartesian(rnSmall, smlAngle, (dRight + dLeft) / 2);

								// radius is the circle's radius, since pSmall lies on it. aS and
								// dSegment are the direction and distance from the center to the
								// chord's midpoint.
								double radius = Distance(pSmall, value);
								double dSegment = 0;
								double aS = 0; // azimuth coord of curve start in middle of both lines
								Convert.CartesianToPolar(value, pIntr, ref aS, ref dSegment);
								// The apex sits beyond the circle by dSpline, which grows with the
								// chord's distance from the center: radius 10, dBreadth 5 and a
								// chord 6 from the center give dSpline 3 and an apex 13 from the
								// center.
								double dSpline = dSegment / radius * dBreadth;
								dSegment = radius + dSpline;
								Windows.Foundation.Point pSplineStartPos = Convert.PolarToCartesian(value, aS, dSegment);
								// dAa is the half-chord at the enlarged radius minus the original
								// half-chord, so entry and exit move outward to where the line
								// meets the enlarged circle. For the numbers above, sqrt(169 - 36)
								// ≈ 11.53 minus 8 gives about 3.53.
								double dAa = Math.Sqrt(Math.Pow(radius+dSpline, 2) - Math.Pow(Distance(pIntr, value), 2));
								dAa = dAa - Math.Abs(dRight - dLeft) / 2;
								dRight = dRight - dAa;
								dLeft = dLeft + dAa;
								pSmall = Convert.PolarToCartesian(rnSmall, smlAngle, dRight);
								pBigg = Convert.PolarToCartesian(rnSmall, smlAngle, dLeft);
								// The points one unit before pSmall and after pBigg keep the
								// straight segments in line. The detour itself is two Bezier arcs
								// meeting at the apex pSplineStartPos.
								bestlink.SourcePoints.Add(OffsetPoint(rnBig, pSmall, 1));
								bestlink.SourcePoints.Add(pSmall);
								// Only the two control points are taken, because the arc's start
								// and end points are already in the list.
								Windows.Foundation.Point[] cpts1 = CreateBezierPoints(value, pSmall, pSplineStartPos);
								bestlink.SourcePoints.Add(cpts1[1]);
								bestlink.SourcePoints.Add(cpts1[2]);
								bestlink.SourcePoints.Add(pSplineStartPos);
								cpts1 = CreateBezierPoints(value, pSplineStartPos, pBigg);
								bestlink.SourcePoints.Add(cpts1[1]);
								bestlink.SourcePoints.Add(cpts1[2]);
								bestlink.SourcePoints.Add(pBigg);
								bestlink.SourcePoints.Add(OffsetPoint(rnSmall, pBigg, 1));
							}
							else
							{
								// For a near miss the apex lies on the widened circle itself, and
								// entry and exit stay unchanged.
								if(rightIntersections.TryGetValue(key, out value))
								{
									Windows.Foundation.Point pSmall = Convert.PolarToCartesian(rnSmall, smlAngle, dRight);
									Windows.Foundation.Point pBigg = Convert.PolarToCartesian(rnSmall, smlAngle, dLeft);
									Windows.Foundation.Point pIntr = Convert.PolarToCartesian(rnSmall, smlAngle, (dRight + dLeft) / 2);

									double radius = Distance(pSmall, value);
									double dSegment = 0;
									double aS = 0; // azimuth coord of curve start in middle of both lines
									Convert.CartesianToPolar(value, pIntr, ref aS, ref dSegment);
									Windows.Foundation.Point pSplineStartPos = Convert.PolarToCartesian(value, aS, radius);
									bestlink.SourcePoints.Add(OffsetPoint(rnBig, pSmall, 1));
									bestlink.SourcePoints.Add(pSmall);
									Windows.Foundation.Point[] cpts1 = CreateBezierPoints(value, pSmall, pSplineStartPos);
									bestlink.SourcePoints.Add(cpts1[1]);
									bestlink.SourcePoints.Add(cpts1[2]);
									bestlink.SourcePoints.Add(pSplineStartPos);
									cpts1 = CreateBezierPoints(value, pSplineStartPos, pBigg);
									bestlink.SourcePoints.Add(cpts1[1]);
									bestlink.SourcePoints.Add(cpts1[2]);
									bestlink.SourcePoints.Add(pBigg);
									bestlink.SourcePoints.Add(OffsetPoint(rnSmall, pBigg, 1));
								}
							}
						}

						// Closes the path with a straight segment whose control point lies one
						// unit before rnBig.
						bestlink.SourcePoints.Add(OffsetPoint(rnSmall, rnBig, -1));
						bestlink.SourcePoints.Add(rnBig);
						bestlink.Transformed = true;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Gets all the nodes of the specified subtree.
		/// </summary>
		/// <param name="root">The root of the tree to be delivered in an array.</param>
		/// <returns>Roots of subtrees starting from the specified one.</returns>
		private List<TreeNode> GetAllInnerNodes(TreeNode root)
		{
			// Collects the descendants of root in pre-order. Root itself is not included, and a
			// leaf gives an empty list.
			List<TreeNode> nodes = new List<TreeNode>();
			GetAllInnerNodes(root, nodes);
			return nodes;
		}

		/// <summary>
		/// Gets all the nodes of the specified subtree.
		/// </summary>
		/// <param name="root">The root of the tree to be delivered in an array.</param>
		private void GetAllInnerNodes(TreeNode root, List<TreeNode> into)
		{
			foreach(TreeNode child in root.Children)
			{
				into.Add(child);
				GetAllInnerNodes(child, into);
			}
		}


		/// <summary>
		/// Bounding rectange around the specified subtree
		/// </summary>
		private Windows.Foundation.Rect TreeBounding(TreeNode subTreeRoot)
		{
			// Each visited node's bounds are unioned into the rectRC property, so the result
			// covers all nodes the visit reaches.
			MethodCallVisitor visitor = new MethodCallVisitor(GetBoundsActionCallback);
			tree.Visit(subTreeRoot, visitor);
			return (Windows.Foundation.Rect)visitor.GetProperty(rectRC);
		}

		/// <summary>
		/// Because of additional features, nodes can overlap each other. For this reason, we need to enlarge
		/// nodes bounding rectangle prior to align it later. This new bounding rectangle also for aligning point
		/// which connects node with its linkes.
		/// </summary>
		/// <param name="rect">Bounding rectangle of node.</param>
		private Windows.Foundation.Rect SquareOutEx(Windows.Foundation.Rect rect)
		{
			// E.g. a 60x80 rectangle has half-diagonal 50, giving a 100x100 square with the same
			// center.
			double dR = GetBoundsRadius(rect);
			return new Windows.Foundation.Rect(
				rect.X + rect.Width / 2 - dR,
				rect.Y + rect.Height / 2 - dR, dR * 2, dR * 2);
		}

		/// <summary>
		/// Moves subTree used as root a specified ammount
		/// </summary>
		/// <param name="subTreeRoot">Root of subtree that is about to be moved.</param>
		/// <param name="dX">Movement ammount in horizontal direction.</param>
		/// <param name="dY">Movement ammount in vertical direction.</param>
		private void MoveSubTree(TreeNode subTreeRoot, double dX, double dY)
		{
			// dX and dY travel in the visitor's MoveX and MoveY properties and are read back by
			// both callbacks.
			MethodCallVisitor pCMV = new MethodCallVisitor(MoveSubTreeNodeCallback,
				MoveSubTreeLinkCallback);
			pCMV.SetProperty(MoveX, dX);
			pCMV.SetProperty(MoveY, dY);
			tree.Visit(subTreeRoot, pCMV);
		}

		#region Callbacks

		private void GetBoundsActionCallback(TreeNode pSourceNode,
			MethodCallVisitor callVisitor)
		{
			// The first call finds no rectRC property yet and starts with the node's own bounds.
			// Rect is a struct, so the union is written back with SetProperty.
			object oRes = callVisitor.GetProperty(rectRC);
			Windows.Foundation.Rect val = pSourceNode.Bounds;
			if(oRes != null)
			{
				val = (Windows.Foundation.Rect)oRes;
				val.Union(pSourceNode.Bounds);
			}
			callVisitor.SetProperty(rectRC, val);
		}

		private void MoveSubTreeNodeCallback(TreeNode pSourceNode, MethodCallVisitor callVisitor)
		{
			double dX = (double)callVisitor.GetProperty(MoveX);
			double dY = (double)callVisitor.GetProperty(MoveY);
			Windows.Foundation.Rect rect = pSourceNode.Bounds;
			rect = Interop.OffsetRect(rect, dX, dY);
			// Rect is a struct, so the offset copy must be assigned back to Bounds.
			pSourceNode.Bounds = rect;
		}

		private void MoveSubTreeLinkCallback(ILink pSourceLink, MethodCallVisitor callVisitor)
		{
            double dX = (double)callVisitor.GetProperty(MoveX);
            double dY = (double)callVisitor.GetProperty(MoveY);
            for (int i = 0; i < pSourceLink.SourcePoints.Count; i++)
            {
                Windows.Foundation.Point point = pSourceLink.SourcePoints[i];
                point.X += dX; point.Y += dY;
                // Point is a struct, so the changed copy is written back by index.
                pSourceLink.SourcePoints[i] = point;
            }
        }
        #endregion

        /// <summary>
        /// Fresh object instances used only as identity keys for visitor properties, so these keys
        /// can't equal any other key.
        /// </summary>
        private readonly object rectRC = new object();
        private readonly object MoveX = new object();
        private readonly object MoveY = new object();

        /// <summary>
        /// Center of the rectangle covering the whole subtree.
        /// </summary>
        private Windows.Foundation.Point GetSubtreeCenter(TreeNode node)
		{
			return GetCenter(TreeBounding(node));
		}

		/// <summary>
		/// Square of side max(width, height) with the same center: a 40x20 rect at (0,0) gives
		/// (0,-10,40,40).
		/// </summary>
		private Windows.Foundation.Rect Square(Windows.Foundation.Rect bRect)
		{
			if (bRect.Width < bRect.Height)
				return new Windows.Foundation.Rect(
					bRect.X + bRect.Width / 2 - bRect.Height / 2,
					bRect.Y, bRect.Height, bRect.Height);
			return new Windows.Foundation.Rect(
				bRect.X, bRect.Y + bRect.Height / 2 - bRect.Width / 2,
				bRect.Width, bRect.Width);
		}

		/// <summary>
		/// Intersects the line through from and to with the ellipse inscribed in pRect. The hit is
		/// recorded as signed distances from from along the from-to direction; when the line
		/// misses, it returns null with nothing recorded.
		/// </summary>
		private Windows.Foundation.Point? MovementInterval(
            Windows.Foundation.Rect pRect,
            Windows.Foundation.Point from, Windows.Foundation.Point to,
            TreeInterval movementInterval)
        {
			double rDirection = 0;
			double rOther = 0;
			Convert.CartesianToPolar(from, to, ref rDirection, ref rOther);
			rDirection = MapAngle(rDirection);

			Windows.Foundation.Point intersection1 = default(Windows.Foundation.Point);
			Windows.Foundation.Point intersection2 = default(Windows.Foundation.Point);
			GetIntersections(pRect, from, to, ref intersection1, ref intersection2);
			if(double.IsNaN(intersection1.X) || double.IsNaN(intersection1.Y)
				|| double.IsNaN(intersection2.X) || double.IsNaN(intersection2.Y))
			{
				return null;
			}

			double rAngle1 = 0, rDist1 = 0, rAngle2 = 0, rDist2 = 0;
			Convert.CartesianToPolar(from, intersection1, ref rAngle1, ref rDist1);
			Convert.CartesianToPolar(from, intersection2, ref rAngle2, ref rDist2);

			rAngle1 = MapAngle(rAngle1);
			rAngle2 = MapAngle(rAngle2);
			// An intersection whose angle differs from the ray direction lies behind from, so its
			// distance becomes negative; e.g. a circle of radius 5 centered on from gives [-5, 5].
			if (Math.Abs(rAngle1 - rDirection) > 0.001)
				rDist1 = -rDist1;

			if (Math.Abs(rAngle2 - rDirection) > 0.001)
				rDist2 = -rDist2;

			double distC = Math.Min(rDist1, rDist2);
			double dist = Math.Max(rDist1, rDist2);

			movementInterval.AddValue(distC, dist);
			return new Windows.Foundation.Point(distC, dist);
		}

		private static double Distance(Windows.Foundation.Point from, Windows.Foundation.Point to)
		{
			return (double)Math.Sqrt(Math.Pow(from.X - to.X, 2) + Math.Pow(from.Y - to.Y, 2));
		}

		/// <summary>
		/// Moves pPoint along the ray from root by rOffset: root (0,0), point (3,4) and offset -1
		/// give (2.4, 3.2).
		/// </summary>
		private static Windows.Foundation.Point OffsetPoint(
			Windows.Foundation.Point root, Windows.Foundation.Point pPoint, double rOffset)
		{
            double angle = 0;
            double length = 0;
			Convert.CartesianToPolar(root, pPoint, ref angle, ref length);
			length += rOffset;
			return Convert.PolarToCartesian(root, angle, length);
		}

        /// <summary>
        /// Builds a cubic Bezier from head to to around the center from. Each control point is
        /// offset along the tangent at its end, perpendicular to the line to the center, on the
        /// side chosen by InBounds.
        /// </summary>
        private static Windows.Foundation.Point[] CreateBezierPoints(
            Windows.Foundation.Point from, Windows.Foundation.Point head, Windows.Foundation.Point to)
        {
            double a = Distance(head, from);
            double azimuth = 0, angle_to_node1 = 0, diameter = 0;
            double angle = 0;
            Convert.CartesianToPolar(head, from, ref azimuth, ref angle);
            Convert.CartesianToPolar(head, to, ref angle_to_node1, ref angle);

            Convert.CartesianToPolar(to, from, ref diameter, ref angle);

            azimuth = MapAngle(azimuth);
            angle_to_node1 = MapAngle(angle_to_node1);
            diameter = MapAngle(diameter);
            double valang1, valang2;
            if (InBounds(azimuth, angle_to_node1))
            {
                valang1 = azimuth + 90;
                valang2 = diameter - 90;
            }
            else
            {
                valang1 = azimuth - 90;
                valang2 = diameter + 90;
            }

            double distance_in_angle = 0;
            if (InBounds(azimuth, diameter))
                distance_in_angle = MapAngle(diameter - azimuth);
            else
                distance_in_angle = MapAngle(azimuth - diameter);


            // The handle length is the arc length of the angle between the two radii at radius a,
            // divided by 2.9; e.g. 90 degrees at radius 10 gives about 5.42.
            double dSpline = distance_in_angle * Math.PI * a / 180 / 2.9;
            Windows.Foundation.Point sp = Convert.PolarToCartesian(head, valang1, dSpline);
            Windows.Foundation.Point head_sp = Convert.PolarToCartesian(to, valang2, dSpline);

            return new Windows.Foundation.Point[] { head, sp, head_sp, to };     // start, control, control and end points
        }

        /// <summary>
        /// True when a2 lies less than 180 degrees ahead of a1 going up in angle, wrapping at 360:
        /// (10, 100) and (350, 20) are true, while (100, 10) and equal angles are false.
        /// </summary>
        private static bool InBounds(double a1, double a2)
		{
            double a = a1;
            double b = a2;
            if (a < b)
            {
                if (b - a < 180)
                    return true;
                return false;
            }
            else
            {
                if (a - b < 180)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Brings angles above -360 into [0, 360]: -30 becomes 330 and 750 becomes 30, while 360
        /// itself is kept.
        /// </summary>
        private static double MapAngle(double angle)
		{
            double a = angle;
            double b = 0;
			if(a < b)
			{
				double n = a + 360 * ((int)(a / 360) + 1);
                a = n;
            }
            if (a > 360)
                a -= 360 * ((int)(a / 360));
            return a;
        }

        private static Windows.Foundation.Point GetCenter(Windows.Foundation.Rect rect)
        {
            return new Windows.Foundation.Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
        }

        /// <summary>
        /// Solves the line through from and to against the ellipse inscribed in r. When the line
        /// misses, the square root is of a negative number and both points come out NaN, which
        /// MovementInterval checks.
        /// </summary>
        private static void GetIntersections(Windows.Foundation.Rect r, Windows.Foundation.Point from, Windows.Foundation.Point to, ref Windows.Foundation.Point intersection1, ref Windows.Foundation.Point intersection2)
        {
            double p1X = from.X;
            double p1Y = from.Y;
            double p2X = to.X;
            double p2Y = to.Y;

            if (Math.Abs((double)(p1X - p2X)) > 0.0001)
            {
                double rcCenterX = (r.Left + r.Right) / 2;
                double rcCenterY = (r.Top + r.Bottom) / 2;
                double rcRadiusX = (r.Right - r.Left) / 2;
                double rcRadiusY = (r.Bottom - r.Top) / 2;
                double k = (p1Y - p2Y) / (p1X - p2X);
                double b2 = (p1X * p2Y - p2X * p1Y) / (p1X - p2X);
                // With y = kx + b2 substituted into the ellipse equation multiplied by both
                // squared radii, a, m and c are the quadratic's coefficients in x.
                double a = rcRadiusY * rcRadiusY + k * k * rcRadiusX * rcRadiusX;
                double m = 2 * k * (b2 - rcCenterY) * rcRadiusX * rcRadiusX - 2 * rcCenterX * rcRadiusY * rcRadiusY;
                double c = rcRadiusY * rcRadiusY * rcCenterX * rcCenterX + rcRadiusX * rcRadiusX * (b2 - rcCenterY) * (b2 - rcCenterY) - rcRadiusX * rcRadiusX * rcRadiusY * rcRadiusY;
                double d = Math.Sqrt(m * m - 4 * a * c);
                double x11 = (-m + d) / (2 * a);
                double x21 = (-m - d) / (2 * a);
                double y11 = k * x11 + b2;
                double y21 = k * x21 + b2;

                intersection1.X = x11;
                intersection1.Y = y11;
                intersection2.X = x21;
                intersection2.Y = y21;
            }
            else
            {
                double rcCenterX = (r.Left + r.Right) / 2;
                double rcCenterY = (r.Top + r.Bottom) / 2;
                double rcRadiusX = (r.Right - r.Left) / 2;
                double rcRadiusY = (r.Bottom - r.Top) / 2;

                // A line with x difference at most 0.0001 can't be written as y = kx + b, so x is
                // fixed at from.X and the ellipse is solved for y.
                double x = p1X;
                double y1Y = rcCenterY - Math.Sqrt((1 - (x - rcCenterX) * (x - rcCenterX) / (rcRadiusX * rcRadiusX)) * rcRadiusY * rcRadiusY);
                double y2Y = rcCenterY + Math.Sqrt((1 - (x - rcCenterX) * (x - rcCenterX) / (rcRadiusX * rcRadiusX)) * rcRadiusY * rcRadiusY);

                intersection1.X = x;
                intersection1.Y = y1Y;
                intersection2.X = x;
                intersection2.Y = y2Y;
            }
        }

        /// <summary>
        /// Half-diagonal of the whole subtree's bounds, used as the radius of its enclosing circle.
        /// </summary>
        double GetBoundingRadius(TreeNode node)
		{
			return GetBoundsRadius(TreeBounding(node));
		}

		double GetBoundsRadius(TreeNode node)
		{
			return GetBoundsRadius(node.Bounds);
		}

		/// <summary>
		/// E.g. a 60x80 rectangle gives 50.
		/// </summary>
		double GetBoundsRadius(Windows.Foundation.Rect rct)
		{
			return (double)Math.Sqrt(Math.Pow(rct.Width / 2, 2) + Math.Pow(rct.Height / 2, 2));
		}

		/// <summary>
		/// Set by Arrange and read by BalanceSubtree and the helpers.
		/// </summary>
		TreeLayoutInfo tli;
		Tree tree;

		private void UpdateOriginalLinks(TreeNode node, MethodCallVisitor method)
		{
			node.ParentLink.OriginalBounds = node.Bounds;
		}

		/// <summary>
		/// Keeps disjoint closed ranges sorted in a flat list [begin0, end0, begin1, end1, ...],
		/// holding blocked distances along a ray.
		/// </summary>
		class TreeInterval
		{
			public TreeInterval()
			{
				intervals = new List<double>();
			}

			/// <summary>
			/// Merges the new range with every stored range it overlaps or touches; because stored
			/// ranges are sorted and disjoint, these form one contiguous block. E.g.
			/// [0,5,10,15,20,25] plus (4,12) becomes [0,15,20,25].
			/// </summary>
			public void AddValue(double begin, double end)
			{
                double a = begin;
                double b = end;
                int i2 = -1;
				int i;
                int i3 = -1;
                for (i = 0; i < intervals.Count; i += 2)
				{
					double dBeginI = intervals[i];
					double dEndI = intervals[i + 1];
					if(dBeginI <= b && dEndI >= a)
					{
						if(i2 == -1)
							i2 = i;
						i3 = i + 1;
						if(dBeginI < a)
							a = dBeginI;
						if(dEndI > b)
							b = dEndI;
					}
				}
				if(i2 != -1)
				{
					// Removing at i2 repeatedly deletes the i3 - i2 + 1 entries of that block.
					for(i = i2; i <= i3; i++)
					{
						intervals.RemoveAt(i2);
					}
				}
				// Inserts before the first value greater than b, which is the begin of the next
				// range, keeping the list sorted; by default it appends at the end.
				int iIndex = intervals.Count;
				for(int i1 = 0; i1 < intervals.Count; i1++)
                {
                    if (!(intervals[i1] > b))
                        continue;
                    iIndex = i1;
                    break;
                }
				intervals.Insert(iIndex, a);
				intervals.Insert(iIndex + 1, b);
			}

			/// <summary>
			/// Returns only ranges lying entirely within the bounds: [-5,3,8,12] with bounds 0 and
			/// 20 gives [8,12].
			/// </summary>
			public double[] GetIntervals(double lowerBound, double upperBound)
			{
				List<double> search = new List<double>();
				for(int i = 0; i < intervals.Count; i += 2)
				{
					if(intervals[i] >= lowerBound && intervals[i] <= upperBound)
					{
						if(intervals[i + 1] >= lowerBound && intervals[i + 1] <= upperBound)
						{
							search.Add(intervals[i]);
							search.Add(intervals[i + 1]);
						}
					}
				}
				return search.ToArray();
			}


			/// <summary>
			/// Returns the end of the stored range with begin ≤ v &lt; end, otherwise v: with
			/// [10,30], 5 stays 5, 20 becomes 30 and 30 stays 30.
			/// </summary>
			public double GetValue(double v)
			{
				if(intervals.Count > 0)
				{
					if(intervals[0] > v)
						return v;
				}
				else
					return v;
				for(int i = 0; i < intervals.Count; i += 2)
				{
					if(intervals[i] <= v)
					{
						if(!(intervals[i+1] > v))
							continue;
						return intervals[i+1];
					}
				}
				return v;
			}

			List<double> intervals;
		}
	}
}
