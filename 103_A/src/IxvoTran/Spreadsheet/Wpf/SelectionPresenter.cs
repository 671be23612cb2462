using IxvoTran.Spreadsheet.Wpf;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf {
  using Geometry = System.Windows.Media.Geometry;

  internal class SelectionPresenter : VisualElement {
    public SelectionPresenter() {
    }

    /// <summary>
    /// Paints one translucent fill over the selection, with merged cells inside the selection added
    /// to it and the rectangle from GetActiveCellRect cut out of the result.
    /// </summary>
    public void Update(WorksheetView view, PaintInfo visibleRange) {
      Worksheet worksheet = view.Worksheet;
      Selection selection = view.Selection;
      if (selection == null) {
        return;
      }
      DrawingContext context = this.RenderOpen();
      int firstColumn = visibleRange.FirstColumn;
      int firstRow = visibleRange.FirstRow;
      int lastColumn = visibleRange.LastColumn;
      int lastRow = visibleRange.LastRow;
      HashSet<CellRange> mergedRanges = worksheet.GetMergedCells(firstColumn, firstRow, lastColumn, lastRow);
      CellRef firstRange = selection.Ranges[0];
      // A selection made of one range for which IsMergedCell holds is drawn using the cell area from GetCellRect
      // instead of the range bounds.
      bool isSingleMerged = selection.Ranges.Count == 1 && worksheet.IsMergedCell(firstRange);
      HashSet<Rect> rects = new HashSet<Rect>();
      foreach (CellRange range in mergedRanges) {
        // Merged areas are added only when their top-left cell is selected, so the highlight
        // covers the whole merged area and not just part of it.
        if (selection.Contains(range.Left, range.Top) && !isSingleMerged) {
          Rect rect = view.GetRangeRect(range.CellRef);
          rects.Add(rect);
        }
      }
      Rect selectionRect;
      if (isSingleMerged) {
        selectionRect = view.GetCellRect(firstRange.Left, firstRange.Top);
      } else {
        selectionRect = view.GetRangeRect(firstRange);
      }
      Geometry geometry = null;
      // The main rectangle is left out for a lone merged selection, so no highlight is drawn over
      // the active merged cell.
      if (!selectionRect.IsEmpty && (selection.Ranges.Count > 1 || !isSingleMerged)) {
        geometry = new RectangleGeometry(selectionRect);
      }
      foreach (Rect rect in rects) {
        if (geometry == null) {
          geometry = new RectangleGeometry(rect);
        } else {
          geometry = new CombinedGeometry(GeometryCombineMode.Union, geometry, new RectangleGeometry(rect));
        }
      }
      if (geometry != null) {
        Rect excludedRect = view.GetActiveCellRect();
        geometry = new CombinedGeometry(GeometryCombineMode.Exclude, geometry, new RectangleGeometry(excludedRect));
        // The finished geometry is frozen before it is handed to the drawing context, since it is
        // not changed after this point.
        geometry.Freeze();
        context.DrawGeometry(view.SelectionBrush, null, geometry);
      }
      // The context must be closed to commit what was drawn, and this also happens when there is
      // no geometry.
      context.Close();
    }
  }
}
