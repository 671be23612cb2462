/*
 * Produces design-time HTML for an Overview control by wrapping a format string from
 * ResourceStrings, filled with one web resource URL, in the control's own begin and end tags. If
 * the component is not an Overview or has no page, a placeholder is shown instead.
 */
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using EmbeddedResources;


namespace IxvoTran.Diagramming.WebForms.Design{
    public class OverviewDesigner : System.Web.UI.Design.ControlDesigner
    {
        public OverviewDesigner()
        {
        }

        public override string GetDesignTimeHtml()
        {
            Overview box = this.Component as Overview;

            if (box == null || box.Page == null)
                return CreatePlaceHolderDesignTimeHtml();

            StringWriter sw = new StringWriter();
            HtmlTextWriter tw = new HtmlTextWriter(sw);

            box.RenderBeginTag(tw);
            // 647 and 732 are byte offsets into the ResourceStrings blob.
            string str = ResourceStrings.ReadString(647);

            ClientScriptManager _script = box.Page.ClientScript;
            string overview = _script.GetWebResourceUrl(typeof(OverviewDesigner), ResourceStrings.ReadString(732));
            tw.Write(string.Format(str, overview));

            box.RenderEndTag(tw);
            tw.Flush();
            tw.Close();

            return sw.ToString();
        }
    }
}
