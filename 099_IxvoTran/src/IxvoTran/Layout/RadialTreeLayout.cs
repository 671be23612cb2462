using System;
using Windows.Foundation;
using IxvoTran.Foundation;
using IxvoTran.Graphs;
using Point = Windows.Foundation.Point;
using Rect = Windows.Foundation.Rect;

#pragma warning disable 108 // Disable "memeber hides inherited member; missing new keyword" warnings

namespace IxvoTran.Layout
{

/// <summary>
/// Performs radial tree layout.
/// </summary>
[Licensing.Access(Licensing.AccessType.Unlimited)]
internal class RadialTreeLayout : ITreeLayout
{
    #region Variables

    // node attribute keys
    private const int AngleLowKey = 0;
    private const int AngleHighKey = 1;
    private const int ChildAngleKey = 2;

    // visitor argument slots
    private const int BoundsArgument = 0;
    private const int OffsetXArgument = 1;
    private const int OffsetYArgument = 2;
    /// <summary>
    /// The rotation slots reuse indices 0 and 1. That is safe because they belong to a separate
    /// visitor and never share one with the bounds or offset slots.
    /// </summary>
    private const int RotationRatioArgument = 0;
    private const int RotationCenterArgument = 1;

    private Tree tree;

    #endregion

    #region Layout

    /// <summary>
    /// Position's nodes according to radial tree layout.
    /// </summary>
    /// <param name="root">First node in nodes hierarchy.</param>
    /// <param name="layoutInfo">Specifies tree layout options.</param>
    /// <returns>true if layout completed successfully, false otherwise.</returns>
    public bool Layout(INode root, TreeLayoutInfo layoutInfo)
    {
	    return Layout(root, layoutInfo, null);
    }

    /// <summary>
    /// Position's nodes according to radial tree layout.
    /// </summary>
    /// <param name="root">First node in nodes hierarchy.</param>
    /// <param name="layoutInfo">Specifies tree layout options.</param>
    /// <param name="func">Called on each layout iteration.</param>
    /// <returns>true if layout completed successfully, false otherwise.</returns>
    public bool Layout( INode root, TreeLayoutInfo layoutInfo, LayoutProgress func )
    {
        // Captured before Organize so that PreserveCenter can move the laid-out root back to the
        // top-left corner it had before the layout.
        Rect oldBounds = root.Bounds;
        tree = new Tree( layoutInfo.Balance, layoutInfo.Children );
        if ( !tree.Organize( root ) )
            return false;

        TreeNode node = tree.Root;
        node.m_position = new Point( 0, 0 );

        // Set the angle range for the root
        double angle = 0.0;
        // Angles are in degrees and are measured as on screen with Y pointing down. For toBottom,
        // 270 gives cos = 0 and y = -sin = +1, so the first child goes straight below the root.
        switch ( layoutInfo.Direction )
        {
        case TreeLayoutDirections.toBottom:
                angle = 270;
                break;
        case TreeLayoutDirections.toTop:
                angle = 90;
                break;
        case TreeLayoutDirections.toLeft:
                angle = 180;
                break;
        case TreeLayoutDirections.toRight:
                angle = 0;
                break;
        }

        node.SetAttribute( AngleLowKey, angle );
        // The root owns a full turn that starts at the direction angle. Its children split that
        // turn evenly.
        node.SetAttribute( AngleHighKey, angle + 360 );

        // for "cool" progress visualization
        int max_steps = tree.Levels.Count;
        int cur_step = 0;

        if ( func != null )
            func( cur_step++, max_steps );

        // The deepest level has no children to place, so the loop stops one level early.
        for( int level = 0; level < tree.Levels.Count - 1; ++level )
        {
            if( func != null )
                func( cur_step++, max_steps );

            LayoutLevel( level, layoutInfo );
        }

        double dx = 0, dy = 0;

        if ( layoutInfo.PreserveCenter )
        {
            dx = oldBounds.Left - node.Bounds.Left;
            dy = oldBounds.Top - node.Bounds.Top;
        }
        else
        {
            // Without PreserveCenter, the whole tree is shifted so its bounding box starts at the
            // margin corner.
            MethodCallVisitor bounding_var = new MethodCallVisitor(new VisitOperation(this.BoundingRect));
            tree.InvokeNodes(node, bounding_var);
            Rect bounding_box = (Rect) bounding_var.GetArgument(BoundsArgument);
            // apply horizontal and vertical margins
            dx = -bounding_box.Left + layoutInfo.Margins.Width;
            dy = -bounding_box.Top + layoutInfo.Margins.Height;
        }

        MethodCallVisitor translate_var = new MethodCallVisitor(new VisitOperation(this.Translate));
        translate_var.SetArgument(OffsetXArgument, dx);
        translate_var.SetArgument(OffsetYArgument, dy);
        tree.InvokeNodes(node, translate_var);
        
        MethodCallVisitor rotate_around_var = new MethodCallVisitor(new VisitOperation(this.RotateAround));
        rotate_around_var.SetArgument(RotationRatioArgument, layoutInfo.RotationRatio);
        // The scaling centre must match the translation just applied. It is the root position when
        // the centre is preserved, otherwise the margin corner.
        rotate_around_var.SetArgument(RotationCenterArgument, layoutInfo.PreserveCenter ? (Point)tree.Root.m_position : new Point(layoutInfo.Margins.Width, layoutInfo.Margins.Height) );

        tree.InvokeNodes(node, rotate_around_var);

        // set nodes new positions
        tree.InvokeNodes(tree.Root, new MethodCallVisitor(new VisitOperation(this.SetNewPosition)));

        if( func != null )
            func( max_steps, max_steps );

        return true;
    }

    // Translates node by arguments: x-double=1,y-double=2
    private void Translate(TreeNode node, MethodCallVisitor v)
    {
        double x = (double) v.GetArgument(OffsetXArgument);
        double y = (double) v.GetArgument(OffsetYArgument);

        Rect r = node.Bounds;
        r = Interop.AdjustRect(r, x, y);
        node.Bounds = r;
    }

    // Scales the horizontal distance of the node from the center in argument slot 1
    // by the ratio in argument slot 0
    private void RotateAround(TreeNode node, MethodCallVisitor v)
    {
        double ratio = (double) v.GetArgument(RotationRatioArgument);
        Point center = (Point) v.GetArgument(RotationCenterArgument);
        // Only X is scaled. For example, centre X 50, node X 150 and ratio 0.5 give X 100. A ratio
        // of 1 leaves the node where it is.
        double dx = (node.m_position.X -center.X ) * ratio;
        node.m_position = new Point(center.X +dx, node.m_position.Y);
    }

    #endregion

    #region Helpers

    // Positions the children of the nodes on the specified level and
    // determines the angle ranges available to their own children.
    private void LayoutLevel(int level, TreeLayoutInfo layoutInfo)
    {
        double places = DistanceToParent(level + 1, layoutInfo);
        double nextPlaces = DistanceToParent(level + 2, layoutInfo);
        // This limits how far a child's own range may stray from its angle. For example, places
        // 100 and nextPlaces 200 give asin(0.5) = 30°, so the deviation is 60°.
        double maxDeviation = 90 - Math.Asin(places / nextPlaces) * 180 / Math.PI;

        System.Collections.Generic.List<TreeNode> nodes = tree.Levels[level];
        foreach (TreeNode node in nodes)
        {
            System.Collections.Generic.List<TreeNode> children = node.Children;
            if (children.Count == 0)
                continue;

            // Layout child nodes.
            double parentMinAngle = (double) node.GetAttribute(AngleLowKey);
            double parentMaxAngle = (double)node.GetAttribute(AngleHighKey);

            double childrenSector = 0.0;
            double current = 0.0;
            // Root children start exactly at the low angle. Deeper children are centred in their
            // slots, and a single child keeps its parent's own angle.
            if (level != 0)
            {
                if (children.Count == 1)
                {
                    childrenSector = 0.0;
                    // ChildAngleKey was stored when this node was placed at the previous level.
                    // The root never reads it because level 0 takes the else branch.
                    current = (double) node.GetAttribute(ChildAngleKey);
                }
                else
                {
                    // For example, a 120° range with 3 children gives 40° sectors at low+20,
                    // low+60 and low+100.
                    childrenSector = (parentMaxAngle - parentMinAngle) / children.Count;
                    current = parentMinAngle + (childrenSector / 2);
                }
            }
            else
            {
                childrenSector = (parentMaxAngle - parentMinAngle) / children.Count;
                current = parentMinAngle;
            }

            foreach (TreeNode child in children)
            {
                // Positions are relative to the root, which sits at the origin.
                double x = places * Math.Cos(Math.PI * current / 180);
                double y = -places * Math.Sin(Math.PI * current / 180); // Y is down, so y = -dy

                child.m_position = new Point(x, y);
                child.SetAttribute(ChildAngleKey, current);

                current += childrenSector;
            }
        }

        if (level == tree.Levels.Count - 1) // skip last level
            return;

        // Shift and resize the angle range of each child.
        for( int ii = 0; ii < nodes.Count; ++ii )
        {
            TreeNode parent = nodes[ii];

            for( int jj = 0; jj < parent.Children.Count; ++jj )
            {
                double lowerRange = 0.0;
                double upperRange = 0.0;

                // Set adjacent node pointers
                TreeNode left = null;
                TreeNode right = null;

                TreeNode child_node = parent.Children[jj];
                // Neighbours are searched across the whole next level, not only among siblings,
                // and the search wraps around the circle.
                System.Collections.Generic.List<TreeNode> list = tree.Levels[ level + 1 ];
                int listIndex = list.IndexOf(child_node);
                int lbIndex = listIndex -1;
                int rbIndex = listIndex +1;
                
                // Leaf children need no angle range.
                if( child_node.Children.Count > 0)
                {
                    // Next, set the adjacent pointers, adjusting for the case where there is none
                    bool wrapped_lft = false;
                    
                    // This loop always ends because child_node itself has children. In the worst
                    // case the search wraps back to child_node.
                    do  // find the visible left sibling's angle low
                    {
                        if( lbIndex < 0)
                        {
                            lbIndex = list.Count -1;
                            wrapped_lft = true;
                        }
                        left = list[ lbIndex-- ];
                    }
                    while( left.Children.Count == 0);  // skip over invisible sibling
                    
                    bool wrapped_rt = false;
                    do  // find the visible right sibling's angle high
                    {
                        if( rbIndex >= list.Count)
                        {
                            rbIndex = 0;
                            wrapped_rt = true;
                        }
                        right = list[rbIndex++];
                    }
                    while( right.Children.Count == 0 );  // skip over invisible sibling
                    
                    lowerRange = (double)left.GetAttribute(ChildAngleKey);
                    upperRange = (double)child_node.GetAttribute(ChildAngleKey);
                    double nextUpper = (double)right.GetAttribute(ChildAngleKey);
                    
                    // A wrapped neighbour lies a full turn away, so 360 is subtracted or added to
                    // keep the three angles contiguous.
                    if (wrapped_lft)
                        lowerRange -= 360;
                    
                    if (wrapped_rt)
                        nextUpper += 360;
                    
                    // Compute the angle range each of its possible parents could occupy,
                    // to ensure that the parent differences do not get out of hand.
                    // Thus, nodes that have many children tend to be better centered
                    // under their children than ones with few.
                    
                    double midpoint1 = (lowerRange + upperRange ) /2;
                    double  midpoint2= (upperRange + nextUpper) / 2;
                    
                    if(nextPlaces > 0)
                    {
                        double localLow = upperRange - maxDeviation;
                        double localHigh = upperRange + maxDeviation;
                        
                        if (parent.Children.Count == 1 && level == 0)
                        {
                            // special case for having one one child - make it have the same angle range as the parent
                            midpoint1 = localLow;
                            midpoint2 = localHigh;
                        }
                        else
                        {
                            // This clamps the range to ±maxDeviation around the child's own angle.
                            midpoint1 = Math.Max(midpoint1, localLow);
                            midpoint2 = Math.Min(midpoint2, localHigh);
                        }
                        
                        // A search that returns to child_node means it is the only node with
                        // children on its level, so it gets the full deviation.
                        if ((left == child_node) && (jj != 0))
                            midpoint1 = localLow;
                        
                        if (child_node == right)
                            midpoint2 = localHigh;
                        
                        // Each limit is shrunk by 0.001° so adjacent ranges never touch.
                        midpoint1 += 0.001; // radial rotation violates angle limits
                        midpoint2 -= 0.001; // so endow limites to avoid graphical collisions
                    }
                    
                    // Min and Max keep low ≤ high even if clamping crossed the midpoints.
                    child_node.SetAttribute( AngleLowKey, Math.Min(midpoint1, midpoint2));
                    child_node.SetAttribute( AngleHighKey, Math.Max(midpoint1, midpoint2));
                }
            }
        }
    }

    // Computes the distance from the root at which the nodes on the specified level are placed.
    private double DistanceToParent(int level, TreeLayoutInfo layoutInfo)
    {
	    // Past the deepest level only LevelDistance is used.
	    if(level >= tree.Levels.Count)
		    return layoutInfo.LevelDistance;

	    // The root level sits at distance 0.
	    if(level - 1 < 0)
		    return 0;
		
	    // use the bounds of the parent level
	    double maxRadius = 0.0;
	    double maxChildRadius = 0.0;
        foreach (TreeNode visible in tree.Levels[ level-1])
		{
            Rect b = visible.Bounds;
            double temp = Math.Max(b.Width, b.Height) / 2;
            maxRadius = Math.Max(maxRadius, temp);
		}

	    // Then use the node's bounds
	    foreach( TreeNode tn in tree.Levels[level])
	    {
            Rect rc = tn.Bounds;
            double temp = Math.Max(rc.Width, rc.Height) / 2;
	        maxChildRadius = Math.Max(maxChildRadius, temp);
	    }

        // The distance is cumulative. For example, parents up to 40×20 (radius 20), children up to
        // 30×30 (radius 15), LevelDistance 50 and a parent at 0 give 85.
        return maxRadius + maxChildRadius + layoutInfo.LevelDistance + DistanceToParent(level - 1, layoutInfo);
    }

    private void BoundingRect( TreeNode node, MethodCallVisitor v)
    {
	    object o = v.GetArgument(BoundsArgument);
	    // The first visited node starts the rectangle from its own bounds because the slot is
	    // still null.
	    Rect r = (o != null) ? (Rect)o : node.Bounds;
	    r.Union(node.Bounds);
	    v.SetArgument(BoundsArgument, r);
    }

    private void SetNewPosition( TreeNode node, MethodCallVisitor v )
    {
	    // This is the only step that writes back to the diagram nodes. All earlier steps change
	    // TreeNode copies.
	    node.Node.Bounds = node.Bounds;
    }

    #endregion
}

} // IxvoTran.Layout
