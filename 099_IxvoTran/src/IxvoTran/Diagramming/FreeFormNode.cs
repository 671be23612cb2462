using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Xml;
using IxvoTran.Drawing;
using IxvoTran.Json;
#if MAUI
using GdiBrush = IxvoTran.Drawing.Brush;
using GdiPen = IxvoTran.Drawing.Pen;
#else
using GdiBrush = System.Drawing.Brush;
using GdiPen = System.Drawing.Pen;
#endif

namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/FreeFormNode.cs (WPF copy: the point
	// list, Closed adding or dropping the closing point, bounds taken from the points and the
	// points scaled when the bounds change, MatchShape, persistence), ported to GDI+ with the
	// List<PointF> points and ConvertToShape flag of its WinForms callers
	// (Fluent/FreeFormNodeExtensions, DrawFreeFormsBehavior, LinkFreeFormsBehavior).
	/// <summary>
	/// A node drawn freehand: a polyline, or a polygon when closed, through its points.
	/// </summary>
	public class FreeFormNode : DiagramNode
	{
		private List<PointF> points;
		private bool closed;
		private bool convertToShape;
		private bool updatingBounds;

		/// <summary>
		/// Initializes a new free-form node that is not yet part of a diagram.
		/// </summary>
		public FreeFormNode()
			: this((Diagram)null)
		{
		}

		/// <summary>
		/// Initializes a new free-form node for the specified diagram.
		/// </summary>
		public FreeFormNode(Diagram parent)
			: base(parent)
		{
			points = new List<PointF>();
		}

		/// <summary>
		/// Initializes a new free-form node with a copy of the prototype's points.
		/// </summary>
		public FreeFormNode(FreeFormNode prototype)
			: base(prototype.Parent)
		{
			points = new List<PointF>(prototype.points);
			closed = prototype.closed;
			convertToShape = prototype.convertToShape;
			text = prototype.text;
			UpdateFromPoints();
		}

		internal override DiagramItemStyle GetDefaultStyle()
		{
			return FreeFormNodeStyle.DefaultFreeFormNodeStyle;
		}

		/// <summary>
		/// Gets or sets the points of the outline, in diagram coordinates. Setting them makes the
		/// node's bounds those of the points.
		/// </summary>
		public List<PointF> Points
		{
			get { return points; }
			set
			{
				points = value ?? new List<PointF>();
				UpdateFromPoints();
			}
		}

		/// <summary>
		/// Gets or sets whether the outline is closed; a closed outline ends at its first point and
		/// is filled.
		/// </summary>
		public bool Closed
		{
			get { return closed; }
			set
			{
				if (closed == value)
					return;
				closed = value;
				if (points.Count >= 2)
				{
					bool ends = points[0] == points[points.Count - 1];
					if (closed && !ends)
						points.Add(points[0]);
					else if (!closed && ends)
						points.RemoveAt(points.Count - 1);
				}
				Repaint();
			}
		}

		/// <summary>
		/// Gets or sets whether a node the user draws is replaced by the shape node whose shape
		/// fits its outline best (Diagram.FreeFormTargets).
		/// </summary>
		public bool ConvertToShape
		{
			get { return convertToShape; }
			set { convertToShape = value; }
		}

		/// <summary>
		/// Sets the node's bounds to those of its points.
		/// </summary>
		public void UpdateFromPoints()
		{
			if (points.Count == 0)
				return;
			updatingBounds = true;
			SetBounds(GetPointsBounds(), true, true);
			updatingBounds = false;
		}

		private RectangleF GetPointsBounds()
		{
			float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
			foreach (PointF p in points)
			{
				minX = Math.Min(minX, p.X);
				minY = Math.Min(minY, p.Y);
				maxX = Math.Max(maxX, p.X);
				maxY = Math.Max(maxY, p.Y);
			}
			return RectangleF.FromLTRB(minX, minY, maxX, maxY);
		}

		/// <summary>
		/// Moves and scales the points with the node's bounds.
		/// </summary>
		internal override void OnBoundsChanged(RectangleF oldBounds)
		{
			base.OnBoundsChanged(oldBounds);
			if (updatingBounds || points == null || points.Count == 0)
				return;

			RectangleF from = GetPointsBounds();
			RectangleF to = Bounds;
			float sx = from.Width > 0 ? to.Width / from.Width : 1;
			float sy = from.Height > 0 ? to.Height / from.Height : 1;
			for (int i = 0; i < points.Count; i++)
				points[i] = new PointF(to.X + (points[i].X - from.X) * sx, to.Y + (points[i].Y - from.Y) * sy);
		}

		internal override PointF[] GetOutline()
		{
			if (points.Count < 2)
				return base.GetOutline();
			PointF[] outline = points.ToArray();
			InternalUtils.RotatePoints(outline, GetCenter(), RotationAngle);
			return outline;
		}

		public override bool ContainsPoint(PointF point)
		{
			if (points.Count < 2)
				return base.ContainsPoint(point);
			PointF local = GetRelativePos(point);
			if (closed)
			{
				using (GraphicsPath path = new GraphicsPath())
				{
					path.AddPolygon(points.ToArray());
					if (path.IsVisible(local))
						return true;
				}
			}
			float distance = Parent != null ? Parent.LinkHitDistance : 2;
			return InternalUtils.DistToPolyline(local, points.ToArray(), points.Count) <= distance;
		}

		/// <summary>
		/// Returns a shape node with the node's bounds and the shape among
		/// <paramref name="shapes"/> whose outline lies nearest to the node's points on average,
		/// or <paramref name="defaultShape"/> when none comes within 20 millimeters. The node is
		/// not added to the diagram.
		/// </summary>
		internal ShapeNode MatchShape(Shape[] shapes, Shape defaultShape)
		{
			RectangleF rect = Bounds;
			Shape minShape = null;
			double minDist = double.MaxValue;
			double threshold = 20 * Constants.GetMillimeter(MeasureUnit);

			ShapeNode shapeNode = new ShapeNode(Parent);
			shapeNode.Bounds = rect;
			if (shapes != null && points.Count > 0)
			{
				foreach (Shape s in shapes)
				{
					shapeNode.Shape = s;
					PointF[] outline = shapeNode.GetOutline();
					double avgDist = 0;
					foreach (PointF p in points)
						avgDist += InternalUtils.DistToPolyline(p, outline, outline.Length);
					avgDist /= points.Count;
					if (avgDist < minDist)
					{
						minShape = s;
						minDist = avgDist;
					}
				}
			}
			shapeNode.Shape = minDist < threshold ? minShape : defaultShape;
			return shapeNode;
		}

		public override void Draw(IGraphics graphics, RenderOptions options)
		{
			if (points.Count < 2)
				return;
			PointF[] outline = points.ToArray();
			var state = graphics.Save();
			if (RotationAngle != 0)
			{
				PointF c = GetCenter();
				graphics.TranslateTransform(c.X, c.Y);
				graphics.RotateTransform(RotationAngle);
				graphics.TranslateTransform(-c.X, -c.Y);
			}

			if (closed && options.EnableInterior && outline.Length > 2)
			{
				IxvoTran.Drawing.Brush fill = EffectiveBrush;
				if (fill != null)
					using (GdiBrush brush = fill.CreateGdiBrush(Bounds))
						graphics.FillPolygon(brush, outline);
			}
			using (GdiPen pen = EffectivePen.CreateGdiPen(graphics))
			{
				pen.LineJoin = LineJoin.Round;
				graphics.DrawLines(pen, outline);
			}

			if (text.Length > 0 && options.EnableText)
			{
				StringFormat format = new StringFormat();
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;
				using (GdiBrush brush = EffectiveTextBrush.CreateGdiBrush(Bounds))
					graphics.DrawString(text, EffectiveFont, brush, Bounds, format);
			}
			graphics.Restore(state);
		}

		public override void DrawShadow(IGraphics graphics, RenderOptions options)
		{
			if (!closed || points.Count < 3 || !options.EnableShadows || (ShadowOffsetX == 0 && ShadowOffsetY == 0))
				return;
			PointF[] outline = points.ToArray();
			for (int i = 0; i < outline.Length; i++)
				outline[i] = new PointF(outline[i].X + ShadowOffsetX, outline[i].Y + ShadowOffsetY);
			using (GdiBrush brush = EffectiveShadowBrush.CreateGdiBrush(Bounds))
				graphics.FillPolygon(brush, outline);
		}

		/// <summary>
		/// The saved state of a free-form node: the node state and its points.
		/// </summary>
		internal class FreeFormState : DiagramNodeState
		{
			internal List<PointF> points;
		}

		internal override DiagramNodeState CreateNodeState()
		{
			return new FreeFormState();
		}

		public override DiagramItemState SaveState()
		{
			FreeFormState state = (FreeFormState)base.SaveState();
			state.points = new List<PointF>(points);
			return state;
		}

		public override void RestoreState(DiagramItemState state)
		{
			FreeFormState freeFormState = state as FreeFormState;
			if (freeFormState != null && freeFormState.points != null)
				points = new List<PointF>(freeFormState.points);
			updatingBounds = true;
			base.RestoreState(state);
			updatingBounds = false;
		}

		public override DiagramItem Clone(bool clipboard)
		{
			FreeFormNode copy = (FreeFormNode)base.Clone(clipboard);
			copy.points = new List<PointF>(points);
			return copy;
		}

		internal override int GetClassId()
		{
			return 18;
		}

		protected internal override void SaveTo(BinaryWriter writer, PersistContext context)
		{
			base.SaveTo(writer, context);
			context.SavePtfArray(points.ToArray());
			writer.Write(closed);
			writer.Write(convertToShape);
			writer.Write(text);
		}

		protected internal override void LoadFrom(BinaryReader reader, PersistContext context)
		{
			base.LoadFrom(reader, context);
			points = new List<PointF>(context.loadPtfArray());
			closed = reader.ReadBoolean();
			convertToShape = reader.ReadBoolean();
			text = reader.ReadString();
		}

		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteBool(closed, "Closed", xmlElement);
			context.WriteString(text, "Text", xmlElement);
			XmlElement pointsElement = context.AddChildElement("Points", xmlElement);
			foreach (PointF p in points)
				context.WritePointF(p, "Point", pointsElement);
		}

		protected internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			closed = context.ReadBool("Closed", xmlElement);
			text = context.ReadString("Text", xmlElement) ?? "";
			points = new List<PointF>();
			XmlElement pointsElement = context.SelectNode(xmlElement, "Points");
			if (pointsElement != null)
				foreach (XmlElement element in context.SelectNodes(pointsElement, "Point"))
					points.Add(context.ReadPointF(element));
		}

		protected internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);
			System.Collections.ArrayList coords = new System.Collections.ArrayList();
			foreach (PointF p in points)
			{
				coords.Add(p.X);
				coords.Add(p.Y);
			}
			obj.Add("points", new JsonValue(coords));
			obj.Add("closed", closed);
			obj.Add("text", text);
		}

		protected internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);
			if (obj.GetValue("points") != null)
			{
				System.Collections.ArrayList coords = obj["points"].ToArrayList();
				points = new List<PointF>();
				for (int i = 0; i + 1 < coords.Count; i += 2)
					points.Add(new PointF(JsonPersistContext.ToSingle(coords[i]), JsonPersistContext.ToSingle(coords[i + 1])));
			}
			if (obj.GetValue("closed") != null)
				closed = (bool)obj["closed"];
			if (obj.GetValue("text") != null)
				text = (string)obj["text"];
		}
	}
}
