/*
 * Draws eight square resize handles at the corners and edge midpoints of the decorated child. The
 * handles go into a separate DrawingVisual that the constructor registers as a visual child.
 * VisualChildrenCount and GetVisualChild then place that visual after the child. OnRender redraws
 * the handle content on each render pass, and any change to the three handle properties triggers a
 * render because each is registered with AffectsRender.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace A {
    internal class ResizeHandlesDecorator : Decorator
    {
        #region Constructor

        public ResizeHandlesDecorator()
        {
            // Registering the visual here makes the decorator its visual parent; the count and
            // index overrides below must also report it or WPF never renders it.
            AddVisualChild(_handles);
        }

        #endregion

        #region Fields

        /// <summary>
        /// HandleSize defaults to 7.0 device-independent units; AffectsRender means setting this or
        /// either brush re-runs OnRender, which rebuilds the handle drawing.
        /// </summary>
        public static readonly DependencyProperty HandleSizeProperty = DependencyProperty.Register(ERZ.U(42429), typeof(double), typeof(ResizeHandlesDecorator), new FrameworkPropertyMetadata(7.0d, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty HandleBackgroundProperty = DependencyProperty.Register(ERZ.U(42450), typeof(Brush), typeof(ResizeHandlesDecorator), new FrameworkPropertyMetadata(Brushes.White, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty HandleBorderBrushProperty = DependencyProperty.Register(ERZ.U(42483), typeof(Brush), typeof(ResizeHandlesDecorator), new FrameworkPropertyMetadata(Brushes.Black, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Created once per decorator and reused: each render replaces its drawing content instead
        /// of creating a new visual.
        /// </summary>
        private readonly DrawingVisual _handles = new DrawingVisual();

        #endregion

        #region Methods

        protected override void OnRender(DrawingContext drawingContext)
        {
            // The handles are drawn into a visual kept above the child so that they appear over it.
            base.OnRender(drawingContext);

            // Corners and edge midpoints in local coordinates, so the handles follow ActualWidth
            // and ActualHeight after every layout pass.
            var oPoints = new Point[] { new Point(0, 0),
                                        new Point(0, ActualHeight / 2),
                                        new Point(0, ActualHeight),
                                        new Point(ActualWidth / 2, 0),
                                        new Point(ActualWidth / 2, ActualHeight),
                                        new Point(ActualWidth, 0),
                                        new Point(ActualWidth, ActualHeight / 2),
                                        new Point(ActualWidth, ActualHeight)};

            // Centers each square on its point. With size 7 the corner handle at (0,0) spans -3.5
            // to 3.5, so half of each handle lies outside the decorator's bounds.
            var half = HandleSize / 2;

            var pen = new Pen(HandleBorderBrush, 1);

            // RenderOpen discards the previous drawing of the visual, so handles from an earlier
            // size do not linger.
            using (var dc = _handles.RenderOpen())
            {
                foreach (var p in oPoints)
                {
                    dc.DrawRectangle(HandleBackground, pen, new Rect(p.X - half, p.Y - half, HandleSize, HandleSize));
                }
            }
        }

        protected override int VisualChildrenCount
        {
            // One extra child beyond the base count: the handle visual.
            get { return base.VisualChildrenCount + 1; }
        }

        protected override Visual GetVisualChild(int index)
        {
            // The handle visual takes the last index, equal to the base count. With one child,
            // index 0 is the child and index 1 is the handles, so they are drawn on top.
            return index == base.VisualChildrenCount ? _handles : base.GetVisualChild(index);
        }

        #endregion

        #region Properties

        public double HandleSize
        {
            get { return (double)GetValue(HandleSizeProperty); }
            set { SetValue(HandleSizeProperty, value); }
        }

        public Brush HandleBackground
        {
            get { return (Brush)GetValue(HandleBackgroundProperty); }
            set { SetValue(HandleBackgroundProperty, value); }
        }

        public Brush HandleBorderBrush
        {
            get { return (Brush)GetValue(HandleBorderBrushProperty); }
            set { SetValue(HandleBorderBrushProperty, value); }
        }
        #endregion
    }
}
