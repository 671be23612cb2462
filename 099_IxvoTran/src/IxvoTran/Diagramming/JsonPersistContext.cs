using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using IxvoTran.Json;

namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/JsonPersistContext.cs (the WPF copy:
	// constructor, FileVersion, TypeMap, item ids), ported to GDI+ on the JsonContext of
	// IxvoTran.Json, which converts colors, brushes, pens, fonts, images and enumerations. The
	// members here are the value converters the WinForms items, styles and theme call. The
	// diagram-wide members of 025's copy (SaveItem, WriteTheme, WriteImages, WritePalettes,
	// WriteTemplates, WriteTypes, WriteTag, WriteEffect/ReadEffect) join with Diagram's JSON code.
	/// <summary>
	/// Holds the state of a diagram being saved to or loaded from JSON and converts the values of
	/// its items.
	/// </summary>
	public partial class JsonPersistContext : JsonContext
	{
		private static Dictionary<string, string> typeMap = new Dictionary<string, string>();

		/// <summary>
		/// Maps the class ids of the item classes to the type names saved in JSON.
		/// </summary>
		internal static Dictionary<string, string> TypeMap
		{
			get { return typeMap; }
		}

		/// <summary>
		/// The newest version of the JSON format.
		/// </summary>
		public static int LatestFormat = 2;

		private Diagram diagram;
		private int fileVersion;
		private bool trackItems;
		private Dictionary<DiagramItem, int> itemIds = new Dictionary<DiagramItem, int>();
		private Dictionary<int, DiagramItem> readItems = new Dictionary<int, DiagramItem>();

		public JsonPersistContext(Diagram diagram, int fileVersion)
			: this(diagram, fileVersion, true)
		{
		}

		public JsonPersistContext(Diagram diagram, int fileVersion, bool trackItems)
		{
			this.diagram = diagram;
			this.fileVersion = fileVersion;
			this.trackItems = trackItems;
			// Images start out pooled by index; InplaceImages switches them to inline data.
			inplaceImages = false;
		}

		/// <summary>
		/// Gets the diagram being saved or loaded.
		/// </summary>
		public Diagram Diagram
		{
			get { return diagram; }
		}

		/// <summary>
		/// Gets the version of the format being read or written.
		/// </summary>
		public int FileVersion
		{
			get { return fileVersion; }
			internal set { fileVersion = value; }
		}

		/// <summary>
		/// Gets or sets whether images are written inside the objects that use them.
		/// </summary>
		internal bool InplaceImages
		{
			get { return inplaceImages; }
			set { inplaceImages = value; }
		}

		#region Item ids

		/// <summary>
		/// Returns the number an item is saved under, giving it one on first use.
		/// </summary>
		public JsonValue WriteItemId(DiagramItem item)
		{
			int id;
			if (!itemIds.TryGetValue(item, out id))
			{
				id = itemIds.Count;
				itemIds[item] = id;
			}
			return new JsonValue(id);
		}

		/// <summary>
		/// Records the item read under the specified number.
		/// </summary>
		internal void SetItemId(DiagramItem item, int id)
		{
			if (trackItems)
				readItems[id] = item;
		}

		/// <summary>
		/// Returns the item read under the specified number, or null.
		/// </summary>
		public DiagramItem ReadItemId(int id)
		{
			DiagramItem item;
			return readItems.TryGetValue(id, out item) ? item : null;
		}

		/// <summary>
		/// Reads an array of integers.
		/// </summary>
		public List<int> ReadIntArray(JsonValue value)
		{
			List<int> result = new List<int>();
			foreach (object element in value.ToArrayList())
				result.Add(Convert.ToInt32(element is JsonValue ? ((JsonValue)element).Value : element));
			return result;
		}

		#endregion

		#region Values

		/// <summary>
		/// Writes a brush as its color: the color of a solid brush, the first color of a gradient.
		/// </summary>
		public JsonValue WriteBrushColor(IxvoTran.Drawing.Brush brush)
		{
			return WriteColor(BrushColor(brush));
		}

		/// <summary>
		/// Reads a brush written by WriteBrushColor, as a solid brush.
		/// </summary>
		public IxvoTran.Drawing.Brush ReadBrushColor(JsonValue value)
		{
			return new IxvoTran.Drawing.SolidBrush(ReadColor(value));
		}

		/// <summary>
		/// Writes a pen as its color.
		/// </summary>
		public JsonValue WritePenColor(IxvoTran.Drawing.Pen pen)
		{
			return WriteColor(pen != null ? pen.Color : Color.Black);
		}

		/// <summary>
		/// Reads a pen written by WritePenColor, as a hairline pen of that color.
		/// </summary>
		public IxvoTran.Drawing.Pen ReadPenColor(JsonValue value)
		{
			return new IxvoTran.Drawing.Pen(ReadColor(value), 0);
		}

		private static Color BrushColor(IxvoTran.Drawing.Brush brush)
		{
			var solid = brush as IxvoTran.Drawing.SolidBrush;
			if (solid != null)
				return solid.Color;
			var gradient = brush as IxvoTran.Drawing.LinearGradientBrush;
			if (gradient != null)
				return gradient.LinearColors[0];
			var hatch = brush as IxvoTran.Drawing.HatchBrush;
			if (hatch != null)
				return hatch.ForegroundColor;
			return Color.Empty;
		}

		public JsonValue WriteStringFormat(StringFormat format)
		{
			JsonObject json = new JsonObject();
			if (format != null)
			{
				json.Add("alignment", WriteEnum(format.Alignment));
				json.Add("lineAlignment", WriteEnum(format.LineAlignment));
				json.Add("flags", (int)format.FormatFlags);
				json.Add("trimming", WriteEnum(format.Trimming));
			}
			return json;
		}

		public StringFormat ReadStringFormat(JsonValue value)
		{
			JsonObject json = value as JsonObject;
			if (json == null || json.GetValue("alignment") == null)
				return null;
			StringFormat format = new StringFormat();
			format.Alignment = (StringAlignment)ReadEnum(json["alignment"]);
			format.LineAlignment = (StringAlignment)ReadEnum(json["lineAlignment"]);
			format.FormatFlags = (StringFormatFlags)(int)json["flags"];
			format.Trimming = (StringTrimming)ReadEnum(json["trimming"]);
			return format;
		}

		public JsonValue WriteSizeF(SizeF size)
		{
			JsonObject json = new JsonObject();
			json.Add("width", size.Width);
			json.Add("height", size.Height);
			return json;
		}

		public SizeF ReadSizeF(JsonValue value)
		{
			JsonObject json = (JsonObject)value;
			return new SizeF((float)(double)json["width"], (float)(double)json["height"]);
		}

		public JsonValue WriteRectangleF(RectangleF rect)
		{
			JsonObject json = new JsonObject();
			json.Add("x", rect.X);
			json.Add("y", rect.Y);
			json.Add("width", rect.Width);
			json.Add("height", rect.Height);
			return json;
		}

		public RectangleF ReadRectangleF(JsonValue value)
		{
			JsonObject json = (JsonObject)value;
			return new RectangleF((float)(double)json["x"], (float)(double)json["y"],
				(float)(double)json["width"], (float)(double)json["height"]);
		}

		public JsonValue WriteThickness(Thickness thickness)
		{
			JsonObject json = new JsonObject();
			json.Add("left", thickness.Left);
			json.Add("top", thickness.Top);
			json.Add("right", thickness.Right);
			json.Add("bottom", thickness.Bottom);
			return json;
		}

		public Thickness ReadThickness(JsonValue value)
		{
			JsonObject json = (JsonObject)value;
			return new Thickness((float)(double)json["left"], (float)(double)json["top"],
				(float)(double)json["right"], (float)(double)json["bottom"]);
		}

		/// <summary>
		/// Writes the font size of a style, in points.
		/// </summary>
		internal JsonValue fjv(DiagramItemStyle style)
		{
			double size = style.FontSize;
			if (style.FontUnit != GraphicsUnit.Point)
			{
				using (Font font = new Font(FontFamily.GenericSansSerif, style.FontSize, style.FontUnit))
					size = font.SizeInPoints;
			}
			return new JsonValue(size);
		}

		/// <summary>
		/// Reads a font size written by fjv.
		/// </summary>
		internal object fjt(JsonValue value)
		{
			return (float)(double)value;
		}

		#endregion

		#region Styles

		/// <summary>
		/// Writes a style; a null style is written as an empty object.
		/// </summary>
		public JsonValue WriteStyle(Style style)
		{
			JsonObject json = new JsonObject();
			DiagramItemStyle itemStyle = style as DiagramItemStyle;
			if (itemStyle != null)
				itemStyle.SaveToJson(json, this);
			return json;
		}

		/// <summary>
		/// Reads a style written by WriteStyle into the specified style.
		/// </summary>
		public void ReadStyle(JsonValue value, DiagramItemStyle style)
		{
			JsonObject json = value as JsonObject;
			if (json != null)
				style.LoadFromJson(json, this);
		}

		#endregion
	}
}
