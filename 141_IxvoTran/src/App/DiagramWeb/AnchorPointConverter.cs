/*
 * Maps a single AnchorPoint to a flat dictionary of its coordinates, incoming and outgoing flags,
 * mark style, color, column and tag, and builds a point back from such a dictionary. Colors pass
 * through the ConverterUtils string form in both directions. AnchorPatternConverter registers this
 * converter and reads the same keys when it rebuilds points.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web.Script.Serialization;
using IxvoTran.Diagramming;


namespace App.DiagramWeb
{
	internal class AnchorPointConverter : JavaScriptConverter
	{
		public AnchorPointConverter()
		{
		}

		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[] { typeof(AnchorPoint), typeof(IDictionary<string, object>) });
			}
		}

		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// Every key read here must be present. MarkStyle and Column are cast directly, so they
			// must arrive as values of those types. The boolean flags are parsed from their text
			// form.
			return new AnchorPoint(
				Convert.ToSingle(dictionary["X"], CultureInfo.InvariantCulture),
				Convert.ToSingle(dictionary["Y"], CultureInfo.InvariantCulture))
			{
				AllowIncoming = Boolean.Parse(dictionary["AllowIncoming"].ToString()),
				AllowOutgoing = Boolean.Parse(dictionary["AllowOutgoing"].ToString()),
				MarkStyle = (MarkStyle)dictionary["MarkStyle"],
				Color = IxvoTran.Diagramming.WebForms.ConverterUtils.StringToColor(dictionary["Color"].ToString()),
                Column = (Int32)dictionary["Column"],
				Tag = dictionary["Tag"]
			};
		}

		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{            
            IDictionary<string, object> result = new Dictionary<string, object>();

            AnchorPoint point = (AnchorPoint)obj;

			result.Add("X", point.X);
			result.Add("Y", point.Y);
            result.Add("AllowIncoming", point.AllowIncoming);
            result.Add("AllowOutgoing", point.AllowOutgoing);
            result.Add("MarkStyle", point.MarkStyle);
            result.Add("Color", IxvoTran.Diagramming.WebForms.ConverterUtils.ColorToString(point.Color));
			result.Add("Column", point.Column);
			result.Add("Tag", point.Tag);
			// A constant Model entry is written with each point but is not read back by
			// Deserialize.
			result.Add("Model", (Int32)3);
			
			return result;
        }
    }
}
