using IxvoTran.Charting.Components;
using IxvoTran.Drawing;

namespace IxvoTran.Charting
{
    /// <summary>
    /// Zooms charts along one axis.
    /// </summary>
	public class AxisZoomController : ComponentController
	{
        double start;
        double end;
        bool vertical;

        /// <summary>
        /// The render context of the zoomed component.
        /// </summary>
        protected RenderContext renderContext;

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisZoomController"/> class.
        /// </summary>
        /// <param name="renderContext">The render context.</param>
        /// <param name="vertical">Whether the axis is vertical.</param>
        public AxisZoomController(RenderContext renderContext, bool vertical)
        {
            this.renderContext = renderContext;
            Vertical = vertical;
            _ = this.Component as AxisRenderer;
        }

        /// <summary>
        /// Implements the mouse down action.
        /// </summary>
        /// <param name="x">The horizontal position.</param>
        /// <param name="y">The vertical position.</param>
        public void OnMouseDown(double x, double y)
		{
            // This records the drag start in pixels along the zoomed direction only.
            start = Vertical ? y : x;
		}

        /// <summary>
        /// Implements the mouse move action.
        /// </summary>
        /// <param name="x">The horizontal position.</param>
        /// <param name="y">The vertical position.</param>
		public void OnMouseMove(double x, double y)
		{
            // Layout is invalidated both before and after end moves, so both the old and the new
            // selection band are repainted.
            Component.InvalidateLayout();
            end = Vertical ? y : x;
            Component.InvalidateLayout();
		}

        /// <summary>
        /// Implements the mouse up action.
        /// </summary>
        /// <param name="x">The horizontal position.</param>
        /// <param name="y">The vertical position.</param>
		public void OnMouseUp(double x, double y)
		{
            double end = Vertical ? y : x;
            // A drag shorter than 5 pixels counts as a click. It only repaints to clear the band,
            // and the axes are left unchanged.
            if (System.Math.Abs(start - end) < 5)
            {
                Component.Invalidate();
                return;
            }

            AxisRenderer axisRenderer = Component as AxisRenderer;
            if (axisRenderer is null) return;

            // max holds the smaller pixel coordinate and min the larger one. They are used under
            // these names below.
            double max = System.Math.Min(start, end);
            double min = System.Math.Max(start, end);

            System.Collections.Generic.List<Axis> axes = new System.Collections.Generic.List<Axis>();
            if (axisRenderer.LabelsSource != null)
            {
                var plot = axisRenderer.LabelsSource as Plot2D;
                if (plot != null)
                {
                    // With a Plot2D source, every plot axis in the dragged direction is zoomed.
                    // The plot's zoom state is toggled before the new range is applied.
                    axes.AddRange(Vertical ? plot.GetYAxes(renderContext) : plot.GetXAxes(renderContext));

                    if (plot.zoomHistory.IsZoomedOut)
                    {
                        plot.zoomHistory.PushZoomedState(axes);
                        plot.zoomHistory.IsZoomedOut = false;
                    }
                    else
                    {
                        plot.zoomHistory.PushAxisRanges(axes);
                    }
                }
            }
            else
            {
                // Without a labels source, only this renderer's own axis changes.
                axes.Add(axisRenderer.Axis);
            }

            double canvasSize = Vertical ? Component.ActualHeight : Component.ActualWidth;

            // Pixel Y grows downward while values grow upward, so the pixel span is mirrored. For
            // example, with a canvas of 200 a drag over 20..60 becomes 140..180.
            if (Vertical)
            {
                double t = max;
                max = canvasSize - min;
                min = canvasSize - t;
            }

            foreach (Axis axis in axes)
            {
                // The effective range is read before it is overwritten, so each axis maps from its
                // current range.
                double startValue = axis.EffectiveMinValue;
                double range = axis.EffectiveMaxValue - axis.EffectiveMinValue;

                // This is a linear pixel-to-value mapping. For example, range 0..100, canvas 200
                // and pixels 140..180 give MinValue 70 and MaxValue 90.
                axis.MaxValue = range * min / canvasSize + startValue;
                axis.MinValue = range * max / canvasSize + startValue;

            }

            Component.InvalidateLayout();
		}

        /// <summary>
        /// Draws the interaction.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
		public void DrawInteraction(IGraphics graphics)
		{
            // This draws a translucent white band between start and end, spanning the full
            // cross-axis size.
            double max = System.Math.Min(start, end);
            double min = System.Math.Max(start, end);
#if XAMARIN
            var br = new SolidBrush(Color.FromArgb(100, Color.White));
#elif MAUI
            var br = new SolidBrush(Microsoft.Maui.Graphics.Colors.White.WithAlpha(100 / 255f));
#else
            using (var br = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(100, System.Drawing.Color.White)))
#endif
            {
                if (Vertical)
                {
                    graphics.FillRectangle(br, 0, (float)max, (float)Component.ActualWidth, (float)(min - max));
                }
                else
                {
                    graphics.FillRectangle(br, (float)max, 0, (float)(min - max), (float)Component.ActualHeight);
                }
            }
        }

        /// <summary>
        /// Gets the running animation.
        /// </summary>
		public ComponentAnimation GetRunningAnimation()
		{
			// No animation is produced, so this always returns null.
			return null;
		}

        /// <summary>
        /// Gets the cursor hint.
        /// </summary>
        /// <param name="x">The horizontal position.</param>
        /// <param name="y">The vertical position.</param>
		public CursorHint GetCursorHint(double x, double y)
		{
			return CursorHint.DontChange;
		}

        /// <summary>
        /// Gets or sets whether the axis is vertical.
        /// </summary>
        public bool Vertical
        {
            get
            {
                return vertical;
            }

            set
            {
                vertical = value;
            }
        }

        /// <summary>
        /// Gets the component being zoomed.
        /// </summary>
        public Component Component => renderContext.Component;
    }
}
