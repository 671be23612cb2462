using System.Collections.Generic;
using IxvoTran.Drawing;
using System.Drawing;
#if !MAUI
using Brush = IxvoTran.Drawing.Brush;
#endif

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Style for one item; ChildItems and ChildStyles nest recursively, so a whole subtree hangs
    /// off the top-level entry.
    /// </summary>
    internal class TreeViewItemStyle
    {
        internal System.Collections.Generic.Dictionary<TreeViewItem, TreeViewItemStyle> ChildStyles;
        internal List<TreeViewItem> ChildItems;
        internal bool Expanded;
        internal float Indent;
        internal Image Icon;
        internal string Text;
        internal string ToolTip;
        internal Brush TextBrush;
        internal Font TextFont;
    
        public TreeViewItemStyle()
        {
            // Leaf items get empty collections, never null, so recursion over children needs no
            // null checks.
            ChildStyles = new System.Collections.Generic.Dictionary<TreeViewItem, TreeViewItemStyle>();
            ChildItems = new List<TreeViewItem>();
        }
    }

}
