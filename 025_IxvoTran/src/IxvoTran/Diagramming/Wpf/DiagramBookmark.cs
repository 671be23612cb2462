using System.Windows;
using System.Windows.Media;
using IxvoTran.Json.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// A named area of a diagram the views can go to. Written from its callers (the diagram's
	/// bookmark list and JSON persistence, the overview controls).
	/// </summary>
	public class DiagramBookmark
	{
		/// <summary>Creates an empty bookmark.</summary>
		public DiagramBookmark()
		{
		}

		/// <summary>Creates a bookmark of an area.</summary>
		public DiagramBookmark(string title, Rect targetBounds)
		{
			Title = title;
			TargetBounds = targetBounds;
		}

		/// <summary>Gets or sets the title of the bookmark.</summary>
		public string Title { get; set; }

		/// <summary>Gets or sets the area of the diagram the bookmark stands for.</summary>
		public Rect TargetBounds { get; set; }

		/// <summary>Gets or sets the brush the bookmark is marked with.</summary>
		public Brush Brush { get; set; }

		/// <summary>Gets or sets the icon of the bookmark.</summary>
		public ImageSource Icon { get; set; }

		/// <summary>Saves the bookmark to JSON.</summary>
		internal void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			obj["title"] = new JsonValue(Title ?? "");
			obj["bounds"] = context.WriteRect(TargetBounds);
			if (Brush != null)
				obj["brush"] = context.WriteBrush(Brush);
		}

		/// <summary>Loads the bookmark from JSON.</summary>
		internal void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			if (obj.GetValue("title") != null)
				Title = obj.GetValue("title").ToString();
			if (obj.GetValue("bounds") != null)
				TargetBounds = context.ReadRect(obj.GetValue("bounds"));
			if (obj.GetValue("brush") != null)
				Brush = context.ReadBrush(obj.GetValue("brush"));
		}
	}
}
