/*
 * Defines a gradient colour stop, meaning a position and a colour, and the converter that moves it
 * to and from JSON. The colour is written as an HTML colour string with ColorTranslator and parsed
 * back into a Color on reading.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace IxvoTran.Diagramming.Mvc
{
	internal class ColorStopConverter : System.Web.Script.Serialization.JavaScriptConverter
	{
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[] { typeof(ColorStop), typeof(IDictionary<string, object>) });
			}
		}

		/// <summary>
		/// Both position and color keys are required; the position is parsed from the text of its
		/// value.
		/// </summary>
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, System.Web.Script.Serialization.JavaScriptSerializer serializer)
		{
			var stop = new ColorStop(float.Parse(dictionary["position"].ToString()), ColorTranslator.FromHtml(dictionary["color"].ToString()));
			return stop;
		}

		public override IDictionary<string, object> Serialize(object obj, System.Web.Script.Serialization.JavaScriptSerializer serializer)
		{
			var result = new Dictionary<string, object>();
			var stop = (ColorStop)obj;

			result.Add("position", stop.Position);
			result.Add("color", ColorTranslator.ToHtml(stop.Color));

			return result;
		}
	}

	/// <summary>
	/// Holds a mutable position and colour with no range check on the position.
	/// </summary>
	internal class ColorStop
	{
		float position;
		Color color;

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
	}
}
