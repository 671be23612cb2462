using IxvoTran.Json.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// A layer of a diagram: items with the layer's index are drawn, hidden and locked together
	/// (Diagram.Layers). Written from its callers (the diagram's z-order, the JSON persistence,
	/// the overview control).
	/// </summary>
	public class Layer
	{
		/// <summary>Creates a layer.</summary>
		public Layer()
		{
		}

		/// <summary>Creates a layer with a title.</summary>
		public Layer(string title)
		{
			Title = title;
		}

		/// <summary>Gets or sets the title of the layer.</summary>
		public string Title { get; set; }

		/// <summary>Gets or sets whether the items of the layer are shown.</summary>
		public bool Visible { get; set; } = true;

		/// <summary>Gets or sets whether the items of the layer are locked.</summary>
		public bool Locked { get; set; }

		/// <summary>Gets or sets the diagram the layer belongs to.</summary>
		public Diagram Diagram { get; set; }

		/// <summary>Saves the layer to JSON.</summary>
		internal void Save(JsonObject obj, JsonPersistContext context)
		{
			obj["title"] = new JsonValue(Title ?? "");
			obj["visible"] = new JsonValue(Visible);
			obj["locked"] = new JsonValue(Locked);
		}

		/// <summary>Loads the layer from JSON.</summary>
		internal void Load(JsonObject obj, JsonPersistContext context)
		{
			if (obj.GetValue("title") != null)
				Title = obj.GetValue("title").ToString();
			if (obj.GetValue("visible") != null)
				Visible = (bool)obj.GetValue("visible");
			if (obj.GetValue("locked") != null)
				Locked = (bool)obj.GetValue("locked");
		}
	}
}
