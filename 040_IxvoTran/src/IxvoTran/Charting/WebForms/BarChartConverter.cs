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
	/// Auxiliary class for serializing a BarChart object.
	/// </summary>
	public class BarChartConverter : BiaxialChartConverter
	{
		/// <summary>
		/// Initializes a new BarChartConverter instance.
		/// </summary>
		public BarChartConverter()
		{
		}

		/// <summary>
		/// Supported types.
		/// </summary>
		/// <remarks>This property is part of the <see cref="JavaScriptConverter"/> contract.</remarks>
		public override IEnumerable<Type> SupportedTypes
		{
			// Only BarChart is listed; the biaxial base types are not claimed by this converter.
			get { return new List<Type>(new Type[] { typeof(BarChart) }); }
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
		/// Serializes a BarChart into a JSON dictionary.
		/// </summary>
		/// <remarks>This method is part of the <see cref="JavaScriptConverter"/> contract.</remarks>
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			// This builds on the biaxial output, so it inherits its casts and keys; BarLayout is
			// the only key added, and it must not already be present.
			var result = base.Serialize(obj, serializer);
			BarChart chart = (BarChart)obj;
			result.Add("BarLayout", chart.BarLayout);
			return result;
		}
	}
}
