/*
 * Builds design-time HTML for a ShapeListBox from a format string in ResourceStrings, filled with
 * three web resource URLs, and places it between the control's begin and end tags. If the
 * component is not a ShapeListBox or has no page, a placeholder is returned instead.
 */
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using EmbeddedResources;


namespace IxvoTran.Diagramming.WebForms.Design{
    public class ShapeListBoxDesigner : System.Web.UI.Design.ControlDesigner
    {
        public ShapeListBoxDesigner()
        {
        }

        public override string GetDesignTimeHtml()
        {
            ShapeListBox box = this.Component as ShapeListBox;

            if (box == null || box.Page == null)
                return CreatePlaceHolderDesignTimeHtml();

            StringWriter sw = new StringWriter();
            HtmlTextWriter tw = new HtmlTextWriter(sw);

            box.RenderBeginTag(tw);
            // Every number passed to ReadString is the byte offset of a length prefix, not a
            // sequence number.
            string str = ResourceStrings.ReadString(1);

            ClientScriptManager _script = box.Page.ClientScript;
            string lb = _script.GetWebResourceUrl(typeof(ShapeListBoxDesigner), ResourceStrings.ReadString(303));
            string nv = _script.GetWebResourceUrl(typeof(ShapeListBoxDesigner), ResourceStrings.ReadString(406));
            string ip = _script.GetWebResourceUrl(typeof(ShapeListBoxDesigner), ResourceStrings.ReadString(507));
            // The six arguments are passed in pairs: each web resource URL followed by the stored
            // string at the next offset.
            tw.Write(string.Format(str,
                lb, ResourceStrings.ReadString(604),
                nv, ResourceStrings.ReadString(621),
                ip, ResourceStrings.ReadString(636)));
            
            box.RenderEndTag(tw);
            // The writer is flushed before sw is read so that no buffered output is lost.
            tw.Flush();
            tw.Close();

            return sw.ToString();
        }

    }
}
