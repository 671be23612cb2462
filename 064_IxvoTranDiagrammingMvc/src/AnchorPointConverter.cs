/*
 * Maps a single AnchorPoint to and from a flat JSON dictionary of its coordinates, connection
 * flags, mark style, colour, column and tag. The colour travels as an HTML colour string through
 * ColorTranslator, so both directions use the same text form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace IxvoTran.Diagramming.Mvc
{
	internal class AnchorPointConverter : System.Web.Script.Serialization.JavaScriptConverter
	{
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[] { typeof(AnchorPoint), typeof(IDictionary<string, object>) });
			}
		}

		/// <summary>
		/// Every listed key must be present.
		/// </summary>
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, System.Web.Script.Serialization.JavaScriptSerializer serializer)
		{
			var ap = new AnchorPoint(float.Parse(dictionary["x"].ToString()), float.Parse(dictionary["y"].ToString()));
			ap.X = float.Parse(dictionary["x"].ToString());
			ap.Y = float.Parse(dictionary["y"].ToString());
			ap.AllowIncoming = Boolean.Parse(dictionary["allowIncoming"].ToString());
			ap.AllowOutgoing = Boolean.Parse(dictionary["allowOutgoing"].ToString());
            // The mark style and column are unboxed directly, so they must be JSON integers rather
            // than strings.
            ap.MarkStyle = (MarkStyle)dictionary["markStyle"];
			ap.Color = ColorTranslator.FromHtml(dictionary["color"].ToString());
			ap.Column = (int)(dictionary["column"]);
			ap.Tag = dictionary["tag"];

			return ap;
		}

		public override IDictionary<string, object> Serialize(object obj, System.Web.Script.Serialization.JavaScriptSerializer serializer)
		{
			var result = new Dictionary<string, object>();
			var ap = (AnchorPoint)obj;

			result.Add("x", ap.X);
			result.Add("y", ap.Y);
			result.Add("allowIncoming", ap.AllowIncoming);
			result.Add("allowOutgoing", ap.AllowOutgoing);
			result.Add("markStyle", ap.MarkStyle);
			// A known colour is written by name, for example "Red"; other colours as hex, for
			// example "#FF8000".
			result.Add("color", ColorTranslator.ToHtml(ap.Color));
			result.Add("column", ap.Column);
			result.Add("tag", ap.Tag);
			// A fixed size of 3 goes out with each point, and Deserialize never reads it back.
			result.Add("size", 3);

			return result;
		}
	}
}
