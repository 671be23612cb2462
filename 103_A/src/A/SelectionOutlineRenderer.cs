/*
 * Draws the outline of a pane's first selection range. It draws a 2-pixel path with an opaque
 * solid brush, a 1-pixel white inner rectangle and, when the pane allows auto-fill, a small square
 * handle at the bottom-right corner. The range bounds go through the Columns and Rows EF and HF
 * lookups and are then clipped to the layout's first and last visible columns and rows. Each side
 * cut by clipping is not drawn. The pens and brushes are built and frozen once in the constructor
 * and reused on every call.
 */
using IxvoTran.Spreadsheet.Wpf;
using System.Windows;
using System.Windows.Media;

namespace A
{
    internal class SelectionOutlineRenderer : IGV
    {
        private System.Windows.Media.Brush outlineBrush;
        private Pen outlinePen;
        private System.Windows.Media.Brush innerBrush;
        private Pen innerPen;

        public SelectionOutlineRenderer()
        {
            // Freezing makes the brush and pens unmodifiable, so one instance serves all draws.
            // Brushes.White is already frozen, so only its pen is frozen here.
            this.outlineBrush = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 10, 106, 63));
            this.outlineBrush.Freeze();
            this.outlinePen = new Pen(this.outlineBrush, 2.0);
            this.outlinePen.Freeze();
            this.innerBrush = System.Windows.Media.Brushes.White;
            this.innerPen = new Pen(this.innerBrush, 1.0);
            this.innerPen.Freeze();
        }

        public void CF(OOV pane, APV layout)
        {
            Worksheet worksheet = pane.Worksheet;
            Selection selection = pane.Selection;
            // Without a selection, this returns before GF is called.
            if (selection == null)
                return;
            DrawingContext drawingContext = this.GF();
            CellRef cellRef = selection.Ranges[0];
            int firstColumn = worksheet.Columns.EF(cellRef.Left - 1);
            int firstRow = worksheet.Rows.EF(cellRef.Top - 1);
            int lastColumn = worksheet.Columns.HF(cellRef.Right + 1);
            int lastRow = worksheet.Rows.HF(cellRef.Bottom + 1);
            // Each clipped flag records that the range runs past the visible layout on that side.
            // That side's line is then skipped, and the neighbouring lines get no extra length
            // there.
            bool clippedLeft = false;
            if (firstColumn < layout.FirstColumn)
            {
                clippedLeft = true;
                firstColumn = layout.FirstColumn;
            }
            bool clippedTop = false;
            if (firstRow < layout.FirstRow)
            {
                clippedTop = true;
                firstRow = layout.FirstRow;
            }
            bool clippedRight = false;
            if (lastColumn > layout.LastColumn)
            {
                clippedRight = true;
                lastColumn = layout.LastColumn;
            }
            bool clippedBottom = false;
            if (lastRow > layout.LastRow)
            {
                clippedBottom = true;
                lastRow = layout.LastRow;
            }
            // A range wholly outside the layout leaves first > last, so nothing is drawn, but the
            // context is still closed.
            if (firstColumn <= lastColumn && firstRow <= lastRow)
            {
                Rect rect = pane.QV(firstColumn, firstRow, lastColumn, lastRow);
                if (!rect.IsEmpty && rect.Width > 0.0 && rect.Height > 0.0)
                {
                    bool showHandle = pane.AllowAutoFill;
                    // The handle belongs at the bottom-right corner, so clipping on the right or
                    // bottom hides it.
                    if (clippedRight | clippedBottom)
                        showHandle = false;
                    // Shrinking by 1 and then inflating by 1 moves Left and Top out by 1 and
                    // leaves Right and Bottom where they were. Example: (10,20,50,30) becomes
                    // (9,19,51,31), with right 60 and bottom 50.
                    rect.Width = rect.Width - 1.0;
                    rect.Height = rect.Height - 1.0;
                    rect.Inflate(1.0, 1.0);
                    int leftExtent = clippedLeft ? 0 : 1;
                    int topExtent = clippedTop ? 0 : 1;
                    int rightExtent = clippedRight ? 0 : 1;
                    int bottomExtent = clippedBottom ? 0 : 1;
                    // With the handle shown, the bottom line starts 3 pixels left of the right
                    // edge and the right line stops 3 pixels above the bottom. This leaves the
                    // corner free for the handle.
                    int bottomLineEnd = showHandle ? -3 : rightExtent;
                    int rightLineEnd = showHandle ? -3 : bottomExtent;
                    PathGeometry pathGeometry = new PathGeometry();
                    // Each unclipped side gets one open, unfilled figure. The bottom is drawn
                    // right to left, the left bottom to top, the top left to right and the right
                    // top to bottom.
                    if (!clippedBottom)
                    {
                        PathFigure pathFigure = new PathFigure() { StartPoint = new Point(rect.Right + (double)bottomLineEnd, rect.Bottom), IsClosed = false, IsFilled = false };
                        pathFigure.Segments.Add((PathSegment)new LineSegment(new Point(rect.Left - (double)leftExtent, rect.Bottom), true));
                        pathGeometry.Figures.Add(pathFigure);
                    }
                    if (!clippedLeft)
                    {
                        PathFigure pathFigure = new PathFigure() { StartPoint = new Point(rect.Left, rect.Bottom + (double)bottomExtent), IsClosed = false, IsFilled = false };
                        pathFigure.Segments.Add((PathSegment)new LineSegment(new Point(rect.Left, rect.Top - (double)topExtent), true));
                        pathGeometry.Figures.Add(pathFigure);
                    }
                    if (!clippedTop)
                    {
                        PathFigure pathFigure = new PathFigure() { StartPoint = new Point(rect.Left - (double)leftExtent, rect.Top), IsClosed = false, IsFilled = false };
                        pathFigure.Segments.Add((PathSegment)new LineSegment(new Point(rect.Right + (double)rightExtent, rect.Top), true));
                        pathGeometry.Figures.Add(pathFigure);
                    }
                    if (!clippedRight)
                    {
                        PathFigure pathFigure = new PathFigure() { StartPoint = new Point(rect.Right, rect.Top - (double)topExtent), IsClosed = false, IsFilled = false };
                        pathFigure.Segments.Add((PathSegment)new LineSegment(new Point(rect.Right, rect.Bottom + (double)rightLineEnd), true));
                        pathGeometry.Figures.Add(pathFigure);
                    }
                    pathGeometry.Freeze();
                    drawingContext.DrawGeometry((System.Windows.Media.Brush)null, this.outlinePen, (Geometry)pathGeometry);
                    // The white rectangle is offset by half a pixel and shrunk so that its 1-pixel
                    // pen sits just inside the 2-pixel outline. Example: (9,19,51,31) becomes
                    // (10.5,20.5,48,28); its line covers 10–11, and the outline at 9 covers 8–10.
                    Rect innerRect = rect;
                    innerRect.Offset(0.5, 0.5);
                    innerRect.Width = innerRect.Width - 1.0;
                    innerRect.Height = innerRect.Height - 1.0;
                    innerRect.Inflate(-1.0, -1.0);
                    drawingContext.DrawRectangle((System.Windows.Media.Brush)null, this.innerPen, innerRect);
                    if (showHandle)
                    {
                        // The handle is a 4×4 square centered on the outline's bottom-right
                        // corner.
                        Rect handleRect = new Rect(rect.Right - 2.0, rect.Bottom - 2.0, 4.0, 4.0);
                        Rect handleInner = handleRect;
                        handleInner.Inflate(-1.0, -1.0);
                        drawingContext.DrawRectangle(this.innerBrush, (Pen)null, handleInner);
                        drawingContext.DrawRectangle(this.outlineBrush, (Pen)null, handleRect);
                    }
                }
            }
            drawingContext.Close();
        }
    }
}
