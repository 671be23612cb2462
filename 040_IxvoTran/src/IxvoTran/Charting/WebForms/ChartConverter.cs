/*
 * Turns a Chart into a name/value dictionary for JavaScriptSerializer, which writes it out as
 * JSON; reading JSON back is not supported. Derived converters such as BiaxialChartConverter call
 * this Serialize first and then add their own keys to the dictionary it returns, so the keys here
 * form the shared base for every chart type.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace IxvoTran.Charting.WebForms
{
	/// <summary>
	/// Auxiliary class for serializing a Chart object.
	/// </summary>
	public class ChartConverter : DashboardConverter 
	{
		/// <summary>
		/// Initializes a new ChartConverter instance.
		/// </summary>
		public ChartConverter()
		{
		}

		/// <summary>
		/// Supported types.
		/// </summary>
		/// <remarks>This property is part of the <see cref="JavaScriptConverter"/> contract.</remarks>
		public override IEnumerable<Type> SupportedTypes
		{
			// Only Chart is listed; each derived converter lists its own chart types instead.
			get { return new List<Type>(new Type[] { typeof(Chart) }); }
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
		/// Serializes a Chart into a JSON dictionary.
		/// </summary>
		/// <remarks>This method is part of the <see cref="JavaScriptConverter"/> contract.</remarks>
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			// This starts a new dictionary instead of calling DashboardConverter.Serialize, so
			// dashboard-only keys such as RootPanel are not written for charts.
			var result = new Dictionary<string, object>();

			// Throws InvalidCastException if the serializer passes in an object that is not a
			// Chart.
			Chart chart = (Chart)obj;

			result.Add("Plot", chart.Plot);
			result.Add("Title", chart.Title);
			result.Add("TitleBrush", chart.TitleBrush);
			result.Add("TitleFontName", chart.TitleFontName);
			result.Add("TitleFontSize", chart.TitleFontSize);
			result.Add("TitleFontStyle", chart.TitleFontStyle);
			result.Add("TitleMargin", chart.TitleMargin);
			result.Add("Subtitle", chart.Subtitle);
			result.Add("SubtitleBrush", chart.SubtitleBrush);
			result.Add("SubtitleFontName", chart.SubtitleFontName);
			result.Add("SubtitleFontSize", chart.SubtitleFontSize);
			result.Add("SubtitleFontStyle", chart.SubtitleFontStyle);
			result.Add("SubtitleMargin", chart.SubtitleMargin);
			result.Add("LegendRenderer", chart.LegendRenderer);
			result.Add("ShowZoomWidgets", chart.ShowZoomWidgets);
			result.Add("AllowZoom", chart.AllowZoom);
			result.Add("Theme", chart.Theme);
			result.Add("PlotImageLocation", chart.PlotImageLocation);

			// When IsLicenseValid is false a fixed byte array is written; when it is true the key
			// is still present, with a null value.
			result.Add("LicenseToken", !chart.IsLicenseValid ? 
				new byte[] {
					0x4d, 0x69, 0x6e, 0x64, 0x46, 0x75, 0x73, 0x69, 0x6f, 0x6e, 0x2e, 0x43, 0x68,
					0x61, 0x72, 0x74, 0x69, 0x6e, 0x67, 0x20, 0x66, 0x6f, 0x72, 0x20, 0x41, 0x53,
					0x50, 0x2e, 0x4e, 0x45, 0x54, 0x2c, 0x20, 0x74, 0x72, 0x69, 0x61, 0x6c, 0x20,
					0x76, 0x65, 0x72, 0x73, 0x69, 0x6f, 0x6e } : null);

			// Dictionary.Add throws on a duplicate key, so a derived converter must not add any
			// key already added here.
			result.Add("DataSource", chart.DataSource);
			result.Add("InnerLabelsDataFields", chart.InnerLabelsDataFields);
			result.Add("OuterLabelsDataFields", chart.OuterLabelsDataFields);
			result.Add("ToolTipsDataFields", chart.ToolTipsDataFields);
			result.Add("XAxisLabelsDataFields", chart.XAxisLabelsDataFields);
			result.Add("YAxisLabelsDataFields", chart.YAxisLabelsDataFields);
			result.Add("ZAxisLabelsDataFields", chart.ZAxisLabelsDataFields);
			result.Add("XDataFields", chart.XDataFields);
			result.Add("YDataFields", chart.YDataFields);
			result.Add("ZDataFields", chart.ZDataFields);
			result.Add("ControlLoadedScript", chart.ControlLoadedScript);
			result.Add("DataItemClickedScript", chart.DataItemClickedScript);
			// The tooltip settings come from ToolTip, not from the chart object. Keys whose value
			// is null are left out rather than written as null.
			if (ToolTip.Brush != null)
				result.Add("ToolTipBrush", ToolTip.Brush);
			if (ToolTip.TextBrush != null)
				result.Add("ToolTipTextBrush", ToolTip.TextBrush);
			// The pen is written as its color only, formatted as an RGBA string, so no other pen
			// property is sent.
			if (ToolTip.Pen != null)
				result.Add("ToolTipPen", BrushSerialization.ConversionHelper.FormatColorAsRgba(ToolTip.Pen.Color));
			if (ToolTip.Font != null)
				result.Add("ToolTipFont", ToolTip.Font);
			// These four numeric settings are always written.
			result.Add("ToolTipHorizontalOffset", ToolTip.HorizontalOffset);
			result.Add("ToolTipVerticalOffset", ToolTip.VerticalOffset);
			result.Add("ToolTipHorizontalPadding", ToolTip.HorizontalPadding);
			result.Add("ToolTipVerticalPadding", ToolTip.VerticalPadding);

			return result;
		}
	}
}
