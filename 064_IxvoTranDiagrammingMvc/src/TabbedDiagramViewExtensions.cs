/*
 * Extension methods let Razor views output a TabbedDiagramView control, either from an id and a
 * DiagramDocument or from an instance built earlier. Each overload ends in one of two paths.
 * Generate writes the view's Render markup and then an inline script that builds the client
 * control on window load. GenerateInit writes the view's Init output ahead of its Render markup.
 * Attribute arguments given as anonymous objects are converted to dictionaries and stored on the
 * view's html member before either path runs.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text;
using IxvoTran.Diagramming;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;

namespace IxvoTran.Diagramming.Mvc
{
    /// <summary>
    /// Enables using HTML helper methods for IxvoTran.net MVC controls.
    /// </summary>
    public static class TabbedDiagramViewExtensions
    {


        #region TabbedDiagramView

        /// <summary>
        /// Passing null attributes means Generate stores null in the view's html member.
        /// </summary>
        public static IHtmlContent TabbedDiagramView(this IHtmlHelper helper, string id,
                                                     DiagramDocument document)
        {
            return Generate(id, document, null);
        }

        public static IHtmlContent TabbedDiagramView(this IHtmlHelper helper, string id,
                                                     DiagramDocument document, IDictionary<string, object> htmlAttributes)
        {
            return Generate(id, document, htmlAttributes);
        }


        /// <summary>
        /// AnonymousObjectToHtmlAttributes turns underscores in property names into hyphens, so new
        /// { data_role = "x" } gives the key data-role.
        /// </summary>
        public static IHtmlContent TabbedDiagramView(this IHtmlHelper helper, string id,
                                                             DiagramDocument document, object htmlAttributes)
        {
            return Generate(id, document, HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
        }


        /// <summary>
        /// Initializes a new instance of the TabbedDiagramView class and sets the ControlLoadedScript property.
        /// </summary>
        public static IHtmlContent TabbedDiagramView(this IHtmlHelper helper, string id, DiagramDocument document,
                                                     string initFunction)
        {
            // The cast routes the call explicitly to the dictionary overload with five arguments
            // rather than the object one.
            return TabbedDiagramView(helper, id, document, initFunction, (IDictionary<string, object>)null);
        }

        /// <summary>
        /// Initializes a new instance of the TabbedDiagramView class and sets its htmlAttributes and ControlLoadedScript properties.
        /// </summary>
        public static IHtmlContent TabbedDiagramView(this IHtmlHelper helper, string id, DiagramDocument document, 
                                                     string initFunction, object htmlAttributes)
        {
            return TabbedDiagramView(helper, id, document, initFunction, HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
        }

        /// <summary>
        /// Initializes a new instance of the TabbedDiagramView class and sets its htmlAttributes and ControlLoadedScript properties.
        /// </summary>
        public static IHtmlContent TabbedDiagramView(this IHtmlHelper helper, string id, DiagramDocument document, 
                                                     string initFunction, IDictionary<string, object> htmlAttributes)
        {
            // This path goes to GenerateInit, so no window-load script from Generate is added.
            TabbedDiagramView view = new TabbedDiagramView(id, document);
            view.html = htmlAttributes;
            return GenerateInit(view, initFunction);
        }

        /// <summary>
        /// Renders an already instantiated TabbedDiagramView control.
        /// </summary>
        public static IHtmlContent TabbedDiagramView(this IHtmlHelper helper, TabbedDiagramView tabbedDiagramView)
        {
            // Passing null replaces any html dictionary already set on the given instance, because
            // Generate assigns it unconditionally.
            return Generate(tabbedDiagramView, null);
        }


        public static IHtmlContent TabbedDiagramView(this IHtmlHelper helper, TabbedDiagramView tabbedDiagramView,
                                                     IDictionary<string, object> htmlAttributes)
        {
            return Generate(tabbedDiagramView, htmlAttributes);
        }


        /// <summary>
        /// Renders an already instantiated TabbedDiagramView control with the specified htmlAttributes.
        /// </summary>
        public static IHtmlContent TabbedDiagramView(this IHtmlHelper helper, TabbedDiagramView tabbedDiagramView, object htmlAttributes)
        {
            return Generate(tabbedDiagramView, HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
        }


        /// <summary>
        /// Sets the ControlLoadedScript property of an already instantiated TabbedDiagramView control.
        /// </summary>
        public static IHtmlContent TabbedDiagramView(this IHtmlHelper helper, TabbedDiagramView tabbedDiagramView,
                                                     string initFunction)
        {
            return TabbedDiagramView(helper, tabbedDiagramView, initFunction, (IDictionary<string, object>)null);
        }

        /// <summary>
        /// Sets the htmlAttributes and ControlLoadedScript properties of an already instantiated TabbedDiagramView control.
        /// </summary>
        public static IHtmlContent TabbedDiagramView(this IHtmlHelper helper, TabbedDiagramView tabbedDiagramView,
                                                     string initFunction, object htmlAttributes)
        {
            return TabbedDiagramView(helper, tabbedDiagramView, initFunction, HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
        }

        /// <summary>
        /// Sets the htmlAttributes and ControlLoadedScript properties of an already instantiated TabbedDiagramView control.
        /// </summary>
        public static IHtmlContent TabbedDiagramView(this IHtmlHelper helper, TabbedDiagramView tabbedDiagramView,
                                                     string initFunction, IDictionary<string, object> htmlAttributes)
        {
            // This assignment overwrites attributes the instance already held, even when
            // htmlAttributes is null.
            tabbedDiagramView.html = htmlAttributes;
            return GenerateInit(tabbedDiagramView, initFunction);
        }

        #endregion

        #region private methods

        private static IHtmlContent Generate(string id, DiagramDocument document, IDictionary<string, object> htmlAttributes)
        {
            TabbedDiagramView view = new TabbedDiagramView(id, document);
            return Generate(view, htmlAttributes);
        }

        private static IHtmlContent Generate(TabbedDiagramView view, IDictionary<string, object> htmlAttributes)
        {
            view.html = htmlAttributes;
            return Generate(view);

        }


        /// <summary>
        /// Init output is placed before the Render markup, the reverse of Generate, where Render
        /// comes first and the script follows.
        /// </summary>
        private static IHtmlContent GenerateInit(TabbedDiagramView view, string initFunction)
        {
            var sb = new StringBuilder();
            sb.Append(view.Init(initFunction));
            sb.Append(view.Render());
            return new HtmlString(sb.ToString());
        }
        #endregion

        #region public method

        /// <summary>
        /// Generates the HTML markup for the TabbedDiagramView control.
        /// </summary>
        public static IHtmlContent Generate(TabbedDiagramView view)
        {
            var sb = new StringBuilder();
            sb.Append(view.Render());
            if (view.AddScriptReferences)
            {
                // Script links go after the control markup but before the inline script that calls
                // the client library.
                sb.Append(view.GetScriptLinks());
            }
            sb.Append("<script type=\"text/javascript\">");
            // Waiting for window load means the markup above and any referenced scripts are loaded
            // before create runs.
            sb.Append("window.addEventListener('load', function(){");
            // A throwaway canvas tests for 2D context support; without it the whole block is
            // skipped and no client control is created.
            sb.Append("var c = document.createElement('canvas');");
            sb.Append("if (c.getContext && c.getContext('2d')) {");
            sb.Append("IxvoTran.Diagramming.DiagramItem.useStyles = true;");
            // The element is looked up by view.Id; with no matching element, getElementById
            // returns null and create receives null.
            sb.Append(string.Format("var tabbedDiagramView = IxvoTran.Diagramming.Controls.TabbedDiagramView.create(document.getElementById('{0}'));", view.Id));
            // The active flag is fixed at render time into req as a constant function, so the
            // client always gets the same true or false.
            if (view.active)
            {
                sb.Append("tabbedDiagramView.req = function () { return true; };");
            }
            else
            {
                sb.Append("tabbedDiagramView.req = function () { return false; };");
            }
            // The field name is the id plus "_PostData", for example id "tdv" gives
            // "tdv_PostData".
            sb.Append(string.Format("tabbedDiagramView.registerForSubmit('{0}');", view.Id + "_PostData")); // submit support
            // Client state is read from the element's data-json attribute; the closing braces end
            // the canvas check and the load handler.
            sb.Append("tabbedDiagramView.fromJson(tabbedDiagramView.element.getAttribute('data-json'));}} );");
            sb.Append("</script>");
            return new HtmlString(sb.ToString());
        }
        #endregion
    }
}
