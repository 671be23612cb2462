/*
 * Writes TickSettings as a JavaScriptSerializer dictionary covering tick geometry, label styling
 * and the custom intervals. Nested values such as Fill and Stroke are left as objects for the
 * serializer to expand. The interval list is written through CustomIntervalConverter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Script.Serialization;
using IxvoTran.Gauges;

namespace GaugeSerialization
{
    internal class TickSettingsConverter : JavaScriptConverter
    {
        public override IEnumerable<Type> SupportedTypes
        {
            get { return new List<Type>(new[] { typeof(TickSettings) }); }
        }

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            return null;
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            serializer.RegisterConverters(new[] { new CustomIntervalConverter() });

            var dictionary = new Dictionary<string, object>();
            var ticks = (TickSettings)obj;

            dictionary.Add("Count", ticks.Count);
            // A NaN step is written as 0, so readers always get a number here.
            dictionary.Add("Step", float.IsNaN(ticks.Step) ? 0.0f : ticks.Step);
            dictionary.Add("TickWidth", ticks.TickWidth);
            dictionary.Add("TickHeight", ticks.TickHeight);
            dictionary.Add("Fill", ticks.Fill);
            dictionary.Add("Stroke", ticks.Stroke);
            dictionary.Add("ShowTicks", ticks.ShowTicks);
            dictionary.Add("ShowLabels", ticks.ShowLabels);
            dictionary.Add("LabelOffset", ticks.LabelOffset);
            dictionary.Add("TickOffset", ticks.TickOffset);
            dictionary.Add("LabelRotation", ticks.LabelRotation);
            dictionary.Add("FontFamily", ticks.FontFamily);
            dictionary.Add("FontSize", ticks.FontSize);
            dictionary.Add("FontStyle", ticks.FontStyle);
            // The color goes out in the same string form that CustomIntervalConverter writes for
            // Foreground.
            dictionary.Add("LabelForeground", ColorStrings.FormatColor(ticks.LabelForeground));
            dictionary.Add("LabelAlignment", ticks.LabelAlignment);
            dictionary.Add("TickAlignment", ticks.TickAlignment);
            dictionary.Add("TickShape", ticks.TickShape);
            dictionary.Add("ShowMaxValueTick", ticks.ShowMaxValueTick);
            // Items are copied into an ArrayList so the serializer writes a JSON array, and each
            // element goes through the converter registered above. The foreach cast throws
            // InvalidCastException for any item that is not a CustomInterval.
            var list = new System.Collections.ArrayList();
            foreach (CustomInterval item in ticks.CustomIntervals)
            {
                list.Add(item);
            }
            dictionary.Add("CustomIntervals", list);

            return dictionary;
        }
    }
}
