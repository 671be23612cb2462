/*
 * Draws the current selection as one filled geometry, painted with the view's selection brush and
 * no outline. The geometry joins the rectangle of the first selected range with rectangles of the
 * ranges from worksheet.AS whose top-left cell lies in the selection, minus the rectangle view.YK
 * returns.
 */
namespace A
{
    using IxvoTran.Spreadsheet.Wpf;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Media;

    internal class SelectionVisual : CVK
    {
        public SelectionVisual()
        {
        }

        public void Render(IDK view, QNK viewport)
        {
            Worksheet worksheet = view.Worksheet;
            Selection selection = view.Selection;
            if (selection != null)
            {
                DrawingContext context = this.VE();
                int firstColumn = viewport.FirstColumn;
                int firstRow = viewport.FirstRow;
                int lastColumn = viewport.LastColumn;
                int lastRow = viewport.LastRow;
                HashSet<CellRange> mergedRanges = worksheet.AS(firstColumn, firstRow, lastColumn, lastRow);
                // Ranges[0] is read unguarded, so the selection must hold at least one range.
                CellRef item = selection.Ranges[0];
                bool singleMerged = (selection.Ranges.Count == 1) && worksheet.QS(item);
                // A set, so identical rectangles are combined only once.
                HashSet<Rect> rects = new HashSet<Rect>();
                foreach (CellRange range in mergedRanges)
                {
                    // When the single range satisfies worksheet.QS, no range from AS is added and
                    // the active rectangle is skipped below too, so nothing is drawn in that case.
                    if (selection.Contains(range.Left, range.Top) && !singleMerged)
                    {
                        Rect rect = view.QK(range.CellRef);
                        rects.Add(rect);
                    }
                }
                Rect activeRect = singleMerged ? view.AK(item.Left, item.Top) : view.QK(item);
                Geometry activeGeometry = null;
                // singleMerged already implies a single range, so this test reduces to
                // !singleMerged.
                if (!activeRect.IsEmpty && ((selection.Ranges.Count > 1) || !singleMerged))
                {
                    activeGeometry = new RectangleGeometry(activeRect);
                }
                foreach (Rect mergedRect in rects)
                {
                    if (activeGeometry == null)
                    {
                        activeGeometry = new RectangleGeometry(mergedRect);
                    }
                    else
                    {
                        activeGeometry = new CombinedGeometry(GeometryCombineMode.Union, activeGeometry, new RectangleGeometry(mergedRect));
                    }
                }
                if (activeGeometry != null)
                {
                    Rect excludedRect = view.YK();
                    activeGeometry = new CombinedGeometry(GeometryCombineMode.Exclude, activeGeometry, new RectangleGeometry(excludedRect));
                    // Freezing makes the geometry unmodifiable before it is handed to the drawing
                    // context.
                    activeGeometry.Freeze();
                    context.DrawGeometry(view.SelectionBrush, null, activeGeometry);
                }
                // Closed for every non-null selection, even when nothing was drawn.
                context.Close();
            }
        }
    }
}
