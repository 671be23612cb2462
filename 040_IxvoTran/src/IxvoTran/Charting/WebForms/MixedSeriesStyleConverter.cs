/*
 * Converts a MixedSeriesStyle to and from the name/value dictionaries that JavaScriptSerializer
 * uses for JSON. Deserialize reads nested per-element lists, flat common lists and single uniform
 * values. It turns each raw value into its typed form by serializing it back to JSON text and
 * deserializing that text with the same serializer. Serialize does the reverse, writing a "type"
 * entry plus one entry for each non-null property. Both methods first register ColorStopConverter
 * and BrushConverter on the serializer they receive, so brush values nested inside the style go
 * through those converters.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Drawing.Drawing2D;
using BrushSerialization;

namespace IxvoTran.Charting.WebForms
{
    /// <summary>
    /// Class <c>MixedSeriesStyleConverter</c> provides serialization of MixedSeriesStyle. This class inherits the 
    /// <see cref="System.Web.Script.Serialization.JavaScriptConverter"/> class from the standard .NET Framework.
    /// </summary>
    #region Designer Friendly Model
    public class MixedSeriesStyleConverter : JavaScriptConverter
    {
        /// <summary>
        /// Provides a list of types supported by the current serializer and deserializer.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            // Only MixedSeriesStyle is listed, so the serializer routes just that type to this
            // converter; a fresh list is built on each read.
            get
            { 
                return new List<Type>(new Type[] { typeof(MixedSeriesStyle) });
            }
        }

        /// <summary>
        /// Restores a MixedSeriesStyle object from serialized data using the specified serializer.
        /// </summary>
        /// <param name="dictionary">The serialized MixedSeriesStyle object data to restore in name/value paired collection format.</param>
        /// <param name="type">The object type, which must be MixedSeriesStyle.</param>
        /// <param name="serializer">The serializer to be used.</param>
        /// <returns>A deserialized MixedSeriesStyle object.</returns>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // Registration must happen before the Deserialize calls below, because those calls
            // build IxvoTran.Drawing.Brush values from raw JSON maps through these converters.
            serializer.RegisterConverters(new JavaScriptConverter[] { new ColorStopConverter(), new BrushConverter() });
			
            // Every key below is optional. A missing or null key leaves the matching property as
            // this new instance has it, so an empty dictionary yields a MixedSeriesStyle exactly
            // as constructed.
            MixedSeriesStyle mixedStyle = new MixedSeriesStyle();
		
			if (dictionary.ContainsKey("Fills"))
			{
                if (dictionary["Fills"] != null)
                {
                    // A JSON array arrives here as an ArrayList of raw values, and any other value
                    // makes this cast throw InvalidCastException. Each inner element is
                    // re-serialized and read back as List<Brush>, so for [[a, b], [c]] Fills ends
                    // up with two lists holding two brushes and one brush, in that order.
                    ArrayList Fills = (ArrayList)dictionary["Fills"];
                    mixedStyle.Fills = new List<List<IxvoTran.Drawing.Brush>>();
                    for (int i = 0; i < Fills.Count; i++) 
                        mixedStyle.Fills.Add(serializer.Deserialize<List<IxvoTran.Drawing.Brush>>(serializer.Serialize(Fills[i])));
                }
			}

			// Strokes, dash styles and thicknesses use the same per-element pattern as Fills: one
			// inner list for each outer entry, in the order given.
			if (dictionary.ContainsKey("Strokes"))
			{
                if (dictionary["Strokes"] != null)
                {
                    ArrayList strokes = (ArrayList)dictionary["Strokes"];
                    mixedStyle.Strokes = new List<List<IxvoTran.Drawing.Brush>>();
                    for (int i = 0; i < strokes.Count; i++)
                    {
                        mixedStyle.Strokes.Add(serializer.Deserialize<List<IxvoTran.Drawing.Brush>>(serializer.Serialize(strokes[i])));
                    }
                }
			}

			if (dictionary.ContainsKey("StrokeDashStyles"))
			{
                if (dictionary["StrokeDashStyles"] != null)
                {
                    ArrayList strokeDashStyles = (ArrayList)dictionary["StrokeDashStyles"];
                    mixedStyle.StrokeDashStyles = new List<List<DashStyle>> ();
                    for (int i = 0; i < strokeDashStyles.Count; i++)
                    {
                        // Each inner entry must be something the serializer can convert to
                        // DashStyle, or this call throws and the whole deserialization fails.
                        mixedStyle.StrokeDashStyles.Add(serializer.Deserialize<List<DashStyle>>(serializer.Serialize(strokeDashStyles[i])));
                    }
                }
			}

			if (dictionary.ContainsKey("StrokeThicknesses"))
			{
                if (dictionary["StrokeThicknesses"] != null)
                {
                    ArrayList strokeThicknesses = (ArrayList)dictionary["StrokeThicknesses"];
                    mixedStyle.StrokeThicknesses = new List<List<double>>();
                    for (int i = 0; i < strokeThicknesses.Count; i++)
                    {
                        mixedStyle.StrokeThicknesses.Add(serializer.Deserialize<List<double>>(serializer.Serialize(strokeThicknesses[i])));
                    }
                }
			}
		
			// The Common keys each hold one flat list rather than a list of lists, so the whole
			// value goes through a single round trip with no ArrayList cast.
			if (dictionary.ContainsKey("CommonFills"))
			{
                if (dictionary["CommonFills"] != null)
                {
                    mixedStyle.CommonFills = serializer.Deserialize<List<IxvoTran.Drawing.Brush>>(serializer.Serialize(dictionary["CommonFills"]));
                }
			}

			if (dictionary.ContainsKey("CommonStrokes"))
			{
                if (dictionary["CommonStrokes"] != null)
                {
                    mixedStyle.CommonStrokes = serializer.Deserialize<List<IxvoTran.Drawing.Brush>>(serializer.Serialize(dictionary["CommonStrokes"]));
                }
			}

			if (dictionary.ContainsKey("CommonStrokeThicknesses"))
			{
                if (dictionary["CommonStrokeThicknesses"] != null)
                {
                    mixedStyle.CommonStrokeThicknesses = serializer.Deserialize<List<double>>(serializer.Serialize(dictionary["CommonStrokeThicknesses"]));
                }
			}

			if (dictionary.ContainsKey("CommonStrokeDashStyles"))
			{
                if (dictionary["CommonStrokeDashStyles"] != null)
                {
                    mixedStyle.CommonStrokeDashStyles = serializer.Deserialize<List<DashStyle>>(serializer.Serialize(dictionary["CommonStrokeDashStyles"]));
                }
			}
            #region Uniform Style elements
            // Uniform values are single items; the brush and dash style use the same JSON round
            // trip as the lists.
            if (dictionary.ContainsKey("UniformFill"))
            {
                if (dictionary["UniformFill"] != null)
                    mixedStyle.UniformFill = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(dictionary["UniformFill"]));
            }

            if (dictionary.ContainsKey("UniformStroke"))
            {
                if (dictionary["UniformStroke"] != null)
                    mixedStyle.UniformStroke = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(dictionary["UniformStroke"]));
            }

            if (dictionary.ContainsKey("UniformStrokeThickness"))
            {
                // The thickness is converted directly with the invariant culture, so a number or a
                // string such as "1.5" becomes 1.5f whatever the server locale. A string that does
                // not parse throws FormatException.
                if (dictionary["UniformStrokeThickness"] != null)
                    mixedStyle.UniformStrokeThickness = Convert.ToSingle(dictionary["UniformStrokeThickness"], CultureInfo.InvariantCulture);
            }

            if (dictionary.ContainsKey("UniformStrokeDashStyle"))
            {
                if (dictionary["UniformStrokeDashStyle"] != null)
                    mixedStyle.UniformStrokeDashStyle = serializer.Deserialize<DashStyle>(serializer.Serialize(dictionary["UniformStrokeDashStyle"]));
            }
            #endregion
            // The "type" entry written by Serialize is not read here; the result is always a
            // MixedSeriesStyle.
            return mixedStyle;
        }

        /// <summary>
        /// Serializes the specified object using the specified serializer.
        /// </summary>
        /// <param name="obj">The object to serialize.</param>
        /// <param name="serializer">The serializer to use.</param>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            // Registration is repeated here so that BrushConverter writes the brushes inside the
            // arrays below when the serializer later walks this dictionary.
            serializer.RegisterConverters(new JavaScriptConverter[] { new ColorStopConverter(), new BrushConverter() });
			
            IDictionary<string, object> serialized = new Dictionary<string, object>();
            MixedSeriesStyle style = (MixedSeriesStyle)obj;

            // The name comes from obj's runtime type, so a subclass instance writes its own type
            // name rather than MixedSeriesStyle.
            serialized.Add("type", style.GetType().ToString());
            
			// Null properties are left out rather than written as null, which Deserialize treats
			// the same as a missing key. ToArray copies each list, so nested lists are emitted as
			// arrays of lists.
			if (style.Fills != null)
                    serialized.Add("Fills", style.Fills.ToArray());

            if (style.Strokes != null)
                    serialized.Add("Strokes", style.Strokes.ToArray());

			if (style.StrokeDashStyles != null)
                    serialized.Add("StrokeDashStyles", style.StrokeDashStyles.ToArray());

            if (style.StrokeThicknesses != null)
                    serialized.Add("StrokeThicknesses", style.StrokeThicknesses.ToArray());
			
			if (style.CommonFills != null)
                    serialized.Add("CommonFills", style.CommonFills.ToArray());

            if (style.CommonStrokes != null)
                    serialized.Add("CommonStrokes", style.CommonStrokes.ToArray());

			if (style.CommonStrokeDashStyles != null)
                    serialized.Add("CommonStrokeDashStyles", style.CommonStrokeDashStyles.ToArray());

            if (style.CommonStrokeThicknesses != null)
                    serialized.Add("CommonStrokeThicknesses", style.CommonStrokeThicknesses.ToArray());
			#region Uniform
            // Uniform brushes and values are stored as the objects themselves and are converted
            // only when the serializer walks the returned dictionary.
            if (style.UniformFill != null)
                serialized.Add("UniformFill", style.UniformFill);

            if (style.UniformStroke != null)
                serialized.Add("UniformStroke", style.UniformStroke);

            if (style.UniformStrokeDashStyle != null)
            {
                serialized.Add("UniformStrokeDashStyle", style.UniformStrokeDashStyle);
            }

            if (style.UniformStrokeThickness != null)
                 serialized.Add("UniformStrokeThickness", style.UniformStrokeThickness);
			#endregion
            return serialized;
        }
    }
    #endregion
}
