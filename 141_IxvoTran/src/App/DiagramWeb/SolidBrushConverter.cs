/*
 * Writes any Brush as a single Color entry and reads that entry back as a SolidBrush. A gradient
 * or hatch brush therefore round-trips as a solid brush of one representative color.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using IxvoTran.Diagramming;

using IxvoTran.Drawing;
using Color = System.Drawing.Color;


namespace App.DiagramWeb
{
	internal class SolidBrushConverter : JavaScriptConverter
	{
		public SolidBrushConverter()
		{
		}

		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[] { typeof(Brush), typeof(IDictionary<string, object>) });
			}
		}

		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// Only Color is read, so the result is always a SolidBrush whatever kind of brush was
			// written.
			return new SolidBrush(IxvoTran.Diagramming.WebForms.ConverterUtils.StringToColor(dictionary["Color"].ToString()));
		}

		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
            IDictionary<string, object> result = new Dictionary<string, object>();

            Brush brush = (Brush)obj;
            // Transparent is the fallback for brush types not matched below.
            Color color = Color.Transparent;

            if (brush is SolidBrush)
            {
                color = ((SolidBrush)brush).Color;
            }
            else if (brush is LinearGradientBrush)
            {
                // A linear gradient is reduced to its first color, e.g. a red-to-blue brush comes
                // back as solid red.
                color = ((LinearGradientBrush)brush).LinearColors[0];
            }
            else if (brush is PathGradientBrush)
            {
                // A path gradient keeps its surrounding color rather than its center color.
                color = ((PathGradientBrush)brush).SurroundingColor;
			}
            else if (brush is HatchBrush)
            {
                // A hatch brush keeps its background color; the pattern and foreground color are
                // dropped.
                color = ((HatchBrush)brush).BackgroundColor;
            }

            result.Add("Color", IxvoTran.Diagramming.WebForms.ConverterUtils.ColorToString(color));

            return result;
		}
	}
}
