using System;
using System.Collections;
using System.Reflection;
using System.Xml;
using System.Windows;
using System.Windows.Media;
using System.Windows.Ink;
using PathDescriptorEntry = IxvoTran.Svg.PathDecriptorData;

namespace IxvoTran.Svg
{
    /// <summary>
    /// Wraps an SVG polyline element.
    /// </summary>
    public class SvgPolyline : SvgElement
    {
        /// <summary>
        /// Kept so Clone can rebuild the polyline by reparsing the same XML.
        /// </summary>
        private XmlElement xmlElement;

        /// <summary>
        /// Creates an instance of the <font color="#0000FF">SvgPolyline</font>
        /// class.
        /// </summary>
        public SvgPolyline() { }

        /// <summary>
        /// Creates an instance of the <font color="#0000FF">SvgPolyline</font>
        /// class.
        /// </summary>
        /// <param name="parent"></param>
        public SvgPolyline(Svg parent) : base(parent) { }

        /// <summary>
        /// Loads one polyline SVG element.
        /// </summary>
        /// <param name="xmlElement">XML element that is going to be
        /// loaded.
        /// </param>
        public override bool LoadFromXml(XmlElement xmlElement)
        {
            this.xmlElement = xmlElement;

            Path = CreatePathGeometry(xmlElement.GetAttribute("points"));

            base.LoadFromXml(xmlElement);

            return true;
        }

        /// <summary>
        /// Creates path geometry for the svgPolyline.
        /// </summary>
        /// <returns>Returns PathGeometry.</returns>
        private PathGeometry CreatePathGeometry(string itemPoints)
        {
            PathGeometry result = new PathGeometry();

            itemPoints = PathParser.Normalize(itemPoints);
            // Split on commas only, with values paired as x,y.
            string[] keyItems = itemPoints.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);


            // An odd trailing value is dropped: five values give two points.
            int nElements = (int)(Math.Floor(keyItems.Length / 2.0));

            Point[] points = new Point[nElements];

            int j = 0;
            for (int i = 0; i < nElements; i++)
            {
                keyItems[j].Trim();
                double valueX = SvgHelper.GetDouble(keyItems[j]);
                double valueY = SvgHelper.GetDouble(keyItems[j + 1]);


                points[i] = new Point(valueX, valueY);

                PathDescriptor.Add(new PathDescriptorEntry(points[i], (byte)PathPointType.Line));

                j += 2;
            }

            // An empty points attribute leaves the geometry empty.
            if (points.Length == 0)
                return result;

            PathGeometry geometry = new PathGeometry();
            PathFigure figure = new PathFigure();
            // Unlike the polygon, a single point still yields a figure, and the first point is not
            // recorded again at the end.
            figure.StartPoint = points[0];

            for (int i = 1; i < points.Length; i++)
            {
                figure.Segments.Add(new LineSegment(points[i], true));
            }

            geometry.Figures.Add(figure);
            result.AddGeometry(geometry);

            return result;
        }


        /// <summary>
        /// Returns the clone of the <font color="#0000FF">SvgPolyline</font>
        /// object.
        /// </summary>
        /// <param name="attributes">Filtered list of the attributes that need to be
        /// referenced to another object</param>
        public override SvgElement Clone(Hashtable attributes)
        {
            // Reparses the stored element, so later property changes are not carried over.
            SvgPolyline result = new SvgPolyline(this.Parent);
            result.CloneAttributes = attributes;
            result.LoadFromXml(xmlElement);

            return result;
        }

        /// <summary>
        /// Creates a new instance of <font color="#0000FF">SvgPolyline</font> class
        /// with the same element attribute values as the current instance.
        /// </summary>
        /// <returns>This method returns a copy
        /// of the current instance.</returns>
        public override SvgElement Copy()
        {
            SvgPolyline result = new SvgPolyline();

            // Needs a setter on every public property. The path is then cloned so the copy does
            // not share it.
            foreach (PropertyInfo info in this.GetType().GetProperties())
                info.SetValue(result, info.GetValue(this, null), null);

            result.Path = Path.Clone();
            result.xmlElement = xmlElement;

            return result;
        }
    }
}
