/*
 * Converts each stacked bar part into 3D scene models, a cuboid plus a label plane. BuildModels
 * reuses EnumVisibleStackBars, so part bounds and the opposite-direction flag match the 2D layout,
 * and label drawing is deferred through a callback that calls DrawStackLabels when the scene
 * renders.
 */
using IxvoTran.Charting.ThreeD;
using System.Collections.ObjectModel;
using System.Drawing;

namespace IxvoTran.Charting
{
    /// <summary>
    /// Renders stacked bars.
    /// </summary>
    public class BarStackRenderer3D : BarStackRenderer, Renderer3D
    {
        /// <summary>
        /// Sets the default bar spacing ratio to 2.
        /// </summary>
        public BarStackRenderer3D(ObservableCollection<Series> series)
            : base(series)
        {
        }
        #region Renderer3D Members
        /// <summary>
        /// Supports Microsoft Office 3D effects rendering.
        /// </summary>
        public virtual void BuildModels(
            Scene3D scene,
            RenderContext context)
        {
            EnumVisibleStackBars(context,
                (seriesIndex, dataIndex, bounds, oppositeDirection) =>
                {
                    // Build the cuboid model
                    Point3D[] points = context.RectToPoints3D(bounds, 0, 20);
                    Label3D label = new Label3D();
                    // A small negative depth sets the label plane slightly apart from the cuboid's
                    // starting depth of 0.
                    double delta = -0.01;
                    label.BottomLeft = new Point3D(points[1].X, points[1].Y, delta);
                    label.DrawLabel = delegate(RectangleF r)
                    {
                        // The callback runs later, when the scene draws the label, so it creates
                        // and disposes its own text renderer.
                        using (TextRenderer renderer = this.CreateTextRenderer(context))
                        {
                            this.DrawStackLabels(context, seriesIndex, dataIndex, r, renderer, oppositeDirection);
                        }
                    };

                    label.TopRight = new Point3D(points[0].X, points[0].Y, delta);

                    scene.Models.Add(label);

                    // The cuboid spans the two corner points and uses the same fill and stroke as
                    // the 2D bar.
                    Mesh3D model = scene.BuildCuboid(
                        points[0].X, points[0].Y, points[0].Z, points[1].X, points[1].Y, points[1].Z, EffectiveFill(seriesIndex, dataIndex, context));
                    // Set up the stroke pen

                    model.Pen = this.EffectiveStrokePen(seriesIndex, dataIndex, context);
                    // Add the created models to the chart
                    scene.Models.Add(model);
                });
        }
        #endregion
    }
}
