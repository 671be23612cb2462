using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;

namespace IxvoTran.Diagramming.Silverlight
{
    /// <summary>
    /// Represents a starting element for a shape outline.
    /// </summary>
    public abstract class ElementTemplate
    {
        #region Methods

        /// <summary>
        /// Creates an object that is a deep copy of the current template.
        /// </summary>
        public abstract object Clone();

        // initializes runtime data for the template
        internal abstract double[] InitData(Rect rc, double rotation);

        // updates runtime data for the template
        internal abstract void UpdateData(Rect rc, double[] data, double rotation);

        internal virtual void CreatePath(PathFigure figure, double w, double h)
        {
            // override in derived classes
        }

        // adds the template to the end of a shape outline
        internal abstract void UpdatePath(PathFigure path, double[] data);

        // adds the template to the end of a shape outline
        internal abstract void UpdatePath(PathFigure pf, Size size);

        // determines whether some point of the template is outside the bound rectangle
        internal abstract bool OutsideBounds();

        // determines whether a point belongs to the template
        internal abstract bool HitTest(Point point, double[] data, double maxDist);

        // defines the name of the XML element
        internal abstract string XmlName { get; }

        // defines the starting point for the template
        internal abstract Point StartPoint { get; }

        internal abstract void CreatePath(PathFigure figure);
        #endregion

        #region Methods
        /// <summary>
        /// Creates a pen for drawing the outline of the shape element.
        /// </summary>
        /// <returns>A pen that is a combination of the Pen for the shape, and any color and width provided for the template.</returns>
        /// <param name="pen">The pen of the shape.</param>
        internal Pen GetElementPen(Pen pen)
        {
            // A width of -1 means unset and alpha 0 means no colour, so the shape's own pen is
            // returned unchanged. Otherwise a new pen takes each unset part from the shape's pen.
            // For example, width 3 with no colour keeps the shape's brush at thickness 3.
            if (this.color.A == 0 && this.width == -1d) return pen;
            else return new Pen()
            {
                Brush = (this.color == Utilities.EmptyColor) ? pen.Brush : new SolidColorBrush(this.color),
                Thickness = (this.width == -1d) ? pen.Thickness : this.width
            };
        }
        #endregion Methods

        #region Properties
        /// <summary>
        /// Specifies whether both the color and width have been changed from their default values.
        /// </summary>
        internal bool DefinesPen
        {
            // True only when both are set. The default width of -1 fails the width > 0 test.
            get { return this.color != Utilities.EmptyColor && width > 0; }
        }

        /// <summary>
        /// Gets or sets the color in which the shape outline will be drawn.
        /// </summary>
        public System.Windows.Media.Color Color
        {
            get { return this.color; }
            set { this.color = value; this.UpdatePen(); }
        }

        /// <summary>
        /// Gets or sets the width of the line with 
        /// which the shape outline will be drawn. 
        /// </summary>
        public double Width
        {
            get { return this.width; }
            set { this.width = value; this.UpdatePen(); }
        }

        /// <summary>
        /// Rebuilt by the Color and Width setters. A colour with alpha 0 leaves no cached pen.
        /// </summary>
        internal void UpdatePen()
        {
            if (this.color.A == 0)
                this.pen = null;
            else
            {
                this.pen = new Pen(
                    new SolidColorBrush(this.color), this.width);
            }
        }
        #endregion

        /// <summary>
        /// Scales the percent-based StartPoint to a shape of the given size.
        /// </summary>
        internal virtual System.Windows.Point GetStartPoint(System.Windows.Size size)
        {
            return Utilities.RectPtFromPercent(StartPoint, size);
        }

        #region XML read/write
        internal virtual void SaveToXml(XElement xmlElement, XmlPersistContext context)
        {
            if (this.color != Utilities.EmptyColor)
                xmlElement.SetAttributeValue("color", Converter.FromColor(this.color));

            // Written even when unset, as -1, and LoadFromXml reads it back as the same marker.
            xmlElement.SetAttributeValue("width", Converter.FromSingle(this.width));
        }

        internal virtual void LoadFromXml(XElement xmlElement, XmlPersistContext context)
        {
            // color
            XAttribute xmlAttr = xmlElement.Attribute("color");
            // A missing attribute resets the colour to EmptyColor, so a reused template does not
            // keep an old colour.
            if (xmlAttr != null)
                this.color = Converter.ToColor(xmlAttr.Value);
            else
                this.color = Utilities.EmptyColor;

            // dash style
            xmlAttr = xmlElement.Attribute("dash-style");

            // width
            xmlAttr = xmlElement.Attribute("width");
            // Fields are assigned directly here, so UpdatePen does not run while loading.
            this.width = (xmlAttr != null) ? 
                Converter.ToSingle(xmlAttr.Value) : -1;
        }

        /// <summary>
        /// Returns an empty template whose values are filled in later by LoadFromXml. An
        /// unrecognised name returns null.
        /// </summary>
        internal static ElementTemplate FromXmlName(string xmlName)
        {
            switch (xmlName)
            {
                case "bezier": return new BezierTemplate(0, 0, 0, 0, 0, 0, 0, 0);
                case "line": return new LineTemplate(0, 0, 0, 0);
                case "arc": return new ArcTemplate(0, 0, 0, 0, 0, 0);
                case "round-rectangle": return new RoundRectangleTemplate();
            }

            return null;
        }
        #endregion

        private System.Windows.Media.Color color;
        private Pen pen;
        private double width = -1;
    }
}
