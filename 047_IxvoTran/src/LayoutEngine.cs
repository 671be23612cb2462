/*
 * Arranges a tree of nodes level by level and writes the results back to the diagram nodes.
 * ExecuteWithProgress builds a TreeLayoutEngine and counts the nodes in one traversal to size the
 * progress reports. Arrange then walks the tree depth-first, placing each node at a running cursor
 * that moves along one axis. Each level is then shifted across the other axis by the thickness of
 * earlier levels plus Spacing, and a last traversal copies the computed bounds to the underlying
 * nodes. The cursor, counters and callback are instance fields reset at the start of each run, so
 * two runs on one instance at once would share them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Layout;
using IxvoTran.Diagramming;


internal class LayoutEngine : ILayoutExecutor
{
    /**
     * Constructor.
     */
    public LayoutEngine()
    {
    }

    /// <summary>
    /// Number of arranged nodes per progress report; each run starts it again at 1.
    /// </summary>
    int step = 1;

    /// <summary>
    /// Runs the layout with no progress reporting.
    /// </summary>
    public bool Execute(ITreeMapNode root, StackOptions options)
    {
        return ExecuteWithProgress(root, options, null);
    }

    public bool ExecuteWithProgress(ITreeMapNode root, StackOptions options, ProgressCallback callback)
    {
        // Captured before the engine runs and used as the origin and offset source when IsCentered
        // is set.
        Microsoft.Maui.Graphics.Rect rootBounds = root.Bounds;

        this.engine = new TreeLayoutEngine(options.Mode, options.Comparer);

        // If the engine fails, no node is moved and false is returned.
        if (!this.engine.Layout(root))
            return false;

        if (options.IsCentered == true)
        {
            positionX = rootBounds.Left;
            positionY = rootBounds.Top;
        }
        else
        {
            // Without centring, BoxSize gives the starting position of the cursor.
            positionX = options.BoxSize.Width;
            positionY = options.BoxSize.Height;
        }

        // Count the nodes
        VisitContext pass = new VisitContext(this.CountNode);

        // State is reset before counting so a repeat run on the same instance starts from zero.
        this.count = 0;
        this.stepPosition = 0;
        this.step = 1;
        this.progress = callback;
        this.engine.Traverse(this.engine.Root, pass);

        // count / 100 is integer division, so only 200 or more nodes change step; e.g. 450 nodes
        // gives step 4 and count 450 / 4 + 1 = 113 reports.
        double ratio = count / 100;
        if (ratio > 1)
        {
            step = (int)Math.Floor(ratio);
            count = count / step + 1;
        }

        // The first report is 0 of count, so Arrange starts with stepPosition at 1.
        if (callback != null)
            callback(this.stepPosition++, count);

        // Arrangement pass
        this.Arrange(this.engine.Root, options);

        int levelsInTreeDepth, levelIndex;
        double maxLevelWidth;

        // Measure the thickness of each level
        List<double> maxLevelWidths = new List<double>();
        // A level's thickness is its largest width for horizontal placements (Bottom, Left),
        // otherwise its largest height.
        for (levelsInTreeDepth = 0; levelsInTreeDepth < this.engine.Levels.Count; levelsInTreeDepth++)
        {
            List<TreeNode> levelNodes = this.engine.Levels[levelsInTreeDepth];
            maxLevelWidth = 0.0;
            for (levelIndex = 0; levelIndex < levelNodes.Count; levelIndex++)
            {
                if (options.IsHorizontal)
                {
                    // Horizontal layout - align widths
                    maxLevelWidth = Math.Max(maxLevelWidth, levelNodes[levelIndex].Bounds.Width);
                }
                else
                {
                    // Vertical layout - align heights
                    maxLevelWidth = Math.Max(maxLevelWidth, levelNodes[levelIndex].Bounds.Height);
                }
            }
            maxLevelWidths.Add(maxLevelWidth);
        }

        // Obtain offset
        double offsetTotal = 0.0;

        if (options.IsCentered == true)
        {
            switch (options.Placement)
            {
                case EdgeSides.Right:
                    offsetTotal = rootBounds.Top;
                    break;
                case EdgeSides.Left:
                    offsetTotal = rootBounds.Left;
                    break;
            }
        }
        else
        {
            // The sum skips level 0: thicknesses 30, 40, 50 with Spacing 10 give 40+10+50+10 =
            // 110, plus the BoxSize part.
            double totalTreeBreadth = 0.0;

            for (int i = 1; i < maxLevelWidths.Count; i++)
            {
                totalTreeBreadth += maxLevelWidths[i];
                totalTreeBreadth += options.Spacing;
            }

            totalTreeBreadth += options.IsHorizontal ? options.BoxSize.Width : options.BoxSize.Height;

            // Only Right and Left use this breadth, since their offset steps backwards from the
            // far side; Top and Bottom start at 0.
            switch (options.Placement)
            {
                case EdgeSides.Right:
                case EdgeSides.Left:
                    offsetTotal = totalTreeBreadth;
                    break;
            }
        }

        // Move levels
        for (levelsInTreeDepth = 0; levelsInTreeDepth < this.engine.Levels.Count; levelsInTreeDepth++)
        {
            List<TreeNode> levelNodes = this.engine.Levels[levelsInTreeDepth];
            for (levelIndex = 0; levelIndex < levelNodes.Count; levelIndex++)
            {
                Microsoft.Maui.Graphics.Rect rectbounds = levelNodes[levelIndex].Bounds;

                // Top and Right shift levels along y, Bottom and Left along x.
                if (options.IsVertical)
                {
                    rectbounds = rectbounds.Offset(0, offsetTotal);
                }
                else
                {
                    rectbounds = rectbounds.Offset(offsetTotal, 0);
                }
                levelNodes[levelIndex].Bounds = rectbounds;
            }

            // After a level moves, the offset changes by Spacing plus that level's thickness,
            // forward for Top and Bottom and backward for Right and Left.
            switch (options.Placement)
            {
                case EdgeSides.Top:
                    offsetTotal += options.Spacing + (double)maxLevelWidths[levelsInTreeDepth];
                    break;
                case EdgeSides.Right:
                case EdgeSides.Left:
                    offsetTotal += -(options.Spacing + (double)maxLevelWidths[levelsInTreeDepth]);
                    break;
                case EdgeSides.Bottom:
                    offsetTotal += options.Spacing + (double)maxLevelWidths[levelsInTreeDepth];
                    break;
                default:
                    break;
            }
        }

        // Bounds reach the underlying nodes only here, after every level has been shifted.
        this.engine.Traverse(this.engine.Root, new VisitContext(this.ApplyBounds));

        // The last report is count of count, however many steps Arrange reported.
        if (callback != null)
            callback(count, count);

        return true;
    }

    /// <summary>
    /// Running cursor that Arrange advances after each placed node.
    /// </summary>
    private double positionX;
    private double positionY;
    /// <summary>
    /// Holds the node count, then the number of progress reports once step is above 1.
    /// </summary>
    private int count;
    private int stepPosition;
    private TreeLayoutEngine engine;
    private ProgressCallback progress;

    private void CountNode(TreeNode node, VisitContext context)
    {
        count++;
    }

    /// <summary>
    /// Arranges the nodes in the tree and passes execution
    /// to their children.
    /// </summary>
    private void Arrange(TreeNode node, StackOptions options)
    {
        // Reports only on every step-th node, as stepPosition / step.
        if (progress != null)
        {
            if (stepPosition % step == 0)
                progress(stepPosition / step, count);
            stepPosition++;
        }

        double xPos = positionX;
        double yPos = positionY;

        Microsoft.Maui.Graphics.Rect bounds = new Microsoft.Maui.Graphics.Rect(xPos, yPos, node.Bounds.Width, node.Bounds.Height);

        // Left placement right-aligns each node with the root's right edge; Right placement
        // bottom-aligns it with the root's bottom edge.
        if (options.Placement == EdgeSides.Left)
        {
            Microsoft.Maui.Graphics.Rect parentBounds = this.engine.Root.Bounds;
            double nodeWidth = bounds.Width;
            bounds = new Microsoft.Maui.Graphics.Rect(parentBounds.Right - nodeWidth, bounds.Top, bounds.Width, bounds.Height);
        }

        if (options.Placement == EdgeSides.Right)
        {
            Microsoft.Maui.Graphics.Rect parentBounds = this.engine.Root.Bounds;
            double nodeHeight = bounds.Height;
            bounds = new Microsoft.Maui.Graphics.Rect(bounds.Left, parentBounds.Bottom - nodeHeight, bounds.Width, bounds.Height);
        }

        node.Bounds = bounds;

        // Top and Right move x by the node width plus Gap, Bottom and Left move y by its height
        // plus Gap, so each node in preorder starts past the one before.
        switch (options.Placement)
        {
            case EdgeSides.Top:
            case EdgeSides.Right:
                positionX += bounds.Width + options.Gap;
                break;
            case EdgeSides.Bottom:
            case EdgeSides.Left:
                positionY += bounds.Height + options.Gap;
                break;
        }

        // Children are placed after their parent, giving a preorder sequence along the cursor.
        foreach (TreeNode childNode in node.Children)
        {
            Arrange(childNode, options);
        }
    }

    /// <summary>
    /// Applies the computed bounds to the underlying nodes.
    /// </summary>
    private void ApplyBounds(TreeNode node, VisitContext context)
    {
        node.Node.Bounds = node.Bounds;
    }
}
