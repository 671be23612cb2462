/*
 * Converts chart Theme objects to and from the dictionary form that JavaScriptSerializer uses for
 * JSON. Serialize writes one dictionary entry per Theme property, and Deserialize reads the same
 * keys back into a new Theme, so the key strings in the two methods must stay identical. Brushes
 * and brush or number lists are not parsed here: their raw values are turned back into JSON text
 * and handed to the calling serializer as typed requests. Colors go through the ConversionHelper
 * pair FormatColorAsRgba and ParseColor, while enums and floats travel as plain numbers.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Globalization;
using BrushSerialization;

namespace IxvoTran.Charting.WebForms
{
	/// <summary>
	/// Provides streaming serialization and descrialization facility for theme instances.
	/// </summary>
	public class ThemeConverter : JavaScriptConverter
	{
		/// <summary>
		/// Gets an object that represents the collection of types supported by the converter
		/// </summary>
		public override IEnumerable<Type> SupportedTypes
		{
			// Lists only Theme, so the serializer calls this converter for Theme instances but not
			// for the brushes, lists or colors inside them. A new list is built on every read.
			get { return new List<Type>(new Type[] { typeof(Theme) }); }
		}

		/// <summary>
		/// Deserializes a theme instance
		/// </summary>
		/// <param name="dictionary">An  dictionary containing the data that is to be deserialized.</param>
		/// <param name="type">The type that will be used to initialize the deserialized instance </param>
		/// <param name="serializer">The serializer that called this method</param>
		/// <returns>Theme instance.</returns>
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// Starts from a default Theme and overwrites only what the input supplies. A key that
			// is absent, or whose value is JSON null, leaves its property at whatever new Theme()
			// set, so partial theme objects are accepted. The dictionary holds the serializer's
			// untyped form of the JSON, which is why each branch converts its value explicitly.
			Theme theme = new Theme();
			// Each property is guarded twice, by ContainsKey and then by a null check. Indexing a
			// missing key throws KeyNotFoundException, and a null value would either throw in
			// ToString or be turned into zero by the Convert calls.
			if (dictionary.ContainsKey("AxisLabelsBrush"))
			{
				if (dictionary["AxisLabelsBrush"] != null)
				{
					// The raw value is the serializer's untyped form of the JSON (a dictionary for
					// a JSON object), not a Brush. It is written back to JSON text and then
					// deserialized as Brush, so the same serializer, with whatever converters are
					// registered on it, builds the typed brush.
					theme.AxisLabelsBrush = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(
						dictionary["AxisLabelsBrush"]));
				}
			}

			if (dictionary.ContainsKey("AxisLabelsFontName"))
			{
				if (dictionary["AxisLabelsFontName"] != null)
				{
					// ToString keeps a string as given; a JSON number here becomes its text form,
					// so 12 is stored as the font name "12".
					theme.AxisLabelsFontName = dictionary["AxisLabelsFontName"].ToString();
				}
			}

			if (dictionary.ContainsKey("AxisLabelsFontSize"))
			{
				if (dictionary["AxisLabelsFontSize"] != null)
				{
					// A JSON number may arrive as an integer or a fractional type depending on its
					// text, and Convert.ToSingle turns both into float: 10 gives 10f and 10.5
					// gives 10.5f. InvariantCulture matters only for a string value, so that
					// "10.5" parses the same under any thread culture.
					theme.AxisLabelsFontSize = Convert.ToSingle(dictionary["AxisLabelsFontSize"], CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey("AxisLabelsFontStyle"))
			{
				if (dictionary["AxisLabelsFontStyle"] != null)
				{
					// Font styles travel as the enum's integer, because Serialize stores the
					// FontStyle value and the serializer writes enums as numbers. The cast does no
					// range check: 3 gives Bold | Italic, 12 gives Underline | Strikeout, and an
					// unknown bit pattern is stored unchanged. A textual value such as "Bold"
					// makes Convert.ToInt32 throw FormatException.
					theme.AxisLabelsFontStyle = (System.Drawing.FontStyle)Convert.ToInt32(
						dictionary["AxisLabelsFontStyle"], CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey("AxisStroke"))
			{
				if (dictionary["AxisStroke"] != null)
				{
					// Strokes use the same text round trip as fills. AxisStroke is only a Brush;
					// its dash style and thickness come from the two separate keys that follow.
					theme.AxisStroke = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(
						dictionary["AxisStroke"]));
				}
			}

			if (dictionary.ContainsKey("AxisStrokeDashStyle"))
			{
				if (dictionary["AxisStrokeDashStyle"] != null)
				{
					// DashStyle is decoded like FontStyle, but it is not a flags enum, so only 0
					// to 5 name a style: 0 Solid, 1 Dash, 2 Dot, 3 DashDot, 4 DashDotDot, 5
					// Custom. Any other integer passes the cast and reaches the theme as an
					// undefined value.
					theme.AxisStrokeDashStyle = (System.Drawing.Drawing2D.DashStyle)Convert.ToInt32(
						dictionary["AxisStrokeDashStyle"], CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey("AxisStrokeThickness"))
			{
				if (dictionary["AxisStrokeThickness"] != null)
				{
					theme.AxisStrokeThickness = Convert.ToSingle(dictionary["AxisStrokeThickness"], CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey("AxisTitleBrush"))
			{
				if (dictionary["AxisTitleBrush"] != null)
				{
					theme.AxisTitleBrush = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(
						dictionary["AxisTitleBrush"]));
				}
			}

			if (dictionary.ContainsKey("AxisTitleFontName"))
			{
				if (dictionary["AxisTitleFontName"] != null)
				{
					theme.AxisTitleFontName = dictionary["AxisTitleFontName"].ToString();
				}
			}

			if (dictionary.ContainsKey("AxisTitleFontSize"))
			{
				if (dictionary["AxisTitleFontSize"] != null)
				{
					theme.AxisTitleFontSize = Convert.ToSingle(dictionary["AxisTitleFontSize"], CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey("AxisTitleFontStyle"))
			{
				if (dictionary["AxisTitleFontStyle"] != null)
				{
					theme.AxisTitleFontStyle = (System.Drawing.FontStyle)Convert.ToInt32(
						dictionary["AxisTitleFontStyle"], CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey("DataLabelsBrush"))
			{
				if (dictionary["DataLabelsBrush"] != null)
				{
					theme.DataLabelsBrush = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(
						dictionary["DataLabelsBrush"]));
				}
			}

			if (dictionary.ContainsKey("DataLabelsFontName"))
			{
				if (dictionary["DataLabelsFontName"] != null)
				{
					theme.DataLabelsFontName = dictionary["DataLabelsFontName"].ToString();
				}
			}

			if (dictionary.ContainsKey("DataLabelsFontSize"))
			{
				if (dictionary["DataLabelsFontSize"] != null)
				{
					theme.DataLabelsFontSize = Convert.ToSingle(dictionary["DataLabelsFontSize"], CultureInfo.InvariantCulture);
				}
			}

			// Applies the same presence-and-null rule as the nested form, in one condition. The &&
			// operator stops before the indexer when the key is missing.
			if (dictionary.ContainsKey("DataLabelsFontStyle") && dictionary["DataLabelsFontStyle"] != null)
			{
				theme.DataLabelsFontStyle = (System.Drawing.FontStyle)Convert.ToInt32(
					dictionary["DataLabelsFontStyle"], CultureInfo.InvariantCulture);
			}

			// The gauge block follows the same three patterns as above: brushes by JSON round
			// trip, the font name by ToString, and size, style and thicknesses by invariant
			// numeric conversion.
			if (dictionary.ContainsKey("GaugeBackground"))
			{
				if (dictionary["GaugeBackground"] != null)
				{
					theme.GaugeBackground = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(
						dictionary["GaugeBackground"]));
				}
			}

			if (dictionary.ContainsKey("GaugeFontName"))
			{
				if (dictionary["GaugeFontName"] != null)
				{
					theme.GaugeFontName = dictionary["GaugeFontName"].ToString();
				}
			}

			if (dictionary.ContainsKey("GaugeFontSize"))
			{
				if (dictionary["GaugeFontSize"] != null)
				{
					theme.GaugeFontSize = Convert.ToSingle(dictionary["GaugeFontSize"], CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey("GaugeFontStyle"))
			{
				if (dictionary["GaugeFontStyle"] != null)
				{
					theme.GaugeFontStyle = (System.Drawing.FontStyle)Convert.ToInt32(
						dictionary["GaugeFontStyle"], CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey("GaugePointerBackground"))
			{
				if (dictionary["GaugePointerBackground"] != null)
				{
					theme.GaugePointerBackground = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(
						dictionary["GaugePointerBackground"]));
				}
			}

			if (dictionary.ContainsKey("GaugePointerStroke"))
			{
				if (dictionary["GaugePointerStroke"] != null)
				{
					theme.GaugePointerStroke = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(
						dictionary["GaugePointerStroke"]));
				}
			}

			if (dictionary.ContainsKey("GaugePointerStrokeThickness"))
			{
				if (dictionary["GaugePointerStrokeThickness"] != null)
				{
					// Thicknesses use the float path, so 1 arrives as 1f and 0.75 as 0.75f. No
					// bound is applied, so 0 or a negative number is stored as given.
					theme.GaugePointerStrokeThickness = Convert.ToSingle(
						dictionary["GaugePointerStrokeThickness"], CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey("GaugeScaleBackground"))
			{
				if (dictionary["GaugeScaleBackground"] != null)
				{
					theme.GaugeScaleBackground = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(
						dictionary["GaugeScaleBackground"]));
				}
			}

			if (dictionary.ContainsKey("GaugeScaleStroke"))
			{
				if (dictionary["GaugeScaleStroke"] != null)
				{
					theme.GaugeScaleStroke = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(
						dictionary["GaugeScaleStroke"]));
				}
			}

			if (dictionary.ContainsKey("GaugeScaleStrokeThickness"))
			{
				if (dictionary["GaugeScaleStrokeThickness"] != null)
				{
					theme.GaugeScaleStrokeThickness = Convert.ToSingle(
						dictionary["GaugeScaleStrokeThickness"], CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey("GaugeStroke"))
			{
				if (dictionary["GaugeStroke"] != null)
				{
					theme.GaugeStroke = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(
						dictionary["GaugeStroke"]));
				}
			}

			if (dictionary.ContainsKey("GaugeStrokeThickness"))
			{
				if (dictionary["GaugeStrokeThickness"] != null)
				{
					theme.GaugeStrokeThickness = Convert.ToSingle(
						dictionary["GaugeStrokeThickness"], CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey("GaugeTickBackground"))
			{
				if (dictionary["GaugeTickBackground"] != null)
				{
					theme.GaugeTickBackground = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(
						dictionary["GaugeTickBackground"]));
				}
			}

			if (dictionary.ContainsKey("GaugeTickStroke"))
			{
				if (dictionary["GaugeTickStroke"] != null)
				{
					theme.GaugeTickStroke = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(
						dictionary["GaugeTickStroke"]));
				}
			}

			if (dictionary.ContainsKey("GaugeTickStrokeThickness"))
			{
				if (dictionary["GaugeTickStrokeThickness"] != null)
				{
					theme.GaugeTickStrokeThickness = Convert.ToSingle(
						dictionary["GaugeTickStrokeThickness"], CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey("GridColor1"))
			{
				if (dictionary["GridColor1"] != null)
				{
					// Colors are strings, not brushes. Serialize writes them with
					// ConversionHelper.FormatColorAsRgba and this reads them back with ParseColor,
					// so the two helpers must agree on one text format or the grid colors will not
					// survive a round trip. A non-string value is turned into text by ToString
					// before parsing.
					theme.GridColor1 = ConversionHelper.ParseColor(dictionary["GridColor1"].ToString());
				}
			}

			if (dictionary.ContainsKey("GridColor2"))
			{
				if (dictionary["GridColor2"] != null)
				{
					theme.GridColor2 = ConversionHelper.ParseColor(dictionary["GridColor2"].ToString());
				}
			}

			if (dictionary.ContainsKey("GridLineColor"))
			{
				if (dictionary["GridLineColor"] != null)
				{
					theme.GridLineColor = ConversionHelper.ParseColor(dictionary["GridLineColor"].ToString());
				}
			}

			if (dictionary.ContainsKey("GridLineStyle"))
			{
				if (dictionary["GridLineStyle"] != null)
				{
					// GridLineStyle is a DashStyle decoded from its integer like the stroke dash
					// styles, so 2 gives Dot.
					theme.GridLineStyle = (System.Drawing.Drawing2D.DashStyle)Convert.ToInt32(
						dictionary["GridLineStyle"], CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey("GridLineThickness"))
			{
				if (dictionary["GridLineThickness"] != null)
				{
					theme.GridLineThickness = Convert.ToSingle(dictionary["GridLineThickness"], CultureInfo.InvariantCulture);
				}
			}

			// The highlight settings mirror the axis stroke trio: a brush, an integer dash style
			// and a float thickness. Each is optional on its own.
			if (dictionary.ContainsKey("HighlightStroke"))
			{
				if (dictionary["HighlightStroke"] != null)
				{
					theme.HighlightStroke = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(
						dictionary["HighlightStroke"]));
				}
			}

			if (dictionary.ContainsKey("HighlightStrokeDashStyle"))
			{
				if (dictionary["HighlightStrokeDashStyle"] != null)
				{
					theme.HighlightStrokeDashStyle = (System.Drawing.Drawing2D.DashStyle)Convert.ToInt32(
						dictionary["HighlightStrokeDashStyle"], CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey("HighlightStrokeThickness"))
			{
				if (dictionary["HighlightStrokeThickness"] != null)
				{
					theme.HighlightStrokeThickness = Convert.ToSingle(dictionary["HighlightStrokeThickness"], CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey("LegendBackground"))
			{
				if (dictionary["LegendBackground"] != null)
				{
					theme.LegendBackground = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(
						dictionary["LegendBackground"]));
				}
			}

			if (dictionary.ContainsKey("LegendBorderStroke"))
			{
				if (dictionary["LegendBorderStroke"] != null)
				{
					theme.LegendBorderStroke = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(
						dictionary["LegendBorderStroke"]));
				}
			}

			if (dictionary.ContainsKey("LegendBorderStrokeDashStyle"))
			{
				if (dictionary["LegendBorderStrokeDashStyle"] != null)
				{
					theme.LegendBorderStrokeDashStyle = (System.Drawing.Drawing2D.DashStyle)Convert.ToInt32(
						dictionary["LegendBorderStrokeDashStyle"], CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey("LegendBorderStrokeThickness"))
			{
				if (dictionary["LegendBorderStrokeThickness"] != null)
				{
					theme.LegendBorderStrokeThickness = Convert.ToSingle(
						dictionary["LegendBorderStrokeThickness"], CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey("LegendTitleBrush"))
			{
				if (dictionary["LegendTitleBrush"] != null)
				{
					theme.LegendTitleBrush = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(
						dictionary["LegendTitleBrush"]));
				}
			}

			if (dictionary.ContainsKey("LegendTitleFontName"))
			{
				if (dictionary["LegendTitleFontName"] != null)
				{
					theme.LegendTitleFontName = dictionary["LegendTitleFontName"].ToString();
				}
			}

			if (dictionary.ContainsKey("LegendTitleFontSize"))
			{
				if (dictionary["LegendTitleFontSize"] != null)
				{
					theme.LegendTitleFontSize = Convert.ToSingle(dictionary["LegendTitleFontSize"], CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey("LegendTitleFontStyle"))
			{
				if (dictionary["LegendTitleFontStyle"] != null)
				{
					// Example: a value of 5 decodes to Bold | Underline, since FontStyle combines
					// Bold (1) and Underline (4).
					theme.LegendTitleFontStyle = (System.Drawing.FontStyle)Convert.ToInt32(
						dictionary["LegendTitleFontStyle"], CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey("PlotBackground"))
			{
				if (dictionary["PlotBackground"] != null)
				{
					theme.PlotBackground = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(
						dictionary["PlotBackground"]));
				}
			}

			if (dictionary.ContainsKey("PlotBorderStroke"))
			{
				if (dictionary["PlotBorderStroke"] != null)
				{
					theme.PlotBorderStroke = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(
						dictionary["PlotBorderStroke"]));
				}
			}

			if (dictionary.ContainsKey("PlotBorderStrokeDashStyle"))
			{
				if (dictionary["PlotBorderStrokeDashStyle"] != null)
				{
					theme.PlotBorderStrokeDashStyle = (System.Drawing.Drawing2D.DashStyle)Convert.ToInt32(
						dictionary["PlotBorderStrokeDashStyle"], CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey("PlotBorderStrokeThickness"))
			{
				if (dictionary["PlotBorderStrokeThickness"] != null)
				{
					theme.PlotBorderStrokeThickness = Convert.ToSingle(dictionary["PlotBorderStrokeThickness"], CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey("CommonSeriesFills"))
			{
				if (dictionary["CommonSeriesFills"] != null)
				{
					// A whole list is handed to the serializer as List<Brush>, which converts each
					// element under the same rules as a single brush. An empty JSON array gives an
					// empty list rather than null, and it replaces whatever list the default Theme
					// held.
					theme.CommonSeriesFills = serializer.Deserialize<List<IxvoTran.Drawing.Brush>>(serializer.Serialize(
						dictionary["CommonSeriesFills"]));
				}
			}

			if (dictionary.ContainsKey("CommonSeriesStrokes"))
			{
				if (dictionary["CommonSeriesStrokes"] != null)
				{
					theme.CommonSeriesStrokes = serializer.Deserialize<List<IxvoTran.Drawing.Brush>>(serializer.Serialize(
						dictionary["CommonSeriesStrokes"]));
				}
			}

			if (dictionary.ContainsKey("CommonSeriesStrokeThicknesses"))
			{
				if (dictionary["CommonSeriesStrokeThicknesses"] != null)
				{
					// List<double> accepts a JSON array that mixes integer and fractional numbers,
					// so [1, 2.5] becomes 1.0 and 2.5.
					theme.CommonSeriesStrokeThicknesses = serializer.Deserialize<List<double>>(serializer.Serialize(
						dictionary["CommonSeriesStrokeThicknesses"]));
				}
			}

			if (dictionary.ContainsKey("CommonSeriesStrokeDashStyles"))
			{
				if (dictionary["CommonSeriesStrokeDashStyles"] != null)
				{
					// The serializer maps each integer of the array to DashStyle itself, so [0, 1]
					// becomes Solid and Dash without the per-value cast used for single dash
					// styles.
					theme.CommonSeriesStrokeDashStyles = serializer.Deserialize<List<System.Drawing.Drawing2D.DashStyle>>(serializer.Serialize(
						dictionary["CommonSeriesStrokeDashStyles"]));
				}
			}

			if (dictionary.ContainsKey("SeriesFills"))
			{
				if (dictionary["SeriesFills"] != null)
				{
					// Nested lists are walked by hand. The cast requires the outer value to be an
					// ArrayList, so a JSON object or string under this key throws
					// InvalidCastException.
					System.Collections.ArrayList valueSeriesFills = (System.Collections.ArrayList)dictionary["SeriesFills"];
					// A new outer list replaces the default before filling, so the result holds
					// exactly one inner list per outer element, in input order.
					theme.SeriesFills = new List<List<IxvoTran.Drawing.Brush>>();
					for (int j = 0; j < valueSeriesFills.Count; j++)
					{
						// Each inner array is re-serialized and read as List<Brush>, giving one
						// list per series: [[a, b], [c]] yields two lists, holding two brushes and
						// one brush.
						theme.SeriesFills.Add(serializer.Deserialize<List<IxvoTran.Drawing.Brush>>(serializer.Serialize(
							valueSeriesFills[j])));
					}
				}
			}

			if (dictionary.ContainsKey("SeriesStrokes"))
			{
				if (dictionary["SeriesStrokes"] != null)
				{
					// Strokes repeat the outer-ArrayList, inner-typed-list walk used for
					// SeriesFills, so the same cast rule and ordering apply.
					System.Collections.ArrayList valueSeriesStrokes = (System.Collections.ArrayList)dictionary["SeriesStrokes"];
					theme.SeriesStrokes = new List<List<IxvoTran.Drawing.Brush>>();
					for (int j = 0; j < valueSeriesStrokes.Count; j++)
					{
						theme.SeriesStrokes.Add(serializer.Deserialize<List<IxvoTran.Drawing.Brush>>(serializer.Serialize(
							valueSeriesStrokes[j])));
					}
				}
			}

			if (dictionary.ContainsKey("SeriesStrokeDashStyles"))
			{
				if (dictionary["SeriesStrokeDashStyles"] != null)
				{
					// Each inner dash-style array is converted by the serializer as a
					// List<DashStyle>, so [[0], [1, 2]] gives Solid for the first series and Dash,
					// Dot for the second.
					System.Collections.ArrayList valueSeriesStrokeDashStyles = (System.Collections.ArrayList)dictionary["SeriesStrokeDashStyles"];
					theme.SeriesStrokeDashStyles = new List<List<System.Drawing.Drawing2D.DashStyle>>();
					for (int j = 0; j < valueSeriesStrokeDashStyles.Count; j++)
					{
						theme.SeriesStrokeDashStyles.Add(serializer.Deserialize<List<System.Drawing.Drawing2D.DashStyle>>(serializer.Serialize(
							valueSeriesStrokeDashStyles[j])));
					}
				}
			}

			if (dictionary.ContainsKey("SeriesStrokeThicknesses"))
			{
				if (dictionary["SeriesStrokeThicknesses"] != null)
				{
					System.Collections.ArrayList valueSeriesStrokeThicknesses = (System.Collections.ArrayList)dictionary["SeriesStrokeThicknesses"];
					theme.SeriesStrokeThicknesses = new List<List<double>>();
					for (int j = 0; j < valueSeriesStrokeThicknesses.Count; j++)
					{
						// An empty inner array adds an empty list rather than being skipped, so
						// the position of each later series is kept.
						theme.SeriesStrokeThicknesses.Add(serializer.Deserialize<List<double>>(serializer.Serialize(
							valueSeriesStrokeThicknesses[j])));
					}
				}
			}

			if (dictionary.ContainsKey("SubtitleBrush"))
			{
				if (dictionary["SubtitleBrush"] != null)
				{
					theme.SubtitleBrush = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(
						dictionary["SubtitleBrush"]));
				}
			}

			// SubtitleFontName uses the short form of the check; a missing key or JSON null leaves
			// the default font name.
			if (dictionary.ContainsKey("SubtitleFontName") && dictionary["SubtitleFontName"] != null)
			{
				theme.SubtitleFontName = dictionary["SubtitleFontName"].ToString();
			}

			if (dictionary.ContainsKey("SubtitleFontSize"))
			{
				if (dictionary["SubtitleFontSize"] != null)
				{
					theme.SubtitleFontSize = Convert.ToSingle(dictionary["SubtitleFontSize"], CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey("SubtitleFontStyle"))
			{
				if (dictionary["SubtitleFontStyle"] != null)
				{
					theme.SubtitleFontStyle = (System.Drawing.FontStyle)Convert.ToInt32(
						dictionary["SubtitleFontStyle"], CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey("TitleBrush"))
			{
				if (dictionary["TitleBrush"] != null)
				{
					theme.TitleBrush = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(
						dictionary["TitleBrush"]));
				}
			}

			if (dictionary.ContainsKey("TitleFontName"))
			{
				if (dictionary["TitleFontName"] != null)
				{
					theme.TitleFontName = dictionary["TitleFontName"].ToString();
				}
			}

			if (dictionary.ContainsKey("TitleFontSize"))
			{
				if (dictionary["TitleFontSize"] != null)
				{
					theme.TitleFontSize = Convert.ToSingle(dictionary["TitleFontSize"], CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey("TitleFontStyle"))
			{
				if (dictionary["TitleFontStyle"] != null)
				{
					theme.TitleFontStyle = (System.Drawing.FontStyle)Convert.ToInt32(
						dictionary["TitleFontStyle"], CultureInfo.InvariantCulture);
				}
			}

			// UniformSeriesFill and UniformSeriesStroke are single brushes, unlike the per-series
			// lists above, and are decoded by the ordinary brush round trip.
			if (dictionary.ContainsKey("UniformSeriesFill"))
			{
				if (dictionary["UniformSeriesFill"] != null)
				{
					theme.UniformSeriesFill = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(
						dictionary["UniformSeriesFill"]));
				}
			}

			if (dictionary.ContainsKey("UniformSeriesStroke"))
			{
				if (dictionary["UniformSeriesStroke"] != null)
				{
					theme.UniformSeriesStroke = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(
						dictionary["UniformSeriesStroke"]));
				}
			}

			if (dictionary.ContainsKey("UniformSeriesStrokeDashStyle"))
			{
				if (dictionary["UniformSeriesStrokeDashStyle"] != null)
				{
					theme.UniformSeriesStrokeDashStyle = (System.Drawing.Drawing2D.DashStyle)Convert.ToInt32(
						dictionary["UniformSeriesStrokeDashStyle"], CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey("UniformSeriesStrokeThickness"))
			{
				if (dictionary["UniformSeriesStrokeThickness"] != null)
				{
					theme.UniformSeriesStrokeThickness = Convert.ToSingle(
						dictionary["UniformSeriesStrokeThickness"], CultureInfo.InvariantCulture);
				}
			}

			// As with every key, an input that sets only WidgetFontSize, say 9, changes that one
			// property and leaves the widget brush, name and style at their defaults.
			if (dictionary.ContainsKey("WidgetBrush"))
			{
				if (dictionary["WidgetBrush"] != null)
				{
					theme.WidgetBrush = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(
						dictionary["WidgetBrush"]));
				}
			}

			if (dictionary.ContainsKey("WidgetFontName"))
			{
				if (dictionary["WidgetFontName"] != null)
				{
					theme.WidgetFontName = dictionary["WidgetFontName"].ToString();
				}
			}

			if (dictionary.ContainsKey("WidgetFontSize"))
			{
				if (dictionary["WidgetFontSize"] != null)
				{
					theme.WidgetFontSize = Convert.ToSingle(dictionary["WidgetFontSize"], CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey("WidgetFontStyle"))
			{
				if (dictionary["WidgetFontStyle"] != null)
				{
					theme.WidgetFontStyle = (System.Drawing.FontStyle)Convert.ToInt32(
						dictionary["WidgetFontStyle"], CultureInfo.InvariantCulture);
				}
			}
			// Keys this method does not look for are ignored, so extra JSON members cause no
			// error. If no key matched at all, the unchanged default Theme is returned.
			return theme;
		}

		/// <summary>
		/// Builds a dictionary representing an instance
		/// </summary>
		/// <param name="obj">The instance that is to be serialized</param>
		/// <param name="serializer">The serializer that called this method</param>
		/// <returns>Dictionary that represents an instance.</returns>
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			// Builds the flat dictionary that the serializer then writes as one JSON object. Each
			// key must match the name Deserialize looks for, because a mismatch is not reported
			// and that property silently falls back to its default when read back.
			IDictionary<string, object> result = new Dictionary<string, object>();
			// The cast throws InvalidCastException for anything but a Theme; the serializer calls
			// this converter only for the types in SupportedTypes.
			Theme theme = (Theme)obj;
			// Scalar properties are added without any check, so a null brush or font name is
			// written as JSON null, which Deserialize skips. Dictionary.Add throws
			// ArgumentException on a repeated key, so each name may appear only once.
			result.Add("AxisLabelsBrush", theme.AxisLabelsBrush);
			result.Add("AxisLabelsFontName", theme.AxisLabelsFontName);
			result.Add("AxisLabelsFontSize", theme.AxisLabelsFontSize);
			// Adding the enum itself rather than a string keeps the output numeric: Bold | Italic
			// is written as 3, the form Convert.ToInt32 reads back.
			result.Add("AxisLabelsFontStyle", theme.AxisLabelsFontStyle);
			result.Add("AxisStroke", theme.AxisStroke);
			result.Add("AxisStrokeDashStyle", theme.AxisStrokeDashStyle);
			result.Add("AxisStrokeThickness", theme.AxisStrokeThickness);
			result.Add("AxisTitleBrush", theme.AxisTitleBrush);
			result.Add("AxisTitleFontName", theme.AxisTitleFontName);
			result.Add("AxisTitleFontSize", theme.AxisTitleFontSize);
			result.Add("AxisTitleFontStyle", theme.AxisTitleFontStyle);
			// List properties are added only when they are non-null, so a null list produces no
			// key at all. On reading, a missing key has the same effect as the JSON null written
			// for null scalars: the default is kept.
			if (theme.CommonSeriesFills != null)
			{
				result.Add("CommonSeriesFills", theme.CommonSeriesFills);
			}

			if (theme.CommonSeriesStrokeDashStyles != null)
			{
				result.Add("CommonSeriesStrokeDashStyles", theme.CommonSeriesStrokeDashStyles);
			}

			if (theme.CommonSeriesStrokes != null)
			{
				result.Add("CommonSeriesStrokes", theme.CommonSeriesStrokes);
			}

			if (theme.CommonSeriesStrokeThicknesses != null)
			{
				result.Add("CommonSeriesStrokeThicknesses", theme.CommonSeriesStrokeThicknesses);
			}

			result.Add("DataLabelsBrush", theme.DataLabelsBrush);
			result.Add("DataLabelsFontName", theme.DataLabelsFontName);
			result.Add("DataLabelsFontSize", theme.DataLabelsFontSize);
			result.Add("DataLabelsFontStyle", theme.DataLabelsFontStyle);
			result.Add("GaugeBackground", theme.GaugeBackground);
			result.Add("GaugeFontName", theme.GaugeFontName);
			result.Add("GaugeFontSize", theme.GaugeFontSize);
			result.Add("GaugeFontStyle", theme.GaugeFontStyle);
			result.Add("GaugePointerBackground", theme.GaugePointerBackground);
			result.Add("GaugePointerStroke", theme.GaugePointerStroke);
			result.Add("GaugePointerStrokeThickness", theme.GaugePointerStrokeThickness);
			result.Add("GaugeScaleBackground", theme.GaugeScaleBackground);
			result.Add("GaugeScaleStroke", theme.GaugeScaleStroke);
			result.Add("GaugeScaleStrokeThickness", theme.GaugeScaleStrokeThickness);
			result.Add("GaugeStroke", theme.GaugeStroke);
			result.Add("GaugeStrokeThickness", theme.GaugeStrokeThickness);
			result.Add("GaugeTickBackground", theme.GaugeTickBackground);
			result.Add("GaugeTickStroke", theme.GaugeTickStroke);
			result.Add("GaugeTickStrokeThickness", theme.GaugeTickStrokeThickness);
			// Colors are the only values converted before they are added. Each is written as text
			// from FormatColorAsRgba rather than left to the serializer, and ParseColor reverses
			// it in Deserialize.
			result.Add("GridColor1", ConversionHelper.FormatColorAsRgba(theme.GridColor1));
			result.Add("GridColor2", ConversionHelper.FormatColorAsRgba(theme.GridColor2));
			result.Add("GridLineColor", ConversionHelper.FormatColorAsRgba(theme.GridLineColor));
			result.Add("GridLineStyle", theme.GridLineStyle);
			result.Add("GridLineThickness", theme.GridLineThickness);
			result.Add("HighlightStroke", theme.HighlightStroke);
			result.Add("HighlightStrokeDashStyle", theme.HighlightStrokeDashStyle);
			result.Add("HighlightStrokeThickness", theme.HighlightStrokeThickness);
			result.Add("LegendBackground", theme.LegendBackground);
			result.Add("LegendBorderStroke", theme.LegendBorderStroke);
			result.Add("LegendBorderStrokeDashStyle", theme.LegendBorderStrokeDashStyle);
			result.Add("LegendBorderStrokeThickness", theme.LegendBorderStrokeThickness);
			result.Add("LegendTitleBrush", theme.LegendTitleBrush);
			result.Add("LegendTitleFontName", theme.LegendTitleFontName);
			result.Add("LegendTitleFontSize", theme.LegendTitleFontSize);
			result.Add("LegendTitleFontStyle", theme.LegendTitleFontStyle);
			result.Add("PlotBackground", theme.PlotBackground);
			result.Add("PlotBorderStroke", theme.PlotBorderStroke);
			result.Add("PlotBorderStrokeDashStyle", theme.PlotBorderStrokeDashStyle);
			result.Add("PlotBorderStrokeThickness", theme.PlotBorderStrokeThickness);
			// Nested per-series lists are written as arrays of arrays, the shape Deserialize walks
			// element by element through its ArrayList cast. A series with no entries becomes an
			// empty inner array.
			if (theme.SeriesFills != null)
			{
				result.Add("SeriesFills", theme.SeriesFills);
			}

			if (theme.SeriesStrokeDashStyles != null)
			{
				result.Add("SeriesStrokeDashStyles", theme.SeriesStrokeDashStyles);
			}

			if (theme.SeriesStrokes != null)
			{
				result.Add("SeriesStrokes", theme.SeriesStrokes);
			}

			if (theme.SeriesStrokeThicknesses != null)
			{
				result.Add("SeriesStrokeThicknesses", theme.SeriesStrokeThicknesses);
			}

			result.Add("SubtitleBrush", theme.SubtitleBrush);
			result.Add("SubtitleFontName", theme.SubtitleFontName);
			result.Add("SubtitleFontSize", theme.SubtitleFontSize);
			result.Add("SubtitleFontStyle", theme.SubtitleFontStyle);
			result.Add("TitleBrush", theme.TitleBrush);
			result.Add("TitleFontName", theme.TitleFontName);
			result.Add("TitleFontSize", theme.TitleFontSize);
			result.Add("TitleFontStyle", theme.TitleFontStyle);
			// The uniform series brushes are written even when null, unlike the per-series lists
			// above, so their keys are always present in the output.
			result.Add("UniformSeriesFill", theme.UniformSeriesFill);
			result.Add("UniformSeriesStroke", theme.UniformSeriesStroke);
			result.Add("UniformSeriesStrokeDashStyle", theme.UniformSeriesStrokeDashStyle);
			result.Add("UniformSeriesStrokeThickness", theme.UniformSeriesStrokeThickness);
			result.Add("WidgetBrush", theme.WidgetBrush);
			result.Add("WidgetFontName", theme.WidgetFontName);
			result.Add("WidgetFontSize", theme.WidgetFontSize);
			result.Add("WidgetFontStyle", theme.WidgetFontStyle);
			// The serializer converts each stored value, including the brushes and nested lists,
			// to JSON after this method returns, so their own conversion rules apply at that
			// point.
			return result;
		}
	}
}
