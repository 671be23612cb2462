/*
 * Designer for the Calendar control that shows it on the design surface by rendering the control
 * itself into an in-memory string. It adds no action list of its own.
 */
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.IO;
using System.Web.Compilation;
using System.Web.UI.HtmlControls;
using System;

namespace IxvoTran.UI.WebForms.Design
{   
    public class CalendarDesigner : BaseDesigner 
    {
        public CalendarDesigner()
        { }

        public override string GetDesignTimeHtml()
        {
            string html = String.Empty;

            Calendar control = this.Component as Calendar;

            using (StringWriter writer = new StringWriter())
            using (HtmlTextWriter textWriter = new HtmlTextWriter(writer))
            {
                // RenderControl writes through the HtmlTextWriter into the StringWriter, and that
                // text becomes the design-time HTML.
                control.RenderControl(textWriter);
                html = writer.ToString();
            }
            
            return html;
        }
    }
}
