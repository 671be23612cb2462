#if XAMARIN
using System;
using IxvoTran.Drawing;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// What the item effects are handed while an item is drawn: the graphics, the item's bounds,
    /// outline and clip, its fill brush and pen, and whether styles and effects apply.
    /// </summary>
    internal sealed class ItemRenderContext
    {
        private readonly IGraphicsPath outline;

        internal ItemRenderContext(IGraphics graphics, Xamarin.Forms.Rectangle bounds,
            IGraphicsPath outline, IGraphicsPath clipPath, Brush brush, Xamarin.Forms.Color penColor,
            double penWidth, double pixelSize, bool applyStyles, bool mask, bool rtl)
        {
            Graphics = graphics;
            Bounds = bounds;
            this.outline = outline;
            ClipPath = clipPath;
            Brush = brush;
            PenColor = penColor;
            PenWidth = penWidth;
            PixelSize = pixelSize;
            ApplyStyles = applyStyles;
            Mask = mask;
            RTL = rtl;
        }

        internal IGraphics Graphics { get; }

        internal Xamarin.Forms.Rectangle Bounds { get; }

        internal IGraphicsPath ClipPath { get; }

        internal Brush Brush { get; }

        internal Xamarin.Forms.Color PenColor { get; }

        internal double PenWidth { get; }

        /// <summary>
        /// The size of one device pixel in the units the item is drawn in.
        /// </summary>
        internal double PixelSize { get; }

        internal bool ApplyStyles { get; }

        /// <summary>
        /// True when only the item's mask is drawn.
        /// </summary>
        internal bool Mask { get; }

        internal bool RTL { get; }

        internal IGraphicsPath GetOutlinePath()
        {
            return outline;
        }
    }
}
#endif
