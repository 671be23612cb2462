using System;
using System.Collections.Generic;
using System.Drawing;

/// <summary>
/// Level placer: depth d goes on a circle whose radius grows with the largest nodes of each level,
/// angular space is split among branches, then the layout is offset and stretched.
/// </summary>
[Access(LayoutMode.Default)]
internal class RadialTreeLayout : ILayoutPlacer
{
	const int LAYOUT		= 0;
	const int LEVEL_RADIUS	= 1;
	const int LINK_RADIUS	= 2;

	const int TREE_BOUNDS	= 0;
	const int HORZ_OFFSET	= 1;
	const int VERT_OFFSET	= 2;

	const int THETA_RANGE	= 0;
	const int PT_CENTER		= 1;

	TreeLayout2 _balancer;

	/// <summary>
	/// Main entry point for the automatic layout calculations. The method
	/// is fully synchronous and blocks until the diagram is rearranged or
	/// an error condition occurs. 
	/// </summary>
	/// <param name="tree">Root node of the tree structure. The position
	///	rearrangements are applied to the entire tree.</param>
	/// <param name="settings">Various options that apply to the calculations.</param>
	/// <returns>A boolean value specifying whether the calculations have succeded.</returns>
	public bool TryPlace(ILayoutNode tree, TreeLayoutSettings settings)
	{
		return TryPlaceWithProgress(tree, settings, null);
	}
	
	/// <summary>
	/// Extended entry point for the automatic layout calculations. The method
	/// is fully synchronous and blocks until the diagram is rearranged or
	/// an error condition occurs. 
	/// </summary>
	/// <param name="tree">Root node of the tree structure. The position
	///	rearrangements are applied to the entire tree.</param>
	/// <param name="settings">Various options that apply to the calculations.</param>
	/// <param name="callback">A callback function that is called periodically
	/// during the calculations to report progress.</param>
	/// <returns>A boolean value specifying whether the calculations have succeded.</returns>
	public bool TryPlaceWithProgress(ILayoutNode tree, TreeLayoutSettings settings, ProgressCallback callback)
	{
		RectangleF cachedBounds = tree.Bounds;

		_balancer = new TreeLayout2(settings.Balance, settings.BalanceFunction);
		if (!_balancer.Layout(tree) )
			return false;

		TreeNode root = _balancer.Root;
		// Layout is computed around the origin and moved into place afterwards.
		root.Center = new PointF(0, 0);

		// This pair of [0..360] degree angles specifies the angular space
		// still to be occupied in the layouting process ('still to be' as
		// it is being subtracted in consecutive levels)
		double normalizedAngle = 0;
		// The root's first child starts at the given direction's angle, with one full turn
		// available.
		switch (settings.Direction)
		{
			case LinkOptions.Up: normalizedAngle = 270; break;
			case LinkOptions.Down: normalizedAngle = 90; break;
			case LinkOptions.Right: normalizedAngle = 180; break;
			case LinkOptions.Left: normalizedAngle = 0; break;
		}
		
		root.SetTag(THETA_RANGE, normalizedAngle);
		root.SetTag(THETA_RANGE + 1, normalizedAngle + 360);

		int levels = _balancer.TreeLevels.Count;
		int processedLevels = 0;

		if (callback != null)
			callback(processedLevels++, levels);

		// process the tree level by level
		for (int i = 0; i < _balancer.TreeLevels.Count - 1; i++)
		{
			if (callback != null)
				callback(processedLevels++, levels);

			Process(i, settings);
		}

		// perform a pre-order traversal to offset the nodes
		float horzOffset = 0;
		float vertOffset = 0;
		TreeVisitor h;

		if (settings.KeepRootPosition)
		{
			// With KeepRootPosition the whole layout is moved so the root returns to its original
			// top-left corner.
			horzOffset = cachedBounds.Left - root.Bounds.Left;
			vertOffset = cachedBounds.Top - root.Bounds.Top;
		}
		else
		{
			h = new TreeVisitor(new NodeVisitAction(TreeBounds));
			_balancer.Traverse(root, h);
			RectangleF treeBounds = (RectangleF)h.GetValue(TREE_BOUNDS);

			// Otherwise the union of all node bounds is shifted so it starts at the margins.
			horzOffset = -treeBounds.Left + settings.Margins.Width;
			vertOffset = -treeBounds.Top + settings.Margins.Height;
		}
		h = new TreeVisitor(new NodeVisitAction(OffsetLayout));
		h.SetValue(HORZ_OFFSET, horzOffset);
		h.SetValue(VERT_OFFSET, vertOffset);
		_balancer.Traverse(root, h);

		// do the same operation to move individual nodes
		h = new TreeVisitor(new NodeVisitAction(StretchLayout));
		h.SetValue(LAYOUT, settings.StretchFactor);
		if (settings.KeepRootPosition)
			h.SetValue(PT_CENTER, _balancer.Root.Center);
		else
			h.SetValue(PT_CENTER, new PointF(settings.Margins.Width, settings.Margins.Height));
		_balancer.Traverse(root, h);

		// ensure valid tree node positions against underlying nodes
		_balancer.Traverse(_balancer.Root, new TreeVisitor(new NodeVisitAction(EnsureRectangle)));

		if (callback != null)
			callback(levels, levels);

		return true;
	}

	/// <summary>
	/// Takes a radial slice of the tree and spans it on the current level
	/// </summary>
	/// <param name="i">Current level of processed nodes.</param>
	void Process(int i, TreeLayoutSettings settings)
	{
		// Radius for children of level i, and the radius one level further out for grandchildren.
		double levelRadius = GetLevelDistanceAtDepth(i+1, settings);
		double linkRadius = GetLevelDistanceAtDepth(i+2, settings);

		// Gamma is the half-width in degrees of the wedge a node's children can use: the angle
		// between a tangent from the inner circle to the outer one and the radius. E.g. radii 100
		// and 200 give 90 - 30 = 60.
		double gamma = 90 - Math.Asin(levelRadius / linkRadius) * 180 / Math.PI;

		// Operate on individual nodes on the current level
		IList<TreeNode> localTree = _balancer.TreeLevels[i];

		foreach (TreeNode parentNode in localTree)
		{
			IList<TreeNode> childList = parentNode.Children;

			if (childList.Count == 0) 
				continue;

			double min = (double)parentNode.GetTag(THETA_RANGE);
			double max = (double)parentNode.GetTag(THETA_RANGE + 1);

			double startAngle;
			double angleStep;

			if (i == 0)
			{
				angleStep = (max - min) / childList.Count;
				startAngle = min;
			}
			else
			{
				// A lone child stays on its parent's own angle; several children are spread
				// evenly, centred within the range.
				if (childList.Count == 1)
				{
					angleStep = 0;
					startAngle = (double)parentNode.GetTag(THETA_RANGE + 2);
				}
				else
				{
					angleStep = (max - min) / childList.Count;
					startAngle = min + angleStep / 2;
				}
			}

			foreach (TreeNode childNode in childList)
			{
				float deltax = (float)(levelRadius * Math.Cos(Math.PI * startAngle / 180) );
				// Y is negated so angles grow counterclockwise on screen, where Y points down.
				float deltay = (float)-(levelRadius * Math.Sin(Math.PI * startAngle / 180) );

				// move the current node from (0; 0) to its new place
				childNode.Center = new PointF(deltax, deltay);
				childNode.SetTag(THETA_RANGE + 2, startAngle);

				// increment angle by the next value
				startAngle += angleStep;
			}
		}


		if (i == _balancer.TreeLevels.Count - 1)
			return;

		// find the angular intervals for each group of children
		for (int j = 0; j < localTree.Count; j++)
		{
			TreeNode node = localTree[j];

			for (int k = 0; k < node.Children.Count; k++)
			{
				TreeNode leftNeighbor = null, rightNeighbor = null;
				TreeNode k_thChild = node.Children[k];
				IList<TreeNode> nextLevel = _balancer.TreeLevels[i + 1];
				int childIndex = nextLevel.IndexOf(k_thChild);

				// find indices for the 'first' left and right neighbors
				int leftIndex = childIndex - 1;
				int rightIndex = childIndex + 1;

				// Leaves need no range because they have no children to spread.
				if (k_thChild.Children.Count == 0) 
					continue;

				bool rotateMin = false, rotateMax = false;

				// left neighbor
				do
				{
					if (leftIndex < 0)
					{
						leftIndex = nextLevel.Count - 1;
						rotateMin = true;
					}

					leftNeighbor = nextLevel[leftIndex--];
				} while (leftNeighbor.Children.Count == 0);

				// right neighbor
				do
				{
					if (rightIndex >= nextLevel.Count)
					{
						rightIndex = 0;
						rotateMax = true;
					}

					rightNeighbor = nextLevel[rightIndex++];
				} while (rightNeighbor.Children.Count == 0);

				double min = (double)leftNeighbor.GetTag(THETA_RANGE + 2);
				double center = (double)k_thChild.GetTag(THETA_RANGE + 2);
				double max = (double)rightNeighbor.GetTag(THETA_RANGE + 2);
				if (rotateMin) min -= 360;
				if (rotateMax) max += 360;

				// The child's range reaches halfway to each neighbor, then is clipped to the gamma
				// wedge.
				double minTmp = (min + center)/2;
				double maxTmp = (center + max)/2;

				if (linkRadius > 0)
				{
					double predMinTmp = center - gamma;
					double predMaxTmp = center + gamma;

					if (node.Children.Count == 1 && i == 0)
					{
						minTmp = predMinTmp;
						maxTmp = predMaxTmp;
					}
					else
					{
						minTmp = Math.Max(minTmp, predMinTmp);
						maxTmp = Math.Min(maxTmp, predMaxTmp);
					}

					// ensure order of subtrees
					if (leftNeighbor == k_thChild && k != 0)
					{
						minTmp = predMinTmp;
					}

					if (k_thChild == rightNeighbor)
					{
						maxTmp = predMaxTmp;
					}

					// Shrinking by 0.001 keeps adjacent ranges from touching.
					minTmp += 0.001;
					maxTmp -= 0.001;
				}

				k_thChild.SetTag(THETA_RANGE, Math.Min(minTmp, maxTmp));
				k_thChild.SetTag(THETA_RANGE + 1, Math.Max(minTmp, maxTmp));
			}
		}
	}

	/// <summary>
	/// Cumulative radius of a level: the largest half-sides of it and the level above, plus the
	/// level distance, added on top of the inner levels' radii; level 0 is 0 and depths past the
	/// last level give just the level distance.
	/// </summary>
	double GetLevelDistanceAtDepth(int desiredLevel, TreeLayoutSettings settings)
	{
		if (desiredLevel >= _balancer.TreeLevels.Count) 
			return settings.LevelDistance;
		if (desiredLevel - 1 < 0) 
			return 0;
		
		// return the radius of the maximum radial region on 'level'
		// + radius of the max radial region on 'level - 1'
		double maxRadiusDown = 0;
		double maxRadiusUp = 0;
		RectangleF r;
		// compute 'down'
		foreach (TreeNode node in _balancer.TreeLevels[desiredLevel - 1])
		{
			r = node.Bounds;
			double nr = Math.Max(r.Width, r.Height)/2;
			maxRadiusDown = Math.Max(maxRadiusDown, nr);
		}

		// compute 'up'
		foreach (TreeNode node in _balancer.TreeLevels[desiredLevel])
		{
			r = node.Bounds;
			double nr = Math.Max(r.Width, r.Height)/2;
			maxRadiusUp = Math.Max(maxRadiusUp, nr);
		}

		return maxRadiusUp + maxRadiusDown + settings.LevelDistance + GetLevelDistanceAtDepth(desiredLevel - 1, settings);
	}

	void EnsureRectangle(TreeNode node, TreeVisitor h)
	{
		node.Node.Bounds = node.Bounds;
	}

	#region Traversals
	void TreeBounds(TreeNode node, TreeVisitor h)
	{
		// update the object that encapsulates the rectangle that 
		// bounds this layout along with the user's tree diagram
		object currentRect = h.GetValue(TREE_BOUNDS);
		RectangleF rect;

		if (currentRect == null)
		{
			// if this the first invocation set bounds to NodeBounds
			rect = node.Bounds;
		}
		else
		{
			// otherwise, compute their union
			rect = RectangleF.Union((RectangleF)currentRect, node.Bounds);
		}

		h.SetValue(TREE_BOUNDS, rect);
	}

	void OffsetLayout(TreeNode node, TreeVisitor h)
	{
		float horzOffset = (float)h.GetValue(HORZ_OFFSET);
		float vertOffset = (float)h.GetValue(VERT_OFFSET);
		
		RectangleF r = node.Bounds;
		r.Offset(horzOffset, vertOffset);
		node.Bounds = r;
	}

	void StretchLayout(TreeNode node, TreeVisitor h)
	{
		// the stretch factor = l
		// the offset point Q = p
		// stretches the current layout horizontally as follows
		// - given a point A in the 'layout coordinate space' and
		// a point B in the 'user coordinate space' the following
		// equation holds l*(Q - A) = Q - B,
		// so we can obtain:
		// - B = A + (1 - l)*(Q - A)
		// i.e. for every value of l AND Q we can find a transform
		// on some input point A that is suitable for a user's diagram
		float l = (float)h.GetValue(LAYOUT);
		PointF op = (PointF)h.GetValue(PT_CENTER);

		PointF A = node.Center;
		
		float deltax = (A.X - op.X)*l;
		node.Center = new PointF(op.X + deltax, A.Y);
	}
	#endregion
}
