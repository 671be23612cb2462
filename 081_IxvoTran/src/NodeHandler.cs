/// <summary>
/// Called by LayoutNode.Visit for each node of the layout tree; returning false skips the node's
/// subtree.
/// </summary>
internal delegate bool NodeHandler<T>(LayoutNode node, T context);
