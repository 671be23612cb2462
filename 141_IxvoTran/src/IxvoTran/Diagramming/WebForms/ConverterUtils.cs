using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace IxvoTran.Diagramming.WebForms
{
	/// <summary>
	/// Value conversions shared by the JSON converters: colors as the client's CSS strings, images
	/// as base64 PNG, text as base64 UTF-8, point lists as text, font sizes between the diagram's
	/// measure unit and points, and the JSON names of AutoJson properties.
	/// </summary>
	internal static class ConverterUtils
	{
		/// <summary>
		/// An opaque color becomes "#rrggbb", any other "rgba(r,g,b,a)" with alpha from 0 to 1.
		/// </summary>
		public static string ColorToString(Color color)
		{
			if (color.A == 255)
				return ColorToHex(color);
			return string.Format(CultureInfo.InvariantCulture, "rgba({0},{1},{2},{3})",
				color.R, color.G, color.B, Math.Round(color.A / 255.0, 3));
		}

		/// <summary>
		/// Reads what <see cref="ColorToString"/> writes, "rgb(r,g,b)", and the HTML color names.
		/// </summary>
		public static Color StringToColor(string text)
		{
			Match m = Regex.Match(text, @"^\s*rgba?\(\s*(\d+)\s*,\s*(\d+)\s*,\s*(\d+)\s*(?:,\s*([\d.]+)\s*)?\)\s*$");
			if (!m.Success)
				return ColorTranslator.FromHtml(text);
			int alpha = m.Groups[4].Success ?
				(int)Math.Round(double.Parse(m.Groups[4].Value, CultureInfo.InvariantCulture) * 255) : 255;
			return Color.FromArgb(alpha, int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value));
		}

		/// <summary>
		/// The color of a solid brush as "#rrggbb"; null for no brush or another kind of brush.
		/// </summary>
		public static string BrushToHex(IxvoTran.Drawing.Brush brush)
		{
			IxvoTran.Drawing.SolidBrush solid = brush as IxvoTran.Drawing.SolidBrush;
			return solid != null ? ColorToHex(solid.Color) : null;
		}

		/// <summary>
		/// The pen's color as "#rrggbb"; null for no pen.
		/// </summary>
		public static string PenToHex(IxvoTran.Drawing.Pen pen)
		{
			return pen != null ? ColorToHex(pen.Color) : null;
		}

		/// <summary>
		/// The color of a solid brush as <see cref="ColorToString(Color)"/> writes it; null for no
		/// brush or another kind of brush.
		/// </summary>
		public static string ColorToString(IxvoTran.Drawing.Brush brush)
		{
			IxvoTran.Drawing.SolidBrush solid = brush as IxvoTran.Drawing.SolidBrush;
			return solid != null ? ColorToString(solid.Color) : null;
		}

		/// <summary>
		/// The color of a solid brush as "#rrggbb", as HTML attributes take it.
		/// </summary>
		public static string ColorToHTML(IxvoTran.Drawing.Brush brush)
		{
			return BrushToHex(brush);
		}

		/// <summary>
		/// A brush for the client: a solid brush as its color string, any other brush as itself,
		/// for the serializer's BrushConverter.
		/// </summary>
		public static object SerializeBrush(IxvoTran.Drawing.Brush brush)
		{
			IxvoTran.Drawing.SolidBrush solid = brush as IxvoTran.Drawing.SolidBrush;
			return solid != null ? ColorToString(solid.Color) : (object)brush;
		}

		/// <summary>
		/// The pen's color as <see cref="ColorToString(Color)"/> writes it; null for no pen.
		/// </summary>
		public static string PenToString(IxvoTran.Drawing.Pen pen)
		{
			return pen != null ? ColorToString(pen.Color) : null;
		}

		/// <summary>
		/// The brush a pen draws with (a solid brush of its color when it has none); null for no
		/// pen.
		/// </summary>
		public static IxvoTran.Drawing.Brush PenToBrush(IxvoTran.Drawing.Pen pen)
		{
			if (pen == null)
				return null;
			return pen.Brush ?? new IxvoTran.Drawing.SolidBrush(pen.Color);
		}

		/// <summary>
		/// Text as Base64 of its UTF-8 bytes.
		/// </summary>
		public static string Base64Encode(string text)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
		}

		/// <summary>
		/// Reads what <see cref="Base64Encode"/> writes.
		/// </summary>
		public static string Base64Decode(string text)
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(text));
		}

		/// <summary>
		/// Points as "x,y" pairs separated by spaces.
		/// </summary>
		public static string xPointToString(List<PointF> points)
		{
			StringBuilder text = new StringBuilder();
			foreach (PointF point in points)
			{
				if (text.Length > 0)
					text.Append(' ');
				text.Append(point.X.ToString(CultureInfo.InvariantCulture));
				text.Append(',');
				text.Append(point.Y.ToString(CultureInfo.InvariantCulture));
			}
			return text.ToString();
		}

		/// <summary>
		/// Reads what <see cref="xPointToString"/> writes.
		/// </summary>
		public static List<PointF> xPointFromString(string text)
		{
			List<PointF> points = new List<PointF>();
			foreach (string pair in text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] xy = pair.Split(',');
				points.Add(new PointF(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture)));
			}
			return points;
		}

		/// <summary>
		/// The JSON name of a property marked AutoJson: its name with the first letter in lower
		/// case, as the client's names are.
		/// </summary>
		public static string GetJsonPropertyName(string propertyName)
		{
			if (string.IsNullOrEmpty(propertyName))
				return propertyName;
			return char.ToLowerInvariant(propertyName[0]) + propertyName.Substring(1);
		}

		static string ColorToHex(Color color)
		{
			return string.Format("#{0:x2}{1:x2}{2:x2}", color.R, color.G, color.B);
		}

		public static string ImageToBase64(Image image)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				image.Save(stream, ImageFormat.Png);
				return Convert.ToBase64String(stream.ToArray());
			}
		}

		public static Image Base64ToImage(string text)
		{
			return Image.FromStream(new MemoryStream(Convert.FromBase64String(text)));
		}

		/// <summary>
		/// A font size given in <paramref name="unit"/>, in points; a missing or unreadable size
		/// gives 9 points.
		/// </summary>
		public static float SingleFromUnit(object size, MeasureUnit unit)
		{
			float value;
			if (size == null || !float.TryParse(size.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
				return 9f;
			return (float)unit.Convert(value, MeasureUnit.Point);
		}

		/// <summary>
		/// The font's size in <paramref name="unit"/>.
		/// </summary>
		public static float FloatUnitFromFloat(Font font, MeasureUnit unit)
		{
			return (float)MeasureUnit.FromGraphicsUnit(font.Unit).Convert(font.Size, unit);
		}
	}
}
