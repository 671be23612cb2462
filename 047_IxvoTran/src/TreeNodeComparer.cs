/*
 * Sorts tree nodes by Order for the shape kinds that use it: descending for Diamond, ascending for
 * Triangle, Ellipse and Hexagon, and all equal for every other kind.
 */
using System.Collections.Generic;

internal class TreeNodeComparer : IComparer<TreeNode>
{
    private ShapeKind kind;

    public TreeNodeComparer(ShapeKind kind)
    {
        this.kind = kind;
    }

    public int Compare(TreeNode x, TreeNode y)
    {
        if (this.kind == ShapeKind.Diamond)
        {
            return -Comparer<int>.Default.Compare(x.Order, y.Order);
        }
        if (this.kind == ShapeKind.Triangle || this.kind == ShapeKind.Ellipse || this.kind == ShapeKind.Hexagon)
        {
            return Comparer<int>.Default.Compare(x.Order, y.Order);
        }
        return 0;
    }
}
