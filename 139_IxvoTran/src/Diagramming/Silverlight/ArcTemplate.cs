using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;

namespace IxvoTran.Diagramming.Silverlight
{
    /// <summary>
    /// Represents an arc with parameters given in
    /// percent of the shape rectangle size.
    /// </summary>
    public class ArcTemplate : ElementTemplate
    {
        /// <summary>
        /// Initializes a new instance of the ArcTemplate class.
        /// </summary>
        /// <param name="x">The X coordinate of the left top point of the
        /// rectangle that contains the arc.</param>
        /// <param name="y">The Y coordinate of the left top point of the
        /// rectangle that contains the arc.</param>
        /// <param name="w">The width of the rectangle that contains the arc.</param>
        /// <param name="h">The height of the rectangle that contains the arc.</param>
        /// <param name="a">The angle where the arc starts.</param>
        /// <param name="s">The sweep of the arc.</param>
        public ArcTemplate(double x, double y, double w, double h, double a, double s)
        {
            // All values are percentages of the shape's rectangle. The angles are in degrees, and
            // a sweep of 360 draws a full ellipse.
            this.x = x;
            this.y = y;
            this.w = w;
            this.h = h;
            this.startAngle = a;
            this.sweepAngle = s;
        }

        /// <summary>
        /// Initializes a new instance of the ArcTemplate class.
        /// </summary>
        /// <param name="x">The X coordinate of the left top point of the
        /// rectangle that contains the arc.</param>
        /// <param name="y">The Y coordinate of the left top point of the
        /// rectangle that contains the arc.</param>
        /// <param name="w">The width of the rectangle that contains the arc.</param>
        /// <param name="h">The height of the rectangle that contains the arc.</param>
        /// <param name="a">The angle where the arc starts.</param>
        /// <param name="s">The sweep of the arc.</param>
        /// <param name="color">The color of the outline of the arc.</param>
        /// <param name="width">The width of the outline of the arc.</param>
        public ArcTemplate(
            double x, double y, double w, double h, double a, double s,
            Color color, double width) : this(x, y, w, h, a, s)
        {
            // Assigned through the properties rather than the fields, so the cached pen is built.
            this.Color = color;
            this.Width = width;
        }

        #region Methods
        /// <summary>
        /// Creates an object that is a deep copy of the current template.
        /// </summary>
        public override object Clone()
        {
            // Colour and width go through the setters, so the copy builds its own pen.
            ArcTemplate arc =
                new ArcTemplate(x, y, w, h, startAngle, sweepAngle)
                {
                    Color = this.Color,
                    Width = this.Width
                };

            return arc;
        }

        internal override double[] InitData(Rect rc, double rotation)
        {
            // Five slots hold left, top, width and height in real units plus the rotated start
            // angle. The sweep is not stored because rotation leaves it unchanged.
            double[] data = new double[5];
            UpdateData(rc, data, rotation);
            return data;
        }

        // converts coordinates from percents to real
        internal override void UpdateData(Rect rc, double[] data, double rotation)
        {
            Point pt = new Point(x, y);
            double width = w, height = h;

            // After rotation the point is no longer the box's top-left corner. The shifts below
            // restore it, using the unswapped sizes. Only 90, 180 and 270 are handled; any other
            // angle gets no shift and no swap.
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

            // A quarter turn swaps the box's width and height.
            if (rotation == 90 || rotation == 270)
            {
                width = h;
                height = w;
            }

            // For example, a start of 0 with a rotation of 90 gives 90.
            double angle = startAngle + rotation;

            // Converts percent to real units. For example, x 10 in a rect at X 20 with width 200
            // gives 20 + 10 * 200 / 100 = 40.
            data[0] = rc.X + pt.X * rc.Width / 100d;
            data[1] = rc.Y + pt.Y * rc.Height / 100d;
            data[2] = width * rc.Width / 100;
            data[3] = height * rc.Height / 100;
            data[4] = angle;
        }

        internal override void SaveToXml(XElement xmlElement, XmlPersistContext context)
        {
            base.SaveToXml(xmlElement, context);

            xmlElement.SetAttributeValue("x", Converter.FromSingle(this.x));
            xmlElement.SetAttributeValue("y", Converter.FromSingle(this.y));
            xmlElement.SetAttributeValue("arc-width", Converter.FromSingle(this.w));
            xmlElement.SetAttributeValue("arc-height", Converter.FromSingle(this.h));
            xmlElement.SetAttributeValue("start", Converter.FromSingle(this.startAngle));
            xmlElement.SetAttributeValue("sweep", Converter.FromSingle(this.sweepAngle));
        }

        internal override void LoadFromXml(XElement xmlElement, XmlPersistContext context)
        {
            base.LoadFromXml(xmlElement, context);
            // Unlike colour and width, these attributes are required. If one is missing, Attribute
            // returns null and reading .Value throws a NullReferenceException.
            this.x = Converter.ToSingle(xmlElement.Attribute("x").Value);
            this.y = Converter.ToSingle(xmlElement.Attribute("y").Value);
            this.w = Converter.ToSingle(xmlElement.Attribute("arc-width").Value);
            this.h = Converter.ToSingle(xmlElement.Attribute("arc-height").Value);
            this.startAngle = Converter.ToSingle(xmlElement.Attribute("start").Value);
            this.sweepAngle = Converter.ToSingle(xmlElement.Attribute("sweep").Value);
        }

        internal override void UpdatePath(PathFigure path, double[] data)
        {
            // Relies on data from InitData or UpdateData computed for the current rect and
            // rotation.
            Utilities.AddArc(path, data[0], data[1], data[2], data[3], data[4], sweepAngle, false);
        }

        // adds the template to the end its path
        internal override void UpdatePath(PathFigure pf, Size size)
        {
            // Unrotated path: the percentages are scaled straight to the size.
            Rect rc = Utilities.TransformPercentToSize(new Rect(x, y, w, h), size);
            Utilities.AddArc(pf, rc, startAngle, sweepAngle, false);
        }

        internal override bool OutsideBounds()
        {
            // Tests the containing box, not the arc itself. A short arc inside an oversized box
            // still counts as outside; for example, CenteredCircle's y of -50 does.
            if (x < 0 || y < 0 || x + w > 100 || y + h > 100)
                return true;
            else return false;
        }


        #endregion Methods

        // checks if hit point belongs to an ellipse
        internal override bool HitTest(Point point, double[] data, double maxDist)
        {
            Rect rc = new Rect(data[0], data[1], data[2], data[3]);
            // Tests the whole ellipse interior regardless of sweep. maxDist is not used.
            return Utilities.PointInEllipse(point, rc);
        }

        internal override void CreatePath(PathFigure figure)
        {
            // Uses the raw percent bounds, without scaling to any size.
            Utilities.AddArc(figure, this.Bounds, this.StartAngle, this.SweepAngle, false);
        }

        #region Reflection
        internal override string XmlName
        {
            get { return "arc"; }
        }
        #endregion

        #region Properties
        internal override System.Windows.Point StartPoint 
        { 
            get 
            {
                return Utilities.ArcPoint(new Rect(this.x, this.y, this.w, this.h), this.startAngle); 
            } 
        }
        /// <summary>
        /// Gets a value indicating the bounds rectangle
        /// </summary>
        public Rect Bounds
        {
            get { return new Rect(x, y, w, h); }
        }
        /// <summary>
        /// Gets a value indicating the start angle
        /// </summary>
        public double StartAngle
        {
            get { return startAngle; }
        }
        /// <summary>
        /// Gets a value indicating the sweep angle
        /// </summary>
        public double SweepAngle
        {
            get { return sweepAngle; }
        }
        #endregion  Properties


        #region Fields
        private double x;
        private double y;
        private double w;
        private double h;
        private double startAngle;
        private double sweepAngle;
        #endregion      Fields  
    }
}
