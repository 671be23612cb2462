/*
 * Redraws the cell background layer by filling each cell's rectangle in paintInfo with its style's
 * background brush, skipping cells whose background is not set.
 */
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf
{
    internal class CellBackgroundPresenter : VisualElement
    {
        public void Update(WorksheetView parent, double availableWidth, double availableHeight, PaintInfo paintInfo)
        {
            var dc = RenderOpen();
            var cellsColl = paintInfo.CellInfo;
            foreach (var arr in cellsColl.Values)
            {
                foreach (var crd in arr)
                {
                    if (crd.Style.IsBackgroundSet)
                    {
                        // The frozen brush is drawn with no outline pen, so only the fill is
                        // painted.
                        var brush = crd.Style.Background.GetAsFrozen() as Brush;
                        dc.DrawRectangle(brush, null, crd.Rect);
                    }
                }
            }
            // Closing the context commits everything drawn since RenderOpen.
            dc.Close();
        }
    }
}
