/*
 * Lets JavaScriptSerializer write a Font as a dictionary of family name, style and size in points,
 * and rebuild an equivalent Font from that dictionary.
 */
using System;
using System.Collections.Generic;
using System.Web;

using System.Drawing;
using System.Web.Script.Serialization;
namespace BrushSerialization
{
    internal class FontJsonConverter : JavaScriptConverter
    {
        public override IEnumerable<Type> SupportedTypes
        {
            // Once this converter is registered, the serializer sends only Font values through
            // these methods.
            get { return new List<Type>(new[] { typeof(Font) }); }
        }
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // These keys must match the ones Serialize adds.
            string family = dictionary["FontFamily"].ToString();
            FontStyle style = (FontStyle)dictionary["Style"];
            float size = Convert.ToSingle(dictionary["Size"]);
            // Size is read back in points, matching the unit Serialize writes it in.
            return new Font(family, size, style, GraphicsUnit.Point);
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            Font f = (Font)obj;
            result.Add("FontFamily", f.FontFamily.Name);
            result.Add("Style", f.Style);
            // SizeInPoints converts fonts created in pixels or other units, so the stored number
            // is in points.
            result.Add("Size", f.SizeInPoints);
            return result;
        }
    }
}
