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
    /// Wraps an SVG polygons element.
    /// </summary>
    public class SvgPolygon : SvgElement
    {
        /// <summary>
        /// Kept so Clone can rebuild the polygon by reparsing the same XML.
        /// </summary>
        private XmlElement xmlElement;

        /// <summary>
        /// Creates an instance of the <font color="#0000FF">SvgPolygon</font>
        /// class.
        /// </summary>
        public SvgPolygon() { }

        /// <summary>
        /// Creates an instance of the <font color="#0000FF">SvgPolygon</font>
        /// class.
        /// </summary>
        /// <param name="parent"></param>
        public SvgPolygon(Svg parent) : base(parent) { }

        /// <summary>
        /// Loads one polygon SVG element.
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
        /// Creates path geometry for the svgPolygon.
        /// </summary>
        /// <returns>Returns PathGeometry.</returns>
        private PathGeometry CreatePathGeometry(string itemsPoints)
        {
            PathGeometry result = new PathGeometry();

            itemsPoints = PathParser.Normalize(itemsPoints);
            // Coordinates are split on commas only and taken in x,y pairs, and an odd trailing
            // value is dropped. "0,0,10,0,10,10" gives three points.
            string[] pointItems = itemsPoints.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string[] coordinateItems = new string[2];

            Point[] points = new Point[pointItems.Length / 2];

            for (int i = 0; i < pointItems.Length / 2; i++)
            {
                int coordinateIndex = i * 2;

                coordinateItems[0] = pointItems[coordinateIndex];
                coordinateItems[1] = pointItems[coordinateIndex + 1];

                Point point = new Point(Conversions.ParseSingle(coordinateItems[0]),
                    Conversions.ParseSingle(coordinateItems[1]));

                points[i] = point;

                PathDescriptor.Add(new PathDescriptorEntry(point, (byte)PathPointType.Line));
            }

            // The first point is recorded again to close the outline, so three points yield four
            // entries. It is recorded only when the points attribute holds at least two values.
            if (pointItems.Length > 1)
                PathDescriptor.Add(new PathDescriptorEntry(new Point((double)Conversions.ParseSingle(pointItems[0]),
                    (double)Conversions.ParseSingle(pointItems[1])), (byte)PathPointType.Line));

            // Fewer than three points leave the geometry empty, though their outline entries are
            // still recorded.
            if (points.Length > 2)
            {
                PathGeometry geometry = new PathGeometry();
                PathFigure figure = new PathFigure();
                figure.StartPoint = points[0];
                figure.IsClosed = true;

                for (int j = 1; j < points.Length; j++)
                {
                    figure.Segments.Add(new LineSegment(points[j], true));
                }

                geometry.Figures.Add(figure);
                result.AddGeometry(geometry);
            }

            return result;
        }


        /// <summary>
        /// Returns the clone of the <font color="#0000FF">SvgPolygon</font>
        /// object.
        /// </summary>
        /// <param name="attributes">Filtered list of the attributes that need to be
        /// referenced to another object</param>
        public override SvgElement Clone(Hashtable attributes)
        {
            // Reparses the stored element, so later property changes are not carried over.
            SvgPolygon result = new SvgPolygon(Parent);
            result.CloneAttributes = attributes;
            result.LoadFromXml(xmlElement);

            return result;
        }

        /// <summary>
        /// Creates a new instance of <font color="#0000FF">SvgPolygon</font> class
        /// with the same element attribute values as the current instance.
        /// </summary>
        /// <returns>This method returns a copy
        /// of the current instance.</returns>
        public override SvgElement Copy()
        {
            SvgPolygon result = new SvgPolygon();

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
