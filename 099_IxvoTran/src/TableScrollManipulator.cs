/*
 * Draws and handles the up and down scroll buttons at the right end of a table's caption. The
 * buttons share one strip as wide as the scroll icon and as tall as the caption; the top half
 * scrolls up and the bottom half scrolls down. Draw hands the strip to a custom renderer when one
 * is set and falls back to grey boxes with black arrows. OnClick picks the half that was hit,
 * builds a ScrollTableCmd from the table before it scrolls, and passes it to hmk afterwards.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Commands;
using IxvoTran.Diagramming.Manipulators;

internal sealed class TableScrollManipulator : Manipulator
{
    public TableScrollManipulator(DiagramItem item) : base(item)
    { }

    /// <summary>
    /// The default comes from Constants for the table's measure unit; a renderer whose Width has a
    /// value overrides it, and a null renderer keeps the default through the null-conditional
    /// access.
    /// </summary>
    internal static float GetScrollIconWidth(TableNode tableNode)
    {
        float scrollIconWdt = Constants.GetScrollerWdt(tableNode.MeasureUnit);
        if (Renderers.ScrollIconRenderer?.Width != null)
            scrollIconWdt = Renderers.ScrollIconRenderer.Width.Value;
        return scrollIconWdt;
    }

    /// <summary>
    /// Example: bounds X=0, Y=0, Width=100, caption height 20 and icon width 6 give a strip at
    /// X=94, Width=6, Height=20, split into an up half at Y=0 with height 10 and a down half at
    /// Y=10 with height 10. Draw repeats this calculation inline.
    /// </summary>
    internal static void ComputeScrollRects(
        TableNode tableNode, RectangleF bounds,
        out RectangleF areasBounds,
        out RectangleF upAreaBounds,
        out RectangleF downAreaBounds)
    {
        float scrollIconWdt = GetScrollIconWidth(tableNode);
        areasBounds = bounds;
        areasBounds.Height = tableNode.CaptionHeight;
        areasBounds.X = areasBounds.Right - scrollIconWdt;
        areasBounds.Width = scrollIconWdt;
        upAreaBounds = areasBounds;
        upAreaBounds.Height = areasBounds.Height / 2;
        downAreaBounds = upAreaBounds;
        downAreaBounds.Y = upAreaBounds.Bottom;
    }

    public override void Draw(IxvoTran.Drawing.IGraphics g)
    {
        TableNode tableNode = (TableNode)Item;
        RectangleF bounds = tableNode.GetLocalBounds();

        // Nothing is drawn when the table is below the minimum item size or shorter than its
        // caption. This line reads tableNode.Parent, so the table must be in a diagram.
        float minItem = Constants.GetMinItemSize(tableNode.Parent.MeasureUnit);
        if (bounds.Width < minItem || bounds.Height < minItem ||
            bounds.Height < tableNode.CaptionHeight)
            return;

        float scrollIconWdt = GetScrollIconWidth(tableNode);
        RectangleF areasBounds = bounds;
        areasBounds.Height = tableNode.CaptionHeight;
        areasBounds.X = areasBounds.Right - scrollIconWdt;
        areasBounds.Width = scrollIconWdt;

        ScrollIconRenderer scrollRenderer = Renderers.ScrollIconRenderer;
        // A renderer that returns false from DrawIcons falls through to the default drawing below.
        if (scrollRenderer != null && scrollRenderer.DrawIcons(tableNode, g, areasBounds))
            return;

        using (SolidBrush enabledBrush = new SolidBrush(Color.FromArgb(220, 220, 220)))
        using (SolidBrush disabledBrush = new SolidBrush(Color.FromArgb(150, 150, 150)))
        using (SolidBrush arrowBrush = new SolidBrush(Color.Black))
        using (Pen borderPen = Utilities.NewPen(Color.Black, 0, g))
        {
            RectangleF areaBounds = areasBounds;
            areaBounds.Height = areasBounds.Height / 2;

            // up scroll area
            if (tableNode.hcf())
                g.FillRectangle(enabledBrush, areaBounds);
            else
                g.FillRectangle(disabledBrush, areaBounds);

            // down scroll area
            areaBounds.Y += areaBounds.Height;
            if (tableNode.hcg())
                g.FillRectangle(enabledBrush, areaBounds);
            else
                g.FillRectangle(disabledBrush, areaBounds);

            // border
            g.DrawRectangle(borderPen, areasBounds.X, areasBounds.Y, areasBounds.Width, areasBounds.Height);

            // up arrow
            GraphicsPath arrowPath = new GraphicsPath();
            // The arrows are inset by two pixels in the diagram's unit. Example: strip X=94, Y=0,
            // Width=6, Height=20 gives an up arrow with its top at (97,2), right corner at (98,8)
            // and left corner at (96,8).
            float arrowOffset = 2 * Constants.GetPixel(tableNode.Parent.MeasureUnit);
            arrowPath.AddLines(new PointF[] {
                new PointF(areasBounds.X + areasBounds.Width / 2, areasBounds.Y + arrowOffset), // top
                new PointF(areasBounds.X + areasBounds.Width - arrowOffset, areasBounds.Y + areasBounds.Height / 2 - arrowOffset), // right
                new PointF(areasBounds.X + arrowOffset, areasBounds.Y + areasBounds.Height / 2 - arrowOffset) // left
            });
            arrowPath.CloseFigure();
            g.FillPath(arrowBrush, arrowPath);
            arrowPath.Dispose();

            // down arrow
            arrowPath = new GraphicsPath();
            arrowPath.AddLines(new PointF[] {
                new PointF(areasBounds.X + areasBounds.Width / 2, areasBounds.Y + areasBounds.Height - arrowOffset), // bottom
                new PointF(areasBounds.X + arrowOffset, areasBounds.Y + areasBounds.Height / 2 + arrowOffset), // left
                new PointF(areasBounds.X + areasBounds.Width - arrowOffset, areasBounds.Y + areasBounds.Height / 2 + arrowOffset) // right
            });
            arrowPath.CloseFigure();
            g.FillPath(arrowBrush, arrowPath);
            arrowPath.Dispose();
        }
    }

    public override void AddToRepaintRect(ref RectangleF rect)
    { }

    public override void OnClick(PointF location)
    {
        TableNode tableNode = (TableNode)Item;

        RectangleF bounds = tableNode.GetLocalBounds();
        float captionHeight = tableNode.CaptionHeight;
        // The comparisons are strict at the top edge but inclusive at the midpoint, so a click
        // exactly on Y = top + caption/2 falls in the down half. Clicks outside the strip, or on a
        // disabled direction, do nothing. The undo manager is reached through Parent, so the table
        // must be in a diagram.
        if (location.Y > bounds.Top && location.Y < bounds.Top + captionHeight / 2 &&
            location.X > bounds.Right - GetScrollIconWidth(tableNode) && location.X < bounds.Right)
        {
            // scroll up
            if (tableNode.hcf())
            {
                ScrollTableCmd cmd = new ScrollTableCmd(tableNode);
                tableNode.ScrollUp();
                tableNode.Parent.UndoManager.hmk(cmd);
            }
        }
        else if (location.Y >= bounds.Top + captionHeight / 2 &&
                 location.Y < bounds.Top + captionHeight &&
                 location.X > bounds.Right - GetScrollIconWidth(tableNode) && location.X < bounds.Right)
        {
            // scroll down
            if (tableNode.hcg())
            {
                ScrollTableCmd cmd = new ScrollTableCmd(tableNode);
                tableNode.ScrollDown();
                tableNode.Parent.UndoManager.hmk(cmd);
            }
        }
    }

    public override bool HitTest(PointF location)
    {
        TableNode tableNode = (TableNode)Item;

        RectangleF bounds = tableNode.GetLocalBounds();

        float scrollIconWdt = GetScrollIconWidth(tableNode);
        RectangleF controlBox = new RectangleF(
                bounds.Right - scrollIconWdt,
                bounds.Top,
                scrollIconWdt,
                tableNode.CaptionHeight);

        // The whole strip counts as a hit, even where scrolling in that direction is disabled.
        if (Utilities.PointInRect(location, controlBox))
            return true;

        return false;
    }

    public override bool SupportClipping()
    {
        return true;
    }
}
