/*
 * Turns an ixvotran-ruler tag into the markup that RulerExtensions.Generate produces for a Ruler.
 * The Ruler is either the one passed as Component or a new one built from Id, and a non-empty
 * Style overrides its style attribute before rendering.
 */
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;
using System.Collections.Generic;

namespace IxvoTran.Diagramming.Mvc
{
    // ixvotran-ruler

    [HtmlTargetElement("ixvotran-ruler")]
    public class RulerTagHelper : TagHelper
    {        
        private string id;
        private Ruler component;
        private string style;
      
        public override void Process(TagHelperContext context, TagHelperOutput output)
        {
            // A supplied Component wins, and in that case Id is ignored.
            Ruler ruler = (this.Component == null) ? new Ruler(this.Id) : this.Component;
            if (!string.IsNullOrEmpty(this.Style))
            {
                // Copies any existing entries into a new dictionary, so the dictionary instance
                // the Ruler held before is left unchanged when style is overwritten.
                ruler.htmlAttributes = ruler.htmlAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(ruler.htmlAttributes);
                ruler.htmlAttributes["style"] = Style;
            }

            // An empty tag name drops the ixvotran-ruler element itself, so only the generated
            // content is written.
            output.TagName = "";
            output.Content.SetHtmlContent(RulerExtensions.Generate(ruler));
        }

        public RulerTagHelper()
        {
        }

        public string Id
        {
            get 
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public Ruler Component
        {
            get
            {
                return component;
            }
            set
            {
                component = value;
            }
        }

        public string Style
        {
            get
            {
                return style;
            }
            set
            {
                style = value;
            }
        }
    }
}
