/*
 * Draws a straight line between two stored points on a report, with its own color, width and dash
 * style. The two points are the real state. Location and Size are derived from their bounding box,
 * and the StartPoint and EndPoint setters copy that box into the base class so both views agree.
 * Moving or resizing through Location or Size shifts the points in turn. DrawCore stretches the
 * points from their own box into whatever bounds it is given, and SaveProperties and
 * LoadProperties carry the appearance and geometry values to and from XML.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

using System.Xml;

using IxvoTran.Drawing;


namespace IxvoTran.Reporting
{
    /// <summary>
    /// Represents a drawing element that renders a line, with optional custom style.
    /// </summary>
    [Description("Renders a line on the report.")]
    [ToolboxBitmap(typeof(Line), "Line")]
    [ToolboxItem(false)]
    [ToolboxItemFilter("IxvoTran.Reporting.Design", ToolboxItemFilterType.Require)]
	[System.ComponentModel.Designer("IxvoTran.Reporting.Design.LineDesigner, IxvoTran.Reporting.Design")]
	public class Line : ReportItem
	{
		/// <summary>
		/// Starts as a 10 by 10 diagonal running down and right from the base location, and sets
		/// the base size to match its box.
		/// </summary>
		public Line()
        {
            m_color = SystemColors.WindowText;
            m_width = 0;
            m_dashStyle = DashStyle.Solid;

            m_startPoint = base.Location;
            m_endPoint = new Location(base.Location.X + 10, base.Location.Y + 10);
            base.Size = new Dimension(
                System.Math.Abs(m_startPoint.X - m_endPoint.X), System.Math.Abs(m_startPoint.Y - m_endPoint.Y));
        }

        /// <summary>
        /// Copies every line setting, so the instance Run returns is separate from the design-time
        /// item.
        /// </summary>
        internal Line(Line copyFrom)
            : base(copyFrom)
        {
            m_color = copyFrom.Color;
            m_width = copyFrom.Width;
            m_dashStyle = copyFrom.DashStyle;

            m_startPoint = copyFrom.StartPoint;
            m_endPoint = copyFrom.EndPoint;
        }

        internal override void SaveProperties(XmlElement element, XmlSerializationContext context)
        {
            // Base properties are written first. Each line property follows only when it passes
            // the serialization check, so untouched defaults may be left out of the XML.
            base.SaveProperties(element, context);

            if (Utilities2.ShouldSerializeProperty(this, "Color"))
                context.WriteColor(Color, "Color", element);

            if (Utilities2.ShouldSerializeProperty(this, "Width"))
                context.WriteFloat(Width, "Width", element);

            if (Utilities2.ShouldSerializeProperty(this, "DashStyle"))
                context.WriteEnum(DashStyle, "DashStyle", element);

            if (Utilities2.ShouldSerializeProperty(this, "StartPoint"))
                context.WriteLocation(StartPoint, "StartPoint", element);

            if (Utilities2.ShouldSerializeProperty(this, "EndPoint"))
                context.WriteLocation(EndPoint, "EndPoint", element);
        }

        internal override void LoadProperties(XmlElement element, XmlSerializationContext context)
        {
            // A value missing from the element keeps what the constructor set. StartPoint is read
            // before EndPoint, and each of their setters recomputes the base location and size
            // from both points.
            base.LoadProperties(element, context);

            if (Utilities2.SelectSingleElement(element, "Color") != null)
                Color = context.ReadColor("Color", element);

            if (Utilities2.SelectSingleElement(element, "Width") != null)
                Width = context.ReadFloat("Width", element);

            if (Utilities2.SelectSingleElement(element, "DashStyle") != null)
                DashStyle = (DashStyle)context.ReadEnum("DashStyle", element);

            if (Utilities2.SelectSingleElement(element, "StartPoint") != null)
                StartPoint = context.ReadLocation("StartPoint", element);

            if (Utilities2.SelectSingleElement(element, "EndPoint") != null)
                EndPoint = context.ReadLocation("EndPoint", element);
        }

        internal override void DrawCore(IGraphics graphics, RectangleF bounds, DrawContext context)
		{
			// old is the line's own bounding box, and each point is mapped by its relative
			// position inside it onto bounds. Example: start (0,0), end (10,20) and bounds at
			// (100,100) sized 50 by 40 give start (100,100) and end (150,140). A zero width or
			// height, as in a vertical or horizontal line, puts that coordinate on the left or top
			// edge of bounds instead of dividing by zero.
			RectangleF old = new RectangleF(
				System.Math.Min(m_startPoint.X, m_endPoint.X), System.Math.Min(m_startPoint.Y, m_endPoint.Y),
				System.Math.Abs(m_startPoint.X - m_endPoint.X), System.Math.Abs(m_startPoint.Y - m_endPoint.Y));

			Location start = m_startPoint;
			start.X = bounds.X + (old.Width != 0 ? (start.X - old.X) / old.Width * bounds.Width : 0);
			start.Y = bounds.Y + (old.Height != 0 ? (start.Y - old.Y) / old.Height * bounds.Height : 0);

			Location end = m_endPoint;
			end.X = bounds.X + (old.Width != 0 ? (end.X - old.X) / old.Width * bounds.Width : 0);
			end.Y = bounds.Y + (old.Height != 0 ? (end.Y - old.Y) / old.Height * bounds.Height : 0);

            // The using block disposes the pen once the line is drawn.
            using (var pen = Utilities.NewPen(m_color, m_width, graphics))
            {
                pen.DashStyle = m_dashStyle;
			    graphics.DrawLine(pen, (PointF)start, (PointF)end);
            }
		}

        internal override ReportItem Run(Report report)
        {
            return new Line(this);
        }

        internal override LayoutNode CreateVisibleWrapper(LayoutNode prev)
        {
            // A hidden line produces no layout node.
            return !Visible ? null : new LineNode(this, prev);
        }

		/// <summary>
		/// Gets or sets the line color.
		/// </summary>
		[Description("The color of the line.")]
		[Category("Appearance")]
		public Color Color
		{
			get { return m_color; }
			set { m_color = value; }
		}

		/// <summary>
		/// Color has no DefaultValue attribute. This method and ResetColor follow the component
		/// model's ShouldSerialize and Reset naming pattern, so a designer can tell when the color
		/// has changed and can restore WindowText.
		/// </summary>
		private bool ShouldSerializeColor()
		{
			return m_color != SystemColors.WindowText;
		}

		private void ResetColor()
		{
			Color = SystemColors.WindowText;
		}

		/// <summary>
		/// Gets or sets the line width.
		/// </summary>
		[Description("The width of the line.")]
		[Category("Appearance")]
        [DefaultValue(0.0f)]
        public float Width
        {
            get { return m_width; }
            set { m_width = value; }
        }

        /// <summary>
        /// Gets or sets the dash style of the line.
        /// </summary>
        [Description("The dash style of the line.")]
        [Category("Appearance")]
        [Editor("IxvoTran.Reporting.Design.DashStyleEditor, IxvoTran.Reporting.Design",
            typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue(System.Drawing.Drawing2D.DashStyle.Solid)]
        public DashStyle DashStyle
        {
            get { return m_dashStyle; }
            set { m_dashStyle = value; }
        }

        /// <summary>
        /// Gets or sets the drawing element location in document units.
        /// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Location Location
		{
			get
			{
				// Derived from the points, not read from the base value: it is the top-left corner
				// of their bounding box.
				RectangleF rect = new RectangleF(
					System.Math.Min(m_startPoint.X, m_endPoint.X), System.Math.Min(m_startPoint.Y, m_endPoint.Y),
					System.Math.Abs(m_startPoint.X - m_endPoint.X), System.Math.Abs(m_startPoint.Y - m_endPoint.Y));

				return new Location(rect.X, rect.Y);
			}
			set
			{
				// The offset is measured from the base location, which the StartPoint and EndPoint
				// setters keep equal to the box corner. Both points move by the same offset, so
				// the line keeps its shape. Example: with the base at (5,5), a new value of (8,5)
				// moves both points 3 to the right.
				SizeF offset = new SizeF(value.X - base.Location.X, value.Y - base.Location.Y);
				base.Location = value;

				m_startPoint.X += offset.Width;
				m_startPoint.Y += offset.Height;

				m_endPoint.X += offset.Width;
				m_endPoint.Y += offset.Height;
			}
		}

        /// <summary>
        /// Gets or sets the drawing element size.
        /// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Dimension? Size
        {
            get
            {
				RectangleF rect = new RectangleF(
					System.Math.Min(m_startPoint.X, m_endPoint.X), System.Math.Min(m_startPoint.Y, m_endPoint.Y),
					System.Math.Abs(m_startPoint.X - m_endPoint.X), System.Math.Abs(m_startPoint.Y - m_endPoint.Y));

				return new Dimension(rect.Width, rect.Height);
			}
			set
            {
                // A null size is rejected before anything changes.
                if (value == null)
                    throw new ArgumentNullException("value");

                // The change is the difference from the base size, which is taken as zero when
                // there is none.
                SizeF oldSize = new SizeF(
                    base.Size != null ? base.Size.Value.Width : 0, base.Size != null ? base.Size.Value.Height : 0);
				SizeF offset = new SizeF(value.Value.Width - oldSize.Width, value.Value.Height - oldSize.Height);

				base.Size = value;

				// The offset goes to whichever point is further right or further down, so the far
				// edge moves and the near edge stays put. On a tie the end point moves. Example:
				// start (0,0), end (10,10) and a new size of 20 by 5 give an offset of (10,-5) and
				// an end point of (20,5).
				if (m_startPoint.X > m_endPoint.X)
					m_startPoint.X += offset.Width;
				else
					m_endPoint.X += offset.Width;

				if (m_startPoint.Y > m_endPoint.Y)
					m_startPoint.Y += offset.Height;
				else
					m_endPoint.Y += offset.Height;
            }
        }

		/// <summary>
		/// Gets or sets the end point of the line.
		/// </summary>
		[Description("The end point of the line.")]
		[Category("Layout")]
		public Location EndPoint
        {
            get { return m_endPoint; }
            set
            {
                // After the point is stored, the base location and size are reset to the bounding
                // box of both points. The Location and Size setters use these as their reference.
                m_endPoint = value;
                base.Location = new Location(
					System.Math.Min(m_startPoint.X, m_endPoint.X), System.Math.Min(m_startPoint.Y, m_endPoint.Y));
				base.Size = new Dimension(
					System.Math.Abs(m_startPoint.X - m_endPoint.X), System.Math.Abs(m_startPoint.Y - m_endPoint.Y));
            }
        }

        /// <summary>
        /// Gets or sets the start point of the line.
        /// </summary>
		[Description("The start point of the line.")]
		[Category("Layout")]
		public Location StartPoint
        {
            get { return m_startPoint; }
            set
            {
                // Same resync as EndPoint, so the base box always covers both points after either
                // one changes.
                m_startPoint = value;
                base.Location = new Location(
					System.Math.Min(m_startPoint.X, m_endPoint.X), System.Math.Min(m_startPoint.Y, m_endPoint.Y));
				base.Size = new Dimension(
					System.Math.Abs(m_startPoint.X - m_endPoint.X), System.Math.Abs(m_startPoint.Y - m_endPoint.Y));
            }
        }

		private Color m_color;
		private float m_width;
		private DashStyle m_dashStyle;

		/// <summary>
		/// The two endpoints, in document units, are the line's only geometry; the Location and
		/// Size getters are computed from them.
		/// </summary>
		private Location m_startPoint;
		private Location m_endPoint;
	}
}
