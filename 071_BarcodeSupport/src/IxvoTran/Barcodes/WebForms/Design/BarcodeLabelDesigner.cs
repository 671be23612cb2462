/*
 * Builds the design-surface HTML for a BarcodeLabel. It falls back to a placeholder when the
 * component is not a BarcodeLabel or has no Page. Otherwise it wraps markup, formatted from a
 * resource string with a web resource URL, in the control's begin and end tags.
 */
using System.Drawing.Design;
using System.Text;
using System.ComponentModel.Design;
using System.ComponentModel;
using IxvoTran.Barcodes;
using IxvoTran.Barcodes.WebForms;
using System.Web.UI.Design;
using System.IO;
using System.Web.UI;
using BarcodeSupport;

namespace IxvoTran.Barcodes.WebForms.Design
{
	public class BarcodeLabelDesigner : System.Web.UI.Design.ControlDesigner
	{
		public BarcodeLabelDesigner()
		{
		}

		public override string GetDesignTimeHtml()
		{
			BarcodeLabel bl = this.Component as BarcodeLabel;
			// The Page is needed below to resolve the web resource URL.
			if (bl == null || bl.Page == null)
				return this.CreatePlaceHolderDesignTimeHtml();

			StringWriter sw = new StringWriter();
			HtmlTextWriter writer = new HtmlTextWriter(sw);

			bl.RenderBeginTag(writer);

			string argType = ResourceStrings.GetString(191);
			string label = bl.Page.ClientScript.GetWebResourceUrl(typeof(BarcodeLabelDesigner), ResourceStrings.GetString(276));
			writer.Write(string.Format(argType, label));

			bl.RenderEndTag(writer);

			writer.Flush();
			writer.Close();
			return sw.ToString();
		}
	}
}
