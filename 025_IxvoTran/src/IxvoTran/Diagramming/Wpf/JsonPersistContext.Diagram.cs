using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Json.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
	// The members of JsonPersistContext that the diagram's JSON loading (Diagram.Persistence.cs)
	// calls and JsonPersistContext.cs does not hold: the document-wide styles, color palette and
	// viewport that a JSON document may carry beside its items. Written from those calls.
	public partial class JsonPersistContext
	{
		/// <summary>
		/// Reads the item styles of a document into the diagram's theme.
		/// </summary>
		internal void ReadStyles(JsonValue value)
		{
			JsonObject obj = value as JsonObject;
			if (obj == null || diagram == null)
				return;
			if (diagram.Theme == null)
				diagram.Theme = new Theme();
			diagram.Theme.ReadJsonStyles(obj, this);
		}

		/// <summary>
		/// Reads the color palette of a document: brush colors stored as numbers refer to it.
		/// </summary>
		internal void ReadColors(JsonValue value)
		{
			palette = new List<Color>();
			if (value == null)
				return;
			foreach (object item in value.ToArrayList())
				palette.Add(ReadColor(new JsonValue(item)));
		}

		/// <summary>
		/// Reads a brush color: a number is an index into the document's palette.
		/// </summary>
		public override Brush ReadBrushColor(JsonValue value)
		{
			if (value != null && palette != null && !(value.Value is string) && value.Value != null)
			{
				int index = value;
				if (index >= 0 && index < palette.Count)
					return new SolidColorBrush(palette[index]);
			}
			return base.ReadBrushColor(value);
		}

		/// <summary>
		/// Moves the loaded items by the document's offset, so that their coordinates are
		/// relative to the diagram's bounds.
		/// </summary>
		internal void UpdateOffset()
		{
			if (diagram == null || offset == new Vector())
				return;
			foreach (DiagramItem item in readItems.Values)
			{
				DiagramNode node = item as DiagramNode;
				if (node != null)
					node.MoveWith(offset.X, offset.Y);
			}
			offset = new Vector();
		}

		/// <summary>
		/// Reads the document's viewport (scroll position and zoom factor) and applies it to the
		/// diagram's view.
		/// </summary>
		internal void ReadViewport(JsonValue value)
		{
			JsonObject obj = value as JsonObject;
			if (obj == null || diagram == null)
				return;
			if (obj.GetValue("zoomFactor") != null)
				diagram.ZoomFactor = (double)obj["zoomFactor"];
			if (obj.GetValue("scrollX") != null)
				diagram.ScrollX = (double)obj["scrollX"];
			if (obj.GetValue("scrollY") != null)
				diagram.ScrollY = (double)obj["scrollY"];
			if (obj.GetValue("offset") != null)
				offset = ReadVector(obj["offset"]);
		}

		private List<Color> palette;
		private Vector offset;

		/// <summary>
		/// Writes the four values of a thickness as a rectangle: x and y are Left and Top, width
		/// and height the distances to Right and Bottom (they may be negative).
		/// </summary>
		internal JsonValue WriteThicknessAsRect(Thickness thickness)
		{
			JsonObject obj = new JsonObject();
			obj.Add("x", thickness.Left);
			obj.Add("y", thickness.Top);
			obj.Add("width", thickness.Right - thickness.Left);
			obj.Add("height", thickness.Bottom - thickness.Top);
			return obj;
		}

		/// <summary>
		/// Reads a thickness written by WriteThicknessAsRect.
		/// </summary>
		internal Thickness ReadRectAsThickness(JsonValue value)
		{
			JsonObject obj = value as JsonObject;
			if (obj == null)
				return new Thickness();
			double x = Number(obj, "x");
			double y = Number(obj, "y");
			return new Thickness(x, y, x + Number(obj, "width"), y + Number(obj, "height"));
		}

		private static double Number(JsonObject obj, string name)
		{
			JsonValue value = obj.GetValue(name);
			return value == null ? 0 : (double)value;
		}

		/// <summary>
		/// Encodes a text as the base-64 form of its UTF-8 bytes.
		/// </summary>
		internal static string Base64Encode(string text)
		{
			return System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text ?? ""));
		}

		/// <summary>
		/// Decodes a text written by Base64Encode.
		/// </summary>
		internal static string Base64Decode(string data)
		{
			return System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(data ?? ""));
		}

		/// <summary>
		/// Writes a dash style as the number the diagram documents use: 0 solid, 1 dash, 2 dot,
		/// 3 dash-dot, 4 dash-dot-dot; any other pattern is written as solid.
		/// </summary>
		public JsonValue WriteDashStyle(DashStyle style)
		{
			int code = 0;
			if (style == DashStyles.Dash)
				code = 1;
			else if (style == DashStyles.Dot)
				code = 2;
			else if (style == DashStyles.DashDot)
				code = 3;
			else if (style == DashStyles.DashDotDot)
				code = 4;
			return new JsonValue(code);
		}

		/// <summary>
		/// Reads a dash style written by WriteDashStyle; an enum object is read by its name.
		/// </summary>
		public DashStyle ReadDashStyle(JsonValue value)
		{
			if (value == null)
				return DashStyles.Solid;
			object read = value is JsonObject ? ReadEnum(value) : value.Value;
			string name = read as string ?? (read is System.Enum ? read.ToString() : null);
			if (name != null)
			{
				switch (name)
				{
					case "Dash": return DashStyles.Dash;
					case "Dot": return DashStyles.Dot;
					case "DashDot": return DashStyles.DashDot;
					case "DashDotDot": return DashStyles.DashDotDot;
					default: return DashStyles.Solid;
				}
			}
			switch ((int)value)
			{
				case 1: return DashStyles.Dash;
				case 2: return DashStyles.Dot;
				case 3: return DashStyles.DashDot;
				case 4: return DashStyles.DashDotDot;
				default: return DashStyles.Solid;
			}
		}

		/// <summary>
		/// Reads a value written by WriteFontStyle: a font style, else a font weight, else text
		/// decorations; text that is none of them gives null.
		/// </summary>
		internal object ReadFontStyle(JsonValue value)
		{
			string text = value == null ? null : value.Value as string;
			if (String.IsNullOrEmpty(text))
				return null;
			try
			{
				return new FontStyleConverter().ConvertFromInvariantString(text);
			}
			catch (FormatException)
			{
			}
			catch (NotSupportedException)
			{
			}
			try
			{
				return new FontWeightConverter().ConvertFromInvariantString(text);
			}
			catch (FormatException)
			{
			}
			catch (NotSupportedException)
			{
			}
			try
			{
				return new TextDecorationCollectionConverter().ConvertFromInvariantString(text);
			}
			catch (ArgumentException)
			{
			}
			catch (FormatException)
			{
			}
			catch (NotSupportedException)
			{
			}
			return null;
		}
	}
}
