/*
 * Indexes items by their bounding rectangles so that point, rectangle and polyline lookups only
 * test items in the parts of a fixed area a query reaches. The constructor picks a fixed depth
 * from the item count and bucket size, nodes split the area into quarters down to that depth, and
 * only the deepest nodes hold items, each keeping every item whose rectangle crosses it. Items not
 * wholly inside the area are also kept apart and scanned when a query may reach outside. Add and
 * Remove find leaves through an item's rectangle, creating missing branches on demand.
 */
using System.Drawing;
internal class QuadTree<T0>
{
  /// <summary>
  /// Every indexed item with its rectangle; it is the dictionary passed to the constructor, not a
  /// copy, so Add and Remove also change the caller's dictionary.
  /// </summary>
  private System.Collections.Generic.Dictionary<T0, RectangleF> itemRects = null;
  private RectangleF treeBounds = default(RectangleF);
  private int bucketSize = 0;
  private QuadTree<T0>.QuadNode root = null;
  /// <summary>
  /// Items whose rectangles are not wholly inside treeBounds; one that crosses the edge is both
  /// here and in leaves, so Query must remove duplicates.
  /// </summary>
  private System.Collections.Generic.Dictionary<T0, RectangleF> outsideItems = null;
  /// <summary>
  /// Depth of the leaves, with the root at depth 0; at least 1, so there are up to 4^maxDepth
  /// leaves.
  /// </summary>
  private int maxDepth = 0;
  class QuadNode
  {
    internal System.Collections.Generic.Dictionary<T0, RectangleF> items = null;
    internal System.Collections.Generic.List<QuadTree<T0>.QuadNode> children = null;
    internal RectangleF bounds = default(RectangleF);
    /// <summary>
    /// Hands each quadrant only the items crossing it, so every leaf at targetDepth gets its own
    /// filtered dictionary; a branch with no items stops without children.
    /// </summary>
    internal void Build(int depth, int targetDepth, System.Collections.Generic.Dictionary<T0, RectangleF> nodeItems)
    {
      if (depth == targetDepth)
      {
        this.items = nodeItems;
      }
      else
      {
        if (nodeItems.Count > 0)
        {
          this.children = new System.Collections.Generic.List<QuadTree<T0>.QuadNode>();
          foreach (RectangleF quadrant in QuadTree<T0>.Quadrants(this.bounds))
          {
            QuadTree<T0>.QuadNode child = new QuadTree<T0>.QuadNode();
            child.bounds = quadrant;
            child.Build(depth + 1, targetDepth, QuadTree<T0>.ItemsIntersecting(nodeItems, quadrant));
            this.children.Add(child);
          }
        }
      }
    }
    /// <summary>
    /// Prunes whole branches whose bounds fail the predicate, then tests each leaf item's own
    /// rectangle with the same predicate.
    /// </summary>
    internal System.Collections.Generic.IEnumerable<T0> Query(System.Func<RectangleF, bool> predicate)
    {
      if (predicate(this.bounds))
      {
        if (this.children != null)
        {
          foreach (QuadTree<T0>.QuadNode child in this.children)
          {
            foreach (T0 childItem in child.Query(predicate))
            {
              yield return childItem;
            }
          }
        }
        if (this.items != null)
        {
          foreach (System.Collections.Generic.KeyValuePair<T0, RectangleF> entry in this.items)
          {
            T0 item = entry.Key;
            RectangleF rect = entry.Value;
            // An item that lies in several leaves is yielded once per leaf here; the tree's Query
            // reports it only once per enumeration.
            if (predicate(rect))
            {
              yield return item;
            }
          }
        }
      }
    }
    /// <summary>
    /// Descends along every quadrant crossing rect, so a rectangle over a quadrant edge yields
    /// several leaves; these match the leaves Build filled, as both use IntersectsWith.
    /// </summary>
    internal System.Collections.Generic.IEnumerable<QuadTree<T0>.QuadNode> FindChildren(int depth, int targetDepth, RectangleF rect)
    {
      if (this.bounds.IntersectsWith(rect))
      {
        if (depth == targetDepth)
        {
          yield return this;
        }
        else
        {
          // Fills in the quadrants of a branch Build left empty, so Add can reach a leaf there.
          this.EnsureChildren();
          foreach (QuadTree<T0>.QuadNode child in this.children)
          {
            foreach (QuadTree<T0>.QuadNode found in child.FindChildren(depth + 1, targetDepth, rect))
            {
              yield return found;
            }
          }
        }
      }
    }
    private void EnsureChildren()
    {
      if (this.children == null)
      {
        this.children = new System.Collections.Generic.List<QuadTree<T0>.QuadNode>();
        foreach (RectangleF quadrant in QuadTree<T0>.Quadrants(this.bounds))
        {
          QuadTree<T0>.QuadNode child = new QuadTree<T0>.QuadNode();
          child.bounds = quadrant;
          this.children.Add(child);
        }
      }
    }
  }
  public QuadTree(System.Collections.Generic.Dictionary<T0, RectangleF> rects, RectangleF bounds, int bucketSize)
  {
    this.ItemRects = rects;
    this.treeBounds = bounds;
    this.bucketSize = bucketSize;
    this.outsideItems = new System.Collections.Generic.Dictionary<T0, RectangleF>();
    foreach (System.Collections.Generic.KeyValuePair<T0, RectangleF> entry in rects)
    {
      if (!bounds.Contains(entry.Value))
        this.outsideItems[entry.Key] = entry.Value;
    }
    // Depth is floor(log4(count / bucketSize)), at least 1: 1000 items with bucket size 10 give
    // 100 buckets, log4 100 ≈ 3.3, so depth 3 and up to 64 leaves.
    int depth = 1;
    int buckets = rects.Count / bucketSize;
    if (buckets > 0)
    {
      depth = (int)System.Math.Log((double)buckets, 4.0);
      if (depth == 0)
        depth = 1;
    }
    this.MaxDepth = depth;
    this.BuildTree();
  }
  /// <summary>
  /// True when more than bucketSize items lie outside and the given bounds differ from the tree's,
  /// or when itemCount gives a deeper tree by the constructor's formula: with maxDepth 3 and bucket
  /// size 10, 2600 items give 260 buckets, log4 260 ≈ 4.01, and 4 &gt; 3.
  /// </summary>
  public bool NeedsSubdivision(int itemCount, RectangleF bounds)
  {
    if (this.outsideItems.Count > this.bucketSize)
    {
      if (this.treeBounds != bounds)
      {
        return true;
      }
    }
    int depth = 1;
    int buckets = itemCount / this.bucketSize;
    if (buckets > 0)
    {
      depth = (int)System.Math.Log((double)buckets, 4.0);
      if (depth == 0)
        depth = 1;
    }
    return depth > this.MaxDepth;
  }
  public void Remove(T0 item)
  {
    if (this.RemoveFromNodes(item))
    {
      this.ItemRects.Remove(item);
    }
  }
  /// <summary>
  /// Finds leaves through the rectangle stored in ItemRects, so it must run before that entry is
  /// replaced; an unknown item returns false and changes nothing.
  /// </summary>
  private bool RemoveFromNodes(T0 item)
  {
    RectangleF rect;
    if (this.ItemRects.TryGetValue(item, out rect))
    {
      foreach (QuadTree<T0>.QuadNode node in this.FindNodes(rect))
      {
        if (node.items != null)
        {
          node.items.Remove(item);
        }
      }
      this.outsideItems.Remove(item);
      return true;
    }
    return false;
  }
  public void Add(T0 item, RectangleF rect)
  {
    // Clears the old placement first, since a leaf's Add throws on a key already present.
    this.RemoveFromNodes(item);
    this.ItemRects[item] = rect;
    foreach (QuadTree<T0>.QuadNode node in this.FindNodes(rect))
    {
      // Leaves made by EnsureChildren start with no dictionary.
      if (node.items == null) node.items = new System.Collections.Generic.Dictionary<T0, RectangleF>();
      node.items.Add(item, rect);
    }
    if (!this.treeBounds.Contains(rect))
    {
      this.outsideItems[item] = rect;
    }
  }
  public System.Collections.Generic.IEnumerable<T0> GetItemsAtPoint(PointF point)
  {
    // An item wholly outside the area cannot contain a point inside it, and any item reaching
    // inside is already in the leaves, so outside items are scanned only for a point beyond the
    // area.
    bool includeOutside = !this.treeBounds.Contains(point);
    return this.Query((RectangleF r) => r.Contains(point), includeOutside);
  }
  public System.Collections.Generic.IEnumerable<T0> GetItemsIntersecting(RectangleF rect)
  {
    bool includeOutside = !this.treeBounds.Contains(rect);
    return this.Query((RectangleF r) => r.IntersectsWith(rect), includeOutside);
  }
  public System.Collections.Generic.IEnumerable<T0> GetItemsIntersectingPolyline(System.Collections.Generic.IList<PointF> polyline)
  {
    // The polyline is not checked against the area, so outside items are always scanned.
    return this.Query((RectangleF r) => IxvoTran.Utilities.PolylineIntersectsRect(r, polyline), true);
  }
  private System.Collections.Generic.IEnumerable<T0> Query(System.Func<RectangleF, bool> predicate, bool includeOutside)
  {
    // The results are lazy; each enumeration removes duplicates with its own set.
    System.Collections.Generic.IEnumerable<T0> result = this.root.Query(predicate);
    if (includeOutside)
    {
      result = System.Linq.Enumerable.Concat<T0>(result, this.QueryOutsideItems(predicate));
    }
    return System.Linq.Enumerable.Distinct<T0>(result);
  }
  private System.Collections.Generic.IEnumerable<T0> QueryOutsideItems(System.Func<RectangleF, bool> predicate)
  {
    foreach (System.Collections.Generic.KeyValuePair<T0, RectangleF> entry in this.outsideItems)
    {
      RectangleF rect = entry.Value;
      T0 item = entry.Key;
      if (predicate(rect))
      {
        yield return item;
      }
    }
  }
  private void BuildTree()
  {
    this.root = new QuadTree<T0>.QuadNode();
    this.root.bounds = this.treeBounds;
    // Items wholly outside the area cross no quadrant and are kept only in outsideItems.
    this.root.Build(0, this.MaxDepth, this.ItemRects);
  }
  private System.Collections.Generic.IEnumerable<QuadTree<T0>.QuadNode> FindNodes(RectangleF rect)
  {
    return this.root.FindChildren(0, this.MaxDepth, rect);
  }
  private static System.Collections.Generic.IEnumerable<RectangleF> Quadrants(RectangleF rect)
  {
    // Yields quarters in a fixed order: for 0,0 to 100,100 they are (0,0)-(50,50),
    // (50,0)-(100,50), (0,50)-(50,100), (50,50)-(100,100).
    float left = rect.Left;
    float top = rect.Top;
    float right = rect.Right;
    float bottom = rect.Bottom;
    float centerX = (left + right) / 2;
    float centerY = (top + bottom) / 2;
    RectangleF quadrant = RectangleF.FromLTRB(left, top, centerX, centerY);
    yield return quadrant;
    quadrant = RectangleF.FromLTRB(centerX, top, right, centerY);
    yield return quadrant;
    quadrant = RectangleF.FromLTRB(left, centerY, centerX, bottom);
    yield return quadrant;
    quadrant = RectangleF.FromLTRB(centerX, centerY, right, bottom);
    yield return quadrant;
    yield break;
  }
  internal System.Collections.Generic.Dictionary<T0, RectangleF> ItemRects
  {
    get
    {
      return itemRects;
    }

    set
    {
      itemRects = value;
    }
  }
  int MaxDepth
  {
    get
    {
      return maxDepth;
    }

    set
    {
      maxDepth = value;
    }
  }
  /// <summary>
  /// Builds a new dictionary each call, so a change to one leaf's items never touches its siblings
  /// or ItemRects.
  /// </summary>
  private static System.Collections.Generic.Dictionary<T0, RectangleF> ItemsIntersecting(System.Collections.Generic.Dictionary<T0, RectangleF> source, RectangleF area)
  {
    System.Collections.Generic.Dictionary<T0, RectangleF> result = new System.Collections.Generic.Dictionary<T0, RectangleF>();
    foreach (System.Collections.Generic.KeyValuePair<T0, RectangleF> entry in source)
    {
      RectangleF rect = entry.Value;
      T0 item = entry.Key;
      if (area.IntersectsWith(rect))
      {
        result[item] = rect;
      }
    }
    return result;
  }
}
