/*
 * Razor tag helper for the node palette. Process uses Component when it is set, otherwise a new
 * NodeListView built from Id, so Id is ignored when Component is given. It applies the Style
 * attribute and replaces the tag with the markup and load-time script from
 * NodeListViewExtensions.Generate.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace IxvoTran.Diagramming.Mvc
{
    /// <summary>
    /// Renders a ixvotran-nodelistview element as a node palette. The element itself is dropped
    /// and replaced by the generated markup and load script.
    /// </summary>
    [HtmlTargetElement("ixvotran-nodelistview")]
    public class NodeListViewTagHelper : TagHelper
    {
        string _id;
        public override void Process(TagHelperContext context, TagHelperOutput output)
        {
            NodeListView nodeListView = Component == null ? new NodeListView(Id) : Component;

            if (!string.IsNullOrEmpty(Style))
            {
                // The attribute dictionary is copied before style is set, so a dictionary shared
                // with the caller is not changed; the copy replaces MvcAttributes on the view,
                // including a view passed in as Component.
                nodeListView.MvcAttributes = nodeListView.MvcAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(nodeListView.MvcAttributes);
                nodeListView.MvcAttributes["style"] = Style;
            }

            output.TagName = "";
            output.Content.SetHtmlContent(NodeListViewExtensions.Generate(nodeListView));
        }

        public string Id { get => _id; set => _id = value; }
        NodeListView _nodeListView;
        public NodeListView Component { get => _nodeListView; set => _nodeListView = value; }
        string _style;
        public string Style { get => _style; set => _style = value; }
    }
}
