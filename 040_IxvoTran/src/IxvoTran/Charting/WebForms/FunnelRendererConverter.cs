using IxvoTran.Charting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;

namespace IxvoTran.Charting.WebForms
{
	/// <summary>
	/// Converts FunnelRenderer object to/from Json.
	/// </summary>
	public class FunnelRendererConverter : SeriesRendererConverter
	{
		/// <summary>
		/// Instantiates a new instance of FunnelRendererConverter class.
		/// </summary>
		/// <param name="chart"></param>
		public FunnelRendererConverter(Dashboard chart)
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
				return new List<Type>(new Type[] { typeof(FunnelRenderer) });
			}
		}

		/// <summary>
		/// Converts Json dictionary to FunnelRenderer instance.
		/// </summary>
		/// <param name="dictionary"></param>
		/// <param name="type"></param>
		/// <param name="serializer"></param>
		/// <returns>A deserialized</returns>
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// Construction is delegated to a shared factory keyed on the requested type, so the
			// series-renderer fields written in Serialize are restored in one place.
			return BrushSerialization.ComponentLoader.CreateSeriesRenderer(chart, type, dictionary, serializer);
		}

		/// <summary>
		/// Serializes object to a Json dictionary.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="serializer"></param>
		/// <returns>Json ready dictionary</returns>
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
            IDictionary<string, object> result = base.Serialize(obj, serializer);

			FunnelRenderer renderer = (FunnelRenderer)obj;
			// Series is written inline and serialized by whichever series converter is registered
			// for its runtime type.
			result.Add("series", renderer.Series);
			result.Add("stemWidth", renderer.StemWidth);
			result.Add("dimension", renderer.Dimension);
			result.Add("segmentSpacing", renderer.SegmentSpacing);
			return result;
		}
	}
}
