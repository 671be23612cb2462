using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Windows.Forms;
using IxvoTran.Charting.Components;
using IxvoTran.Drawing;
using IxvoTran.Licensing;
using IxvoTran.Pdf;
using IxvoTran.Svg;
using ComponentModel = System.ComponentModel;
using Brush = System.Drawing.Brush;
using Pen = System.Drawing.Pen;
using SolidBrush = System.Drawing.SolidBrush;

namespace IxvoTran.Charting.WinForms
{
    /// <summary>
    /// Represents a windows control that presents data as charts.
    /// </summary>
    [ComponentModel.DefaultEvent("DataItemClicked")]
    public class Dashboard : Control, RootControl
    {
        private IxvoTran.Charting.Components.Panel _rootPanel;
        private IxvoTran.Charting.Components.Panel _layoutPanel;
        private LayoutBuilder _layoutBuilder;

        /// <summary>
        /// Gets or sets the root panel of the dashboard.
        /// </summary>
        [ComponentModel.Browsable(false)]
        [ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden)]
        public IxvoTran.Charting.Components.Panel RootPanel
        {
            get
            {
                return _rootPanel;
            }
            set
            {
                if (_rootPanel != null)
                {
                    if (_rootPanel.ParentControl == this)
                        _rootPanel.ParentControl = null;
                }

                _rootPanel = value;
                _rootPanel.ParentControl = this;
            }
        }

        /// <summary>
        /// Gets the layout builder used by the dashboard.
        /// Read-only property.
        /// </summary>
        [ComponentModel.Browsable(false)]
        public LayoutBuilder LayoutBuilder
        {
            get { return _layoutBuilder; }
            private set { _layoutBuilder = value; }
        }

        /// <summary>
        /// Gets or sets the panel whose immediate children constitute the visible elements of the control.
        /// </summary>
        [ComponentModel.Browsable(false)]
        [ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden)]
        public IxvoTran.Charting.Components.Panel LayoutPanel
        {
            get
            {
                return _layoutPanel;
            }
            set
            {
                _layoutPanel = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the Dashboard class.
        /// </summary>
        public Dashboard()
        {
            Theme = new Theme();
            RootPanel = new IxvoTran.Charting.Components.SimplePanel();

            backgroundImageComponent = new IxvoTran.Charting.Components.ImageComponent
            {
                ImageAlign = IxvoTran.Drawing.ImageAlign.Stretch,
                HorizontalAlignment = IxvoTran.Charting.Components.LayoutAlignment.Stretch,
                VerticalAlignment = IxvoTran.Charting.Components.LayoutAlignment.Stretch,
                Visibility = IxvoTran.Charting.Components.Visibility.Collapsed
            };
            _rootPanel.Children.Add(backgroundImageComponent);

            LayoutPanel = new IxvoTran.Charting.Components.StackPanel
            {
                Orientation = IxvoTran.Charting.Components.Orientation.Vertical,
                HorizontalAlignment = IxvoTran.Charting.Components.LayoutAlignment.Stretch,
                VerticalAlignment = IxvoTran.Charting.Components.LayoutAlignment.Stretch
            };
            _rootPanel.Children.Add(_layoutPanel);

            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.DoubleBuffer, true);
            LayoutBuilder = new LayoutBuilder(this);
        }

        /// <summary>
        /// Indicates the default size of the control.
        /// </summary>
        protected override Size DefaultSize
        {
            get
            {
                return new Size(384, 256);
            }
        }

        /// <inheritdoc/>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            Draw(new GdiGraphics(e.Graphics), ClientRectangle, e.ClipRectangle);
        }

        private void OnPrintDocumentPage(object sender, PrintPageEventArgs e)
        {
            OnPrintPage(e);
        }

        /// <summary>
        /// Preview the content the dashboard will draw when it is printed.
        /// </summary>
        public void PrintPreview()
        {
            // create the print document
            PrintDocument printDoc = new PrintDocument();
            printDoc.PrintPage += new PrintPageEventHandler(OnPrintDocumentPage);

            // initialize and show print preview dialog
            PrintPreviewDialog preview = new PrintPreviewDialog();
            preview.Document = printDoc;
            preview.ShowDialog(this);

            printDoc.PrintPage -= new PrintPageEventHandler(OnPrintDocumentPage);
        }

        /// <summary>
        /// Preview the content the dashboard will draw when it is printed.
        /// </summary>
        /// <param name="settings"></param>
        public void PrintPreview(System.Drawing.Printing.PrinterSettings settings)
        {
            // create the print document
            PrintDocument printDoc = new PrintDocument();
            printDoc.DefaultPageSettings = settings.DefaultPageSettings;
            printDoc.PrintPage += new PrintPageEventHandler(OnPrintDocumentPage);

            // initialize and show print preview dialog
            PrintPreviewDialog preview = new PrintPreviewDialog();
            preview.Document = printDoc;
            preview.ShowDialog(this);

            printDoc.PrintPage -= new PrintPageEventHandler(OnPrintDocumentPage);
        }

        /// <inheritdoc/>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            legendPositionDirty = true;
            Invalidate();
        }

        internal virtual void _observableCollectionDataProcess()
        {
        }

        internal virtual void _observableCollectionDataCleanup()
        {
        }

        internal virtual void _observableCollectionUserGenRefresh()
        {
        }

        /// <summary>
        /// Call this method to ensure that the dashboard's plots get bound to their observable data sources.
        /// </summary>
        public void DataBind()
        {
            if (dataSourceApplied)
                return;

            _observableCollectionDataCleanup();
            _observableCollectionDataProcess();
            _observableCollectionUserGenRefresh();
        }

        /// <summary>
        /// Draws the charts in the dashboard.
        /// </summary>
        /// <param name="g">The graphics interface to use in drawing.</param>
        /// <param name="layoutRect">The total area of the dashboard.</param>
        /// <param name="clipRect">The area that needs to be redrawn.</param>
        protected virtual void Draw(IGraphics g, Rectangle layoutRect, Rectangle clipRect)
        {
            DataBind();

            // this is called also by PrintPageEventHandler
            clipRect.X -= layoutRect.X;
            clipRect.Y -= layoutRect.Y;

            RenderContext context = CreateRenderContext(g, clipRect);

            _rootPanel.Visit(new SeriesRendererPlotReset(context));
            _rootPanel.Visit(new SeriesRendererPlotBounds(context));

            if (legendPositionDirty)
            {
                _rootPanel.Measure(layoutRect.Width, layoutRect.Height, context);
                _rootPanel.Arrange(0, 0, layoutRect.Width, layoutRect.Height, context);

                legendPositionDirty = false;
            }

            _rootPanel.Visit(new SeriesRendererPlotRanges(context));

            if (_rootPanel.Visibility == Components.Visibility.Visible)
            {
                context.Graphics.TranslateTransform(layoutRect.X, layoutRect.Y);
                _rootPanel.Draw(context);
            }

            Point mousePoint = PointToClient(Cursor.Position);
            IxvoTran.Charting.Components.Component component = _rootPanel.HitTest(mousePoint.X, mousePoint.Y);
            if (component != null && !string.IsNullOrEmpty(component.ToolTip))
            {
                PointD point = new PointD(mousePoint.X, mousePoint.Y + Cursor.Size.Height);
                DrawToolTip(context, point, component.ToolTip);
            }
            else
                DrawControllerToolTip(context);

            if (interactionController != null)
            {
                PointD controllerPoint = interactionController.Component.LocalToRoot(new PointD(0, 0));
                GraphicsState state = g.Save();
                g.TranslateTransform((float)controllerPoint.X, (float)controllerPoint.Y);
                interactionController.DrawInteraction(g);
                g.Restore(state);
            }

            if (!IsLicensed)
                DrawWatermark(g, h.el(6040));
        }

        private void DrawWatermark(IGraphics g, string text)
        {
            using (Font watermarkFont = new Font(h.el(5893), 10, FontStyle.Bold, GraphicsUnit.Point))
            {

                StringFormat format = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Near };
                g.DrawString(text, watermarkFont, Brushes.Red, ClientRectangle, format);
            }
        }

        internal void OnPrintPage(PrintPageEventArgs e)
        {
            PrinterSettings printerSettings = e.PageSettings.PrinterSettings;
            GraphicsState gs = e.Graphics.Save();

            InvalidateLayout(_rootPanel);

            Draw(new GdiGraphics(e.Graphics), e.MarginBounds, e.MarginBounds);

            InvalidateLayout(_rootPanel);
            e.Graphics.Restore(gs);
        }

        /// <summary>
        /// Prints the dashboard.
        /// </summary>
        public void Print()
        {
            PrinterSettings printSettings = new PrinterSettings();
            printSettings.DefaultPageSettings.Landscape = true;
            printSettings.DefaultPageSettings.Margins.Bottom = 50;
            printSettings.DefaultPageSettings.Margins.Top = 50;
            printSettings.DefaultPageSettings.Margins.Left = 50;
            printSettings.DefaultPageSettings.Margins.Right = 50;

            Print(printSettings);
        }

        /// <summary>
        /// Prints the dashboard.
        /// </summary>
        /// <param name="settings"></param>
        public void Print(System.Drawing.Printing.PrinterSettings settings)
        {
            PrintDocument printDoc = new PrintDocument();
            printDoc.DocumentName = h.el(5903);
            printDoc.DefaultPageSettings = settings.DefaultPageSettings;
            printDoc.PrintPage += new PrintPageEventHandler(OnPrintDocumentPage);
            printDoc.Print();
            printDoc.PrintPage -= new PrintPageEventHandler(OnPrintDocumentPage);
        }

        /// <summary>
        /// Creates an bitmap with the result of the chart drawing.
        /// </summary>
        /// <returns>A bitmap with the visual result of the chart.</returns>
        public Bitmap CreateImage()
        {
            if (ClientRectangle.Width == 0 || ClientRectangle.Height == 0)
                return CreateImage(800, 600);
            else
                return CreateImage(ClientRectangle.Width, ClientRectangle.Height);
        }

        /// <summary>
        /// Creates an bitmap with the result of the chart drawing.
        /// </summary>
        /// <returns>A bitmap with the visual result of the chart.</returns>
        public Bitmap CreateImage(int width, int height)
        {
            Bitmap bitmap = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(bitmap);
            g.Clear(Color.White);
            g.SmoothingMode = SmoothingMode.HighQuality;

            InvalidateLayout(_rootPanel);
            Draw(new GdiGraphics(g), new Rectangle(0, 0, width, height), new Rectangle(0, 0, width, height));
            InvalidateLayout(_rootPanel);

            return bitmap;
        }

        /// <summary>
        /// Draws the control's contents to an SVG file.
        /// </summary>
        /// <param name="filePath">The path where the image should be saved.</param>
        public void ExportSvg(string filePath)
        {
            if (ClientRectangle.Width == 0 || ClientRectangle.Height == 0)
                ExportSvg(filePath, 800, 600);
            else
                ExportSvg(filePath, ClientRectangle.Width, ClientRectangle.Height);
        }

        /// <summary>
        /// Draws the control's contents to an SVG file.
        /// </summary>
        /// <param name="filePath">The path where the image should be saved.</param>
        /// <param name="width">The width of the result image.</param>
        /// <param name="height">The height of the result image.</param>
        public void ExportSvg(string filePath, int width, int height)
        {
            Rectangle rect = new Rectangle(0, 0, width, height);
            SvgGraphics g = new SvgGraphics(rect, filePath, GraphicsUnit.Pixel);
            InvalidateLayout(_rootPanel);
            Draw(g, rect, rect);
            InvalidateLayout(_rootPanel);
            g.Save();
            g.Dispose();
        }

        /// <summary>
        /// Draws the control's contents to a Pdf file.
        /// </summary>
        /// <param name="filePath">The path where the image should be saved.</param>
        public void ExportPdf(string filePath)
        {
            if (ClientRectangle.Width == 0 || ClientRectangle.Height == 0)
                ExportPdf(filePath, 800, 600);
            else
                ExportPdf(filePath, ClientRectangle.Width, ClientRectangle.Height);
        }

        /// <summary>
        /// Draws the control's contents to a Pdf file.
        /// </summary>
        /// <param name="filePath">The path where the image should be saved.</param>
        /// <param name="width">The width of the result image.</param>
        /// <param name="height">The height of the result image.</param>
        public void ExportPdf(string filePath, int width, int height)
        {
            Rectangle rect = new Rectangle(0, 0, width, height);
            PdfGraphics g = new PdfGraphics(rect, filePath);
            g.CreatePage(rect);
            InvalidateLayout(_rootPanel);
            Draw(g, rect, rect);
            InvalidateLayout(_rootPanel);
            g.Save();
            g.Dispose();
        }

        /// <summary>
        /// Draws the control's contents to an image file of the specified format. The actual format is determined by the extension of the file.
        /// </summary>
        /// <param name="filePath">The path where the image should be saved.</param>
        public void ExportImage(string filePath)
        {
            CreateImage().Save(filePath);
        }

        /// <summary>
        /// Draws the control's contents to an image file of the specified format. The actual format is determined by the extension of the file.
        /// </summary>
        /// <param name="filePath">The path where the image should be saved.</param>
        /// <param name="width">The width of the result image.</param>
        /// <param name="height">The height of the result image.</param>
        public void ExportImage(string filePath, int width, int height)
        {
            CreateImage(width, height).Save(filePath);
        }

        /// <summary>
        /// Creates a rendering context.
        /// </summary>
        /// <param name="graphics">The device context in which to draw.</param>
        /// <param name="clipRect">Determines the area that needs to be repainted.</param>
        /// <returns>A RenderContext object.</returns>
        protected virtual RenderContext CreateRenderContext(IGraphics graphics, Rectangle clipRect)
        {
            return new RenderContext(new RectD(clipRect), Theme)
            {
                Graphics = graphics
            };
        }

        /// <summary>
        /// Gets the element that is nearest to the specified point.
        /// </summary>
        /// <param name="point">A <see cref="System.Drawing.PointF"/> to use in calculation.</param>
        /// <returns>A HitResult object containing information about the nearest element.</returns>
        private HitResult GetNearestHitResult(PointF point, Plot plot)
        {
            HitResult hr = null;
            float distToHr = float.MaxValue;
            
            if (plot != null)
            {
                // chack each series renderer of the plot
                foreach (SeriesRenderer renderer in plot.SeriesRenderers)
                {
                    RenderContext context = CreateRenderContext(null, ClientRectangle);
                    context.Component = plot;
                    PointD p = plot.RootToLocal(new PointD(point.X, point.Y));
                    HitResult hrPoint = renderer.NearestElement(context, p);

                    if (hrPoint != null && hrPoint.Distance < distToHr)
                    {
                        distToHr = hrPoint.Distance;
                        hr = hrPoint;
                    }
                }

                if (hr != null)
                {
                    hr.Plot = plot;
                }
            }

            return hr;
        }

        /// <summary>
        /// Gets the element at the specified location.
        /// </summary>
        /// <param name="point">A <see cref="System.Drawing.PointF"/> to use in calculation.</param>
        /// <returns>A HitResult object containing information about the element, if found. Otherwise null.</returns>
        private HitResult GetHitResult(PointF point, Plot plot)
        {
            if (plot != null)
            {
                // chack each series renderer of the plot
                foreach (SeriesRenderer renderer in plot.SeriesRenderers)
                {
                    RenderContext context = CreateRenderContext(null, ClientRectangle);
                    context.Component = plot;
                    PointD p = plot.RootToLocal(new PointD(point.X, point.Y));
                    HitResult hrPoint = renderer.HitTest(context, p);

                    if (hrPoint != null)
                    {
                        hrPoint.Plot = plot;
                        return hrPoint;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the element at the specified location.
        /// </summary>
        /// <param name="location">A point to use in calculation.</param>
        /// <returns>A HitResult object containing information about the element, if found. Otherwise null.</returns>
        public HitResult HitTest(PointF location)
        {
            Plot plot = _rootPanel.HitTest((double)location.X, (double)location.Y) as Plot;
            return GetHitResult(location, plot);
        }

        /// <summary>
        /// Gets the element that is nearest to the specified point.
        /// </summary>
        /// <param name="location">A point to use in calculation.</param>
        /// <returns>A HitResult object containing information about the nearest element.</returns>
        public HitResult NearestElement(PointF location)
        {
            Plot plot = _rootPanel.HitTest((double)location.X, (double)location.Y) as Plot;
            return GetNearestHitResult(location, plot);
        }

        /// <summary>
        /// Occurs when the user clicks on a data item inside a plot.
        /// </summary>
        [ComponentModel.Description("Raised when the user clicks on a data item inside a plot.")]
        public event EventHandler<HitResult> DataItemClicked;

        private void OnDataItemClicked(HitResult item)
        {
            if (DataItemClicked != null)
                DataItemClicked(this, item);
        }

        /// <inheritdoc/>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Point mousePoint = PointToClient(Cursor.Position);
            HitResult item = HitTest(new PointF(mousePoint.X, mousePoint.Y));
            if (item != null)
                OnDataItemClicked(item);
        }

        /// <inheritdoc/>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            IxvoTran.Charting.Components.Component hitResult = _rootPanel.HitTest(e.X, e.Y);
            if (hitResult != null)
            {
                Capture = true;
                RenderContext context = CreateRenderContext(null, ClientRectangle);
                context.Component = hitResult;

                if (animation != null)
                {
                    animation.Stop();
                    animation = null;
                }

                interactionController = hitResult.CreateController(context);
                if (AllowZoom)
                {
                    if (Control.ModifierKeys == Keys.Control && hitResult is Plot2D)
                        interactionController = new ZoomController(context, ((Plot2D)hitResult).VerticalScroll);

                    if (hitResult is AxisRenderer)
                        interactionController = new AxisZoomController(context, hitResult is YAxisRenderer);
                }

                PointD p = hitResult.RootToLocal(new PointD(e.X, e.Y));
                if (interactionController != null)
                    interactionController.OnMouseDown(p.X, p.Y);
            }
        }

        /// <inheritdoc/>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            ResetToolTip();
            CursorHint hint = ShowDataTooltip(e.X, e.Y);

            if (interactionController != null)
            {
                if (interactionController is LegendController)
                    interactionController.OnMouseMove(e.X, e.Y);
                else
                {
                    PointD p = interactionController.Component.RootToLocal(new PointD(e.X, e.Y));
                    interactionController.OnMouseMove(p.X, p.Y);
                }

                CursorHint cursorHint = interactionController.GetCursorHint(e.X, e.Y);

                if (cursorHint != CursorHint.DontChange)
                    hint = cursorHint;
            }
            else
            {
                // when no interaction, check if there is a data highlight to display
                HitResult highlight = HitTest((PointF)new PointD(e.X, e.Y));

                if (highlight != null && highlight.Plot != null)
                {
                    highlight.Plot.HighlightedItem = highlight;
                    lastPlot = highlight.Plot;
                }
                else if (lastPlot != null)
                {
                    lastPlot.HighlightedItem = null;
                    Invalidate();
                }

                string currToolTip = ShowPlot2DTooltip(e.X, e.Y);
                if (currToolTip != toolTipText)
                {
                    toolTipText = currToolTip;
                    Invalidate();
                }
            }

            if (hint != CursorHint.DontChange)
                Cursor = GetCursorFromCursorHint(hint);
        }

        private string ShowPlot2DTooltip(int x, int y)
        {
            Components.Component component = _rootPanel.HitTest(x, y);
            if (component != null)
                return component.ToolTip;

            return null;
        }

        internal CursorHint ShowDataTooltip(double x, double y)
        {
            Components.Component component = _rootPanel.HitTest(x, y);
            if (component != null)
                return component.GetCursorHint(x, y);

            return CursorHint.DontChange;
        }

        internal Cursor GetCursorFromCursorHint(CursorHint cursorHint)
        {
            switch (cursorHint)
            {
                case CursorHint.HorizontalResize:
                    return Cursors.SizeWE;
                case CursorHint.VerticalResize:
                    return Cursors.SizeNS;
                case CursorHint.Move:
                    return Cursors.SizeAll;
                case CursorHint.Pointer:
                    return Cursors.Arrow;
                case CursorHint.Disallow:
                    return Cursors.No;
            }

            return Cursor;
        }

        private void DrawControllerToolTip(RenderContext context)
        {
            if (!context.DrawTooltip)
                return;

            if (!string.IsNullOrEmpty(ToolTip.Text))
            {
                PointD origin = ToolTip.Position;
                string text = ToolTip.Text;
                DrawToolTip(context, origin, text);
            }
        }

        private void DrawToolTip(RenderContext context, PointD origin, string text)
        {
            IGraphics g = context.Graphics;

            Font font;
            if (ToolTip.Font != null)
                font = ToolTip.Font;
            else if (Theme != null)
                font = new Font(
                        !string.IsNullOrEmpty(Theme.DataLabelsFontName) ? new FontFamily(Theme.DataLabelsFontName) : FontFamily.GenericSerif,
                        Theme.DataLabelsFontSize != 0 ? (float)Theme.DataLabelsFontSize : 9,
                        Theme.DataLabelsFontStyle,
                        GraphicsUnit.Point);
            else
                font = new Font(FontFamily.GenericSerif, 9, GraphicsUnit.Point);

            SizeF size = g.MeasureString(text, font, int.MaxValue, StringFormat.GenericTypographic);
            size.Width += ToolTip.HorizontalPadding * 2;
            size.Height += ToolTip.VerticalPadding * 2;

            float verticalOffset = -size.Height + ToolTip.VerticalOffset;
            float horizontalOffset = -size.Width + ToolTip.HorizontalOffset;

            // computing the position of the tooltip
            PointD location = new PointD(origin.X + ToolTip.HorizontalPadding + horizontalOffset, origin.Y + ToolTip.VerticalPadding + verticalOffset);
            PointD bkLocation = new PointD(origin.X + horizontalOffset, origin.Y + verticalOffset);

            RectangleF bkRect = new RectangleF((PointF)bkLocation, size);

            Brush bkBrush = ToolTip.Brush != null ? ToolTip.Brush.CreateGdiBrush(bkRect) : new SolidBrush(Color.White);
            Brush textBrush = ToolTip.TextBrush != null ? ToolTip.TextBrush.CreateGdiBrush(bkRect) : new SolidBrush(Color.Black);
            Pen bkPen = ToolTip.Pen != null ? ToolTip.Pen.CreateGdiPen(g) : new Pen(Color.Black);
            g.FillRectangle(bkBrush, bkRect);
            g.DrawRectangle(bkPen, bkRect);
            g.DrawString(text, font, textBrush, (PointF)location);

            bkBrush.Dispose();
            textBrush.Dispose();
            bkPen.Dispose();

            if (ToolTip.Font == null)
                font.Dispose();
        }

        protected static Brush TooltipBrush = new SolidBrush(Color.White);
        protected static Pen TooltipPen = new Pen(Color.Black);

        private void ResetToolTip()
        {
            ToolTip.Text = null;
            ToolTip.Position = new PointD();
        }

        /// <inheritdoc/>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (interactionController != null)
            {
                Capture = false;
                PointD p = interactionController.Component.RootToLocal(new PointD(e.X, e.Y));
                interactionController.OnMouseUp(p.X, p.Y);
                animation = interactionController.GetRunningAnimation();
                interactionController = null;
            }
        }

        public void InvalidateLayout(IxvoTran.Charting.Components.Component panel)
        {
            legendPositionDirty = true;
            Invalidate();
        }

        public void Invalidate(RectD rect, IxvoTran.Charting.Components.Component panel)
        {
            Invalidate(new Rectangle((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height));
        }

        private Theme theme;
        private IxvoTran.Charting.Components.ImageComponent backgroundImageComponent;
        private string toolTipText;
        private Plot lastPlot;
        private ComponentController interactionController;
        private ComponentAnimation animation;
        private bool legendPositionDirty = true;
        private bool allowZoom = true;
        internal bool dataSourceApplied = true;
        private string licenseKey = "";

        /// <summary>
        /// Gets or sets the dashboard Theme.
        /// </summary>
        [ComponentModel.Category("Appearance")]
        [ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Content)]
        [ComponentModel.TypeConverter(typeof(ComponentModel.ExpandableObjectConverter))]
        [ComponentModel.Description("A Theme specifying appearance of dashboard elements.")]
        public Theme Theme
        {
            get { return theme; }
            set
            {
                if (theme != value)
                {
                    if (theme != null)
                        theme.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(OnThemePropertyChanged);

                    theme = value;
                    theme.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnThemePropertyChanged);
                }
            }
        }

        private void OnThemePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            InvalidateLayout(_rootPanel);
        }

        /// <summary>
        /// Gets or sets the background image of the dashboard.
        /// </summary>
        [ComponentModel.Category("Appearance")]
        [ComponentModel.Description("Specifies the dashboard's background image.")]
        public override Image BackgroundImage
        {
            get { return backgroundImageComponent.Image; }
            set
            {
                backgroundImageComponent.Image = value;
                backgroundImageComponent.Visibility = value != null
                    ? Components.Visibility.Visible
                    : Components.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Gets or sets whether auto-size mode is on for the dashboard's background image.
        /// </summary>
        [ComponentModel.Category("Appearance")]
        [ComponentModel.Description("Specifies whether auto-size mode is enabled for BackgroundImage.")]
        [ComponentModel.DefaultValue(false)]
        public bool BackgroundImageAutoSize
        {
            get { return backgroundImageComponent.AutoSize; }
            set { backgroundImageComponent.AutoSize = value; }
        }

        /// <summary>
        /// Gets the alignment of the dashboard's background image.
        /// </summary>
        [ComponentModel.Category("Appearance")]
        [ComponentModel.Description("Specifies the alignment of BackgroundImage relatively to dashboard boundaries.")]
        [ComponentModel.DefaultValue(typeof(ImageAlign), "Stretch")]
        public ImageAlign BackgroundImageAlign
        {
            get { return backgroundImageComponent.ImageAlign; }
            set { backgroundImageComponent.ImageAlign = value; }
        }

        /// <summary>
        /// Gets or sets the allow zoom value, default value is true. 
        /// </summary>
        [ComponentModel.Category("Behavior")]
        [ComponentModel.DefaultValue(true)]
        [ComponentModel.Description("Specifies whether users are allowed to zoom into plots' data ranges.")]
        public bool AllowZoom
        {
            get { return allowZoom; }
            set
            {
                if (allowZoom == value)
                    return;

                allowZoom = value;
            }
        }

        /// <summary>
        /// A key that represents the license key of the control.
        /// </summary>
        [ComponentModel.DefaultValue("")]
        [ComponentModel.Description("The license key of the control.")]
        public string LicenseKey
        {
            get { return licenseKey; }
            set
            {
                if (licenseKey == value)
                    return;

                licenseKey = value;
                IxvoTran.Licensing.LicenseManager.AddLicense(value);
            }
        }

        private bool IsLicensed
        {
            get
            {
                ReleaseDateAttribute releaseDate = (ReleaseDateAttribute)System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(ReleaseDateAttribute), false)[0];
                KeyValidity validity = IxvoTran.Licensing.LicenseManager.CheckLicense(releaseDate.ToDateTime(), new string[] { h.el(5937), h.el(5842) });
                return validity == KeyValidity.Valid;
            }
        }

        private class SeriesRendererPlotReset : ComponentVisitor
        {
            private RenderContext context;

            public SeriesRendererPlotReset(RenderContext context)
            {
                this.context = context;
            }

            public override void VisitPlot(Plot plot)
            {
                plot.StartMeasureData(context);
            }
        }

        private class SeriesRendererPlotBounds : ComponentVisitor
        {
            private RenderContext context;

            public SeriesRendererPlotBounds(RenderContext context)
            {
                this.context = context;
            }

            public override void VisitPlot(Plot plot)
            {
                plot.MeasureDataRanges(context);
            }
        }
        
        private class SeriesRendererPlotRanges : ComponentVisitor
        {
            private RenderContext context;

            public SeriesRendererPlotRanges(RenderContext context)
            {
                this.context = context;
            }

            public override void VisitPlot(Plot plot)
            {
                plot.AdjustDataRanges(context);
            }
        }
    }
}
