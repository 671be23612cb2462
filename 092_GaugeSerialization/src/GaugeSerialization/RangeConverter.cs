/*
 * Converts a gauge range to and from a JavaScriptSerializer dictionary. Deserialize starts from a
 * new Range and lets TickSettingsLoader apply the visual-element properties. It then copies the
 * bounds, widths, alignment, offset and five flags from entries that are present and non-null, and
 * absent keys leave the defaults. Serialize writes the same fields under the same StringPool keys
 * after the base visual-element entries, so a range written here reads back through Deserialize.
 * BaseScaleConverter registers this converter so it can handle the ranges of a scale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Web.Script.Serialization;

namespace GaugeSerialization
{
   internal class RangeConverter : VisualElementConverter
   {
      public RangeConverter()
      {
      }

      public override IEnumerable<Type> SupportedTypes
      {
         get
         {
            return new List<Type>(new Type[] { typeof(IxvoTran.Gauges.Range) });
         }
      }

      public override Object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
      {
         IxvoTran.Gauges.Range range = new IxvoTran.Gauges.Range();
         // Fills the properties shared with other visual elements, which base.Serialize writes in
         // the other direction.
         TickSettingsLoader.LoadVisualElement(range, dictionary, serializer);

         // The bounds use the same keys BaseScaleConverter uses for a scale's MinValue and
         // MaxValue. Convert.ToSingle turns any parsed numeric type into a float, so an integer 10
         // becomes 10f.
         if(dictionary.ContainsKey(StringPool.GetString(1629)))
            if (dictionary[StringPool.GetString(1629)] != null)
                range.MinValue = Convert.ToSingle(dictionary[StringPool.GetString(1629)], System.Globalization.CultureInfo.InvariantCulture);
         if (dictionary.ContainsKey(StringPool.GetString(1646)))
            if (dictionary[StringPool.GetString(1646)] != null)
               range.MaxValue = Convert.ToSingle(dictionary[StringPool.GetString(1646)], System.Globalization.CultureInfo.InvariantCulture);
         // Length values are rebuilt by serializing the generic entry back to JSON and
         // deserializing it as Length.
         if (dictionary.ContainsKey(StringPool.GetString(1663)))
            if (dictionary[StringPool.GetString(1663)] != null)
               range.StartWidth = serializer.Deserialize<IxvoTran.Gauges.Length>(serializer.Serialize(dictionary[StringPool.GetString(1663)]));
         if (dictionary.ContainsKey(StringPool.GetString(1684)))
            if (dictionary[StringPool.GetString(1684)] != null)
               range.EndWidth = serializer.Deserialize<IxvoTran.Gauges.Length>(serializer.Serialize(dictionary[StringPool.GetString(1684)]));
         // The value must unbox directly to Alignment; any other boxed type throws
         // InvalidCastException.
         if (dictionary.ContainsKey(StringPool.GetString(2151)))
            if (dictionary[StringPool.GetString(2151)] != null)
               range.Alignment = (IxvoTran.Gauges.Alignment)dictionary[StringPool.GetString(2151)];
         if (dictionary.ContainsKey(StringPool.GetString(2170)))
            if (dictionary[StringPool.GetString(2170)] != null)
                range.Offset = serializer.Deserialize<IxvoTran.Gauges.Length>(serializer.Serialize(dictionary[StringPool.GetString(2170)]));
         // The flags are cast straight to bool, so they need JSON booleans, and a string such as
         // "true" would throw InvalidCastException.
         if (dictionary.ContainsKey(StringPool.GetString(2183)))
            if (dictionary[StringPool.GetString(2183)] != null)
               range.CapStart = (bool)dictionary[StringPool.GetString(2183)];
         if (dictionary.ContainsKey(StringPool.GetString(2200)))
            if (dictionary[StringPool.GetString(2200)] != null)
                range.CapEnd = (bool)dictionary[StringPool.GetString(2200)];
         if (dictionary.ContainsKey(StringPool.GetString(2213)))
            if (dictionary[StringPool.GetString(2213)] != null)
               range.StrokeInside = (bool)dictionary[StringPool.GetString(2213)];
         if (dictionary.ContainsKey(StringPool.GetString(2238)))
            if (dictionary[StringPool.GetString(2238)] != null)
               range.StrokeOutside = (bool)dictionary[StringPool.GetString(2238)];
         if (dictionary.ContainsKey(StringPool.GetString(2265)))
            if (dictionary[StringPool.GetString(2265)] != null)
               range.AutoSize = (bool)dictionary[StringPool.GetString(2265)];

         return range;
      }

      public override IDictionary<string, object> Serialize(Object obj, JavaScriptSerializer serializer)
      {
         // Registered before base.Serialize, and it stays on this serializer for everything it
         // writes afterwards.
         serializer.RegisterConverters(new JavaScriptConverter[] { new CustomIntervalConverter() });
         IDictionary<string, object> result = base.Serialize(obj, serializer);
         IxvoTran.Gauges.Range range = (IxvoTran.Gauges.Range)obj;

         // Each key here mirrors the one read in Deserialize. MinValue goes out as a float and
         // comes back through Convert.ToSingle, whatever numeric type the parser returns.
         result.Add(StringPool.GetString(1629), range.MinValue);
         result.Add(StringPool.GetString(1646), range.MaxValue);
         result.Add(StringPool.GetString(1663), range.StartWidth);
         result.Add(StringPool.GetString(1684), range.EndWidth);
         result.Add(StringPool.GetString(2151), range.Alignment);
         result.Add(StringPool.GetString(2170), range.Offset);
         result.Add(StringPool.GetString(2183), range.CapStart);
         result.Add(StringPool.GetString(2200), range.CapEnd);
         result.Add(StringPool.GetString(2213), range.StrokeInside);
         result.Add(StringPool.GetString(2238), range.StrokeOutside);
         result.Add(StringPool.GetString(2265), range.AutoSize);

         return result;
      }
   }
}
