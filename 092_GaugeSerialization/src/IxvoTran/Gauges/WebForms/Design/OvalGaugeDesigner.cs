using System.ComponentModel.Design;
using System.IO;
using System.Web.UI;
using BaseActionList = IxvoTran.UI.WebForms.Design.BaseViewActionList;
using BaseGaugeDesigner = IxvoTran.UI.WebForms.Design.BaseDesigner;

namespace IxvoTran.Gauges.WebForms.Design
{
	/// <summary>
	/// Represents the designer for the OvalGauge.
	/// </summary>
	public class OvalGaugeDesigner : BaseGaugeDesigner
	{
		/// <summary>
		/// Initializes a new instance of the OvalGaugeDesigner class.
		/// </summary>
		public OvalGaugeDesigner()
		{
		}

		/// <summary>
		/// Returns the HTML used to render the OvalGauge control at design time.
		/// </summary>
		/// <returns>A HTML representation of the OvalGauge control.</returns>
		public override string GetDesignTimeHtml()
		{
			OvalGauge linearGauge = this.Component as OvalGauge;
			// Without a page there is no ClientScript to resolve the image URL, so the plain
			// placeholder is used.
			if (linearGauge == null || linearGauge.Page == null)
				return CreatePlaceHolderDesignTimeHtml();

			StringWriter stringWriter = new StringWriter();
			HtmlTextWriter htmlWriter = new HtmlTextWriter(stringWriter);
			linearGauge.RenderBeginTag(htmlWriter);

			string format = Properties.Resources.OvalGaugeDesignTimeImage;
			ClientScriptManager scriptHost = linearGauge.Page.ClientScript;
			// The URL is resolved against the LinearGaugeDesigner type, so the picture must be
			// embedded in that type's assembly.
			string ovalGaugeImagePath = 
				scriptHost.GetWebResourceUrl(typeof(LinearGaugeDesigner), "IxvoTran.Gauges.WebForms.Resources.OvalGauge.png");

			htmlWriter.Write(string.Format(
				format,
				linearGauge.Width.ToString(),
				linearGauge.Height.ToString(),
				ovalGaugeImagePath));

			linearGauge.RenderEndTag(htmlWriter);

			htmlWriter.Flush();
			htmlWriter.Close();

			return stringWriter.ToString();
		}

		OvalGaugeActionList smartTagList;

		/// <summary>
		/// Gets the smart tag list associated with the designer.
		/// </summary>
		public override BaseActionList ActionList
		{
			get
			{
				// Created once on first use, so later calls return the same list.
				if (this.smartTagList == null)
					this.smartTagList = new OvalGaugeActionList(this.Component);

				return this.smartTagList;
			} 
		}
	}
}
