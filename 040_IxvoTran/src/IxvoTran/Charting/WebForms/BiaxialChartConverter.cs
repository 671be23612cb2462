using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace IxvoTran.Charting.WebForms
{
	/// <summary>
	/// Auxiliary class for serializing a BiaxialChart object.
	/// </summary>
	public class BiaxialChartConverter : ChartConverter
	{
		/// <summary>
		/// Initializes a new BiaxialChartConverter instance.
		/// </summary>
		public BiaxialChartConverter()
		{
		}

		/// <summary>
		/// Supported types.
		/// </summary>
		/// <remarks>This property is part of the <see cref="JavaScriptConverter"/> contract.</remarks>
		public override IEnumerable<Type> SupportedTypes
		{
			// ScatterChart is also listed, and the casts to Chart and BiaxialChart below succeed
			// only if ScatterChart derives from BiaxialChart; otherwise an InvalidCastException is
			// thrown.
			get { return new List<Type>(new Type[] { typeof(BiaxialChart), typeof(ScatterChart) }); }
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
		/// Serializes a BiaxialChart into a JSON dictionary.
		/// </summary>
		/// <remarks>This method is part of the <see cref="JavaScriptConverter"/> contract.</remarks>
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			// The Chart keys are written first, and this method only adds to them; re-adding a key
			// that is already present throws an ArgumentException.
			var result = base.Serialize(obj, serializer);
			BiaxialChart chart = (BiaxialChart)obj;

			result.Add("Series", chart.Series);
			// Axes go through RegisterObjectReference instead of being added directly; what it
			// returns is up to the chart.
			result.Add("XAxis", chart.RegisterObjectReference(chart.XAxis));
			result.Add("YAxis", chart.RegisterObjectReference(chart.YAxis));
			result.Add("ShowXCoordinates", chart.ShowXCoordinates);
			result.Add("ShowYCoordinates", chart.ShowYCoordinates);
			result.Add("ShowXTicks", chart.ShowXTicks);
			result.Add("ShowYTicks", chart.ShowYTicks);
			result.Add("ShowScatter", chart.ShowScatter);
			result.Add("ShowXRangeSelector", chart.ShowXRangeSelector);
			// Each min/max scroll pair is written as stored, with no check that the minimum is
			// below the maximum.
			result.Add("XScrollRangeMin", chart.XScrollRangeMin);
			result.Add("XScrollRangeMax", chart.XScrollRangeMax);
			result.Add("ShowYRangeSelector", chart.ShowYRangeSelector);
			result.Add("YScrollRangeMin", chart.YScrollRangeMin);
			result.Add("YScrollRangeMax", chart.YScrollRangeMax);
			result.Add("XAxisLabelRotationAngle", chart.XAxisLabelRotationAngle);
			result.Add("YAxisLabelRotationAngle", chart.YAxisLabelRotationAngle);
			result.Add("YLabelAlignment", chart.YLabelAlignment);

			return result;
		}
	}
}
