namespace IxvoTran.Vsx;
/// <summary>
/// Represents an abstract geometry visitor.
/// </summary>
public abstract class GeometryVisitor
{
    /// <summary>
    /// Moves the current pen position to the specified position.
    /// </summary>
    /// <param name="x">The horisontal coordinate.</param>
    /// <param name="y">The vertical coordinate.</param>
    public abstract void MoveTo(double x, double y);
    /// <summary>
    /// Draws a line from the current pen position to the specified destination position.
    /// </summary>
    /// <param name="x">The horisontal coordinate.</param>
    /// <param name="y">The vertical coordinate.</param>
    public abstract void LineTo(double x, double y);
    /// <summary>
    /// Draws the specified <i>elliptical arc</i> operation.
    /// </summary>
    /// <param name="cpx">The horisontal coordinate of the arc's center.</param>
    /// <param name="cpy">The vertical coordinate of the arc's center.</param>
    /// <param name="x">The horisontal coordinate of the arc's destination.</param>
    /// <param name="y">The vertical coordinate of the arc's destination.</param>
    /// <param name="angle">The rotation angle of the arc.</param>
    /// <param name="ratio">The ratio between the arc's axes.</param>
    public abstract void EllipticalArcTo(double cpx, double cpy, double x, double y, double angle, double ratio);
    /// <summary>
    /// Draws the specified <i>arc</i> operation.
    /// </summary>
    /// <param name="x">The horisontal coordinate of the arc's destination.</param>
    /// <param name="y">The vertical coordinate of the arc's destination.</param>
    /// <param name="a">The arc's angle.</param>
    public abstract void ArcTo(double x, double y, double a);
    /// <summary>
    /// Draws the specified <i>ellipse</i> operation.
    /// </summary>
    /// <param name="cpx">The horisontal coordinate of the ellipse's center.</param>
    /// <param name="cpy">The vertical coordinate of the ellipse's center.</param>
    /// <param name="ax">The horisontal coordinate of the ellipse's axis a.</param>
    /// <param name="ay">The vertical coordinate of the ellipse's axis a.</param>
    /// <param name="bx">The horisontal coordinate of the ellipse's axis b.</param>
    /// <param name="by">The vertical coordinate of the ellipse's axis b.</param>
    public abstract void Ellipse(double cpx, double cpy, double ax, double ay, double bx, double by);
    /// <summary>
    /// Draws the specified <i>polyline</i> operation.
    /// </summary>
    /// <param name="x">The horisontal coordinate of the polyline's end point.</param>
    /// <param name="y">The vertical coordinate of the polyline's end point.</param>
    /// <param name="polyline">
    /// An array of coordinates, representing intermediate points, used when drawing the polyline. For each point two values are stored, for the X and Y coordinates, one after another.
    /// </param>
    public abstract void PolylineTo(double x, double y, double[] polyline);
    /// <summary>
    /// Visits all operators of the specified geometry.
    /// </summary>
    /// <param name="geometry">The geometry.</param>
    public void Visit(Geometry geometry)
    {
        // Operators run in list order and each one calls exactly one drawing method. Any pen
        // position the visitor keeps therefore carries from one operator into the next, and
        // reordering the list changes the path.
        foreach (GeometryOperator geometryOperator in geometry.Operators)
        {
            geometryOperator.Visit(this);
        }
    }
}
