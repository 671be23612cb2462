using System.Windows;
using IxvoTran.Json.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Where an object is fixed to a node, written to and read from JSON with its kind
	/// (JsonPersistContext.WriteTypedValue and ReadTypedValue). Written from those callers.
	/// </summary>
	public abstract class PersistableAnchor
	{
		/// <summary>Saves the anchor to JSON.</summary>
		internal abstract void SaveToJson(JsonObject obj, JsonPersistContext context);

		/// <summary>Loads the anchor from JSON.</summary>
		internal abstract void LoadFromJson(JsonObject obj, JsonPersistContext context);
	}

	/// <summary>An anchor at a point of a node's anchor pattern, by index.</summary>
	public class PatternAnchor : PersistableAnchor
	{
		/// <summary>Gets or sets the index of the anchor point.</summary>
		public int Index { get; set; } = -1;

		internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			obj["index"] = new JsonValue(Index);
		}

		internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			if (obj.GetValue("index") != null)
				Index = (int)obj.GetValue("index");
		}
	}

	/// <summary>An anchor at a point given in percents of the node's size.</summary>
	public class PointAnchor : PersistableAnchor
	{
		/// <summary>Gets or sets the point, in percents of the node's size.</summary>
		public Point Position { get; set; }

		internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			obj["x"] = new JsonValue(Position.X);
			obj["y"] = new JsonValue(Position.Y);
		}

		internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			double x = obj.GetValue("x") != null ? (double)obj.GetValue("x") : 0;
			double y = obj.GetValue("y") != null ? (double)obj.GetValue("y") : 0;
			Position = new Point(x, y);
		}
	}

	/// <summary>An anchor that follows the node's group: the offset from the group's main item.</summary>
	public class GroupAnchor : PersistableAnchor
	{
		/// <summary>Gets or sets the offset from the main item.</summary>
		public Vector Offset { get; set; }

		internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			obj["dx"] = new JsonValue(Offset.X);
			obj["dy"] = new JsonValue(Offset.Y);
		}

		internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			double dx = obj.GetValue("dx") != null ? (double)obj.GetValue("dx") : 0;
			double dy = obj.GetValue("dy") != null ? (double)obj.GetValue("dy") : 0;
			Offset = new Vector(dx, dy);
		}
	}
}
