/*
 * Converts one gradient stop between a dictionary with "pos" and "color" keys and a ColorStop,
 * which is a mutable pair of a float position and a Color. Reading parses the position with the
 * invariant culture and the color through ConversionHelper. Writing emits the position and an
 * RGBA-formatted color, so a stop can be read back.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Globalization;
using System.Drawing;

namespace BrushSerialization
{
	class ColorStopConverter : JavaScriptConverter
	{
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[] { typeof(ColorStop) });
			}
		}

		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// Both keys are required, so a missing one makes the dictionary indexer throw.
			return new ColorStop(
				Convert.ToSingle(dictionary["pos"], CultureInfo.InvariantCulture),
				ConversionHelper.ParseColor(dictionary["color"].ToString()));
		}

		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			IDictionary<string, object> result = new Dictionary<string, object>();
			ColorStop stop = (ColorStop)obj;
			result.Add("pos", stop.Position);
			result.Add("color", ConversionHelper.FormatColorAsRgba(stop.Color));
			return result;
		}
	}

	class ColorStop
	{
		public ColorStop(float position, Color color)
		{
			this.position = position;
			this.color = color;
		}

		public float Position
		{
			get { return position; }
			set { position = value; }
		}

		public Color Color
		{
			get { return color; }
			set { color = value; }
		}

		private float position;
		private Color color;
	};
}
