#if MAUI
using System;
using System.Globalization;
using System.Text;
using System.Xml;
using IxvoTran.Diagramming;
using IxvoTran.Drawing;

// The MAUI.Graphics flavour of the diagram core: the text form of brushes and pens that the XML
// persistence writes. In the GDI+ flavour IxvoTran.Common's brushes and pen derive from
// IxvoTran.Drawing.GraphicObject, which writes it; in this flavour they have no common base, so
// this class writes and reads the same text: the type name, a colon and the object's own data.

/// <summary>
/// Stores brushes and pens as text, in the form of the GDI+ flavour's GraphicObject.
/// </summary>
internal static class GdiGraphicObject
{
	public static bool Is(object value) => value is Brush || value is Pen;

	public static bool IsAssignableFrom(Type type) =>
		typeof(Brush).IsAssignableFrom(type) || typeof(Pen).IsAssignableFrom(type);

	/// <summary>
	/// Returns the text form of a brush or pen; null gives an empty string.
	/// </summary>
	public static string Serialize(object obj)
	{
		if (obj == null)
			return string.Empty;

		return obj.GetType().Name + ":" + SerializeData(obj);
	}

	/// <summary>
	/// Creates a brush or pen from its text form; an empty text gives null.
	/// </summary>
	public static object Deserialize(string representation)
	{
		if (string.IsNullOrEmpty(representation))
			return null;

		representation = representation.Trim();
		if (representation.StartsWith("<"))
			return DeserializeXml(representation);

		int colon = representation.IndexOf(':');
		if (colon < 0)
			throw new FormatException(representation);

		return DeserializeData(representation.Substring(0, colon).Trim(), representation.Substring(colon + 1));
	}

	private static string SerializeData(object obj)
	{
		StringBuilder b = new StringBuilder();
		switch (obj)
		{
			case SolidBrush solid:
				b.Append(Converter.FromColor(solid.Color));
				break;
			case LinearGradientBrush linear:
				// "color1;color2;angle;blend factors;blend positions;colors;color positions".
				b.Append(Converter.FromColor(linear.LinearColors[0])).Append(';');
				b.Append(Converter.FromColor(linear.LinearColors[1])).Append(';');
				b.Append(Converter.FromSingle((float)linear.Angle)).Append(';');
				b.Append(linear.Blend != null ? FromSingles(linear.Blend.Factors) : "").Append(';');
				b.Append(linear.Blend != null ? FromSingles(linear.Blend.Positions) : "").Append(';');
				b.Append(linear.InterpolationColors != null ? FromColors(linear.InterpolationColors.Colors) : "").Append(';');
				b.Append(linear.InterpolationColors != null ? FromSingles(linear.InterpolationColors.Positions) : "");
				break;
			case HatchBrush hatch:
				// "style;foreground;background".
				b.Append(Converter.FromInt32((int)hatch.HatchStyle)).Append(';');
				b.Append(Converter.FromColor(hatch.ForegroundColor)).Append(';');
				b.Append(Converter.FromColor(hatch.BackgroundColor));
				break;
			case PathGradientBrush path:
				// "surrounding;center;centerX;centerY;colors;color positions".
				b.Append(Converter.FromColor(path.SurroundingColor)).Append(';');
				b.Append(Converter.FromColor(path.CenterColor)).Append(';');
				b.Append(Converter.FromSingle((float)path.CenterPoint.X)).Append(';');
				b.Append(Converter.FromSingle((float)path.CenterPoint.Y)).Append(';');
				b.Append(path.InterpolationColors != null ? FromColors(path.InterpolationColors.Colors) : "").Append(';');
				b.Append(path.InterpolationColors != null ? FromSingles(path.InterpolationColors.Positions) : "");
				break;
			case TextureBrush texture:
				// "image;wrapMode"; with no image the text starts with the separator.
				if (texture.Image != null)
					b.Append(Converter.FromImage(texture.Image));
				b.Append(';').Append(Converter.FromInt32((int)texture.WrapMode));
				break;
			case Pen pen:
				// Fields are separated by '|' since the brush text uses ';' and ':'.
				b.Append(Converter.FromColor(pen.Color)).Append('|');
				b.Append(Converter.FromSingle((float)pen.Width)).Append('|');
				b.Append(Converter.FromInt32((int)pen.DashStyle)).Append('|');
				b.Append(pen.DashPattern != null ? FromSingles(Array.ConvertAll(pen.DashPattern, v => (float)v)) : "").Append('|');
				b.Append(Converter.FromSingle((float)pen.DashOffset)).Append('|');
				b.Append(Converter.FromInt32((int)pen.LineJoin)).Append('|');
				b.Append(Converter.FromSingle((float)pen.MiterLimit)).Append('|');
				b.Append(Converter.FromInt32((int)pen.Alignment)).Append('|');
				b.Append(FromSingles(pen.CompoundArray)).Append('|');
				b.Append(Serialize(pen.Brush));
				break;
			default:
				throw new FormatException(obj.GetType().Name);
		}
		return b.ToString();
	}

	private static object DeserializeData(string name, string representation)
	{
		string[] args;
		switch (name)
		{
			case "SolidBrush":
				return new SolidBrush(Converter.ToColor(representation));
			case "LinearGradientBrush":
				args = representation.Split(';');
				var linear = new LinearGradientBrush(Converter.ToColor(args[0]), Converter.ToColor(args[1]), Converter.ToSingle(args[2]));
				if (args.Length > 4 && args[3].Length > 0)
					linear.Blend = new Blend { Factors = ToSingles(args[3]), Positions = ToSingles(args[4]) };
				if (args.Length > 6 && args[5].Length > 0)
					linear.InterpolationColors = new ColorBlend { Colors = ToColors(args[5]), Positions = ToSingles(args[6]) };
				return linear;
			case "HatchBrush":
				args = representation.Split(';');
				return new HatchBrush((HatchStyle)Converter.ToInt32(args[0]), Converter.ToColor(args[1]), Converter.ToColor(args[2]));
			case "PathGradientBrush":
				args = representation.Split(';');
				var path = new PathGradientBrush(Converter.ToColor(args[0]), Converter.ToColor(args[1]));
#if XAMARIN
				path.CenterPoint = new Xamarin.Forms.Point(Converter.ToSingle(args[2]), Converter.ToSingle(args[3]));
#else
				path.CenterPoint = new PointF(Converter.ToSingle(args[2]), Converter.ToSingle(args[3]));
#endif
				if (args.Length > 5 && args[4].Length > 0)
					path.InterpolationColors = new ColorBlend { Colors = ToColors(args[4]), Positions = ToSingles(args[5]) };
				return path;
			case "TextureBrush":
				args = representation.Split(';');
				Image image = args[0].Length > 0 ? Converter.ToImage(args[0]) : null;
				return new TextureBrush(image, (WrapMode)Converter.ToInt32(args[1]));
			case "Pen":
				args = representation.Split(new char[] { '|' }, 10);
				float[] dashPattern = ToSingles(args[3]);
				return new Pen(Converter.ToColor(args[0]), Converter.ToSingle(args[1]))
				{
					DashStyle = (DashStyle)Converter.ToInt32(args[2]),
					DashPattern = dashPattern != null ? Array.ConvertAll(dashPattern, v => (double)v) : null,
					DashOffset = Converter.ToSingle(args[4]),
					LineJoin = (LineJoin)Converter.ToInt32(args[5]),
					MiterLimit = Converter.ToSingle(args[6]),
					Alignment = (PenAlignment)Converter.ToInt32(args[7]),
					CompoundArray = ToSingles(args[8]),
					Brush = Deserialize(args[9]) as Brush
				};
		}
		throw new FormatException(name);
	}

	private static string FromSingles(float[] values)
	{
		if (values == null)
			return string.Empty;

		return string.Join(" ", Array.ConvertAll(values, Converter.FromSingle));
	}

	private static float[] ToSingles(string text)
	{
		if (string.IsNullOrEmpty(text))
			return null;

		return Array.ConvertAll(text.Split(' '), Converter.ToSingle);
	}

	private static string FromColors(Color[] colors)
	{
		if (colors == null)
			return string.Empty;

		return string.Join(" ", Array.ConvertAll(colors, Converter.FromColor));
	}

	private static Color[] ToColors(string text)
	{
		if (string.IsNullOrEmpty(text))
			return null;

		return Array.ConvertAll(text.Split(' '), Converter.ToColor);
	}

	private static object DeserializeXml(string representation)
	{
		XmlDocument document = new XmlDocument();
		document.LoadXml(representation);
		XmlElement element = document.DocumentElement;

		Color color = Converter.ToColor("#" + element.GetAttribute("Color"));
		if (element.Name == "SolidBrush")
			return new SolidBrush(color);

		if (element.Name == "LinearGradientBrush")
		{
			// Points holds the start and end of the gradient axis as "x1,y1;x2,y2" in units of
			// 1/16384 of the filled area.
			float angle = 0;
			string[] points = element.GetAttribute("Points").Split(';');
			if (points.Length == 2)
			{
				string[] p1 = points[0].Split(',');
				string[] p2 = points[1].Split(',');
				double dx = double.Parse(p2[0], CultureInfo.InvariantCulture) - double.Parse(p1[0], CultureInfo.InvariantCulture);
				double dy = double.Parse(p2[1], CultureInfo.InvariantCulture) - double.Parse(p1[1], CultureInfo.InvariantCulture);
				angle = (float)(Math.Atan2(dy, dx) * 180 / Math.PI);
			}
			return new LinearGradientBrush(color, Converter.ToColor("#" + element.GetAttribute("EndColor")), angle);
		}

		throw new FormatException(element.Name);
	}
}
#endif
