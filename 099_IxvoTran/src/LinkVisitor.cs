/// <summary>
/// Called by a TreeVisitor for each link of the tree it walks (the counterpart of NodeVisitAction).
/// </summary>
/// <remarks>Written from its callers, TreeVisitor (TreeLayout.cs) and RadialLayout.</remarks>
[Access(LayoutMode.Hybrid)]
internal delegate void LinkVisitor(ILayoutLink link, TreeVisitor visitor);
