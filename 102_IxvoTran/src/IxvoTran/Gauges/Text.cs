/*
 * Scale element that draws a string. Font family, size, style, content and color setters call
 * Invalidate only when the value actually changes, while alignment changes call RequestArrange.
 * MeasureOverride turns the Length font size into pixels through the enclosing scale's ScaleWidth
 * and caches the result. Paint draws with that cached size, so text appears only after a measure
 * pass has found a scale. Drawing applies the element's Transform and X/Y offset, lays out the
 * text inside the RenderSize box, then restores the graphics transform before the children are
 * painted.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;

namespace IxvoTran.Gauges
{
    /// <summary>
    /// Represents a scale element with configurable text content.
    /// </summary>
    public class Text : ScaleElement
    {
        #region Private
        /// <summary>
        /// Pixel font size cached by MeasureOverride. It stays 0 until a scale is found, and
        /// CreateFont then returns null, so nothing is drawn.
        /// </summary>
        private float fontSize;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new instance of the <b>Text</b> class.
        /// </summary>
        public Text()
        {
            fontFamily = "Arial";
            // Ten relative units, matching the "10%" DefaultValue on FontSize.
            fontSizeLength = new Length(10, LengthType.Relative);
            fontStyle = FontStyle.Regular;
            content = "";
            foreground = Color.Black;
            alignment = StringAlignment.Near;
            lineAlignment = StringAlignment.Near;
        }

        #endregion

        #region Methods

        protected override SizeF MeasureOverride(SizeF constraint)
        {
            BaseScale scale = BaseScale.FindScale(this);
            // If no enclosing scale exists, the previously cached size is kept.
            if (scale != null)
                fontSize = (float)scale.ScaleWidth(FontSize);

            return base.MeasureOverride(constraint);
        }

        internal override void Paint(IGraphics graphics)
        {
            if (!RaisePrepaint(graphics))
                return;

            // Saving the transform keeps the changes made below from reaching later drawing. It is
            // restored before base.Paint, so the children paint under the caller's transform
            // rather than the text's.
            Matrix savedTransform = Utils.SaveTransform(graphics);
            Matrix transform = graphics.Transform;
            // The element's own Transform is multiplied onto the current graphics transform, and
            // then the origin is moved to X, Y.
            if (Transform != null)
                transform.Multiply(Transform);

            transform.Translate((float)X, (float)Y);

            graphics.Transform = transform;

            System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(Foreground);
            using (Font font = CreateFont(fontSize))
            {
                if (font != null)
                {
                    try
                    {
                        StringFormat sf = new StringFormat();
                        sf.Alignment = this.Alignment;
                        sf.LineAlignment = this.LineAlignment;
                        // Alignment and LineAlignment position the string inside a box from 0,0 of
                        // RenderSize. For example, Far/Far puts it in the bottom-right corner of
                        // that box.
                        graphics.DrawString(Content, font, brush, new RectangleF(
                            0, 0, RenderSize.Width, RenderSize.Height),
                            sf);

                        sf.Dispose();
                    }
                    catch { }
                }
            }
            brush.Dispose();
            Utils.RestoreTransform(graphics, savedTransform);

            base.Paint(graphics);
        }

        private Font CreateFont(float size)
        {
            // Sizes under 0.01 pixels produce no font. For example, an unmeasured fontSize of 0
            // returns null, and Paint then skips drawing.
            if (size < 0.01f)
                return null;

            // GraphicsUnit.Pixel makes the size a pixel height rather than points, matching the
            // value produced by ScaleWidth.
            return new Font(FontFamily, size, FontStyle, GraphicsUnit.Pixel);
        }

        #endregion

        #region Properties

        #region FontFamily

        [Description("The font family of the text.")]
        [DefaultValue("Arial")]
        public string FontFamily
        {
            get => fontFamily;
            set
            {
                // Assigning an equal value does nothing, which avoids a needless repaint.
                if (fontFamily == value)
                    return;

                fontFamily = value;
                Invalidate();
            }
        }

        private string fontFamily;

        #endregion

        #region FontSizeLength

        [Description("The font size of the text.")]
        [DefaultValue(typeof(Length), "10%")]
        public Length FontSize
        {
            get => fontSizeLength;
            set
            {
                // Length values are compared with ==, so setting the same length again does not
                // invalidate.
                if (fontSizeLength == value)
                    return;

                fontSizeLength = value;
                Invalidate();
            }
        }

        private Length fontSizeLength;

        #endregion

        #region FontStyle

        [Description("The font style of the text.")]
        [DefaultValue(typeof(FontStyle), "Regular")]
        public FontStyle FontStyle
        {
            get => fontStyle;
            set
            {
                if (fontStyle == value)
                    return;

                fontStyle = value;
                Invalidate();
            }
        }

        private FontStyle fontStyle;

        #endregion

        #region Content

        [Description("The displayed text content.")]
        [DefaultValue("")]
        public string Content
        {
            get => content;
            set
            {
                if (content == value)
                    return;

                content = value;
                Invalidate();
            }
        }

        private string content;

        #endregion

        #region Foreground

        [Description("The color of the text.")]
        [DefaultValue(typeof(Color), "Black")]
        public Color Foreground
        {
            get => foreground;
            set
            {
                if (foreground == value)
                    return;

                foreground = value;
                Invalidate();
            }
        }

        private Color foreground;

        #endregion

        #region Alignment

        [Description("The horizontal alignment of the text.")]
        [DefaultValue(typeof(StringAlignment), "Near")]
        public StringAlignment Alignment
        {
            get => alignment;
            set
            {
                if (alignment == value)
                    return;

                alignment = value;
                // Alignment changes request a new arrange pass instead of only invalidating.
                RequestArrange();
            }
        }

        private StringAlignment alignment;

        #endregion

        #region LineAlignement

        [Description("The vertical alignment of the text.")]
        [DefaultValue(typeof(StringAlignment), "Near")]
        public StringAlignment LineAlignment
        {
            get => lineAlignment;
            set
            {
                if (lineAlignment == value)
                    return;

                lineAlignment = value;
                RequestArrange();
            }
        }

        private StringAlignment lineAlignment;

        #endregion

        #endregion
    }
}
