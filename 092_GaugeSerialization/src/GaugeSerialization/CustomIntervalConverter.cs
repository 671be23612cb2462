/*
 * Converts CustomInterval objects to and from the name/value dictionaries that
 * JavaScriptSerializer works with. Serialize writes the bounds only when they are set, leaves Fill
 * and Stroke for the serializer to expand, and writes Foreground as a color string. Deserialize
 * reverses this mapping. The other converters register this one so that intervals nested in their
 * output are written by it.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Script.Serialization;
using System.Globalization;
using IxvoTran.Gauges;

namespace GaugeSerialization
{
    internal class CustomIntervalConverter : JavaScriptConverter
    {
        public override IEnumerable<Type> SupportedTypes
        {
            get { return new List<Type>(new[] { typeof(CustomInterval) }); }
        }

        /// <summary>
        /// Every key is optional. A key that is absent or holds JSON null is skipped and keeps the
        /// value a new CustomInterval starts with. For example, {"MinValue": 10} sets only
        /// MinValue.
        /// </summary>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            var interval = new CustomInterval();

            if (dictionary.ContainsKey("MinValue"))
            {
                if (dictionary["MinValue"] != null)
                {
                    // Numbers arrive boxed as whatever numeric type the serializer chose, so they
                    // are converted rather than cast. The invariant culture keeps a string such as
                    // "2.5" from being read with a local separator.
                    interval.MinValue = Convert.ToSingle(dictionary["MinValue"], CultureInfo.InvariantCulture);
                }
            }

            if (dictionary.ContainsKey("MaxValue"))
            {
                if (dictionary["MaxValue"] != null)
                {
                    interval.MaxValue = Convert.ToSingle(dictionary["MaxValue"], CultureInfo.InvariantCulture);
                }
            }

            if (dictionary.ContainsKey("Fill"))
            {
                if (dictionary["Fill"] != null)
                {
                    // The nested value is still a raw dictionary. It is written back to JSON and
                    // read again as a Brush so the serializer applies its own handling for that
                    // type.
                    interval.Fill = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(dictionary["Fill"]));
                }
            }

            if (dictionary.ContainsKey("Stroke"))
            {
                if (dictionary["Stroke"] != null)
                {
                    interval.Stroke = serializer.Deserialize<IxvoTran.Drawing.Pen>(serializer.Serialize(dictionary["Stroke"]));
                }
            }

            if (dictionary.ContainsKey("Foreground"))
            {
                if (dictionary["Foreground"] != null)
                {
                    // Uses the same ColorStrings pair as Serialize, so a written color string
                    // parses back.
                    interval.Foreground = ColorStrings.ParseColor(dictionary["Foreground"].ToString());
                }
            }

            return interval;
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            serializer.RegisterConverters(new JavaScriptConverter[] { });

            var dictionary = new Dictionary<string, object>();
            var interval = (CustomInterval)obj;
            // A NaN bound is left out rather than written. When read back, that bound keeps its
            // default.
            if (!float.IsNaN(interval.MinValue))
            {
                dictionary.Add("MinValue", interval.MinValue);
            }
            if (!float.IsNaN(interval.MaxValue))
            {
                dictionary.Add("MaxValue", interval.MaxValue);
            }
            dictionary.Add("Fill", interval.Fill);
            dictionary.Add("Stroke", interval.Stroke);
            dictionary.Add("Foreground", ColorStrings.FormatColor(interval.Foreground));
            return dictionary;
        }
    }
}
