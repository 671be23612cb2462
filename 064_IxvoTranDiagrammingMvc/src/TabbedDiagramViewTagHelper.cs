/*
 * Replaces an ixvotran-tabbeddiagramview tag with the markup from
 * TabbedDiagramViewExtensions.Generate, using Component when set and otherwise a new view built
 * from Id.
 */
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
            TabbedDiagramView view = Component == null ? new TabbedDiagramView(Id) : Component;
            if(!String.IsNullOrEmpty(Style))
            {
                // Copying first leaves the caller's dictionary unchanged; any existing style entry
                // is overwritten.
                view.html = view.html == null ? new Dictionary<string, object>() : new Dictionary<string, object>(view.html);
                view.html["style"] = Style;
            }
            // An empty tag name drops the host element.
            output.TagName = "";
            output.Content.SetHtmlContent(TabbedDiagramViewExtensions.Generate(view));
        }


    }
}
