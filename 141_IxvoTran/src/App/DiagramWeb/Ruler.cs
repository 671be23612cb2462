/*
 * Converts a diagram ruler and a handles visual style into name/value dictionaries for
 * JavaScriptSerializer, so they can be written out as JSON. Both converters work only in the
 * serializing direction, and their Deserialize methods return null. Every key name comes from
 * ResourceStrings.GetString rather than a literal. Colors and pens are turned into strings through
 * ConverterUtils. Flags, widths and brushes are passed through for the serializer to write.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using IxvoTran.Diagramming.WebForms;

namespace App.DiagramWeb
{
    #region Serialization

    /// <summary>
    /// Claims only Ruler and flattens one ruler into a single dictionary.
    /// </summary>
    internal class RulerJsonConverter : System.Web.Script.Serialization.JavaScriptConverter
    {
        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type> { typeof(Ruler) };
            }
        }

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, System.Web.Script.Serialization.JavaScriptSerializer serializer)
        {
            return null;
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            // The cast fails for anything but a Ruler, which SupportedTypes rules out when the
            // converter is used through a serializer.
            Ruler ruler = (Ruler)obj;
            // Reads ClientID through DiagramView, so a ruler with no DiagramView set throws a
            // NullReferenceException here.
            result.Add(ResourceStrings.GetString(18874), ruler.DiagramView.ClientID);
            result.Add(ResourceStrings.GetString(10919), ruler.Unit.Id);
            // The six colors become strings through ConverterUtils.ColorToString rather than being
            // serialized as Color objects.
            result.Add(ResourceStrings.GetString(10928), ConverterUtils.ColorToString(ruler.BackColor));
            result.Add(ResourceStrings.GetString(10947), ConverterUtils.ColorToString(ruler.ForeColor));
            result.Add(ResourceStrings.GetString(10966), ConverterUtils.ColorToString(ruler.ProjectionColor));
            result.Add(ResourceStrings.GetString(10997), ConverterUtils.ColorToString(ruler.GuideColor));
            result.Add(ResourceStrings.GetString(11018), ConverterUtils.ColorToString(ruler.TextColor));
            result.Add(ResourceStrings.GetString(11037), ConverterUtils.ColorToString(ruler.PointerColor));
            // These boolean flags go in unchanged and are written as JSON true/false.
            result.Add(ResourceStrings.GetString(11148), ruler.EnableGuides);
            result.Add(ResourceStrings.GetString(11173), ruler.ProjectRotatedBounds);
            result.Add(ResourceStrings.GetString(11214), ruler.NegatedX);
            result.Add(ResourceStrings.GetString(11231), ruler.NegatedY);
            result.Add(ResourceStrings.GetString(11062), ruler.HorizontalScaleVisible);
            result.Add(ResourceStrings.GetString(11107), ruler.VerticalScaleVisible);
            // The script is added as a plain value, so the serializer writes it as a JSON string.
            result.Add(ResourceStrings.GetString(12459), ruler.ControlLoadedScript);
            return result;
        }
    }

    /// <summary>
    /// Writes the brush and pen settings of a HandlesVisualStyle as one dictionary.
    /// </summary>
    internal class HandlesVisualStyleJsonConverter : System.Web.Script.Serialization.JavaScriptConverter
    {
        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type> { typeof(IxvoTran.Diagramming.HandlesVisualStyle), typeof(IDictionary<string, object>) };
            }
        }

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, System.Web.Script.Serialization.JavaScriptSerializer serializer)
        {
            return null;
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            IDictionary<string, object> result = 
                new Dictionary<string, object>();

            IxvoTran.Diagramming.HandlesVisualStyle style = (IxvoTran.Diagramming.HandlesVisualStyle)obj;

            // The brushes are added as objects, which the serializer then converts in turn.
            result.Add(ResourceStrings.GetString(19008), style.HandleBrush);
            result.Add(ResourceStrings.GetString(19031), style.HatchBrush);
            result.Add(ResourceStrings.GetString(19052), style.PatternBrush);
            result.Add(ResourceStrings.GetString(19077), style.ControlPointBrush);
            result.Add(ResourceStrings.GetString(19112), style.RotationHandleBrush);

            // Each pen adds two keys, its string form and its width, and only when the pen is set,
            // so a null pen leaves both keys out.
            if (style.HandlePen != null)
            {
                result.Add(ResourceStrings.GetString(19151), ConverterUtils.PenToString(style.HandlePen));
                result.Add(ResourceStrings.GetString(19176), style.HandlePen.Width);
            }

            if (style.DashPen != null)
            {
                result.Add(ResourceStrings.GetString(19219), ConverterUtils.PenToString(style.DashPen));
                result.Add(ResourceStrings.GetString(19240), style.DashPen.Width);
            }

            return result;
        }
    }

    #endregion
}
