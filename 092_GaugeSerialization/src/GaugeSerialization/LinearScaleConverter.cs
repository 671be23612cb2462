/*
 * Reads and writes a linear gauge scale as a JavaScriptSerializer dictionary. Serialize takes the
 * base scale output and adds the concrete type name, length, alignment, orientation and position.
 * Deserialize builds a new LinearScale and lets TickSettingsLoader fill the shared scale
 * properties. It then sets each of its own properties only when the key is present and non-null,
 * so missing entries keep the new object's defaults. Pointer events in the data are matched to the
 * scale's pointers and added to the gauge passed to the constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Web.Script.Serialization;

namespace GaugeSerialization
{
   internal class LinearScaleConverter : BaseScaleConverter
   {
      /// <summary>
      /// Receives the decoded pointer events; Deserialize uses it only when the pointer-event entry
      /// holds a value.
      /// </summary>
      protected IxvoTran.Gauges.WebForms.LinearGauge Gauge;
      public LinearScaleConverter(IxvoTran.Gauges.WebForms.LinearGauge g)
      {
         Gauge = g;
      }

      public override IEnumerable<Type> SupportedTypes
      {
         get
         {
            return new List<Type>(new Type[] { typeof(IxvoTran.Gauges.LinearScale) });
         }
      }

      public override Object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
      {
         // converters for sub-classes
         serializer.RegisterConverters(new JavaScriptConverter[] { new BrushConverter(), new PenConverter(), new PointerConverter(), new RangeConverter(), new TickSettingsConverter(), new CustomIntervalConverter() });

         // base class properties
         IxvoTran.Gauges.LinearScale linearScale = new IxvoTran.Gauges.LinearScale();
         // Runs before the pointer events below, which are resolved against the scale's Pointers
         // list as it stands after this call.
         TickSettingsLoader.LoadBaseScale(linearScale, dictionary, serializer);

         // own properties
         if(dictionary.ContainsKey(StringPool.GetString(1923)))
            if (dictionary[StringPool.GetString(1923)] != null)
               linearScale.ScaleLength = serializer.Deserialize<IxvoTran.Gauges.Length>(serializer.Serialize(dictionary[StringPool.GetString(1923)]));
         // Enum entries are cast straight from object, so the stored value must unbox to the enum
         // type; any other type throws InvalidCastException.
         if (dictionary.ContainsKey(StringPool.GetString(1946)))
            if (dictionary[StringPool.GetString(1946)] != null)
               linearScale.ScaleAlignment = (IxvoTran.Gauges.Alignment)dictionary[StringPool.GetString(1946)];
         if (dictionary.ContainsKey(StringPool.GetString(1517)))
            if (dictionary[StringPool.GetString(1517)] != null)
               linearScale.Orientation = (IxvoTran.Gauges.Orientation)dictionary[StringPool.GetString(1517)];
         // Length entries arrive in generic form, so they are serialized back to JSON and then
         // deserialized as Length to rebuild the typed value.
         if (dictionary.ContainsKey(StringPool.GetString(1975)))
            if (dictionary[StringPool.GetString(1975)] != null)
               linearScale.Left = serializer.Deserialize<IxvoTran.Gauges.Length>(serializer.Serialize(dictionary[StringPool.GetString(1975)]));
         if (dictionary.ContainsKey(StringPool.GetString(1984)))
            if (dictionary[StringPool.GetString(1984)] != null)
                linearScale.Top = serializer.Deserialize<IxvoTran.Gauges.Length>(serializer.Serialize(dictionary[StringPool.GetString(1984)]));
         if (dictionary.ContainsKey(StringPool.GetString(1991)))
            if (dictionary[StringPool.GetString(1991)] != null)
            {
               // Each array entry describes one pointer change and is turned into a PointerChange
               // by a JSON round trip.
               object[] oPointerEvent = ((ArrayList)dictionary[StringPool.GetString(1991)]).ToArray();
               for (int i = 0, n = oPointerEvent.Length; i < n; i++)
               {
                  Dictionary<string, object> item = serializer.Deserialize<Dictionary<string, object>>(serializer.Serialize(oPointerEvent[i]));
                  PointerChange PointerEvent = serializer.Deserialize<PointerChange>(serializer.Serialize(oPointerEvent[i]));
                  // Index is a position in this scale's Pointers list, so Index 1 picks the second
                  // pointer, and the index must name an existing pointer.
                  PointerEvent.Pointer = linearScale.Pointers[PointerEvent.Index];
                  Gauge.PointerEvents.Add(PointerEvent);
               }
            }

         // return
         return linearScale;
      }

      public override IDictionary<string, object> Serialize(Object obj, JavaScriptSerializer serializer)
      {
         serializer.RegisterConverters(new JavaScriptConverter[] { });
         IDictionary<string, object> result = base.Serialize(obj, serializer);
         IxvoTran.Gauges.LinearScale scale = (IxvoTran.Gauges.LinearScale)obj;

         // Writes the runtime type's full name, for example IxvoTran.Gauges.LinearScale, next to
         // the data.
         result.Add(StringPool.GetString(2018), scale.GetType().FullName);
         result.Add(StringPool.GetString(1923), scale.ScaleLength);
         result.Add(StringPool.GetString(1946), scale.ScaleAlignment);
         result.Add(StringPool.GetString(1517), scale.Orientation);
         result.Add(StringPool.GetString(1975), scale.Left);
         result.Add(StringPool.GetString(1984), scale.Top);

         return result;
      }
   }
}
