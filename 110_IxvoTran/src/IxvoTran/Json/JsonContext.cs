// IxvoTran.Json stands in no part; written from its callers (110's JsonSerializationContext,
// which derives from it, and the persistence code of 110 and 099 that calls it): converts the
// GDI+ values (colors, fonts, images, IxvoTran.Drawing brushes) and enums and general objects to
// and from JSON values.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using IxvoTran.Drawing;

namespace IxvoTran.Json
{
	/// <summary>
	/// Converts values of common types to and from JSON values.
	/// </summary>
	public class JsonContext
	{
		/// <summary>
		/// Initializes a new instance of the JsonContext class.
		/// </summary>
		public JsonContext()
		{
		}

		/// <summary>
		/// Whether images are written into the JSON text itself.
		/// </summary>
		protected bool inplaceImages = true;

		/// <summary>
		/// Writes a color as "#AARRGGBB" text; an empty color is written as null.
		/// </summary>
		public virtual JsonValue WriteColor(System.Drawing.Color color)
		{
			if (color.IsEmpty)
				return new JsonValue(null);
			return "#" + color.ToArgb().ToString("X8", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Reads a color written as "#AARRGGBB" or "#RRGGBB" text or as a color name; null gives
		/// Color.Empty.
		/// </summary>
		public virtual System.Drawing.Color ReadColor(JsonValue value)
		{
			string text = (string)value;
			if (string.IsNullOrEmpty(text))
				return System.Drawing.Color.Empty;

			if (text[0] == '#')
			{
				uint argb = uint.Parse(text.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
				if (text.Length == 7)
					argb |= 0xFF000000;
				return System.Drawing.Color.FromArgb(unchecked((int)argb));
			}
			return System.Drawing.Color.FromName(text);
		}

		/// <summary>
		/// Writes a brush in the text form of <see cref="GraphicObject.Serialize"/>; null is
		/// written as null.
		/// </summary>
		public virtual JsonValue WriteBrush(IxvoTran.Drawing.Brush brush)
		{
			if (brush == null)
				return new JsonValue(null);
			return GraphicObject.Serialize(brush);
		}

		/// <summary>
		/// Reads a brush written by WriteBrush.
		/// </summary>
		public virtual IxvoTran.Drawing.Brush ReadBrush(JsonValue value)
		{
			return GraphicObject.Deserialize((string)value) as IxvoTran.Drawing.Brush;
		}

		/// <summary>
		/// Writes a pen in the text form of <see cref="GraphicObject.Serialize"/>.
		/// </summary>
		public virtual JsonValue WritePen(IxvoTran.Drawing.Pen pen)
		{
			if (pen == null)
				return new JsonValue(null);
			return GraphicObject.Serialize(pen);
		}

		/// <summary>
		/// Reads a pen written by WritePen.
		/// </summary>
		public virtual IxvoTran.Drawing.Pen ReadPen(JsonValue value)
		{
			return GraphicObject.Deserialize((string)value) as IxvoTran.Drawing.Pen;
		}

		/// <summary>
		/// Writes a font as an object with its name, size, style and unit; null is written as
		/// null.
		/// </summary>
		public virtual JsonValue WriteFont(Font font)
		{
			if (font == null)
				return new JsonValue(null);

			JsonObject obj = new JsonObject();
			obj.Add("name", font.FontFamily.Name);
			obj.Add("size", font.Size);
			obj.Add("style", (int)font.Style);
			obj.Add("unit", (int)font.Unit);
			return obj;
		}

		/// <summary>
		/// Reads a font written by WriteFont; null gives null.
		/// </summary>
		public virtual Font ReadFont(JsonObject value)
		{
			if (value == null)
				return null;

			GraphicsUnit unit = value.GetValue("unit") != null ? (GraphicsUnit)(int)value["unit"] : GraphicsUnit.Point;
			return new Font((string)value["name"], (float)value["size"], (FontStyle)(int)value["style"], unit);
		}

		/// <summary>
		/// Writes an image as base-64 PNG data; null is written as null.
		/// </summary>
		public virtual JsonValue WriteImage(Image image)
		{
			if (image == null)
				return new JsonValue(null);

			using (MemoryStream stream = new MemoryStream())
			{
				image.Save(stream, ImageFormat.Png);
				return System.Convert.ToBase64String(stream.ToArray());
			}
		}

		/// <summary>
		/// Reads an image written by WriteImage; null gives null.
		/// </summary>
		public virtual Image ReadImage(JsonValue value)
		{
			string data = (string)value;
			if (string.IsNullOrEmpty(data))
				return null;

			MemoryStream stream = new MemoryStream(System.Convert.FromBase64String(data));
			// The stream stays open for the life of the image, as GDI+ requires.
			return Image.FromStream(stream);
		}

		/// <summary>
		/// Writes an enum value as an object with its type and its name.
		/// </summary>
		public virtual JsonValue WriteEnum(object value)
		{
			if (value == null)
				return new JsonValue(null);

			Type type = value.GetType();
			JsonObject obj = new JsonObject();
			obj.Add("type", type.AssemblyQualifiedName);
			obj.Add("value", value.ToString());
			return obj;
		}

		/// <summary>
		/// Reads an enum value written by WriteEnum. A bare number is returned boxed as it is.
		/// </summary>
		public virtual object ReadEnum(JsonValue value)
		{
			if (value == null)
				return null;

			JsonObject obj = value as JsonObject;
			if (obj == null)
				return value.Value is long ? (object)(int)(long)value.Value : value.Value;

			Type type = Type.GetType((string)obj["type"], true);
			return Enum.Parse(type, (string)obj["value"]);
		}

		/// <summary>
		/// Writes an object: null, strings, booleans, numbers and dates as themselves, enums
		/// through WriteEnum, colors through WriteColor, and other serializable objects as
		/// base-64 binary data with their type.
		/// </summary>
		public virtual JsonValue WriteObject(object value)
		{
			if (value == null)
				return new JsonValue(null);
			if (value is JsonValue)
				return (JsonValue)value;
			if (value is Enum)
				return WriteEnum(value);
			if (value is string || value is bool || value is DateTime)
				return new JsonValue(value);
			if (value is int || value is long || value is short || value is byte)
				return new JsonValue(System.Convert.ToInt64(value));
			if (value is float || value is double || value is decimal)
				return new JsonValue(System.Convert.ToDouble(value));

			JsonObject obj = new JsonObject();
			obj.Add("type", value.GetType().AssemblyQualifiedName);
			using (MemoryStream stream = new MemoryStream())
			{
				new BinaryFormatter().Serialize(stream, value);
				obj.Add("data", System.Convert.ToBase64String(stream.ToArray()));
			}
			return obj;
		}

		/// <summary>
		/// Reads an object written by WriteObject.
		/// </summary>
		public virtual object ReadObject(JsonValue value)
		{
			if (value == null)
				return null;

			JsonObject obj = value as JsonObject;
			if (obj == null)
				return value.Value;

			if (obj.GetValue("data") == null)
				return ReadEnum(obj);

			using (MemoryStream stream = new MemoryStream(System.Convert.FromBase64String((string)obj["data"])))
				return new BinaryFormatter().Deserialize(stream);
		}
	}
}
