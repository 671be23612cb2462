/*
 * Maps a Size to Width, Height and IsEmpty entries for JavaScriptSerializer and rebuilds one from
 * Width and Height.
 */
using System;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace BrushSerialization
{
    internal class SizeConverter : JavaScriptConverter
    {
        public override IEnumerable<Type> SupportedTypes
        {
            get { return new List<Type>(new Type[] { typeof(Size) }); }
        }

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // Convert.ToInt32 rounds a fractional value to the nearest even integer, so 2.5
            // becomes 2 and 3.5 becomes 4. A missing key throws.
            return new Size
            {
                Width = Convert.ToInt32(dictionary["Width"], CultureInfo.InvariantCulture),
                Height = Convert.ToInt32(dictionary["Height"], CultureInfo.InvariantCulture)
            };
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            Dictionary<string, object> jsonData = new Dictionary<string, object>();
            Size size = (Size)obj;

            // IsEmpty is true only for a 0 by 0 size, and Deserialize ignores it.
            jsonData.Add("IsEmpty", size.IsEmpty);
            jsonData.Add("Width", size.Width);
            jsonData.Add("Height", size.Height);

            return jsonData;
        }
    }
}
