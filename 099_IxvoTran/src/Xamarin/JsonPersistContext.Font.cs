#if XAMARIN
using IxvoTran.Drawing;
using IxvoTran.Json;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// The model's font in JSON, in the Xamarin.Forms flavour: IxvoTran.Json converts the other
	/// values of this flavour (colors, brushes, pens, images), but the font type is the model's own
	/// (IxvoTran.Common's Xamarin.Forms flavour has none). The same form as the MAUI flavour's.
	/// </summary>
	public partial class JsonPersistContext
	{
		/// <summary>
		/// Writes a font as an object with its name, size, style and unit.
		/// </summary>
		public virtual JsonValue WriteFont(Font font)
		{
			if (font == null)
				return new JsonValue(null);

			JsonObject json = new JsonObject();
			json.Add("name", font.Name);
			json.Add("size", font.Size);
			json.Add("style", (int)font.Style);
			json.Add("unit", (int)font.Unit);
			return json;
		}

		/// <summary>
		/// Reads a font written by WriteFont; without a unit the size is in points.
		/// </summary>
		public virtual Font ReadFont(JsonObject value)
		{
			if (value == null)
				return null;

			GraphicsUnit unit = value.GetValue("unit") != null ? (GraphicsUnit)(int)value["unit"] : GraphicsUnit.Point;
			return new Font((string)value["name"], (double)value["size"], (FontStyle)(int)value["style"], unit);
		}
	}
}
#endif
