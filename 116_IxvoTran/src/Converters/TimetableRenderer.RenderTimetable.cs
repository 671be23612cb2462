/*
 * Writes the scheduler's timeline area as an HTML table through an HtmlTextWriter, reading layout
 * and styles from the shared settings. RenderTimetable opens the table, may emit a timeline
 * handler cell with an expand icon and a day-header toggle, calls RenderNavigation for the header
 * block, and ends with an empty grid-header cell. Attributes are queued on the writer before the
 * RenderBeginTag they belong to, so reordering those calls moves attributes onto the wrong
 * element.
 */
using System.Drawing;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Windows.Forms;
using System.Web.UI.HtmlControls;

using IxvoTran.Drawing;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WebForms;

namespace Converters
{ 
	internal partial class TimetableRenderer : TimetableRendererBase
	{
        private void RenderTimetable(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-scheduling-timeline");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            writer.RenderBeginTag(HtmlTextWriterTag.Table);

            // This row stays open until the second-to-last RenderEndTag below, so the rows written
            // after the handler cell end up nested inside it.
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            // The handler cell is written when the size is positive or never set; an explicit zero
            // or negative size, such as 0px, drops the cell entirely.
            if (settings.TimelineSize.Value > 0 || settings.TimelineSize.IsEmpty)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-scheduling-timeline-handler");
                settings.TimelineStyle.AddAttributesToRender(writer, BorderSide.None, true, true, true, true, true);

                // Height is forced only for a positive size; an empty size leaves the height to
                // the style and the stylesheet.
                if (settings.TimelineSize.Value > 0)
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Height, settings.TimelineSize.ToString());

                // Only the left, top and bottom sides are passed, so no right border is rendered
                // here.
                settings.TimelineStyle.RenderBorderSide(
                    writer,
                    BorderSide.Left | BorderSide.Top | BorderSide.Bottom);

                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                if (settings.ShowExpandButton == State.Enabled)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-scheduling-icon");
                    writer.RenderBeginTag(HtmlTextWriterTag.Div);
                    writer.Write("&nbsp;");
                    writer.RenderEndTag();

                    if (settings.ShowDayHeader == State.Enabled)
                    {
                        // When HeaderExpanded is true, the extra ExpandedDown class marks the
                        // toggle as expanded.
                        if (settings.HeaderExpanded)
                            writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-scheduling-day-toggle ExpandedDown");
                        else
                            writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-scheduling-day-toggle");

                        writer.RenderBeginTag(HtmlTextWriterTag.A);
                        writer.Write("&nbsp;");
                        writer.RenderEndTag();
                    }
                }
                else
                    writer.Write("&nbsp;");
                writer.RenderEndTag();
            }

            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            RenderNavigation(writer);
            writer.RenderEndTag();
            writer.RenderEndTag();

            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-scheduling-timegrid-header");
            // The header brush applies only when the day header is shown, while the top border
            // below is added in either case.
            if (settings.ShowDayHeader == State.Enabled)
                settings.MainHeaderStyle.Brush.AddAttributesToRender(writer);

            settings.MainHeaderStyle.Borders.AddStyleAttributes(
                writer, BorderSide.Top);
                      
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.Write("&nbsp;");
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.RenderEndTag();
            // Closes the row opened before the handler cell.
            writer.RenderEndTag();
            
            writer.RenderEndTag(); // table
        }

        private void RenderNavigation(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-scheduling-head");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);

            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            // The inner table is given the full height of the head div.
            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "100%");
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-scheduling-head-table");
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            RenderHeaders(writer);
            writer.RenderEndTag();

            // The buttons come after the header table but still inside the head div, which the
            // next RenderEndTag closes.
            if(settings.ShowNavigationButtons == State.Enabled)
                RenderNavigationButtons(writer);
                        
            writer.RenderEndTag();
        }                
	}
}
