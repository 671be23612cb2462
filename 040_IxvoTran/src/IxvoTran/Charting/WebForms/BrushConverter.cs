/*
 * Converts chart brushes to and from serializer dictionaries, with the "type" key ("solid",
 * "linear" or "radial") choosing the brush class. Both directions first register
 * ColorStopConverter on the serializer they receive, so interpolation colors travel as arrays of
 * {pos, color} objects. When reading, the raw "interpolationColors" value is turned back into JSON
 * and then parsed as List<ColorStop>. Its stops are then split into the parallel position and
 * color arrays of a ColorBlend. Writing pairs each ColorBlend position with the color at the same
 * index.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;

using IxvoTran.Drawing;
using System.Collections;
using System.Globalization;
using System.Drawing;
using System.Drawing.Drawing2D;

using BrushSerialization;

using Brush = IxvoTran.Drawing.Brush;
using SolidBrush = IxvoTran.Drawing.SolidBrush;
using LinearGradientBrush = IxvoTran.Drawing.LinearGradientBrush;
using PathGradientBrush = IxvoTran.Drawing.PathGradientBrush;

namespace IxvoTran.Charting.WebForms
{
	/// <summary>
	/// Allows serialization and deserialization of brushes.
	/// </summary>
	public class BrushConverter : JavaScriptConverter
	{
		/// <summary>
		/// Gets a list of the supported object types.
		/// </summary>
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[] {typeof(Brush)});
			}
		}

		/// <summary>
		/// Deserialize a brush.
		/// </summary>
		/// <param name="dictionary">A dictionary that contains the serialized data.</param>
		/// <param name="type">The type of the object to deserialize.</param>
		/// <param name="serializer">The JavaScript serializer.</param>
		/// <returns>A brush.</returns>
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// Registering here puts ColorStopConverter on this serializer, so the nested
			// Deserialize<List<ColorStop>> calls below can read each stop.
			serializer.RegisterConverters(new[] { new ColorStopConverter() });
			// "type" must be present. Any value other than the three handled strings returns null
			// instead of throwing.
			if (dictionary["type"].ToString() == "solid")
				return new SolidBrush(ConversionHelper.ParseColor(dictionary["color1"].ToString()));
			else if (dictionary["type"].ToString() == "linear")
			{
				// With the invariant culture, a string angle such as "45.5" parses the same way
				// under any server locale.
				LinearGradientBrush brush = new LinearGradientBrush(
					ConversionHelper.ParseColor(dictionary["color1"].ToString()),
					ConversionHelper.ParseColor(dictionary["color2"].ToString()),
					Convert.ToSingle(dictionary["angle"], CultureInfo.InvariantCulture));

				// The key is optional. If it is absent or null, this method does not assign
				// InterpolationColors.
				if (dictionary.ContainsKey("interpolationColors"))
				{
					if (dictionary["interpolationColors"] != null)
					{
						// The value is already a parsed object graph. Serializing it back to JSON
						// lets the serializer apply ColorStopConverter to each element.
						List<ColorStop> colorBlendStops = serializer.Deserialize<List<ColorStop>>(serializer.Serialize(dictionary["interpolationColors"]));
						// An empty array such as [] assigns no blend, the same as an absent key.
						if (colorBlendStops.Count > 0)
						{
						   // For example, stops [{pos:0,color:red},{pos:1,color:blue}] give
						   // positions {0,1} and colors {red,blue}. The two arrays stay aligned by
						   // index.
						   float[] positions = new float[colorBlendStops.Count];
						   Color[] colors = new Color[colorBlendStops.Count];
						   for (int i = 0; i < colorBlendStops.Count; i++)
						   {
							  positions[i] = colorBlendStops[i].Position;
							  colors[i] = colorBlendStops[i].Color;
						   }
						   ColorBlend blend = new ColorBlend();
						   blend.Positions = positions;
						   blend.Colors = colors;
						   brush.InterpolationColors = blend;
						}
					}
				}

				return brush;
			}
			else if (dictionary["type"].ToString() == "radial")
			{
				// color1 is the center color and color2 the surrounding color, matching the order
				// Serialize writes them in.
				PathGradientBrush brush = new PathGradientBrush(
					ConversionHelper.ParseColor(dictionary["color1"].ToString()),
					ConversionHelper.ParseColor(dictionary["color2"].ToString()));

				// The center starts at (0,0), so an absent or null cx or cy leaves that coordinate
				// at 0. For example, {cx:0.5} gives (0.5,0).
				PointF center = new PointF();

				if (dictionary.ContainsKey("cx"))
				{
					if (dictionary["cx"] != null)
					{
						center.X = Convert.ToSingle(dictionary["cx"], CultureInfo.InvariantCulture);
					}
				}
				if (dictionary.ContainsKey("cy"))
				{
					if (dictionary["cy"] != null)
					{
						center.Y = Convert.ToSingle(dictionary["cy"], CultureInfo.InvariantCulture);
					}
				}
				// This is assigned even when neither coordinate was given, which leaves an empty
				// (0,0) center.
				brush.CenterPoint = center;

				if (dictionary.ContainsKey("interpolationColors"))
				{
					if (dictionary["interpolationColors"] != null)
					{
						List<ColorStop> colorBlendStops = serializer.Deserialize<List<ColorStop>>(serializer.Serialize(dictionary["interpolationColors"]));
						if (colorBlendStops.Count > 0)
						{
							float[] positions = new float[colorBlendStops.Count];
							Color[] colors = new Color[colorBlendStops.Count];
							for (int i = 0; i < colorBlendStops.Count; i++)
							{
								positions[i] = colorBlendStops[i].Position;
								colors[i] = colorBlendStops[i].Color;
							}
							ColorBlend blend = new ColorBlend();
							blend.Positions = positions;
							blend.Colors = colors;
							brush.InterpolationColors = blend;
						}
					}
				}

				return brush;
			}
			else
				return null;
		}

		/// <summary>
		/// Serialize a brush.
		/// </summary>
		/// <param name="obj">The brush to serialize.</param>
		/// <param name="serializer">The JavaScript serializer.</param>
		/// <returns>A dictionary containing the serialized data.</returns>
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			// This registers ColorStopConverter so the ColorStop arrays added below serialize as
			// {pos, color} objects.
			serializer.RegisterConverters(new[] { new ColorStopConverter() });
			IDictionary<string, object> result = new Dictionary<string, object>();
			Brush brush = (Brush)obj;
			// These are separate if checks. A brush that matches none of them produces an empty
			// dictionary with no "type" key.
			if (brush is SolidBrush)
			{
				result.Add("type", "solid");
				result.Add("color1", ConversionHelper.FormatColorAsRgba(((SolidBrush)brush).Color));
			}
			if (brush is LinearGradientBrush)
			{
				LinearGradientBrush lbrush = (LinearGradientBrush)brush;
				result.Add("type", "linear");
				// Index 0 and index 1 become color1 and color2, matching the constructor argument
				// order used in Deserialize.
				result.Add("color1", ConversionHelper.FormatColorAsRgba(lbrush.LinearColors[0]));
				result.Add("color2", ConversionHelper.FormatColorAsRgba(lbrush.LinearColors[1]));
				result.Add("angle", lbrush.Angle);

				if (lbrush.InterpolationColors != null)
				{
					ArrayList stops = new ArrayList();
					// Colors is indexed by the same i as Positions, so the loop expects both
					// arrays to have the same length.
					for (int i = 0; i < lbrush.InterpolationColors.Positions.Length; i++)
					{
						ColorStop stop = new ColorStop(lbrush.InterpolationColors.Positions[i], lbrush.InterpolationColors.Colors[i]);
						stops.Add(stop);
					}
					// ToArray yields an object[] of ColorStop, which the registered converter
					// writes out one stop at a time.
					result.Add("interpolationColors", stops.ToArray());
				}
			}

			if (brush is PathGradientBrush)
			{
				PathGradientBrush pbrush = (PathGradientBrush)brush;
				result.Add("type", "radial");
				result.Add("color1", ConversionHelper.FormatColorAsRgba(pbrush.CenterColor));
				result.Add("color2", ConversionHelper.FormatColorAsRgba(pbrush.SurroundingColor));
				// A (0,0) center writes no cx or cy, and Deserialize then falls back to (0,0), so
				// the value survives a round trip. The fx and fy keys repeat the center and are
				// not read by Deserialize.
				if (!pbrush.CenterPoint.IsEmpty)
				{
					result.Add("cx", pbrush.CenterPoint.X);
					result.Add("cy", pbrush.CenterPoint.Y);
					result.Add("fx", pbrush.CenterPoint.X);
					result.Add("fy", pbrush.CenterPoint.Y);
				}

				if (pbrush.InterpolationColors != null)
				{
					ArrayList stops = new ArrayList();
					for (int i = 0; i < pbrush.InterpolationColors.Positions.Length; i++)
					{
						ColorStop stop = new ColorStop(pbrush.InterpolationColors.Positions[i], pbrush.InterpolationColors.Colors[i]);
						stops.Add(stop);
					}
					result.Add("interpolationColors", stops.ToArray());
				}
			}
			return result;
		}
	}
}
