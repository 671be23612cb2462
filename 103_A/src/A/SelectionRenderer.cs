/*
 * Fills the selection area for the visible cell block rect. It collects the bounds of visible
 * merged ranges whose top-left cell is selected, unions them with the bounds of the first selected
 * range, and cuts out the area from GetScreenBounds. The result is filled with the view's
 * SelectionBrush. When only one cell (merged or not) is selected, nothing is filled. Without a
 * Selection the method returns before a drawing context is opened.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Spreadsheet.Wpf;

namespace A
{
    /// <summary>
    /// Provides worksheet rendering capabilities.
    /// </summary>
    internal class SelectionRenderer : NJV
    {
        public SelectionRenderer()
        {
        }

        public void DrawSelection(VDV view, RQV rect)
        {
            Worksheet worksheet = view.Worksheet;
            Selection selection = view.Selection;

            if (selection == null)
                return;

            DrawingContext drawingContext = OpenDrawingContext();

            int left = rect.FirstColumn;
            int top = rect.FirstRow;
            int right = rect.LastColumn;
            int bottom = rect.LastRow;

            var mergedRangesInView = worksheet.GetMergedCellsIn(left, top, right, bottom);
               
            // Only the first range's bounds are drawn directly. Other ranges show only through
            // merged ranges whose top-left cell they contain.
            var selectedRange = selection.Ranges[0];
            // Whether the only selected range is a single (possibly merged) cell
            bool isSingleCellSelected = selection.Ranges.Count == 1 && worksheet.IsTotalyCommbinedIn(selectedRange);

            // A set, so identical bounds are added to the union only once.
            HashSet<Rect> rectOfMergedRanges = new HashSet<Rect>();
            foreach (var range in mergedRangesInView)
            {
                // If a merged range is selected, we add it to the rect of in
                // the visible range for merged cells
                if (selection.Contains(range.Left, range.Top) && false == isSingleCellSelected)
                {
                    Rect r = view.GetCellsBounds(range.CellRef);
                    rectOfMergedRanges.Add(r);
                }
            }

            Rect selectionRect;

            if (isSingleCellSelected)
            {
                selectionRect = view.GetCellBounds(selectedRange.Left, selectedRange.Top);
            }
            else
            {
                selectionRect = view.GetCellsBounds(selectedRange);
            }

            Geometry selectedRectGeometry = null;
            if (false == selectionRect.IsEmpty)
            {
                // A single-cell selection already implies one range, so this reduces to not being
                // a single-cell selection.
                if (selection.Ranges.Count > 1 || false == isSingleCellSelected)
                    selectedRectGeometry = new RectangleGeometry(selectionRect);
            }
                

            foreach (Rect mergedRange in rectOfMergedRanges)
            {
                if (selectedRectGeometry == null)
                    selectedRectGeometry = new RectangleGeometry(mergedRange);
                else
                    selectedRectGeometry = new CombinedGeometry(
                    System.Windows.Media.GeometryCombineMode.Union, selectedRectGeometry, new RectangleGeometry(mergedRange));
            }

            if (selectedRectGeometry != null)
            {
                Rect wholeScreenRect = view.GetScreenBounds();
                selectedRectGeometry = new CombinedGeometry(System.Windows.Media.GeometryCombineMode.Exclude,
                    selectedRectGeometry, new RectangleGeometry(wholeScreenRect));
                
                // The geometry is frozen before drawing.
                selectedRectGeometry.Freeze();
                drawingContext.DrawGeometry(view.SelectionBrush, null, selectedRectGeometry);
            }

            // Closing commits the drawing. The early return above happens before the context is
            // opened, so nothing is left open.
            drawingContext.Close();
        }
    }
}
