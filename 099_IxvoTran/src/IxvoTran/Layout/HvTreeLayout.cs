/*
 * Lays out a tree in which each node has at most two children, and a node with one child may have
 * only a leaf below it. Each node's children go one level distance below it and to its side.
 * Layout builds a Tree from the root and rejects any other shape through HasSingleChild.
 * PlaceLevel then assigns positions recursively and returns each subtree's extent. The whole tree
 * is shifted by one offset, taken either from the root's old corner or from the smallest corner of
 * all nodes plus the margins. A last pass copies each tree node's bounds back to its diagram node.
 */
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
/// Performs horizontal/vertical tree layout.
/// </summary>
[Licensing.Access(Licensing.AccessType.Unlimited)]
internal class HvTreeLayout : ITreeLayout
{
    #region Variables

    // visitor argument slots
    private const int OffsetXArgument = 0;
    private const int OffsetYArgument = 1;

    /// <summary>
    /// Set on each Layout call and read by PlaceLevel, so PlaceLevel is valid only after Layout has
    /// stored the tree and the options.
    /// </summary>
    private Tree tree;
    private TreeLayoutInfo layout;

    #endregion

    #region Layout

    /// <summary>
    /// Position's nodes according to horizontal/vertical tree layout.
    /// </summary>
    /// <param name="root">First node in nodes hierarchy.</param>
    /// <param name="layoutInfo">Specifies tree layout options.</param>
    /// <returns>true if layout completed successfully, false otherwise.</returns>
    public bool Layout(INode root, TreeLayoutInfo layoutInfo)
    {
	    return Layout(root, layoutInfo, null);
    }

    /// <summary>
    /// Position's nodes according to horizontal/vertical tree layout.
    /// </summary>
    /// <param name="root">First node in nodes hierarchy.</param>
    /// <param name="layoutInfo">Specifies tree layout options.</param>
    /// <param name="func">Called on each layout iteration.</param>
    /// <returns>true if layout completed successfully, false otherwise.</returns>
    public bool Layout( INode root, TreeLayoutInfo layoutInfo, LayoutProgress func )
    {
        Rect oldBounds = root.Bounds;
        tree = new Tree( layoutInfo.Balance, layoutInfo.Children );
        if ( !tree.Organize( root ) )
            return false;

        layout = layoutInfo;
        TreeNode n = tree.Root;

        // A node with three or more children, or with a single child that has children of its own,
        // makes layout fail before any position is assigned.
        if (!HasSingleChild(n))
            return false;

        // These defaults apply to any other Balance value: start without inversion and flip it at
        // every level, so branches alternate sides. The two named balances fix the inversion for
        // all levels.
        bool invertBalance = false;
        bool invertBalanceOdd = true;
        switch (layoutInfo.Balance)
        {
        case TreeLayoutBalance.toLeftOrTop:
            invertBalance = false;
            invertBalanceOdd = false;
            break;
        case TreeLayoutBalance.toRightOrBottom:
            invertBalance = true;
            invertBalanceOdd = false;
            break;
        }
        PlaceLevel(n, new Point(0, 0), invertBalance, invertBalanceOdd);
        double dx = 0, dy = 0;

        if (layoutInfo.PreserveCenter)
        {
            // Moves every node by the root's displacement, so the root keeps the top-left corner
            // it had before layout.
            dx = oldBounds.Left - n.Bounds.Left;
            dy = oldBounds.Top - n.Bounds.Top;
        }
        else
        {
            double left = n.Bounds.Left;
            double top = n.Bounds.Top;
            // Seeded with the root's corner, MinCorner finds the smallest left and top over the
            // whole tree. For example, a smallest left of -30 with Margins.Width 20 gives dx 50,
            // so the leftmost node starts at x 20.
            MinCorner(n, ref left, ref top);
            dx = layoutInfo.Margins.Width - left;
            dy = layoutInfo.Margins.Height - top;
        }

        MethodCallVisitor translate_var = new MethodCallVisitor(new VisitOperation(Translate));
        translate_var.SetArgument(OffsetXArgument, dx);
        translate_var.SetArgument(OffsetYArgument, dy);
        
        // The offsets travel in visitor argument slots because the callback receives only the node
        // and the visitor. Translation must finish before SetNewPosition copies the bounds back.
        tree.InvokeNodes(n, translate_var);

        tree.InvokeNodes( tree.Root, new MethodCallVisitor( new VisitOperation( SetNewPosition ) ) );

        return true;
    }

    /// <summary>
    /// Puts node at position and lays out its subtree, returning the subtree's extent as an offset
    /// from position, signed like the margins. With invertBalance, the first child goes one level
    /// below and the second to the side, past the first child's width. Otherwise the second child
    /// goes to the side first and the first child below, past the second child's height. Example
    /// with LevelDistance 10 and no inversion: a node at (0,0) with two leaves puts child 1 at
    /// (10,0) and child 0 at (0,10), and returns (10,10).
    /// </summary>
    private Point PlaceLevel(TreeNode node, Point position, bool invertBalance, bool invertOdd)
    {
        double horMargin = layout.LevelDistance; 

        // for layouts where root is on the right we must negate the horizontal margin
        if ((layout.Direction & TreeLayoutDirections.toRight) == TreeLayoutDirections.toRight)
            horMargin = -horMargin;

        double verMargin = layout.LevelDistance;

        if ((layout.Direction & TreeLayoutDirections.toTop) == TreeLayoutDirections.toTop)
            verMargin = -verMargin;
                
        node.m_position = position;
        
        // A leaf adds no extent beyond its own position.
        if (node.Children.Count == 0)
            return new Point(0, 0);
            
        if (invertBalance)
        {
            Point pos = position;
            pos.Y += verMargin;
            // When invertOdd is set, children get the flipped flag, so inversion alternates per
            // level; otherwise they inherit it.
            Point overshi = PlaceLevel(node.Children[0], pos, invertOdd ? !invertBalance : invertBalance, invertOdd);
                
            Point pos2 = position;
            pos2.X += overshi.X + horMargin;
        
            Point overshe = default(Point);
            
            if (node.Children.Count > 1)
                overshe = PlaceLevel(node.Children[1], pos2, invertOdd ? !invertBalance : invertBalance, invertOdd);
      
            return new Point(overshi.X + overshe.X + (node.Children.Count > 1 ? horMargin : 0), HelperMaximize(overshi.Y+verMargin, overshe.Y));
        }
        else
        {
            Point pos = position;
            pos.X += horMargin;
        
            Point overshe = new Point();
                
            if (node.Children.Count > 1)
                overshe = PlaceLevel(node.Children[1], pos, invertOdd ? !invertBalance : invertBalance, invertOdd);
            
            Point pos1 = position;
            pos1.Y += overshe.Y + verMargin;
                              
            Point overshi = PlaceLevel(node.Children[0], pos1, invertOdd ? !invertBalance : invertBalance, invertOdd);
            
            return new Point(HelperMaximize(overshi.X, overshe.X + (node.Children.Count > 1 ? horMargin : 0)), overshi.Y + overshe.Y + verMargin);            
        }
    }

    /// <summary>
    /// Returns whichever value lies farther from zero, keeping its sign, or b on a tie. Extents are
    /// negative when the margins are negated for toRight or toTop.
    /// </summary>
    private  double HelperMaximize(double a, double b)
    {
        if(Math.Abs(a) > Math.Abs(b) ) 
            return a;
        
        return b;
    }
    
    /// <summary>
    /// Accepts a node with no children, with one leaf child, or with two children that each pass
    /// recursively.
    /// </summary>
    private bool HasSingleChild(TreeNode node)
    {    
        int c = node.Children.Count;

        if (c == 0)
            return true;
        
        if (node.Children.Count == 1)
        {
            int childs = node.Children[0].Children.Count;
            if (childs == 0)
                return true;
            
            return false;
        }
        else if (node.Children.Count == 2)
        {
            if (!HasSingleChild(node.Children[0]))
                return false;
                
            if (!HasSingleChild(node.Children[1]))
                return false;
                
            return true;
        }
        return false;
    }

    private void SetNewPosition( TreeNode node, MethodCallVisitor v )
    {
        // Writes the computed bounds onto the diagram node, after every tree node has been
        // translated.
        node.Node.Bounds = node.Bounds;
    }

    private void MinCorner(TreeNode node, ref double left, ref double top)
    {
        left = Math.Min(left, node.Bounds.Left);
        top = Math.Min(top, node.Bounds.Top);
        for (int i = 0; i < node.Children.Count; i++)
            MinCorner(node.Children[i], ref left, ref top);
    }

    private void Translate(TreeNode node, MethodCallVisitor v)
    {
        // The slots hold boxed values, so these casts require the doubles set in Layout.
        double x = (double) v.GetArgument(OffsetXArgument);
        double y = (double) v.GetArgument(OffsetYArgument);

        Rect r = node.Bounds;
        r = Interop.AdjustRect(r, x, y);
        node.Bounds = r;
    }

    #endregion
}

} // IxvoTran.Layout
