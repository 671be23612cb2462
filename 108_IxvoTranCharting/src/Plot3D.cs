namespace IxvoTran.Charting
{
#if !MAUI && !XAMARIN
    using System.Drawing;
    using System.Drawing.Drawing2D;
#endif
    using System.Linq;
    using IxvoTran.Charting.ThreeD;
    using IxvoTran.Drawing;

    /// <summary>
    /// Represents a component that displays numeric data using three axes ("X", "Y" and "Z").
    /// </summary>
    public class Plot3D : Plot2D
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Plot3D"/> class.
        /// </summary>
        public Plot3D()
        {
        }

        /// <summary>
        /// Draws this instance.
        /// </summary>
        /// <param name="context">
        /// The context.
        /// </param>
        public override void Draw(RenderContext context)
        {
            context.Component = this;

            // Models are rebuilt on every draw. Without clearing them, models from earlier draws
            // would accumulate in the scene.
            this.Scene3d.Models.Clear();

            // The saved state is restored at the end, so the clip to the plot bounds does not leak
            // into later drawing.
            GraphicsState savedState = context.Graphics.Save();
            RectangleF clipRect = new RectangleF(0, 0, (float)this.ActualWidth, (float)this.ActualHeight);
            context.Graphics.SetClip(clipRect, CombineMode.Intersect);

            this.DrawPlot(context);

            foreach (Renderer3D renderer in this.SeriesRenderers.Where(r => r is Renderer3D))
            {
                renderer.BuildModels(this.Scene3d, context);
            }

            // The camera sits centered over the plot, one focal length in front of it. For
            // example, an 800x600 plot puts the camera at (400, 300, -400) with a focal length of
            // 400.
            double focalLength = this.ActualWidth / 2.0;

            this.Scene3d.CameraPosition = new Point3D(this.ActualWidth / 2, this.ActualHeight / 2, -focalLength);
            this.Scene3d.FocalLength = focalLength;
            this.Scene3d.ViewportCenter = new PointD(this.ActualWidth / 2, this.ActualHeight / 2 );
            
            this.Scene3d.Draw(context);

            // Data-driven renderers are drawn after the scene, so they appear above the 3D models.
            foreach (SeriesRenderer renderer in this.SeriesRenderers.Where(r => r.IsDataDriven()))
            {
                renderer.Draw(context);
            }

            context.Graphics.Restore(savedState);
        }

        internal override double Tolerance()
        {
            return 0.0002;
        }

        /// <summary>
        /// Gets or sets the axis displaying the Z coordinates in a plot.
        /// </summary>
        /// <value>The z axis.</value>
        public Axis ZAxis
        {
            get
            {
                return this.zaxis;
            }

            set
            {
                if (this.zaxis != value)
                {
                    this.zaxis = value;
                    this.Invalidate();
                }
            }
        }

        private Scene3D Scene3d { get; } = new Scene3D();

        Axis zaxis;
    }
}
