using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace IxvoTran.Charting.WebForms
{
	/// <summary>
	/// Auxiliary class for serializing a Dashboard object.
	/// </summary>
	public class DashboardConverter : JavaScriptConverter
	{
		/// <summary>
		/// Initializes a new DashboardConverter instance.
		/// </summary>
		public DashboardConverter()
		{
		}

		/// <summary>
		/// Supported types.
		/// </summary>
		/// <remarks>This property is part of the <see cref="JavaScriptConverter"/> contract.</remarks>
		public override IEnumerable<Type> SupportedTypes
		{
			// Each call builds a new list naming only Dashboard, so this converter is not chosen
			// for other types; each derived converter replaces the list.
			get { return new List<Type>(new Type[] { typeof(Dashboard) }); }
		}

		/// <summary>
		/// Deserialization is not supported; always returns null.
		/// </summary>
		/// <remarks>This method is part of the <see cref="JavaScriptConverter"/> contract.</remarks>
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// Reading back is not supported, so any Dashboard passed to deserialization comes back
			// as null rather than raising an error.
			return null;
		}
		
		/// <summary>
		/// Serializes a Dashboard into a JSON dictionary.
		/// </summary>
		/// <remarks>This method is part of the <see cref="JavaScriptConverter"/> contract.</remarks>
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			// A new dictionary is built on every call; Add throws on a duplicate key, so each key
			// can be written only once.
			var result = new Dictionary<string, object>();

			Dashboard chart = (Dashboard)obj;

			result.Add("RootPanel", chart.RootPanel);
			result.Add("AllowZoom", chart.AllowZoom);
			result.Add("Theme", chart.Theme);
			result.Add("BackgroundImageLocation", chart.BackgroundImageLocation);
			// The byte array is sent only when the licence check fails; with a valid licence the
			// key is still written, with a null value.
			result.Add("LicenseToken", !chart.IsLicenseValid ? 
				new byte[] {
					0x4d, 0x69, 0x6e, 0x64, 0x46, 0x75, 0x73, 0x69, 0x6f, 0x6e, 0x2e, 0x43, 0x68,
					0x61, 0x72, 0x74, 0x69, 0x6e, 0x67, 0x20, 0x66, 0x6f, 0x72, 0x20, 0x41, 0x53,
					0x50, 0x2e, 0x4e, 0x45, 0x54, 0x2c, 0x20, 0x74, 0x72, 0x69, 0x61, 0x6c, 0x20,
					0x76, 0x65, 0x72, 0x73, 0x69, 0x6f, 0x6e } : null);
			result.Add("ControlLoadedScript", chart.ControlLoadedScript);
			result.Add("DataItemClickedScript", chart.DataItemClickedScript);
			// Tooltip style keys are left out entirely when null, instead of being written with a
			// null value.
			if (ToolTip.Brush != null)
				result.Add("ToolTipBrush", ToolTip.Brush);
			if (ToolTip.TextBrush != null)
				result.Add("ToolTipTextBrush", ToolTip.TextBrush);
			if (ToolTip.Pen != null)
				result.Add("ToolTipPen", BrushSerialization.ConversionHelper.FormatColorAsRgba(ToolTip.Pen.Color));
			if (ToolTip.Font != null)
				result.Add("ToolTipFont", ToolTip.Font);
			// Offsets and paddings are value settings and are always written.
			result.Add("ToolTipHorizontalOffset", ToolTip.HorizontalOffset);
			result.Add("ToolTipVerticalOffset", ToolTip.VerticalOffset);
			result.Add("ToolTipHorizontalPadding", ToolTip.HorizontalPadding);
			result.Add("ToolTipVerticalPadding", ToolTip.VerticalPadding);

			return result;
		}
	}
}
