/*
 * Converts a PerElementSeriesStyle to and from JavaScriptSerializer dictionaries. It handles four
 * nested-list properties (fills, strokes, dash styles and thicknesses), each holding one inner
 * list per outer entry. Deserialize casts each outer JSON array to an ArrayList and rebuilds every
 * inner list by serializing it back to JSON and deserializing it as the typed list. Serialize
 * writes a "type" name and each non-null list as an array. Both methods register
 * ColorStopConverter and BrushConverter first, so nested brushes pass through them in either
 * direction.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using BrushSerialization;

namespace IxvoTran.Charting.WebForms
{
    /// <summary>
    /// Class <c>PerElementSeriesStyleConverter</c> provides serialization of PerElementSeriesStyle. This class inherits the 
    /// <see cref="System.Web.Script.Serialization.JavaScriptConverter"/> class from the standard .NET Framework.
    /// </summary>
    #region Designer Friendly Model
    public class PerElementSeriesStyleConverter : JavaScriptConverter
    {
        /// <summary>
        /// Provides a list of types supported by the current serializer and deserializer.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get 
            { 
                // The serializer hands this converter PerElementSeriesStyle values only.
                return new List<Type>(new Type[] { typeof(PerElementSeriesStyle) });
            }
        }

        /// <summary>
        /// Restores a PerElementSeriesStyle object from serialized data using the specified serializer.
        /// </summary>
        /// <param name="dictionary">The serialized PerElementSeriesStyle object data to restore in name/value paired collection format.</param>
        /// <param name="type">The object type, which must be PerElementSeriesStyle.</param>
        /// <param name="serializer">The serializer to be used.</param>
        /// <returns>A deserialized PerElementSeriesStyle object.</returns>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // These converters have to be registered before the brush lists below are
            // deserialized, since Brush values are built through them.
            serializer.RegisterConverters(new JavaScriptConverter[] { new ColorStopConverter(), new BrushConverter() });
			
            // Each of the four keys is optional. A missing or null entry leaves that property as
            // the new instance has it, and an empty dictionary returns the instance as
            // constructed.
            PerElementSeriesStyle perElementSeriesStyle = new PerElementSeriesStyle();
		
			if (dictionary.ContainsKey("Fills"))
			{
                if (dictionary["Fills"] != null)
                {
                    // The outer value must be an ArrayList, as JavaScriptSerializer produces for
                    // JSON arrays; anything else throws InvalidCastException. For [[a], [b, c]],
                    // Fills receives two inner lists of one and two brushes, in input order.
                    ArrayList fills = (ArrayList)dictionary["Fills"];
                    perElementSeriesStyle.Fills = new List<List<IxvoTran.Drawing.Brush>>();
                    for (int i = 0; i < fills.Count; i++)
                    {
                        perElementSeriesStyle.Fills.Add(serializer.Deserialize<List<IxvoTran.Drawing.Brush>>(serializer.Serialize(fills[i])));
                    }
                }
			}

			if (dictionary.ContainsKey("Strokes"))
			{
                if (dictionary["Strokes"] != null)
                {
                    ArrayList strokes = (ArrayList)dictionary["Strokes"];
                    // Strokes are rebuilt exactly like fills, one List<Brush> for each outer
                    // entry.
                    perElementSeriesStyle.Strokes = new List<List<IxvoTran.Drawing.Brush>>();
                    for (int i = 0; i < strokes.Count; i++)
                    {
                        perElementSeriesStyle.Strokes.Add(serializer.Deserialize<List<IxvoTran.Drawing.Brush>>(serializer.Serialize(strokes[i])));
                    }
                }
			}

            if (dictionary.ContainsKey("StrokeDashStyles"))
			{
                if (dictionary["StrokeDashStyles"] != null)
                {
                    ArrayList strokeDashStyles = (ArrayList)dictionary["StrokeDashStyles"];
                    perElementSeriesStyle.StrokeDashStyles = new List<List<DashStyle>>();
                    for (int i = 0; i < strokeDashStyles.Count; i++)
                    {
                        // Each inner entry must be convertible to DashStyle by the serializer,
                        // otherwise this call throws and nothing is returned.
                        perElementSeriesStyle.StrokeDashStyles.Add(serializer.Deserialize<List<DashStyle>>(serializer.Serialize(strokeDashStyles[i])));
                    }
                }
			}

			if (dictionary.ContainsKey("StrokeThicknesses"))
			{
                if (dictionary["StrokeThicknesses"] != null)
                {
                    ArrayList strokeThicknesses = (ArrayList)dictionary["StrokeThicknesses"];
                    perElementSeriesStyle.StrokeThicknesses = new List<List<double>>();
                    for (int i = 0; i < strokeThicknesses.Count; i++)
                    {
                        // Inner entries must be JSON numbers convertible to double; [[1, 2.5]]
                        // yields one list holding 1.0 and 2.5.
                        perElementSeriesStyle.StrokeThicknesses.Add(serializer.Deserialize<List<double>>(serializer.Serialize(strokeThicknesses[i])));
                    }
                }
			}
		
            // The "type" entry that Serialize writes is ignored here.
            return perElementSeriesStyle;
        }

        /// <summary>
        /// Serializes the specified object using the specified serializer.
        /// </summary>
        /// <param name="obj">The object to serialize.</param>
        /// <param name="serializer">The serializer to use.</param>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            // Registered again so the brushes inside the arrays below are written through
            // BrushConverter when the dictionary is later serialized.
            serializer.RegisterConverters(new JavaScriptConverter[] { new ColorStopConverter(), new BrushConverter() });
			
            IDictionary<string, object> serialized = new Dictionary<string, object>();
            PerElementSeriesStyle style = (PerElementSeriesStyle)obj;

            // The runtime type name is written, so a subclass instance records its own name.
            serialized.Add("type", style.GetType().ToString());
            
			// Null lists are omitted rather than written as null; ToArray copies each outer list,
			// and its inner lists are emitted as they are.
			if (style.Fills != null)
                    serialized.Add("Fills", style.Fills.ToArray());

            if (style.Strokes != null)
                    serialized.Add("Strokes", style.Strokes.ToArray());

			if (style.StrokeDashStyles != null)
                    serialized.Add("StrokeDashStyles", style.StrokeDashStyles.ToArray());

            if (style.StrokeThicknesses != null)
                    serialized.Add("StrokeThicknesses", style.StrokeThicknesses.ToArray());
			
            return serialized;
        }
    }
    #endregion
}
