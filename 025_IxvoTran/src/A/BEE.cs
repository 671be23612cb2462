/*
 * Holds one diagram selection: the selected items, nodes and links, plus one active item. Each
 * property reads and writes its field directly, with no checks and no syncing between the three
 * collections.
 */
using IxvoTran.Diagramming.Wpf;

namespace A
{
  internal class BEE
  {
    private DiagramItemCollection selectedItems;
    private DiagramNodeCollection selectedNodes;
    private DiagramLinkCollection selectedLinks;
    private DiagramItem activeItem;

    public BEE()
    {
    }

    public DiagramItemCollection SelectedItems
    {
      get { return selectedItems; }
      set { selectedItems = value; }
    }

    public DiagramNodeCollection SelectedNodes
    {
      get { return selectedNodes; }
      set { selectedNodes = value; }
    }

    public DiagramLinkCollection SelectedLinks
    {
      get { return selectedLinks; }
      set { selectedLinks = value; }
    }

    public DiagramItem ActiveItem
    {
      get { return activeItem; }
      set { activeItem = value; }
    }
  }
}
