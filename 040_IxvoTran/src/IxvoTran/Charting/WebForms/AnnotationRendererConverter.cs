using IxvoTran.Charting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;

namespace IxvoTran.Charting.WebForms
{
	/// <summary>
	/// Converts AnnotationRenderer object to/from Json.
	/// </summary>
	public class AnnotationRendererConverter : Renderer2DConverter
	{
		/// <summary>
		/// Instantiates a new instance of AnnotationRendererConverter class.
		/// </summary>
		/// <param name="chart"></param>
		public AnnotationRendererConverter(Dashboard chart)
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
				return new List<Type>(new Type[] { typeof(AnnotationRenderer) });
			}
		}

		/// <summary>
		/// Converts Json dictionary to AnnotationRenderer instance.
		/// </summary>
		/// <param name="dictionary"></param>
		/// <param name="type"></param>
		/// <param name="serializer"></param>
		/// <returns>A deserialized</returns>
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// No annotation-specific keys exist; the Renderer2D base handles both directions, so
			// this type only needs to be listed in SupportedTypes.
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
			// Output matches what the base Deserialize expects, keeping the round trip symmetric.
			return base.Serialize(obj, serializer);
		}
	}
}
