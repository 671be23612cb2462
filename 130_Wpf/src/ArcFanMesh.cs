/*
 * Builds a flat filled circle of radius radiusValue in the XZ plane, centred on the origin, as a
 * triangle fan. It has one centre point and a ring of rim points, and each neighbouring rim pair
 * forms a triangle with the centre.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Media3D;

/// <summary>
/// Provides methods for creation of a circle.
/// </summary>
internal class ArcFanMesh : SphereMeshBase
{
    public ArcFanMesh()
        : base()
    {
    }


    protected override void RebuildMesh()
    {
        int iterations = 4 * separatorCount + 4;

        this.meshPoints = new Point3DCollection(iterations + 1);
        this.meshTriangleIndices = new Int32Collection((iterations + 1) * 3);

        meshPoints.Add(new Point3D(0, 0, 0));

        int j = 0;
        for (; j < iterations; j++)
        {
            // Each step is a quarter turn divided by separatorCount+1, so the 4*(separatorCount+1)
            // steps close a full turn; with 10 separators that gives 44 rim points.
            var angle = ((Math.PI / 2) / (separatorCount + 1)) * j;

            meshPoints.Add(new Point3D(
                radiusValue * Math.Cos(angle), 0, -1 * radiusValue * Math.Sin(angle)));

            meshTriangleIndices.Add(0);
            meshTriangleIndices.Add(j + 1);
            // The last triangle wraps back to rim point 1 to close the ring.
            meshTriangleIndices.Add(j == iterations - 1 ? 1 : j + 2);
        }
    }
}
