using System;
using System.Collections.Generic;
using Microsoft.Maui.Graphics;
using IxvoTran.Layout;

#pragma warning disable CS1591

/// <summary>
/// Lays out tree-map nodes as nested rectangles whose areas are proportional to their weights, by
/// squarified packing or by slice-and-dice.
/// </summary>
internal class TreeMapLayouter
{
  /// <summary>
  /// Caches each node's effective weight: its own weight for a leaf, the sum of its descendants'
  /// weights for a group. It is filled by GetWeight and read by every later step.
  /// </summary>
  private Dictionary<ITreeMapNode, double> mapWeights = [];
  private LayoutItemState options = null!;

  public TreeMapLayouter()
  {
  }

  public bool Layout(IDiagramModel graph, LayoutItemState options)
  {
    return LayoutWithProgress(graph, options, null);
  }

  public bool LayoutWithProgress(IDiagramModel graph, LayoutItemState options, ProgressCallback? progress)
  {
    // The options are kept in a field because the margin, minimum side and group inset read them
    // during recursion.
    this.options = options;
    var nodes = new List<ITreeMapNode>();
    // The cache is reset for each run so that weights from an earlier graph are not reused.
    mapWeights = [];
    double totalWeight = 0d;

    // Only root nodes are placed here; children are placed inside their parent's inner rectangle
    // during recursion. GetWeight also fills the cache for every descendant.
    foreach (ITreeMapNode node in graph.nodes)
    {
      if (node.parent == null)
      {
        totalWeight += GetWeight(node);
        nodes.Add(node);
      }
    }

    // IsVisible selects squarified packing; otherwise slice-and-dice is used, with Style picking
    // the first cut direction.
    if (options.IsVisible)
    {
      DoSortedPacking(new List<ITreeMapNode>(nodes),
                      options.Bounds,
                      [],
                      totalWeight);
    }
    else
    {
      SliceAndDice(nodes,
                   options.Bounds,
                   options.Style == FlowDirection.Backward,
                   totalWeight);
    }
    return true;
  }

  /// <summary>
  /// Packs the nodes heaviest first, which the squarified heuristic needs to keep aspect ratios
  /// low. The input list is copied, so the caller's order is kept.
  /// </summary>
  private void DoSortedPacking(
    List<ITreeMapNode> toLayout,
    Rect rem,
    List<ITreeMapNode> current,
    double totalWeight)
  {
    var sorted = new List<ITreeMapNode>(toLayout);

    // sort nodes in desceding order, based on their weights
    sorted.Sort(CompareClass);
    DoPacking(sorted, rem, current, totalWeight);
  }

  /// <summary>
  /// Greedily grows one row of nodes along the shorter side of rem and keeps adding while the worst
  /// aspect ratio does not get worse. Each step recurses, so recursion depth grows with the node
  /// count.
  /// </summary>
  private void DoPacking(
    List<ITreeMapNode> toLayout,
    Rect rem,
    List<ITreeMapNode> current,
    double totalWeight)
  {
    // A wide rectangle gets its row stacked as a column on the left and the remainder moves right;
    // a tall one gets a row along the top.
    bool horizontal = rem.Width > rem.Height;
    double minSide = Math.Min(rem.Width, rem.Height);
    double worstWeighted = 0d, worstNewWeighted = 0d;
    var newCurrent = new List<ITreeMapNode>(current);

    if (toLayout.Count > 0)
    {
      ITreeMapNode node = toLayout[0];
      newCurrent.Add(node);

      // Each row's share of the area is its weight divided by the weight still unplaced in rem,
      // e.g. a weight of 3 out of 12 in a 100x40 area gets 1000.
      var area = rem.Width * rem.Height;
      worstWeighted = WorstAspectRatio(
        current, 
        minSide, 
        area * ComputeSum(current) / totalWeight);
      worstNewWeighted = WorstAspectRatio(
        newCurrent, 
        minSide, 
        area * ComputeSum(newCurrent) / totalWeight);
    }

    // if the current row is emtpy, or the aspect ratio is not changed
    // by adding the next node - add the next node to the current row,
    // otherwise lay out the nodes in current row in the remaining space
    if (toLayout.Count > 0)
    {
      // A worst ratio of 0 means the current row is empty, so the first node is always accepted.
      if (worstWeighted == 0 || worstWeighted >= worstNewWeighted)
      {
        toLayout.RemoveAt(0);
        DoPacking(toLayout, rem, newCurrent, totalWeight);
        return;
      }
    }

    // Once the row is final it is laid out across the full side, and its thickness is cut off the
    // remaining rectangle.
    double howMuch = LayoutRow(rem, current, !horizontal, totalWeight);

    // The remaining weight must shrink together with rem, or the later rows would be scaled too
    // small.
    totalWeight -= ComputeSum(current);
    if (horizontal)
    {
      rem.X += howMuch;
      rem.Width -= howMuch;
    }
    else
    {
      rem.Y += howMuch;
      rem.Height -= howMuch;
    }

    if (toLayout.Count > 0)
    {
      DoPacking(toLayout, rem, [], totalWeight);
    }
  }

  /**
   * Computes the summarized weight of the nodes from <paramref name="nodes"/>.
   * 
   * @param nodes The list of nodes.
   * @return The summarized weight.
   */
  private double ComputeSum(List<ITreeMapNode> nodes)
  {
    double result = 0d;

    foreach (ITreeMapNode node in nodes)
    {
      result += mapWeights[node];
    }

    return result;
  }

  /**
   * Shrinks a node rectangle to leave spacing between the nodes,
   * keeping a minimal side length.
   * 
   * @param rem The rectangle allotted to the node.
   * @return The rectangle where the node should be placed.
   */
  private Rect GetLayoutRectangle(Rect rem)
  {
    // each rectangle should be squeezed to allow margin space between
    double halfMargin = -options.Weight / 2d;
    // A negative inflate by half the margin on each side leaves a full margin between neighbours.
    // The rectangle shrinks by the whole margin in each dimension.
    Rect rcx = rem.Inflate(halfMargin, halfMargin);

    // Sides are clamped to at least Offset, so tiny or zero-weight nodes stay visible even if they
    // overlap.
    double minSideLen = options.Offset;

    if (rcx.Width < minSideLen)
    {
      rcx.Width = minSideLen;
    }

    if (rcx.Height < minSideLen)
    {
      rcx.Height = minSideLen;
    }

    return rcx;
  }

  /// <summary>
  /// Places the nodes of one row side by side. All share a thickness of commonSide, and each length
  /// is proportional to its weight. E.g. an area of 1000 on a side of 40 gives commonSide 25, and a
  /// node holding half the row's weight gets length 20. Group nodes are packed recursively.
  /// </summary>
  private double LayoutRow(Rect rem, List<ITreeMapNode> nodes, bool horizontal, double totalWeight)
  {
    double area = rem.Width * rem.Height;
    double side = horizontal ? rem.Width : rem.Height;

    double rowWeight = 0d;

    foreach (var node in nodes)
    {
      // total weight 
      rowWeight += mapWeights[node];
    }

    double fullArea = totalWeight != 0 ? area * rowWeight / totalWeight : 0;
    double commonSide = side != 0 ? fullArea / side : 0;
    double runner = horizontal ? rem.X : rem.Y;

    foreach (ITreeMapNode node in nodes)
    {
      double nodeWeight = mapWeights[node];
      double extent = commonSide != 0 ? (fullArea * nodeWeight) / rowWeight / commonSide : 0;
      var rc = horizontal ?
        new Rect(
          runner,
          rem.Y,
          extent,
          commonSide) :
        new Rect(
          rem.X,
          runner,
          commonSide,
          extent);

      rc = GetLayoutRectangle(rc);

      node.Bounds = rc;

      // The runner advances by the unshrunk length, so the margins come out of each node's own
      // slot and rows still tile exactly.
      runner += extent;

      // if it's a group node
      if (node.children != null)
      {
        List<ITreeMapNode> child = [];

        foreach (ITreeMapNode childNode in node.children)
        {
          child.Add(childNode);
        }

        Rect childRect = GetInnerRectangle(node);
        childRect = GetLayoutRectangle(childRect);

        // The children fill the group's inner rectangle, and the group's own weight serves as
        // their total because it equals the sum of its children.
        DoSortedPacking(child, childRect, [], nodeWeight);
      }
    }

    return commonSide;
  }

  /// <summary>
  /// Splits rem into strips whose length is proportional to weight, then recurses into groups with
  /// the cut direction flipped at each level.
  /// </summary>
  private void SliceAndDice(List<ITreeMapNode> nodes, Rect rem, bool horizontal, double totalWeight)
  {
    double runner = horizontal ? rem.X : rem.Y;
    double side = horizontal ? rem.Width : rem.Height;

    foreach (ITreeMapNode node in nodes)
    {
      double length = side * mapWeights[node] / totalWeight;
      var rc = horizontal ?
        new Rect(runner, rem.Y, length, rem.Height) :
        new Rect(rem.X, runner, rem.Width, length);

      rc = GetLayoutRectangle(rc);

      node.Bounds = rc;

      // if it's a group node
      if (node.children != null)
      {
        List<ITreeMapNode> child = [];

        foreach (ITreeMapNode childNode in node.children)
        {
          child.Add(childNode);
        }

        Rect childRect = GetInnerRectangle(node);
        childRect = GetLayoutRectangle(childRect);

        SliceAndDice(child, childRect, !horizontal, mapWeights[node]);
      }

      runner += length;
    }
  }

  /**
   * Calculates the worst aspect ratio for a row of nodes with certain
   * weights, placed in a rectangle, with a specific size of its shorter side.
   * 
   * @param nodes The nodes whose bounds size will be approximated.
   * @param sideSize The size of the shorter rectangle side.
   * @param area The area that the whole row of nodes will occupy.
   * @return The worst aspect ratio among the nodes of the row.
   */
  private double WorstAspectRatio(List<ITreeMapNode> nodes, double sideSize, double area)
  {
    // Both terms of the ratio are computed, so the result is always at least 1 for a non-empty row
    // and 0 for an empty one.
    double result = 0d;
    double rowWeight = 0d;

    foreach (ITreeMapNode node in nodes)
    {
      rowWeight += mapWeights[node];
    }

    foreach (ITreeMapNode node in nodes)
    {
      double weight = mapWeights[node];
      double nodeArea = area * weight / rowWeight;

      double w = Math.Max(
        (sideSize * sideSize * nodeArea / (area * area)),
        (area * area / (sideSize * sideSize * nodeArea)));

      result = Math.Max(result, w);
    }

    return result;
  }

  /// <summary>
  /// Returns the node's weight, memoised. A group's weight is the sum of its children's, so the
  /// value stored on a group node itself is ignored.
  /// </summary>
  private double GetWeight(ITreeMapNode node)
  {
    if (mapWeights.ContainsKey(node))
    {
      return mapWeights[node];
    }

    if (node.children == null)
    {
      mapWeights[node] = node.weight;
      return node.weight;
    }

    double result = 0d;

    foreach (ITreeMapNode child in node.children)
    {
      result += GetWeight(child);
    }

    mapWeights[node] = result;
    return result;
  }

  // calculate inner rectangle of group node
  private Rect GetInnerRectangle(ITreeMapNode tn)
  {
    Rect rc = tn.Bounds;

    // A group reserves a caption band of HeaderSize at the top. If the caption would not fit, the
    // lower half of the box is used instead.
    if (tn.tags.Contains(TreeMapLayoutTraits.HeaderSize))
    {
      double dataHeight = (double)tn.tags[TreeMapLayoutTraits.HeaderSize]!;

      if (dataHeight < rc.Height)
      {
        rc.Y += dataHeight;
        rc.Height -= dataHeight;
      }
      else
      {
        rc.Y += rc.Height / 2d;
        rc.Height /= 2d;
      }
    }

    if (tn.children != null)
    {
      // Angle is used here as the inner padding of a group.
      rc = rc.Inflate(-options.Angle, -options.Angle);
    }

    return rc;
  }

  // sorting delegate, for sorting nodes in descending weight order
  private int CompareClass(ITreeMapNode n1, ITreeMapNode n2)
  {
    return mapWeights[n2].CompareTo(mapWeights[n1]);
  }
}
