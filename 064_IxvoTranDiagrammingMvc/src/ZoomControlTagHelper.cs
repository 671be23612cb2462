using System.Collections.Generic;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Razor.TagHelpers;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace IxvoTran.Diagramming.Mvc
{
    /// <summary>
    /// TagHelper used to generate a View for a ZoomControl.
    /// </summary>
    [HtmlTargetElement("ixvotran-zoomcontrol")]
    public class ZoomControlTagHelper : TagHelper
    {
        string m_Id;
        ZoomControl m_Component;
        string m_Style;

        /// <summary>
        /// Gets or sets the id used when a new ZoomControl is created.
        /// </summary>
        public string Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        /// <summary>
        /// Used to create a view of the provided ZoomControl.
        /// </summary>
        public ZoomControl Component
        {
            get { return m_Component; }
            set { m_Component = value; }
        }

        /// <summary>
        /// Sets the style of the generated HTML element
        /// </summary>
        public string Style
        {
            get { return m_Style; }
            set { m_Style = value; }
        }

        /// <inheritdoc />
        public override void Process(TagHelperContext context, TagHelperOutput output)
        {
            // A supplied Component takes precedence, and Id is then ignored; a new ZoomControl is
            // built from Id only when Component is null.
            ZoomControl helper = Component == null ? new ZoomControl(Id) : Component;
            if(!string.IsNullOrEmpty(Style))
            {
                helper.InputAttributes = helper.InputAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(helper.InputAttributes);
                helper.InputAttributes["style"] = Style;
            }

            // An empty tag name drops the ixvotran-zoomcontrol element itself, so only the
            // control's generated markup reaches the page.
            output.TagName = "";
            output.Content.SetHtmlContent(ZoomControlExtensions.Generate(helper));
        }
    }
}
