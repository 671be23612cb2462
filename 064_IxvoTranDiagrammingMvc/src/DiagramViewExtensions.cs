using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using System.Collections.Generic;
using System.Text;

namespace IxvoTran.Diagramming.Mvc
{
    /// <summary>
    /// Overloads take either an id plus diagram, which builds a new view, or an existing view. The
    /// ones with an init function take a different output path from the rest.
    /// </summary>
    public static class DiagramViewExtensions
    {
        /// <summary>
        /// Create DiagramView object and serialize it to Html code.
        /// </summary>
        /// <param name="helper">The HTML helper to use for generating Html code.</param>
        /// <param name="id">Identifies the DiagramView's Html element.</param>
        /// <param name="diagram">Graphics diagram to be rendered.</param>
        /// <returns>Returns HTML string that contains the rendered DiagramView.</returns>
        public static IHtmlContent DiagramView(this IHtmlHelper helper,
            string id, Diagram diagram)
        {
            return CreateView(id, diagram, null);
        }

        /// <summary>
        /// Create DiagramView object, add specific additional HTML attributes and
        /// serialize it to Html code.
        /// </summary>
        /// <param name="helper">The HTML helper to use for generating Html code.</param>
        /// <param name="id">Identifies the DiagramView's Html element.</param>
        /// <param name="diagram">Graphics diagram to be rendered.</param>
        /// <param name="htmlAttributes">Additional HTML attributes for the DiagramView</param>
        /// <returns>Returns HTML string that contains the rendered DiagramView.</returns>
        public static IHtmlContent DiagramView(this IHtmlHelper helper, 
            string id, Diagram diagram, IDictionary<string, object> htmlAttributes)
        {
            return CreateView(id, diagram, htmlAttributes);
        }

        /// <summary>
        /// Create DiagramView object, add specific additional HTML attributes and
        /// serialize it to Html code.
        /// </summary>
        /// <param name="helper">The HTML helper to use for generating Html code.</param>
        /// <param name="id">Identifies the DiagramView's Html element.</param>
        /// <param name="diagram">Graphics diagram to be rendered.</param>   
        /// <param name="htmlAttributes">Additional HTML attributes for the DiagramView</param>
        /// <returns>Returns HTML string that contains the rendered DiagramView.</returns>
        public static IHtmlContent DiagramView(this IHtmlHelper helper,
            string id, Diagram diagram, object htmlAttributes)
        {
            // Anonymous object members become attribute names, with underscores turned into
            // hyphens, e.g. new { data_x = 1 } gives data-x.
            return CreateView(id, diagram, 
                HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
        }

        /// <summary>
        /// Create DiagramItem diagram, add specific JavaScript function and serialize it to Html code.
        /// </summary>
        /// <param name="helper">The HTML helper to use for generating Html code.</param>
        /// <param name="id">Identifies the DiagramView's Html element.</param>
        /// <param name="diagram">Graphics diagram to be rendered.</param>
        /// <param name="initFunction">Contains JavaScript code that will be used watch the diagram items events</param>
        /// <returns>Returns HTML string that contains the rendered DiagramView and the JavaScript code</returns>
        public static IHtmlContent DiagramView(this IHtmlHelper helper,
            string id, Diagram diagram, string initFunction)
        {
            // The cast picks the dictionary overload; a bare null would be ambiguous between the
            // object and dictionary versions.
            return DiagramView(helper, id, diagram, initFunction, (IDictionary<string, object>)null);
        }

        /// <summary>
        /// Create DiagramItem diagram, add specific JavaScript function and HTML attributes and serialize it to Html code.
        /// </summary>
        /// <param name="helper">The HTML helper to use for generating Html code.</param>
        /// <param name="id">Identifies the DiagramView's Html element.</param>
        /// <param name="diagram">Graphics diagram to be rendered.</param>
        /// <param name="initFunction">Contains JavaScript code that will be used watch the diagram items events</param>
        /// <param name="htmlAttributes">Additional HTML attributes for the DiagramView</param>
        /// <returns>Returns HTML string that contains the rendered DiagramView and the JavaScript code</returns>
        public static IHtmlContent DiagramView(this IHtmlHelper helper, 
            string id, Diagram diagram, string initFunction, object htmlAttributes)
        {
            return DiagramView(helper, id, diagram, 
                initFunction, HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
        }

        /// <summary>
        /// Create DiagramItem diagram, add specific JavaScript function and HTML attributes and serialize it to Html code.
        /// </summary>
        /// <param name="helper">The HTML helper to use for generating Html code.</param>
        /// <param name="id">Identifies the DiagramView's Html element.</param>
        /// <param name="diagram">Graphics diagram to be rendered.</param>
        /// <param name="initFunction">Contains JavaScript code that will be used watch the diagram items events</param>
        /// <param name="htmlAttributes">Additional HTML attributes for the DiagramView</param>
        /// <returns>Returns HTML string that contains the rendered DiagramView and the JavaScript code</returns>
        public static IHtmlContent DiagramView(this IHtmlHelper helper, 
            string id, Diagram diagram, string initFunction, IDictionary<string, object> htmlAttributes)
        {
            DiagramView diagramView = new DiagramView(id, diagram);
            // Assigning replaces any attributes already set on the view, including with null.
            diagramView.html = htmlAttributes;
            // This path writes the init script ahead of the markup and never calls Generate, so it
            // emits no script references and none of the startup code that Generate writes.
            return AppendScriptCode(diagramView, initFunction);
        }

        /// <summary>
        /// Create DiagramItem control and serialize it to Html code.
        /// </summary>
        /// <param name="helper">The HTML helper to use for generating Html code.</param>
        /// <param name="diagramView">DiagramView Html component to be rendered.</param>
        /// <returns>Returns HTML string that contains the rendered DiagramView.</returns>
        public static IHtmlContent DiagramView(this IHtmlHelper helper, DiagramView diagramView)
        {
            return RenderView(diagramView, null);
        }

        /// <summary>
        /// Create DiagramItem control, add specific additional HTML attributes and serialize it to Html code.
        /// </summary>
        /// <param name="helper">The HTML helper to use for generating Html code.</param>
        /// <param name="diagramView">DiagramView Html component to be rendered.</param>
        /// <param name="htmlAttributes">Additional HTML attributes for the DiagramView</param>
        /// <returns>Returns HTML string that contains the rendered DiagramView.</returns>
        public static IHtmlContent DiagramView(this IHtmlHelper helper,
            DiagramView diagramView, IDictionary<string, object> htmlAttributes)
        {
            return RenderView(diagramView, htmlAttributes);
        }

        /// <summary>
        /// Create DiagramItem control, add specific additional HTML attributes and serialize it to Html code.
        /// </summary>
        /// <param name="helper">The HTML helper to use for generating Html code.</param>
        /// <param name="diagramView">DiagramView Html component to be rendered.</param>
        /// <param name="htmlAttributes">Additional HTML attributes for the DiagramView</param>
        /// <returns>Returns HTML string that contains the rendered DiagramView.</returns>
        public static IHtmlContent DiagramView(this IHtmlHelper helper,
            DiagramView diagramView, object htmlAttributes)
        {
            return RenderView(diagramView,
                HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
        }

        /// <summary>
        /// Create DiagramItem control, add specific JavaScript function and serialize Html code.
        /// </summary>
        /// <param name="helper">The HTML helper to use for generating Html code.</param>
        /// <param name="diagramView">DiagramView Html component to be rendered.</param>
        /// <param name="initFunction">Contains JavaScript code that will be used watch the diagram items events</param>
        /// <returns>Returns HTML string that contains the rendered DiagramView and the JavaScript code</returns>
        public static IHtmlContent DiagramView(this IHtmlHelper helper,
            DiagramView diagramView, string initFunction)
        {
            // Cast needed so the call resolves to the dictionary overload instead of the object
            // one.
            return DiagramView(helper, diagramView, initFunction, (IDictionary<string, object>)null);
        }

        /// <summary>
        /// Create DiagramItem control, add specific JavaScript function and HTML attributes and serialize it to Html code.
        /// </summary>
        /// <param name="helper">The HTML helper to use for generating Html code.</param>
        /// <param name="diagramView">DiagramView Html component to be rendered.</param>
        /// <param name="initFunction">Contains JavaScript code that will be used watch the diagram items events</param>
        /// <param name="htmlAttributes">Additional HTML attributes for the DiagramView</param>
        /// <returns>Returns HTML string that contains the rendered DiagramView and the JavaScript code</returns>
        public static IHtmlContent DiagramView(this IHtmlHelper helper,
            DiagramView diagramView, string initFunction, object htmlAttributes)
        {
            return DiagramView(helper, diagramView, 
                initFunction, HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
        }

        /// <summary>
        /// Create DiagramItem control, add specific JavaScript function and HTML attributes and serialize it to Html code.
        /// </summary>
        /// <param name="helper">The HTML helper to use for generating Html code.</param>
        /// <param name="diagramView">DiagramView Html component to be rendered.</param>
        /// <param name="initFunction">Contains JavaScript code that will be used watch the diagram items events</param>
        /// <param name="htmlAttributes">Additional HTML attributes for the DiagramView</param>
        /// <returns>Returns HTML string that contains the rendered DiagramView and the JavaScript code</returns>
        public static IHtmlContent DiagramView(this IHtmlHelper helper,
            DiagramView diagramView, string initFunction, IDictionary<string, object> htmlAttributes)
        {
            // Overwrites attributes on a caller-owned view, so the change outlasts this call.
            diagramView.html = htmlAttributes;
            return AppendScriptCode(diagramView, initFunction);
        }

        #region Helper methods

        private static IHtmlContent CreateView(string id,
            Diagram diagram, IDictionary<string, object> htmlAttributes)
        {
            DiagramView diagramView = new DiagramView(id, diagram);
            return RenderView(diagramView, htmlAttributes);
        }

        private static IHtmlContent RenderView(DiagramView view, 
            IDictionary<string, object> htmlAttributes)
        {
            // Attributes must be set before Generate, since Render reads them when writing the
            // element.
            view.html = htmlAttributes;
            return DiagramViewExtensions.Generate(view);
        }

        private static IHtmlContent AppendScriptCode(
            DiagramView view, string controlInit)
        {
            // Order matters: the init code comes first, then the element markup.
            StringBuilder builder = new StringBuilder();
            builder.Append(view.Init(controlInit));
            builder.Append(view.Render());
            return new HtmlString(builder.ToString());
        }
        #endregion

        /// <summary>
        /// Generate Html code.
        /// </summary>
        /// <param name="view"><see cref="DiagramView"/> Html component to be rendered</param>
        /// <returns>Return HTML string that contains the rendered DiagramView.</returns>
        public static IHtmlContent Generate(DiagramView view)
        {
            StringBuilder builder = new StringBuilder();
            // The element is written before the script so getElementById can find it; the script
            // also waits for the page load event.
            builder.Append(view.Render());

            // Script references are only written when requested, so pages that already include the
            // client library do not load it twice.
            if (view.AddScriptReferences)
            {
                builder.Append(view.GetScriptLinks());
            }

            builder.Append("<script type=\"text/javascript\">");
            builder.Append("window.addEventListener('load', function(){");
            builder.Append("var c = document.createElement('canvas');");
            // Runs only where canvas 2D is supported; elsewhere nothing is created and the element
            // stays as plain markup.
            builder.Append("if (c.getContext && c.getContext('2d')) {");
            builder.Append("IxvoTran.Diagramming.DiagramItem.useStyles = true;");
            // Id is inserted between single quotes as given, so the client lookup must match the
            // rendered element id exactly.
            builder.Append(string.Format("var diagramView = IxvoTran.Diagramming.DiagramView.create(document.getElementById('{0}'));",
                view.Id));
            // The flag becomes a client function returning a fixed true or false, so the choice is
            // fixed when the page is rendered.
            if (view.active)
            {
                builder.Append("diagramView.req = function () { return true; };");
            }
            else
            {
                builder.Append("diagramView.req = function () { return false; };");
            }

            // Client posts changes under the view id plus "_PostData"; for id "d1" the form field
            // is "d1_PostData", and the server side must read that same name.
            builder.Append(string.Format("diagramView.registerForSubmit('{0}');", view.Id + "_PostData"));

            // Saved diagram content is read from the element's data-json attribute, so Render must
            // write it there before this runs.
            builder.Append("diagramView.fromJson(diagramView.element.getAttribute('data-json'));}} );");
            builder.Append("</script>");

            return new HtmlString(builder.ToString());
        }
    }
}
