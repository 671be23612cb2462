using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml.Linq;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Provides serialization and deserialization capabilities
    /// to the <see cref="ShapeDecoration"/> class.
    /// </summary>
    public class ShapeDecoration
    {
        private ElementTemplate[] elements;
		private Brush brush;
        private FillRule rule;
        private Pen pen;

		private PathGeometry geometry;
		private Path path = null;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ShapeDecoration"/> class.
		/// </summary>
		public ShapeDecoration(ElementTemplate[] elements, Brush brush, FillRule rule, Pen pen)
		{
			this.elements = elements;
			this.brush = brush;
			this.rule = rule;
			this.pen = pen;
		}
        
        
		/// <summary>
		/// Builds a new Path on every call and keeps it and its geometry in fields, replacing any
		/// earlier ones. The figure is always filled and closed, so the last element joins back to
		/// the first start point.
		/// </summary>
		internal Path CreateDecorationGeometry(Transform transform)
		{
			PathFigure figure = new PathFigure();
			figure.IsFilled = true;
			figure.IsClosed = true;

			// With an empty elements array the figure keeps its default start point and gets no
			// segments.
			if (elements != null && elements.Length > 0)
				figure.StartPoint = elements[0].StartPoint;

			// Elements are appended in array order, so the outline follows the stored order.
			for (int i = 0; elements != null && i < elements.Length; i++)
			{
				ElementTemplate e = elements[i];
				e.CreatePath(figure);
			}
            
			geometry = 
                new PathGeometry() 
                { Transform = transform, FillRule = rule };
			geometry.Figures.Add(figure);
			
            path = new Path();
			path.Stroke = pen.Brush;
			path.StrokeThickness = pen.Thickness;
			// The pen's brush, thickness and dash offset are copied onto the path when it is
			// created. Later changes to the pen do not reach this path.
			path.StrokeDashOffset = pen.DashStyle.Offset;
			path.Fill = brush;
			path.Data = geometry;

			// When the pen has no dashes, StrokeDashArray is left unset and the outline is drawn
			// solid.
			if (pen.DashStyle.Dashes != null)
				path.StrokeDashArray = Utilities.Clone(pen.DashStyle.Dashes);
            
			return path;
		}

		/// <summary>
		/// Rebuilds only the geometry, using the same start point and element order as
		/// CreateDecorationGeometry. The returned geometry is not assigned to the stored path here.
		/// </summary>
		internal PathGeometry UpdateGeometry(Transform transform)
		{
			PathFigure figure = new PathFigure();
			figure.IsFilled = true;
			figure.IsClosed = true;

            geometry = new PathGeometry();
            
			for (int i = 0; elements != null && i < elements.Length; i++)
			{
				if (i == 0) 
					figure.StartPoint = elements[0].StartPoint;
                
				ElementTemplate e = elements[i];
				e.CreatePath(figure);
			}
			
            geometry.Figures.Add(figure);
            geometry.Transform = transform;
            geometry.FillRule = rule;

			return geometry;
		}

        /// <summary>
		/// Restores the object from its serialized state.
		/// </summary>
		/// <param name="xmlElement">XML element that stores the state.</param>
        /// <param name="context">Context information used during deserialization.</param>
        public void LoadFromXml(XElement xmlElement, XmlPersistContext context)
        {
            // When there is no "decorations" child, elements becomes null.
            elements = LoadTemplateElements(xmlElement, "decorations", context);

            XElement xmlBrush = xmlElement.Element("brush");
            // Brush, pen and fill rule are read from the element passed in. SaveToXml writes them
            // under a "shape-decoration" child, so callers pass that child when loading.
            if (xmlBrush != null)
                brush = context.ReadBrushContent(xmlBrush);

            pen = context.ReadPen("pen", xmlElement);

            // The fill-mode attribute is optional. When it is absent, the current rule is kept.
            if (xmlElement.Attribute("fill-mode") != null)
                rule = (FillRule)Converter.ToEnum(typeof(FillRule),
                    Utilities.GetFillRuleFromFillMode(xmlElement.Attribute("fill-mode").Value));
        }

        /// <summary>
		/// Serializes the <see cref="ShapeDecoration">decoration</see> to an XML element.
		/// </summary>
        /// <param name="xmlElement">XML element into which to serialize.</param>
        /// <param name="context">Context information used during serialization.</param>
        public void SaveToXml(XElement xmlElement, XmlPersistContext context)
        {
            XElement xmlDecoration =  context.AddChildElement("shape-decoration", xmlElement);
            
            SaveTemplateElements(elements, xmlDecoration, "decorations", context);
            
		    // The brush element is always written, even when brush is null, in which case it stays
		    // empty.
		    XElement xmlBrush = context.AddChildElement("brush", xmlDecoration);
		    if (brush != null)
			    context.WriteBrushContent(xmlBrush, brush, -1);
			
		    context.WritePen(pen, "pen", xmlDecoration, true);
            // Writes the fill rule in its fill-mode form, which LoadFromXml converts back with
            // GetFillRuleFromFillMode.
            context.WriteString(Utilities.GetFillModeDotNet(rule), "fill-mode", xmlDecoration);
        }
        
        private void SaveTemplateElements(ElementTemplate[] templates,
            XElement parentElement, string name, XmlPersistContext context)
        {
            // A null array writes no "decorations" element, and it loads back as null.
            if (templates == null)
                return;

            XElement xmlElts = context.AddChildElement(name, parentElement);
            foreach (ElementTemplate t in templates)
            {
                // Each template is written under its XmlName, which FromXmlName maps back to a
                // template when loading.
                XElement xmlElt = context.AddChildElement(t.XmlName, xmlElts);
                t.SaveToXml(xmlElt, context);
            }
        }
        
		private ElementTemplate[] LoadTemplateElements(
			XElement parentElement, string name, XmlPersistContext context)
		{
			if (parentElement == null)
				return null;
            
			XElement xmlElts = parentElement.Element(name);
            if (xmlElts == null)
                return null;
                
			List<ElementTemplate> list = new List<ElementTemplate>();
			foreach (XElement xmlElt in xmlElts.Elements())
			{
				ElementTemplate template =
					ElementTemplate.FromXmlName(xmlElt.Name.LocalName);
				// Names that FromXmlName does not recognise are skipped. The loaded array can
				// therefore be shorter than the saved one.
				if (template == null)
					continue;

				template.LoadFromXml(xmlElt, context);
				list.Add(template);
			}

			return list.ToArray();
		}

		/// <summary>
		/// Gets or sets the brush that the decorator uses to fill the decoration.
		/// </summary>
		public Brush Brush
		{
			get { return brush; }
			set { brush = value; }
		}

        /// <summary>
		/// Gets or sets whether the decoration geometry should be constructed using
        /// alternating or non-zero fill rule.
		/// </summary>
		public FillRule FillRule
		{
			get { return rule; }
			set { rule = value; }
		}

        /// <summary>
		/// Gets or sets the pen used to stroke the decorator's outline.
		/// </summary>
		public Pen Pen
		{
			get { return pen; }
			set { pen = value; }
		}
	}
}
