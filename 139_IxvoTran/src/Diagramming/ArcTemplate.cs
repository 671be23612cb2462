namespace IxvoTran.Diagramming
{
	using System;
    using System.Xml.Linq;
    using System.Windows;
    using System.Windows.Media;
	
	/// <summary>
	/// Represents an ellipse or circle specified by a bounding rectangle, start
	/// angle and sweep angle.
	/// </summary>
	public class ArcTemplate : ElementTemplate
	{
		/// <summary>
		/// Initializes the ArcTemplate from its bounding rectangle and angles.
		/// </summary>
		/// <param name="x">Left position of the bounding rectangle.</param>
		/// <param name="y">Top position of the bounding rectangle.</param>
		/// <param name="w">Width of the bounding rectangle.</param>
		/// <param name="h">Height of the bounding rectangle.</param>
		/// <param name="a">Start angle.</param>
		/// <param name="s">Sweep angle.</param>
		public ArcTemplate(double x, double y, double w, double h, double a, double s)
		{
			this.x = x;
			this.y = y;
			this.w = w;
			this.h = h;
			this.a = a;
			this.s = s;
		}

		/// <summary>
		/// Initializes the ArcTemplate from its bounding rectangle, angles, color and pen width.
		/// </summary>
		/// <param name="x">Left position of the bounding rectangle.</param>
		/// <param name="y">Top position of the bounding rectangle.</param>
		/// <param name="w">Width of the bounding rectangle.</param>
		/// <param name="h">Height of the bounding rectangle.</param>
		/// <param name="a">Start angle.</param>
		/// <param name="s">Sweep angle.</param>
		/// <param name="color">Color of the element.</param>
		/// <param name="width">Pen width.</param>
		public ArcTemplate(double x, double y, double w, double h, double a, double s, Color color, double width)
			: this(x, y, w, h, a, s)
		{
			Color = color;
			Width = width;
		}

		/// <summary>
		/// Creates a copy of the ArcTemplate
		/// </summary>
		/// <returns>The copy of the ArcTemplate</returns>
		public override object Clone()
		{
			// Color and Width go through the setters, so the copy builds its own pen.
			return new ArcTemplate(x, y, w, h, a, s) { Color = Color, Width = Width };
		}

		internal override double[] InitData(Rect rc, double rotation)
		{
			// Five slots: left, top, width and height in item coordinates, then the start angle
			// turned by the rotation. The sweep is not stored here; UpdatePath reads it from s.
			double[] arrFrameD = new double[5];
			this.UpdateData(rc, arrFrameD, rotation);
			return arrFrameD;
		}

		internal override void UpdateData(Rect rc, double[] data, double rotation)
		{
            Point pt = new Point(x, y);
			double xx = w;
			double yy = h;

			// Rotating the stored top-left corner turns it into a different corner of the rotated
			// rectangle. The offsets below move it back to the new top-left. Only 90, 180 and 270
			// get an offset; any other angle only rotates the corner.
			pt = Utilities.GetRotatedPt(pt, rotation);

			if (rotation == 90)
			{
				pt.X -= h;
			}
			else if (rotation == 180)
			{
				pt.X -= w;
				pt.Y -= h;
			}
			else if (rotation == 270)
			{
				pt.Y -= w;
			}

			// A quarter turn swaps the width and height of the bounds.
			if (rotation == 90 || rotation == 270)
			{
				xx = h;
				yy = w;
			}

			// The start angle turns with the item, e.g. a start of 30 on an item rotated 90
			// becomes 120.
			double aa = a + rotation;

			// Converts percent to item coordinates, e.g. x 25 on an item at X 100 with width 200
			// gives 100 + 25 * 200 / 100 = 150.
			data[0] = rc.X + pt.X * rc.Width / 100;
			data[1] = rc.Y + pt.Y * rc.Height / 100;
			data[2] = xx * rc.Width / 100;
			data[3] = yy * rc.Height / 100;
			data[4] = aa;
		}

        internal override void SaveToXml(XElement xmlElement, XmlPersistContext context)
        {
            base.SaveToXml(xmlElement, context);

            xmlElement.SetAttributeValue("x",               Converter.FromSingle(this.x));
            xmlElement.SetAttributeValue("y",               Converter.FromSingle(this.y));
            xmlElement.SetAttributeValue("arc-width",		Converter.FromSingle(this.w));
            xmlElement.SetAttributeValue("arc-height",		Converter.FromSingle(this.h));
            xmlElement.SetAttributeValue("start",           Converter.FromSingle(this.a));
            xmlElement.SetAttributeValue("sweep",			Converter.FromSingle(this.s));
        }

        internal override void LoadFromXml(XElement xmlElement, XmlPersistContext context)
        {
            base.LoadFromXml(xmlElement, context);

            // Every arc attribute is required. If one is missing, Attribute returns null and
            // reading .Value throws NullReferenceException.
            this.x = Converter.ToSingle(xmlElement.Attribute("x").Value);
            this.y = Converter.ToSingle(xmlElement.Attribute("y").Value);
            this.w = Converter.ToSingle(xmlElement.Attribute("arc-width").Value);
			this.h = Converter.ToSingle(xmlElement.Attribute("arc-height").Value);
            this.a = Converter.ToSingle(xmlElement.Attribute("start").Value);
            this.s = Converter.ToSingle(xmlElement.Attribute("sweep").Value);
        }

        internal override void UpdatePath(PathFigure path, double[] data)
		{
			// Uses the rotated start angle from data[4] together with the unrotated sweep s.
			Utilities.AddArc(path, data[0], data[1], data[2], data[3], data[4], s, false);
		}

        internal override void UpdatePath(PathFigure pf, Size size)
        {
            // Scales the percent bounds to the size, then draws from the unrotated start angle a.
            Rect rc = Utilities.TransformPercentToSize(new Rect(x, y, w, h), size);
            Utilities.AddArc(pf, rc, a, s, false);
        }

        internal override bool OutsideBounds()
		{
			// Bounds are percents of the item, so any edge beyond 0..100 counts as outside, e.g. x
			// 90 with w 20 reaches 110.
			if (x < 0 || y < 0 || x + w > 100 || y + h > 100)
			    return true;
            return false;
		}

        /// <summary>
        /// Tests against the whole ellipse of the bounds. The start angle, the sweep and maxDist
        /// are not taken into account.
        /// </summary>
        internal override bool HitTest(Point point, double[] data, double maxDist)
        {
            Rect rc = new Rect(data[0], data[1], data[2], data[3]);
			return Utilities.PointInEllipse( point, rc);
        }

        internal override void CreatePath(PathFigure figure)
        {
            Utilities.AddArc(figure, this.Bounds, this.StartAngle, this.SweepAngle, false);
        }

        internal override string XmlName
        {
            get { return "arc"; }
        }

        internal override Point StartPoint
		{
			get
			{
                // The point lies on the ellipse of the unrotated percent bounds at the start angle
                // a.
                return Utilities.ArcPoint(new Rect(x, y, w, h), a);
			}
		}

        /// <summary>
        /// Gets a rect that specifies the bounds of the arc in percentage of the diagram item bounds.
        /// </summary>
        public Rect Bounds
        {
            get{ return new Rect( x, y, w, h ); }
        }

        /// <summary>
        /// Gets a double that specifies the start angle.
        /// </summary>
        public double StartAngle
        {
            get{ return this.a; }
        }

        /// <summary>
        /// Gets a double that specifies the sweep angle.
        /// </summary>
        public double SweepAngle
        {
            get{ return this.s; }
        }

        #region Private members

        double x;
        double y;
        double w;
        double h;
        double a;
        double s;

		internal bool IsFullEllipse
		{
			get
			{
                // Only bounds of exactly 0, 0, 100, 100 with a sweep of exactly 360 count. The
                // start angle is not checked, and a sweep of -360 does not match.
                return (x == 0 && y == 0 && w == 100 && h == 100 && s == 360);
			}
		}

        #endregion
    }
}
