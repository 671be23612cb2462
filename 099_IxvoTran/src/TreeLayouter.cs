/*
 * Places a tree's nodes in two passes and then copies the result to the source nodes.
 * TryPlaceWithProgress builds a TreeLayout2 from the root and walks it once to count nodes for
 * progress. ArrangeNode then lays the nodes out in pre-order along one axis, using the nextX/nextY
 * cursor. A per-level pass then shifts each level along the other axis by the sizes of the levels
 * before it. Positions stay on the TreeNode objects until the final traversal with ApplyBounds
 * writes them to the layout nodes, and the fields hold state for one call that is reset at its
 * start.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

internal class TreeLayouter : ILayoutPlacer
{
    /// <summary>
    /// Running cursor for the next node's position; ArrangeNode advances only nextX for Down and
    /// Up, and only nextY for Right and Left.
    /// </summary>
    private float nextX;
    private float nextY;
    private TreeLayout2 tree;
    private ProgressCallback progress;
    private int progressStep;
    private int progressTotal;
    /// <summary>
    /// Number of arranged nodes per progress report; it stays 1 unless the tree has at least 200
    /// nodes.
    /// </summary>
    private int progressInterval = 1;

    public bool TryPlace(ILayoutNode aSource, TreeLayoutSettings aParameters)
    {
        return TryPlaceWithProgress(aSource, aParameters, null);
    }

    public bool TryPlaceWithProgress(ILayoutNode aSource, TreeLayoutSettings aParameters, ProgressCallback aOnProgress)
    {
        RectangleF rootBounds = aSource.Bounds;

        // build generalized tree using the root node as the tree root
        tree = new TreeLayout2(aParameters.Balance, aParameters.BalanceFunction);
        // A false result from TreeLayout2.Layout ends the call before any bounds are assigned
        // here.
        if (!tree.Layout(aSource))
            return false;

        // set target root bounds
        if (aParameters.KeepRootPosition)
        {
            nextX = rootBounds.Left;
            nextY = rootBounds.Top;
        }
        else
        {
            nextX = aParameters.Margins.Width;
            nextY = aParameters.Margins.Height;
        }

        // count all nodes
        progressTotal = 0;
        progressStep = 0;
        progressInterval = 1;
        progress = aOnProgress;
        TreeVisitor dummyOperation = new TreeVisitor(new NodeVisitAction(CountNode));
        tree.Traverse(tree.Root, dummyOperation);

        // report progress periodically for large trees
        float vertexCountLimit = progressTotal / 100;
        // The integer division happens before the conversion to float. E.g. 450 nodes give 4, so
        // every fourth node is reported and the total becomes 450 / 4 + 1 = 113 reports.
        if (vertexCountLimit > 1)
        {
            progressInterval = (int)Math.Floor(vertexCountLimit);
            progressTotal = progressTotal / progressInterval + 1;
        }

        // The first report is step 0, and progressStep moves on to 1.
        if (aOnProgress != null)
            aOnProgress(progressStep++, progressTotal);

        // arrange nodes recursively
        ArrangeNode(tree.Root, aParameters);

        // layer nodes
        List<float> levelSizes = new List<float>();
        for (int level = 0; level < tree.TreeLevels.Count; level++)
        {
            List<TreeNode> levelVertexes = tree.TreeLevels[level];
            float levelSize = 0f;
            for (int vertex = 0; vertex < levelVertexes.Count; vertex++)
            {
                if (aParameters.IsHorizontal)
                    levelSize = Math.Max(levelSize, levelVertexes[vertex].Bounds.Width);
                else
                    levelSize = Math.Max(levelSize, levelVertexes[vertex].Bounds.Height);
            }
            // levelSizes[i] is the largest extent of level i along the level axis: widths for Left
            // and Right, heights for Up and Down.
            levelSizes.Add(levelSize);
        }

        // offset root
        float rootPosition = 0f;
        // With KeepRootPosition, only Up and Left start from the root's old edge; Down and Right
        // add nothing, because ArrangeNode already started the cursor at the root's corner.
        if (aParameters.KeepRootPosition)
        {
            if (aParameters.Direction == LinkOptions.Up)
                rootPosition = rootBounds.Top;
            if (aParameters.Direction == LinkOptions.Left)
                rootPosition = rootBounds.Left;
        }
        else
        {
            float requiredSpace = 0f;
            // The sum starts at level 1, so for Left and Up the root level is placed past the
            // space of all deeper levels plus the margin, and the loop below then steps back
            // towards the margin.
            for (int levelIndex = 1; levelIndex < levelSizes.Count; levelIndex++)
            {
                requiredSpace += levelSizes[levelIndex];
                requiredSpace += aParameters.LevelDistance;
            }

            if (aParameters.IsHorizontal)
                requiredSpace += aParameters.Margins.Width;
            else
                requiredSpace += aParameters.Margins.Height;

            if (aParameters.Direction == LinkOptions.Left || aParameters.Direction == LinkOptions.Up)
                rootPosition = requiredSpace;
        }

        // set nodes to their levels
        for (int level = 0; level < tree.TreeLevels.Count; level++)
        {
            List<TreeNode> levelVertexes = tree.TreeLevels[level];
            for (int vertex = 0; vertex < levelVertexes.Count; vertex++)
            {
                RectangleF vertexBounds = levelVertexes[vertex].Bounds;

                // Offsets are added to the positions set by ArrangeNode. E.g. for Down with level
                // sizes 30 and 40 and LevelDistance 10, level 0 moves by 0 and level 1 moves by
                // 40.
                if (aParameters.IsVertical)
                    vertexBounds.Offset(0, rootPosition);
                else
                    vertexBounds.Offset(rootPosition, 0);

                levelVertexes[vertex].Bounds = vertexBounds;
            }

            switch (aParameters.Direction)
            {
                case LinkOptions.Right:
                case LinkOptions.Down:
                    rootPosition += aParameters.LevelDistance + levelSizes[level];
                    break;
                case LinkOptions.Left:
                case LinkOptions.Up:
                    rootPosition -= (aParameters.LevelDistance + levelSizes[level]);
                    break;
                default:
                    break;
            }
        }

        // apply changes
        tree.Traverse(tree.Root, new TreeVisitor(new NodeVisitAction(ApplyBounds)));

        // The last report always equals the total, whatever step the counter reached.
        if (aOnProgress != null)
            aOnProgress(progressTotal, progressTotal);

        return true;
    }

    private void CountNode(TreeNode aVertex, TreeVisitor aEventArgs)
    {
        progressTotal++;
    }

    private void ArrangeNode(TreeNode aVertex, TreeLayoutSettings aParameters)
    {
        if (progress != null)
        {
            // Only every progressInterval-th node is reported, and the step is divided by the
            // interval so it stays within progressTotal.
            if (progressStep % progressInterval == 0)
                progress(progressStep / progressInterval, progressTotal);
            progressStep++;
        }
        // arrange node boundaries
        float orth = nextX;
        float main = nextY;
        RectangleF arrangedBounds = new RectangleF(orth, main, aVertex.Bounds.Width, aVertex.Bounds.Height);

        // For Left, each node's right edge is lined up with the current right edge of the root's
        // bounds, so the tree grows from that edge; Up does the same with the bottom edge.
        if (aParameters.Direction == LinkOptions.Left)
        {
            // reverse horizontal coordinate
            RectangleF rootBounds = tree.Root.Bounds;
            float width = arrangedBounds.Width;
            arrangedBounds = new RectangleF(rootBounds.Right - width, arrangedBounds.Top,
                arrangedBounds.Width, arrangedBounds.Height);
        }

        if (aParameters.Direction == LinkOptions.Up)
        {
            // reverse vertical coordinate
            RectangleF rootBounds = tree.Root.Bounds;
            float vertexHeight = arrangedBounds.Height;
            arrangedBounds = new RectangleF(arrangedBounds.Left,
                rootBounds.Bottom - vertexHeight, arrangedBounds.Width, arrangedBounds.Height);
        }


        aVertex.Bounds = arrangedBounds;

        switch (aParameters.Direction)
        {
            case LinkOptions.Down:
            case LinkOptions.Up:
                nextX += arrangedBounds.Width + aParameters.NodeDistance;
                break;
            case LinkOptions.Right:
            case LinkOptions.Left:
                nextY += arrangedBounds.Height + aParameters.NodeDistance;
                break;
        }

        // Children are arranged after their parent, so the cursor visits nodes in pre-order.
        foreach (TreeNode child in aVertex.Children)
            ArrangeNode(child, aParameters);
    }

    private void ApplyBounds(TreeNode aVertex, TreeVisitor aEventArgs)
    {
        // Copies the computed bounds to the layout node that the TreeNode wraps.
        aVertex.Node.Bounds = aVertex.Bounds;
    }
}
