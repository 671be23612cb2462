/*
 * Draws the two-part scroll button in the top-right corner of a table node's caption and handles
 * clicks on it. The button is as wide as GetScrollerWidth returns and as tall as CaptionHeight,
 * and it is split into an upper half and a lower half. Draw first lets a ScrollIconRenderer paint
 * the button; otherwise it paints two grey halves, a frame and two triangular arrows. HitTest
 * claims the whole button area. OnClick works out which half was clicked and, when that half's XTV
 * or UTV check holds, creates a ScrollTableCmd, calls OTV or YTV on the node, and then passes the
 * command to the undo manager's CQ.
 */
using System.Windows;
using System.Windows.Media;

using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Commands;

namespace A
{
    internal sealed class ScrollIconManipulator : Manipulator
    {
        public ScrollIconManipulator(DiagramItem owner)
            : base(owner)
        {
        }

        internal static double GetScrollerWidth(TableNode node)
        {
            // The default width comes from the node's measure unit, and a renderer with a non-null
            // Width overrides it. Draw, OnClick and HitTest all use this width, so their areas
            // match.
            double width = Constants.GetScrollerWdt(node.MeasureUnit);
            if (Renderers.ScrollIconRenderer != null && Renderers.ScrollIconRenderer.Width != null)
            {
                width = Renderers.ScrollIconRenderer.Width.Value;
            }

            return width;
        }

        public override void Draw(DrawingContext graphics)
        {
            TableNode node = (TableNode)Item;
            Rect localBounds = new Rect(node.Size);
            double minCellSize = Constants.GetMinItemSize(node.MeasureUnit);
            // Nothing is drawn when the node is smaller than the minimum item size in either
            // direction, or when it is shorter than its caption.
            if (localBounds.Width < minCellSize || localBounds.Height < minCellSize || localBounds.Height < node.CaptionHeight)
            {
                return;
            }

            double scrollerWidth = GetScrollerWidth(node);
            Rect buttonBounds = localBounds;
            buttonBounds.Height = node.CaptionHeight;
            // The button is anchored to the right edge. The local bounds start at 0, so a 200-wide
            // node with a 16-wide scroller gives X = 184.
            buttonBounds.X = buttonBounds.Right - scrollerWidth;
            buttonBounds.Width = scrollerWidth;

            if (Renderers.ScrollIconRenderer != null)
            {
                // A true result from VQ ends drawing here; otherwise the default look below is
                // painted.
                if (Renderers.ScrollIconRenderer.VQ(node, graphics, buttonBounds))
                {
                    return;
                }
            }

            Brush activeBrush = new SolidColorBrush(Color.FromRgb(220, 220, 220));
            Brush normalBrush = new SolidColorBrush(Color.FromRgb(150, 150, 150));

            Brush innerBrush = Brushes.Black;
            Pen borderPen = node.Parent.AGQ(Brushes.Black);

            Rect scrollUpRect = buttonBounds;
            scrollUpRect.Height = buttonBounds.Height / 2;

            // The lighter brush marks a half whose XTV or UTV check holds. OnClick uses the same
            // checks before it scrolls.
            Brush fill = node.XTV() ? activeBrush : normalBrush;
            NZ.XQ(graphics, fill, null, scrollUpRect);

            scrollUpRect.Y += scrollUpRect.Height; //draw scroll down area:

            fill = node.UTV() ? activeBrush : normalBrush;
            NZ.XQ(graphics, fill, null, scrollUpRect);

            //scroller area frames:
            NZ.XQ(graphics, borderPen, buttonBounds);

            //arrows:
            double top = 2 * Constants.GetPixel(node.MeasureUnit);

            PathGeometry path = NZ.TV();

            PathFigure pf = new PathFigure();
            // The up arrow has its apex centred near the top edge and its base just above the
            // middle line. Every corner is inset by two pixels in the node's measure unit.
            PathFigure pb = NZ.UV(pf, new Point[]
            {
                new Point(buttonBounds.X + buttonBounds.Width / 2, buttonBounds.Y + top), 
                new Point(buttonBounds.X + buttonBounds.Width - top, buttonBounds.Y + buttonBounds.Height / 2 - top), 
                new Point(buttonBounds.X + top, buttonBounds.Y + buttonBounds.Height / 2 - top)
            });
            pf.IsClosed = true;
            path.Figures.Add(pf);

            pf = new PathFigure();
            // The down arrow mirrors the up arrow below the middle line, with its apex near the
            // bottom edge.
            pb = NZ.UV(pf, new Point[]
            {
                new Point(buttonBounds.X + buttonBounds.Width / 2, buttonBounds.Y + buttonBounds.Height - top), 
                new Point(buttonBounds.X + top, buttonBounds.Y + buttonBounds.Height / 2 + top), 
                new Point(buttonBounds.X + buttonBounds.Width - top, buttonBounds.Y + buttonBounds.Height / 2 + top)
            });
            pf.IsClosed = true;
            path.Figures.Add(pf);

            NZ.QV(graphics, innerBrush, path);
        }

        public override void AddToRepaintRect(ref Rect rect)
        {
        }

        public override void OnClick(Point point)
        {
            TableNode tableNode = (TableNode)Item;
            Rect bounds = tableNode.GetLocalBounds();

            double captionHeight = tableNode.CaptionHeight;
            // The upper half covers Y strictly between 0 and half the caption height, and X
            // strictly inside the scroller strip, so points on the outer edges are ignored.
            if (point.Y > 0 && point.Y < captionHeight / 2 &&
                point.X > bounds.Width - GetScrollerWidth(tableNode) && point.X < bounds.Width)
            {
                if (tableNode.XTV()) // avoid recording same event again
                {
                    ScrollTableCmd cmd = new ScrollTableCmd(tableNode);

                    tableNode.OTV();
                    tableNode.Parent.UndoManager.CQ(cmd);
                }
            }

            // The lower half starts at exactly half the caption height, so a click on the dividing
            // line counts as the lower half.
            if (point.Y >= captionHeight / 2 && point.Y < captionHeight &&
                 point.X > bounds.Width - GetScrollerWidth(tableNode) && point.X < bounds.Width)
            {
                if (tableNode.UTV()) // avoid recording same event again
                {
                    ScrollTableCmd cmd = new ScrollTableCmd(tableNode);

                    tableNode.YTV();
                    tableNode.Parent.UndoManager.CQ(cmd);
                }
            }
        }

        public override bool HitTest(Point point)
        {
            TableNode tableNode = (TableNode)Item;
            Rect bounds = tableNode.GetLocalBounds();
            double scrollerWidth = GetScrollerWidth(tableNode);

            // This is the whole button, both halves together, built from the bounds' right and top
            // edges. Whether points on its edges count is up to PointInRect.
            Rect scrollerBounds = new Rect(
                bounds.Right - scrollerWidth,
                bounds.Top,
                scrollerWidth,
                tableNode.CaptionHeight);

            if (IxvoTran.Utilities.PointInRect(point, scrollerBounds))
            {
                return true;
            }

            return false;
        }

        public override bool SupportClipping()
        {
            return true;
        }
    }
}
