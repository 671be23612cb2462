using System.Windows.Media;
using System.Windows.Media.Media3D;

/// <summary>
/// Provides methods for creation of simple geometric figures.
/// </summary>
internal abstract class SphereMeshBase
{
    /// <summary>
    /// Both collections stay null until Radius, Separators or Position is first set, because the
    /// constructors never call RebuildMesh.
    /// </summary>
    protected Point3DCollection meshPoints;
    protected Int32Collection meshTriangleIndices;
    protected int separatorCount = 10;
    protected int radiusValue = 20;


    /// <summary>
    /// Must replace both collections, since the Points and TriangleIndices getters hand out
    /// whatever instances exist at that moment.
    /// </summary>
    protected abstract void RebuildMesh();


    /// <summary>
    /// The radius of the figure generated.
    /// </summary>
    public virtual int Radius
    {
        // Every assignment rebuilds the mesh, even when the value is unchanged.
        set
        {
            this.radiusValue = value;
            this.RebuildMesh();
        }

        get { return this.radiusValue; }
    }


    /// <summary>
    /// The number of separators for the figure.
    /// </summary>
    public virtual int Separators
    {
        set
        {
            this.separatorCount = value;
            this.RebuildMesh();
        }

        get { return this.separatorCount; }
    }


    /// <summary>
    /// The array with the points that define the object.
    /// </summary>
    public Point3DCollection Points => this.meshPoints;


    /// <summary>
    /// The array with the indices of the points' structure.
    /// </summary>
    public Int32Collection TriangleIndices => this.meshTriangleIndices;
}
