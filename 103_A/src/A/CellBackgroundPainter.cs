/*
 * Fills cell backgrounds. For every cell in the layout's CellInfo arrays whose style has a
 * background set, it draws the cell's rectangle with a frozen form of that brush and no outline.
 * It then closes the drawing context obtained from GF.
 */
using IxvoTran.Spreadsheet.Wpf;
using System.Windows;
using System.Windows.Media;

namespace A
{
    internal class CellBackgroundPainter : IGV
    {
        public CellBackgroundPainter()
        {
        }

        public void CF(OOV pane, double offsetX, double offsetY, APV layout)
        {
            DrawingContext drawingContext = this.GF();
            foreach (NPV[] cells in layout.CellInfo.Values)
            {
                foreach (NPV cell in cells)
                {
                    if (cell.Style.IsBackgroundSet)
                    {
                        Rect rect = cell.Rect;
                        System.Windows.Media.Brush background = cell.Style.Background.GetAsFrozen() as System.Windows.Media.Brush;
                        drawingContext.DrawRectangle(background, (Pen)null, rect);
                    }
                }
            }
            drawingContext.Close();
        }
    }
}
