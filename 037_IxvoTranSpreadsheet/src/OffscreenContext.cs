/*
 * Provides an offscreen drawing buffer plus a painter for worksheet drawing objects.
 * OffscreenContext wraps either a GDI bitmap selected into a memory device context or, when
 * Interop reports gdi32 unavailable, a managed System.Drawing bitmap. Create(Graphics, ...)
 * chooses the mode, and Create(hdc, Bitmap) always uses GDI; the copy, graphics and Graphics-based
 * draw methods branch on whether the managed bitmap is set. DrawingPainter turns each drawing
 * object's anchor, offset and size into a pixel rectangle in client coordinates. It draws the
 * objects that are visible, under a clip to the cell area.
 */
using System;

namespace IxvoTran.Spreadsheet
{
    internal class OffscreenContext : IDisposable
    {
        /// <summary>
        /// GDI handles: bitmap is the buffer, context the memory DC it is selected into, and
        /// prevHandle the object the DC held before, put back in Dispose. All three stay zero in
        /// managed mode.
        /// </summary>
        IntPtr bitmap;
        IntPtr context;
        IntPtr prevHandle;

        int width;
        int height;

        // Without gdi32 (Mono on Linux/macOS) the buffer is a managed bitmap drawn through
        // Graphics, the render path printing uses.
        System.Drawing.Bitmap managed;

        private OffscreenContext(System.Drawing.Bitmap managed)
        {
            this.managed = managed;
            this.width = managed.Width;
            this.height = managed.Height;
        }

        /// <summary>
        /// Creates a bitmap compatible with hdc and a memory DC, then selects the bitmap into it so
        /// anything drawn into context lands in the bitmap.
        /// </summary>
        private OffscreenContext(IntPtr hdc, int width, int height)
        {
            bitmap = Interop.CreateCompatibleBitmap(hdc, width, height);
            context = Interop.CreateCompatibleDC(hdc);
            prevHandle = Interop.SelectObject(context, bitmap);

            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Adopts an existing bitmap handle and reads its size back from the handle through
        /// GetObject into a BITMAP structure.
        /// </summary>
        private OffscreenContext(IntPtr hdc, IntPtr bitmap)
        {
            this.bitmap = bitmap;
            context = Interop.CreateCompatibleDC(hdc);
            prevHandle = Interop.SelectObject(context, this.bitmap);

            Interop.BITMAP bmp = new Interop.BITMAP();
            Interop.GetObjectBitmap(this.bitmap, Interop.SizeOf(bmp), ref bmp);
            width = bmp.bmWidth;
            height = bmp.bmHeight;
        }

        /// <summary>
        /// GetHbitmap makes a new GDI bitmap handle, which this context then owns and deletes in
        /// Dispose; the System.Drawing.Bitmap stays with the caller.
        /// </summary>
        public static OffscreenContext Create(IntPtr hdc, System.Drawing.Bitmap bitmap)
        {
            return new OffscreenContext(hdc, bitmap.GetHbitmap());
        }

        /// <summary>
        /// Non-positive width or height yields null; with gdi32 missing a managed bitmap is used,
        /// otherwise GDI handles compatible with the Graphics' device. Example: width 0 fails the
        /// first test and the second returns null.
        /// </summary>
        public static OffscreenContext Create(System.Drawing.Graphics graphics, int width, int height)
        {
            if (width > 0 && height > 0 && !Interop.IsAvailable)
                return new OffscreenContext(new System.Drawing.Bitmap(width, height));
            if (width <= 0 || height <= 0)
                return null;

            IntPtr hdc = IntPtr.Zero;
            OffscreenContext context = null;
            // The borrowed HDC is only needed to create compatible handles, so finally releases it
            // whether or not construction succeeded; any exception makes the method return null
            // rather than throw.
            try
            {
                hdc = graphics.GetHdc();
                context = new OffscreenContext(hdc, width, height);
            }
            catch
            {
                if (context != null)
                    context.Dispose();
                context = null;

            }
            finally
            {
                if (hdc != IntPtr.Zero)
                {
                    graphics.ReleaseHdc(hdc);
                }
            }

            return context;
        }

        /// <summary>
        /// Restores prevHandle before deleting the DC and bitmap, since a GDI object should not be
        /// deleted while selected into a DC. Fields are zeroed afterwards, so a second call does
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            if (managed != null) { managed.Dispose(); managed = null; }
            if (context != IntPtr.Zero)
            {
                if (bitmap != IntPtr.Zero)
                {
                    Interop.SelectObject(context, prevHandle);

                    Interop.DeleteDC(context);
                    Interop.DeleteObject(bitmap);

                    context = IntPtr.Zero;
                    bitmap = IntPtr.Zero;
                    prevHandle = IntPtr.Zero;
                    width = 0;
                    height = 0;
                }
            }
        }

        public void SaveToFile(string fileName)
        {
            SaveToFile(fileName, System.Drawing.Imaging.ImageFormat.Png);
        }

        /// <summary>
        /// Requires the GDI buffer: in managed mode context is zero and the check throws.
        /// FromHbitmap builds a separate Bitmap from the handle; that Bitmap is disposed after
        /// saving, while the handle stays owned here.
        /// </summary>
        public void SaveToFile(string fileName, System.Drawing.Imaging.ImageFormat imageFormat)
        {
            if (context == IntPtr.Zero)
                throw new InvalidOperationException("New instance of Offscreen must be created before using it.");

            System.Drawing.Bitmap bitmap = System.Drawing.Image.FromHbitmap(this.bitmap);
            try
            {
                bitmap.Save(fileName, imageFormat);
            }
            finally
            {
                bitmap.Dispose();
            }
        }

        /// <summary>
        /// In managed mode the target draws through a Graphics on the bitmap; otherwise it draws
        /// directly into the memory DC.
        /// </summary>
        public IRenderTarget CreateRenderTarget()
        {
            if (managed != null)
                return new GraphicsRenderTarget(System.Drawing.Graphics.FromImage(managed));
            return new DeviceContextRenderTarget(context);
        }

        public System.Drawing.Graphics CreateGraphics()
        {
            if (managed != null)
                return System.Drawing.Graphics.FromImage(managed);
            if (context == IntPtr.Zero)
                throw new InvalidOperationException("New instance of Offscreen must be created before using it.");

            return System.Drawing.Graphics.FromHdc(context);
        }

        public DeviceContext CreateContext()
        {
            return new DeviceContext(context);
        }

        /// <summary>
        /// Copies the whole source buffer to (x, y). The managed branch forwards with the source
        /// size and origin (0, 0); the GDI branch does a SRCCOPY BitBlt from the source DC. Each
        /// branch reads only its own kind of source buffer, so both contexts must be in the same
        /// mode.
        /// </summary>
        public bool CopyFrom(OffscreenContext source, int x, int y)
        {
            if (managed != null)
                return CopyFrom(source, x, y, source.width, source.height, 0, 0);
            if (context == IntPtr.Zero)
                throw new InvalidOperationException("New instance of Offscreen must be created before using it.");

            return Interop.BitBlt(context, x, y, source.width, source.height,
                source.context, 0, 0, Interop.RasterOperations.SRCCOPY);
        }

        /// <summary>
        /// Copies a width-by-height block from (sx, sy) in source to (x, y) here, unscaled. E.g.
        /// x=10, y=0, width=50, height=20, sx=5, sy=5 moves source columns 5 to 54 and rows 5 to 24
        /// to columns 10 to 59 and rows 0 to 19.
        /// </summary>
        public bool CopyFrom(OffscreenContext source, int x, int y, int width, int height, int sx, int sy)
        {
            if (managed != null)
            {
                using (var g = System.Drawing.Graphics.FromImage(managed))
                    g.DrawImage(source.managed, new System.Drawing.Rectangle(x, y, width, height), sx, sy, width, height, System.Drawing.GraphicsUnit.Pixel);
                return true;
            }
            if (context == IntPtr.Zero)
                throw new InvalidOperationException("New instance of Offscreen must be created before using it.");

            return Interop.BitBlt(context, x, y, width, height,
                source.context, sx, sy, Interop.RasterOperations.SRCCOPY);
        }

        public void Draw(IntPtr hdc, int x, int y)
        {
            Interop.BitBlt(hdc, x, y, width, height,
                context, 0, 0, Interop.RasterOperations.SRCCOPY);
        }

        /// <summary>
        /// StretchBlt scales the whole buffer into rect, so a 100x50 buffer drawn into a 200x100
        /// rect is doubled in both directions.
        /// </summary>
        public void Draw(IntPtr hdc, System.Drawing.Rectangle rect)
        {
            Interop.StretchBlt(hdc, rect.X, rect.Y, rect.Width, rect.Height,
                context, 0, 0, width, height,
                Interop.RasterOperations.SRCCOPY);
        }

        /// <summary>
        /// In GDI mode the target's HDC is borrowed for the blit and released in finally even if
        /// BitBlt throws.
        /// </summary>
        public void Draw(System.Drawing.Graphics target, int x, int y)
        {
            if (managed != null) { target.DrawImageUnscaled(managed, x, y); return; }
            if (context == IntPtr.Zero)
                throw new InvalidOperationException("New instance of Offscreen must be created before using it.");

            IntPtr hdc = IntPtr.Zero;
            try
            {
                hdc = target.GetHdc();

                Interop.BitBlt(hdc, x, y, width, height,
                    context, 0, 0, Interop.RasterOperations.SRCCOPY);
            }
            finally
            {
                target.ReleaseHdc(hdc);
            }
        }
    }

    /// <summary>
    /// Draws drawing objects of worksheet within relevant bounds and clipping context.
    /// </summary>
    internal class DrawingPainter
    {
        /// <summary>
        /// fullRange is set by each Paint call and read by GetCellRect and GetRangeRect to shift
        /// sheet-relative rectangles into client coordinates.
        /// </summary>
        Worksheet worksheet;
        RenderContext context;
        System.Drawing.Rectangle fullRange;

        public DrawingPainter(Worksheet worksheet, RenderContext context)
        {
            this.worksheet = worksheet;
            this.context = context;
        }

        /// <summary>
        /// Saves the target state, intersects the clip with clientRect, draws, then restores the
        /// saved state.
        /// </summary>
        public void Paint(IRenderTarget target, System.Drawing.Rectangle clientRect,
            System.Drawing.Rectangle? invalidRect)
        {
            fullRange = clientRect;

            object state = target.Save();

            // restrict drawing to cell contents
            target.SetClip(clientRect, System.Drawing.Drawing2D.CombineMode.Intersect);

            PaintImpl(target, invalidRect);

            target.Restore(state);
        }

        /// <summary>
        /// The measurer is created per paint with the context's zoom factor and disposed when the
        /// loop ends.
        /// </summary>
        private void PaintImpl(IRenderTarget target, System.Drawing.Rectangle? invalidRect)
        {
            if (worksheet == null)
                return;

            using (var measurer = new WorksheetMeasurer(worksheet, context, context.ZoomFactor))
            {
                foreach (InteractiveObject obj in worksheet.Drawing.Objects)
                {
                    System.Drawing.Rectangle objectArea = GetObjectArea(measurer, obj);

                    // Objects flagged ExtendsOutsideBounds skip both visibility tests and are
                    // always drawn, still limited by the clip set in Paint.
                    if (!obj.ExtendsOutsideBounds)
                    {
                        // Skip objects not in the area we are asked to repaint.
                        if (invalidRect != null && !invalidRect.Value.IntersectsWith(objectArea))
                            continue;

                        if (!this.fullRange.IntersectsWith(objectArea))
                            continue;
                    }

                    obj.Draw(target, context, objectArea);
                }
            }
        }

        /// <summary>
        /// Determines bounding rectangle of specified worksheet cell.
        /// </summary>
        private System.Drawing.Rectangle GetCellRect(
            WorksheetMeasurer measurer, int col, int row)
        {
            // Measured relative to the context's first column and row, then shifted by the client
            // origin; e.g. a relative (64, 0) with clientRect at (30, 20) becomes (94, 20).
            System.Drawing.Rectangle cellRect = measurer.GetCellRectRelativeTo(col, row,
                context.FirstColumn, context.FirstRow);
            cellRect.Offset(fullRange.Left, fullRange.Top);
            return cellRect;
        }

        private System.Drawing.Rectangle GetRangeRect(
            WorksheetMeasurer measurer, int minCol, int minRow, int maxCol, int maxRow)
        {
            System.Drawing.Rectangle cellRect = measurer.GetRangeRectRelativeTo(
                minCol, minRow, maxCol, maxRow, context.FirstColumn, context.FirstRow);
            cellRect.Offset(fullRange.Left, fullRange.Top);
            return cellRect;
        }

        /// <summary>
        /// Calculates drawing object bounds within the specified worksheet.
        /// </summary>
        private System.Drawing.Rectangle GetObjectArea(WorksheetMeasurer measurer, InteractiveObject obj)
        {
            // ToPage anchoring ignores the object's own cell and starts from cell (0, 0).
            int objCol = obj.FromColumn;
            int objRow = obj.FromRow;

            // anchoring to worksheet origin
            if (obj.Anchor == ObjectAnchor.ToPage)
            {
                objCol = 0;
                objRow = 0;
            }
            System.Drawing.Rectangle objArea = GetCellRect(measurer, objCol, objRow);

            // Only ToCell objects with RegardsMergedCells set stretch their base rectangle to a
            // merged range covering the anchor cell.
            if (obj.Anchor == ObjectAnchor.ToCell)
            {
                CellRange mergedCell = worksheet.GetMergedCell(objCol, objRow);
                if (mergedCell != null && obj.RegardsMergedCells)
                {
                    objArea = GetRangeRect(measurer, mergedCell.Left,
                        mergedCell.Top, mergedCell.Right, mergedCell.Bottom);
                }
            }

            // Offsets and sizes go to pixels first and then through measurer.Scale, whose measurer
            // was built with the context's zoom factor.
            int offsetX = measurer.Scale(measurer.GetPixels(obj.HorizontalOffset));
            int offsetY = measurer.Scale(measurer.GetPixels(obj.VerticalOffset));

            int objWidth = measurer.Scale(measurer.GetPixels(obj.GetActualWidth()));
            int objHeight = measurer.Scale(measurer.GetPixels(obj.GetActualHeight()));

            // AnchorPosition picks the base corner the offset counts from; any other value keeps
            // top-left. E.g. base (94, 20, 64, 20), offset (5, 3), BottomRight gives a top-left of
            // (94+5+64, 20+3+20) = (163, 43).
            if (obj.AnchorPosition == ObjectAnchorPosition.TopRight)
            {
                offsetX += objArea.Width;
            }
            else if (obj.AnchorPosition == ObjectAnchorPosition.BottomLeft)
            {
                offsetY += objArea.Height;
            }
            else if (obj.AnchorPosition == ObjectAnchorPosition.BottomRight)
            {
                offsetX += objArea.Width;
                offsetY += objArea.Height;
            }

            return new System.Drawing.Rectangle(
                objArea.Left + offsetX, objArea.Top + offsetY,
                objWidth, objHeight);
        }
    }
}
