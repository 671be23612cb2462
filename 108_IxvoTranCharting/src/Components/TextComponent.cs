namespace IxvoTran.Charting.Components
{
    using System.ComponentModel;
#if !MAUI && !XAMARIN
    using System.Drawing;
#endif
    using System.Text;
    using IxvoTran.Charting;
    using IxvoTran.Drawing;
#if !MAUI && !XAMARIN
    using Brush = IxvoTran.Drawing.Brush;
#endif

    public class TextComponent : Component
    {
        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text
        {
            get { return this.text; }
            set
            {
                if (this.text != value)
                {
                    this.text = value;
                    InvalidateLayout();
                }
            }
        }

        private string text = "";

        /// <summary>
        /// Gets or sets the font name.
        /// </summary>
        /// <value>The font name.</value>
        public string FontName
        {
            get { return this.fontName; }
            set
            {
                if (this.fontName != value)
                {
                    this.fontName = value;
                    InvalidateLayout();
                }
            }
        }

        private string fontName;

        /// <summary>
        /// Gets or sets the size of the font.
        /// </summary>
        /// <value>The size of the font.</value>
        public double? FontSize
        {
            get { return this.fontSize; }
            set
            {
                if (this.fontSize != value)
                {
                    this.fontSize = value;
                    InvalidateLayout();
                }
            }
        }

        private double? fontSize;

        /// <summary>
        /// Gets or sets the font style.
        /// </summary>
        /// <value>The font style.</value>
        public FontStyle? FontStyle
        {
            get { return this.fontStyle; }
            set
            {
                if (this.fontStyle != value)
                {
                    this.fontStyle = value;
                    InvalidateLayout();
                }
            }
        }

        private FontStyle? fontStyle;

        /// <summary>
        /// Gets or sets the brush used for drawing the text.
        /// </summary>
        /// <value>The text brush.</value>
        public Brush TextBrush
        {
            get { return this.textBrush; }
            set
            {
                if (this.textBrush != value)
                {
                    this.textBrush = value;
                    Invalidate();
                }
            }
        }

        private Brush textBrush;

        /// <summary>
        /// Gets or sets the style hint that determines what system-wide
        /// defaults to be used for missing properties.
        /// </summary>
        /// <value>The style hint.</value>
        public TextStyleHint StyleHint
        {
            get { return this.styleHint; }
            set
            {
                if (this.styleHint != value)
                {
                    this.styleHint = value;
                    Invalidate();
                }
            }
        }

        private TextStyleHint styleHint;

        /// <summary>
        /// Measures the component.
        /// </summary>
        /// <param name="maxWidth">The max width.</param>
        /// <param name="maxHeight">The max height.</param>
        /// <param name="context">The context.</param>
        public override void Measure(double maxWidth, double maxHeight, RenderContext context)
        {
#if MAUI || XAMARIN
            var font = CreateFont(context);
#else
            using (var font = CreateFont(context))
#endif
            {
                var g = context.Graphics;
                // Measured on one line with typographic format so the size matches the unwrapped,
                // unpadded drawing in Draw.
                var size = g.MeasureString(Text, font, int.MaxValue, StringFormat.GenericTypographic);
                this.DesiredWidth = size.Width;
                this.DesiredHeight = size.Height;
            }
        }

        /// <summary>
        /// Draws the component.
        /// </summary>
        /// <param name="context">The context.</param>
        public override void Draw(RenderContext context)
        {
            IGraphics g = context.Graphics;
#if MAUI || XAMARIN
            var font = CreateFont(context);
#else
            using (var font = CreateFont(context))
#endif
            {
#if MAUI || XAMARIN
                var brush = CreateBrush(context);
#else
                using (var brush = CreateBrush(context))
#endif
                {
                    g.DrawString(Text, font, brush, new RectangleF(0, 0, (float)ActualWidth, (float)ActualHeight),
                        new StringFormat(StringFormat.GenericTypographic)
                        {
                            Alignment = StringAlignment.Center,
                            LineAlignment = StringAlignment.Center,
#if MAUI || XAMARIN
                            ClipText = false,
                            WrapText = false,
#else
                            FormatFlags = StringFormatFlags.NoClip | StringFormatFlags.NoWrap,
#endif
                        });
                }
            }
        }

        /// <summary>
        /// Creates the font.
        /// </summary>
        /// <param name="context">The context.</param>
        private Font CreateFont(RenderContext context)
        {
            TextStyle style = context.TextStyle(StyleHint);
            // Own font name wins, then the style's, then a built-in resource name.
            string fn = FontName ?? style.FontName ?? StringResources.GetString(16879);
            // An unset size or style falls back to the text style, which must supply a value or
            // Value throws.
            double fs = FontSize.HasValue ? FontSize.Value : style.FontSize.Value;
            FontStyle fontStyle = FontStyle.HasValue ? FontStyle.Value : style.FontStyle.Value;
#if XAMARIN
            return GdiNames.CreateFont(fn, (float)fs, fontStyle);
#else
            return new Font(fn, (float)fs, fontStyle);
#endif
        }

        /// <summary>
        /// Creates the brush.
        /// </summary>
        /// <param name="context">The context.</param>
#if MAUI || XAMARIN
        private Brush CreateBrush(RenderContext context)
        {
            TextStyle style = context.TextStyle(StyleHint);
            return this.textBrush ?? style.TextBrush;
        }
#else
#if MAUI || XAMARIN
        private Brush CreateBrush(RenderContext context)
        {
            TextStyle style = context.TextStyle(StyleHint);
            return this.textBrush ?? style.TextBrush;
        }
#else
        private System.Drawing.Brush CreateBrush(RenderContext context)
        {
            TextStyle style = context.TextStyle(StyleHint);
            var textBrush = this.textBrush ?? style.TextBrush;
            // An empty rectangle is passed since a text brush here has no area to fit a gradient
            // to.
            return textBrush.CreateGdiBrush(RectangleF.Empty);
        }
#endif
#endif
    }
}
