using System;
using System.Drawing.Drawing2D;
using System.Xml;
using System.Drawing;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents an adjusting element for specific node styles. 
	/// </summary>
	public class BezierTemplate : ElementTemplate, IPersists
	{
		/// <summary>
		/// Initializes a new instance of the BezierTemplate class.
		/// </summary>
		/// <param name="x1">X1 coordinate of the element.</param>
		/// <param name="y1">Y1 coordinate of the element.</param>
		/// <param name="x2">X2 coordinate of the element.</param>
		/// <param name="y2">Y2 coordinate of the element.</param>
		/// <param name="x3">X3 coordinate of the element.</param>
		/// <param name="y3">Y3 coordinate of the element.</param>
		/// <param name="x4">X4 coordinate of the element.</param>
		/// <param name="y4">Y4 coordinate of the element.</param>
		public BezierTemplate(
			float x1, float y1, 
			float x2, float y2, 
			float x3, float y3, 
			float x4, float y4)
		{
			// Stored flat as x,y pairs: start point, two control points, end point.
			_elCoords = new float[8]{
				x1, y1, x2, y2, 
				x3, y3, x4, y4};
		}

		/// <summary>
		/// Initializes a new instance of the BezierTemplate class.
		/// </summary>
		/// <param name="x1">X1 coordinate of the element.</param>
		/// <param name="y1">Y1 coordinate of the element.</param>
		/// <param name="x2">X2 coordinate of the element.</param>
		/// <param name="y2">Y2 coordinate of the element.</param>
		/// <param name="x3">X3 coordinate of the element.</param>
		/// <param name="y3">Y3 coordinate of the element.</param>
		/// <param name="x4">X4 coordinate of the element.</param>
		/// <param name="y4">Y4 coordinate of the element.</param>
		/// <param name="color">Color of the element.</param>
		/// <param name="dashStyle">Dash style of the element.</param>
		/// <param name="width">Width of the element.</param>
		public BezierTemplate(
			float x1, float y1, 
			float x2, float y2, 
			float x3, float y3, 
			float x4, float y4,
			Color color, DashStyle dashStyle, float width) 
			: this(x1, y1, x2, y2, x3, y3, x4, y4)
		{
			Color = color;
			DashStyle = dashStyle;
			Width = width;
		}

		private float[] _elCoords;

		#region IPersist

		int IPersists.GetClassId()
		{
			return GetClassId();
		}

		void IPersists.SaveTo(System.IO.BinaryWriter writer, PersistContext ctx)
		{
			SaveTo(writer, ctx);
		}

		void IPersists.LoadFrom(System.IO.BinaryReader reader, PersistContext ctx)
		{
			LoadFrom(reader, ctx);
		}

		void IPersists.SetReference(int id, object obj, PersistContext context)
		{
			SetReference(id, obj);
		}

		internal override int GetClassId()
		{
			return 29;
		}

		internal override void SaveTo(System.IO.BinaryWriter writer, PersistContext ctx)
		{
			base.SaveTo(writer, ctx);
			// Written after the base data; LoadFrom reads in the same order.
			ctx.SaveFloatArray(_elCoords);
		}

		internal override void LoadFrom(System.IO.BinaryReader reader, PersistContext ctx)
		{
			// Files at version 30 or earlier hold only the coordinate array, so base data is read
			// just for newer files.
			if(ctx.FileVersion > 30)
				base.LoadFrom(reader, ctx);
			_elCoords = ctx.LoadFloatArray();
		}

		internal override void SaveToXml(XmlElement writer, XmlPersistContext ctx)
		{
			base.SaveToXml(writer, ctx);
			// The four points are written in order under the same element name, and LoadFromXml
			// relies on that order.
			ctx.WritePointF(
				_elCoords[0], 
				_elCoords[1],
				StringDecoder.Lookup(35542), 
				writer);
			ctx.WritePointF(
				_elCoords[2], 
				_elCoords[3],
				StringDecoder.Lookup(35542), 
				writer);
			ctx.WritePointF(
				_elCoords[4], 
				_elCoords[5],
				StringDecoder.Lookup(35542), 
				writer);
			ctx.WritePointF(
				_elCoords[6], 
				_elCoords[7],
				StringDecoder.Lookup(35542), 
				writer);
		}

		internal override void LoadFromXml(XmlElement elem, XmlPersistContext ctx)
		{
			base.LoadFromXml(elem, ctx);
			XmlNodeList lines = ctx.SelectNodes(elem, StringDecoder.Lookup(35517));
			// With fewer than four points the coordinates stay as they were, so a short element
			// leaves the template unchanged.
			if(lines.Count < 4)
				return;
			PointF pt1 = ctx.ReadPointF(lines[0] as XmlElement);
			PointF pt2 = ctx.ReadPointF(lines[1] as XmlElement);
			PointF pt3 = ctx.ReadPointF(lines[2] as XmlElement);
			PointF pt4 = ctx.ReadPointF(lines[3] as XmlElement);
			_elCoords = new float[8]{
				pt1.X, 
				pt1.Y, 
				pt2.X, 
				pt2.Y, 
				pt3.X, 
				pt3.Y, 
				pt4.X, 
				pt4.Y};
		}

		#endregion

		/// <summary>
		/// Creates a copy of the BezierTemplate object.
		/// </summary>
		/// <returns>A copy of the BezierTemplate object.</returns>
		public override object Clone()
		{
			// Goes through the constructor, so the clone gets a new coordinate array and changes
			// to one do not reach the other.
			return new BezierTemplate(
				_elCoords[0], _elCoords[1],
				_elCoords[2], _elCoords[3],
				_elCoords[4], _elCoords[5],
				_elCoords[6], _elCoords[7])
			{
				Color = Color,
				DashStyle = DashStyle,
				Width = Width,
			};
		}

		internal override void AppendToPath(GraphicsPath path, RectangleF rect, float imageZoom)
		{
			// Fills _knots with the points mapped into the node rectangle; the next line reads the
			// mapped points, not the stored ones.
			ConvertToNodeCoords(rect, imageZoom, _elCoords);
			path.AddBezier(_knots[0], _knots[1], _knots[2], _knots[3]);
		}

		internal override bool HasOutOfRangeCoordinates()
		{
			// Coordinates are percentages of the node rectangle, so anything outside 0 to 100 lies
			// beyond the node bounds.
			for(int i = 0; i < _elCoords.Length; i++)
				if(_elCoords[i] < 0 || _elCoords[i] > 100)
					return true;
			return false;
		}

		internal override bool HitTest(
			PointF pt, 
			RectangleF rect, float tolerance, float imageZoom)
		{
			ConvertToNodeCoords(rect, imageZoom, _elCoords);
			// Hit only when the distance from the point to the curve is below the tolerance, not
			// equal to it.
			return Utilities.DistToBezier(pt, _knots, 4) < tolerance;
		}

		/// <summary>
		/// Compares two ElementTemplate objects and determines
		/// whether they are the same.
		/// </summary>
		/// <param name="obj">ElementTemplate object to compare with this one.</param>
		/// <returns>True if the compared ElementTemplate objects are the same,
		/// false otherwise.</returns>
		public override bool SameAs(ElementTemplate obj)
		{
			BezierTemplate other = obj as BezierTemplate;
			if(other == null)
				return false;
			// Appearance (color, dash style, width) is not compared; only geometry within a 0.0001
			// tolerance counts.
			for(int i = 0; i < _elCoords.Length; i++)
			{
				if(Math.Abs(_elCoords[i] - other._elCoords[i]) >= 0.0001)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Proposes the template's starting point.
		/// </summary>
		internal override PointF StartPoint
		{
			get
			{
				// Returned in template coordinates, not node coordinates.
				return new PointF(
					_elCoords[0], 
					_elCoords[1]);
			}
		}

		/// <summary>
		/// Proposes the template's ending point.
		/// </summary>
		internal override PointF EndPoint
		{
			get
			{
				return new PointF(
					_elCoords[6], 
					_elCoords[7]);
			}
		}

		internal override void Draw(
			IxvoTran.Drawing.IGraphics graph,
			Pen pen,
			RectangleF rect, float imageZoom)
		{
			Pen elPen = GetElementPen(pen);
			ConvertToNodeCoords(rect, imageZoom, _elCoords);            
			graph.DrawBezier(elPen, _knots[0], _knots[1], _knots[2], _knots[3]);
			// Only a pen that GetElementPen created for this element is disposed; the caller's pen
			// stays usable.
			if(!object.ReferenceEquals(elPen, pen))
				elPen.Dispose();
		}

		internal override string XmlName
		{
			get {return StringDecoder.Lookup(35493);}
		}

		/// <summary>
		/// Gets the coordinates of the element.
		/// </summary>
		public float[] Coordinates
		{
			// Returns the internal array itself, so writes through it change the template.
			get {return _elCoords;}
		}
	}
}
