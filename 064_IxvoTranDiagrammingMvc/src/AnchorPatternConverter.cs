/*
 * Converts anchor patterns to and from JSON dictionaries for JavaScriptSerializer, by reference or
 * by value. A pattern with an Id is written as just {"id"} and read back through
 * AnchorPattern.FromId. One without an Id is written as its full points list, and each point is
 * rebuilt field by field on reading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Diagramming;
using System.Collections;

namespace IxvoTran.Diagramming.Mvc
{
	internal class AnchorPatternConverter : System.Web.Script.Serialization.JavaScriptConverter
	{
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[] { typeof(AnchorPattern), typeof(IDictionary<string, object>) });
			}
		}

		/// <summary>
		/// Input with neither a usable id nor a points key yields null.
		/// </summary>
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, System.Web.Script.Serialization.JavaScriptSerializer serializer)
		{
			// The id branch takes priority, so a non-empty id wins even when points are also
			// present.
			if (dictionary.ContainsKey("id") && dictionary["id"] != null && dictionary["id"].ToString() != "")
			{
				var p = AnchorPattern.FromId(dictionary["id"].ToString());
				return p;
			}
			else if (dictionary.ContainsKey("points"))
			{
				var p = new AnchorPattern();

				// JavaScriptSerializer hands JSON arrays back as ArrayList.
				var points = ((ArrayList)dictionary["points"]).ToArray();

				for (int i = 0, j = points.Length; i < j; i++)
				{
					
					// Each element is serialized and parsed again so that it can be read as a
					// Hashtable of its fields.
					var json = serializer.Serialize(points[i]);
					var pointHash = serializer.Deserialize<Hashtable>(json);

					var ap = new AnchorPoint(0, 0);
					ap.X = float.Parse(pointHash["x"].ToString());
					ap.Y = float.Parse(pointHash["y"].ToString());
					ap.AllowIncoming = Boolean.Parse(pointHash["allowIncoming"].ToString());
					ap.AllowOutgoing = Boolean.Parse(pointHash["allowOutgoing"].ToString());
                    // These casts unbox the values directly, so they must arrive as JSON integers;
                    // a string here throws InvalidCastException.
                    ap.MarkStyle = (MarkStyle)pointHash["markStyle"];
					ap.Color = System.Drawing.ColorTranslator.FromHtml(pointHash["color"].ToString());
					ap.Column = (int)(pointHash["column"]);
					ap.Tag = pointHash["tag"];
					p.Points.Add(ap);
				}

				return p;
			}

			return null;
		}

		public override IDictionary<string, object> Serialize(object obj, System.Web.Script.Serialization.JavaScriptSerializer serializer)
		{
			var result = new Dictionary<string, object>();
			var pattern = (AnchorPattern)obj;

			// Only an empty Id sends the pattern by its points.
			if (pattern.Id != "")
				result.Add("id", pattern.Id);
			else
				result.Add("points", pattern.Points);

			return result;
		}
	}
}
