/// <summary>
/// Abstract node of the layout tree that TreeLayout2 builds over graph boxes: subclasses measure
/// their span, place their children from a given point and report their edges. Each item keeps a
/// link to its parent, set through AttachTo, an offset, the edge it was reached by, and the
/// TreeLayout2 whose edge classification it reuses.
/// </summary>
internal abstract class LayoutItem
{
  protected double startPosition;
  protected double endPosition;
  protected int offset;

  internal int index;
  protected bool isSpacer;

  protected TreeLayout2 owner;

  private BoxEdge parentEdge;
  internal BoxEdge currentEdge;
  internal LayoutItem parent;

  internal abstract double MeasureSpan(double horizontalGap, double verticalGap, FlowDirection direction);

  internal abstract double PlaceChildren(double x, double y, double branchGap, FlowDirection direction);

  internal abstract System.Collections.Generic.List<BoxEdge> GetOutgoingEdges();

  internal abstract System.Collections.Generic.List<BoxEdge> GetIncomingEdges();

  protected LayoutItem(TreeLayout2 owner)
  {
    this.owner = owner;
  }

  /// <summary>
  /// Sets a vertex as child vertex of this vertex in the control-flow abstract tree.
  /// </summary>
  internal virtual void AttachTo(LayoutItem child)
  {
    // Only records the back link; no child list is kept here, and FindSequence in TreeLayout2
    // climbs these links.
    child.parent = this;
  }

  /// <summary>
  /// Retrieves the backward edges (cycles) from a collection of edges.
  /// </summary>
  protected System.Collections.Generic.List<BoxEdge> FilterTreeEdges(System.Collections.Generic.List<BoxEdge> edges)
  {
    System.Collections.Generic.List<BoxEdge> result = new System.Collections.Generic.List<BoxEdge>();
    foreach (BoxEdge edge in edges)
    {
      if (owner.IsTreeEdge(edge))
        result.Add(edge);
    }
    return result;
  }

  internal virtual System.Collections.Generic.List<NodeBox> GetNodes()
  {
    // Null means there are no nodes to revisit; BuildSubtree skips null results.
    return null;
  }

  internal virtual bool CanAttach(LayoutItem item)
  {
    return true;
  }

  internal double StartPosition { get { return startPosition; } }
  internal double EndPosition { get { return endPosition; } }
  internal int Offset { get { return offset; } set { offset = value; } }

  internal bool IsSpacer { get { return isSpacer; } }

  internal BoxEdge ParentEdge { get { return parentEdge; } set { parentEdge = value; } }
}
