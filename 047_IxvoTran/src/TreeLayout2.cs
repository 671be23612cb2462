using System.Collections.Generic;
using Rect = Microsoft.Maui.Graphics.Rect;

/// <summary>
/// Lays out a directed graph as a flow chart. It numbers the nodes in post-order to tell edge
/// directions, builds a tree of sequence and branch items, measures it, places it, and writes the
/// bounds and routes back.
/// </summary>
internal class TreeLayout2
{
  private GraphLayoutBuilder graph;
  private System.Collections.Generic.Dictionary<NodeBox, int> visitIndex;
  private int visitCount;
  private System.Collections.Generic.Stack<BranchLayoutItem> branchStack;
  private System.Collections.Generic.Dictionary<NodeBox, bool> visited;
  private System.Collections.Generic.Dictionary<NodeBox, int> postOrder;
  private System.Collections.Generic.Dictionary<NodeBox, int> breadthOrder;
  private int postOrderCount;
  private System.Collections.Generic.Dictionary<NodeBox, NodeLayoutItem> states;
  private LayoutSettings settings;

  public TreeLayout2()
  {
  }

  public bool RunLayout(IDiagramModel model, LayoutSettings settings)
  {
    graph = new GraphLayoutBuilder(model);

    // An empty model is not laid out and nothing is changed.
    if (graph.Boxes.Count == 0)
      return false;

    this.settings = settings;

    visitIndex = new System.Collections.Generic.Dictionary<NodeBox, int>();
    branchStack = new System.Collections.Generic.Stack<BranchLayoutItem>();
    visitCount = 0;
    states = new System.Collections.Generic.Dictionary<NodeBox, NodeLayoutItem>();

    System.Collections.Generic.List<NodeBox> roots = GetRoots();

    NodeBox root = null;
    NodeBox virtualRoot = null;

    System.Collections.Generic.List<BoxEdge> virtualEdges = new System.Collections.Generic.List<BoxEdge>();

    // With no in-degree-0 node (every node lies on a cycle), the first box is the root. With
    // several, a temporary root joins them all and is removed after placement.
    if (roots.Count == 0)
      root = graph.Boxes[0];
    else if (roots.Count == 1)
      root = roots[0];
    else if (roots.Count > 1)
    {
      virtualRoot = root = new NodeBox(new Rect(0, 0, 20, 20));
      foreach (NodeBox realRoot in roots)
      {
        virtualEdges.Add(new BoxEdge(virtualRoot, realRoot));
      }
      graph.Boxes.Add(virtualRoot);
      foreach (BoxEdge edge in virtualEdges)
        graph.EdgeBoxes.Add(edge);
    }

    visited = new System.Collections.Generic.Dictionary<NodeBox, bool>();
    postOrder = new System.Collections.Generic.Dictionary<NodeBox, int>();
    postOrderCount = 0;

    //calculate node visit order
    NumberNodes(root);

    // Some boxes are not reachable from the root, so the layout fails. This leaves any virtual
    // root and its edges added to the graph.
    if (postOrder.Count < graph.Boxes.Count)
      return false;

    breadthOrder = ComputeBreadthOrder(root);

    LayoutItem tree = BuildTree(root);

    double width = tree.MeasureSpan(settings.HorizontalGap, settings.VerticalGap, settings.Options);

    // Centering on width / 2 keeps the widest part of the tree at non-negative x.
    tree.PlaceChildren(width / 2, 0, settings.BranchGap, settings.Options);

    if (virtualRoot != null)
      graph.Boxes.Remove(virtualRoot);

    foreach (BoxEdge edge in virtualEdges)
      graph.EdgeBoxes.Remove(edge);

    foreach (NodeBox box in graph.Boxes)
    {
      if (box.Node != null)
        box.Node.Bounds = box.Bounds;
    }

    foreach (BoxEdge edge in graph.EdgeBoxes)
    {
      if (edge.Edge != null)
      {
        IxvoTran.Layout.PointList points = edge.Tag as IxvoTran.Layout.PointList;
        if (points != null)
          edge.Edge.SetRoute(new System.Collections.ArrayList(points));
      }
    }

    return true;
  }

  internal LayoutItem BuildTree(NodeBox node)
  {
    return BuildSubtree(node, null, 0, false, false);
  }

  /// <summary>
  /// The first call wraps the root in a top-level sequence. A node with more than one forward
  /// parent is only recorded as a branch join while inside a branch, to be placed where the
  /// branches meet.
  /// </summary>
  internal LayoutItem BuildSubtree(NodeBox node, LayoutItem parent, int offset, bool stopAtVisited, bool ignoreJoin)
  {
    System.Collections.Generic.List<LayoutItem> children = new System.Collections.Generic.List<LayoutItem>();

    LayoutItem item;
    if (parent == null)
    {
      item = new SequenceLayoutItem(this);
      children.Add(BuildSubtree(node, item, 0, false, false));
    }
    else
    {
      NodeLayoutItem state = GetState(node);
      item = state;

      bool wasVisited = IsVisited(node);
      if (!wasVisited)
      {
        visitIndex[node] = visitCount++;
      }

      if (CountBackParents(node) > 1 && branchStack.Count > 0 && !ignoreJoin)
      {
        branchStack.Peek().AddBranch(state);
        return item;
      }

      // Visited nodes reached again along an edge are skipped, so cycles do not recurse without
      // end.
      if (wasVisited && stopAtVisited)
        return null;

      offset += CountTreeParents(node);

      item.Offset = offset;

      offset -= CountTreeChildren(node);

      int childCount = CountBackChildren(node);

      // One forward child continues a sequence; several start a branch, whose children restart at
      // offset zero.
      if (childCount == 1)
      {
        item = new SequenceLayoutItem(this, state);
      }

      if (childCount > 1)
      {
        BranchLayoutItem branch = new BranchLayoutItem(this, state);
        branchStack.Push(branch);
        item = branch;
        offset = 0;
      }

      foreach (BoxEdge edge in node.Outgoing)
      {
        item.currentEdge = edge;
        LayoutItem child = BuildSubtree(edge.Target, item, offset, true, false);

        if (child != null)
        {
          child.ParentEdge = edge;


          children.Add(child);
        }
      }

      if (childCount > 1 && branchStack.Count > 0)
      {
        branchStack.Pop();
      }

      // A nested branch that does not itself close into a join is wrapped in its own sequence.
      if (parent is BranchLayoutItem && item is BranchLayoutItem && !ClosesBranch(item))
      {
        SequenceLayoutItem sequence = new SequenceLayoutItem(this);
        sequence.AttachTo(item);
        children.Clear();
        children.Add(item);
        item = sequence;
      }
    }

    if (item is SequenceLayoutItem)
    {
      foreach (LayoutItem child in children)
      {
        System.Collections.Generic.List<NodeBox> nodes = child.GetNodes();

        if (nodes != null)
        {
          foreach (NodeBox childNode in nodes)
            BuildSubtree(childNode, item, offset, false, true);
        }
      }
    }

    if (parent != null)
      parent.AttachTo(item);
    else
    {
      //handle unvisited nodes (disconnected components)
      System.Collections.Generic.Queue<NodeBox> pending = new System.Collections.Generic.Queue<NodeBox>();
      foreach (NodeBox box in graph.Boxes)
        if (!states.ContainsKey(box))
          pending.Enqueue(box);

      while (pending.Count > 0)
      {
        NodeBox current = pending.Dequeue();
        // Nodes without incoming edges are dropped here and stay unplaced.
        if (current.Incoming.Count == 0)
          continue;

        if (!states.ContainsKey(current))
        {
          NodeBox source = current.Incoming[0].Source;
          foreach (BoxEdge edge in current.Incoming)
          {
            if (states.ContainsKey(edge.Source))
            {
              source = edge.Source;
              break;
            }
          }
          if (!states.ContainsKey(source))
          {
            pending.Enqueue(current);
            continue;
          }

          BuildSubtree(current, FindSequence(GetState(source)), 0, true, true);
        }
      }
    }

    return item;
  }

  private static SequenceLayoutItem FindSequence(LayoutItem item)
  {
    if (item == null)
      return null;

    if (item is SequenceLayoutItem)
      return item as SequenceLayoutItem;

    return FindSequence(item.parent);
  }

  private bool ClosesBranch(LayoutItem item)
  {
    System.Collections.Generic.List<NodeBox> nodes = item.GetNodes();

    if (nodes != null && nodes.Count == 1)
    {
      System.Collections.Generic.List<BoxEdge> edges = FilterTreeEdges(nodes[0].Outgoing);

      if (edges.Count != 1)
        return false;

      if (CountBackParents(edges[0].Target) > 1 && branchStack.Count > 0)
        return true;
    }

    return false;
  }

  /// <summary>
  /// Retrieves the vertex in the control-flow abstract tree, representing a graph node.
  /// </summary>
  internal NodeLayoutItem GetState(NodeBox node)
  {
    if (states.ContainsKey(node))
      return states[node];

    NodeLayoutItem state = new NodeLayoutItem(this, node);
    states[node] = state;

    return state;
  }

  /// <summary>
  /// Retrieves a collection of graph nodes with in-degree 0.
  /// </summary>
  internal System.Collections.Generic.List<NodeBox> GetRoots()
  {
    System.Collections.Generic.List<NodeBox> roots = new System.Collections.Generic.List<NodeBox>();

    foreach (NodeBox box in graph.Boxes)
      if (IsRoot(box))
        roots.Add(box);

    return roots;
  }

  /// <summary>
  /// Retrieves the total number of outgoing edges with regular direction (to nodes positioned lower in the diagram).
  /// </summary>
  internal int CountBackChildren(NodeBox node)
  {
    int count = 0;

    foreach (BoxEdge edge in node.Outgoing)
    {
      if (IsBackEdge(edge))
        count++;
    }

    return count;
  }

  /// <summary>
  /// Retrieves the total number of incoming edges with regular direction (from nodes positioned higher in the diagram).
  /// </summary>
  internal int CountBackParents(NodeBox node)
  {
    int count = 0;

    foreach (BoxEdge edge in node.Incoming)
    {
      if (IsBackEdge(edge))
        count++;
    }

    return count;
  }

  /// <summary>
  /// Retrieves the total number of outgoing backward edges (to nodes already visited).
  /// </summary>
  internal int CountTreeChildren(NodeBox node)
  {
    int count = 0;

    foreach (BoxEdge edge in node.Outgoing)
    {
      if (IsTreeEdge(edge))
        count++;
    }

    return count;
  }

  /// <summary>
  /// Retrieves the total number of incoming backward edges (from nodes
  /// already visited).
  /// </summary>
  internal int CountTreeParents(NodeBox node)
  {
    int count = 0;

    foreach (BoxEdge edge in node.Incoming)
    {
      if (IsTreeEdge(edge))
        count++;
    }

    return count;
  }

  internal bool IsVisited(NodeBox node)
  {
    return visitIndex.ContainsKey(node);
  }

  /// <summary>
  /// Checks if a graph node has no incoming edges.
  /// </summary>
  internal bool IsRoot(NodeBox node)
  {
    return ParentCount(node) == 0;
  }

  /// <summary>
  /// Checks if a graph node has no outgoing edges.
  /// </summary>
  internal bool IsLeaf(NodeBox node)
  {
    return ChildCount(node) == 0;
  }

  /// <summary>
  /// Retrieves the total number of incoming edges for a graph node.
  /// </summary>
  internal int ParentCount(NodeBox node)
  {
    return node.Incoming.Count;
  }

  /// <summary>
  /// Retrieves the total number of outgoing edges for a graph node.
  /// </summary>
  internal int ChildCount(NodeBox node)
  {
    return node.Outgoing.Count;
  }

  /// <summary>
  /// Retrieves whether an edge is a backward one (points in opposite direction, is a cycle).
  /// </summary>
  internal bool IsTreeEdge(BoxEdge edge)
  {
    return !IsBackEdge(edge);
  }

  /// <summary>
  /// Retrieves whether an edge has regularly oriented direction (form top to bottom).
  /// </summary>
  internal bool IsBackEdge(BoxEdge edge)
  {
    // Despite the names, this is true when the target finished earlier in post-order, that is, for
    // a forward edge; cycle-closing edges make IsTreeEdge true.
    NodeBox source = edge.Source;
    NodeBox target = edge.Target;

    return postOrder[target] < postOrder[source];
  }

  /// <summary>
  /// Processes all nodes and their outgoing edges starting with
  /// an initial node and recursively processing them one by one.
  /// </summary>
  private void NumberNodes(NodeBox node)
  {
    if (visited.ContainsKey(node))
      return;

    visited[node] = true;
    foreach (BoxEdge edge in node.Outgoing)
    {
      NumberNodes(edge.Target);
    }

    // A node is numbered only after all its successors, so a forward edge always points to a lower
    // number.
    postOrder[node] = postOrderCount++;
  }

  /// <summary>
  /// Builds an index mapping graph nodes to indices, defining a layout
  /// order of the nodes i-th level.
  /// </summary>
  private System.Collections.Generic.Dictionary<NodeBox, int> ComputeBreadthOrder(NodeBox node)
  {
    System.Collections.Generic.Dictionary<NodeBox, int> order = new System.Collections.Generic.Dictionary<NodeBox, int>();

    System.Collections.Generic.Queue<NodeBox> queue = new System.Collections.Generic.Queue<NodeBox>();
    int index = 0;
    queue.Enqueue(node);
    order[node] = index++;
    while (queue.Count > 0)
    {
      NodeBox current = queue.Dequeue();
      foreach (BoxEdge edge in FilterTreeEdges(current.Outgoing))
      {
        NodeBox target = edge.Target;
        if (!order.ContainsKey(target))
        {
          queue.Enqueue(target);
          order[target] = index++;
        }
      }
    }

    return order;
  }

  /// <summary>
  /// Retrieves a collection of all edges with regular direction.
  /// </summary>
  internal System.Collections.Generic.List<BoxEdge> FilterTreeEdges(System.Collections.Generic.List<BoxEdge> edges)
  {
    System.Collections.Generic.List<BoxEdge> result = new System.Collections.Generic.List<BoxEdge>();
    foreach (BoxEdge edge in edges)
    {
      if (IsBackEdge(edge))
        result.Add(edge);
    }

    return result;
  }

  /// <summary>
  /// Retrieves the value of the spacing property.
  /// </summary>
  public double VerticalGap { get { return settings.VerticalGap; } }

  internal System.Collections.Generic.Dictionary<NodeBox, int> BreadthOrder
  {
    get { return breadthOrder; }
  }
}
