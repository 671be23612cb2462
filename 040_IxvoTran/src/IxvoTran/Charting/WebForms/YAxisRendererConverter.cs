using IxvoTran.Charting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;

namespace IxvoTran.Charting.WebForms
{
	/// <summary>
	/// Converts YAxisRenderer object to/from Json.
	/// </summary>
	public class YAxisRendererConverter : AxisRendererConverter
	{
		/// <summary>
		/// Instantiates a new instance of YAxisRendererConverter class.
		/// </summary>
		/// <param name="chart"></param>
		public YAxisRendererConverter(Dashboard chart)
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
				// Only exact YAxisRenderer instances are matched by JavaScriptSerializer; derived
				// types need their own converter.
				return new List<Type>(new Type[] { typeof(YAxisRenderer) });
			}
		}

		/// <summary>
		/// Converts Json dictionary to YAxisRenderer instance.
		/// </summary>
		/// <param name="dictionary"></param>
		/// <param name="type"></param>
		/// <param name="serializer"></param>
		/// <returns>A deserialized</returns>
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// No extra keys are read back here, so plotLeftSide written by Serialize is left to
			// the base deserializer.
			return base.Deserialize(dictionary, type, serializer);
		}

		/// <summary>
		/// Serializes object to a Json dictionary.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="serializer"></param>
		/// <returns>Json ready dictionary</returns>
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
            // The base class fills the shared axis keys first; the key added here must not repeat
            // one of them, since Dictionary.Add throws on a duplicate key.
            IDictionary<string, object> result = base.Serialize(obj, serializer);
			YAxisRenderer renderer = (YAxisRenderer)obj;

			result.Add("plotLeftSide", renderer.PlotLeftSide);
			return result;
		}
	}
}
