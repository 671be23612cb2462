using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Globalization;

using IxvoTran.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Charting.WebForms
{
	/// <summary>
	/// Allows serialization and deserialization of candlestick series styles.
	/// </summary>
	public class CandlestickSeriesStyleConverter : JavaScriptConverter
	{
		/// <summary>
		/// Gets a list of the supported object types.
		/// </summary>
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[] {typeof(CandlestickSeriesStyle)});
			}
		}

		/// <summary>
		/// Deserialize a candlestick series style.
		/// </summary>
		/// <param name="dictionary">A dictionary that contains the serialized data.</param>
		/// <param name="type">The type of the object to deserialize.</param>
		/// <param name="serializer">The JavaScript serializer.</param>
		/// <returns>A candlestick series style.</returns>
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// Each field keeps its default here when its key is missing or null, so a partial
			// dictionary still yields a style.
			Brush up = null;
			Brush down = null;
			Brush stroke = null;
			double strokeThickness = 0.0f;
			DashStyle strokeDash = DashStyle.Solid;

			// Nested values arrive as plain dictionaries; serializing and deserializing them again
			// routes them through the registered brush converter.
			if (dictionary.ContainsKey("downBrush"))
				if (dictionary["downBrush"] != null)
					down = serializer.Deserialize<Brush>(serializer.Serialize(dictionary["downBrush"]));

			if (dictionary.ContainsKey("upBrush"))
				if (dictionary["upBrush"] != null)
					up = serializer.Deserialize<Brush>(serializer.Serialize(dictionary["upBrush"]));

			if (dictionary.ContainsKey("stroke"))
				if (dictionary["stroke"] != null)
					stroke = serializer.Deserialize<Brush>(serializer.Serialize(dictionary["stroke"]));

			// The value is narrowed to float before being stored as a double, so it carries float
			// precision only.
			if (dictionary.ContainsKey("strokeThickness"))
				if (dictionary["strokeThickness"] != null)
					strokeThickness = Convert.ToSingle(dictionary["strokeThickness"], CultureInfo.InvariantCulture);

			if (dictionary.ContainsKey("strokeDash"))
				if (dictionary["strokeDash"] != null)
					strokeDash = serializer.Deserialize<DashStyle>(serializer.Serialize(dictionary["strokeDash"]));

			// The last constructor argument is always null, so whatever it holds is never restored
			// from JSON.
			return new CandlestickSeriesStyle(up, down, stroke, strokeThickness, strokeDash, null);
		}

		/// <summary>
		/// Serialize a candlestick series style.
		/// </summary>
		/// <param name="obj">The candlestick series style to serialize.</param>
		/// <param name="serializer">The JavaScript serializer.</param>
		/// <returns>A dictionary containing the serialized data.</returns>
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			IDictionary<string, object> result = new Dictionary<string, object>();
			CandlestickSeriesStyle style = (CandlestickSeriesStyle)obj;
			// The "__type" entry carries the full CLR type name; Deserialize never reads it back.
			result.Add("__type", style.GetType().ToString());

			// The key names must match those Deserialize reads, or the value is dropped silently
			// on the way back.
			if (style.FallingBrush != null)
				result.Add("downBrush", style.FallingBrush);
			if (style.RisingBrush != null)
				result.Add("upBrush", style.RisingBrush);
			if (style.Stroke != null)
				result.Add("stroke", style.Stroke);
			if (style.StrokeDashStyle != null)
				result.Add("strokeDash", style.StrokeDashStyle);
			if (style.StrokeThickness != null)
				result.Add("strokeThickness", style.StrokeThickness);

			return result;
		}
	}
}
