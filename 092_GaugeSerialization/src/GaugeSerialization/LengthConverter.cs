/*
 * Converts a Length to a dictionary holding its unit kind and numeric value, and rebuilds a Length
 * from such a dictionary.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Runtime.CompilerServices;
using System.Globalization;
using System.Web.Script.Serialization;
using IxvoTran.Gauges;

namespace GaugeSerialization
{
    class LengthConverter : JavaScriptConverter
    {
        public override IEnumerable<Type> SupportedTypes
        {
            get { return new List<Type>(new Type[] { typeof(Length) }); }
        }

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // The Type entry is cast straight from object, which only unboxes when the parsed JSON
            // number has the enum's underlying type. JavaScriptSerializer writes enums as numbers,
            // so values produced by Serialize round-trip this way.
            return new Length() { Type = (LengthType)dictionary[StringPool.GetString(2873)], Value = Convert.ToSingle(dictionary[StringPool.GetString(2282)], CultureInfo.InvariantCulture) };
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();

            var length = (Length)obj;
            result.Add(StringPool.GetString(2873), length.Type);
            result.Add(StringPool.GetString(2282), length.Value);
            return result;
        }
    }
}
