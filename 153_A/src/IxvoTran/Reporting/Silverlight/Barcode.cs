using System;
using System.Text;

#if SILVERLIGHT
    using System.Windows.Controls;
    using System.Windows;
    using System.Windows.Media;
    using IxvoTran.Barcodes;
namespace IxvoTran.Reporting.Silverlight
#else
using System.Windows;
    using System.Windows.Data;
using System.Windows.Media;
    using IxvoTran.Barcodes;
namespace IxvoTran.Reporting.Wpf
#endif
{

    /// <summary>
    /// Represents a barcode.
    /// </summary>
    [System.ComponentModel.DescriptionAttribute("A report element that can display text or data, which can be formatted as text.")]
    public class Barcode : ReportItem
    {
        private IxvoTran.Barcodes.Barcode barcode;

        public Barcode()
            : base()
        {
        }

        internal Barcode(Barcode other)
            : base(other)
        {
           
            var binding = BindingOperations.GetBinding(other, ContentProperty);
            if (binding != null)
            {
                this.SetBinding(ContentProperty, binding);
            }
            else
            {
                this.Content = other.Content;
            }

            this.Foreground = other.Foreground;
            this.Format = other.Format;
            this.QRCorrectionLevel = other.QRCorrectionLevel;
        }

        internal override void Render(Rect location, RenderTargetContext context)
        {
            EnsureBarcode();
            var border = new System.Windows.Controls.Border()
            {
                Background = this.Background,
                BorderBrush = this.BorderBrush,
                BorderThickness = this.BorderThickness,
            };

            GraphicsUnit measureUnit = Report.GetMeasureUnit(this);

            var visual = new System.Windows.Media.DrawingVisual();
            var vdrawingContext = visual.RenderOpen();
            var canvas = new DrawingCanvas(vdrawingContext, this);
            barcode.Draw(canvas, measureUnit.Convert(location.Width, GraphicsUnit.Millimeter), measureUnit.Convert(location.Height, GraphicsUnit.Millimeter));
            vdrawingContext.Close();

            border.Child = new VisualHost(visual);
            border.Width = location.Width;
            border.Height = location.Height;
            border.RenderTransform = this.RenderTransform;
            border.RenderTransformOrigin = new Point(0.5, 0.5);
            border.Effect = this.Effect;

            bool render = true;
            UIElement result = border;
            if (this.Report != null)
            {
                render = this.Report.TryPrerender(this, result, RectExtensions.GetSize(location), out result);
            }
            if (render)
            {
                context.RenderTarget.Render(result, location.Left, location.Top);
            }
        }

        internal override ReportItem CopyFor(RenderContext context)
        {
            if (this.DataContext == null)
            {
                this.DataContext = context.DataContext;
            }

            System.Windows.Media.FontFamily fontFamily = ComputeFontFamily(context);
            double fontSize = ComputeFontSize(context);
            System.Windows.FontStyle fontStyle = ComputeFontStyle(context);
            System.Windows.FontWeight fontWeight = ComputeFontWeight(context);

            return new Barcode(this)
            {
                FontFamily = fontFamily,
                FontSize = fontSize,
                FontStyle = fontStyle,
                FontWeight = fontWeight
            };
        }

        private System.Windows.Media.FontFamily ComputeFontFamily(RenderContext context)
        {
            if (this.ReadLocalValue(IxvoTran.Reporting.

#if SILVERLIGHT
Silverlight
#else
Wpf
#endif
.Report.FontFamilyProperty) == System.Windows.DependencyProperty.UnsetValue)
                return context.FontFamily;

        
            return this.FontFamily;
        }

        private double ComputeFontSize(RenderContext context)
        {
            if (this.ReadLocalValue(IxvoTran.Reporting.

#if SILVERLIGHT
Silverlight
#else
Wpf
#endif
.Report.FontSizeProperty) == System.Windows.DependencyProperty.UnsetValue)
            {
                return context.FontSize;
            }
        

            return this.FontSize;
        }

        private FontStyle ComputeFontStyle(RenderContext context)
        {
            if (this.ReadLocalValue(IxvoTran.Reporting.

#if SILVERLIGHT
Silverlight
#else
Wpf
#endif
.Report.FontStyleProperty) == System.Windows.DependencyProperty.UnsetValue)
            {
                return context.FontStyle;
            }

            return this.FontStyle;
        }

        private FontWeight ComputeFontWeight(RenderContext context)
        {
            if (this.ReadLocalValue(IxvoTran.Reporting.

#if SILVERLIGHT
Silverlight
#else
Wpf
#endif
.Report.FontWeightProperty) == System.Windows.DependencyProperty.UnsetValue)
            {
                return context.FontWeight;
            }

            return this.FontWeight;
        }

        private void EnsureBarcode()
        {
            if (this.barcode == null)
            {
                try
                {
                    if (this.Format == BarcodeFormat.QR)
                    {
                        this.barcode = new BarcodeQR(this.Content, this.QRCorrectionLevel);
                    }
                    else
                    {
                        this.barcode = new Barcode1D(this.Content, this.Format);
                        this.barcode.HeightMeasurePadding = ComputeSpace();
                    }
                }
                catch (Exception)
                {
                    this.barcode = new FallbackBarcode();
                }
            }
        }

        private double ComputeSpace()
        {
            return DrawingCanvas.MeasureText(this.Content, this, 0.0, 0.0).Height;
        }

        #region Properties

        private static readonly Type ownerType = typeof(Barcode);

        /// <summary>
        /// The font family of the text displayed in the barcode.
        /// </summary>
        public System.Windows.Media.FontFamily FontFamily
        {
            get { return Report.GetFontFamily(this); }
            set { Report.SetFontFamily(this, value); }
        }

        private bool ShouldSerializeFontFamily()
        {
            return ReadLocalValue(IxvoTran.Reporting.

#if SILVERLIGHT
Silverlight
#else
Wpf
#endif
.Report.FontFamilyProperty) != System.Windows.DependencyProperty.UnsetValue;
        }


        /// <summary>
        /// The font size of the text displayed in the barcode.
        /// </summary>
        public double FontSize
        {
            get { return Report.GetFontSize(this); }
            set { Report.SetFontSize(this, value); }
        }

        private bool ShouldSerializeFontSize()
        {
            return ReadLocalValue(IxvoTran.Reporting.

#if SILVERLIGHT
Silverlight
#else
Wpf
#endif
.Report.FontSizeProperty) != System.Windows.DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// The font weight of the text displayed in the barcode.
        /// </summary>
        public System.Windows.FontWeight FontWeight
        {
            get { return Report.GetFontWeight(this); }
            set { Report.SetFontWeight(this, value); }
        }

        private bool ShouldSerializeFontWeight()
        {
            return ReadLocalValue(IxvoTran.Reporting.

#if SILVERLIGHT
Silverlight
#else
Wpf
#endif
.Report.FontWeightProperty) != System.Windows.DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// The font style of the text displayed in the barcode.
        /// </summary>
        public System.Windows.FontStyle FontStyle
        {
            get { return Report.GetFontStyle(this); }
            set { Report.SetFontStyle(this, value); }
        }

        private bool ShouldSerializeFontStyle()
        {
            return ReadLocalValue(IxvoTran.Reporting.

#if SILVERLIGHT
Silverlight
#else
Wpf
#endif
.Report.FontStyleProperty) != System.Windows.DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// The content to encode into the barcode.
        /// </summary>
        public string Content
        {
            get { return (string)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Content.  
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register(Localization.Barcode_ContentProperty, typeof(string), ownerType,
            new PropertyMetadata(null));

        /// <summary>
        /// The format of the barcode to render.
        /// </summary>
        public BarcodeFormat Format
        {
            get { return (BarcodeFormat)GetValue(FormatProperty); }
            set { SetValue(FormatProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Format.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty FormatProperty =
            DependencyProperty.Register(Localization.Barcode_FormatProperty, typeof(BarcodeFormat), ownerType,
            new PropertyMetadata(BarcodeFormat.QR));

        /// <summary>
        /// How much recovery information will be encoded into the QR code.
        /// </summary>
        public CorrectionLevel QRCorrectionLevel
        {
            get { return (CorrectionLevel)GetValue(QRCorrectionLevelProperty); }
            set { SetValue(QRCorrectionLevelProperty, value); }
        }

        // Using a DependencyProperty as the backing store for QRCorrectionLevel.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty QRCorrectionLevelProperty =
            DependencyProperty.Register(Localization.Barcode_QRCorrectionLevelProperty, typeof(CorrectionLevel), ownerType,
            new PropertyMetadata(CorrectionLevel.M));

        /// <summary>
        /// The color or style of the barcode.
        /// </summary>
        public System.Windows.Media.Brush Foreground
        {
            get { return (System.Windows.Media.Brush)GetValue(ForegroundProperty); }
            set { SetValue(ForegroundProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Foreground.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ForegroundProperty =
            DependencyProperty.Register(Localization.Barcode_ForegroundProperty, typeof(System.Windows.Media.Brush), ownerType,
            new PropertyMetadata(System.Windows.Media.Brushes.Black));
        #endregion
    }
}

internal class FallbackBarcode : IxvoTran.Barcodes.Barcode
{
    public override void Draw(BarcodeCanvas canvas)
    {
    }

    public override void Draw(BarcodeCanvas canvas, double width, double height)
    {
    }

    public override void Measure(BarcodeCanvas canvas)
    {
    }
}
