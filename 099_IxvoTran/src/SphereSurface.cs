/*
 * Gives a 2D point a Z height on a surface built over a rectangle: a sphere for the default
 * Surface value, a cone, a height rising with Y for Cylinder, or a random height for any other
 * type. The radius is half the rectangle's diagonal, and the center sits above the rectangle's
 * middle at a Z equal to that radius.
 */
using IxvoTran.Diagramming;
using IxvoTran.Layout;
using IxvoTran.Layout.Layout3D;
using System;
using System.Drawing;

internal class SphereSurface
{
	float radius;
	RectangleF rect = RectangleF.Empty;
	Point3D center = new Point3D(0, 0, 0);
	Random rnd = new Random();

	public SphereSurface(RectangleF rect)
	{
		this.rect = rect;
		this.radius = 0.5f * Distance2D(new PointF(this.rect.X, this.rect.Y),
					new PointF(this.rect.Right, this.rect.Bottom));
		this.center.X = this.rect.X + this.rect.Width / 2.0f;
		this.center.Y = this.rect.Y + this.rect.Height / 2.0f;
		this.center.Z = this.radius;
	}

	public static float Distance2D(PointF point1, PointF point2)
	{
		return (float)Math.Sqrt((point2.X - point1.X) * (point2.X - point1.X) +
			(point2.Y - point1.Y) * (point2.Y - point1.Y));
	}

	public static float Distance3D(PointF point1, float z1, PointF point2, float z2)
	{
		return (float)Math.Sqrt((point2.X - point1.X) * (point2.X - point1.X) +
			(point2.Y - point1.Y) * (point2.Y - point1.Y) +
			(z2 - z1) * (z2 - z1));
	}

	public float GetSurfaceZ(PointF point, IxvoTran.Layout.Layout3D.Surface type)
	{
		// Sphere: the center's Z plus the root of radius squared minus the squared horizontal
		// distance. For a rectangle 0,0,60,80 the radius is 50 and the center is (30,40,50), so
		// the point (30,40) gets 100.
		if(type == default(Surface))
			return (float)(Math.Sqrt(Math.Pow(Radii, 2) -
				(Math.Pow(point.X - this.Center.X, 2) +
				Math.Pow(point.Y - this.Center.Y, 2))) + this.Center.Z);
		
		if(type == Surface.Cone)				
		{
			// With a nonzero radius m is one third, so Z is the center's Z plus three times the
			// horizontal distance from the center.
			float m = Radii / (3 * Radii);				
			return (float)(Math.Sqrt(((Math.Pow(point.X - this.Center.X, 2) +
				Math.Pow(point.Y - this.Center.Y, 2))) / Math.Pow(m, 2)) + this.Center.Z);
		}
		
		if(type == Surface.Cylinder)
		{
			// The height grows linearly with Y: a point at Y equal to the rectangle height gets
			// 100.
			return (100 * (point.Y / rect.Height));
		}
		
		// Every other surface type gets a random height in [50, 250).
		return (float)(rnd.NextDouble() * 200) + 50;
	}
	
	public RectangleF InscribedRect
	{
		get { return rect; }
		set { rect = value; }
	}

	public float Radii
	{
		get { return radius; }
		set { radius = value; }
	}

	public float Diameter
	{
		get { return (2*radius); }
	}

	public Point3D Center
	{
		get { return center; }
		set { center = value; }
	}
}
