using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web.Script.Serialization;
using System.Collections;
using IxvoTran.Drawing;
using IxvoTran.Diagramming;
using App.DiagramWeb;
using Color = System.Drawing.Color;
using PointF = System.Drawing.PointF;
using ColorBlend = System.Drawing.Drawing2D.ColorBlend;

namespace IxvoTran.Diagramming.WebForms
{
	/// <summary>
	/// Converter that is used to serialize and deserialize instances of the
	/// Brush class using the JavaScriptSerializer.
	/// </summary>
	public class BrushConverter : JavaScriptConverter
	{
		public BrushConverter()
		{
		}

		/// <summary>
		/// Gets a list of supported types that
		/// this converter can serialize and deserialize.
		/// </summary>
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[] { typeof(Brush), typeof(IDictionary<string, object>) });
			}
		}

		/// <summary>
		/// Deserializes a list of name/value pairs into a Brush object.
		/// </summary>
		/// <param name="dictionary">
		/// A list of name/value pairs, where each name is the name of
		/// a Brush property and each value is the value for the corresponding property.
		/// </param>
		/// <param name="type">The Brush type.</param>
		/// <param name="serializer">
		/// The serializer being used to deserialize the Brush object.
		/// </param>
		/// <returns>
		/// The Brush object that is created based on the name/value pairs
		/// that are passed in to the method through the <paramref name="dictionary"/> parameter.
		/// </returns>
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
            // Registers the stop converter before the "Colors" list is read, so each stop map is
            // turned back into a ColorStop.
            serializer.RegisterConverters(new JavaScriptConverter[] { new ColorStopConverter() });

            // The "Type" key is required; a missing key throws KeyNotFoundException and a null
            // value throws NullReferenceException.
            if (dictionary["Type"].ToString() == "Solid")
            {
                return new SolidBrush(ConverterUtils.StringToColor(dictionary["Color"].ToString()));
            }

            // "Color1", "Color2" and "Angle" are required for this type. The angle is parsed with
            // the invariant culture, so it reads the same on any server locale.
            if (dictionary["Type"].ToString() == "LinearGradient")
            {
                LinearGradientBrush linear = new LinearGradientBrush(
                    ConverterUtils.StringToColor(dictionary["Color1"].ToString()),
                    ConverterUtils.StringToColor(dictionary["Color2"].ToString()),
                    Convert.ToSingle(dictionary["Angle"], CultureInfo.InvariantCulture));

                // "Colors" is optional, and a null value is allowed. Either way the brush keeps
                // only its two end colors.
                if (dictionary.ContainsKey("Colors"))
                {
                    if (dictionary["Colors"] != null)
                    {
                        // The list arrives as untyped maps. Serializing it back to JSON and
                        // reading it as List<ColorStop> runs each item through ColorStopConverter.
                        List<ColorStop> entries = serializer.Deserialize<List<ColorStop>>(
                            serializer.Serialize(dictionary["Colors"]));

                        // An empty list leaves InterpolationColors unset rather than assigning an
                        // empty blend.
                        if (entries.Count > 0)
                        {
                            // Positions and colors stay paired by index; stop k supplies both
                            // positions[k] and colors[k].
                            float[] positions = new float[entries.Count];
                            Color[] colors = new Color[entries.Count];

                            for (int k = 0; k < entries.Count; ++k)
                            {
                                positions[k] = entries[k].Position;
                                colors[k] = entries[k].Color;
                            }

                            ColorBlend blend = new ColorBlend();
                            blend.Positions = positions;
                            blend.Colors = colors;

                            linear.InterpolationColors = blend;
                        }
                    }
                }

                return linear;
            }

            // The center and surrounding colors arrive as "Color1" and "Color2", matching the
            // order Serialize writes them in.
            if (dictionary["Type"].ToString() == "PathGradient")
            {
                PathGradientBrush path = new PathGradientBrush(
                    ConverterUtils.StringToColor(dictionary["Color1"].ToString()),
                    ConverterUtils.StringToColor(dictionary["Color2"].ToString()));

                // A missing or null coordinate stays 0. If both are absent, the center is the
                // empty point (0, 0).
                PointF center = new PointF();

                if (dictionary.ContainsKey("CenterPointX"))
                {
                    if (dictionary["CenterPointX"] != null)
                        center.X = Convert.ToSingle(dictionary["CenterPointX"], CultureInfo.InvariantCulture);
                }

                if (dictionary.ContainsKey("CenterPointY"))
                {
                    if (dictionary["CenterPointY"] != null)
                        center.Y = Convert.ToSingle(dictionary["CenterPointY"], CultureInfo.InvariantCulture);
                }

                path.CenterPoint = center;

                // Stops are read the same way as for the linear gradient.
                if (dictionary.ContainsKey("Colors"))
                {
                    if (dictionary["Colors"] != null)
                    {
                        List<ColorStop> entries = serializer.Deserialize<List<ColorStop>>(
                            serializer.Serialize(dictionary["Colors"]));

                        if (entries.Count > 0)
                        {
                            float[] positions = new float[entries.Count];
                            Color[] colors = new Color[entries.Count];

                            for (int k = 0; k < entries.Count; ++k)
                            {
                                positions[k] = entries[k].Position;
                                colors[k] = entries[k].Color;
                            }

                            ColorBlend blend = new ColorBlend();
                            blend.Positions = positions;
                            blend.Colors = colors;

                            path.InterpolationColors = blend;
                        }
                    }
                }

                return path;
            }

            // An unknown "Type" yields null instead of an exception.
            return null;
		}

		/// <summary>
		/// Builds a dictionary of name/value pairs.
		/// </summary>
		/// <param name="obj">
		/// The object to serialize. This must be of type Brush.
		/// </param>
		/// <param name="serializer">
		/// The serializer that is serializing the object.
		/// </param>
		/// <returns>
		/// An object that contains key/value pairs that represent the
		/// object data that is passed in to the method through the <paramref name="obj"/> parameter.
		/// </returns>
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
            // Registers the stop converter so the ColorStop items placed under "Colors" are
            // written as Position/Color maps.
            serializer.RegisterConverters(new JavaScriptConverter[] { new ColorStopConverter() });
            
            IDictionary<string, object> result = new Dictionary<string, object>();
            
            // Throws InvalidCastException if obj is not a Brush.
            Brush brush = (Brush)obj;

            if (brush is SolidBrush)
            {
                result.Add("Type", "Solid");
                result.Add("Color", ConverterUtils.ColorToString(((SolidBrush)brush).Color));
                return result;
            }

            if (brush is LinearGradientBrush)
            {
                LinearGradientBrush linear = (LinearGradientBrush)brush;

                result.Add("Type", "LinearGradient");
                // LinearColors holds the start color at index 0 and the end color at index 1.
                // Deserialize reads them back as "Color1" and "Color2".
                result.Add("Color1", ConverterUtils.ColorToString(linear.LinearColors[0]));
                result.Add("Color2", ConverterUtils.ColorToString(linear.LinearColors[1]));
                result.Add("Angle", linear.Angle);

                // Each stop pairs Positions[k] with Colors[k], so both arrays are expected to have
                // the same length.
                if (linear.InterpolationColors != null)
                {
                    ArrayList al = new ArrayList();

                    for (int k = 0; k < linear.InterpolationColors.Positions.Length; ++k)
                    {
                        al.Add(new ColorStop(
                            linear.InterpolationColors.Positions[k],
                            linear.InterpolationColors.Colors[k]));
                    }

                    result.Add("Colors", al.ToArray());
                }

                return result;
            }

            if (brush is PathGradientBrush)
            {
                PathGradientBrush path = (PathGradientBrush)brush;

                result.Add("Type", "PathGradient");
                result.Add("Color1", ConverterUtils.ColorToString(path.CenterColor));
                result.Add("Color2", ConverterUtils.ColorToString(path.SurroundingColor));

                // The center is written only when it is not (0, 0). Deserialize then defaults to
                // (0, 0), so the value survives a round trip either way.
                if (!path.CenterPoint.IsEmpty)
                {
                    result.Add("CenterPointX", path.CenterPoint.X);
                    result.Add("CenterPointY", path.CenterPoint.Y);

                    result.Add("TextureOffsetX", path.CenterPoint.X);
                    result.Add("TextureOffsetY", path.CenterPoint.Y);
                }

                if (path.InterpolationColors != null)
                {
                    ArrayList al = new ArrayList();

                    for (int k = 0; k < path.InterpolationColors.Positions.Length; ++k)
                    {
                        al.Add(new ColorStop(
                            path.InterpolationColors.Positions[k],
                            path.InterpolationColors.Colors[k]));
                    }

                    result.Add("Colors", al.ToArray());
                }

                return result;
            }

            // A hatch is sent as a solid fill of its background color, so after a round trip it
            // comes back as a SolidBrush.
            if (brush is HatchBrush)
            {
                HatchBrush hatch = (HatchBrush)brush;

                result.Add("Type", "Solid");
                result.Add("Color", ConverterUtils.ColorToString(hatch.BackgroundColor));
                return result;
            }

            // Brush types other than the four above produce null.
            return null;
		}
	}
}
