/*
 * Maps a Thickness to its four edge values and its IsRelative flag for JavaScriptSerializer, and
 * back. Unlike the Pen converter, it writes no __type entry.
 */
using System;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using System.Globalization;
using IxvoTran;

namespace BrushSerialization
{
    internal class ThicknessConverter : JavaScriptConverter
    {
        public override IEnumerable<Type> SupportedTypes
        {
            get { return new List<Type>(new Type[] { typeof(Thickness) }); }
        }

        /// <summary>
        /// All five keys must be present. IsRelative is unboxed directly, so a JSON value other
        /// than true or false throws InvalidCastException.
        /// </summary>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // Each edge goes through Convert.ToSingle with invariant culture, so any numeric type
            // the serializer produced, or a numeric string, becomes a float.
            return new Thickness
            {
                Left = Convert.ToSingle(dictionary["Left"], CultureInfo.InvariantCulture),
                Top = Convert.ToSingle(dictionary["Top"], CultureInfo.InvariantCulture),
                Right = Convert.ToSingle(dictionary["Right"], CultureInfo.InvariantCulture),
                Bottom = Convert.ToSingle(dictionary["Bottom"], CultureInfo.InvariantCulture),
                IsRelative = (bool)dictionary["IsRelative"]
            };
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            Dictionary<string, object> jsonData = new Dictionary<string, object>();
            Thickness thickness = (Thickness)obj;

            // Writes the same five keys that Deserialize reads, so a round trip restores every
            // member it sets.
            jsonData.Add("Left", thickness.Left);
            jsonData.Add("Top", thickness.Top);
            jsonData.Add("Right", thickness.Right);
            jsonData.Add("Bottom", thickness.Bottom);
            jsonData.Add("IsRelative", thickness.IsRelative);

            return jsonData;
        }
    }
}
