/*
 * Stores a child's center as a vector from one chosen point of the master's bounds, such as a
 * corner, an edge midpoint or the center. UpdateFromChild measures that vector and
 * UpdateFromMaster puts the child's center back at point plus vector. The child therefore keeps
 * its distance from that point when the master moves or is resized. The chosen point and the
 * vector are what is saved to XML and JSON.
 */
using System.Xml;
using System.Windows;
using IxvoTran.Json.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Keeps a node an offset from a point of an arbitrary parent node.
	/// </summary>
	internal class ContainmentDetailsOffset : ContainmentDetails
	{
		private AttachToNode offsetType;
		private Vector offset;

		/// <summary>
		/// Creates a new instance of ContainmentDetailsOffset.
		/// </summary>
		/// <param name="offsetType">The significant point.</param>
		internal ContainmentDetailsOffset(AttachToNode offsetType)
		{
			this.offsetType = offsetType;
		}

		/// <summary>
		/// Leaves offsetType at the enum's default value and offset at zero until LoadFromXml or
		/// LoadFromJson fills them in.
		/// </summary>
		internal ContainmentDetailsOffset()
		{
		}

		internal override void UpdateFromChild(DiagramNode child, DiagramNode master)
		{
			ContainerNode container = master as ContainerNode;
			
			// For a rotated container, the child center is rotated back by the container's angle
			// around the container's center, so the offset is measured in the container's
			// unrotated frame. With IgnoreRotation set, the actual child center and the rotated
			// bounds are used instead.
			if (container != null && container.GetRotationAngle() != 0)
			{
				Point child_center_unrotated = InternalUtils.RotatePointAt(child.GetCenter(), container.GetCenter(), -container.GetRotationAngle());
				if (container.IgnoreRotation)
					child_center_unrotated = child.GetCenter();

				Rect maste_bounds_unrotated = container.Bounds;
				if (container.IgnoreRotation)
					maste_bounds_unrotated = container.GetRotatedBounds();

				// Example: with TopLeft chosen, master bounds starting at (100,50) and a child
				// center at (130,80), the offset is (30,30).
				offset = child_center_unrotated - SignificantPoint(maste_bounds_unrotated);
			}
			else
				offset = child.GetCenter() - SignificantPoint(master.Bounds);
		}

		internal override void UpdateFromMaster(DiagramNode child, DiagramNode master)
		{
			// Continuing the example: if the master moves to start at (200,50), the child center
			// becomes (230,80). Rotation is not applied on this side.
			child.SetCenter(SignificantPoint(master.Bounds) + offset);
		}

		private Point SignificantPoint(Rect rect)
		{
			switch (offsetType)
			{
				case AttachToNode.TopLeft:
					return rect.TopLeft;
				case AttachToNode.TopRight:
					return rect.TopRight;
				case AttachToNode.BottomRight:
					return rect.BottomRight;
				case AttachToNode.BottomLeft:
					return rect.BottomLeft;

				case AttachToNode.MiddleLeft:
					return Utilities.MiddleLeft(rect);
				case AttachToNode.TopCenter:
					return Utilities.TopCenter(rect);
				case AttachToNode.MiddleRight:
					return Utilities.MiddleRight(rect);
				case AttachToNode.BottomCenter:
					return Utilities.BottomCenter(rect);

				// Center and any value not listed above fall back to the center of the bounds.
				default:
					return Utilities.Center(rect);
			}
		}

		internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			context.WriteEnum(offsetType, "OffsetType", xmlElement);
			context.WriteVector(offset, "Offset", xmlElement);
		}

		internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			offsetType = (AttachToNode)context.ReadEnum("OffsetType", xmlElement);
			offset = context.ReadVector("Offset", xmlElement);
		}

		internal override void SaveToJson(IxvoTran.Json.Wpf.JsonObject obj, JsonPersistContext context)
		{
			obj.Add("offsetType", (int)offsetType);
			obj.Add("offset", context.WriteVector(offset));
		}

		internal override void LoadFromJson(IxvoTran.Json.Wpf.JsonObject obj, JsonPersistContext context)
		{
			offsetType = (AttachToNode)(int)obj["offsetType"];
			offset = context.ReadVector(obj["offset"]);
		}
	}
}
