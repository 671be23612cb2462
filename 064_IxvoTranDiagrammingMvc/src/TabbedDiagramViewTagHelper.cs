using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Razor.TagHelpers;


namespace IxvoTran.Diagramming.Mvc
{
    [HtmlTargetElement("ixvotran-tabbeddiagramview")]
    public class TabbedDiagramViewTagHelper : TagHelper
    {
        public string Id { get; set; }

        public TabbedDiagramView Component { get; set; }

        public string Style { get; set; }

        public override void Process(TagHelperContext context, TagHelperOutput output)
        {
            // When Component is null, a new view is built from Id.
            TabbedDiagramView view = Component == null ? new TabbedDiagramView(Id) : Component;
            if(!String.IsNullOrEmpty(Style))
            {
                // A supplied Component's existing htmlAttributes are replaced by a dictionary
                // holding only style. Without Style, they are left untouched.
                view.html = new Dictionary<string, object>();
                view.html.Add("style", Style);
            }
            // An empty TagName drops the custom element itself, so only the generated markup and
            // script reach the page.
            output.TagName = "";
            output.Content.SetHtmlContent(TabbedDiagramViewExtensions.Generate(view));
        }


    }
}
