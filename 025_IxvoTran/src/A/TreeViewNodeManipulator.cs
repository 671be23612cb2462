/*
 * Manipulator for tree view node items. It draws nothing, adds nothing to the repaint rectangle,
 * and reports a hit only where the node's WFV() area contains the point.
 */
using System;
using IxvoTran.Diagramming.Wpf;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

using System.Windows.Controls.Primitives;
using IxvoTran.Geometry2D;

using WpfPath = System.Windows.Media.PathGeometry;
using WpfPoint = System.Windows.Point;
using WpfControl = System.Windows.Controls.Control;

namespace A
{
    /// <summary>
    /// Handles mouse interaction with tree view nodes.
    /// </summary>
    internal class TreeViewNodeManipulator : Manipulator
    {
        ScrollBar scrollBar;
        public TreeViewNodeManipulator(DiagramItem item, ScrollBar scrollBar)
            : base(item)
        {
            this.scrollBar = scrollBar;
        }

        public override void Draw(DrawingContext graphics)
        {
        }

        public override void AddToRepaintRect(ref Rect rect)
        {
        }

        public override void OnClick(WpfPoint point)
        {
            // Converts the diagram point into the item's own coordinates before testing it against
            // WFV().
            WpfPoint pt = Item.TransformDiagramToItem(point);

            TreeViewNode node = Item as TreeViewNode;
            if(node != null)
            {
                bool bWasHit = node.WFV().Contains(pt);
            }
        }

        /// <summary>
        /// Items that are not TreeViewNode never hit, and the point goes to WFV().Contains as it
        /// was passed in.
        /// </summary>
        public override bool HitTest(WpfPoint pt)
        {
            TreeViewNode node = Item as TreeViewNode;
            if(node != null)
            {
                if(node.WFV().Contains(pt))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Clipping is never supported for this manipulator.
        /// </summary>
        public override bool SupportClipping()
        {
            return false;
        }
    }
}
