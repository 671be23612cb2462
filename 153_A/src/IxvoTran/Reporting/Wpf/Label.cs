using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using IxvoTran.Scripting;

namespace IxvoTran.Reporting.Wpf
{
    /// <summary>
    /// A report element that can display text or data, which can be formatted as text.
    /// </summary>
    [Description("A report element that can display text or data, which can be formatted as text.")]
    public class Label : ReportItem
    {
        private static readonly Type ownerType = typeof(Label);

        /// <summary>
        /// Initializes a new instance of the <see cref="Label"/> class.
        /// </summary>
        public Label()
            : base()
        {
            this.TextAlignment = TextAlignment.Left;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Label"/> class.
        /// </summary>
        /// <param name="source">The element copy.</param>
        internal Label(Label source)
            : base(source)
        {
            // A bound Text reuses the source's binding, so the copy resolves it against its own
            // data context. Otherwise the literal is copied, which compiles it again through
            // TextChanged. Fonts are not copied here; CopyFor sets them.
            Binding binding = BindingOperations.GetBinding(source, Label.TextProperty);
            if (binding != null)
            {
                SetBinding(Label.TextProperty, binding);
            }
            else
            {
                this.Text = source.Text;
            }
            this.TextFormat = source.TextFormat;
            this.Padding = source.Padding;
            this.AutoSize = source.AutoSize;
            this.Foreground = source.Foreground;
            this.TextAlignment = source.TextAlignment;
        }

        private FrameworkElement CreateContent()
        {
            string text = this.Text;
            // Code is null only while Text has never changed. Once set, the label shows the
            // evaluated value, not the raw Text. For example, TextFormat "Total: {0}" with value
            // 42 gives "Total: 42".
            if (this.Code != null)
            {
                object value = this.Value;
                if (string.IsNullOrEmpty(this.TextFormat))
                    text = value.ToString();
                else
                    text = string.Format(this.TextFormat, value);
            }
            var tb = new TextBlock()
            {
                FontWeight = this.FontWeight,
                FontStyle = this.FontStyle,
                HorizontalAlignment = this.HorizontalAlignment,
                TextAlignment = this.TextAlignment,
                Foreground = this.Foreground,
                VerticalAlignment = this.VerticalAlignment,
                TextWrapping = TextWrapping.Wrap,
            };
            // The text is parsed by RichTextParser into inlines, not placed verbatim.
            tb.Inlines.AddRange(new RichTextParser(text).ToInlines());
            // A font size of 0 or a null family leaves the TextBlock's own default in place.
            if (this.FontSize != 0)
                tb.FontSize = this.FontSize;
            if (this.FontFamily != null)
                tb.FontFamily = this.FontFamily;

            // The Border carries background, border and padding around the text.
            var content = new Border()
            {
                Background = this.Background,
                BorderBrush = this.BorderBrush,
                BorderThickness = this.BorderThickness,
                Padding = this.Padding,
                Child = tb
            };
            return content;
        }

        /// <summary>
        /// Renders the item to the render target of the specified context.
        /// </summary>
        /// <param name="bounds">Item's bounds.</param>
        /// <param name="context">Render context.</param>
        internal override void Render(Rect bounds, RenderTargetContext context)
        {
            // Content is rebuilt on every render and sized to the given bounds.
            var content = CreateContent();
            content.Width = bounds.Width;
            content.Height = bounds.Height;
            content.RenderTransform = this.RenderTransform;
            // A centre origin makes rotation and scaling pivot around the middle of the bounds.
            content.RenderTransformOrigin = new Point(0.5, 0.5);
            content.Effect = this.Effect;

            bool shouldRender = true;
            UIElement outputContent = content;
            // The report may replace the content or suppress rendering. Without a Report, the
            // content is always rendered.
            if (this.Report != null)
                shouldRender = this.Report.TryPrerender(this, content, RectExtensions.GetSize(bounds), out outputContent);

            if (shouldRender)
                context.RenderTarget.Render(outputContent, bounds.Left, bounds.Top);
        }

        internal override ReportItem CopyFor(RenderContext context)
        {
            // This writes to this item, not the copy. Only the first context reaching a label with
            // no DataContext is kept.
            if (this.DataContext == null)
                this.DataContext = context.DataContext;
            // Each font comes from this item when it counts as set, otherwise from the render
            // context.
            var copy = new Label(this)
            {
                FontFamily = GetFontFamily(context),
                FontSize = GetFontSize(context),
                FontStyle = GetFontStyle(context),
                FontWeight = GetFontWeight(context),
            };
            return copy;
        }

        #region Local value detection
        /// <summary>
        /// A local value counts as set. Failing that, an effective value that is not the registered
        /// default object counts too, so inherited or styled values are kept. UnsetValue tells the
        /// caller to use the context's value.
        /// </summary>
        private object GetLocalValue(DependencyProperty property)
        {
            object value = this.ReadLocalValue(property);
            if (value != DependencyProperty.UnsetValue)
                return value;

            if (this.GetValue(property) != property.DefaultMetadata.DefaultValue)
                return this.GetValue(property);

            return DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// Font values live in Report's attached properties, not in properties registered on Label.
        /// </summary>
        private FontFamily GetFontFamily(RenderContext context)
        {
            if (this.GetLocalValue(Report.FontFamilyProperty) != DependencyProperty.UnsetValue)
                return this.FontFamily;

            return context.FontFamily;
        }

        private double GetFontSize(RenderContext context)
        {
            if (this.GetLocalValue(Report.FontSizeProperty) != DependencyProperty.UnsetValue)
                return this.FontSize;

            return context.FontSize;
        }

        private FontStyle GetFontStyle(RenderContext context)
        {
            if (this.GetLocalValue(Report.FontStyleProperty) != DependencyProperty.UnsetValue)
                return this.FontStyle;

            return context.FontStyle;
        }

        private FontWeight GetFontWeight(RenderContext context)
        {
            if (this.GetLocalValue(Report.FontWeightProperty) != DependencyProperty.UnsetValue)
                return this.FontWeight;

            return context.FontWeight;
        }
        #endregion

        internal override Size? GetContentSize(Rect finalRect)
        {
            // Width is fixed and height unbounded, so the wrapped text grows downward. The desired
            // size is used only when the measure is valid; otherwise the base size applies.
            if (this.AutoSize)
            {
                var content = this.CreateContent();
                content.Measure(new Size(finalRect.Width, double.PositiveInfinity));
                if (content.IsMeasureValid)
                    return content.DesiredSize;
            }

            return base.GetContentSize(finalRect);
        }

        internal override void ApplyLayout(LayoutPass context)
        {
            base.ApplyLayout(context);

            // Clear cached value, so that it is re-evaluated.
            this.value = null;
        }

        #region Dependency Properties
        /// <summary>
        /// Identifies the <see cref="Text"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
                    "Text", typeof(string), ownerType,
                    new PropertyMetadata(new PropertyChangedCallback(TextChanged)));

        /// <summary>
        /// Gets or sets the text which the item displays.
        /// </summary>
        /// <value>The text.</value>
        public string Text
        {
            get
            { return this.GetValue(TextProperty) as string; }

            set
            { this.SetValue(TextProperty, value); }
        }

        private static void TextChanged(object control, DependencyPropertyChangedEventArgs args)
        {
            (control as Label).OnTextChanged(args.NewValue as string);
        }

        private void OnTextChanged(string text)
        {
            // Empty text still yields code, so CreateContent evaluates it instead of showing Text
            // directly.
            if (string.IsNullOrEmpty(text))
                this.Code = ByteCode.Empty();
            else
                this.Code = Compiler.Compile(text, false);

            // Drops the cached value so the next read evaluates the new code.
            value = null;
        }

        /// <summary>
        /// Identifies the <see cref="TextFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextFormatProperty = DependencyProperty.Register(
                    "TextFormat", typeof(string), ownerType,
                    new PropertyMetadata((object)null));

        /// <summary>
        /// Gets or sets the text format.
        /// </summary>
        /// <value>The text format.</value>
        public string TextFormat
        {
            get
            { return this.GetValue(TextFormatProperty) as string; }

            set
            { this.SetValue(TextFormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font of the item.
        /// </summary>
        /// <value>Font family.</value>
        public FontFamily FontFamily
        {
            get
            { return Report.GetFontFamily(this); }

            set
            { Report.SetFontFamily(this, value); }
        }

        /// <summary>
        /// Only local font values are serialized; values taken from the tree are not written out.
        /// </summary>
        private bool ShouldSerializeFontFamily()
        {
            return this.ReadLocalValue(Report.FontFamilyProperty) != DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// Gets or sets the size of font displayed in the item
        /// </summary>
        /// <value>Size of the font.</value>
        public double FontSize
        {
            get
            { return Report.GetFontSize(this); }

            set
            { Report.SetFontSize(this, value); }
        }

        private bool ShouldSerializeFontSize()
        {
            return this.ReadLocalValue(Report.FontSizeProperty) != DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// Gets or sets the font weight of this item
        /// </summary>
        /// <value>Weight of the font.</value>
        public FontWeight FontWeight
        {
            get
            { return Report.GetFontWeight(this); }

            set
            { Report.SetFontWeight(this, value); }
        }

        private bool ShouldSerializeFontWeight()
        {
            return this.ReadLocalValue(Report.FontWeightProperty) != DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// Gets or sets the font style of this item
        /// </summary>
        /// <value>Font style.</value>
        public FontStyle FontStyle
        {
            get
            { return Report.GetFontStyle(this); }

            set
            { Report.SetFontStyle(this, value); }
        }

        private bool ShouldSerializeFontStyle()
        {
            return this.ReadLocalValue(Report.FontStyleProperty) != DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// Identifies the <see cref="Padding"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PaddingProperty = DependencyProperty.Register(
                    "Padding", typeof(Thickness), ownerType,
                    new PropertyMetadata(new Thickness()));

        /// <summary>
        /// Gets or sets the padding, i.e. the gap between the label's boundaries
        /// and its text.
        /// </summary>
        /// <value>A Thickness value.</value>
        public Thickness Padding
        {
            get { return (Thickness)this.GetValue(PaddingProperty); }
            set { this.SetValue(PaddingProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="AutoSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoSizeProperty = DependencyProperty.Register(
                    "AutoSize", typeof(bool), ownerType,
                    new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets whether the label adjusts its size to its text content.
        /// </summary>
        /// <value>True to let the label automatically set its size; otherwise false.</value>
        /// <remarks>
        /// Depending on its layout container, the label might span the width of that
        /// container and the actual size of the label might be smaller.
        /// </remarks>
        public bool AutoSize
        {
            get { return (bool)this.GetValue(AutoSizeProperty); }
            set { this.SetValue(AutoSizeProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Foreground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ForegroundProperty
            = DependencyProperty.Register(
                "Foreground",
                typeof(Brush),
                ownerType,
                 new PropertyMetadata(Brushes.Black));

        /// <summary>
        /// Gets or sets a brush used to draw the label's text.
        /// </summary>
        /// <value>The brush.</value>
        public Brush Foreground
        {
            get
            { return this.GetValue(ForegroundProperty) as Brush; }

            set
            { this.SetValue(ForegroundProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="TextAlignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty
            = DependencyProperty.Register(
                "TextAlignment",
                typeof(TextAlignment),
                ownerType,
                new PropertyMetadata(TextAlignment.Left));

        /// <summary>
        /// Gets or sets the text alignment.
        /// </summary>
        /// <value>One of the TextAlignment values.</value>
        public TextAlignment TextAlignment
        {
            get
            { return (TextAlignment)this.GetValue(TextAlignmentProperty); }

            set
            { this.SetValue(TextAlignmentProperty, value); }
        }

        internal object Value
        {
            get
            {
                // A null field means not yet evaluated. A null result is stored as an empty
                // string, so it is not evaluated again and CreateContent never formats null.
                if (this.value == null)
                {
                    var context = new ReportEvaluationContext(this);
                    this.value = this.Code.Evaluate(context) ?? string.Empty;
                }

                return this.value;
            }
        }

        /// <summary>
        /// Null until Text first changes.
        /// </summary>
        private ByteCode Code;
        private object value;
        #endregion
    }
}
