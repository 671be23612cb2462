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
    /// Wraps an SVG line element.
    /// </summary>
    public class SvgLine : SvgElement
    {
        /// <summary>
        /// Kept so Clone can rebuild the line by reparsing the same XML.
        /// </summary>
        private XmlElement xmlElement;

        private double x1;
        private double y1;
        private double x2;
        private double y2;

        /// <summary>
        /// Creates an instance of the <font color="#0000FF">SvgLine</font>
        /// class.
        /// </summary>
        public SvgLine() { }

        /// <summary>
        /// Creates an instance of the <font color="#0000FF">SvgLine</font>
        /// class.
        /// </summary>
        /// <param name="parent"></param>
        public SvgLine(Svg parent) : base(parent) { }

        /// <summary>
        /// Loads one line SVG element.
        /// </summary>
        /// <param name="xmlElement">XML element that is going to be
        /// loaded.
        /// </param>
        public override bool LoadFromXml(XmlElement xmlElement)
        {
            this.xmlElement = xmlElement;

            X1 = SvgHelper.GetDouble(xmlElement.GetAttribute("x1"));
            Y1 = SvgHelper.GetDouble(xmlElement.GetAttribute("y1"));
            X2 = SvgHelper.GetDouble(xmlElement.GetAttribute("x2"));
            Y2 = SvgHelper.GetDouble(xmlElement.GetAttribute("y2"));

            // Building the path appends two entries to PathDescriptor, so loading the same
            // instance twice leaves four.
            Path = CreatePathGeometry();

            base.LoadFromXml(xmlElement);

            return true;
        }

        /// <summary>
        /// Creates path geometry for the svgLine.
        /// </summary>
        /// <returns>Returns System.Windows.Media.PathGeometry.</returns>
        private PathGeometry CreatePathGeometry()
        {
            PathGeometry result = new PathGeometry();

            result.AddGeometry(new LineGeometry(new Point(X1, Y1), new Point(X2, Y2)));

            // The outline records the start point, then the end point, both as line points. No
            // closing point is added.
            PathDescriptor.Add(new PathDescriptorEntry(new Point(X1, Y1), (byte)PathPointType.Line));
            PathDescriptor.Add(new PathDescriptorEntry(new Point(X2, Y2), (byte)PathPointType.Line));

            return result;
        }


        /// <summary>
        /// Returns the clone of the <font color="#0000FF">SvgLine</font>
        /// object.
        /// </summary>
        /// <param name="attributes">Filtered list of the attributes that need to be
        /// referenced to another object</param>
        public override SvgElement Clone(Hashtable attributes)
        {
            // Reparses the stored element instead of copying fields, so property changes made
            // after loading are not carried over. LoadFromXml must have run first, or the stored
            // element is null.
            SvgLine result = new SvgLine(Parent);
            result.CloneAttributes = attributes;
            result.LoadFromXml(xmlElement);

            return result;
        }

        /// <summary>
        /// Creates a new instance of <font color="#0000FF">SvgLine</font> class
        /// with the same element attribute values as the current instance.
        /// </summary>
        /// <returns>This method returns a copy
        /// of the current instance.</returns>
        public override SvgElement Copy()
        {
            // Copies every public property through reflection onto an instance made with the
            // parameterless constructor, so each public property needs a setter or SetValue
            // throws. Path is then replaced with its own clone so the copy does not share the
            // geometry object.
            SvgLine result = new SvgLine();

            foreach (PropertyInfo info in this.GetType().GetProperties())
                info.SetValue(result, info.GetValue(this, null), null);

            result.Path = Path.Clone();
            result.xmlElement = xmlElement;

            return result;
        }

        /// <summary>
        /// Gets or sets x1 parameter of a line.
        /// </summary>
        public double X1
        {
            get
            { return x1; }
            set
            { x1 = value; }
        }

        /// <summary>
        /// Gets or sets y1 parameter of a line.
        /// </summary>
        public double Y1
        {
            get
            { return y1; }
            set
            { y1 = value; }
        }

        /// <summary>
        /// Gets or sets x2 parameter of a line.
        /// </summary>
        public double X2
        {
            get
            { return x2; }
            set
            { x2 = value; }
        }

        /// <summary>
        /// Gets or sets y2 parameter of a line.
        /// </summary>
        public double Y2
        {
            get
            { return y2; }
            set
            { y2 = value; }
        }
    }
}
