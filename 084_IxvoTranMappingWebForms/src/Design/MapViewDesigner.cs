namespace IxvoTran.Mapping.WebForms.Design
{
	using System.IO;
	using System.Web.UI;
	using System.Web.UI.Design;

	/// <summary>
	/// Implements a design time view of an ASP.NET MapView control.
	/// </summary>
	public class MapViewDesigner : ControlDesigner
	{

		/// <summary>Initializes a new instance of the MapViewDesigner class.</summary>
		public MapViewDesigner()
		{
		}


		/// <summary>
		/// Overrides method ControlDesigner.GetDesignTimeHtml.
		/// </summary>
		/// <returns>A text string containing the necessary HTML markup that gets
		/// displayed when the control is shown on the page in design view.</returns>
		public override string GetDesignTimeHtml()
		{
			// Falls back to the placeholder when the component is not a MapView or has no Page,
			// since the resource URL below is looked up through the page's ClientScript.
			MapView map = Component as MapView;
			if (map == null || map.Page == null)
				return CreatePlaceHolderDesignTimeHtml();

			StringWriter sw = new StringWriter();
			HtmlTextWriter h = new HtmlTextWriter(sw);

			map.RenderBeginTag(h);

			string templ = @"<div class='Mfmap_DesignMap' " +
						"style='position:relative;height:100%;width:100%;border:solid thin black;'>" +
						"<div><img src='{0}' /></div></div>";

			// The resource is looked up under the designer's type, so the image must be embedded
			// in the same assembly as MapViewDesigner.
			string script = map.Page.ClientScript.GetWebResourceUrl(typeof(MapViewDesigner), "IxvoTran.Mapping.WebForms.DesignMap.png");
			h.Write(string.Format(templ, script));

			map.RenderEndTag(h);

			// Flush before reading sw, or buffered markup may be missing from the returned string.
			h.Flush();
			h.Close();

			return sw.ToString();
		}
	}
}
