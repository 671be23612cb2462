using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using IxvoTran.Json;

namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/JsonPersistContext.cs (WPF copy:
	// SaveItem and LoadItem by registered class id and item id, WriteShape/ReadShape,
	// WriteEffect/ReadEffect, WriteTheme/ReadTheme, WriteTag/ReadTag and the shared tables),
	// ported to the GDI+ items: the diagram-wide members Diagram's JSON code calls.
	public partial class JsonPersistContext
	{
		private List<DiagramItem> loadedItems = new List<DiagramItem>();

		#region Items

		/// <summary>
		/// Returns the JSON object of an item: its registered class id, its id in the document and
		/// its settings.
		/// </summary>
		public JsonObject SaveItem(DiagramItem item)
		{
			JsonObject json = new JsonObject();
			ClassDescriptor descriptor = Diagram.TypeTable[item.GetType()] as ClassDescriptor;
			if (descriptor == null)
				throw new InvalidOperationException(item.GetType().Name + " is not registered.");
			json.Add("type", descriptor.ClassId);
			json.Add("id", WriteItemId(item));
			item.SaveToJson(json, this);
			return json;
		}

		/// <summary>
		/// Creates the item an object SaveItem wrote stands for, records its id and reads its
		/// settings.
		/// </summary>
		public DiagramItem LoadItem(JsonObject obj)
		{
			DiagramItem item = InitItem(obj);
			item.LoadFromJson(obj, this);
			loadedItems.Add(item);
			return item;
		}

		/// <summary>
		/// Creates the item an object SaveItem wrote stands for and records its id, without
		/// reading its settings, so that items read later can refer to it; LoadItem then fills the
		/// same item.
		/// </summary>
		public DiagramItem InitItem(JsonObject obj)
		{
			int id = obj.GetValue("id") != null ? (int)obj["id"] : -1;
			DiagramItem item = id >= 0 ? ReadItemId(id) : null;
			if (item != null)
				return item;
			string type = (string)obj["type"];
			item = ((IItemFactory)diagram).CreateItem(type) as DiagramItem;
			if (item == null)
				throw new InvalidOperationException("Unknown item type " + type);
			if (id >= 0)
				SetItemId(item, id);
			return item;
		}

		/// <summary>
		/// Gets the items LoadItem created, in the order it created them.
		/// </summary>
		internal List<DiagramItem> LoadedItems
		{
			get { return loadedItems; }
		}

		#endregion

		#region Values

		/// <summary>
		/// Writes a shape by its id.
		/// </summary>
		public JsonValue WriteShape(Shape shape)
		{
			return new JsonValue(shape != null ? shape.Id : null);
		}

		/// <summary>
		/// Returns the shape with the id WriteShape wrote, or null.
		/// </summary>
		public Shape ReadShape(JsonValue value)
		{
			if (value == null || value.Value == null)
				return null;
			return Shape.FromId((string)value);
		}

		/// <summary>
		/// Writes the brushes and pens of handles.
		/// </summary>
		public JsonValue WriteHandlesStyle(HandlesVisualStyle style)
		{
			if (style == null)
				return new JsonValue(null);
			JsonObject json = new JsonObject();
			if (style.HandleBrush != null)
				json.Add("handleBrush", WriteBrush(style.HandleBrush));
			if (style.HandlePen != null)
				json.Add("handlePen", WritePen(style.HandlePen));
			if (style.DashPen != null)
				json.Add("dashPen", WritePen(style.DashPen));
			return json;
		}

		/// <summary>
		/// Sets the brushes and pens of handles from what WriteHandlesStyle wrote.
		/// </summary>
		internal void ReadHandlesStyle(JsonValue value, HandlesVisualStyle style)
		{
			JsonObject json = value as JsonObject;
			if (json == null || style == null)
				return;
			if (json.GetValue("handleBrush") != null)
				style.HandleBrush = ReadBrush(json["handleBrush"]);
			if (json.GetValue("handlePen") != null)
				style.HandlePen = ReadPen(json["handlePen"]);
			if (json.GetValue("dashPen") != null)
				style.DashPen = ReadPen(json["dashPen"]);
		}

		/// <summary>
		/// Writes a node effect with its registered class id.
		/// </summary>
		public JsonValue WriteEffect(NodeEffect effect)
		{
			if (effect == null)
				return new JsonValue(null);
			JsonObject json = new JsonObject();
			ClassDescriptor descriptor = Diagram.TypeTable[effect.GetType()] as ClassDescriptor;
			if (descriptor == null)
				throw new InvalidOperationException(effect.GetType().Name + " is not registered.");
			json.Add("type", descriptor.ClassId);
			effect.SaveToJson(json, this);
			return json;
		}

		/// <summary>
		/// Creates the effect WriteEffect wrote, or returns null.
		/// </summary>
		public NodeEffect ReadEffect(JsonValue value)
		{
			JsonObject json = value as JsonObject;
			if (json == null || json.GetValue("type") == null)
				return null;
			ClassDescriptor descriptor = Diagram.ClsidTable[(string)json["type"]] as ClassDescriptor;
			if (descriptor == null)
				return null;
			NodeEffect effect = Activator.CreateInstance(descriptor.ClassType) as NodeEffect;
			if (effect != null)
				effect.LoadFromJson(json, this);
			return effect;
		}

		/// <summary>
		/// Writes the styles of a theme.
		/// </summary>
		public JsonObject WriteTheme(Theme theme)
		{
			if (theme == null)
				return null;
			JsonObject json = new JsonObject();
			theme.WriteJsonStyles(json, this);
			return json;
		}

		/// <summary>
		/// Creates the theme WriteTheme wrote, or returns null.
		/// </summary>
		public Theme ReadTheme(JsonValue value)
		{
			JsonObject json = value as JsonObject;
			if (json == null)
				return null;
			Theme theme = new Theme();
			theme.ReadJsonStyles(json, this);
			return theme;
		}

		/// <summary>
		/// Writes a tag: through the diagram's JsonSerializeTag handlers when one handles it, else
		/// as a plain value.
		/// </summary>
		public JsonValue WriteTag(object owner, object tagValue, string propertyName)
		{
			if (tagValue == null)
				return new JsonValue(null);
			if (diagram != null)
			{
				JsonSerializeTagEventArgs e = new JsonSerializeTagEventArgs(owner, tagValue, propertyName, new JsonObject(), this);
				diagram.OnJsonSerializeTag(e);
				if (e.Handled)
					return e.Representation;
			}
			return WriteObject(tagValue);
		}

		/// <summary>
		/// Reads a tag WriteTag wrote.
		/// </summary>
		public object ReadTag(object owner, JsonValue tagValue, string propertyName)
		{
			if (tagValue == null || tagValue.Value == null)
				return null;
			if (diagram != null && tagValue is JsonObject)
			{
				JsonSerializeTagEventArgs e = new JsonSerializeTagEventArgs(owner, null, propertyName, (JsonObject)tagValue, this);
				diagram.OnJsonDeserializeTag(e);
				if (e.Handled)
					return e.Tag;
			}
			return ReadObject(tagValue);
		}

		/// <summary>
		/// Writes the table of shared images; images are written inline in this form.
		/// </summary>
		public JsonValue WriteImages()
		{
			return new JsonValue(new ArrayList());
		}

		/// <summary>
		/// Writes the table of shared color palettes; the items hold their colors themselves.
		/// </summary>
		public JsonValue WritePalettes()
		{
			return new JsonValue(new ArrayList());
		}

		/// <summary>
		/// Writes the table of shared shape templates: the ids of the shapes the items use are
		/// enough to find them again in the shape catalog.
		/// </summary>
		public JsonValue WriteTemplates()
		{
			return new JsonValue(new ArrayList());
		}

		/// <summary>
		/// Writes the table of the item types the document uses.
		/// </summary>
		public JsonValue WriteTypes()
		{
			ArrayList types = new ArrayList();
			foreach (ClassDescriptor descriptor in Diagram.TypeTable.Values)
				types.Add(descriptor.ClassId);
			return new JsonValue(types);
		}

		#endregion
			/// <summary>
		/// Returns a number read from an element of a JSON array, whether the element is a
		/// JsonValue (as JsonValue.ToArrayList returns them) or a plain .NET number.
		/// </summary>
		internal static float ToSingle(object element)
		{
			JsonValue json = element as JsonValue;
			if (json != null)
				return (float)json;
			return System.Convert.ToSingle(element, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
