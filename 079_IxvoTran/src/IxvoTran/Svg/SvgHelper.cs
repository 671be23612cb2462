using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Text;
using System.Xml;
using IxvoTran.Drawing;

namespace IxvoTran.Svg
{
	/// <summary>
	/// Parses SVG attribute values (lengths, number lists, colors, fonts) and walks the XML of a
	/// document for the element classes.
	/// </summary>
	internal static class SvgHelper
	{
		private static readonly char[] listSeparators = new char[] { ' ', ',', '\t', '\r', '\n' };

		/// <summary>
		/// Reads a length such as "12", "12px", "9pt" or "2.5mm" in user units (pixels at 96 dpi).
		/// Relative units (em, ex, %) keep their number; the caller scales them. Text that is
		/// not a number gives 0.
		/// </summary>
		public static float ParseLength(string value)
		{
			return ParseLengthOrDefault(value, 0);
		}

		/// <summary>
		/// Reads a length as <see cref="ParseLength"/> does; text that is not a number gives
		/// defaultValue.
		/// </summary>
		public static float ParseLengthOrDefault(string value, float defaultValue)
		{
			if (string.IsNullOrEmpty(value))
				return defaultValue;

			value = value.Trim();
			int end = NumberLength(value);
			float number;
			if (end == 0 || !float.TryParse(value.Substring(0, end), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
				return defaultValue;

			switch (value.Substring(end).Trim().ToLowerInvariant())
			{
				case "pt": return number * 96f / 72f;
				case "pc": return number * 16f;
				case "mm": return number * 96f / 25.4f;
				case "cm": return number * 96f / 2.54f;
				case "in": return number * 96f;
				default: return number;
			}
		}

		/// <summary>
		/// Reads a coordinate attribute that holds one length or a list of them. A single value
		/// goes to value and leaves values null; a list goes to values, and its first entry to
		/// value. An empty attribute leaves both unchanged.
		/// </summary>
		public static void ParseLengthOrList(string text, ref float value, ref float[] values)
		{
			if (string.IsNullOrEmpty(text) || text.Trim().Length == 0)
				return;

			string[] parts = text.Split(listSeparators, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 1)
			{
				value = ParseLength(parts[0]);
				values = null;
				return;
			}

			values = new float[parts.Length];
			for (int i = 0; i < parts.Length; i++)
				values[i] = ParseLength(parts[i]);
			value = values[0];
		}

		/// <summary>
		/// Reads a list of numbers separated by commas or whitespace, e.g. a stroke-dasharray.
		/// Null, empty or "none" gives null.
		/// </summary>
		public static float[] ParseFloatList(string text)
		{
			if (string.IsNullOrEmpty(text) || text.Trim() == "none")
				return null;

			string[] parts = text.Split(listSeparators, StringSplitOptions.RemoveEmptyEntries);
			float[] result = new float[parts.Length];
			for (int i = 0; i < parts.Length; i++)
				result[i] = ParseLength(parts[i]);
			return result;
		}

		/// <summary>
		/// Returns the unit of a length ("px", "em", "%", ...), or an empty string when it has none.
		/// </summary>
		public static string GetFontSizeUnit(string value)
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
		/// Reads a fill color: a missing value gives black (the SVG default fill) and "none"
		/// gives transparent.
		/// </summary>
		public static object ParseColorOrBlack(string value)
		{
			if (string.IsNullOrEmpty(value))
				return Color.Black;

			object color = ParseColorOrTransparent(value);
			return color ?? Color.Black;
		}

		/// <summary>
		/// Reads a stroke or stop color: a missing value, "none" or "transparent" gives
		/// transparent, and text that names no color gives null.
		/// </summary>
		public static object ParseColorOrTransparent(string value)
		{
			if (string.IsNullOrEmpty(value))
				return Color.Transparent;

			value = value.Trim();
			string lower = value.ToLowerInvariant();
			if (lower == "none" || lower == "transparent")
				return Color.Transparent;

			try
			{
				if (lower.StartsWith("#"))
				{
					string hex = value.Substring(1);
					if (hex.Length == 3)
						hex = new string(new char[] { hex[0], hex[0], hex[1], hex[1], hex[2], hex[2] });
					if (hex.Length != 6)
						return null;
					return Color.FromArgb(255, Color.FromArgb(int.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture)));
				}

				if (lower.StartsWith("rgb"))
				{
					string[] parts = Arguments(value);
					int a = parts.Length > 3 ? ToByte(parts[3], true) : 255;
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

				Color named = Color.FromName(value);
				if (named.IsKnownColor)
					return Color.FromArgb(named.ToArgb());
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

		private static int ToByte(string text, bool alpha)
		{
			double value;
			if (text.EndsWith("%"))
				value = double.Parse(text.TrimEnd('%'), CultureInfo.InvariantCulture) * 2.55;
			else
				value = double.Parse(text, CultureInfo.InvariantCulture) * (alpha ? 255 : 1);
			return (int)Math.Max(0, Math.Min(255, Math.Round(value)));
		}

		/// <summary>
		/// Returns the first installed family of a font-family list such as
		/// "'Segoe UI', Arial, sans-serif"; the generic names map to GDI+'s generic families.
		/// </summary>
		public static FontFamily CreateFontFamily(string value)
		{
			if (!string.IsNullOrEmpty(value))
			{
				foreach (string item in value.Split(','))
				{
					string name = item.Trim().Trim('\'', '"').Trim();
					switch (name.ToLowerInvariant())
					{
						case "": continue;
						case "serif": return FontFamily.GenericSerif;
						case "sans-serif": return FontFamily.GenericSansSerif;
						case "monospace": return FontFamily.GenericMonospace;
					}

					foreach (FontFamily family in FontFamily.Families)
					{
						if (string.Equals(family.Name, name, StringComparison.OrdinalIgnoreCase))
							return family;
					}
				}
			}

			return FontFamily.GenericSansSerif;
		}

		/// <summary>
		/// Applies a CSS font shorthand ("italic bold 12px Arial, sans-serif") to an element:
		/// style and weight words come first, then the size (optionally "/line-height"), then the
		/// family list.
		/// </summary>
		public static void ApplyFontShorthand(string value, SvgElement element)
		{
			if (string.IsNullOrEmpty(value))
				return;

			string[] words = value.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < words.Length; i++)
			{
				string word = words[i];
				string lower = word.ToLowerInvariant();
				if (lower == "italic" || lower == "oblique")
					element.FontStyleSvg = lower;
				else if (lower == "bold" || lower == "bolder" || lower == "lighter" || (lower.Length == 3 && lower.EndsWith("00")))
					element.FontWeight = lower;
				else if (lower == "normal" || lower == "small-caps")
					continue;
				else if (NumberLength(word) > 0)
				{
					string size = word.Split('/')[0];
					element.FontSize = ParseLengthOrDefault(size, element.FontSize);
					element.FontSizeUnit = GetFontSizeUnit(size);
					if (i + 1 < words.Length)
						element.FontFamily = CreateFontFamily(string.Join(" ", words, i + 1, words.Length - i - 1));
					return;
				}
			}
		}

		/// <summary>
		/// Collapses the whitespace of a text node as SVG does by default: line breaks and tabs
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

		/// <summary>
		/// Returns whether an ancestor of the element has the specified name.
		/// </summary>
		public static bool HasAncestorNamed(XmlNode element, string name)
		{
			for (XmlNode node = element.ParentNode; node != null; node = node.ParentNode)
			{
				if (node.Name == name || node.LocalName == name)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns whether no ancestor of the element has the specified name.
		/// </summary>
		public static bool HasNoAncestorNamed(XmlNode element, string name)
		{
			return !HasAncestorNamed(element, name);
		}

		/// <summary>
		/// Returns the child elements with the specified name; a "prefix:name" also matches the
		/// name without a prefix.
		/// </summary>
		public static List<XmlElement> GetChildElementsByName(XmlElement element, string name)
		{
			string localName = name.Substring(name.IndexOf(':') + 1);
			List<XmlElement> result = new List<XmlElement>();
			foreach (XmlNode child in element.ChildNodes)
			{
				XmlElement childElement = child as XmlElement;
				if (childElement != null && (childElement.Name == name || childElement.LocalName == localName))
					result.Add(childElement);
			}
			return result;
		}

		/// <summary>
		/// Finds the element of a subtree whose markup equals that of the specified element.
		/// </summary>
		public static XmlElement FindElementByOuterXml(XmlElement root, XmlElement element)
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
		/// Removes all child elements of parent except child.
		/// </summary>
		public static void RemoveOtherChildren(XmlElement parent, XmlElement child)
		{
			List<XmlNode> remove = new List<XmlNode>();
			foreach (XmlNode node in parent.ChildNodes)
			{
				if (node is XmlElement && node != child)
					remove.Add(node);
			}
			foreach (XmlNode node in remove)
				parent.RemoveChild(node);
		}

		/// <summary>
		/// Returns the outermost text element that contains the specified text span.
		/// </summary>
		public static SvgText GetRootTextContainer(SvgText text)
		{
			SvgText result = text;
			while (result.TextContainer != null && result.TextContainer != result)
				result = result.TextContainer;
			return result;
		}

		/// <summary>
		/// Draws a text along a path with <see cref="PathTextPlacer"/> and returns the point where
		/// the next span continues.
		/// </summary>
		public static PointF DrawPathLabel(IGraphics graphics, string text, TextSpan span, Font font,
			Pen pen, Brush brush, float startOffset, GraphicsPath path, PointF position, float dx, float dy)
		{
			PathTextPlacer placer = new PathTextPlacer();
			placer.LayoutText(graphics, text, span, font, pen, brush, startOffset, path, position, dx, dy);
			return placer.LastPoint;
		}
	}
}
