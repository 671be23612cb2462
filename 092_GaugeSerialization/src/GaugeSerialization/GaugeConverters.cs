/*
 * Turns the VisualElement, LinearGauge and OvalGauge web controls into name/value dictionaries
 * that JavaScriptSerializer writes out as JSON. Each Serialize call casts the object to the type
 * its converter supports. It then registers converters for nested values on the same serializer
 * and fills a dictionary with named properties. The serializer later converts those nested values,
 * such as scales, brushes and lengths, through the converters just registered. Deserialize returns
 * null in every converter, so reading JSON back through them gives no object.
 */
#pragma warning disable 1591

namespace GaugeSerialization
{
	using System;
	using System.Collections.Generic;
	using System.Web.Script.Serialization;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using IxvoTran.Gauges;
	using IxvoTran.Common;
	using IxvoTran.Common.WebForms;
	using IxvoTran.Licensing;
	
	/// <summary>
	/// Can be placed on the assembly several times and is not inherited.
	/// </summary>
	[global::System.AttributeUsageAttribute(global::System.AttributeTargets.Assembly, AllowMultiple=true, Inherited=false)]
	internal sealed class AssemblyInfoAttribute : global::System.Attribute
	{
		/// <summary>
		/// The string argument is discarded, so the attribute carries no data.
		/// </summary>
		public AssemblyInfoAttribute(string str)
		{
		}
	}
	
	
	internal class VisualElementConverter : JavaScriptConverter
	{
		// Methods
		public VisualElementConverter()
		{
		}
		
		
		// Properties
		public override IEnumerable<Type> SupportedTypes { get 
		{
			// The serializer reads this list to choose this converter for VisualElement values.
			return new List<Type>(new Type[] { typeof(VisualElement) });
		} }

		// Methods
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			// Returns null, so JSON read back as a VisualElement yields no object.
			return null;
		}
		
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			// Registering here must happen before the returned dictionary is serialized, because
			// Fill, Stroke and the coordinates are written through these converters. It runs again
			// on every call.
			serializer.RegisterConverters(new JavaScriptConverter[]
			{
				new PointFConverter(),
				new BrushConverter(),
				new PenConverter()
			});
			IDictionary<string, object> values = new Dictionary<string, object>();
			VisualElement element = (VisualElement)obj;
			values.Add("Fill", element.Fill);
			values.Add("Stroke", element.Stroke);
			values.Add("Name", element.Name);
			values.Add("X", element.X);
			values.Add("Y", element.Y);
			// A NaN bound becomes 0 because JSON has no NaN. For example, a Bounds.Width of NaN is
			// written as "Width": 0.
			values.Add("Width", double.IsNaN(element.Bounds.Width) ? 0f : element.Bounds.Width);
			values.Add("Height", double.IsNaN(element.Bounds.Height) ? 0f : element.Bounds.Height);
			values.Add("Margin", element.Margin);
			values.Add("RelativeCoordinates", element.RelativeCoordinates);
			return values;
		}
	}

	
	internal sealed class LinearGaugeConverter : JavaScriptConverter
	{
		// Methods
		public LinearGaugeConverter()
		{
		}
		
		
		// Properties
		public override IEnumerable<Type> SupportedTypes { get 
		{
			return new List<Type>(new Type[] { typeof(IxvoTran.Gauges.WebForms.LinearGauge) });
		} }

		// Methods
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			return null;
		}
		
		/// <summary>
		/// Follows the same pattern as VisualElementConverter.Serialize, but the nested scales go
		/// through a scale converter built from this gauge.
		/// </summary>
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			// The cast comes before registration because LinearScaleConverter needs the gauge
			// instance.
			IxvoTran.Gauges.WebForms.LinearGauge gauge = (IxvoTran.Gauges.WebForms.LinearGauge)obj;
			serializer.RegisterConverters(new JavaScriptConverter[]
			{
				new LengthConverter(),
				new ThicknessConverter(),
				new LinearScaleConverter(gauge)
			});
			IDictionary<string, object> values = new Dictionary<string, object>();
			values.Add("Scales", gauge.Scales);
			// Only the number of the Unit is kept and its unit type is dropped. A width of 50% is
			// written as 50, the same as 50px.
			values.Add("Width", gauge.Width.Value);
			values.Add("Height", gauge.Height.Value);
			// Null when the gauge is licensed. Otherwise a fixed byte array is sent.
			values.Add("LicenseInfo", gauge.IsLicensed ? null : new byte[]
			{
				32, 102, 111, 114, 32, 65, 83, 80, 46, 78, 69, 84, 44, 32,
				116, 114, 105, 97, 108, 32, 118, 101, 114, 115, 105, 111, 110
			});
			// The script properties are copied as they are, so the client receives whatever text
			// is set on the gauge.
			values.Add("AutoPostBack", gauge.AutoPostBack);
			values.Add("ControlLoadedScript", gauge.ControlLoadedScript);
			values.Add("PrepaintBackgroundScript", gauge.PrepaintBackgroundScript);
			values.Add("PaintBackgroundScript", gauge.PaintBackgroundScript);
			values.Add("PrepaintForegroundScript", gauge.PrepaintForegroundScript);
			values.Add("PaintForegroundScript", gauge.PaintForegroundScript);
			values.Add("PrepaintScaleScript", gauge.PrepaintScaleScript);
			values.Add("PaintScaleScript", gauge.PaintScaleScript);
			values.Add("PrepaintPointerScript", gauge.PrepaintPointerScript);
			values.Add("PaintPointerScript", gauge.PaintPointerScript);
			values.Add("PrepaintTickScript", gauge.PrepaintTickScript);
			values.Add("PaintTickScript", gauge.PaintTickScript);
			// Orientation is the only key that differs from the oval converter's output.
			values.Add("Orientation", gauge.Orientation);
			return values;
		}
	}

	
	internal sealed class OvalGaugeConverter : JavaScriptConverter
	{
		// Methods
		public OvalGaugeConverter()
		{
		}
		
		
		// Properties
		public override IEnumerable<Type> SupportedTypes { get 
		{
			return new List<Type>(new Type[] { typeof(IxvoTran.Gauges.WebForms.OvalGauge) });
		} }

		// Methods
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			return null;
		}
		
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			IxvoTran.Gauges.WebForms.OvalGauge gauge = (IxvoTran.Gauges.WebForms.OvalGauge)obj;
			// Matches the linear converter except that OvalScaleConverter, built from this gauge,
			// handles the scales.
			serializer.RegisterConverters(new JavaScriptConverter[]
			{
				new LengthConverter(),
				new ThicknessConverter(),
				new OvalScaleConverter(gauge)
			});
			IDictionary<string, object> values = new Dictionary<string, object>();
			values.Add("Scales", gauge.Scales);
			values.Add("Width", gauge.Width.Value);
			values.Add("Height", gauge.Height.Value);
			// Same licensing rule as the linear converter: null when licensed, the fixed array
			// otherwise.
			values.Add("LicenseInfo", gauge.IsLicensed ? null : new byte[]
			{
				32, 102, 111, 114, 32, 65, 83, 80, 46, 78, 69, 84, 44, 32,
				116, 114, 105, 97, 108, 32, 118, 101, 114, 115, 105, 111, 110
			});
			values.Add("AutoPostBack", gauge.AutoPostBack);
			values.Add("ControlLoadedScript", gauge.ControlLoadedScript);
			values.Add("PrepaintBackgroundScript", gauge.PrepaintBackgroundScript);
			values.Add("PaintBackgroundScript", gauge.PaintBackgroundScript);
			values.Add("PrepaintForegroundScript", gauge.PrepaintForegroundScript);
			values.Add("PaintForegroundScript", gauge.PaintForegroundScript);
			values.Add("PrepaintScaleScript", gauge.PrepaintScaleScript);
			values.Add("PaintScaleScript", gauge.PaintScaleScript);
			values.Add("PrepaintPointerScript", gauge.PrepaintPointerScript);
			values.Add("PaintPointerScript", gauge.PaintPointerScript);
			values.Add("PrepaintTickScript", gauge.PrepaintTickScript);
			values.Add("PaintTickScript", gauge.PaintTickScript);
			// GaugeStyle takes the place of the linear gauge's Orientation as the final key.
			values.Add("GaugeStyle", gauge.GaugeStyle);
			return values;
		}
	}
}

#pragma warning restore 1591
