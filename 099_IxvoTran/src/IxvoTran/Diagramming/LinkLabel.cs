using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using IxvoTran.Json;

namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/LinkLabel.cs (Silverlight copy: the label's link,
	// RelativeTo, SetSegmentPosition, SetControlPointPosition, SetLinkLengthPosition and the
	// pivot point found along a segment, at a control point or along the whole link), ported to
	// the GDI+ ItemLabel that NodeLabel also derives from; the label is drawn and hit by
	// ItemLabel around the point GetLocation returns.
	/// <summary>
	/// Represents a label of a DiagramLink.
	/// </summary>
	public class LinkLabel : ItemLabel
	{
		private RelativeToLink relativeTo = RelativeToLink.LinkLength;

		/// <summary>
		/// Creates a LinkLabel instance.
		/// </summary>
		public LinkLabel()
		{
		}

		/// <summary>
		/// Creates a label of the link, in the middle of the link's length.
		/// </summary>
		public LinkLabel(DiagramLink link)
			: base(link)
		{
			HorizontalTextAlign = StringAlignment.Center;
			VerticalTextAlign = StringAlignment.Center;
			relativeTo = RelativeToLink.LinkLength;
			OffsetX = 0.5f;
		}

		/// <summary>
		/// Creates a label of the link with the specified text.
		/// </summary>
		public LinkLabel(DiagramLink link, string text)
			: this(link)
		{
			TextContent = text ?? "";
		}

		/// <summary>
		/// Gets or sets the link containing this label.
		/// </summary>
		public DiagramLink Link
		{
			get { return Owner as DiagramLink; }
			set { Owner = value; }
		}

		/// <summary>
		/// Gets or sets what the label is positioned relative to.
		/// </summary>
		public RelativeToLink RelativeTo
		{
			get { return relativeTo; }
			set
			{
				if (relativeTo != value)
				{
					relativeTo = value;
					InvalidateLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the label takes part in the automatic arrangement of labels that
		/// the web views' client performs (139's copy).
		/// </summary>
		public bool AutoArrange
		{
			get { return autoArrange; }
			set { autoArrange = value; }
		}

		/// <summary>
		/// Gets or sets the position along the link, as a share of its length from 0 to 1, that
		/// SetLinkLengthPosition stores (in the horizontal offset, as 139's copy does).
		/// </summary>
		public float LengthFactor
		{
			get { return OffsetX; }
			set
			{
				OffsetX = value;
				InvalidateLayout();
			}
		}

		private bool autoArrange;

		/// <summary>
		/// Creates a copy of the label, on the same link.
		/// </summary>
		public LinkLabel Clone()
		{
			LinkLabel copy = (LinkLabel)MemberwiseClone();
			copy.CachedBounds = RectangleF.Empty;
			return copy;
		}

		/// <summary>
		/// Positions the label in the middle of a segment of the link.
		/// </summary>
		public void SetSegmentPosition(int segment, float dx, float dy)
		{
			relativeTo = RelativeToLink.Segment;
			LabelIndex = segment;
			OffsetX = dx;
			OffsetY = dy;
			InvalidateLayout();
		}

		/// <summary>
		/// Positions the label at a control point of the link.
		/// </summary>
		public void SetControlPointPosition(int controlPoint, float dx, float dy)
		{
			relativeTo = RelativeToLink.ControlPoint;
			LabelIndex = controlPoint;
			OffsetX = dx;
			OffsetY = dy;
			InvalidateLayout();
		}

		/// <summary>
		/// Positions the label along the link, at a share of its length from 0 to 1.
		/// </summary>
		public void SetLinkLengthPosition(float lengthFactor)
		{
			relativeTo = RelativeToLink.LinkLength;
			OffsetX = lengthFactor;
			InvalidateLayout();
		}

		/// <summary>
		/// Returns the point the label is centered at.
		/// </summary>
		internal override PointF GetLocation()
		{
			DiagramLink link = Link;
			if (link == null || link.ControlPoints.Count == 0)
				return PointF.Empty;
			PointF[] points = link.ControlPoints.GetArray();
			switch (relativeTo)
			{
				case RelativeToLink.Segment:
				{
					int segments = Math.Max(1, points.Length - 1);
					int segment = LabelIndex < 0 ? Math.Max(0, segments + LabelIndex) : Math.Min(LabelIndex, segments - 1);
					PointF a = points[Math.Min(segment, points.Length - 1)];
					PointF b = points[Math.Min(segment + 1, points.Length - 1)];
					return new PointF((a.X + b.X) / 2 + OffsetX, (a.Y + b.Y) / 2 + OffsetY);
				}
				case RelativeToLink.ControlPoint:
				{
					int index = LabelIndex < 0 ? Math.Max(0, points.Length + LabelIndex) : Math.Min(LabelIndex, points.Length - 1);
					return new PointF(points[index].X + OffsetX, points[index].Y + OffsetY);
				}
				default:
				{
					float total = 0;
					for (int i = 0; i < points.Length - 1; i++)
						total += Utilities.Distance(points[i], points[i + 1]);
					return InternalUtils.PointAlongLength(total * OffsetX, points);
				}
			}
		}

		public override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteEnum(relativeTo, "RelativeTo", xmlElement);
		}

		public override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			relativeTo = (RelativeToLink)context.ReadEnum("RelativeTo", xmlElement, RelativeToLink.LinkLength);
		}

		protected internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);
			obj.Add("relativeTo", (int)relativeTo);
		}

		protected internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);
			if (obj.GetValue("relativeTo") != null)
				relativeTo = (RelativeToLink)(int)obj["relativeTo"];
		}
	}
}
