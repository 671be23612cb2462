using System;
using System.Globalization;
using System.Xml;

namespace IxvoTran.Drawing
{
	/// <summary>
	/// Base class of the brushes and pens, which can be stored as text.
	/// </summary>
	/// <remarks>
	/// The text form of an object is its type name, a colon and the object's own data, e.g.
	/// "SolidBrush:#FF000000". <see cref="Deserialize"/> also reads the XML form
	/// &lt;LinearGradientBrush Color="ff454a54" EndColor="ff383c42" Points="0,0;0,16384"/&gt;.
	/// </remarks>
	[Serializable]
	public abstract class GraphicObject : ICloneable
	{
		/// <summary>
		/// Makes a copy of the object.
		/// </summary>
		public abstract object Clone();

		internal abstract string SerializeData();

		internal abstract void DeserializeData(string representation);

		/// <summary>
		/// Returns the text form of a graphic object; null gives an empty string.
		/// </summary>
		public static string Serialize(GraphicObject obj)
		{
			if (obj == null)
				return string.Empty;

			return obj.GetType().Name + ":" + obj.SerializeData();
		}

		/// <summary>
		/// Creates a graphic object from its text form; an empty text gives null.
		/// </summary>
		public static GraphicObject Deserialize(string representation)
		{
			if (string.IsNullOrEmpty(representation))
				return null;

			representation = representation.Trim();
			if (representation.StartsWith("<"))
				return DeserializeXml(representation);

			int colon = representation.IndexOf(':');
			if (colon < 0)
				throw new FormatException(representation);

			Type type = GetGraphicType(representation.Substring(0, colon));
			return (GraphicObject)Activator.CreateInstance(type, representation.Substring(colon + 1));
		}

		internal static string FromSingles(float[] values)
		{
			if (values == null)
				return string.Empty;

			string[] texts = new string[values.Length];
			for (int i = 0; i < values.Length; i++)
				texts[i] = Convert.FromSingle(values[i]);
			return string.Join(" ", texts);
		}

		internal static float[] ToSingles(string text)
		{
			if (string.IsNullOrEmpty(text))
				return null;

			string[] texts = text.Split(' ');
			float[] values = new float[texts.Length];
			for (int i = 0; i < texts.Length; i++)
				values[i] = Convert.ToSingle(texts[i]);
			return values;
		}

		internal static string FromColors(System.Drawing.Color[] colors)
		{
			if (colors == null)
				return string.Empty;

			string[] texts = new string[colors.Length];
			for (int i = 0; i < colors.Length; i++)
				texts[i] = Convert.FromColor(colors[i]);
			return string.Join(" ", texts);
		}

		internal static System.Drawing.Color[] ToColors(string text)
		{
			if (string.IsNullOrEmpty(text))
				return null;

			string[] texts = text.Split(' ');
			System.Drawing.Color[] colors = new System.Drawing.Color[texts.Length];
			for (int i = 0; i < texts.Length; i++)
				colors[i] = Convert.ToColor(texts[i]);
			return colors;
		}

		private static Type GetGraphicType(string name)
		{
			Type type = typeof(GraphicObject).Assembly.GetType(typeof(GraphicObject).Namespace + "." + name.Trim());
			if (type == null || !typeof(GraphicObject).IsAssignableFrom(type))
				throw new FormatException(name);

			return type;
		}

		private static GraphicObject DeserializeXml(string representation)
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml(representation);
			XmlElement element = document.DocumentElement;

			System.Drawing.Color color = Convert.ToColor("#" + element.GetAttribute("Color"));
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
				return new LinearGradientBrush(color, Convert.ToColor("#" + element.GetAttribute("EndColor")), angle);
			}

			throw new FormatException(element.Name);
		}
	}
}
