/*
 * Turns a ColorStop, which is one position and color of a gradient blend, into a Position/Color
 * dictionary and back. The color is stored as ConverterUtils string text.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Diagramming.WebForms;
using System.Globalization;
using System.Web.Script.Serialization;
using System.Drawing;

namespace App.DiagramWeb
{
	internal class ColorStopConverter : JavaScriptConverter
	{
		public ColorStopConverter()
		{
		}

		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[] { typeof(ColorStop), typeof(IDictionary<string, object>) });
			}
		}

		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// Both keys are required, and the position is read with InvariantCulture so text
			// values use a dot as the decimal separator.
			return new ColorStop(
				Convert.ToSingle(dictionary["Position"], CultureInfo.InvariantCulture),
				ConverterUtils.StringToColor(dictionary["Color"].ToString()));
		}

		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			IDictionary<string, object> result = new Dictionary<string, object>();
			
			ColorStop entry = (ColorStop)obj;
			result.Add("Position", entry.Position);
			result.Add("Color", ConverterUtils.ColorToString(entry.Color));

			return result;
		}
	}
}
