// IxvoTran.Json stands in no part; written from its callers (110's JsonSerializationContext,
// which derives from it, and the persistence code of 110 and 099 that calls it): converts the
// GDI+ values (colors, fonts, images, IxvoTran.Drawing brushes) and enums and general objects to
// and from JSON values.
// The MAUI.Graphics build (net10.0, symbol MAUI) converts the MAUI colors, the MAUI flavour's
// IxvoTran.Drawing brushes, pens and fonts, and MAUI images instead. The Xamarin.Forms build
// (netstandard2.0, symbol XAMARIN) converts the Xamarin.Forms colors and images and that flavour's
// IxvoTran.Drawing brushes and pens (its fonts are its callers': the diagram model's JsonPersistContext
// converts its own), with enums and general objects.
using System;
#if MAUI
using Microsoft.Maui.Graphics;
using Brush = IxvoTran.Drawing.Brush;
using Font = IxvoTran.Drawing.Font;
using Pen = IxvoTran.Drawing.Pen;
#elif XAMARIN
using Xamarin.Forms;
using Brush = IxvoTran.Drawing.Brush;
using Pen = IxvoTran.Drawing.Pen;
using LinearGradientBrush = IxvoTran.Drawing.LinearGradientBrush;
using IImage = Xamarin.Forms.ImageSource;
#else
using System.Drawing;
using System.Drawing.Imaging;
#endif
using System.Globalization;
using System.IO;
using IxvoTran.Drawing;

namespace IxvoTran.Json
{
	/// <summary>
	/// Converts values of common types to and from JSON values.
	/// </summary>
	public partial class JsonContext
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

#if MAUI || XAMARIN
		/// <summary>
		/// Writes a color as "#AARRGGBB"; null (the Xamarin.Forms empty color) as a null value.
		/// </summary>
		public virtual JsonValue WriteColor(Color color)
		{
#if XAMARIN
			if (color.IsEmpty())
				return new JsonValue(null);
			return "#" + color.ToArgb().ToString("X8", CultureInfo.InvariantCulture);
#else
			if (color == null)
				return new JsonValue(null);
			return color.ToArgbHex(true);
#endif
		}

		/// <summary>
		/// Reads a color written by WriteColor ("#AARRGGBB" or "#RRGGBB") or a color name; an empty
		/// value gives null.
		/// </summary>
		public virtual Color ReadColor(JsonValue value)
		{
			string text = (string)value;
#if XAMARIN
			if (string.IsNullOrEmpty(text))
				return new Color(0, 0, 0, 0);
			return text[0] == '#' ? Color.FromHex(text) : (Color)new ColorTypeConverter().ConvertFromInvariantString(text);
#else
			if (string.IsNullOrEmpty(text))
				return null;
			return text[0] == '#' ? Color.FromArgb(text) : Color.Parse(text);
#endif
		}

		private JsonValue WriteColors(Color[] colors)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			foreach (Color color in colors)
				list.Add(WriteColor(color));
			return new JsonValue(list);
		}

		private Color[] ReadColors(JsonValue value)
		{
			System.Collections.ArrayList list = value.ToArrayList();
			Color[] colors = new Color[list.Count];
			for (int i = 0; i < colors.Length; i++)
				colors[i] = ReadColor((JsonValue)list[i]);
			return colors;
		}

		private static JsonValue WriteDoubles(double[] values)
		{
			return new JsonValue(values == null ? new System.Collections.ArrayList() : new System.Collections.ArrayList(values));
		}

		private static double[] ReadDoubles(JsonValue value)
		{
			System.Collections.ArrayList list = value.ToArrayList();
			double[] values = new double[list.Count];
			for (int i = 0; i < values.Length; i++)
				values[i] = (double)(JsonValue)list[i];
			return values;
		}

		/// <summary>
		/// Writes a brush as an object naming its kind ("type") with its colors and stops.
		/// </summary>
		public virtual JsonValue WriteBrush(Brush brush)
		{
			if (brush == null)
				return new JsonValue(null);

			JsonObject obj = new JsonObject();
			obj.Add("type", brush.GetType().Name);
			if (brush is SolidBrush solid)
			{
				obj.Add("color", WriteColor(solid.Color));
			}
			else if (brush is LinearGradientBrush linear)
			{
				obj.Add("colors", WriteColors(linear.Colors));
				obj.Add("positions", WriteDoubles(linear.Positions));
				obj.Add("angle", linear.Angle);
			}
			else if (brush is PathGradientBrush path)
			{
				obj.Add("colors", WriteColors(path.Colors));
				obj.Add("positions", WriteDoubles(path.Positions));
			}
			else if (brush is HatchBrush hatch)
			{
				obj.Add("foreColor", WriteColor(hatch.ForegroundColor));
				obj.Add("backColor", WriteColor(hatch.BackgroundColor));
			}
			else if (brush is TextureBrush texture)
			{
				obj.Add("image", WriteImage(texture.Image));
			}
			return obj;
		}

		/// <summary>
		/// Reads a brush written by WriteBrush.
		/// </summary>
		public virtual Brush ReadBrush(JsonValue value)
		{
			JsonObject obj = value as JsonObject;
			if (obj == null)
				return null;

			switch ((string)obj["type"])
			{
				case "SolidBrush":
					return new SolidBrush(ReadColor(obj["color"]));
				case "LinearGradientBrush":
					Color[] colors = ReadColors(obj["colors"]);
					return new LinearGradientBrush(colors[0], colors[colors.Length - 1], (double)obj["angle"])
					{
						Colors = colors,
						Positions = ReadDoubles(obj["positions"])
					};
				case "PathGradientBrush":
#if XAMARIN
					return new PathGradientBrush(GraphicsFactory.CreatePath())
#else
					return new PathGradientBrush(new MauiGraphicsPath())
#endif
					{
						Colors = ReadColors(obj["colors"]),
						Positions = ReadDoubles(obj["positions"])
					};
				case "HatchBrush":
#if XAMARIN
					// The Xamarin.Forms hatch brush (132's) names its style; the MAUI one defaults to this.
					return new HatchBrush(HatchStyle.BackwardDiagonal, ReadColor(obj["foreColor"]), ReadColor(obj["backColor"]));
#else
					return new HatchBrush(ReadColor(obj["foreColor"]), ReadColor(obj["backColor"]));
#endif
				case "TextureBrush":
					return new TextureBrush(ReadImage(obj["image"]));
			}
			return null;
		}

		/// <summary>
		/// Writes a pen as an object with its color, width, dash style and brush.
		/// </summary>
		public virtual JsonValue WritePen(Pen pen)
		{
			if (pen == null)
				return new JsonValue(null);

			JsonObject obj = new JsonObject();
			obj.Add("color", WriteColor(pen.Color));
			obj.Add("width", pen.Width);
			obj.Add("dashStyle", (int)pen.DashStyle);
			obj.Add("brush", WriteBrush(pen.Brush));
			return obj;
		}

		/// <summary>
		/// Reads a pen written by WritePen.
		/// </summary>
		public virtual Pen ReadPen(JsonValue value)
		{
			JsonObject obj = value as JsonObject;
			if (obj == null)
				return null;

			return new Pen(ReadColor(obj["color"]), (double)obj["width"])
			{
				DashStyle = (DashStyle)(int)obj["dashStyle"],
				Brush = ReadBrush(obj.GetValue("brush"))
			};
		}

#if MAUI
		/// <summary>
		/// Writes a font as an object with its name, size, style and unit.
		/// </summary>
		public virtual JsonValue WriteFont(Font font)
		{
			if (font == null)
				return new JsonValue(null);

			JsonObject obj = new JsonObject();
			obj.Add("name", font.Name);
			obj.Add("size", font.Size);
			obj.Add("style", (int)font.Style);
			obj.Add("unit", (int)font.Unit);
			return obj;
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
#endif

		/// <summary>
		/// Writes an image as base64 PNG data (in the Xamarin.Forms flavour, the data of a stream
		/// image source as it is).
		/// </summary>
		public virtual JsonValue WriteImage(IImage image)
		{
			if (image == null)
				return new JsonValue(null);

			using (MemoryStream stream = new MemoryStream())
			{
#if XAMARIN
				if (!(image is StreamImageSource source))
					throw new NotSupportedException("Only a stream image source holds encoded image data.");
				using (Stream data = source.Stream(System.Threading.CancellationToken.None).Result)
					data.CopyTo(stream);
#else
				image.Save(stream, ImageFormat.Png);
#endif
				return System.Convert.ToBase64String(stream.ToArray());
			}
		}

		/// <summary>
		/// Reads an image written by WriteImage.
		/// </summary>
		public virtual IImage ReadImage(JsonValue value)
		{
			string data = (string)value;
			if (string.IsNullOrEmpty(data))
				return null;

#if XAMARIN
			byte[] bytes = System.Convert.FromBase64String(data);
			return ImageSource.FromStream(() => new MemoryStream(bytes));
#else
			using (MemoryStream stream = new MemoryStream(System.Convert.FromBase64String(data)))
				return Microsoft.Maui.Graphics.Skia.SkiaImage.FromStream(stream);
#endif
		}
#elif !XAMARIN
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

#endif
	}
}
