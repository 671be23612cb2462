/*
 * Reads and writes an oval gauge scale as a JavaScriptSerializer dictionary. Serialize adds the
 * type name, relative center, relative radius and the start and end angles to the base scale
 * entries. Deserialize creates a new OvalScale and loads the shared scale properties through
 * TickSettingsLoader. It then applies each of its own entries that is present and non-null, and
 * attaches any pointer events to the gauge given at construction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Web.Script.Serialization;

namespace GaugeSerialization
{
   internal class OvalScaleConverter : BaseScaleConverter
   {
      /// <summary>
      /// Receives the decoded pointer events; Deserialize uses it only when that entry is present.
      /// </summary>
      protected IxvoTran.Gauges.WebForms.OvalGauge Gauge;
      public OvalScaleConverter(IxvoTran.Gauges.WebForms.OvalGauge g)
      {
         Gauge = g;
      }

      public override IEnumerable<Type> SupportedTypes
      {
         get
         {
            return new List<Type>(new Type[] { typeof(IxvoTran.Gauges.OvalScale) });
         }
      }

      public override Object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
      {
         // converters for sub-classes
         serializer.RegisterConverters(new JavaScriptConverter[] { new BrushConverter(), new PenConverter(), new PointerConverter(), new RangeConverter(), new TickSettingsConverter(), new CustomIntervalConverter() });

         // base class properties
         IxvoTran.Gauges.OvalScale ovalScale = new IxvoTran.Gauges.OvalScale();
         // Must come before the pointer events, whose indices are looked up in ovalScale.Pointers.
         TickSettingsLoader.LoadBaseScale(ovalScale, dictionary, serializer);

         // own properties
         if(dictionary.ContainsKey(StringPool.GetString(2035)) && dictionary[StringPool.GetString(2035)] != null)
         {
            // The center arrives in generic form, so it is serialized back to JSON and
            // deserialized as PointF.
            PointF point = serializer.Deserialize<PointF>(serializer.Serialize(dictionary[StringPool.GetString(2035)]));
            ovalScale.ScaleRelativeCenter = point;
         }
         // Convert.ToSingle accepts whatever numeric type the parser produced, so an integer 90
         // becomes 90f. A string such as "0.5" is parsed with the invariant culture's dot
         // separator, whatever the thread culture is.
         if(dictionary.ContainsKey(StringPool.GetString(2074))) {
            if (dictionary[StringPool.GetString(2074)] != null)
                     ovalScale.ScaleRelativeRadius = Convert.ToSingle(dictionary[StringPool.GetString(2074)], System.Globalization.CultureInfo.InvariantCulture);
      }
         if (dictionary.ContainsKey(StringPool.GetString(2113)))
            if (dictionary[StringPool.GetString(2113)] != null)
                ovalScale.StartAngle = Convert.ToSingle(dictionary[StringPool.GetString(2113)], System.Globalization.CultureInfo.InvariantCulture);
         if (dictionary.ContainsKey(StringPool.GetString(2134)))
            if (dictionary[StringPool.GetString(2134)] != null)
               ovalScale.EndAngle = Convert.ToSingle(dictionary[StringPool.GetString(2134)], System.Globalization.CultureInfo.InvariantCulture);
         if (dictionary.ContainsKey(StringPool.GetString(1991)))
            if (dictionary[StringPool.GetString(1991)] != null)
            {
               // Each entry becomes a PointerChange through a JSON round trip, and its Index must
               // name an existing pointer of this scale, so Index 0 takes the first one.
               object[] oPointerEvent = ((ArrayList)dictionary[StringPool.GetString(1991)]).ToArray();
               for (int i = 0, n = oPointerEvent.Length; i < n; i++)
               {
                  Dictionary<string, object> item = serializer.Deserialize<Dictionary<string, object>>(serializer.Serialize(oPointerEvent[i]));
                  PointerChange PointerEvent = serializer.Deserialize<PointerChange>(serializer.Serialize(oPointerEvent[i]));
                  PointerEvent.Pointer = ovalScale.Pointers[PointerEvent.Index];
                  Gauge.PointerEvents.Add(PointerEvent);
               }
            }

         // return
         return ovalScale;
      }

      public override IDictionary<string, object> Serialize(Object obj, JavaScriptSerializer serializer)
      {
         serializer.RegisterConverters(new JavaScriptConverter[] { });
         IDictionary<string, object> result = base.Serialize(obj, serializer);
         IxvoTran.Gauges.OvalScale scale = (IxvoTran.Gauges.OvalScale)obj;

         // These keys match the ones read in Deserialize, so an oval scale written here is read
         // back with the same center, radius and angles.
         result.Add(StringPool.GetString(2018), scale.GetType().FullName);
         result.Add(StringPool.GetString(2035), scale.ScaleRelativeCenter);
         result.Add(StringPool.GetString(2074), scale.ScaleRelativeRadius);
         result.Add(StringPool.GetString(2113), scale.StartAngle);
         result.Add(StringPool.GetString(2134), scale.EndAngle);

         return result;
      }
   }
}
