/*
 * Defines a report item that strokes an ellipse inside its bounds with a configurable color, width
 * and dash style. The public constructor sets the defaults, and Run produces a fresh copy through
 * the copy constructor, ignoring the report it is given. SaveProperties writes only the properties
 * that Utilities2.ShouldSerializeProperty selects, and LoadProperties reads only those whose XML
 * elements are present. DrawCore builds a pen from the three settings and disposes it once the
 * ellipse is drawn.
 */
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml;
using System.Xml.Serialization;

using IxvoTran.Reporting;
using IxvoTran.Drawing;
using Pen = System.Drawing.Pen;

namespace IxvoTran.Reporting
{
    /// <summary>
    /// Represents a rectangular report item that draws an ellipse within the item's bounds.
    /// </summary>
    [ToolboxItemFilter("IxvoTran.Reporting.Design", ToolboxItemFilterType.Require)]
    [ToolboxItem(false)]
    [ToolboxBitmapAttribute(typeof(Ellipse), "Ellipse")]
    [Description("Renders an ellipse on the report.")]
    [Designer("IxvoTran.Reporting.Design.EllipseDesigner, IxvoTran.Reporting.Design")]
    public class Ellipse : ReportItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Ellipse"/> class.
        /// </summary>
        public Ellipse()
            : base()
        {
            color = SystemColors.WindowText;
            width = 0;
            dashStyle = DashStyle.Solid;
        }

        /// <summary>
        /// Copies the base item state and then the three outline settings, which is how Run
        /// duplicates an ellipse.
        /// </summary>
        internal Ellipse(Ellipse copy) : base(copy)
        {
            color = copy.Color;
            width = copy.Width;
            dashStyle = copy.DashStyle;
        }

        internal override void SaveProperties(System.Xml.XmlElement xe, XmlSerializationContext context)
        {
            base.SaveProperties(xe, context);
            // Each property is written only when ShouldSerializeProperty approves it, so values it
            // does not select are left out of the XML.
            if (Utilities2.ShouldSerializeProperty(this, StringTable.GetString(15781)))
            {
                context.WriteColor(Color, StringTable.GetString(15769), xe);
            }
            if (Utilities2.ShouldSerializeProperty(this, StringTable.GetString(15462)))
            {
                context.WriteEnum(DashStyle, StringTable.GetString(15440), xe);
            }
            if (Utilities2.ShouldSerializeProperty(this, StringTable.GetString(15434)))
            {
                context.WriteFloat(Width, StringTable.GetString(15378), xe);
            }
        }

        internal override void LoadProperties(XmlElement xe, XmlSerializationContext context)
        {
            // A property whose element is absent keeps its current value, which is the constructor
            // default for a new item.
            base.LoadProperties(xe, context);
            if (Utilities2.SelectSingleElement(xe, StringTable.GetString(15365)) != null)
            {
                Color = context.ReadColor(StringTable.GetString(15365), xe);
            }
            if (Utilities2.SelectSingleElement(xe, StringTable.GetString(15568)) != null)
            {
                DashStyle = (DashStyle)context.ReadEnum(StringTable.GetString(15568), xe);
            }
            if (Utilities2.SelectSingleElement(xe, StringTable.GetString(14610)) != null)
            {
                Width = context.ReadFloat(StringTable.GetString(14610), xe);
            }
        }

        internal override void DrawCore(IGraphics g, RectangleF bounds, DrawContext context)
        {
            using (Pen p = Utilities.NewPen(color, width, g))
            {
                // The dash style is applied after the pen is created, and the using block disposes
                // the pen after DrawEllipse returns.
                p.DashStyle = dashStyle;
                g.DrawEllipse(p, bounds);
            }
        }

        /// <summary>
        /// Returns a copy of this item rather than this instance; ownerRoot is not used.
        /// </summary>
        internal override ReportItem Run(Report ownerRoot)
        {
            return new Ellipse(this);
        }

        /// <summary>
        /// Gets or sets the color of the ellipse outline.
        /// </summary>
        [Category("Appearance")]
        [Description("The color of the ellipse outline.")]
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        /// <summary>
        /// SystemColors.WindowText is not a compile-time constant, so the default color is
        /// expressed through this ShouldSerialize/Reset pair, which component-model reflection
        /// finds by name, instead of a DefaultValue attribute.
        /// </summary>
        private bool ShouldSerializeColor()
        {
            return color != SystemColors.WindowText;
        }

        private void ResetColor()
        {
            Color = SystemColors.WindowText;
        }

        /// <summary>
        /// Gets or sets the width of the ellipse outline.
        /// </summary>
        [Category("Appearance")]
        [Description("The width of the ellipse outline.")]
        [DefaultValue(0f)]
        public float Width
        {
            get { return width; }
            set { width = value; }
        }

        /// <summary>
        /// Gets or sets the dash style of the ellipse outline.
        /// </summary>
        [Category("Appearance")]
        [Description("The dash style of the ellipse outline.")]
        [DefaultValue(typeof(DashStyle), "Solid")]
        [Editor("IxvoTran.Reporting.Design.DashStyleEditor, IxvoTran.Reporting.Design", typeof(UITypeEditor))]
        public DashStyle DashStyle
        {
            get { return dashStyle; }
            set { dashStyle = value; }
        }

        private Color color;
        private float width;
        private System.Drawing.Drawing2D.DashStyle dashStyle;

	}
}
