/*
 * Renders an ixvotran-diagramview element in Razor views. Process uses Component when it is set
 * and otherwise builds a view from Id. It then adds Style as an inline style, if one is given, and
 * replaces the element with the output of DiagramViewExtensions.Generate.
 */
using Microsoft.AspNetCore.Razor;
using Microsoft.AspNetCore.Razor.TagHelpers;
using System.Collections.Generic;

namespace IxvoTran.Diagramming.Mvc
{
    [HtmlTargetElement("ixvotran-diagramview")]
    public class DiagramViewTagHelper : TagHelper
    {
        #region Synchronous methods

        public override void Process(TagHelperContext context, TagHelperOutput output)
        {
            DiagramView diagramView = this.Component == null ? 
                                        new DiagramView(this.Id) : this.Component;
            if (!string.IsNullOrEmpty(this.Style))
            {
                // Writes the style into a copy rather than the existing attribute dictionary,
                // leaving that dictionary object unchanged; a null dictionary starts out empty.
                diagramView.html = diagramView.html == null ? new Dictionary<string, object>() : new Dictionary<string, object>(diagramView.html);
                diagramView.html["style"] = this.Style;
            }

            // An empty tag name drops the wrapping element, so only the generated markup and
            // script remain.
            output.TagName = "";
            output.Content.SetHtmlContent(DiagramViewExtensions.Generate(diagramView));
        }
        #endregion

        #region Properties

        /// <summary>
        /// Represents HTML element id.
        /// </summary>
        private string id = null;

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Defines the <see cref="DiagramView"/> object that is added to the view's model.
        /// </summary>
        private DiagramView diagramView = null;

        public DiagramView Component
        {
            get { return diagramView; }
            set { diagramView = value; }
        }

        /// <summary>
        /// Sets the CSS style used for the HTML element.
        /// </summary>
        private string style = null;

        public string Style
        {
            get { return style; }
            set { style = value; }
        }
        #endregion
    }
}
