/*
 * Keeps a rounded rectangle as bounds x, y, w, h in percent of the symbol box (0 to 100, as
 * OutsideBounds checks and the /100 scaling show) plus a corner radius r. InitData allocates a
 * five-slot array that UpdateData fills with left, top, width, height and radius for a given node
 * rectangle and rotation. UpdatePath(PathFigure, double[]) and HitTest then read that array. The
 * other path overloads scale the percent bounds to a size directly. SaveToXml and LoadFromXml
 * write and read the five values as attributes.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using IxvoTran.Geometry2D;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a round rectangle inside a symbol.
	/// </summary>
	public class RoundRectangleTemplate : ElementTemplate
	{
		internal const int CLASS_ID = 53;
		internal const string TAG_NAME = "round-rectangle";

		private double x, y, w, h, r;

		/// <summary>
		/// Initializes a new instance of the <see cref="RoundRectangleTemplate"/> class.
		/// </summary>
		public RoundRectangleTemplate()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RoundRectangleTemplate"/> class.
		/// </summary>
		/// <param name="x">X-coordinate of the bounding rectangle.</param>
		/// <param name="y">Y-coordinate of the bounding rectangle.</param>
		/// <param name="w">Width of the bounding rectangle.</param>
		/// <param name="h">Height of the bounding rectangle.</param>
		/// <param name="r">Radius of the corners.</param>
		public RoundRectangleTemplate(
			double x,
			double y,
			double w,
			double h,
			double r)
		{
			this.x = x;
			this.y = y;
			this.w = w;
			this.h = h;
			this.r = r;
		}

		/// <summary>
		/// Creates a deep copy of this instance.
		/// </summary>
		public override object Clone()
		{
			// Color and Width come from the base template, and only they are copied besides the
			// five fields.
			return new RoundRectangleTemplate(x, y, w, h, r)
			{
				Color = this.Color,
				Width = this.Width
			};
		}

		internal override double[] InitData(Rect rc, double rotation)
		{
			double[] d = new double[5];
			UpdateData(rc, d, rotation);
			return d;
		}

		/// <summary>
		/// For 90 and 270 the width and height are swapped, and the rotated corner is shifted back
		/// by an extent. Other rotations besides 0 get neither step.
		/// </summary>
		internal override void UpdateData(Rect rc, double[] data, double rotation)
		{
			Point lt = new Point(x, y);
			double ww = w, hh = h;

			lt = Utilities.GetRotatedPt(lt, rotation);

			if (rotation == 90)
			{
				lt.X -= h;
			}
			else if (rotation == 180)
			{
				lt.X -= w;
				lt.Y -= h;
			}
			else if (rotation == 270)
			{
				lt.Y -= w;
			}


			if (rotation == 90 || rotation == 270)
			{
				ww = h;
				hh = w;
			}
			// Percent converts to absolute units. With lt.X = 10 and rc = (X 10, Width 200),
			// data[0] = 10 + 10 * 200 / 100 = 30.
			data[0] = rc.X + lt.X * rc.Width / 100;
			data[1] = rc.Y + lt.Y * rc.Height / 100;
			data[2] = ww * rc.Width / 100;
			data[3] = hh * rc.Height / 100;
			// The radius is stored unscaled, unlike the four bounds values.
			data[4] = r;
		}

		internal override void UpdatePath(PathFigure path, double[] data)
		{
			Utilities.AddRoundRect(path, data[0], data[1], data[2], data[3], data[4], false);
		}

		internal override void UpdatePath(PathFigure pf, Size size)
		{
			Rect bounds = new Rect(x, y, w, h).TransformPercentToSize(size);
			Utilities.AddRoundRect(pf, bounds, r, false);
		}

		internal override bool OutsideBounds()
		{
			if (x < 0 || y < 0 || x + w > 100 || y + h > 100)
				return true;
			else
				return false;
		}

		internal override bool HitTest(Point point, double[] data, double maxDist)
		{
			// Tests only the bounding box from data, so points in the cut-off corners also count
			// as hits.
			Rect rc = new Rect(data[0], data[1], data[2], data[3]);
			return rc.Contains(point);
		}

		internal override void CreatePath(PathFigure figure)
		{
			Utilities.AddRoundRect(figure, Bounds, Radius, true);
		}

		internal override void CreatePath(PathFigure figure, double w, double h, GraphicsUnit unit)
		{
			// normalize the bounds
			double wn = w / 100;
			// With w = 200, wn = 2, so a percent Left of 10 becomes 20.
			double hn = h / 100;
			Rect b =
				Utilities.FromLTRB(
				Bounds.Left * wn,
				Bounds.Top * hn,
				Bounds.Right * wn,
				Bounds.Bottom * hn);

			// Radius is taken as millimeters and converted into the target unit; the bounds are
			// not converted.
			Utilities.AddRoundRect(figure, b, GraphicsUnit.Millimeter.Convert(Radius, unit), true);
		}

		internal override Point StartPoint
		{
			// In percent space, where the top edge's straight part begins after the corner.
			get { return new Point(x + r, y); }
		}

		internal override Point GetStartPoint(Size size)
		{
			// The radius is clamped to half the smaller side: r = 30 with size 40x80 gives d =
			// min(60, 40) = 40, radius 20.
			double d = System.Math.Min(2 * r, System.Math.Min(size.Width, size.Height));
			double radius = d / 2;
			Point p = new Point(x, y).RectPtFromPercent(size);
			p.X += radius;
			return p;
		}

		internal override void SaveToXml(XElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			xmlElement.SetAttributeValue("x", Converter.FromSingle(x));
			xmlElement.SetAttributeValue("y", Converter.FromSingle(y));
			xmlElement.SetAttributeValue("w", Converter.FromSingle(w));
			xmlElement.SetAttributeValue("h", Converter.FromSingle(h));
			xmlElement.SetAttributeValue("r", Converter.FromSingle(r));
		}

		internal override void LoadFromXml(XElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			// Every attribute must be present; a missing one makes Attribute return null and
			// reading Value throws.
			this.x = Converter.ToSingle(xmlElement.Attribute("x").Value);
			this.y = Converter.ToSingle(xmlElement.Attribute("y").Value);
			this.w = Converter.ToSingle(xmlElement.Attribute("w").Value);
			this.h = Converter.ToSingle(xmlElement.Attribute("h").Value);
			this.r = Converter.ToSingle(xmlElement.Attribute("r").Value);
		}

		/// <summary>
		/// Gets the bounding rectangle.
		/// </summary>
		public Rect Bounds
		{
			get { return new Rect(x, y, w, h); }
		}

		/// <summary>
		/// Gets or sets the radius of the corners.
		/// </summary>
		public double Radius
		{
			get { return r; }
			set { r = value; }
		}

		internal override string XmlName
		{
			get { return TAG_NAME; }
		}
	}
}
