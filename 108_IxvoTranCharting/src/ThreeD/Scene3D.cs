using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Drawing;

namespace IxvoTran.Charting.ThreeD
{
	/// <summary>
	/// Defines a 3D scene.
	/// </summary>
	public class Scene3D
	{
		/// <summary>
		/// Initializes a <see cref="Scene3D"/> object.
		/// </summary>
		public Scene3D()
		{
			// By default the camera sits 100 units in front of the origin along -Z, looks toward
			// +Z with no rotation, and has a focal length of 100.
			this.CameraPosition = new Point3D(0, 0, -100);
			this.CameraOrientation = new Point3D(0, 0, 0);
			this.FocalLength = 100;
			this.Models = new List<Model3D>();
		}

		/// <summary>
		/// Adds a cuboid to the scene.
		/// </summary>
		/// <param name="p1">The first point defining to the cuboid.</param>
		/// <param name="p2">The second point defining the cuboid.</param>
		/// <param name="brush">The color of the cuboid.</param>
		public void AddCuboid(Point3D p1, Point3D p2, Brush brush)
		{
			this.Models.Add(this.BuildCuboid(p1.X, p1.Y, p1.Z, p2.X, p2.Y, p2.Z, brush));
		}

		/// <summary>
		/// Adds a cuboid to the scene.
		/// </summary>
		public void AddCuboid(double x1, double y1, double z1, double x2, double y2, double z2, Brush brush)
		{
			this.Models.Add(this.BuildCuboid(x1, y1, z1, x2, y2, z2, brush));
		}

		/// <summary>
		/// BulidS a cuboid based on the specified points.
		/// </summary>
		/// <param name="x1">X1.</param>
		/// <param name="y1">Y1.</param>
		/// <param name="z1">Z1.</param>
		/// <param name="x2">X2.</param>
		/// <param name="y2">Y2.</param>
		/// <param name="z2">Z2.</param>
		/// <param name="brush">The brush.</param>
		public Mesh3D BuildCuboid(double x1, double y1, double z1, double x2, double y2, double z2, Brush brush)
		{
			// The pN1 points lie on the z1 plane and the pN2 points on the z2 plane. Each face
			// below lists its four corners in order around the edge, which gives six quads.
			Point3D p11 = new Point3D(x1, y1, z1);
			Point3D p12 = new Point3D(x2, y1, z1);
			Point3D p13 = new Point3D(x2, y2, z1);
			Point3D p14 = new Point3D(x1, y2, z1);
			Point3D p21 = new Point3D(x1, y1, z2);
			Point3D p22 = new Point3D(x2, y1, z2);
			Point3D p23 = new Point3D(x2, y2, z2);
			Point3D p24 = new Point3D(x1, y2, z2);

			return new Mesh3D(new[]
			{
				new[] { p11, p12, p13, p14 },
				new[] { p11, p12, p22, p21 },
				new[] { p21, p22, p23, p24 },
				new[] { p23, p24, p14, p13 },
				new[] { p11, p14, p24, p21 },
				new[] { p12, p13, p23, p22 }
			}, brush);
		}

		/// <summary>
		/// Draws the <see cref="Projection"/>S that describe the scene.
		/// </summary>
		/// <remarks>
		/// This method builds a list of <see cref="Projection"/> objects and then renders
		/// each of these objects using its polymorphic <see cref="Projection.DrawAsProjection"/> method.
		/// </remarks>
		public void Draw(RenderContext context)
		{
			// A new list is built on every call, so Projections only holds the result of the last
			// Draw.
			Projections = new List<Projection>();
			foreach (var model in Models)
				foreach (var projection in Project(model))
					if (projection != null)
						Projections.Add(projection);

			// Sorts the projections so the farthest is drawn first and nearer ones paint over it.
			// A higher ZSort comes first, so the list runs in descending depth.
			Projections.Sort((a, b) =>
			{
				if (a == b)
					return 0;

				// ZSort is the mean projected depth of a face. Depth is compared first because it
				// is computed per projection and costs nothing here.
				var comparison = b.ZSort.CompareTo(a.ZSort);
				if (comparison != 0)
				{
					return comparison;
				}
				else
				{
					// On a depth tie, compare the source faces' world-space midpoints by their
					// distance to the camera. When only one side is a Polygon3D, the other side
					// keeps its own MidPoint.
					var polyA = a as Polygon3D;
					if (polyA != null)
						a = (Polygon3D)polyA.Owner;

					var polyB = b as Polygon3D;
					if (polyB != null)
						b = (Polygon3D)polyB.Owner;

					var distA = a.MidPoint().Distance(CameraPosition);
					var distB = b.MidPoint().Distance(CameraPosition);
					// The farther midpoint sorts first, the same back-to-front order that the
					// depth comparison gives.
					return distB.CompareTo(distA);
				}
			});

			foreach (var projection in Projections)
				projection.DrawAsProjection(context);
		}

		/// <summary>
		/// Projects a 3D point on the camera plane.
		/// </summary>
		/// <param name="point">The point to be projected.</param>
		public Point3D Project(Point3D point)
		{
			double pointX = point.X;
			double pointY = point.Y;
			double pointZ = point.Z;

			double cameraX = this.CameraPosition.X;
			double cameraY = this.CameraPosition.Y;
			double cameraZ = this.CameraPosition.Z;

			double orientationX = this.CameraOrientation.X;
			double orientationY = this.CameraOrientation.Y;
			double orientationZ = this.CameraOrientation.Z;

			double halfWidth = this.ViewportCenter.X;
			double halfHeight = this.ViewportCenter.Y;

			double cameraFocalLength = this.FocalLength;

			double translatedPointX = pointX - cameraX;
			double translatedPointY = pointY - cameraY;
			double translatedPointZ = pointZ - cameraZ;

			var cx = Math.Cos(orientationX);
			var cy = Math.Cos(orientationY);
			var cz = Math.Cos(orientationZ);
			var sx = Math.Sin(orientationX);
			var sy = Math.Sin(orientationY);
			var sz = Math.Sin(orientationZ);

			// Rotates the camera-relative point by the orientation angles, given in radians, about
			// the Z, then Y, then X axes. With zero orientation this leaves the point unchanged,
			// so (10, 5, 100) minus the default camera (0, 0, -100) becomes (10, 5, 200).
			var projectedX = cy * (sz * translatedPointY + cz * translatedPointX) - sy * translatedPointZ;
			var projectedY = sx * (cy * translatedPointZ + sy * (sz * translatedPointY + cz * translatedPointX)) +
								cx * (cz * translatedPointY - sz * translatedPointX);
			var projectedZ = cx * (cy * translatedPointZ + sy * (sz * translatedPointY + cz * translatedPointX)) -
								sx * (cz * translatedPointY - sz * translatedPointX);

			// Perspective divide by depth. With focal length 100, x = 10*100/200 + centerX =
			// centerX + 5. A depth of zero divides by zero, so Project(Polygon3D) drops faces
			// whose depth is not positive.
			double x = (projectedX * cameraFocalLength) / projectedZ + halfWidth;
			// yFlip is -1, so a larger world Y maps to a smaller screen Y, since screen Y grows
			// downward. In the example, y = centerY - 2.5.
			double y = (yFlip * projectedY * cameraFocalLength) / projectedZ + halfHeight;

			// Z keeps the camera-space depth so callers can cull faces and sort them by depth.
			return new Point3D(x, y, projectedZ);
		}
		internal const double Epsilon = 0.01;
		private double yFlip = -1;

		/// <summary>
		/// Projects each <see cref="Polygon3D"/> of the specified <see cref="Model3D"/>
		/// and returns a collection of <see cref="Projection"/> objects.
		/// </summary>
		public IEnumerable<Projection> Project(Model3D model)
		{
			var mesh = model as Mesh3D;
			if (mesh != null)
			{
				foreach (var item in mesh.Faces)
				{
					// A face that lies even partly at or behind the camera comes back as null.
					// Draw filters those nulls out.
					var projected = Project(item);
					yield return projected;
				}
				yield break;
			}

			var label = model as Label3D;
			if (label != null)
			{
				// A label is projected from two corners only. Each one goes through the same point
				// projection as a face vertex.
				yield return new LabelProjection(label, Project(label.BottomLeft), Project(label.TopRight));
			}
		}

		/// <summary>
		/// Projects the specified <see cref="Polygon3D"/>.
		/// </summary>
		public Polygon3D Project(Polygon3D polygon)
		{
			Polygon3D result = new Polygon3D();

			foreach (var point in polygon.Points)
				result.Points.Add(Project(point));

			// A face is dropped if any vertex has depth zero or less, even when the rest is
			// visible. Otherwise the perspective divide would flip or blow up its coordinates.
			if (result.Points.Any((a) => a.Z <= 0))
				return null;

			// Averages the vertex depths. For depths 100, 120, 140 and 160, ZSort is 130.
			result.ZSort = result.Points.Aggregate(0.0, (a, b) => a + b.Z);
			result.ZSort /= result.Points.Count;

			result.ComputeShading();
			// Owner links back to the unprojected face. Draw's tie-break reads the world-space
			// midpoint from it.
			result.Owner = polygon;
			result.Brush = polygon.Brush;
			result.Pen = polygon.Pen;
			return result;
		}

		/// <summary>
		/// Gets or sets the <see cref="Model3D"/>S that the scene consist of.
		/// </summary>
		public List<Model3D> Models
		{
			get { return models; }
			set { models = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="Projection"/>S that are constructed the last time <see cref="Draw(RenderContext)"/> method is called.
		/// </summary>
		public List<Projection> Projections
		{
			get { return projections; }
			set { projections = value; }
		}


		/// <summary>
		/// Gets or sets the camera position.
		/// </summary>
		/// <value>
		/// The camera position.
		/// </value>
		public Point3D CameraPosition
		{
			get { return cameraPosition; }
			set { cameraPosition = value; }
		}

		/// <summary>
		/// Gets or sets the camera orientation.
		/// </summary>
		/// <value>
		/// The camera orientation.
		/// </value>
		public Point3D CameraOrientation
		{
			get { return cameraOrientation; }
			set { cameraOrientation = value; }
		}

		/// <summary>
		/// Gets or sets the focal length of the camera.
		/// </summary>
		/// <value>
		/// The focal length.
		/// </value>
		public double FocalLength
		{
			get { return focalLength; }
			set { focalLength = value; }
		}

		/// <summary>
		/// Gets or sets the viewport's center.
		/// </summary>
		/// <value>
		/// The viewport center.
		/// </value>
		public PointD ViewportCenter
		{
			get { return viewportCenter; }
			set { viewportCenter = value; }
		}

		private List<Model3D> models;
		private List<Projection> projections;
		private Point3D cameraPosition;
		private Point3D cameraOrientation;
		private double focalLength;
		private PointD viewportCenter;
	}
}
