using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Ink;

namespace IxvoTran.Svg
{
    /// <summary>
    /// Wraps an SVG rect element.
    /// </summary>
    public class SvgRect : SvgElement
    {
        /// <summary>
        /// Kept so Clone can rebuild the rectangle by reparsing the same XML.
        /// </summary>
        private XmlElement xmlElement;

        private double x;
        private double y;
        private double width;
        private double height;
        private double rx;
        private double ry;

        /// <summary>
        /// Creates an instance of the <font color="#0000FF">SvgRect</font>
        /// class.
        /// </summary>
        public SvgRect() { }

        /// <summary>
        /// Creates an instance of the <font color="#0000FF">SvgRect</font>
        /// class.
        /// </summary>
        /// <param name="parent">The SVG model where this rectangle resides.</param>
        public SvgRect(Svg parent)
            : base(parent)
        {
        }

        /// <summary>
        /// Loads one rect SVG element.
        /// </summary>
        /// <param name="xmlElement">XML element that is going to be
        /// loaded.
        /// </param>
        public override bool LoadFromXml(XmlElement xmlElement)
        {
            this.xmlElement = xmlElement;

            this.X = SvgHelper.GetDouble(xmlElement.GetAttribute("x"));
            this.Y = SvgHelper.GetDouble(xmlElement.GetAttribute("y"));
            this.Width = SvgHelper.GetDouble(xmlElement.GetAttribute("width"));
            this.Height = SvgHelper.GetDouble(xmlElement.GetAttribute("height"));

            // Radius rules: a missing rx or ry takes the other's value, and both missing give 0.
            // For example rx="5" alone yields rx = ry = 5.
            double? rx = null;
            double? ry = null;

            if (xmlElement.HasAttribute("rx"))
                rx = SvgHelper.GetDouble(xmlElement.GetAttribute("rx"));
            if (xmlElement.HasAttribute("ry"))
                ry = SvgHelper.GetDouble(xmlElement.GetAttribute("ry"));

            if (!rx.HasValue)
                rx = ry;
            if (!ry.HasValue)
                ry = rx;
            if (!rx.HasValue && !ry.HasValue)
            {
                rx = 0;
                ry = 0;
            }

            this.rx = (double)rx;
            this.ry = (double)ry;

            // A zero radius on either axis forces the other to zero too, so rx=4 with ry=0 draws
            // square corners.
            if (this.rx == 0)
                this.ry = 0;
            if (this.ry == 0)
                this.rx = 0;

            // A percentage size is scaled only for a rectangle with no Container whose parent is
            // larger than 1. The '%' must not be the first character. The parsed value is
            // multiplied by the parent size, e.g. 0.5 with Parent.Width 200 gives 100.
            if (xmlElement.GetAttribute("width").IndexOf('%') > 0 &&
                this.Container == null &&
                Parent.Width > 1)
            {
                Width = Parent.Width * Width;
            }

            if (xmlElement.GetAttribute("height").IndexOf('%') > 0 &&
                this.Container == null &&
                Parent.Height > 1)
            {
                Height = Parent.Height * Height;
            }

            // Each radius is capped at half the side, e.g. width 10 with rx 8 gives rx 5. The cap
            // uses the size after the percentage scaling above.
            if (this.rx > Width / 2)
                this.rx = Width / 2;
            if (this.ry > Height / 2)
                this.ry = Height / 2;

            Path = CreatePathGeometry();

            base.LoadFromXml(xmlElement);

            return true;
        }

        /// <summary>
        /// Creates path geometry for the svgRect.
        /// </summary>
        /// <returns>Returns System.Windows.Media.PathGeometry.</returns>
        private PathGeometry CreatePathGeometry()
        {
            // Square corners use a plain RectangleGeometry, and this branch records no
            // PathDescriptor entries.
            if (RX == 0 && RY == 0)
            {
                PathGeometry result = new PathGeometry();

                Rect rect = new Rect(X, Y, Width, Height);

                result.AddGeometry(new RectangleGeometry(rect));

                return result;
            }

            // Builds a rounded outline, clockwise from the end of the top-left corner. It is four
            // straight edges joined by quarter arcs (rotation 0, large-arc 0, sweep 1). With x=0,
            // y=0, width 10, height 6, r=2 it runs: M 2,0 L 8,0 A to 10,2 L 10,4 A to 8,6 L 2,6 A
            // to 0,4 L 0,2 A to 2,0. Invariant culture keeps '.' as the decimal separator under
            // any thread culture.
            List<string> commands = new List<string>();
            commands.Add(String.Format(CultureInfo.InvariantCulture, " M {0},{1}", X + this.rx, Y));
            commands.Add(String.Format(CultureInfo.InvariantCulture, " L {0},{1}", X + Width - this.rx, Y));
            commands.Add(String.Format(CultureInfo.InvariantCulture, " A {0},{1} {2} {3} {4} {5} {6}", rx, ry, 0, 0, 1, X + Width, Y + ry));
            commands.Add(String.Format(CultureInfo.InvariantCulture, " L {0},{1}", X + Width, Y + Height - this.ry));
            commands.Add(String.Format(CultureInfo.InvariantCulture, " A {0},{1} {2} {3} {4} {5} {6}", rx, ry, 0, 0, 1, X + Width - this.rx, Y + Height));
            commands.Add(String.Format(CultureInfo.InvariantCulture, " L {0},{1}", X + this.rx, Y + Height));
            commands.Add(String.Format(CultureInfo.InvariantCulture, " A {0},{1} {2} {3} {4} {5} {6}", rx, ry, 0, 0, 1, X, Y + Height - this.ry));
            commands.Add(String.Format(CultureInfo.InvariantCulture, " L {0},{1}", X, Y + ry));
            commands.Add(String.Format(CultureInfo.InvariantCulture, " A {0},{1} {2} {3} {4} {5} {6}", rx, ry, 0, 0, 1, X + rx, Y + 0));

            PathParser geometry = new PathParser();
            return geometry.Parse(commands.ToArray(), this);
        }


        /// <summary>
        /// Returns the clone of the <font color="#0000FF">SvgRect</font>
        /// object.
        /// </summary>
        /// <param name="attributes">Filtered list of the attributes that need to be
        /// referenced to another object</param>
        public override SvgElement Clone(Hashtable attributes)
        {
            // Reparses the stored element, so later property changes are not carried over.
            // Requires a prior LoadFromXml.
            SvgRect svgRect = new SvgRect(this.Parent);
            svgRect.CloneAttributes = attributes;
            svgRect.LoadFromXml(this.xmlElement);

            return svgRect;
        }

        /// <summary>
        /// Creates a new instance of <font color="#0000FF">svgRect</font> class
        /// with the same element attribute values as the current instance.
        /// </summary>
        /// <returns>This method returns a copy
        /// of the current instance.</returns>
        public override SvgElement Copy()
        {
            // The reflection copy goes through the RX and RY setters, and each public property
            // needs a setter.
            SvgRect result = new SvgRect();

            foreach (PropertyInfo info in this.GetType().GetProperties())
                info.SetValue(result, info.GetValue(this, null), null);

            result.Path = Path.Clone();
            result.xmlElement = this.xmlElement;

            return result;
        }

        /// <summary>
        /// Gets or sets x parameter of a svg rectangle.
        /// </summary>
        public double X
        {
            get { return x; }
            set { x = value; }
        }

        /// <summary>
        /// Gets or sets y parameter of a svg rectangle.
        /// </summary>
        public double Y
        {
            get { return y; }
            set { y = value; }
        }

        /// <summary>
        /// Gets or sets width parameter of a svg rectangle.
        /// </summary>
        public double Width
        {
            get { return width; }
            set { width = value; }
        }

        /// <summary>
        /// Gets or sets height parameter of a svg rectangle.
        /// </summary>
        public double Height
        {
            get { return height; }
            set { height = value; }
        }

        /// <summary>
        /// Gets or sets rx parameter.
        /// </summary>
        public double RX
        {
            get { return rx; }
            set
            {
                // Zero is not stored as given: it falls back to ry. So with ry=3, setting RX to 0
                // leaves rx at 3. LoadFromXml writes the fields directly and bypasses this.
                if (value != 0)
                {
                    rx = value;
                }
                else
                {
                    if (ry != 0)
                    {
                        rx = ry;
                    }
                    else
                    {
                        rx = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets ry parameter.
        /// </summary>
        public double RY
        {
            get { return ry; }
            set
            {
                // Mirror of RX: setting 0 copies rx when rx is nonzero.
                if (value != 0)
                {
                    ry = value;
                }
                else
                {
                    if (rx != 0)
                    {
                        ry = rx;
                    }
                    else
                    {
                        ry = 0;
                    }
                }
            }
        }
    }
}
