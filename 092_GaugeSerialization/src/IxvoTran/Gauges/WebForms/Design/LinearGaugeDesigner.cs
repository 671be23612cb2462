using System.ComponentModel.Design;
using System.IO;
using System.Web.UI;
using BaseActionList = IxvoTran.UI.WebForms.Design.BaseViewActionList;
using BaseGaugeDesigner = IxvoTran.UI.WebForms.Design.BaseDesigner;

namespace IxvoTran.Gauges.WebForms.Design
{
	/// <summary>
	/// Represents the designer for the LinearGauge.
	/// </summary>
	public class LinearGaugeDesigner : BaseGaugeDesigner
	{
		/// <summary>
		/// Initializes a new instance of the LinearGaugeDesigner class.
		/// </summary>
		public LinearGaugeDesigner()
		{
		}

		/// <summary>
		/// Returns the HTML used to render the LinearGauge control at design time.
		/// </summary>
		/// <returns>A HTML representation of the LinearGauge control.</returns>
		public override string GetDesignTimeHtml()
		{
			// The placeholder is returned when the component is not a LinearGauge or has no page,
			// since the image URL below needs the page's ClientScript.
			LinearGauge linearGauge = this.Component as LinearGauge;
			if (linearGauge == null || linearGauge.Page == null)
				return CreatePlaceHolderDesignTimeHtml();

			StringWriter stringWriter = new StringWriter();
			HtmlTextWriter htmlWriter = new HtmlTextWriter(stringWriter);
			// The gauge's own begin and end tags wrap the picture, so the design surface sees the
			// control's element and attributes around it.
			linearGauge.RenderBeginTag(htmlWriter);

			string format = Properties.Resources.DesignTimeTemplate;
			ClientScriptManager scriptHost = linearGauge.Page.ClientScript;
			// Vertical orientation picks the upright bar picture; any other value gets the
			// sideways one.
			string linearGaugeImagePath = linearGauge.Orientation == Orientation.Vertical ?
				scriptHost.GetWebResourceUrl(typeof(LinearGaugeDesigner), "IxvoTran.Gauges.WebForms.Resources.VerticalGauge.png") :
				scriptHost.GetWebResourceUrl(typeof(LinearGaugeDesigner), "IxvoTran.Gauges.WebForms.Resources.HorizontalGauge.png");

			// The template gets the width as argument 0, the height as 1 and the image URL as 2,
			// so the picture takes the control's size.
			htmlWriter.Write(string.Format(
				format,
				linearGauge.Width.ToString(),
				linearGauge.Height.ToString(),
				linearGaugeImagePath));

			linearGauge.RenderEndTag(htmlWriter);

			htmlWriter.Flush();
			htmlWriter.Close();

			return stringWriter.ToString();
		}

		LinearGaugeActionList smartTagList;

		/// <summary>
		/// Gets the smart tag list associated with the designer.
		/// </summary>
		public override BaseActionList ActionList
		{
			get
			{
				// Created once on first use, so later calls return the same list.
				if (this.smartTagList == null)
					this.smartTagList = new LinearGaugeActionList(this.Component);

				return this.smartTagList;
			} 
		}
	}
}
