// IxvoTran.Json stands in no part; the WPF build (IxvoTran.Json.Wpf) is written from its callers
// (025's JsonPersistContext, which derives from it, and the diagram items' JSON persistence):
// parses and writes JSON text and converts enums, general objects and the WPF values the callers
// hand it (brushes as XAML, colors, rectangles, sizes, vectors, point lists) to and from JSON
// values. The GDI+ build's context is ../JsonContext.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;

namespace IxvoTran.Json.Wpf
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
		/// Whether resources other than images (SVG drawings, Visio stencils) are written into the
		/// items that use them instead of into shared lists.
		/// </summary>
		protected bool inplaceResources;

		#region Text

		/// <summary>
		/// Parses JSON text into an object; text that is not a JSON object gives null.
		/// </summary>
		public JsonObject Parse(string text)
		{
			return JsonValue.Parse(text) as JsonObject;
		}

		/// <summary>
		/// Writes a JSON object as text.
		/// </summary>
		public string Serialize(JsonObject obj)
		{
			return obj.ToString();
		}

		#endregion

		#region WPF values

		/// <summary>
		/// Writes a brush as XAML text; null is written as null.
		/// </summary>
		public virtual JsonValue WriteBrush(Brush brush)
		{
			if (brush == null)
				return new JsonValue(null);
			return XamlWriter.Save(brush);
		}

		/// <summary>
		/// Reads a brush written by WriteBrush, or a color written by WriteBrushColor.
		/// </summary>
		public virtual Brush ReadBrush(JsonValue value)
		{
			string text = value != null ? (string)value : null;
			if (string.IsNullOrEmpty(text))
				return null;
			if (text[0] == '#')
				return new SolidColorBrush(ReadColor(value));
			return XamlReader.Parse(text) as Brush;
		}

		/// <summary>
		/// Writes a color as "#AARRGGBB" text.
		/// </summary>
		public virtual JsonValue WriteColor(Color color)
		{
			return color.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Reads a color written as "#AARRGGBB", "#RRGGBB" or a color name; null gives
		/// transparent.
		/// </summary>
		public virtual Color ReadColor(JsonValue value)
		{
			string text = value != null ? (string)value : null;
			if (string.IsNullOrEmpty(text))
				return Colors.Transparent;
			return (Color)ColorConverter.ConvertFromString(text);
		}

		/// <summary>
		/// Writes the color of a solid brush; other brushes are written as their XAML.
		/// </summary>
		public virtual JsonValue WriteBrushColor(Brush brush)
		{
			SolidColorBrush solid = brush as SolidColorBrush;
			if (solid != null)
				return WriteColor(solid.Color);
			return WriteBrush(brush);
		}

		/// <summary>
		/// Reads a brush written by WriteBrushColor.
		/// </summary>
		public virtual Brush ReadBrushColor(JsonValue value)
		{
			return ReadBrush(value);
		}

		/// <summary>
		/// Writes a font style, weight or decoration value as its text form.
		/// </summary>
		public virtual JsonValue WriteFontStyle(object value)
		{
			if (value == null)
				return new JsonValue(null);
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Writes a text alignment as its name.
		/// </summary>
		public virtual JsonValue WriteTextAlignment(TextAlignment alignment)
		{
			return alignment.ToString();
		}

		/// <summary>
		/// Writes a rectangle as an object with its position and size.
		/// </summary>
		public virtual JsonValue WriteRect(Rect rect)
		{
			JsonObject obj = new JsonObject();
			obj.Add("x", rect.X);
			obj.Add("y", rect.Y);
			obj.Add("width", rect.Width);
			obj.Add("height", rect.Height);
			return obj;
		}

		/// <summary>
		/// Reads a rectangle written by WriteRect; null gives an empty rectangle at the origin.
		/// </summary>
		public virtual Rect ReadRect(JsonValue value)
		{
			JsonObject obj = value as JsonObject;
			if (obj == null)
				return new Rect();
			return new Rect((double)obj["x"], (double)obj["y"], (double)obj["width"], (double)obj["height"]);
		}

		/// <summary>
		/// Writes a size as an object with its width and height.
		/// </summary>
		public virtual JsonValue WriteSize(Size size)
		{
			if (size.IsEmpty)
				return new JsonValue(null);
			JsonObject obj = new JsonObject();
			obj.Add("width", size.Width);
			obj.Add("height", size.Height);
			return obj;
		}

		/// <summary>
		/// Reads a size written by WriteSize; null gives Size.Empty.
		/// </summary>
		public virtual Size ReadSize(JsonValue value)
		{
			JsonObject obj = value as JsonObject;
			if (obj == null)
				return Size.Empty;
			return new Size((double)obj["width"], (double)obj["height"]);
		}

		/// <summary>
		/// Writes a vector as an object with its components.
		/// </summary>
		public virtual JsonValue WriteVector(Vector vector)
		{
			JsonObject obj = new JsonObject();
			obj.Add("x", vector.X);
			obj.Add("y", vector.Y);
			return obj;
		}

		/// <summary>
		/// Reads a vector written by WriteVector; null gives the zero vector.
		/// </summary>
		public virtual Vector ReadVector(JsonValue value)
		{
			JsonObject obj = value as JsonObject;
			if (obj == null)
				return new Vector();
			return new Vector((double)obj["x"], (double)obj["y"]);
		}

		/// <summary>
		/// Writes points as "x,y x,y ..." text.
		/// </summary>
		public virtual JsonValue WritePointString(IEnumerable points)
		{
			List<string> parts = new List<string>();
			foreach (object item in points)
			{
				Point point = item is System.Windows.Input.StylusPoint ?
					((System.Windows.Input.StylusPoint)item).ToPoint() : (Point)item;
				parts.Add(point.X.ToString("R", CultureInfo.InvariantCulture) + "," +
					point.Y.ToString("R", CultureInfo.InvariantCulture));
			}
			return string.Join(" ", parts);
		}

		/// <summary>
		/// Reads points written by WritePointString.
		/// </summary>
		public virtual System.Windows.Input.StylusPointCollection ReadPointString(JsonValue value)
		{
			System.Windows.Input.StylusPointCollection points = new System.Windows.Input.StylusPointCollection();
			string text = value != null ? (string)value : null;
			if (string.IsNullOrEmpty(text))
				return points;
			foreach (string part in text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] xy = part.Split(',');
				points.Add(new System.Windows.Input.StylusPoint(
					double.Parse(xy[0], CultureInfo.InvariantCulture),
					double.Parse(xy[1], CultureInfo.InvariantCulture)));
			}
			return points;
		}

		/// <summary>
		/// Reads an array of numbers.
		/// </summary>
		public virtual int[] ReadIntArray(JsonValue value)
		{
			if (value == null)
				return new int[0];
			ArrayList list = value.ToArrayList();
			int[] result = new int[list.Count];
			for (int i = 0; i < list.Count; i++)
				result[i] = new JsonValue(list[i]);
			return result;
		}

		#endregion
	}
}
