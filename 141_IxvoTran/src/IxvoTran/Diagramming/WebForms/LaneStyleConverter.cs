/*
 * Maps a lane Style to and from a flat dictionary holding a background brush plus a color and a
 * width for each of the left, top, right and bottom border pens. Serialize emits a pen's two keys
 * only when that pen is not null, and hands the brush object to the serializer unchanged.
 * Deserialize starts from a new Style and overwrites only values whose keys are present and
 * non-null. It parses colors with StringToColor, widths as invariant-culture floats and the brush
 * through SerializationUtils.DeserializeBrush.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Collections;
using System.Globalization;

using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

using Utils = IxvoTran.Diagramming.WebForms.ConverterUtils;
using Serializers = IxvoTran.Diagramming.WebForms.SerializationUtils;

namespace IxvoTran.Diagramming.WebForms
{
    /// <summary>
    /// Converts Style instance to and from JSON.
    /// </summary>
    public class LaneStyleConverter : JavaScriptConverter
    {
        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(IxvoTran.Diagramming.Lanes.Style) });
            }
        }

         public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
         {
             // Pen values are written in place, so this needs a new Style that already has all
             // four border pens. A dictionary that names only a width keeps that pen's default
             // color.
             IxvoTran.Diagramming.Lanes.Style style = new IxvoTran.Diagramming.Lanes.Style();
             if (dictionary.ContainsKey("backgroundBrush"))
             {
                 if (dictionary["backgroundBrush"] != null)
                     style.BackgroundBrush = SerializationUtils.DeserializeBrush(serializer, dictionary["backgroundBrush"]);
             }
             if (dictionary.ContainsKey("borderColorLeft"))
             {
                 if (dictionary["borderColorLeft"] != null)
                     style.LeftBorderPen.Color = Utils.StringToColor(dictionary["borderColorLeft"].ToString());
             }
             // Convert.ToSingle with the invariant culture accepts a JSON number or a numeric
             // string such as "1.5" under any server locale; a non-numeric string throws
             // FormatException.
             if (dictionary.ContainsKey("borderWidthLeft"))
             {
                 if (dictionary["borderWidthLeft"] != null)
                     style.LeftBorderPen.Width = Convert.ToSingle(dictionary["borderWidthLeft"], CultureInfo.InvariantCulture);
             }
             if (dictionary.ContainsKey("borderColorTop"))
             {
                 if (dictionary["borderColorTop"] != null)
                     style.TopBorderPen.Color = Utils.StringToColor(dictionary["borderColorTop"].ToString());
             }
             if (dictionary.ContainsKey("borderWidthTop"))
             {
                 if (dictionary["borderWidthTop"] != null)
                     style.TopBorderPen.Width = Convert.ToSingle(dictionary["borderWidthTop"], CultureInfo.InvariantCulture);
             }
             if (dictionary.ContainsKey("borderColorRight"))
             {
                 if (dictionary["borderColorRight"] != null)
                     style.RightBorderPen.Color = Utils.StringToColor(dictionary["borderColorRight"].ToString());
             }
             if (dictionary.ContainsKey("borderWidthRight"))
             {
                 if (dictionary["borderWidthRight"] != null)
                     style.RightBorderPen.Width = Convert.ToSingle(dictionary["borderWidthRight"], CultureInfo.InvariantCulture);
             }
             if (dictionary.ContainsKey("borderColorBottom"))
             {
                 if (dictionary["borderColorBottom"] != null)
                     style.BottomBorderPen.Color = Utils.StringToColor(dictionary["borderColorBottom"].ToString());
             }
             if (dictionary.ContainsKey("borderWidthBottom"))
             {
                 if (dictionary["borderWidthBottom"] != null)
                     style.BottomBorderPen.Width = Convert.ToSingle(dictionary["borderWidthBottom"], CultureInfo.InvariantCulture);
             }
                          
             return style;
         }
        
         public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
    IDictionary<string, object> data = new Dictionary<string, object>();
        IxvoTran.Diagramming.Lanes.Style style = (IxvoTran.Diagramming.Lanes.Style)obj;

        // add fields
            data.Add("backgroundBrush", style.BackgroundBrush);
            // A null pen omits both of its keys, so Deserialize keeps that side's default pen; for
            // example, a style with no top pen is read back with the top pen a new Style has.
            if (style.LeftBorderPen != null)
            {
                data.Add("borderColorLeft", Utils.ColorToString(style.LeftBorderPen.Color));
                data.Add("borderWidthLeft", style.LeftBorderPen.Width);
            }
            if (style.TopBorderPen != null)
            {
                data.Add("borderColorTop", Utils.ColorToString(style.TopBorderPen.Color));
                data.Add("borderWidthTop", style.TopBorderPen.Width);
            }
            if (style.RightBorderPen != null)
            {
                data.Add("borderColorRight", Utils.ColorToString(style.RightBorderPen.Color));
                data.Add("borderWidthRight", style.RightBorderPen.Width);
            }
            if (style.BottomBorderPen != null)
            {
                data.Add("borderColorBottom", Utils.ColorToString(style.BottomBorderPen.Color));
                data.Add("borderWidthBottom", style.BottomBorderPen.Width);
            }

            return data;
    }
    }
}
