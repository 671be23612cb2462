using IxvoTran.Spreadsheet.Wpf;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace A {
  internal class SelectionLayer : TWA {
    public SelectionLayer() {
    }

    /// <summary>
    /// Paints one translucent fill over the selection, with merged cells inside the selection added
    /// to it and the rectangle from ZX cut out of the result.
    /// </summary>
    public void Draw(BRZ view, NKA visibleRange) {
      Worksheet worksheet = view.Worksheet;
      Selection selection = view.Selection;
      if (selection == null) {
        return;
      }
      DrawingContext context = this.XA();
      int firstColumn = visibleRange.FirstColumn;
      int firstRow = visibleRange.FirstRow;
      int lastColumn = visibleRange.LastColumn;
      int lastRow = visibleRange.LastRow;
      HashSet<CellRange> mergedRanges = worksheet.GQA(firstColumn, firstRow, lastColumn, lastRow);
      CellRef firstRange = selection.Ranges[0];
      // A selection made of one range for which FQA holds is drawn using the cell area from LZ
      // instead of the range bounds.
      bool isSingleMerged = selection.Ranges.Count == 1 && worksheet.FQA(firstRange);
      HashSet<Rect> rects = new HashSet<Rect>();
      foreach (CellRange range in mergedRanges) {
        // Merged areas are added only when their top-left cell is selected, so the highlight
        // covers the whole merged area and not just part of it.
        if (selection.Contains(range.Left, range.Top) && !isSingleMerged) {
          Rect rect = view.AX(range.CellRef);
          rects.Add(rect);
        }
      }
      Rect selectionRect;
      if (isSingleMerged) {
        selectionRect = view.LZ(firstRange.Left, firstRange.Top);
      } else {
        selectionRect = view.AX(firstRange);
      }
      Geometry geometry = (Geometry) null;
      // The main rectangle is left out for a lone merged selection, so no highlight is drawn over
      // the active merged cell.
      if (!selectionRect.IsEmpty && (selection.Ranges.Count > 1 || !isSingleMerged)) {
        geometry = (Geometry) new RectangleGeometry(selectionRect);
      }
      foreach (Rect rect in rects) {
        if (geometry == null) {
          geometry = (Geometry) new RectangleGeometry(rect);
        } else {
          geometry = (Geometry) new CombinedGeometry(GeometryCombineMode.Union, geometry, (Geometry) new RectangleGeometry(rect));
        }
      }
      if (geometry != null) {
        Rect excludedRect = view.ZX();
        geometry = (Geometry) new CombinedGeometry(GeometryCombineMode.Exclude, geometry, (Geometry) new RectangleGeometry(excludedRect));
        // The finished geometry is frozen before it is handed to the drawing context, since it is
        // not changed after this point.
        geometry.Freeze();
        context.DrawGeometry((Brush) view.SelectionBrush, (Pen) null, geometry);
      }
      // The context must be closed to commit what was drawn, and this also happens when there is
      // no geometry.
      context.Close();
    }
  }
}
