/*
 * Draws a scroll control on the right end of a TableNode's caption and turns clicks on it into
 * scroll steps. Draw places an icon column of width IconWidth and caption height at the right
 * edge. It lets the optional scroll-icon renderer draw it, or else paints two halves and two
 * triangles. HitTest accepts points in that column, and OnClick splits it at half the caption
 * height: the upper half scrolls up and the lower half scrolls down. Each scroll goes through the
 * undo manager. Item must be a TableNode, since every member casts it.
 */
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Implements an up-down scroll control for MultiTableNodes.
    /// </summary>
    internal sealed class Scroller : Manipulator
    {
        public Scroller(DiagramItem item)
            : base(item)
        { }

        /// <summary>
        /// Draw, OnClick and HitTest all call this, so the drawn icon and the clickable area share
        /// one width.
        /// </summary>
        static internal double IconWidth(TableNode table)
        {
            double result = Constants.GetScrollerWdt(table.MeasureUnit);
            // A width reported by the custom renderer replaces the default unit-based width.
            if (Renderers.ScrollIconRenderer?.Width.HasValue == true)
                result = Renderers.ScrollIconRenderer.Width.Value;

            return result;
        }

        /// <summary>
        /// Draws the manipulator.
        /// </summary>
        /// <param name="graphics"></param>
        public override void Draw(DrawingContext graphics)
        {
            TableNode table = (TableNode)Item;
            Rect rc = new Rect(table.Size);
            double minItemSize = Constants.GetMinItemSize(table.MeasureUnit);

            // The icon is as tall as the caption, so nothing is drawn when the table is below the
            // minimum size or shorter than its caption.
            if (rc.Width < minItemSize ||
                rc.Height < minItemSize ||
                rc.Height < table.CaptionHeight)
                return;

            double iconWidth = IconWidth(table);

            Rect icon = rc;
            icon.Height = table.CaptionHeight;
            icon.X = icon.Right - iconWidth;
            icon.Width = iconWidth;

            var renderer = Renderers.ScrollIconRenderer;
            // A renderer that returns true has drawn the icon itself, so the default drawing is
            // skipped; false falls through to it.
            if (renderer != null && renderer.Render(table, graphics, icon))
                return;

            Brush scUp = new SolidColorBrush(Color.FromRgb(220, 220, 220));
            Brush scDn = new SolidColorBrush(Color.FromRgb(150, 150, 150));
            Brush fill = Brushes.Black;
            Pen pen = table.Parent.NewPixelPen(Brushes.Black);

            Rect r = icon;
            r.Height = icon.Height / 2;
            // The lighter brush marks a direction that can still scroll; the darker one marks a
            // direction at its limit.
            Brush brush = table.CanScrollUp() ? scUp : scDn;
            Porting.DrawRectangle(graphics, brush, null, r);

            r.Y += r.Height;
            brush = table.CanScrollDown() ? scUp : scDn;
            Porting.DrawRectangle(graphics, brush, null, r);

            Porting.DrawRectangle(graphics, pen, icon);

            // An inset of two pixels in the table's unit keeps both triangles off the icon border.
            double thk = 2.0 * Constants.GetPixel(table.MeasureUnit);

            PathGeometry path = Porting.newPathGeometry();
            PathFigure fig = new PathFigure();
            // Up triangle: apex at top centre, base just above the midline.
            Porting.AddLines(fig,
                 new Point(icon.X + icon.Width / 2, icon.Y + thk),
                 new Point(icon.X + icon.Width - thk, icon.Y + icon.Height / 2 - thk),
                 new Point(icon.X + thk, icon.Y + icon.Height / 2 - thk));
            fig.IsClosed = true;
            path.Figures.Add(fig);

            fig = new PathFigure();
            // Down triangle, mirrored below the midline.
            Porting.AddLines(fig,
                new Point(icon.X + icon.Width / 2, icon.Y + icon.Height - thk),
                 new Point(icon.X + thk, icon.Y + icon.Height / 2 + thk),
                 new Point(icon.X + icon.Width - thk, icon.Y + icon.Height / 2 + thk));
            fig.IsClosed = true;
            path.Figures.Add(fig);

            Porting.FillPath(graphics, fill, path);

        }

		/// <summary>
        /// Adds the region covered by the control to the specified rectangle.
        /// </summary>
        /// <param name="rect">Rectangle to be extended.</param>
        public override void AddToRepaintRect(ref Rect rect)
        {
            return;
        }

        /// <summary>
        /// Initiates specific actions when control is clicked.
        /// </summary>
        /// <param name="point">Point where control was clicked.</param>
        public override void OnClick(Point point)
        {
            TableNode table = (TableNode)Item;
            Rect localBounds = table.GetLocalBounds();
            double capt = table.CaptionHeight;

            // For example, with a caption height of 20, y = 5 falls in the upper half and scrolls
            // up. y = 10 fails here because the test is strict, so it goes to the lower-half
            // branch.
            if (point.Y > 0.0 && point.Y < capt / 2 &&
                point.X > localBounds.Width - IconWidth(table) && 
                point.X < localBounds.Width)
            {
                // A click on a half that cannot scroll does nothing and records no command.
                if (table.CanScrollUp())
                {
                    Commands.ScrollTableCmd cmd = new Commands.ScrollTableCmd(table);
                    table.ScrollUp();
                    table.Parent.UndoManager.ExecuteCommand(cmd);
                }
            }
            else if (point.Y >= capt / 2 && point.Y < capt &&
                point.X > localBounds.Width - IconWidth(table) && 
                point.X < localBounds.Width)
            {
                if (table.CanScrollDown())
                {
                    Commands.ScrollTableCmd cmd = new Commands.ScrollTableCmd(table);
                    table.ScrollDown();
                    table.Parent.UndoManager.ExecuteCommand(cmd);
                }
            }
        }

        /// <summary>
        /// Determines whether specified point lies within the control's bounds.
        /// </summary>
        /// <param name="point">Observed point.</param>
        /// <returns>True if point lies inside the control and false otherwise.</returns>
        public override bool HitTest(Point point)
        {
            TableNode table = (TableNode)Item;
            Rect rc = table.GetLocalBounds();
            double iconWidth = IconWidth(table);

            // This area is the same caption-high column at the right edge that OnClick divides
            // into halves.
            Rect r = new Rect(
                rc.Right - iconWidth, rc.Top,
                iconWidth, table.CaptionHeight);

            if (Utilities.PointInRect(point, r))
                return true;

            return false;
        }

        public override bool SupportClipping()
        {
            return true;
        }
    }
}
