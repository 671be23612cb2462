/*
 * Keeps a child's four edges as percentages of the master's width and height, measured from the
 * master's left and top edges. Because of this the child scales with the master instead of only
 * moving with it.
 */
using System.Windows;
using System.Xml;
using IxvoTran.Json.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Keeps a node at a position relative to the bounds of its parent node.
	/// </summary>
	internal class ContainmentDetailsRelative : ContainmentDetails
	{
		private Thickness relativeCoords;

		internal override void UpdateFromChild(DiagramNode child, DiagramNode master)
		{
			Rect child_rect = child.Bounds;
			Rect master_rect = master.Bounds;

			// The Thickness fields hold percentages rather than pixel widths: Left and Right are x
			// percentages, Top and Bottom are y percentages.
			relativeCoords.Left = Utilities.XPercentage(child_rect.Left, master_rect);
			relativeCoords.Top = Utilities.YPercentage(child_rect.Top, master_rect);
			relativeCoords.Right = Utilities.XPercentage(child_rect.Right, master_rect);
			relativeCoords.Bottom = Utilities.YPercentage(child_rect.Bottom, master_rect);
		}

		internal override void UpdateFromMaster(DiagramNode child, DiagramNode master)
		{
			// Example: for master bounds (0,0) to (200,100) with Left 10, Top 20, Right 60 and
			// Bottom 80, the child gets the rectangle from (20,20) to (120,80).
			Rect r = master.GetBounds();
			double width = r.Right - r.Left;
			double height = r.Bottom - r.Top;

			Rect new_rect = Utilities.FromLTRB(
				r.Left + width * relativeCoords.Left / 100,
				r.Top + height * relativeCoords.Top / 100,
				r.Left + width * relativeCoords.Right / 100,
				r.Top + height * relativeCoords.Bottom / 100);

			child.SetBounds(new_rect);
		}

		internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			context.WriteThickness(relativeCoords, "RelativeCoords", xmlElement);
		}

		internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			relativeCoords = context.ReadThickness("RelativeCoords", xmlElement);
		}

		internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			obj.Add("relativeCoords", context.WriteThickness(relativeCoords));
		}

		internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			relativeCoords = context.ReadThickness(obj["relativeCoords"]);
		}
	}
}
