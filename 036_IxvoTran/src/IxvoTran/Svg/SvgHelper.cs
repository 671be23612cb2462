using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Xml;

namespace IxvoTran.Svg
{
	/// <summary>
	/// Reading of SVG values (lengths, numbers, colours, fonts), small XML helpers and the text
	/// on a path.
	/// </summary>
	internal static class SvgHelper
	{
		// The transform functions as they start a command in a transform list or a style.
		public const string TRANSFORM_MATRIX = "matrix(";
		public const string TRANSFORM_ROTATE = "rotate(";
		public const string TRANSFORM_SCALE = "scale(";
		public const string TRANSFORM_TRANSLATE = "translate(";
		public const string TRANSFORM_SKEWX = "skewX(";
		public const string TRANSFORM_SKEWY = "skewY(";
		public const string STYLE_MATRIX = TRANSFORM_MATRIX;
		public const string STYLE_ROTATE = TRANSFORM_ROTATE;
		public const string STYLE_SCALE = TRANSFORM_SCALE;
		public const string STYLE_TRANSLATE = TRANSFORM_TRANSLATE;
		public const string STYLE_SKEWX = TRANSFORM_SKEWX;
		public const string STYLE_SKEWY = TRANSFORM_SKEWY;

		private static readonly char[] listSeparators = new char[] { ' ', ',', '\t', '\r', '\n' };

		/// <summary>
		/// Reads a length such as "12", "12px", "9pt" or "2.5mm" in user units (pixels at 96
		/// dpi); relative units (em, ex, %) keep their number. Text that is no number gives 0.
		/// </summary>
		public static double GetDouble(string value)
		{
			return GetNumber(value, 0);
		}

		public static double ConvertToDouble(string value)
		{
			return GetNumber(value, 0);
		}

		public static double ConvertToDouble(string value, double defaultValue)
		{
			return GetNumber(value, defaultValue);
		}

		/// <summary>
		/// Reads a length as GetDouble does; text that is no number gives defaultValue.
		/// </summary>
		public static double GetNumber(string value, double defaultValue)
		{
			if (string.IsNullOrEmpty(value))
				return defaultValue;

			value = value.Trim();
			int end = NumberLength(value);
			double number;
			if (end == 0 || !double.TryParse(value.Substring(0, end), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
				return defaultValue;

			switch (value.Substring(end).Trim().ToLowerInvariant())
			{
				case "pt": return number * 96 / 72;
				case "pc": return number * 16;
				case "mm": return number * 96 / 25.4;
				case "cm": return number * 96 / 2.54;
				case "in": return number * 96;
				default: return number;
			}
		}

		/// <summary>
		/// Reads an attribute that holds one length or a list of them: one value goes to value and
		/// empties values; a list goes to values, its first entry to value. An empty attribute
		/// changes neither.
		/// </summary>
		public static void GetNumberOrList(string text, ref double value, ref double[] values)
		{
			if (string.IsNullOrEmpty(text) || text.Trim().Length == 0)
				return;

			double[] numbers = GetNumberList(text);
			if (numbers.Length == 1)
			{
				value = numbers[0];
				values = new double[0];
				return;
			}
			values = numbers;
			value = values[0];
		}

		/// <summary>
		/// Reads numbers separated by commas or whitespace, e.g. a stroke-dasharray; null, empty
		/// or "none" gives null.
		/// </summary>
		public static double[] GetNumberList(string text)
		{
			if (string.IsNullOrEmpty(text) || text.Trim() == "none")
				return null;

			string[] parts = text.Split(listSeparators, StringSplitOptions.RemoveEmptyEntries);
			double[] result = new double[parts.Length];
			for (int i = 0; i < parts.Length; i++)
				result[i] = GetDouble(parts[i]);
			return result;
		}

		/// <summary>
		/// The unit of a length ("px", "em", "%", ...), or an empty string.
		/// </summary>
		public static string GetUnitStr(string value)
		{
			if (string.IsNullOrEmpty(value))
				return string.Empty;

			value = value.Trim();
			return value.Substring(NumberLength(value)).Trim().ToLowerInvariant();
		}

		private static int NumberLength(string value)
		{
			int i = 0;
			while (i < value.Length && (char.IsDigit(value[i]) || value[i] == '.' || value[i] == '-' || value[i] == '+' ||
				((value[i] == 'e' || value[i] == 'E') && i > 0 && i + 1 < value.Length && (char.IsDigit(value[i + 1]) || value[i + 1] == '-' || value[i + 1] == '+'))))
				i++;
			return i;
		}

		/// <summary>
		/// An orient angle in degrees; text that is no number gives 0.
		/// </summary>
		public static double GetOrient(string orient)
		{
			return GetDouble(orient);
		}

		/// <summary>
		/// A fill colour: a missing value or text that names no colour gives black (the SVG
		/// default fill), "none" gives transparent.
		/// </summary>
		public static object GetSolidColorBrush(string value)
		{
			if (string.IsNullOrEmpty(value))
				return Colors.Black;

			object color = ParseColor(value);
			return color ?? Colors.Black;
		}

		/// <summary>
		/// A stroke or stop colour: a missing value, "none" or "transparent" gives transparent;
		/// text that names no colour gives null.
		/// </summary>
		public static object GetPenBrush(string value)
		{
			if (string.IsNullOrEmpty(value))
				return Colors.Transparent;
			return ParseColor(value);
		}

		private static object ParseColor(string value)
		{
			value = value.Trim();
			string lower = value.ToLowerInvariant();
			if (lower == "none" || lower == "transparent")
				return Colors.Transparent;

			try
			{
				if (lower.StartsWith("#"))
				{
					string hex = value.Substring(1);
					if (hex.Length == 3)
						hex = new string(new char[] { hex[0], hex[0], hex[1], hex[1], hex[2], hex[2] });
					if (hex.Length != 6)
						return null;
					int rgb = int.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
					return Color.FromRgb((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb);
				}

				if (lower.StartsWith("rgb"))
				{
					string[] parts = Arguments(value);
					byte a = parts.Length > 3 ? ToByte(parts[3], true) : (byte)255;
					return Color.FromArgb(a, ToByte(parts[0], false), ToByte(parts[1], false), ToByte(parts[2], false));
				}

				if (lower.StartsWith("hsl"))
				{
					string[] parts = Arguments(value);
					return (Color)new HslColor(
						double.Parse(parts[0], CultureInfo.InvariantCulture),
						double.Parse(parts[1].TrimEnd('%'), CultureInfo.InvariantCulture) / 100,
						double.Parse(parts[2].TrimEnd('%'), CultureInfo.InvariantCulture) / 100);
				}

				object named = ColorConverter.ConvertFromString(value);
				if (named is Color)
					return named;
			}
			catch (FormatException)
			{
			}
			catch (IndexOutOfRangeException)
			{
			}
			return null;
		}

		private static string[] Arguments(string function)
		{
			int open = function.IndexOf('(');
			int close = function.LastIndexOf(')');
			string inner = function.Substring(open + 1, (close > open ? close : function.Length) - open - 1);
			return inner.Split(listSeparators, StringSplitOptions.RemoveEmptyEntries);
		}

		private static byte ToByte(string text, bool alpha)
		{
			double value;
			if (text.EndsWith("%"))
				value = double.Parse(text.TrimEnd('%'), CultureInfo.InvariantCulture) * 2.55;
			else
				value = double.Parse(text, CultureInfo.InvariantCulture) * (alpha ? 255 : 1);
			return (byte)Math.Max(0, Math.Min(255, Math.Round(value)));
		}

		/// <summary>
		/// The first family of a font-family list such as "'Segoe UI', Arial, sans-serif"; the
		/// generic names map to WPF's families.
		/// </summary>
		public static FontFamily GetFontFamily(string value)
		{
			if (!string.IsNullOrEmpty(value))
			{
				foreach (string item in value.Split(','))
				{
					string name = item.Trim().Trim('\'', '"').Trim();
					switch (name.ToLowerInvariant())
					{
						case "": continue;
						case "serif": return new FontFamily("Times New Roman");
						case "sans-serif": return new FontFamily("Arial");
						case "monospace": return new FontFamily("Courier New");
					}
					return new FontFamily(name);
				}
			}
			return new FontFamily("Arial");
		}

		/// <summary>
		/// Collapses the whitespace of a text node as SVG does by default: line breaks go, tabs
		/// become spaces, and runs of spaces become one.
		/// </summary>
		public static string CleanStyleValue(string value)
		{
			if (value == null)
				return null;

			StringBuilder result = new StringBuilder(value.Length);
			foreach (char c in value)
			{
				if (c == '\n' || c == '\r')
					continue;
				char ch = c == '\t' ? ' ' : c;
				if (ch == ' ' && result.Length > 0 && result[result.Length - 1] == ' ')
					continue;
				result.Append(ch);
			}
			return result.ToString();
		}

		public static bool HasAttribute(XmlElement element, string name)
		{
			return element.HasAttribute(name);
		}

		/// <summary>
		/// Whether no ancestor of the element has the given name.
		/// </summary>
		public static bool IsElementTopLevelInDocumentTree(XmlElement element, string name)
		{
			for (XmlNode node = element.ParentNode; node != null; node = node.ParentNode)
			{
				if (node.Name == name || node.LocalName == name)
					return false;
			}
			return true;
		}

		/// <summary>
		/// The element of a subtree whose markup equals that of the given element (of another
		/// document), or null.
		/// </summary>
		public static XmlElement FindDescendantByName(XmlElement root, XmlElement element)
		{
			string xml = element.OuterXml;
			if (root.OuterXml == xml)
				return root;

			foreach (XmlNode node in root.GetElementsByTagName("*"))
			{
				if (node.OuterXml == xml)
					return (XmlElement)node;
			}
			return null;
		}

		/// <summary>
		/// Removes the child elements of parent other than the one whose markup equals child's.
		/// </summary>
		public static void RemoveChildFromParentNode(XmlElement parent, XmlElement child)
		{
			List<XmlNode> remove = new List<XmlNode>();
			foreach (XmlNode node in parent.ChildNodes)
			{
				if (node is XmlElement && node != child && node.OuterXml != child.OuterXml)
					remove.Add(node);
			}
			foreach (XmlNode node in remove)
				parent.RemoveChild(node);
		}

		/// <summary>
		/// The outermost text element that contains the given text.
		/// </summary>
		public static SvgText GetParentText(SvgText text)
		{
			SvgText result = text;
			while (result.TextContainer != null && result.TextContainer != result)
				result = result.TextContainer;
			return result;
		}

		/// <summary>
		/// Lays a text along a path with TextPathRenderer and returns where the next run goes on.
		/// </summary>
		public static Point GetTextGeometries(DrawingContext context, string text, TextRun run, Font font,
			Pen pen, Brush brush, double startOffset, PathGeometry path, Point position, double dx, double dy)
		{
			TextPathRenderer renderer = new TextPathRenderer();
			renderer.RenderTextOnPath(context, text, run, font, pen, brush, startOffset, path, position, dx, dy);
			return renderer.LastPoint;
		}
	}
}
