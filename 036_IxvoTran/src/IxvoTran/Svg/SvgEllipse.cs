using System.Collections;
using System.Reflection;
using System.Xml;
using System.Windows;
using System.Windows.Media;
using System.Windows.Ink;

namespace IxvoTran.Svg
{
    /// <summary>
    /// Wraps an SVG ellipses element.
    /// </summary>
    public class SvgEllipse : SvgElement
    {
        /// <summary>
        /// Kept so Clone can rebuild the ellipse by reparsing the same XML.
        /// </summary>
        private XmlElement xmlElement;

        private double cx;
        private double cy;
        private double rx;
        private double ry;

        /// <summary>
        /// Creates an instance of the <font color="#0000FF">SvgEllipse</font>
        /// class.
        /// </summary>
        public SvgEllipse() { }

        /// <summary>
        /// Creates an instance of the <font color="#0000FF">SvgEllipse</font>
        /// class.
        /// </summary>
        /// <param name="parent">The SVG model where this ellipse resides.</param>
        public SvgEllipse(Svg parent) : base(parent) { }

        /// <summary>
        /// Loads one ellipses SVG element.
        /// </summary>
        /// <param name="xmlElement">XML element that is going to be
        /// loaded.
        /// </param>
        public override bool LoadFromXml(XmlElement xmlElement)
        {
            this.xmlElement = xmlElement;

            cx = SvgHelper.GetDouble(xmlElement.GetAttribute("cx"));
            cy = SvgHelper.GetDouble(xmlElement.GetAttribute("cy"));
            rx = SvgHelper.GetDouble(xmlElement.GetAttribute("rx"));
            ry = SvgHelper.GetDouble(xmlElement.GetAttribute("ry"));

            // No PathDescriptor entries are recorded for an ellipse; only the geometry is built.
            Path = CreatePathGeometry();

            base.LoadFromXml(xmlElement);

            return true;
        }

        /// <summary>
        /// Creates path geometry for the svgEllipse.
        /// </summary>
        /// <returns>Returns Media.PathGeometry.</returns>
        private PathGeometry CreatePathGeometry()
        {
            PathGeometry result = new PathGeometry();

            // Bounding box from centre and radii: cx=50, cy=40, rx=20, ry=10 gives Rect(30, 30,
            // 40, 20). A negative radius gives a negative size, which the Rect constructor rejects
            // with an exception. Unlike the rectangle, a missing ry is not taken from rx.
            Rect rect = new Rect(cx - rx, cy - ry, rx * 2, ry * 2);

            result.AddGeometry(new EllipseGeometry(rect));

            return result;
        }


        /// <summary>
        /// Returns the clone of the <font color="#0000FF">SvgEllipse</font>
        /// object.
        /// </summary>
        /// <param name="attributes">Filtered list of the attributes that need to be
        /// referenced to another object</param>
        public override SvgElement Clone(Hashtable attributes)
        {
            // Reparses the stored element, so changes made through CX, CY, RX or RY after loading
            // are not carried over.
            SvgEllipse result = new SvgEllipse(this.Parent);
            result.CloneAttributes = attributes;

            if (xmlElement != null)
                result.LoadFromXml(xmlElement);
            else
            {
                result.cx = cx;
                result.cy = cy;
                result.rx = rx;
                result.ry = ry;
                result.Path = result.CreatePathGeometry();
            }

            return result;
        }

        /// <summary>
        /// Creates a new instance of <font color="#0000FF">SvgEllipse</font> class
        /// with the same element attribute values as the current instance.
        /// </summary>
        /// <returns>This method returns a copy
        /// of the current instance.</returns>
        public override SvgElement Copy()
        {
            SvgEllipse result = new SvgEllipse();

            // Needs a setter on every public property. The path is then cloned so the copy does
            // not share it.
            foreach (PropertyInfo info in this.GetType().GetProperties())
                info.SetValue(result, info.GetValue(this, null), null);

            result.Path = Path.Clone();
            result.xmlElement = xmlElement;

            return result;
        }


        /// <summary>
        /// Gets or sets cx parameter of a svg ellipse.
        /// </summary>
        public double CX
        {
            // Setting CX, CY, RX or RY only stores the value; Path is not rebuilt.
            get
            { return cx; }
            set
            { cx = value; }
        }

        /// <summary>
        /// Gets or sets cy parameter of a svg ellipse.
        /// </summary>
        public double CY
        {
            get
            { return cy; }
            set
            { cy = value; }
        }

        /// <summary>
        /// Gets or sets rx parameter of a svg ellipse.
        /// </summary>
        public double RX
        {
            get
            { return rx; }
            set
            { rx = value; }
        }

        /// <summary>
        /// Gets or sets ry parameter of a svg ellipse.
        /// </summary>
        public double RY
        {
            get
            { return ry; }
            set
            { ry = value; }
        }
    }
}
