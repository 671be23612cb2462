/*
 * Converts a Pen to and from the dictionary form used by JavaScriptSerializer, carrying only its
 * colour: Serialize formats it with ConversionHelper.FormatColorAsRgba and Deserialize parses that
 * text back into a new Pen.
 */
using System;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using IxvoTran.Drawing;

namespace BrushSerialization
{
    internal class PenConverter : JavaScriptConverter
    {
        public override IEnumerable<Type> SupportedTypes
        {
            get { return new List<Type>(new Type[] { typeof(Pen) }); }
        }

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
			// A missing PenColor key throws from the indexer, and a null value throws on ToString.
			return new Pen(ConversionHelper.ParseColor(dictionary["PenColor"].ToString()));
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            Dictionary<string, object> jsonData = new Dictionary<string, object>();
            Pen pen = (Pen)obj;

            // The __type entry tags the output as a Pen.
            jsonData.Add("__type", "Pen");
            jsonData.Add("PenColor", ConversionHelper.FormatColorAsRgba(pen.Color));

            return jsonData;
        }
    }
}
