/*
 * Turns a gauge scale into a dictionary for JavaScriptSerializer. The base converter supplies the
 * common visual-element entries first, then the scale's bounds, widths, function settings, three
 * tick settings, ranges and pointers are added under keys taken from StringPool. The linear and
 * oval scale converters call this Serialize first and then append their own entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Web.Script.Serialization;

namespace GaugeSerialization
{
   internal class BaseScaleConverter : VisualElementConverter
   {
      public BaseScaleConverter()
      {
      }

      public override IEnumerable<Type> SupportedTypes
      {
         get
         {
            return new List<Type>(new Type[] { typeof(IxvoTran.Gauges.BaseScale) });
         }
      }

      public override Object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
      {
         return null;
      }

      public override IDictionary<string, object> Serialize(Object obj, JavaScriptSerializer serializer)
      {
         // RegisterConverters adds to this serializer instance, so the pointer, range and
         // tick-settings converters are available when the serializer later writes the nested
         // values placed in the result.
         serializer.RegisterConverters(new JavaScriptConverter[] { new PointerConverter(), new RangeConverter(), new TickSettingsConverter() });
         IDictionary<string, object> result = base.Serialize(obj, serializer);
         IxvoTran.Gauges.BaseScale basescale = (IxvoTran.Gauges.BaseScale)obj;

         result.Add(StringPool.GetString(1629), basescale.MinValue);
         result.Add(StringPool.GetString(1646), basescale.MaxValue);
         result.Add(StringPool.GetString(1663), basescale.StartWidth);
         result.Add(StringPool.GetString(1684), basescale.EndWidth);
         result.Add(StringPool.GetString(1701), basescale.LogarithmBase);
         result.Add(StringPool.GetString(1728), basescale.FunctionType);
         result.Add(StringPool.GetString(1753), basescale.FunctionArgument);
         result.Add(StringPool.GetString(1786), basescale.MajorTickSettings);
         result.Add(StringPool.GetString(1821), basescale.MiddleTickSettings);
         result.Add(StringPool.GetString(1858), basescale.MinorTickSettings);

         // Ranges and pointers are copied into plain lists, so each element is written as an array
         // item and converted by the converter registered above.
         ArrayList ranges = new ArrayList();
         foreach (IxvoTran.Gauges.Range range in basescale.Ranges)
            ranges.Add(range);
         result.Add(StringPool.GetString(1893), ranges);

         ArrayList pointers = new ArrayList();
         foreach (IxvoTran.Gauges.Pointer range in basescale.Pointers)
            pointers.Add(range);
         result.Add(StringPool.GetString(1906), pointers);

         return result;
      }
   }
}
