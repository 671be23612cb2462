using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using BrushSerialization;

namespace IxvoTran.Charting.WebForms
{
    /// <summary>
    /// Class <c>PerSeriesStyleConverter</c> provides serialization of PerSeriesStyle. This class inherits the 
    /// <see cref="System.Web.Script.Serialization.JavaScriptConverter"/> class from the standard .NET Framework.
    /// </summary>
    #region Designer Friendly Model
    public class PerSeriesStyleConverter : JavaScriptConverter
    {
        /// <summary>
        /// Provides a list of types supported by the current serializer and deserializer.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get 
            { 
                return new List<Type>(new Type[] { typeof(PerSeriesStyle) });
            }
        }

        /// <summary>
        /// Restores a PerSeriesStyle object from serialized data using the specified serializer.
        /// </summary>
        /// <param name="dictionary">The serialized PerSeriesStyle object data to restore in name/value paired collection format.</param>
        /// <param name="type">The object type, which must be PerSeriesStyle.</param>
        /// <param name="serializer">The serializer to be used.</param>
        /// <returns>A deserialized PerSeriesStyle object.</returns>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // Every list starts empty rather than null, so the PerSeriesStyle constructor always
            // gets four lists even when the payload omits a key or sets it to null.
            List<IxvoTran.Drawing.Brush> fills = new List<IxvoTran.Drawing.Brush>();
            List<IxvoTran.Drawing.Brush> strokes = new List<IxvoTran.Drawing.Brush>();
            List<double> strokeThicknesses = new List<double>();
            List<DashStyle> strokeDashStyles = new List<DashStyle>();

            serializer.RegisterConverters(new JavaScriptConverter[] { new ColorStopConverter(), new BrushConverter() });
       
			if (dictionary.ContainsKey("Fills"))
			{
                if (dictionary["Fills"] != null)
                    fills = serializer.Deserialize<List<IxvoTran.Drawing.Brush>>(serializer.Serialize(dictionary["Fills"]));
			}

			if (dictionary.ContainsKey("Strokes"))
			{
                if (dictionary["Strokes"] != null)
                    strokes = serializer.Deserialize<List<IxvoTran.Drawing.Brush>>(serializer.Serialize(dictionary["Strokes"]));
			}

			if (dictionary.ContainsKey("StrokeThicknesses"))
			{
                if (dictionary["StrokeThicknesses"] != null)
                    strokeThicknesses = serializer.Deserialize<List<double>>(serializer.Serialize(dictionary["StrokeThicknesses"]));
			}

            if (dictionary.ContainsKey("StrokeDashStyles"))
			{
                if (dictionary["StrokeDashStyles"] != null)
                    strokeDashStyles = serializer.Deserialize<List<DashStyle>>(serializer.Serialize(dictionary["StrokeDashStyles"]));
			}

            // The lists are passed as decoded; nothing here checks that they have matching lengths
            // or one entry per series.
            return new PerSeriesStyle(fills, strokes, strokeThicknesses, strokeDashStyles);
        }

        /// <summary>
        /// Serializes the specified object using the specified serializer.
        /// </summary>
        /// <param name="obj">The object to serialize.</param>
        /// <param name="serializer">The serializer to use.</param>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            // Registers the brush and color stop converters on the caller's serializer, so later
            // calls on it also use them; this runs on every call.
            serializer.RegisterConverters(new JavaScriptConverter[] { new ColorStopConverter(), new BrushConverter() });
			
            IDictionary<string, object> serialized = new Dictionary<string, object>();
            PerSeriesStyle style = (PerSeriesStyle)obj;

            // The full type name is written so the reader of the JSON can tell which style kind it
            // received, and Deserialize ignores this key.
            serialized.Add("type", style.GetType().ToString());
            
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
