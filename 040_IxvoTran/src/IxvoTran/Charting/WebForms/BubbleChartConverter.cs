using System;
using System.Web;
using System.Web.UI;
using System.Collections;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace IxvoTran.Charting.WebForms
{
	/// <summary>
	/// Auxiliary class for serializing a BubbleChart object.
	/// </summary>
	public class BubbleChartConverter : BiaxialChartConverter
	{
		/// <summary>
		/// Initializes a new BubbleChartConverter instance.
		/// </summary>
		public BubbleChartConverter()
		{
		}

		/// <summary>
		/// Supported types.
		/// </summary>
		/// <remarks>This property is part of the <see cref="JavaScriptConverter"/> contract.</remarks>
		public override IEnumerable<Type> SupportedTypes
		{
			// Only BubbleChart is listed, which makes the serializer choose this converter for it
			// rather than the biaxial one.
			get { return new List<Type>(new Type[] { typeof(BubbleChart) }); }
		}

		/// <summary>
		/// Deserialization is not supported; always returns null.
		/// </summary>
		/// <remarks>This method is part of the <see cref="JavaScriptConverter"/> contract.</remarks>
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			return null;
		}

		/// <summary>
		/// Serializes a BubbleChart into a JSON dictionary.
		/// </summary>
		/// <remarks>This method is part of the <see cref="JavaScriptConverter"/> contract.</remarks>
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			// No keys are added, so the output for a bubble chart matches what the biaxial
			// converter produces.
			var result = base.Serialize(obj, serializer);
			BubbleChart chart = (BubbleChart)obj;
			return result;
		}
	}
}
