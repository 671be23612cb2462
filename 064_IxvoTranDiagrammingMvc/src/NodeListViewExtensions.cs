using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;

namespace IxvoTran.Diagramming.Mvc
{
    /// <summary>HtmlHelper extension methods for the NodeListView.</summary>
    public static class NodeListViewExtensions
    {
        /// <summary>Generates an instance of the NodeListView class.</summary>
        /// <param name="helper">HtmlHelper</param>        
        /// <param name="id">The ID of the new NodeListView.</param>
        /// <returns>The HTML content.</returns>
        public static IHtmlContent NodeListView(this IHtmlHelper helper, string id)
        {
            // Renders an empty palette with no extra attributes, initialized on page load.
            return NodeListView(id);
        }

        /// <summary>Generates an instance of the NodeListView class.</summary>
        /// <param name="helper">HtmlHelper</param>        
        /// <param name="id">The ID of the new NodeListView.</param>
        /// <param name="htmlAttributes">
        /// An object that contains the HTML attributes to set for the element.
        /// Use an underscore character in anonymous object property names to represent hyphens.
        /// </param>
        /// <returns>The HTML content.</returns>
        public static IHtmlContent NodeListView(this IHtmlHelper helper, string id, object htmlAttributes)
        {
            // Underscores in property names become hyphens, e.g. data_role gives data-role.
            return NodeListView(id,
                HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
        }

        /// <summary>Generates an instance of the NodeListView class.</summary>
        /// <param name="helper">HtmlHelper</param>        
        /// <param name="id">The ID of the new NodeListView.</param>
        /// <param name="htmlAttributes">
        /// An object that contains the HTML attributes to set for the element.
        /// Use an underscore character in anonymous object property names to represent hyphens.
        /// </param>
        /// <returns>The HTML content.</returns>
        public static IHtmlContent NodeListView(this IHtmlHelper helper, string id, IDictionary<string, object> htmlAttributes)
        {
            // The helper is unused; the call binds to the private overload taking an id and a
            // dictionary, not to this method.
            return NodeListView(id, htmlAttributes);
        }

        /// <summary>Generates an instance of the NodeListView class.</summary>
        /// <param name="helper">HtmlHelper</param>        
        /// <param name="id">The ID of the new NodeListView.</param>
        /// <param name="items">The nodes of the control list.</param>
        /// <returns>The HTML content.</returns>
        public static IHtmlContent NodeListView(this IHtmlHelper helper, string id, DiagramNodeCollection items)
        {
            // The null is typed by overload resolution to the private id, items and dictionary
            // overload.
            return NodeListView(id, items, null);
        }

        /// <summary>Generates an instance of the NodeListView class.</summary>
        /// <param name="helper">HtmlHelper</param>        
        /// <param name="id">The ID of the new NodeListView.</param>
        /// <param name="items">The nodes of the control list.</param>
        /// <param name="htmlAttributes">
        /// An object that contains the HTML attributes to set for the element.
        /// Use an underscore character in anonymous object property names to represent hyphens.
        /// </param>
        /// <returns>The HTML content.</returns>
        public static IHtmlContent NodeListView(this IHtmlHelper helper, string id, DiagramNodeCollection items, object htmlAttributes)
        {
            // A null htmlAttributes yields an empty dictionary, so the view still gets default
            // style values.
            var dictionaryAttributes = HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes);
            return NodeListView(id, items, dictionaryAttributes);
        }

        /// <summary>Generates an instance of the NodeListView class.</summary>
        /// <param name="helper">HtmlHelper</param>        
        /// <param name="id">The ID of the new NodeListView.</param>
        /// <param name="items">The nodes of the control list.</param>
        /// <param name="htmlAttributes">
        /// An object that contains the HTML attributes to set for the element.
        /// Use an underscore character in anonymous object property names to represent hyphens.
        /// </param>
        /// <returns>The HTML content.</returns>
        public static IHtmlContent NodeListView(this IHtmlHelper helper, string id, DiagramNodeCollection items, IDictionary<string, object> htmlAttributes)
        {
            // Binds to the private overload because it has no helper parameter, so there is no
            // recursion.
            return NodeListView(id, items, htmlAttributes);
        }

        /// <summary>Generates an instance of the NodeListView class.</summary>
        /// <param name="helper">HtmlHelper</param>        
        /// <param name="view">NodeListView component</param>
        /// <returns>The HTML content.</returns>
        public static IHtmlContent NodeListView(this IHtmlHelper helper, NodeListView view)
        {
            // Renders the view with the attributes it already holds.
            return Generate(view);
        }

        /// <summary>Generates an instance of the NodeListView class.</summary>
        /// <param name="helper">HtmlHelper</param>        
        /// <param name="view">NodeListView component</param>
        /// <param name="htmlAttributes">
        /// An object that contains the HTML attributes to set for the element.
        /// Use an underscore character in anonymous object property names to represent hyphens.
        /// </param>
        /// <returns>The HTML content.</returns>
        public static IHtmlContent NodeListView(this IHtmlHelper helper, NodeListView view, object htmlAttributes)
        {
            // Replaces whatever attributes the view already held.
            var dictionaryAttributes = HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes);
            return NodeListView(view, dictionaryAttributes);
        }

        /// <summary>Generates an instance of the NodeListView class.</summary>
        /// <param name="helper">HtmlHelper</param>        
        /// <param name="view">NodeListView component</param>
        /// <param name="htmlAttributes">
        /// An object that contains the HTML attributes to set for the element.
        /// Use an underscore character in anonymous object property names to represent hyphens.
        /// </param>
        /// <returns>The HTML content.</returns>
        public static IHtmlContent NodeListView(this IHtmlHelper helper, NodeListView view, IDictionary<string, object> htmlAttributes)
        {
            // Overwrites the view's MvcAttributes, so attributes set earlier on the view are lost.
            return NodeListView(view, htmlAttributes);
        }

        /// <summary>Generates an instance of the NodeListView class.</summary>
        /// <param name="helper">HtmlHelper</param>
        /// <param name="id">The ID of the new NodeListView.</param>
        /// <param name="initFunction">Name of a JavaScript function that initializes a NodeListView.</param>
        /// <returns>The HTML content.</returns>
        public static IHtmlContent NodeListView(this IHtmlHelper helper, string id, string initFunction)
        {
            // With an init function nothing runs on load; the page must call the named function
            // itself.
            return NodeListView(new NodeListView(id), initFunction);
        }

        /// <summary>Generates an instance of the NodeListView class.</summary>
        /// <param name="helper">HtmlHelper</param>
        /// <param name="id">The ID of the new NodeListView.</param>
        /// <param name="initFunction">Name of a JavaScript function that initializes a NodeListView.</param>
        /// <param name="htmlAttributes">
        /// An object that contains the HTML attributes to set for the element.
        /// Use an underscore character in anonymous object property names to represent hyphens.
        /// </param>
        /// <returns>The HTML content.</returns>
        public static IHtmlContent NodeListView(this IHtmlHelper helper, string id, string initFunction, object htmlAttributes)
        {
            var dictionaryAttributes = HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes);
            // The attributes are set before rendering because the style attribute is written
            // during Render.
            return NodeListView(new NodeListView(id) { MvcAttributes = dictionaryAttributes }, initFunction);
        }

        /// <summary>Generates an instance of the NodeListView class.</summary>
        /// <param name="helper">HtmlHelper</param>
        /// <param name="id">The ID of the new NodeListView.</param>
        /// <param name="initFunction">Name of a JavaScript function that initializes a NodeListView.</param>
        /// <param name="htmlAttributes">
        /// An object that contains the HTML attributes to set for the element.
        /// Use an underscore character in anonymous object property names to represent hyphens.
        /// </param>
        /// <returns>The HTML content.</returns>
        public static IHtmlContent NodeListView(this IHtmlHelper helper, string id, string initFunction, IDictionary<string, object> htmlAttributes)
        {
            // Same as the object overload but takes the dictionary as given, without underscore
            // conversion.
            return NodeListView(new NodeListView(id) { MvcAttributes = htmlAttributes }, initFunction);
        }

        /// <summary>Generates an instance of the NodeListView class.</summary>
        /// <param name="helper">HtmlHelper</param>
        /// <param name="id">The ID of the new NodeListView.</param>
        /// <param name="items">The nodes of the control list.</param>
        /// <param name="initFunction">Name of a JavaScript function that initializes a NodeListView.</param>
        /// <returns>The HTML content.</returns>
        public static IHtmlContent NodeListView(this IHtmlHelper helper, string id, DiagramNodeCollection items, string initFunction)
        {
            // The items collection is held by reference, so later changes to it show in the
            // palette.
            var nodelist = new NodeListView(id, items);
            // Passing helper binds to the public view and init-function overload, which then
            // forwards to the private one.
            return NodeListView(helper, nodelist, initFunction);
        }

        /// <summary>Generates an instance of the NodeListView class.</summary>
        /// <param name="helper">HtmlHelper</param>
        /// <param name="view">NodeListView component</param>
        /// <param name="initFunction">Name of a JavaScript function that initializes a NodeListView.</param>
        /// <returns>The HTML content.</returns>
        public static IHtmlContent NodeListView(this IHtmlHelper helper, NodeListView view, string initFunction)
        {
            // Forwards to the private overload: script definition first, then markup.
            return NodeListView(view, initFunction);
        }

        /// <summary>Generates an instance of the NodeListView class.</summary>
        /// <param name="helper">HtmlHelper</param>
        /// <param name="view">NodeListView component</param>
        /// <param name="initFunction">Name of a JavaScript function that initializes a NodeListView.</param>
        /// <param name="htmlAttributes">
        /// An object that contains the HTML attributes to set for the element.
        /// Use an underscore character in anonymous object property names to represent hyphens.
        /// </param>
        /// <returns>The HTML content.</returns>
        public static IHtmlContent NodeListView(this IHtmlHelper helper, NodeListView view, string initFunction, object htmlAttributes)
        {
            // Mutates the caller's view; its previous attributes are discarded.
            view.MvcAttributes = HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes);
            return NodeListView(view, initFunction);
        }

        /// <summary>Generates an instance of the NodeListView class.</summary>
        /// <param name="helper">HtmlHelper</param>
        /// <param name="view">NodeListView component</param>
        /// <param name="initFunction">Name of a JavaScript function that initializes a NodeListView.</param>
        /// <param name="htmlAttributes">
        /// An object that contains the HTML attributes to set for the element.
        /// Use an underscore character in anonymous object property names to represent hyphens.
        /// </param>
        /// <returns>The HTML content.</returns>
        public static IHtmlContent NodeListView(this IHtmlHelper helper, NodeListView view, string initFunction, IDictionary<string, object> htmlAttributes)
        {
            // The dictionary is stored as given, and WriteStyle may add a style key to it.
            view.MvcAttributes = htmlAttributes;
            return NodeListView(view, initFunction);
        }
        #region Private methods
        /// <summary>
        /// Shorthand for an empty palette without HTML attributes.
        /// </summary>
        private static IHtmlContent NodeListView(string id)
        {
            return NodeListView(id, new DiagramNodeCollection(), null);
        }

        private static IHtmlContent NodeListView(string id, IDictionary<string, object> htmlAttributes)
        {
            return NodeListView(id, new DiagramNodeCollection(), htmlAttributes);
        }

        private static IHtmlContent NodeListView(string id, DiagramNodeCollection items, IDictionary<string, object> htmlAttributes)
        {            
            // A new view is built each call, so only the id, items and attributes reach the page;
            // other settings stay at their defaults.
            return Generate(new NodeListView(id, items) { MvcAttributes = htmlAttributes });
        }

        private static IHtmlContent NodeListView(NodeListView view, IDictionary<string, object> htmlAttributes)
        {
            view.MvcAttributes = htmlAttributes;
            return Generate(view);
        }

        /// <summary>
        /// The function is written before the markup. The script reference, if any, comes only from
        /// Init here.
        /// </summary>
        private static IHtmlContent NodeListView(NodeListView view, string initFunction)
        {
            StringBuilder result = new StringBuilder();
            result.Append(view.Init(initFunction));
            result.Append(view.Render());
            return new HtmlString(result.ToString());
        }
        #endregion

        /// <summary>Generates the HTML content of a NodeListView, initialized when the page loads.</summary>
        /// <param name="view">NodeListView component</param>
        /// <returns>The HTML content.</returns>
        public static IHtmlContent Generate(NodeListView view)
        {
            // Markup comes first so the canvas exists when the load handler looks it up by id.
            StringBuilder result = new StringBuilder();
            result.Append(view.Render());
            if (view.AddScriptReferences)
            {
                // Emitted after the markup but before the inline script that calls into the
                // library.
                result.Append(view.WriteScriptReferences());
            }
            result.Append("<script type=\"text/javascript\">");
            result.Append("window.addEventListener('load', function(){");
            // The id goes unescaped into a JavaScript string literal, so it must not contain
            // quotes.
            result.Append(string.Format("var nodeListView = IxvoTran.Diagramming.NodeListView.create(document.getElementById('{0}'));", view.Id));
            // The hidden field name must match the one FromRequest reads: id plus _PostData.
            result.Append(string.Format("nodeListView.registerForSubmit('{0}');", view.Id + "_PostData"));
            // Client state is restored from the canvas data-json attribute written by Render.
            result.Append("nodeListView.fromJson(nodeListView.element.getAttribute('data-json'));  });");
            result.Append("</script>");
            return new HtmlString(result.ToString());
        }
    }
}
