namespace IxvoTran.Diagramming
{
    using System;
    using System.Xml.Linq;
    using System.Windows;
    using System.Windows.Media;

	/// <summary>
    /// Base class for all element templates.
	/// </summary>
    public abstract class ElementTemplate
	{
		#region Common element template attributes

		private Color color;
		/// <summary>
		/// Gets or sets the color of the element.
		/// </summary>
		public Color Color
		{
			get
			{
				return color;
			}
			set
			{
				// The property goes through UpdatePen so the cached pen matches the new color.
				// Assigning the field directly leaves the old pen in place.
				this.color = value;
				UpdatePen();
			}
		}

		/// <summary>
		/// -1 means no width is set. GetElementPen then takes the thickness from the enclosing
		/// item's pen, and LoadFromXml restores -1 when the attribute is missing.
		/// </summary>
		private double width = -1;
		/// <summary>
		/// Gets or sets the line width of the element.
		/// </summary>
		public double Width
		{
			get
			{
				return width;
			}
			set
			{
				this.width = value;
				UpdatePen();
			}
		}

		private Pen pen;
		internal void UpdatePen()
		{
			// A fully transparent color leaves no pen at all instead of an invisible one.
			if (color.A == 0)
				pen = null;
			else
			{
				SolidColorBrush brush = new SolidColorBrush(color);
				pen = new Pen(brush, width);
			}
		}

		#endregion

		#region Abstract interface

		/// <summary>
		/// Creates a copy of the ElementTemplate
		/// </summary>
		/// <returns>The copy of the ElementTemplate</returns>
		public abstract object Clone();

		/// <summary>
		/// Called to calculate path-specific attributes. This method is called once,
		/// in the <see cref="DiagramItem.ApplyTemplate">ApplyTemplate</see> method of the diagram item.
		/// </summary>
		/// <param name="rc">The bounds of the diagram item.</param>
		/// <param name="rotation">Rotation angle of the diagram item.</param>
		/// <returns>An array of attribute values.</returns>
		internal abstract double[] InitData(Rect rc, double rotation);

		/// <summary>
		/// Called when an attribute that affects path geometry has changed. This
		/// method is called before <see cref="UpdatePath">UpdatePath</see>.
		/// </summary>
		/// <param name="rc">The bounds of the diagram item.</param>
		/// <param name="data">Previously calculated attribute values.</param>
		/// <param name="rotation">Rotation angle of the diagram item, under which the ElementTemplate has been applied.</param>
		internal abstract void UpdateData(Rect rc, double[] data, double rotation);

		/// <summary>
		/// Called to calculate the path geometry. This method is called before
		/// the path is rendered, after the attributes have been initialized.
		/// </summary>
		/// <param name="path">The path to adapt according to the element definition.</param>
		/// <param name="data">Attribute values to use in the construction of the path.</param>
		internal abstract void UpdatePath(PathFigure path, double[] data);

		internal abstract void UpdatePath(PathFigure pf, Size size);

		/// <summary>
		/// Verifies that the current element is not entirely located outside of the path bounds.
		/// </summary>
		/// <returns>True if the element exceeds the bounds, False otherwise.</returns>
		internal abstract bool OutsideBounds();

		/// <summary>
		/// Determines whether a specified point is inside the current element shape.
		/// </summary>
		/// <param name="point">Point to test.</param>
		/// <param name="data">Previously calculated attribute values.</param>
		/// <param name="maxDist">Maximal distance from the element geometry for the point to be considered inside.</param>
		/// <returns>True if the point is inside the element, False otherwise.</returns>
		internal abstract bool HitTest(Point point, double[] data, double maxDist);

		internal abstract void CreatePath(PathFigure figure);

		/// <summary>
		/// Gets the starting point of the path element.
		/// </summary>
		internal abstract Point StartPoint { get; }

		/// <summary>
		/// Gets the name of the xml node used for persisting this template element.
		/// </summary>
		internal abstract string XmlName { get; }

		#endregion

		/// <summary>
		/// Initializes the ElementTemplate
		/// </summary>
		protected ElementTemplate()
		{
		}

        internal virtual void CreatePath(PathFigure figure, double w, double h, GraphicsUnit unit) {}

        /// <summary>
        /// Gets the pen of the element, based on the pen of the enclosing item.
        /// </summary>
        internal Pen GetElementPen(Pen pen)
        {
            // With alpha 0 and width -1 the item's own pen object is returned as it is, not a
            // copy.
            if (color.A == 0 && width == -1)
                return pen;

            Pen q = new Pen();
            // Color and width fall back separately. A set width with an empty color keeps the
            // item's brush, and a set color with width -1 keeps the item's thickness.
            q.Brush = color == Utilities.EmptyColor ? pen.Brush : new SolidColorBrush(color);
            q.Thickness = width == -1 ? pen.Thickness : width;
            return q;
        }

		/// <summary>
		/// Determines whether the element template overrides its enclosing diagram item pen.
		/// </summary>
        internal bool DefinesPen
        {
			get
			{
				// Both a non-empty color and a width above zero are needed, so width -1 or 0 never
				// counts as defining a pen.
				return (this.color != Utilities.EmptyColor && this.width > 0);
			}
        }
        
		/// <summary>
		/// StartPoint is given in percent of the item bounds and is mapped onto the given size
		/// here.
		/// </summary>
		internal virtual Point GetStartPoint(Size size)
		{
			return Utilities.RectPtFromPercent(StartPoint, size);
		}

        #region Persistence

        /// <summary>
        /// Saves the element template to an Xml element.
        /// </summary>
        /// <param name="xmlElement">The element to save to.</param>
        /// <param name="context">Contains various info required by the persistence process.</param>
        internal virtual void SaveToXml(XElement xmlElement, XmlPersistContext context)
        {
            // Color is written only when it is set, and LoadFromXml reads a missing color back as
            // Utilities.EmptyColor. Width is always written, so an unset width goes out as -1 and
            // comes back as -1.
            if (this.color != Utilities.EmptyColor)
                xmlElement.SetAttributeValue("color", Converter.FromColor(this.color));

            xmlElement.SetAttributeValue( "width",      Converter.FromSingle(this.width));
        }

        /// <summary>
        /// Loads the element template from an Xml element.
        /// </summary>
        /// <param name="xmlElement">The element to load from.</param>
        /// <param name="context">Contains various info required by the persistence process.</param>
        internal virtual void LoadFromXml(XElement xmlElement, XmlPersistContext context)
        {
            XAttribute attr = xmlElement.Attribute("color");
            
            if (attr != null)
                this.color = Converter.ToColor(attr.Value);
            else
                this.color = Utilities.EmptyColor;

            attr = xmlElement.Attribute("width");
            // A missing width restores the -1 unset marker. Like color, it is stored straight into
            // the field without calling UpdatePen.
            this.width = (attr != null) ? Converter.ToSingle(attr.Value) : -1;
        }

        #endregion

        #region Xml parsing statics

        /// <summary>
        /// Turns a persisted element name into a template whose values are all zero, ready for
        /// LoadFromXml to fill in. Each name has to equal that class's XmlName, e.g. "arc" for
        /// ArcTemplate. Any other name returns null.
        /// </summary>
        internal static ElementTemplate FromXmlName( string xmlName )
	    {
		    switch ( xmlName )
		    {
			    case "bezier":		    return new BezierTemplate(0, 0, 0, 0, 0, 0, 0, 0);
                case "line":			return new LineTemplate(0, 0, 0, 0);
			    case "arc":				return new ArcTemplate(0,0,0,0,0,0);
			    case "round-rectangle": return new RoundRectangleTemplate();
		    }

            return null;
	    }

        #endregion
    }
}
