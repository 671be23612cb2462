using System.Collections;
using System.Reflection;
using System.Xml;
using System.Windows;
using System.Windows.Media;
using System.Windows.Ink;

namespace IxvoTran.Svg
{
    /// <summary>
    /// Wraps an SVG circle element.
    /// </summary>
    public class SvgCircle : SvgElement
    {
        /// <summary>
        /// Kept so Clone can rebuild the circle by reparsing the same XML.
        /// </summary>
        private XmlElement xmlElement;

        private double cx;
        private double cy;
        private double r;

        /// <summary>
        /// Creates an instance of the <font color="#0000FF">SvgCircle</font>
        /// class.
        /// </summary>
        public SvgCircle() { }

        /// <summary>
        /// Creates an instance of the <font color="#0000FF">SvgCircle</font>
        /// class.
        /// </summary>
        /// <param name="parent"></param>
        public SvgCircle(Svg parent) : base(parent) { }

        /// <summary>
        /// Loads one circle SVG element.
        /// </summary>
        /// <param name="xmlElement">XML element that is going to be
        /// loaded
        /// </param>
        public override bool LoadFromXml(XmlElement xmlElement)
        {
            this.xmlElement = xmlElement;
            
            cx = SvgHelper.GetDouble(xmlElement.GetAttribute("cx"));
            cy = SvgHelper.GetDouble(xmlElement.GetAttribute("cy"));
            r = SvgHelper.GetDouble(xmlElement.GetAttribute("r"));

            // Geometry is built from cx, cy and r alone. Unlike line and polygon, no
            // PathDescriptor entries are recorded.
            Path = CreatePathGeometry();

            // Load the graphics settings
            base.LoadFromXml(xmlElement);

            return true;
        }

        /// <summary>
        /// Creates path geometry for the svgCircle.
        /// </summary>
        /// <returns>Returns System.Windows.Media.PathGeometry.</returns>
        private PathGeometry CreatePathGeometry()
        {
            PathGeometry result = new PathGeometry();

            // Bounding square from centre and radius: cx=50, cy=40, r=10 gives Rect(40, 30, 20,
            // 20). A negative r gives a negative size, which the Rect constructor rejects with an
            // exception.
            Rect rect = new Rect(cx - r, cy - r, r * 2, r * 2);

            result.AddGeometry(new EllipseGeometry(rect));

            return result;
        }


        /// <summary>
        /// Returns the clone of the <font color="#0000FF">SvgCircle</font>
        /// object.
        /// </summary>
        /// <param name="attributes">Filtered list of the attributes that need to be
        /// referenced to another object</param>
        public override SvgElement Clone(Hashtable attributes)
        {
            // Reparses the stored element, so changes made through CX, CY or R after loading are
            // not carried over.
            SvgCircle svgCircle = new SvgCircle(this.Parent);
            svgCircle.CloneAttributes = attributes;
            svgCircle.LoadFromXml(this.xmlElement);

            return svgCircle;
        }

        /// <summary>
        /// Creates a new instance of <font color="#0000FF">svgCircle</font> class
        /// with the same element attribute values as the current instance.
        /// </summary>
        /// <returns>This method returns a copy
        /// of the current instance.</returns>
        public override SvgElement Copy()
        {
            SvgCircle result = new SvgCircle();

            // Needs a setter on every public property. The path is then cloned so the copy does
            // not share it.
            foreach (PropertyInfo info in this.GetType().GetProperties())
                info.SetValue(result, info.GetValue(this, null), null);

            result.Path = Path.Clone();
            result.xmlElement = this.xmlElement;

            return result;
        }

        /// <summary>
        /// Gets or sets cx parameter of a svg circle.
        /// </summary>
        public double CX
        {
            // Setting CX, CY or R only stores the value; Path is not rebuilt.
            get
            { return cx; }
            set
            { cx = value; }
        }

        /// <summary>
        /// Gets or sets cy parameter of a svg circle.
        /// </summary>
        public double CY
        {
            get
            { return cy; }
            set
            { cy = value; }
        }
        
        /// <summary>
        /// Gets or sets r parameter of a svg circle.
        /// </summary>
        public double R
        {
            get
            { return r; }
            set
            { r = value; }
        }
    }
}
