/*
 * Renders every page of a report's layout into one tall bitmap, stacked top to bottom, and saves
 * it to a file. Export lays out the report with the configured page size, margins and orientation.
 * It measures the pages through a throwaway graphics context to size the bitmap, then draws each
 * page with a border and shifts down by that page's height. Set the properties before calling
 * Export.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using IxvoTran.Drawing;
using D2 = System.Drawing;

namespace IxvoTran.Reporting.Export
{
    public class ImageExporter
    {
        public ImageExporter()
        {
            singlePageSize = new SizeF(210, 297); // A4
            orientation = PageOrientation.Portrait;
            margins = new Margins(20);
            scale = 1.0f;
        }

        public void Export(Report report, string filePath)
        {
            ReportLayout layout = report.Layout(singlePageSize, margins, orientation);

            // This 1x1 bitmap only supplies a Graphics with the report's unit and scale, so page
            // sizes can be converted to device pixels before the real bitmap size is known.
            Bitmap bmp = new Bitmap(1, 1);
            Graphics g = Graphics.FromImage(bmp);
            g.PageUnit = report.MeasureUnit;

            // account for scaling
            g.ScaleTransform(scale, scale);

            // obtain total page size
            float width = 0, height = 0;
            // Pages are stacked vertically, so the width is the widest page and the height is the
            // sum of all pages; pages 100 and 120 pixels wide and 150 tall each give a 120 by 300
            // bitmap.
            for (int i = 0; i < layout.PageCount; i++)
            {
                SizeF pageSize = layout.GetPageSize(i);
                PointF[] transform = new PointF[] {
                    new PointF(0, 0),
                    new PointF(pageSize.Width, pageSize.Height) };
                g.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, transform);
                pageSize = new SizeF(transform[1].X - transform[0].X, transform[1].Y - transform[0].Y);
                width = Math.Max(width, pageSize.Width);
                height += pageSize.Height;
            }
            g.Dispose();
            bmp.Dispose();

            // A layout with no pages, or with zero-sized pages, writes no file.
            if (width == 0 || height == 0)
                return;

            // Ceiling rounds fractional pixel sizes up so the last row or column of the bottom
            // page is not cut off.
            Bitmap result = new Bitmap((int)Math.Ceiling(width), (int)Math.Ceiling(height));
            Graphics rg = null;
            System.Drawing.Pen border = null;
            try
            {
                rg = Graphics.FromImage(result);
                rg.PageUnit = report.MeasureUnit;

                // account for scaling
                rg.ScaleTransform(scale, scale);

                GdiGraphics resultg = new GdiGraphics(rg);
                PointF[] unitPixel = new PointF[] {
                    new PointF(0, 0),
                    new PointF(1, 1) };
                resultg.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, unitPixel);
                // Offset is the world-unit length of one device pixel. Subtracting it keeps the
                // right and bottom border lines inside the page, because a drawn rectangle extends
                // one pixel past its width and height.
                float offset = unitPixel[1].X - unitPixel[0].X;
                border = Utilities.NewPen(Color.Black, 0, resultg);

                DrawContext drawContext = new DrawContext(report);

                // draw each page and move down
                for (int i = 0; i < layout.PageCount; i++)
                {
                    SizeF pageSize = layout.GetPageSize(i);
                    resultg.DrawRectangle(border, 0, 0, pageSize.Width - offset, pageSize.Height - offset);
                    layout.DrawPage(resultg, i, drawContext);
                    // Translations accumulate, so each page is drawn at the origin directly below
                    // the previous page.
                    resultg.TranslateTransform(0, pageSize.Height);
                }

                // save to disk
                result.Save(filePath);
            }
            finally
            {
                // The finally block releases the pen, the graphics and the bitmap even when
                // drawing or saving throws.
                if (border != null)
                    border.Dispose();
                if (rg != null)
                    rg.Dispose();
                result.Dispose();
            }
        }

        /// <summary>
        /// Size of a single page.
        /// </summary>
        public SizeF PageSize
        {
            get { return singlePageSize; }
            set { singlePageSize = value; }
        }
        private SizeF singlePageSize;


        /// <summary>
        /// Orientation of the page.
        /// </summary>
        public PageOrientation PageOrientation
        {
            get { return orientation; }
            set { orientation = value; }
        }
        private PageOrientation orientation;


        /// <summary>
        /// Page margins.
        /// </summary>
        public Margins Margins
        {
            get { return margins; }
            set { margins = value; }
        }
        private Margins margins;


        public float Scale
        {
            get { return scale; }
            set 
            {
                // Only scales from 0.1 to 10 inclusive are accepted; anything else throws and
                // leaves the current scale unchanged.
                if (value < 0.1f || value > 10.0f)
                    throw new ArgumentException(StringTable.zs(11421));
                scale = value; 
            }
        }
        private float scale;
    }
}
