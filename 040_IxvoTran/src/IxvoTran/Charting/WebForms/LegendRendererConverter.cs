/*
 * Converts a legend renderer to and from the dictionary form used by JavaScriptSerializer.
 * Deserialize builds a fresh renderer, lets the component loader apply the shared component
 * properties, then reads each legend key only when it is present and non-null, so a missing key
 * keeps the renderer's default. Legend content is written as references registered with the chart
 * and read back by resolving those references through the same chart. Brushes, enums and numbers
 * are read in the same shapes that Serialize writes them.
 */
using IxvoTran.Charting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;

namespace IxvoTran.Charting.WebForms
{
	/// <summary>
	/// Converts LegendRenderer object to/from Json.
	/// </summary>
    public class LegendRendererConverter : ComponentConverter
	{
		/// <summary>
		/// Instantiates a new instance of LegendRendererConverter class.
		/// </summary>
		/// <param name="chart"></param>
		public LegendRendererConverter(Dashboard chart)
			: base(chart)
		{
		}

		/// <summary>
		/// Gets a collection of all types supported by the converter
		/// </summary>
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[] { typeof(LegendRenderer) });
			}
		}

		/// <summary>
		/// Converts Json dictionary to LegendRenderer instance.
		/// </summary>
		/// <param name="dictionary"></param>
		/// <param name="type"></param>
		/// <param name="serializer"></param>
		/// <returns>A deserialized</returns>
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// The type argument is not used, so the result is always a LegendRenderer.
			LegendRenderer renderer = new LegendRenderer();
			BrushSerialization.ComponentLoader.PopulateComponent(chart, renderer, dictionary, serializer);

			// Clearing first means the legend holds only the series listed in the JSON; with no
			// content key, or a null one, it ends up empty instead of keeping whatever the
			// constructor put there.
			renderer.Content.Clear();
			if (dictionary.ContainsKey("content"))
			{
				if(dictionary["content"] != null)
				{
					// JavaScriptSerializer hands JSON arrays over as ArrayList, so a content value
					// that is not an array throws InvalidCastException here.
					System.Collections.ArrayList temp = (System.Collections.ArrayList)dictionary["content"];
					for (int i = 0; i < temp.Count; i++)
					{
						// Each element is a token made by RegisterObjectReference in Serialize,
						// and order is kept: tokens for series a then b give Content [a, b]. The
						// cast throws if a token resolves to something that is not a
						// SeriesRenderer.
						renderer.Content.Add((SeriesRenderer)chart.ResolveObjectReference(temp[i]));
					}
				}				
			}

			if(dictionary.ContainsKey("allowMove"))
			{
				if (dictionary["allowMove"] != null)
				{
					// This is an unboxing cast, so the value must be a JSON boolean; a string such
					// as "true" throws.
					renderer.AllowMove = (bool)dictionary["allowMove"];
				}
			}
			
			if (dictionary.ContainsKey("background"))
			{
				if (dictionary["background"] != null)
				{
					// The nested dictionary is turned back into text and deserialized as a Brush,
					// so whichever converter the serializer has for Brush builds the object.
					renderer.Background = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(dictionary["background"]));     
				}
			}

			if (dictionary.ContainsKey("borderStroke"))
			{
				if (dictionary["borderStroke"] != null)
				{
					renderer.BorderStroke = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(dictionary["borderStroke"]));
				}
			}

			if(dictionary.ContainsKey("borderStrokeDashStyle"))
			{
				if (dictionary["borderStrokeDashStyle"] != null)
				{
					// Enums arrive as numbers because the serializer writes them as their integer
					// values, and Convert.ToInt32 accepts an int, a decimal or a numeric string;
					// for example 1 becomes DashStyle.Dash.
					renderer.BorderStrokeDashStyle =  (System.Drawing.Drawing2D.DashStyle)Convert.ToInt32(dictionary["borderStrokeDashStyle"], System.Globalization.CultureInfo.InvariantCulture);
				}
			}

			if(dictionary.ContainsKey("borderStrokeThickness"))
			{
				if (dictionary["borderStrokeThickness"] != null)
				{
					// JSON numbers may arrive as int or decimal, and Convert.ToSingle takes
					// either; for example 2 becomes 2.0f.
					renderer.BorderStrokeThickness = Convert.ToSingle(dictionary["borderStrokeThickness"], System.Globalization.CultureInfo.InvariantCulture);
				}
			}

			if(dictionary.ContainsKey("title"))
			{
				if (dictionary["title"] != null)
				{
					renderer.Title = dictionary["title"].ToString();
				}
			}

			if(dictionary.ContainsKey("titleBrush"))
			{
				if (dictionary["titleBrush"] != null)
				{
					renderer.TitleBrush = serializer.Deserialize<IxvoTran.Drawing.Brush>(serializer.Serialize(dictionary["titleBrush"]));
				}
			}

			if(dictionary.ContainsKey("titleFontName"))
			{
				if (dictionary["titleFontName"] != null)
				{
					renderer.TitleFontName = dictionary["titleFontName"].ToString();
				}
			}

			if(dictionary.ContainsKey("titleFontSize"))
			{
				if (dictionary["titleFontSize"] != null)
				{
					renderer.TitleFontSize = Convert.ToSingle(dictionary["titleFontSize"], System.Globalization.CultureInfo.InvariantCulture);
				}
			}

			if(dictionary.ContainsKey("titleFontStyle"))
			{
				if (dictionary["titleFontStyle"] != null)
				{
					// FontStyle is a flags enum, so a combined value works: 3 becomes Bold |
					// Italic.
					renderer.TitleFontStyle = (System.Drawing.FontStyle)Convert.ToInt32(dictionary["titleFontStyle"], System.Globalization.CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey("showTitle"))
			{
				if (dictionary["showTitle"] != null)
				{
					renderer.ShowTitle = (bool)dictionary["showTitle"];
				}
			}

			if (dictionary.ContainsKey("padding"))
			{
				if (dictionary["padding"] != null)
				{
					renderer.Padding = Convert.ToSingle(dictionary["padding"], System.Globalization.CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey("spacing"))
			{
				if (dictionary["spacing"] != null)
				{
					renderer.Spacing = Convert.ToSingle(dictionary["spacing"], System.Globalization.CultureInfo.InvariantCulture);
				}
			}

			if(dictionary.ContainsKey("elementLabelKind"))
			{
				if (dictionary["elementLabelKind"] != null)
				{
					// An enum cast does not check the value, so a number with no LabelKinds member
					// is stored as it is.
					renderer.ElementLabelKind = (LabelKinds)Convert.ToInt32(dictionary["elementLabelKind"], System.Globalization.CultureInfo.InvariantCulture);
				}
			}

			if (dictionary.ContainsKey("showSeriesElements"))
			{
				if (dictionary["showSeriesElements"] != null)
				{
                    renderer.ShowSeriesElements = (bool)dictionary["showSeriesElements"];
				}
			}

			if (dictionary.ContainsKey("maxItemsPerColumn"))
			{
				if (dictionary["maxItemsPerColumn"] != null)
				{
					// A fractional value is rounded to even: 2.5 gives 2 and 3.5 gives 4.
					renderer.MaxItemsPerColumn = Convert.ToInt32(dictionary["maxItemsPerColumn"], System.Globalization.CultureInfo.InvariantCulture);
				}
			}

			return renderer;       
		}

		/// <summary>
		/// Serializes object to a Json dictionary.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="serializer"></param>
		/// <returns>Json ready dictionary</returns>
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
            // The base result already holds the shared component entries, and the legend entries
            // are added to it.
            IDictionary<string, object> result = base.Serialize(obj, serializer);
			LegendRenderer renderer = (LegendRenderer)obj;

			List<object> content = new List<object>();
			for (int i = 0; i < renderer.Content.Count; i++)
			{
				// The series are stored as reference tokens, not inline, and Deserialize resolves
				// these tokens back through the chart.
				content.Add(chart.RegisterObjectReference(renderer.Content[i]));
			}
			result.Add("content", content);

			result.Add("allowMove", renderer.AllowMove);

			// The brushes are written as nested objects, which Deserialize reads back as Brush.
			result.Add("background", renderer.Background);
			result.Add("borderStroke", renderer.BorderStroke);
			result.Add("borderStrokeDashStyle", renderer.BorderStrokeDashStyle);
			result.Add("borderStrokeThickness", renderer.BorderStrokeThickness);
			
			result.Add("padding", renderer.Padding);
			result.Add("showTitle", renderer.ShowTitle);
			// spacing is written here and read back in Deserialize, so a client-side change to it is
			// restored.
			result.Add("spacing", renderer.Spacing);
			result.Add("title", renderer.Title);
			result.Add("titleBrush", renderer.TitleBrush);
			result.Add("titleFontName", renderer.TitleFontName);
			result.Add("titleFontSize", renderer.TitleFontSize);
			result.Add("titleFontStyle", renderer.TitleFontStyle);
			
			result.Add("elementLabelKind", renderer.ElementLabelKind);
            result.Add("showSeriesElements", renderer.ShowSeriesElements);

			result.Add("maxItemsPerColumn", renderer.MaxItemsPerColumn);
			return result;       
		}
	}
}
