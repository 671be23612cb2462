using Microsoft.AspNetCore.Razor.TagHelpers;
using System.Collections.Generic;

namespace IxvoTran.Diagramming.Mvc
{
    /// <summary>
    /// Defines a tag helper to display an item list view.
    /// </summary>
    [HtmlTargetElement("ixvotran-itemlistview")]
    public class ItemListViewTagHelper : TagHelper
    {
        private string id;
        private ItemListView component;
        private string style;

        /// <summary>
        /// Processes the ItemListView tag helper.
        /// </summary>
        /// <param name="context">Contains metadata for the item list view.</param>
        /// <param name="output">The helper's output.</param>   
        public override void Process(TagHelperContext context, TagHelperOutput output)
        {
            ItemListView view = Component == null ? new ItemListView(Id) : Component;
            if (!string.IsNullOrEmpty(Style))
            {
                view.htmlAttributes = view.htmlAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(view.htmlAttributes);
                view.htmlAttributes["style"] = Style;
            }
            output.TagName = "";
            output.Content.SetHtmlContent(ItemListViewExtensions.Generate(view));
        }

        /// <summary>
        /// Gets/sets DOM ID of the new item list view element.
        /// </summary>
        public string Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        /// <summary>
        /// Gets/sets configured instance of <see cref="ItemListView"/>.
        /// </summary>
        public ItemListView Component
        {
            get { return this.component; }
            set { this.component = value; }
        }

        /// <summary>
        /// Gets/sets style of the new item list view element.
        /// </summary>
        public string Style
        {
            get { return this.style; }
            set { this.style = value; }
        }
    }
}
