/*
 * Gathers size and position statistics over a set of layout items, derives a padded working area
 * around them, and partitions that area into free rectangles around the items. The second
 * constructor runs Initialize, which walks the items once for the statistics and then calls
 * BuildEmptySpaces. BuildEmptySpaces runs SplitEmptySpaces twice, once per direction, sorts each
 * result and stores it as a TensorInfo in LayoutTensor. During a pass, EmptySpaceSplitter2 cuts
 * every free rectangle an item overlaps. A Hashtable maps each free rectangle to the nodes
 * touching it, so that their per-side runtime lists can be moved onto the new pieces.
 */
using System;
using System.Collections;
using System.Drawing;

internal class LayoutSpace
{
    #region Vars

    private float maxRectSurface;
    private float minRectSurface;
    private float maxRectWidth;
    private float minRectWidth;
    private float maxRectHeight;
    private float minRectHeight;
    private float maxRectX;
    private float minRectX;
    private float maxRectY;
    private float minRectY;
    private float commonHeigth;
    private float commonWidth;
    private double minNodeDistance;
    private LayoutNodeCollection layoutNodes;
    /// <summary>
    /// Free rectangles from every split pass, appended in pass order.
    /// </summary>
    private ArrayList allEmptySpaces;
    /// <summary>
    /// Runtime-data keys that SplitEmptySpaces treats as per-side lists of free rectangles; each
    /// constructor fills this list from layoutKeys.
    /// </summary>
    private ArrayList orthogonalLayoutKeys = new ArrayList();
    private string[] layoutKeys = new string[]
    {
        StringDecoder.Lookup(33766), StringDecoder.Lookup(33733), StringDecoder.Lookup(33654),
        StringDecoder.Lookup(33583), StringDecoder.Lookup(33569), StringDecoder.Lookup(33562),
        StringDecoder.Lookup(33566), StringDecoder.Lookup(33550), StringDecoder.Lookup(33541),
        StringDecoder.Lookup(33014)
    };
    private RectangleF preferedArea = RectangleF.Empty;
    private RectangleF currentArea = RectangleF.Empty;
    private ArrayList emptySpaces = new ArrayList();
    private ArrayList objectsBounds = new ArrayList();
    private ElementGrouper layoutTensor = new ElementGrouper();

    #endregion

    #region Constructors

    public LayoutSpace()
    {
        layoutNodes = new LayoutNodeCollection();
        allEmptySpaces = new ArrayList();
        orthogonalLayoutKeys.AddRange(layoutKeys);
    }

    /// <summary>
    /// Replaces the field-initialized layoutKeys with a second set before copying it into
    /// orthogonalLayoutKeys, so this instance recognizes only the second set. Initialize runs last
    /// because the splitting reads those keys.
    /// </summary>
    public LayoutSpace(LayoutNodeCollection nodes, SizeF spacing)
    {
        layoutKeys = new string[]
        {
            StringDecoder.Lookup(32994), StringDecoder.Lookup(32979), StringDecoder.Lookup(32980),
            StringDecoder.Lookup(32960), StringDecoder.Lookup(32954), StringDecoder.Lookup(32959),
            StringDecoder.Lookup(32947), StringDecoder.Lookup(32937), StringDecoder.Lookup(32932),
            StringDecoder.Lookup(32913)
        };
        allEmptySpaces = new ArrayList();
        layoutNodes = nodes;
        orthogonalLayoutKeys.AddRange(layoutKeys);
        Initialize(layoutNodes, spacing.Width, spacing.Height);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Smallest gap between any endpoint of one range and any endpoint of the other. For [0,10] and
    /// [15,30] the four pairs give 15, 30, 5 and 20, so the result is 5. For nested [0,10] and
    /// [2,8] the result is 2, not zero, since only endpoints are compared.
    /// </summary>
    private double MinRangeDistance(double start1, double end1, double start2, double end2)
    {
        return System.Math.Min(
            System.Math.Min(System.Math.Abs(start1 - start2), System.Math.Abs(start1 - end2)),
            System.Math.Min(System.Math.Abs(end1 - start2), System.Math.Abs(end1 - end2)));
    }

    /// <summary>
    /// Returns the smaller of the horizontal and vertical endpoint gaps, so two rectangles sharing
    /// any edge coordinate on either axis give 0.
    /// </summary>
    private double RectDistance(RectangleF first, RectangleF second)
    {
        double horizontal = MinRangeDistance(first.X, first.Right, second.X, second.Right);
        double vertical = MinRangeDistance(first.Y, first.Bottom, second.Y, second.Bottom);
        return System.Math.Min(horizontal, vertical);
    }

    /// <summary>
    /// An empty collection or an unsupported first item returns before any field is set. An
    /// unsupported later item returns with the statistics only partly gathered and no free
    /// rectangles built.
    /// </summary>
    private void Initialize(LayoutNodeCollection nodes, float spacingX, float spacingY)
    {
        if (nodes.Count <= 0) return;

        object first = nodes[0];
        if (!(first is RectangleF || first is TensorInfo ||
            first is Rectangle || first is ILayoutNode)) return;

        RectangleF firstRect;
        if (first is ILayoutNode) firstRect = (first as ILayoutNode).Bounds;
        else if (first is TensorInfo) firstRect = (first as TensorInfo).Bounds;
        else if (first is RectangleF) firstRect = (RectangleF)first;
        else if (first is Rectangle) firstRect = (RectangleF)(Rectangle)first;
        else return;

        // The first item seeds every minimum, maximum and sum, so the loop starts at index 1.
        // maxRectX and maxRectY track right and bottom edges; minRectX and minRectY track left and
        // top edges.
        maxRectSurface = firstRect.Width * firstRect.Height;
        minRectSurface = firstRect.Width * firstRect.Height;
        maxRectWidth = firstRect.Width;
        minRectWidth = firstRect.Width;
        maxRectHeight = firstRect.Height;
        minRectHeight = firstRect.Height;
        maxRectX = firstRect.Right;
        minRectX = firstRect.X;
        maxRectY = firstRect.Bottom;
        minRectY = firstRect.Y;
        commonHeigth = firstRect.Height;
        commonWidth = firstRect.Width;
        minNodeDistance = 0d;
        layoutNodes = nodes;

        objectsBounds.Add(firstRect);

        for (int index = 1; index < nodes.Count; index++)
        {
            object item = nodes[index];
            // The previous item is read as the same type as the current one, so the collection is
            // expected to hold one kind of item. A neighbor of another type makes the cast throw
            // or the `as` result null.
            object previousItem = nodes[index - 1];
            if (!(item is RectangleF || item is TensorInfo ||
                item is Rectangle || item is ILayoutNode)) return;

            RectangleF current;
            RectangleF previous;
            if (item is ILayoutNode)
            {
                current = (item as ILayoutNode).Bounds;
                previous = (previousItem as ILayoutNode).Bounds;
            }
            else if (item is TensorInfo)
            {
                current = (item as TensorInfo).Bounds;
                previous = (previousItem as TensorInfo).Bounds;
            }
            else if (item is RectangleF)
            {
                current = (RectangleF)item;
                previous = (RectangleF)previousItem;
            }
            else if (item is Rectangle)
            {
                current = (RectangleF)(Rectangle)item;
                previous = (RectangleF)(Rectangle)previousItem;
            }
            else return;

            objectsBounds.Add(current);
            float surface = current.Width * current.Height;
            // commonWidth and commonHeigth are running sums, divided into averages after the loop.
            commonWidth += current.Width;
            commonHeigth += current.Height;

            if (current.Width > maxRectWidth) maxRectWidth = current.Width;
            if (current.Width < minRectWidth) minRectWidth = current.Width;
            if (current.Height > maxRectHeight) maxRectHeight = current.Height;
            if (current.Height < minRectHeight) minRectHeight = current.Height;
            if (current.Right > maxRectX) maxRectX = current.Right;
            if (current.X < minRectX) minRectX = current.X;
            if (current.Bottom > maxRectY) maxRectY = current.Bottom;
            if (current.Y < minRectY) minRectY = current.Y;
            if (surface > maxRectSurface) maxRectSurface = surface;
            if (surface < minRectSurface) minRectSurface = surface;

            // minNodeDistance keeps the largest RectDistance between neighbors in collection
            // order, starting from 0.
            double distance = RectDistance(current, previous);
            if (minNodeDistance < distance) minNodeDistance = distance;
        }

        // The preferred area assumes a square grid. For example, 5 nodes give gridSide = ceil(sqrt
        // 5) = 3; with an average width of 40 and spacingX of 10, the width is (40 + 10) * 3 + 10
        // = 160, raised to maxRectWidth if that is wider.
        float averageWidth = commonWidth / nodes.Count;
        float averageHeight = commonHeigth / nodes.Count;
        double gridSide = System.Math.Ceiling(System.Math.Sqrt((double)nodes.Count));
        double preferedWidth = (averageWidth + spacingX) * gridSide + spacingX;
        double preferedHeight = (averageHeight + spacingY) * gridSide + spacingY;
        float width = System.Math.Max(maxRectWidth, (float)preferedWidth);
        float height = System.Math.Max(maxRectHeight, (float)preferedHeight);
        float minSize = 1f;

        preferedArea = new RectangleF(spacingX, spacingY, width, height);
        // The current area is the items' bounding box padded by the smallest width on the left and
        // right and by the smallest height on the top and bottom. Items spanning X 100..300 with
        // minRectWidth 20 give left 80 and width 300 + 40 - 100 = 240, so the right edge is 320.
        // Each side is at least 1.
        currentArea = new RectangleF(minRectX - minRectWidth, minRectY - minRectHeight,
            System.Math.Max(maxRectX + 2f * minRectWidth - minRectX, minSize),
            System.Math.Max(maxRectY + 2f * minRectHeight - minRectY, minSize));

        BuildEmptySpaces();
    }

    /// <summary>
    /// Each SplitEmptySpaces call assigns a new emptySpaces list, so the TensorInfo from the first
    /// pass keeps its own list and is not overwritten by the second pass.
    /// </summary>
    private void BuildEmptySpaces()
    {
        SplitEmptySpaces(StringDecoder.Lookup(32909), 1f);
        emptySpaces.Sort(new ItemComparer(ItemComparer.SortMode.YThenX));
        allEmptySpaces.AddRange(emptySpaces);
        TensorInfo tensor = new TensorInfo();
        tensor.InfoArrayList = emptySpaces;
        LayoutTensor.YInfoTensor.Add(tensor);

        // The second pass is sorted by X first and stored in XInfoTensor, while the first pass was
        // sorted by ItemComparer and stored in YInfoTensor; allEmptySpaces receives both passes.
        SplitEmptySpaces(StringDecoder.Lookup(32878), 1f);
        emptySpaces.Sort(new SwappedPositionComparer(SwappedPositionComparer.SwappedPositionOrder.XThenY));
        allEmptySpaces.AddRange(emptySpaces);
        tensor = new TensorInfo();
        tensor.InfoArrayList = emptySpaces;
        LayoutTensor.XInfoTensor.Add(tensor);
    }

    /// <summary>
    /// Starts with currentArea as the only free rectangle. For each item in sorted order, every
    /// free rectangle the item overlaps is replaced by the strips around that overlap. Returns
    /// false as soon as direction matches neither looked-up value, leaving emptySpaces as far as it
    /// got; otherwise returns true.
    /// </summary>
    private bool SplitEmptySpaces(string direction, float minSize)
    {
        emptySpaces = new ArrayList();
        emptySpaces.Add(currentArea);
        // spaceNodes maps a free rectangle, hashed by value, to the nodes that overlap or own it.
        Hashtable spaceNodes = new Hashtable();
        ArrayList nodesInSpace = new ArrayList();
        ArrayList newSpaces = new ArrayList();
        bool updated = false;

        // Both lists are sorted with the same comparer so that objectsBounds[index] and
        // layoutNodes[index] are expected to describe the same node; the loop below relies on that
        // pairing.
        objectsBounds.Sort(new ItemComparer(ItemComparer.SortMode.YThenX));
        layoutNodes.SortNodes(new ItemComparer(ItemComparer.SortMode.YThenX));

        for (int index = 0; index < objectsBounds.Count; index++)
        {
            RectangleF objectRect = (RectangleF)objectsBounds[index];
            ArrayList intersected = new ArrayList();

            // Overlapped spaces are collected here and split in a second loop, because adding to
            // or removing from emptySpaces while enumerating it would throw
            // InvalidOperationException.
            foreach (RectangleF space in emptySpaces)
            {
                RectangleF overlap = space;
                overlap.Intersect(objectRect);
                // RectangleF.Intersect leaves Empty when there is no overlap, so a nonzero width
                // or height means the item reaches this space, and the item is recorded among the
                // space's nodes.
                if (overlap.Width != 0f || overlap.Height != 0f)
                {
                    intersected.Add(space);
                    if (spaceNodes.Contains(space)) nodesInSpace = (ArrayList)spaceNodes[space];
                    else nodesInSpace = new ArrayList();

                    nodesInSpace.Add(layoutNodes[index]);
                    spaceNodes[space] = nodesInSpace;
                }
            }

            foreach (RectangleF space in intersected)
            {
                RectangleF overlap = objectRect;
                overlap.Intersect(space);
                EmptySpaceSplitter2 splitter = new EmptySpaceSplitter2();
                splitter.Bounds = overlap;

                // Overlaps smaller than minSize on both sides are skipped and the space stays
                // whole. With minSize 1, an overlap of 0.5 by 0.8 is skipped, but 0.5 by 3 is
                // split.
                if (!(overlap.Width < minSize && overlap.Height < minSize))
                {
                    splitter.EmptySpace = space;
                    // ArrayList.Remove drops the first value-equal rectangle, which is the space
                    // being split.
                    emptySpaces.Remove(splitter.EmptySpace);

                    if (direction == StringDecoder.Lookup(32865)) newSpaces = splitter.SplitEmptySpaceHorizontal(layoutNodes[index], minSize);
                    else if (direction == StringDecoder.Lookup(32860)) newSpaces = splitter.SplitEmptySpaceVertical(layoutNodes[index], minSize);
                    else return false;

                    foreach (RectangleF newSpace in newSpaces)
                    {
                        // A strip is added only once even when neighboring splits produce the same
                        // rectangle, and the current node becomes an owner of each strip.
                        if (!emptySpaces.Contains(newSpace)) emptySpaces.Add(newSpace);

                        if (spaceNodes.Contains(newSpace)) nodesInSpace = (ArrayList)spaceNodes[newSpace];
                        else nodesInSpace = new ArrayList();

                        if (!nodesInSpace.Contains(layoutNodes[index])) nodesInSpace.Add(layoutNodes[index]);
                        spaceNodes[newSpace] = nodesInSpace;
                    }

                    // Nodes already linked to the replaced space get their side lists moved over
                    // to the new strips that lie near them.
                    if (spaceNodes.Contains(space))
                    {
                        updated = false;
                        nodesInSpace = (ArrayList)spaceNodes[space];
                        for (int k = 0; k < nodesInSpace.Count; k++)
                        {
                            if (!(nodesInSpace[k] is ILayoutNode)) continue;

                            ILayoutNode node = nodesInSpace[k] as ILayoutNode;
                            IDictionary runtimeData = node.RuntimeData;
                            RectangleF nodeBounds = node.Bounds;

                            // Iterates a copy of the runtime data because entries are written back
                            // inside the loop, which would break enumeration of the live
                            // dictionary. Keys not in OrthogonalLayoutKeys are skipped; the values
                            // of the remaining keys must be ArrayLists.
                            foreach (DictionaryEntry entry in new Hashtable(runtimeData))
                            {
                                if (!OrthogonalLayoutKeys.Contains(entry.Key)) continue;

                                ArrayList sideSpaces = (ArrayList)entry.Value;
                                if (!sideSpaces.Contains(space)) continue;
                                bool keyUpdated = false;

                                foreach (RectangleF newSpace in newSpaces)
                                {
                                    RectangleF test = newSpace;
                                    // The test rectangle starts minSize to the left of and above
                                    // the node but keeps the node's right and bottom edges. Bounds
                                    // (10,10,20,20) with minSize 1 give (9,9,21,21), which still
                                    // ends at 30.
                                    RectangleF inflated = new RectangleF(nodeBounds.X - minSize, nodeBounds.Y - minSize,
                                        nodeBounds.Width + minSize, nodeBounds.Height + minSize);
                                    test.Intersect(inflated);
                                    if ((test.Width != 0f || test.Height != 0f) && !sideSpaces.Contains(newSpace))
                                    {
                                        sideSpaces.Add(newSpace);
                                        updated = true;
                                        keyUpdated = true;

                                        ArrayList spaceOwners;
                                        if (spaceNodes.Contains(newSpace)) spaceOwners = (ArrayList)spaceNodes[newSpace];
                                        else spaceOwners = new ArrayList();

                                        if (spaceOwners.Count == 0 || !spaceOwners.Contains(nodesInSpace[k]))
                                        {
                                            spaceOwners.Add(nodesInSpace[k]);
                                            spaceNodes[newSpace] = spaceOwners;
                                        }
                                    }
                                }

                                // The old space leaves this side list only when at least one new
                                // strip was added to it, so a side list never loses a space
                                // without gaining a replacement.
                                if (keyUpdated)
                                {
                                    sideSpaces.Remove(space);
                                    node.RuntimeData[entry.Key] = sideSpaces;
                                }
                            }
                        }

                        // The old space's entry in spaceNodes is removed only when some node was
                        // moved onto a new strip. updated is reset for each space being split.
                        if (updated) spaceNodes.Remove(space);
                    }
                    else
                    {
                        updated = false;
                    }
                }
            }
        }
        return true;
    }

    #endregion

    #region Properties

    public ArrayList OrthogonalLayoutKeys { get => orthogonalLayoutKeys; set => orthogonalLayoutKeys = value; }
    public ArrayList AllEmptySpaces { get => allEmptySpaces; set => allEmptySpaces = value; }
    public ElementGrouper LayoutTensor { get => layoutTensor; set => layoutTensor = value; }
    public ArrayList ObjectsBounds { get => objectsBounds; set => objectsBounds = value; }
    public RectangleF PreferedArea { get => preferedArea; set => preferedArea = value; }
    public RectangleF CurrentArea { get => currentArea; set => currentArea = value; }
    public double MinNodeDistance { get => minNodeDistance; set => minNodeDistance = value; }
    public float MaxRectSurface { get => maxRectSurface; set => maxRectSurface = value; }
    public float MinRectSurface { get => minRectSurface; set => minRectSurface = value; }
    public float MaxRectWidth { get => maxRectWidth; set => maxRectWidth = value; }
    public float MinRectWidth { get => minRectWidth; set => minRectWidth = value; }
    public float MaxRectHeight { get => maxRectHeight; set => maxRectHeight = value; }
    public float MinRectHeight { get => minRectHeight; set => minRectHeight = value; }
    public float MaxRectX { get => maxRectX; set => maxRectX = value; }
    public float MinRectX { get => minRectX; set => minRectX = value; }
    public float MaxRectY { get => maxRectY; set => maxRectY = value; }
    public float MinRectY { get => minRectY; set => minRectY = value; }
    public float CommonHeigth { get => commonHeigth; set => commonHeigth = value; }
    public float CommonWidth { get => commonWidth; set => commonWidth = value; }

    #endregion
}
