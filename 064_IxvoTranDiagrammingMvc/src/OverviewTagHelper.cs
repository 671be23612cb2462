/*
 * Razor tag helper for the overview control. It renders Component when set, otherwise a new
 * Overview built from Id, so Id has no effect when Component is given. A non-empty Style attribute
 * becomes the style entry in its HTML attributes before OverviewExtensions.Generate produces the
 * output.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace IxvoTran.Diagramming.Mvc
{
    /// <summary>
    /// Renders a ixvotran-overview element through OverviewExtensions. The element itself is
    /// removed from the output.
    /// </summary>
    [HtmlTargetElement("ixvotran-overview")]
    public class OverviewTagHelper : TagHelper
    {
        string _id;

        public override void Process(TagHelperContext context, TagHelperOutput output)
        {
            Overview overview = Component == null ? new Overview(Id) : Component;

            if (!string.IsNullOrEmpty(Style))
            {
                // Copies the attribute dictionary before writing style, so a dictionary shared
                // with the caller is left unchanged; the copy replaces HtmlAttributes on the
                // overview, including one passed in as Component.
                overview.HtmlAttributes = overview.HtmlAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(overview.HtmlAttributes);
                overview.HtmlAttributes["style"] = Style;
            }

            output.TagName = "";
            output.Content.SetHtmlContent(OverviewExtensions.Generate(overview));
        }

        public string Id { get => _id; set => _id = value; }

        Overview _overview;
        public Overview Component
        {
            get { return _overview; }
            set { _overview = value; }
        }

        string _style;
        public string Style { get => _style; set => _style = value; }
    }
}
