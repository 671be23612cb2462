using System.Collections.Generic;
using IxvoTran.Drawing;
using System.Drawing;
#if !MAUI
using Pen = IxvoTran.Drawing.Pen;
#endif

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Snapshot of a tree-view node's state; Items keeps display order while ItemStyles maps each
    /// item to its saved style.
    /// </summary>
    internal class TreeViewNodeProperties : DiagramNodeProperties
    {
        internal System.Collections.Generic.Dictionary<TreeViewItem, TreeViewItemStyle> ItemStyles;
        internal List<TreeViewItem> Items;
        internal float ItemSpacing;
        internal bool ShowLines;
        internal float ButtonSize;
        internal TreeViewConnectionStyle ConnectionStyle;
        internal Image ExpandIcon;
        internal bool ShowIcons;
        internal SimpleShape ButtonShape;
        internal Pen ConnectorPen;

        public TreeViewNodeProperties()
        {
            // Both collections start empty rather than null, so a node with no items still yields
            // a usable snapshot.
            ItemStyles = new System.Collections.Generic.Dictionary<TreeViewItem, TreeViewItemStyle>();
            Items = new List<TreeViewItem>();
        }
    }

}
