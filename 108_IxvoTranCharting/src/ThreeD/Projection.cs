using IxvoTran.Drawing;

namespace IxvoTran.Charting.ThreeD
{
    /// <summary>
    /// A flat shape in a 3D scene that is sorted by depth before drawing.
    /// </summary>
    public interface Projection
    {
        /// <summary>
        /// Draws the Projection as a shape layed on a plane.
        /// </summary>
        void DrawAsProjection(RenderContext context);

        /// <summary>
        /// Gets or sets the depth of the Projection.
        /// </summary>
        double ZSort { get; set; }

        /// <summary>
        /// Gets the centroid of a Projection.
        /// </summary>
        Point3D MidPoint();
    }
}
