/*
 * Maps types to short type identifiers and back for JavaScriptSerializer, which calls
 * ResolveTypeId when it writes an object and ResolveType when it reads an identifier back. The
 * identifier is always the type's simple Name, without namespace. Types are registered once in the
 * constructor: first the caller's custom types, then a fixed list of brushes, components, series,
 * plots, renderers, axes, styles, themes, gauge parts and some System.Drawing value types.
 * Deserialization only succeeds for names in that table.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace IxvoTran.Charting.WebForms
{
	public class TypeResolver : SimpleTypeResolver
	{
		/// <summary>
		/// Maps each registered Type to its simple Name. This field is filled only in the
		/// constructor and only read after that.
		/// </summary>
		private Dictionary<Type, string> m_registeredTypes;

		/// <summary>
		/// Only the keys of customTypes are used; their string values are ignored and replaced by
		/// each type's Name.
		/// </summary>
		public TypeResolver(Dictionary<Type, string> customTypes)
		{
			m_registeredTypes = new Dictionary<Type, string>();
			// If customTypes contains a type that also appears in the fixed list below, the later
			// Add throws ArgumentException for the duplicate key, and construction fails.
			foreach (var entry in customTypes.Keys)
				m_registeredTypes.Add(entry, entry.Name);

			// Fixed registrations follow. Two types with the same simple Name can both be added
			// because the keys differ, but a name lookup can then return only one of them.
			m_registeredTypes.Add(typeof(IxvoTran.Drawing.SolidBrush), typeof(IxvoTran.Drawing.SolidBrush).Name);
			m_registeredTypes.Add(typeof(IxvoTran.Drawing.LinearGradientBrush), typeof(IxvoTran.Drawing.LinearGradientBrush).Name);
			m_registeredTypes.Add(typeof(BrushSerialization.ColorStop), typeof(BrushSerialization.ColorStop).Name);
			m_registeredTypes.Add(typeof(IxvoTran.Drawing.Pen), typeof(IxvoTran.Drawing.Pen).Name);
			m_registeredTypes.Add(typeof(Margins), typeof(Margins).Name);
			m_registeredTypes.Add(typeof(Point3D), typeof(Point3D).Name);
			m_registeredTypes.Add(typeof(System.Drawing.Font), typeof(System.Drawing.Font).Name);

			m_registeredTypes.Add(typeof(IxvoTran.Charting.Components.ImageComponent), typeof(IxvoTran.Charting.Components.ImageComponent).Name);
			m_registeredTypes.Add(typeof(IxvoTran.Charting.Components.TextComponent), typeof(IxvoTran.Charting.Components.TextComponent).Name);
			m_registeredTypes.Add(typeof(IxvoTran.Charting.Components.SimplePanel), typeof(IxvoTran.Charting.Components.SimplePanel).Name);
			m_registeredTypes.Add(typeof(IxvoTran.Charting.Components.StackPanel), typeof(IxvoTran.Charting.Components.StackPanel).Name);
			m_registeredTypes.Add(typeof(IxvoTran.Charting.Components.GridPanel), typeof(IxvoTran.Charting.Components.GridPanel).Name);
			m_registeredTypes.Add(typeof(IxvoTran.Charting.Components.GridColumn), typeof(IxvoTran.Charting.Components.GridColumn).Name);
			m_registeredTypes.Add(typeof(IxvoTran.Charting.Components.GridRow), typeof(IxvoTran.Charting.Components.GridRow).Name);

			m_registeredTypes.Add(typeof(SimpleSeries), typeof(SimpleSeries).Name);
			m_registeredTypes.Add(typeof(Series2D), typeof(Series2D).Name);
			m_registeredTypes.Add(typeof(BarSeries), typeof(BarSeries).Name);
			m_registeredTypes.Add(typeof(PieSeries), typeof(PieSeries).Name);
			m_registeredTypes.Add(typeof(PointSeries), typeof(PointSeries).Name);
			m_registeredTypes.Add(typeof(PointSeries3D), typeof(PointSeries3D).Name);
			m_registeredTypes.Add(typeof(StockPriceSeries), typeof(StockPriceSeries).Name);
			m_registeredTypes.Add(typeof(DateTimeSeries), typeof(DateTimeSeries).Name);
			m_registeredTypes.Add(typeof(DataBoundSeries), typeof(DataBoundSeries).Name);

			m_registeredTypes.Add(typeof(Plot2D), typeof(Plot2D).Name);
			m_registeredTypes.Add(typeof(PolarPlot), typeof(PolarPlot).Name);
			m_registeredTypes.Add(typeof(RadarPlot), typeof(RadarPlot).Name);
			m_registeredTypes.Add(typeof(Plot3D), typeof(Plot3D).Name);

			m_registeredTypes.Add(typeof(LineRenderer), typeof(LineRenderer).Name);
			m_registeredTypes.Add(typeof(StepRenderer), typeof(StepRenderer).Name);
			m_registeredTypes.Add(typeof(CurveRenderer), typeof(CurveRenderer).Name);
			m_registeredTypes.Add(typeof(AreaRenderer), typeof(AreaRenderer).Name);
			m_registeredTypes.Add(typeof(StepAreaRenderer), typeof(StepAreaRenderer).Name);
			m_registeredTypes.Add(typeof(CurveAreaRenderer), typeof(CurveAreaRenderer).Name);
			m_registeredTypes.Add(typeof(BarRenderer), typeof(BarRenderer).Name);
			m_registeredTypes.Add(typeof(BarStackRenderer), typeof(BarStackRenderer).Name);
			m_registeredTypes.Add(typeof(BarOverlayRenderer), typeof(BarOverlayRenderer).Name);
			m_registeredTypes.Add(typeof(BarRenderer3D), typeof(BarRenderer3D).Name);
			m_registeredTypes.Add(typeof(BarStackRenderer3D), typeof(BarStackRenderer3D).Name);
			m_registeredTypes.Add(typeof(BarOverlayRenderer3D), typeof(BarOverlayRenderer3D).Name);
			m_registeredTypes.Add(typeof(BubbleRenderer), typeof(BubbleRenderer).Name);
			m_registeredTypes.Add(typeof(ScatterRenderer), typeof(ScatterRenderer).Name);
			m_registeredTypes.Add(typeof(CandlestickRenderer), typeof(CandlestickRenderer).Name);
			m_registeredTypes.Add(typeof(PieRenderer), typeof(PieRenderer).Name);
			m_registeredTypes.Add(typeof(RadarRenderer), typeof(RadarRenderer).Name);
			m_registeredTypes.Add(typeof(RadarScatterRenderer), typeof(RadarScatterRenderer).Name);
			m_registeredTypes.Add(typeof(PieRadarRenderer), typeof(PieRadarRenderer).Name);
			m_registeredTypes.Add(typeof(FunnelRenderer), typeof(FunnelRenderer).Name);
			m_registeredTypes.Add(typeof(LegendRenderer), typeof(LegendRenderer).Name);
			m_registeredTypes.Add(typeof(AnnotationRenderer), typeof(AnnotationRenderer).Name);

			m_registeredTypes.Add(typeof(Axis), typeof(Axis).Name);
			m_registeredTypes.Add(typeof(XAxisRenderer), typeof(XAxisRenderer).Name);
			m_registeredTypes.Add(typeof(YAxisRenderer), typeof(YAxisRenderer).Name);

			m_registeredTypes.Add(typeof(UniformSeriesStyle), typeof(UniformSeriesStyle).Name);
			m_registeredTypes.Add(typeof(MixedSeriesStyle), typeof(MixedSeriesStyle).Name);
			m_registeredTypes.Add(typeof(PerSeriesStyle), typeof(PerSeriesStyle).Name);
			m_registeredTypes.Add(typeof(PerElementSeriesStyle), typeof(PerElementSeriesStyle).Name);
			m_registeredTypes.Add(typeof(CandlestickSeriesStyle), typeof(CandlestickSeriesStyle).Name);

			m_registeredTypes.Add(typeof(Theme), typeof(Theme).Name);

			// gauges

			m_registeredTypes.Add(typeof(IxvoTran.Charting.Gauges.LinearGaugeRenderer), typeof(IxvoTran.Charting.Gauges.LinearGaugeRenderer).Name);
			m_registeredTypes.Add(typeof(IxvoTran.Charting.Gauges.OvalGaugeRenderer), typeof(IxvoTran.Charting.Gauges.OvalGaugeRenderer).Name);

			m_registeredTypes.Add(typeof(IxvoTran.Gauges.LinearGauge), typeof(IxvoTran.Gauges.LinearGauge).Name);
			m_registeredTypes.Add(typeof(IxvoTran.Gauges.OvalGauge), typeof(IxvoTran.Gauges.OvalGauge).Name);

			m_registeredTypes.Add(typeof(IxvoTran.Gauges.LinearScale), typeof(IxvoTran.Gauges.LinearScale).Name);
			m_registeredTypes.Add(typeof(IxvoTran.Gauges.OvalScale), typeof(IxvoTran.Gauges.OvalScale).Name);
			m_registeredTypes.Add(typeof(IxvoTran.Gauges.Pointer), typeof(IxvoTran.Gauges.Pointer).Name);

			// These System.Drawing structs are registered by Name like the others, so "Color"
			// resolves to System.Drawing.Color.
			m_registeredTypes.Add(typeof(System.Drawing.PointF), typeof(System.Drawing.PointF).Name);
			m_registeredTypes.Add(typeof(System.Drawing.SizeF), typeof(System.Drawing.SizeF).Name);
			m_registeredTypes.Add(typeof(System.Drawing.Color), typeof(System.Drawing.Color).Name);

			m_registeredTypes.Add(typeof(IxvoTran.Thickness), typeof(IxvoTran.Thickness).Name);
			m_registeredTypes.Add(typeof(IxvoTran.Gauges.Length), typeof(IxvoTran.Gauges.Length).Name);
			m_registeredTypes.Add(typeof(IxvoTran.Gauges.MajorTickSettings), typeof(IxvoTran.Gauges.MajorTickSettings).Name);
			m_registeredTypes.Add(typeof(IxvoTran.Gauges.MiddleTickSettings), typeof(IxvoTran.Gauges.MiddleTickSettings).Name);
			m_registeredTypes.Add(typeof(IxvoTran.Gauges.MinorTickSettings), typeof(IxvoTran.Gauges.MinorTickSettings).Name);
		}

		/// <summary>
		/// Linear search by name: for "Pen" it returns IxvoTran.Drawing.Pen. Lookup is
		/// case-sensitive, and with duplicate names the first match in enumeration order wins.
		/// </summary>
		public override System.Type ResolveType(string id)
		{
			foreach (var entry in m_registeredTypes)
				if (entry.Value == id)
					return entry.Key;

			// A name not found in the table ends with an ArgumentNullException for "id" whose
			// message includes the unknown name. A null id also reaches this line, because no
			// entry's value is null.
			throw new ArgumentNullException("id", String.Format("Unregistered type {0} in the custom resolver", id));
		}

		/// <summary>
		/// Any type gets its Name here, registered or not, so an object of an unregistered type can
		/// be written but its identifier will not resolve when read back.
		/// </summary>
		public override string ResolveTypeId(System.Type type)
		{
			return type.Name;
		}
	}
}
