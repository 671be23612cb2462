/*
 * Generates a sphere mesh centred at Position, made of stacked latitude rings closed by one pole
 * point at each end. Setting Position, Radius or Separators calls RebuildMesh, which recreates
 * both collections from scratch. Points come first: rings from bottom to top, then the top pole
 * and the bottom pole. Triangle indices then join neighbouring rings into bands and fan each end
 * ring to its pole.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Media3D;

/// <summary>
/// Provides methods for creation of a sphere.
/// </summary>
internal class SphereMesh : SphereMeshBase
{
    private Point3D position;


    public SphereMesh()
        : base()
    {
    }


    /// <summary>
    /// The position of the object in the space.
    /// </summary>
    public Point3D Position
    {
        set
        {
            this.position = value;
            // The mesh is rebuilt on every assignment, so setting several properties rebuilds it
            // once per property.
            this.RebuildMesh();
        }

        get { return this.position; }
    }


    protected override void RebuildMesh()
    {
        int i;

        double angle = (Math.PI / 2) / (separatorCount + 1);
        int parallelPoints = 4 * separatorCount + 4;
        this.meshPoints = new Point3DCollection();
        this.meshTriangleIndices = new Int32Collection();

        for (i = -separatorCount; i <= separatorCount; i++)
        {
            // Ring i lies at latitude angle*i, with r as its radius and h as its height; with 10
            // separators this makes 21 rings of 44 points each, indices 0 to 923.
            double r = radiusValue * Math.Cos(angle * i);
            double h = radiusValue * Math.Sin(angle * i);

            for (int j = 0; j <= parallelPoints - 1; j++)
            {
                double zx = r * Math.Sin(angle * j) * -1;
                double zy = r * Math.Cos(angle * j);

                this.meshPoints.Add(new Point3D(
                    zy + position.X, h + position.Y, zx + position.Z));
            }
        }

        // The top pole lands at index parallelPoints*(2*separatorCount+1), which is 924 in the
        // example above, and the bottom pole at 925.
        meshPoints.Add(new Point3D(position.X, radiusValue + position.Y, position.Z));
        meshPoints.Add(new Point3D(position.X, -1 * radiusValue + position.Y, position.Z));

        for (i = 0; i < 2 * separatorCount; i++)
        {
            for (int j = 0; j < parallelPoints; j++)
            {
                // Each quad between ring i and ring i+1 is split into two triangles; the modulo
                // joins the last column back to the first.
                this.meshTriangleIndices.Add(i * parallelPoints + (j + 1) % parallelPoints + parallelPoints);
                this.meshTriangleIndices.Add(i * parallelPoints + j + parallelPoints);
                this.meshTriangleIndices.Add(i * parallelPoints + j);

                this.meshTriangleIndices.Add(i * parallelPoints + j);
                this.meshTriangleIndices.Add(i * parallelPoints + (j + 1) % parallelPoints);
                this.meshTriangleIndices.Add(i * parallelPoints + (j + 1) % parallelPoints + parallelPoints);
            }
        }

        for (int j = 0; j < parallelPoints; j++)
        {
            // After the band loop, i equals 2*separatorCount, so this is the topmost ring fanned
            // to the top pole.
            this.meshTriangleIndices.Add(i * parallelPoints + j);
            this.meshTriangleIndices.Add(i * parallelPoints + (j + 1) % parallelPoints);
            this.meshTriangleIndices.Add(parallelPoints * (2 * separatorCount + 1));
        }

        for (int j = 0; j < parallelPoints; j++)
        {
            // Fans ring 0, the bottom ring, to the bottom pole, with the winding reversed relative
            // to the top cap.
            this.meshTriangleIndices.Add(parallelPoints * (2 * separatorCount + 1) + 1);
            this.meshTriangleIndices.Add((j + 1) % parallelPoints);
            this.meshTriangleIndices.Add(j);
        }
    }
}
