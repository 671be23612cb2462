/*
 * Maps a PointF to X, Y and IsEmpty entries for JavaScriptSerializer and rebuilds one from X and Y
 * alone. The serializer uses this converter for the type listed in SupportedTypes.
 */
using System;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace BrushSerialization
{
    internal class PointFConverter : JavaScriptConverter
    {
        public override IEnumerable<Type> SupportedTypes
        {
            get { return new List<Type>(new Type[] { typeof(PointF) }); }
        }

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // Invariant culture makes a string value such as "1.5" parse the same under any
            // current culture, and any other numeric type is narrowed to float. A missing key
            // throws.
            return new PointF
            {
                X = Convert.ToSingle(dictionary["X"], CultureInfo.InvariantCulture),
                Y = Convert.ToSingle(dictionary["Y"], CultureInfo.InvariantCulture)
            };
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            Dictionary<string, object> jsonData = new Dictionary<string, object>();
            PointF point = (PointF)obj;

            // IsEmpty is never read back, because PointF derives it from X and Y both being zero.
            jsonData.Add("IsEmpty", point.IsEmpty);
            jsonData.Add("X", point.X);
            jsonData.Add("Y", point.Y);

            return jsonData;
        }
    }
}
