/*
 * Serializes an overview control's settings into a dictionary for the client-side overview;
 * reading it back is not supported, so Deserialize returns null.
 */
using System;
using IxvoTran.Diagramming.WebForms;
using System.Web.Script.Serialization;
using System.Collections.Generic;

namespace App.DiagramWeb
{
	using App.DiagramWeb;
	
	class OverviewConverter : JavaScriptConverter
	{

        public override IEnumerable<Type> SupportedTypes
        {
            get 
            { 
				return new List<Type>(new Type[] { typeof(Overview) }); 
			}
		}

		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
			return null;
		}

		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer) 
		{
			Dictionary<string, object> result = new Dictionary<string, object>();

			Overview ov = (Overview)obj;

			result.Add("Width", ov.Width);
			result.Add("Height", ov.Height);
			result.Add("Enabled", ov.Enabled);
			
			// The linked diagram view is sent as its client ID rather than as an object, so the
			// client can locate that view's element on the page.
			result.Add("DiagramView", ov.DiagramView.ClientID);

			// Colors are written as strings via ConverterUtils, in the same form the other
			// converters use.
			result.Add("BackColor", ConverterUtils.ColorToString(ov.BackColor));
			result.Add("DimColor", ConverterUtils.ColorToString(ov.DimColor));

			result.Add("ScaleFactor", ov.ScaleFactor);
			result.Add("ScaleMode", ov.ScaleMode);
			result.Add("AllowZoom", ov.AllowZoom);
			result.Add("AutoScrollAmount", ov.AutoScrollAmount);

			result.Add("MinVisibleFontSize", ov.MinVisibleFontSize);

			result.Add("ControlLoadedScript", ov.ControlLoadedScript);

			return result;
		}
	}
}
