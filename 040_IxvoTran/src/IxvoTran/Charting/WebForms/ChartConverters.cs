/*
 * Converts chart objects into name/value dictionaries for JavaScriptSerializer, one converter
 * class per chart type. Each Serialize first takes the dictionary built by its base converter
 * (BiaxialChartConverter or ChartConverter), casts the object to its own chart type, and then
 * appends only the keys specific to that type. Every Deserialize ignores its input and returns
 * null, so these converters only serialize charts and never rebuild them from JSON.
 */
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace IxvoTran.Charting.WebForms
{
	public class LineChartConverter : BiaxialChartConverter
	{
		public LineChartConverter()
			: base()
		{ }

		/// <summary>
		/// Lists only LineChart; a new list is built on every read.
		/// </summary>
		public override IEnumerable<System.Type> SupportedTypes
		{
			get {
				return new System.Collections.Generic.List<System.Type>(new System.Type[] {
					typeof(LineChart)
				});
			}
		}

		public override object Deserialize(
			System.Collections.Generic.IDictionary<string, object> dictionary,
			System.Type type,
			JavaScriptSerializer serializer)
		{
			// Input is ignored, so no LineChart is ever rebuilt from a dictionary.
			return null;
		}

		public override System.Collections.Generic.IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{

			// The base dictionary comes first, and the line-specific key is added on top of it.
			System.Collections.Generic.IDictionary<string, object> result = base.Serialize(obj, serializer);

			// If obj is not a LineChart or a subclass of it, this cast throws
			// InvalidCastException.
			LineChart chart = (LineChart)obj;

			result.Add("LineType", chart.LineType);

			return result;
		}
	}

	public class PieChartConverter : ChartConverter
	{
		public PieChartConverter()
			: base()
		{ }

		public override IEnumerable<System.Type> SupportedTypes
		{
			get {
				return new System.Collections.Generic.List<System.Type>(new System.Type[] {
					typeof (PieChart),
				});
			}
		}

		public override object Deserialize(
			System.Collections.Generic.IDictionary<string, object> dictionary,
			System.Type type,
			JavaScriptSerializer serializer)
		{
			return null;
		}

		public override System.Collections.Generic.IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			// Pie charts add no keys of their own, so the output is exactly what ChartConverter
			// produces.
			System.Collections.Generic.IDictionary<string, object> result = base.Serialize(obj, serializer);
			PieChart chart = (PieChart)obj;
			return result;
		}
	}

	public class RadarChartConverter : ChartConverter
	{
		public RadarChartConverter()
			: base()
		{ }

		public override IEnumerable<System.Type> SupportedTypes
		{
			get {
				return new System.Collections.Generic.List<System.Type>(new System.Type[] {
					typeof(RadarChart)
				});
			}
		}

		public override object Deserialize(
			System.Collections.Generic.IDictionary<string, object> dictionary,
			System.Type type,
			JavaScriptSerializer serializer)
		{
			return null;
		}

		public override System.Collections.Generic.IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{

			System.Collections.Generic.IDictionary<string, object> result = base.Serialize(obj, serializer);

			RadarChart chart = (RadarChart)obj;

			// Radar charts add two keys, the radar style and whether scatter points are shown.
			result.Add("RadarType", chart.RadarType);
			result.Add("ShowScatter", chart.ShowScatter);

			return result;
		}
	}

	public class BarChart3DConverter : BiaxialChartConverter
	{
		public BarChart3DConverter()
			: base()
		{ }

		public override IEnumerable<System.Type> SupportedTypes
		{
			get {
				return new System.Collections.Generic.List<System.Type>(new System.Type[] {
					typeof(BarChart3D)
				});
			}
		}

		public override object Deserialize(
			System.Collections.Generic.IDictionary<string, object> dictionary,
			System.Type type,
			JavaScriptSerializer serializer)
		{
			return null;
		}

		public override System.Collections.Generic.IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{

			System.Collections.Generic.IDictionary<string, object> result = base.Serialize(obj, serializer);

			BarChart3D chart = (BarChart3D)obj;

			result.Add("BarLayout", chart.BarLayout);
			// BarWidth is written as the constant 0 and does not depend on the chart's state.
			result.Add("BarWidth", 0);

			return result;
		}
	}

	public class FunnelChartConverter : ChartConverter
	{
		public FunnelChartConverter()
			: base()
		{ }

		public override IEnumerable<System.Type> SupportedTypes
		{
			get {
				return new System.Collections.Generic.List<System.Type>(new System.Type[] {
					typeof (FunnelChart),
				});
			}
		}

		public override object Deserialize(
			System.Collections.Generic.IDictionary<string, object> dictionary,
			System.Type type,
			JavaScriptSerializer serializer)
		{
			return null;
		}

		public override System.Collections.Generic.IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			// Funnel charts also add nothing beyond the ChartConverter dictionary.
			System.Collections.Generic.IDictionary<string, object> result = base.Serialize(obj, serializer);
			FunnelChart chart = (FunnelChart)obj;
			return result;
		}
	}
}
