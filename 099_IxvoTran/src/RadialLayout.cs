/*
 * Arranges a tree radially around each parent, bottom-up, and can reroute parent-child links
 * around subtrees they would cross. TryPlaceWithProgress has TreeLayout2 build the working
 * TreeNode tree. ProcessTree then visits it in post-order and treats each finished subtree as a
 * disc whose radius is its bounding half-diagonal. Each parent's children are ordered by angle,
 * and each child subtree is pushed out along its ray until its disc clears the discs of siblings
 * placed before it. With BendLinks set, each child's first in-link is rebuilt as straight runs
 * plus curved detours around descendant discs. Working bounds are copied onto the layout nodes
 * only once the whole tree is processed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Geometry2D = IxvoTran.Geometry.Geometry2D;

[Access(LayoutMode.Default)]
internal class RadialLayout : ILayoutPlacer
{
	/// <summary>
	/// Per-call state set by TryPlaceWithProgress before ProcessTree runs, and read by the helpers
	/// that measure and move subtrees.
	/// </summary>
	TreeLayoutSettings _settings;
	TreeLayout2 _balancer;

	/// <summary>
	/// Each key is a distinct object instance, so the three visitor values never share a key.
	/// </summary>
	readonly object _rectKey = new object();
	readonly object _deltaXKey = new object();
	readonly object _deltaYKey = new object();

	public bool TryPlace(ILayoutNode tree, TreeLayoutSettings settings)
	{
		return TryPlaceWithProgress(tree, settings, null);
	}
	
	public bool TryPlaceWithProgress(ILayoutNode tree, TreeLayoutSettings settings, ProgressCallback callback)
	{
		_settings = settings;

		_balancer = new TreeLayout2(settings.Balance, settings.BalanceFunction);
		// The balancer supplies the TreeNode hierarchy, Root and Traverse that every later step
		// relies on.
		if (!_balancer.LayoutTree(tree, false, false, false) )
			return false;

		TreeNode root = _balancer.Root;
		if (ProcessTree(root))
		{
			// Working bounds reach the layout nodes only here, after every subtree has been placed
			// and every link rerouted.
			_balancer.Traverse(_balancer.Root, new TreeVisitor(new NodeVisitAction(EnsureRectangle)));
			return true;
		}
		else
			return false;
	}

	/// <summary>
	/// Children are placed only after each child's own subtree is arranged, so each child moves as
	/// one rigid block; the method always reports success.
	/// </summary>
	bool ProcessTree(TreeNode node)
	{
		// arrange the subtrees first, in a post-order traversal
		foreach(TreeNode child in node.Children)
		{
			// Leaf children need no inner arrangement and are positioned only by their parent's
			// pass below.
			if (child.Children.Count > 0)
				ProcessTree(child);
		}

		// GetSquared keeps the rectangle's center, so this is the center of the node's own bounds.
		PointF rootCenter = NodeCenter(GetSquared(node.Bounds));
		// Keyed by angle in degrees, so iterating Keys places siblings, and lets them claim space,
		// in ascending angle order.
		SortedList<float, TreeNode> orderedVertices = new SortedList<float, TreeNode>();
		if (_settings.HonorInitialNodeDisposition)
		{
			for(int i = 0; i<node.Children.Count; i++ )
			{
				TreeNode child = node.Children[i];
				PointF childCenter = NodeCenter(child);

				// Each child needs at least one in-link; the link's end at this parent gives the
				// child's direction.
				ILayoutLink l = child.Node.InLinks[0];
				PointF linkStart = l.Origin == node.Node ? l.Points.First : l.Points.Last;

				float deltax = linkStart.X - rootCenter.X;
				float deltay = linkStart.Y - rootCenter.Y;
				float theta = 0;
				float r = 0;
				Geometry2D.Convert.CartesianToPolar(rootCenter, new PointF(rootCenter.X + deltax, rootCenter.Y + deltay), ref theta, ref r);

				// special case: child positioned at root center
				if (r == 0)
				{
					// A link end exactly on the parent's center has no direction, so the child
					// subtree's bounding center is used instead.
					Geometry2D.Convert.CartesianToPolar(rootCenter, childCenter, ref theta, ref r);
				}

				// normalize angle to [0, 360]
				if (theta < 0) 
					theta += 360;
				while (theta > 360)
					theta -= 360;

				// An equal angle would overwrite a SortedList entry, so a duplicate is nudged by
				// 0.71 degrees until free; two children at 90 end up at 90 and 90.71.
				while (orderedVertices.ContainsKey(theta))
				{
					theta += 0.71f;
					if (theta > 360)
						theta -= 360;
				}
				orderedVertices[theta] = child;
			}
		}
		else
		{
			if (node.Children.Count > 0)
			{
				float localAngle = 0;
				// Without initial positions the children are spread evenly: four children get 0,
				// 90, 180 and 270 degrees.
				float localAngleStep = 360f / node.Children.Count;
				for(int i = 0; i < node.Children.Count; i++)
				{
					orderedVertices.Add(localAngle, node.Children[i]);
					localAngle += localAngleStep;
				}
			}
		}

		PointF centerPt = rootCenter;
		if (orderedVertices.Count > 0)
		{
			// Squares around the subtrees already placed at this parent, in absolute coordinates.
			List<RectangleF> rootRegions = new List<RectangleF>();
			for(int i = 0; i < orderedVertices.Keys.Count; i++)
			{
				float localTheta = orderedVertices.Keys[i];
				TreeNode localRoot = orderedVertices[localTheta];
				// Half-diagonal of the child subtree's combined bounds, the radius of a disc that
				// contains it.
				float regionRadius = LargestDimension(localRoot);

				// Base distance of the subtree center from the parent center: a 40x30 parent
				// (radius 25), LevelDistance 20 and a 60x80 subtree (radius 50) give 95.
				float rootRadius = NodeRadius(node) + _settings.LevelDistance + regionRadius;
				PointF p = PointF.Empty;
				// Unit point along the child's ray; with centerPt it fixes the line along which
				// intersections are measured as signed distances.
				Geometry2D.Convert.PolarToCartesian(centerPt, localTheta, 1, ref p);
				AngleIntervals boundaries = new AngleIntervals();
				foreach(RectangleF r in rootRegions)
				{
					// RectangleF is a value type, so inflating a local copy leaves the stored
					// region unchanged.
					RectangleF grown = r;
					// Growing a placed square of half-side R by this radius plus NodeDistance
					// gives an inscribed circle of radius R + regionRadius + NodeDistance, the
					// least center spacing that keeps both discs NodeDistance apart.
					grown.Inflate(regionRadius + _settings.NodeDistance, regionRadius + _settings.NodeDistance);
					FindRegionInterSection(grown, centerPt, p, boundaries);
				}
				// A base distance inside a blocked interval jumps to that interval's far end.
				// Merged intervals are disjoint, so the result lies outside every blocked stretch;
				// blocked [80, 120] turns 95 into 120.
				rootRadius = boundaries.ClampToFreeAngle(rootRadius);

				PointF reroot = PointF.Empty;
				Geometry2D.Convert.PolarToCartesian(centerPt, localTheta, rootRadius, ref reroot);

				PointF rrc = NodeCenter(localRoot);

				float deltax = 0;
				float deltay = 0;
				deltax = reroot.X - rrc.X;
				deltay = reroot.Y - rrc.Y;
				// Moves every node and link point of the subtree so its bounding center lands on
				// the chosen point.
				TranslateTree(localRoot, deltax, deltay);

				// Records the square of side 2 * regionRadius around the subtree's new position,
				// for siblings placed after it.
				rootRegions.Add(new RectangleF(reroot.X - regionRadius, reroot.Y - regionRadius, 
					regionRadius*2, regionRadius*2));
			}

			// resolve possible line intersections
			if (_settings.BendLinks)
			{
				foreach(TreeNode localRoot in node.Children)
				{
					ILayoutLink l = localRoot.Node.InLinks[0];

					TreeNode parent = node;
					TreeNode child = localRoot;
					// Roles follow the link: when this node is the link's destination, the child
					// subtree is treated as the parent end.
					if (node.Node == l.Destination)
					{
						parent = localRoot;
						child = node;
					}
				
					PointF parentPt = parent.Center;
					PointF childPt = child.Center;
					
					/* Angle of line between parent-child */
					float parentAngle = 0;
					float radius = 0;
					Geometry2D.Convert.CartesianToPolar(parentPt, childPt, ref parentAngle, ref radius);
					// parentAngle is the direction of the straight line; every detour point below
					// is measured along it from the trimmed parentPt.
					parentAngle = Normalize(parentAngle);
				
					// get the point to which the line will be routed
					parentPt = OnSegment(childPt, parentPt, -NodeRadius(parent));
					// get the point to which the line will be routed
					childPt = OnSegment(parentPt, childPt, -NodeRadius(child));
				
					/*
					 *	Find the intervals along the line that 
					 *	are crossed by the squared regions
					 */
					float innerSeparation = _settings.NodeDistance/2;
					// Collects the stretches covered by descendant discs, as signed distances from
					// parentPt along the line.
					AngleIntervals innerBarrier = new AngleIntervals();

					// Keyed by the (near, far) distance pair the intersection returned and holding
					// the obstacle circle's center; inner when the line crosses the disc, outer
					// when it only passes within innerSeparation.
					Dictionary<PointF, PointF> innerCorners = new Dictionary<PointF, PointF>();
					Dictionary<PointF, PointF> outerCorners = new Dictionary<PointF, PointF>();
					foreach(TreeNode bdry in GetDescendants(node))
					{
						if (bdry == parent || bdry == child) continue;

						// Square circumscribing the subtree's enclosing disc, so the intersection
						// runs against that circle.
						RectangleF b = GetBounds(BoundsFunc(bdry));

						PointF corner = FindRegionInterSection(b, parentPt, childPt, innerBarrier);
						if (!corner.IsEmpty)
						{
							innerCorners[corner] = NodeCenter(b);
						}
						else
						{
							b.Inflate(innerSeparation, innerSeparation);
							corner = FindRegionInterSection(b, parentPt, childPt, innerBarrier);
							if (!corner.IsEmpty)
							{
								outerCorners[corner] = NodeCenter(b);
							}
						}
					}

					// remove the previous points
					l.Points.Clear();
					// add connection point with the parent boundary
					l.Points.Add(parentPt);
					// Point 1 unit inside parentPt. With the stubs around each detour and at the
					// child end, the list keeps a 1 + 3k point count, with two collinear inner
					// points on each straight stretch as in chained cubic Bézier segments.
					l.Points.Add(OnSegment(childPt, parentPt, -1));

					float minAngle = 0;
					// maxAngle is the trimmed segment length, so only obstacles crossed wholly
					// between the two ends get a detour; ranges come back ascending, so detours
					// run from parent to child.
					float maxAngle = (float)Math.Sqrt(Math.Pow(parentPt.X - childPt.X, 2) + Math.Pow(parentPt.Y - childPt.Y, 2) );
					float[] bounds = innerBarrier.GetRangesWithin(minAngle, maxAngle);
					for (int i = 0; i < bounds.Length; i+=2)
					{
						float a1 = bounds[i];
						float a2 = bounds[i+1];
					
						PointF corner = PointF.Empty;
						PointF intersection1 = PointF.Empty;
						PointF intersection2 = PointF.Empty;
						// The lookup uses the range as merged in innerBarrier, so only a range
						// that stayed unmerged finds its circle center.
						if (innerCorners.TryGetValue(new PointF(a1, a2), out corner))
						{
							Geometry2D.Convert.PolarToCartesian(parentPt, parentAngle, a1, ref intersection1);
							Geometry2D.Convert.PolarToCartesian(parentPt, parentAngle, a2, ref intersection2);

							PointF radiusCenter = PointF.Empty;
							Geometry2D.Convert.PolarToCartesian(parentPt, parentAngle, (a1 + a2)/2, ref radiusCenter);

							// innerRadius is the obstacle circle's radius; cornerAngle and
							// radiusAngle give the direction and distance from its center to the
							// chord midpoint, so the detour bulges on the side the line already
							// passes.
							float innerRadius = GetDistanceBetweenPoints(intersection1, corner);
							float radiusAngle = 0;
							float cornerAngle = 0;
							Geometry2D.Convert.CartesianToPolar(corner, radiusCenter, ref cornerAngle, ref radiusAngle);

							// The circle is widened in proportion to the chord's offset and the
							// ends move out to where the wider circle meets the line. Radius 10,
							// offset 6 (a1 20, a2 36) and innerSeparation 5 give radius 13 and
							// shift each end by sqrt(169 - 36) - 8, about 3.53.
							float outerSweepAngle = radiusAngle/innerRadius*innerSeparation;
							radiusAngle = innerRadius + outerSweepAngle;

							PointF outerCenter = PointF.Empty;
							Geometry2D.Convert.PolarToCartesian(corner, cornerAngle, radiusAngle, ref outerCenter);

							float sweepDist = (float)(Math.Sqrt(Math.Pow(innerRadius + outerSweepAngle, 2) - Math.Pow(GetDistanceBetweenPoints(radiusCenter, corner), 2) ) - Math.Abs(a1 - a2) / 2);
							a1 -= sweepDist;
							a2 += sweepDist;

							Geometry2D.Convert.PolarToCartesian(parentPt, parentAngle, a1, ref intersection1);
							Geometry2D.Convert.PolarToCartesian(parentPt, parentAngle, a2, ref intersection2);

							// Stub 1 unit on the parent side of intersection1, two curved pieces
							// through the apex outerCenter to intersection2, then a stub 1 unit
							// past it.
							l.Points.Add(OnSegment(childPt, intersection1, 1));
							l.Points.Add(intersection1);
							PointF[] bez = GetBezier(corner, intersection1, outerCenter);
							l.Points.Add(bez[1]);
							l.Points.Add(bez[2]);
							l.Points.Add(outerCenter);

							bez = GetBezier(corner, outerCenter, intersection2);
							l.Points.Add(bez[1]);
							l.Points.Add(bez[2]);
							l.Points.Add(intersection2);
							l.Points.Add(OnSegment(parentPt, intersection2, 1));
						}
						else if (outerCorners.TryGetValue(new PointF(a1, a2), out corner))
						{
							// The line misses the disc but passes within innerSeparation, so the
							// ends stay put and the apex sits on the grown circle at its own
							// radius.
							Geometry2D.Convert.PolarToCartesian(parentPt, parentAngle, a1, ref intersection1);
							Geometry2D.Convert.PolarToCartesian(parentPt, parentAngle, a2, ref intersection2);

							PointF radiusCenter = PointF.Empty;
							Geometry2D.Convert.PolarToCartesian(parentPt, parentAngle, (a1 + a2)/2, ref radiusCenter);

							float innerRadius = GetDistanceBetweenPoints(intersection1, corner);
							float radiusAngle = 0;
							float cornerAngle = 0;
							Geometry2D.Convert.CartesianToPolar(corner, radiusCenter, ref cornerAngle, ref radiusAngle);

							PointF outerCenter = PointF.Empty;
							Geometry2D.Convert.PolarToCartesian(corner, cornerAngle, innerRadius, ref outerCenter);

							l.Points.Add(OnSegment(childPt, intersection1, 1));
							l.Points.Add(intersection1);
							PointF[] bez = GetBezier(corner, intersection1, outerCenter);
							l.Points.Add(bez[1]);
							l.Points.Add(bez[2]);
							l.Points.Add(outerCenter);

							bez = GetBezier(corner, outerCenter, intersection2);
							l.Points.Add(bez[1]);
							l.Points.Add(bez[2]);
							l.Points.Add(intersection2);
							l.Points.Add(OnSegment(parentPt, intersection2, 1));
						}
					}

					l.Points.Add(OnSegment(parentPt, childPt, -1));
					// add connection point with the child boundary
					l.Points.Add(childPt);
					l.IsModified = true;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Pre-order list of every node below parentNode, not including parentNode itself.
	/// </summary>
	List<TreeNode> GetDescendants(TreeNode parentNode)
	{
		List<TreeNode> list = new List<TreeNode>();
		GetDescendants(parentNode, list);
		return list;
	}

	void GetDescendants(TreeNode parentNode, List<TreeNode> list)
	{
		foreach(TreeNode node in parentNode.Children)
		{
			list.Add(node);
			GetDescendants(node, list);
		}
	}

	/// <summary>
	/// Union of the working Bounds of the nodes Traverse reaches from r, gathered in a fresh
	/// visitor so each call starts empty.
	/// </summary>
	RectangleF BoundsFunc(TreeNode r)
	{
		TreeVisitor h = new TreeVisitor(new NodeVisitAction(LocalRect));
		_balancer.Traverse(r, h);
		return (RectangleF)h.GetValue(_rectKey);
	}

	/// <summary>
	/// Square centered on the rectangle with half-side equal to its half-diagonal; a 60x80
	/// rectangle gives a 100x100 square.
	/// </summary>
	RectangleF GetBounds(RectangleF bounds)
	{
		float dim = LargestDimension(bounds);
		return new RectangleF(bounds.X + bounds.Width/2 - dim, 
			bounds.Y + bounds.Height/2 - dim, dim*2, dim*2);
	}


	void TranslateTree(TreeNode root, float deltax, float deltay)
	{
		// The node action shifts Bounds and the link action shifts link points by the same delta,
		// so links stay attached while the subtree moves.
		TreeVisitor h = new TreeVisitor(new NodeVisitAction(LocalDX), new LinkVisitor(LocalDY));
		h.SetValue(_deltaXKey, deltax);
		h.SetValue(_deltaYKey, deltay);
		// displace the entire tree
		_balancer.Traverse(root, h);
	}

	void LocalRect(TreeNode r, TreeVisitor d)
	{
		object def = d.GetValue(_rectKey);
		RectangleF rect;
		// No stored value means this is the first node visited.
		if (def == null)
			rect = r.Bounds;
		else
		{
			// union with the default rectangle
			rect = RectangleF.Union((RectangleF)def, r.Bounds);
		}
		d.SetValue(_rectKey, rect);
	}

	void LocalDX(TreeNode r, TreeVisitor d)
	{
		float deltax = (float)d.GetValue(_deltaXKey);
		float deltay = (float)d.GetValue(_deltaYKey);
		RectangleF rct = r.Bounds;
		rct.Offset(deltax, deltay);
		r.Bounds = rct;
	}
	
	void LocalDY(ILayoutLink l, TreeVisitor d)
	{
		float deltax = (float)d.GetValue(_deltaXKey);
		float deltay = (float)d.GetValue(_deltaYKey);

		for(int i=0; i<l.Points.Count; i++)
		{
			PointF p = l.Points[i];
			p.X += deltax;
			p.Y += deltay;
			l.Points[i] = p;
		}
	}

	PointF NodeCenter(TreeNode node)
	{
		RectangleF b = BoundsFunc(node);
		return NodeCenter(b);
	}

	/// <summary>
	/// Square of side max(width, height) sharing the rectangle's center; 40x30 at (0, 0) becomes
	/// (0, -5, 40, 40).
	/// </summary>
	RectangleF GetSquared(RectangleF regionBounds)
	{
		if (regionBounds.Width < regionBounds.Height)
			return new RectangleF(regionBounds.X + regionBounds.Width/2 - regionBounds.Height/2, regionBounds.Y, regionBounds.Height, regionBounds.Height);
		else
			return new RectangleF(regionBounds.X, regionBounds.Y + regionBounds.Height/2 - regionBounds.Width/2, regionBounds.Width, regionBounds.Width);
	}

	/// <summary>
	/// Intersects the line through p1 and p2 with the ellipse inscribed in region and returns both
	/// crossings as signed distances from p1, near first, packed in a PointF, adding the same range
	/// to boundaries. With no crossing it returns PointF.Empty and adds nothing.
	/// </summary>
	PointF FindRegionInterSection(RectangleF region, PointF p1, PointF p2, AngleIntervals boundaries)
	{
		float polarAngle = 0;
		float polarRadius = 0;
		Geometry2D.Convert.CartesianToPolar(p1, p2, ref polarAngle, ref polarRadius);
		polarAngle = Normalize(polarAngle);

		PointF i1 = PointF.Empty;
		PointF i2 = PointF.Empty;

		FindRectEllipseIntersections(region, p1, p2, ref i1, ref i2);
		if (float.IsNaN(i1.X) || float.IsNaN(i1.Y) || float.IsNaN(i2.X) || float.IsNaN(i2.Y))
			return PointF.Empty;

		// got the intersections now get the angles of the lines
		float angle1 = 0;
		float radius1 = 0;
		float angle2 = 0;
		float radius2 = 0;

		Geometry2D.Convert.CartesianToPolar(p1, i1, ref angle1, ref radius1);
		Geometry2D.Convert.CartesianToPolar(p1, i2, ref angle2, ref radius2);

		angle1 = Normalize(angle1);
		angle2 = Normalize(angle2);

		// A crossing whose direction from p1 differs from the line's lies behind p1, so its
		// distance turns negative.
		if (Math.Abs(angle1 - polarAngle) > 0.001)
			radius1 = -radius1;
		if (Math.Abs(angle2 - polarAngle) > 0.001)
			radius2 = -radius2;

		float parm1 = Math.Min(radius1, radius2);
		float parm2 = Math.Max(radius1, radius2);
		
		boundaries.AddRange(parm1, parm2);

		return new PointF(parm1, parm2);
	}

	static float GetDistanceBetweenPoints(PointF p1, PointF p2)
	{
		return (float)Math.Sqrt(Math.Pow(p1.X - p2.X, 2) + Math.Pow(p1.Y - p2.Y, 2) );
	}

	// moves point 'to' along the line from 'from' by the given distance
	static PointF OnSegment(PointF from, PointF to, float offsetAngle)
	{
		float polarAngle = 0;
		float polarRadius = 0;
		Geometry2D.Convert.CartesianToPolar(from, to, ref polarAngle, ref polarRadius);

		// Negative offsets stop short of 'to' and positive ones run past it: from (0, 0) to (10,
		// 0) with -1 gives (9, 0).
		polarRadius += offsetAngle;

		PointF retVal = PointF.Empty;
		Geometry2D.Convert.PolarToCartesian(from, polarAngle, polarRadius, ref retVal);
		return retVal;
	}

	/// <summary>
	/// Returns base1, two control points and base2. Each control point lies on the tangent at its
	/// end, at deltaAngle in radians times the radius over 2.9; a 90-degree turn at radius 10 gives
	/// about 5.42.
	/// </summary>
	static PointF[] GetBezier(PointF center, PointF base1, PointF base2)
	{
		float polarLength = GetDistanceBetweenPoints(base1, center);
		float blah = 0;
		float refAngle = 0;
		float refAngle2 = 0;
		float refAngle3 = 0;
		float zTemp = 0;
		Geometry2D.Convert.CartesianToPolar(base1, center, ref blah, ref zTemp);
		Geometry2D.Convert.CartesianToPolar(base1, base2, ref refAngle, ref zTemp);
		Geometry2D.Convert.CartesianToPolar(base2, base1, ref refAngle2, ref zTemp);
		Geometry2D.Convert.CartesianToPolar(base2, center, ref refAngle3, ref zTemp);

		blah = Normalize(blah);
		refAngle = Normalize(refAngle);
		refAngle2 = Normalize(refAngle2);
		refAngle3 = Normalize(refAngle3);

		float tangentAngle;
		float tangentAngle2;
		
		// Which side of the radius base2 lies on decides whether the tangents turn by +90 or -90
		// degrees.
		if (RefAngleCloser(blah, refAngle))
		{
			tangentAngle = blah + 90;
			tangentAngle2 = refAngle3 - 90;
		}
		else
		{
			tangentAngle = blah - 90;
			tangentAngle2 = refAngle3 + 90;
		}
		
		float deltaAngle = 0;
		if (RefAngleCloser(blah, refAngle3))
		{
			deltaAngle = Normalize(refAngle3 - blah);
		}
		else
		{
			deltaAngle = Normalize(blah - refAngle3);
		}

		float sweepAngle = (float)(deltaAngle / 180 * Math.PI * polarLength / 2.9);
		PointF p1 = PointF.Empty;
		Geometry2D.Convert.PolarToCartesian(base1, tangentAngle, sweepAngle, ref p1);

		PointF p2 = PointF.Empty;
		Geometry2D.Convert.PolarToCartesian(base2, tangentAngle2, sweepAngle, ref p2);

		return new PointF[]{base1, p1, p2, base2};
	}

	/// <summary>
	/// True when angle2 lies less than 180 degrees ahead of angle1, wrapping through 360: 350 and
	/// 10 give true, 10 and 350 give false.
	/// </summary>
	static bool RefAngleCloser(float angle1, float angle2)
	{
		if (angle1 < angle2)
		{
			if (angle2 - angle1 < 180)
				return true;
			else
				return false;

		}
		else
		{
			if (angle1 - angle2 < 180)
				return false;
			else
				return true;
		}
	}

	/// <summary>
	/// Brings angles above -360 into [0, 360]: -30 becomes 330, 725 becomes 5, and 360 stays 360.
	/// </summary>
	static float Normalize(float angle)
	{
		if (angle < 0)
			angle += 360*((int)angle/360 + 1);
		if (angle > 360)
			angle -= 360*((int)angle/360);
		return angle;
	}

	static PointF NodeCenter(RectangleF a)
	{
		return new PointF(a.X + a.Width/2, a.Y + a.Height/2);
	}

	/// <summary>
	/// Substitutes y = m x + k into the ellipse equation and takes both roots of the quadratic;
	/// with no real crossing the square root is NaN, which callers test for.
	/// </summary>
	static void FindRectEllipseIntersections(RectangleF a, PointF p1, PointF p2, ref PointF ip1, ref PointF ip2)
	{
		float x1 = p1.X;
		float y1 = p1.Y;
		float x2 = p2.X;
		float y2 = p2.Y;
		if (Math.Abs(x1 - x2) > 0.0001)
		{
			float mx = (a.Left + a.Right)/2;
			float my = (a.Top + a.Bottom)/2;
			float rx = (a.Right - a.Left) /2;
			float ry = (a.Bottom - a.Top)/2;

			float m = (y1 - y2)/(x1 - x2);
			float k = (x1*y2 - x2*y1) / (x1 - x2);

			double A = ry*ry + m*m*rx*rx;
			double B = 2*m*(k - my)*rx*rx - 2*mx*ry*ry;
			double C = ry*ry*mx*mx + rx*rx*(k - my)*(k - my) - rx*rx*ry*ry;

			double sq = (Math.Sqrt(B*B - 4*A*C) );

			float xvalA = (float)((-B + sq)/(2*A));
			float xvalB = (float)((-B - sq)/(2*A));

			float yvalA = (m*xvalA + k);
			float yvalB = (m*xvalB + k);

			ip1.X = xvalA;
			ip1.Y = yvalA;
			ip2.X = xvalB;
			ip2.Y = yvalB;
		}
		else
		{
			// vertical line
			float mx = (a.Left + a.Right) / 2;
			float my = (a.Top + a.Bottom) / 2;
			float rx = (a.Right - a.Left) /2;
			float ry = (a.Bottom - a.Top)/2;

			float xser = x1;
			float top = my - (float)Math.Sqrt((1 - (xser - mx)*(xser - mx)/(rx*rx))*ry*ry);
			float bottom = my + (float)Math.Sqrt((1 - (xser - mx)*(xser - mx)/(rx*rx))*ry*ry);
			
			ip1.X = xser;
			ip1.Y = top;
			ip2.X = xser;
			ip2.Y = bottom;
		}
	}

	/// <summary>
	/// Half-diagonal of the whole subtree's bounds.
	/// </summary>
	float LargestDimension(TreeNode node)
	{
		RectangleF r = BoundsFunc(node);
		return LargestDimension(r);
	}

	/// <summary>
	/// Half-diagonal of the node's own bounds, ignoring its subtree.
	/// </summary>
	float NodeRadius(TreeNode node)
	{
		return LargestDimension(node.Bounds);
	}

	float LargestDimension(RectangleF r)
	{
		return (float)Math.Sqrt(Math.Pow(r.Width/2, 2) + Math.Pow(r.Height/2, 2) );
	}

	void EnsureRectangle(TreeNode node, TreeVisitor h)
	{
		node.Node.Bounds = node.Bounds;
	}

	/// <summary>
	/// Sorted flat list of disjoint closed ranges [lo0, hi0, lo1, hi1, ...]; here the values are
	/// distances along a line.
	/// </summary>
	private class AngleIntervals
	{
		List<float> _bounds;

		public AngleIntervals()
		{
			_bounds = new List<float>();
		}

		/// <summary>
		/// Overlapping or touching ranges sit together in the sorted list, so they are removed as
		/// one run and replaced by their union: [0,2, 5,7, 10,12] plus (6, 11) becomes [0,2, 5,12].
		/// </summary>
		public void AddRange(float start, float end)
		{
			float min = start;
			float max = end;
			int first = -1;
			int last = -1;

			// merge with all overlapping intervals
			for (int i = 0; i < _bounds.Count; i += 2)
			{
				float lower = _bounds[i];
				float upper = _bounds[i + 1];
				if (lower <= max && upper >= min)
				{
					if (first == -1)
						first = i;
					last = i + 1;
					if (lower < min)
						min = lower;
					if (upper > max)
						max = upper;
				}
			}

			if (first != -1)
			{
				for (int i = first; i <= last; i++)
					_bounds.RemoveAt(first);
			}

			// keep the intervals sorted
			int index = _bounds.Count;
			for (int i = 0; i < _bounds.Count; i++)
			{
				if (_bounds[i] > max)
				{
					index = i;
					break;
				}
			}
			_bounds.Insert(index, min);
			_bounds.Insert(index + 1, max);
		}

		/// <summary>
		/// Only ranges lying entirely inside [min, max] are returned; partial overlaps are dropped.
		/// </summary>
		public float[] GetRangesWithin(float min, float max)
		{
			List<float> result = new List<float>();
			for (int i = 0; i < _bounds.Count; i += 2)
			{
				if (_bounds[i] >= min && _bounds[i] <= max &&
					_bounds[i + 1] >= min && _bounds[i + 1] <= max)
				{
					result.Add(_bounds[i]);
					result.Add(_bounds[i + 1]);
				}
			}
			return result.ToArray();
		}

		/// <summary>
		/// Returns value unless it lies in some [lo, hi), in which case it returns hi.
		/// </summary>
		public float ClampToFreeAngle(float value)
		{
			if (_bounds.Count == 0)
				return value;
			if (_bounds[0] > value)
				return value;

			for (int i = 0; i < _bounds.Count; i += 2)
			{
				if (_bounds[i] > value)
					return value;
				if (_bounds[i + 1] > value)
					return _bounds[i + 1];
			}
			return value;
		}
	}
}
