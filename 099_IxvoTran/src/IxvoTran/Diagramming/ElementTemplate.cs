using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Xml;

namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/ElementTemplate.cs (Silverlight copy), ported to
	// GDI+: the members are the ones the WinForms BezierTemplate overrides and calls. Coordinates
	// of an element are percents of the node rectangle (0..100 on each axis).
	/// <summary>
	/// Base class of the elements (lines, arcs, Bézier curves) that make up a shape outline or a
	/// shape decoration.
	/// </summary>
	public abstract class ElementTemplate : ICloneable, IPersists
	{
		#region Common element template attributes

		private Color color = Color.Empty;
		private float width = -1;
		private DashStyle dashStyle = DashStyle.Solid;

		/// <summary>
		/// Gets or sets the color of the element; Color.Empty draws it with the node's pen.
		/// </summary>
		public Color Color
		{
			get { return color; }
			set { color = value; }
		}

		/// <summary>
		/// Gets or sets the width of the element's pen; -1 draws it with the node's pen width.
		/// </summary>
		public float Width
		{
			get { return width; }
			set { width = value; }
		}

		/// <summary>
		/// Gets or sets the dash style of the element's pen.
		/// </summary>
		public DashStyle DashStyle
		{
			get { return dashStyle; }
			set { dashStyle = value; }
		}

		#endregion

		/// <summary>
		/// The element's points mapped into the node rectangle by the last ConvertToNodeCoords call.
		/// </summary>
		internal PointF[] _knots = new PointF[0];

		protected ElementTemplate()
		{
		}

		#region Abstract interface

		public abstract object Clone();

		/// <summary>
		/// Adds the element to a path, mapped into the specified node rectangle.
		/// </summary>
		internal abstract void AppendToPath(GraphicsPath path, RectangleF rect, float imageZoom);

		/// <summary>
		/// Returns true when a coordinate lies outside 0..100, that is outside the node bounds.
		/// </summary>
		internal abstract bool HasOutOfRangeCoordinates();

		internal abstract bool HitTest(PointF pt, RectangleF rect, float tolerance, float imageZoom);

		/// <summary>
		/// Returns true when the other element has the same kind and geometry.
		/// </summary>
		public abstract bool SameAs(ElementTemplate obj);

		/// <summary>
		/// Gets the first point of the element, in percents of the node rectangle.
		/// </summary>
		internal abstract PointF StartPoint { get; }

		/// <summary>
		/// Gets the last point of the element, in percents of the node rectangle.
		/// </summary>
		internal abstract PointF EndPoint { get; }

		internal abstract void Draw(IxvoTran.Drawing.IGraphics graph, Pen pen, RectangleF rect, float imageZoom);

		internal abstract string XmlName { get; }

		#endregion

		/// <summary>
		/// Maps percent coordinates (x,y pairs) into the node rectangle and stores the points in
		/// _knots. An imageZoom other than 1 scales the points about the rectangle's center.
		/// </summary>
		internal void ConvertToNodeCoords(RectangleF rect, float imageZoom, float[] coords)
		{
			int count = coords.Length / 2;
			if (_knots.Length != count)
				_knots = new PointF[count];

			float cx = rect.X + rect.Width / 2;
			float cy = rect.Y + rect.Height / 2;
			for (int i = 0; i < count; i++)
			{
				float x = rect.X + coords[i * 2] * rect.Width / 100;
				float y = rect.Y + coords[i * 2 + 1] * rect.Height / 100;
				if (imageZoom != 1)
				{
					x = cx + (x - cx) * imageZoom;
					y = cy + (y - cy) * imageZoom;
				}
				_knots[i] = new PointF(x, y);
			}
		}

		/// <summary>
		/// Returns the pen to draw the element with: the node's pen itself when the element sets
		/// neither color nor width, else a new pen the caller disposes.
		/// </summary>
		internal Pen GetElementPen(Pen pen)
		{
			if (color.IsEmpty && width == -1 && dashStyle == DashStyle.Solid)
				return pen;

			// Color and width fall back separately: a set width with an empty color keeps the
			// node's color, and a set color with width -1 keeps the node's width.
			Pen q = (Pen)pen.Clone();
			if (!color.IsEmpty)
				q.Color = color;
			if (width != -1)
				q.Width = width;
			q.DashStyle = dashStyle;
			return q;
		}

		/// <summary>
		/// Gets whether the element draws with a pen of its own.
		/// </summary>
		internal bool DefinesPen
		{
			get { return !color.IsEmpty && width > 0; }
		}

		#region Persistence

		int IPersists.GetClassId()
		{
			return GetClassId();
		}

		void IPersists.SaveTo(BinaryWriter writer, PersistContext ctx)
		{
			SaveTo(writer, ctx);
		}

		void IPersists.LoadFrom(BinaryReader reader, PersistContext ctx)
		{
			LoadFrom(reader, ctx);
		}

		void IPersists.SetReference(int id, object obj, PersistContext context)
		{
			SetReference(id, obj);
		}

		internal virtual int GetClassId()
		{
			return 0;
		}

		internal virtual void SaveTo(BinaryWriter writer, PersistContext ctx)
		{
			ctx.SaveColor(color);
			writer.Write(width);
			writer.Write((int)dashStyle);
		}

		internal virtual void LoadFrom(BinaryReader reader, PersistContext ctx)
		{
			color = ctx.LoadColor();
			width = reader.ReadSingle();
			dashStyle = (DashStyle)reader.ReadInt32();
		}

		internal virtual void SetReference(int id, object obj)
		{
		}

		internal virtual void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			// Color is written only when it is set, and LoadFromXml reads a missing color back as
			// Color.Empty. Width is always written, so an unset width goes out as -1.
			if (!color.IsEmpty)
				xmlElement.SetAttribute("color", Converter.FromColor(color));
			xmlElement.SetAttribute("width", Converter.FromSingle(width));
			if (dashStyle != DashStyle.Solid)
				xmlElement.SetAttribute("dash", dashStyle.ToString());
		}

		internal virtual void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			color = xmlElement.HasAttribute("color") ?
				Converter.ToColor(xmlElement.GetAttribute("color")) : Color.Empty;
			width = xmlElement.HasAttribute("width") ?
				Converter.ToSingle(xmlElement.GetAttribute("width")) : -1;
			dashStyle = xmlElement.HasAttribute("dash") ?
				(DashStyle)Enum.Parse(typeof(DashStyle), xmlElement.GetAttribute("dash")) : DashStyle.Solid;
		}

		#endregion

		#region Xml parsing statics

		/// <summary>
		/// Creates an empty element of the kind saved under the specified XML name, or returns null.
		/// </summary>
		internal static ElementTemplate FromXmlName(string xmlName)
		{
			ElementTemplate[] kinds = new ElementTemplate[]
			{
				new BezierTemplate(0, 0, 0, 0, 0, 0, 0, 0),
				new LineTemplate(0, 0, 0, 0),
				new ArcTemplate(0, 0, 0, 0, 0, 0)
			};

			foreach (ElementTemplate kind in kinds)
				if (kind.XmlName == xmlName)
					return kind;

			return null;
		}

		#endregion
	}
}
