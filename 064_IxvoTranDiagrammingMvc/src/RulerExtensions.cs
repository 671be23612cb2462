using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text;
using IxvoTran.Diagramming;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Http;
using System.Web;
using static Microsoft.AspNetCore.Mvc.Rendering.CheckBoxHiddenInputRenderMode;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using System.IO;
using IxvoTran.Json;
using Path = System.IO.Path;

namespace IxvoTran.Diagramming.Mvc
{    
    /// <summary>
    /// Enables using HTML helper methods for Ruler 
    /// </summary>
    public static class RulerExtensions
    {

        public static IHtmlContent Ruler(this IHtmlHelper helper, string id,
                                         string diagramViewId)
        {
            return Generate(id, diagramViewId, null);
        }

        public static IHtmlContent Ruler(this IHtmlHelper helper, string id,
                                         string diagramViewId, object htmlAttributes)
        {

            return Generate(id, diagramViewId, HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
        }

        public static IHtmlContent Ruler(this IHtmlHelper helper, string id,
                                         string diagramViewId, IDictionary<string, object> htmlAttributes)
        {
            return Generate(id, diagramViewId, htmlAttributes);
        }

        /// <summary>
        /// Initializes a new instance of the Ruler class if it has been declared before.
        /// </summary>
        public static IHtmlContent Ruler(this IHtmlHelper helper, Ruler view)
        {
            return Generate(view, null);
        }
        

        public static IHtmlContent Ruler(this IHtmlHelper helper, Ruler view, object htmlAttributes)
        {
            return Generate(view, HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
        }

        public static IHtmlContent Ruler(this IHtmlHelper helper, Ruler view, 
                                         IDictionary<string, object> htmlAttributes)
        {
            return Generate(view, htmlAttributes);
        }

        /// <summary>
        /// Initializes a new instance of the Ruler class and sets the ControlLoadedScript property.
        /// </summary>
        public static IHtmlContent Ruler(this IHtmlHelper helper, string id, string diagramViewId,
                                              string initFunction)
        {
            Ruler view = new Ruler(id, diagramViewId);
            return GenerateInit(view, initFunction);
        }

        /// <summary>
        /// Initializes a new instance of the Ruler class and sets its htmlAttributes and ControlLoadedScript properties.
        /// </summary>
        public static IHtmlContent Ruler(this IHtmlHelper helper, string id, string diagramViewId,
                                              string initFunction, object htmlAttributes)
        {
            Ruler view = new Ruler(id, diagramViewId);
            view.htmlAttributes = HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes);
            return GenerateInit(view, initFunction);
        }

        /// <summary>
        /// Initializes a new instance of the Ruler class and sets its htmlAttributes and ControlLoadedScript properties.
        /// </summary>
        public static IHtmlContent Ruler(this IHtmlHelper helper, string id, string diagramViewId, string initFunction,
                                              IDictionary<string, object> htmlAttributes)
        {
            Ruler view = new Ruler(id, diagramViewId);
            view.htmlAttributes = htmlAttributes;
            return GenerateInit(view, initFunction);
        }

        /// <summary>
        /// Sets the ControlLoadedScript property of an already instantiated Ruler control.
        /// </summary>
        public static IHtmlContent Ruler(this IHtmlHelper helper, Ruler view, string initFunction)
        {
            return GenerateInit(view, initFunction);
        }

        /// <summary>
        /// Sets the ControlLoadedScript property of an already instantiated Ruler control 
        /// and the htmlAttributes of the control.
        /// </summary>
        public static IHtmlContent Ruler(this IHtmlHelper helper, Ruler view, string initFunction, object htmlAttributes)
        {
            view.htmlAttributes = HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes);
            return GenerateInit(view, initFunction);
        }

        /// <summary>
        /// Sets the ControlLoadedScript property of an already instantiated Ruler control
        /// and the htmlAttributes of the control.
        /// </summary>
        public static IHtmlContent Ruler(this IHtmlHelper helper, Ruler view, string initFunction,
                                              IDictionary<string, object> htmlAttributes)
        {
            view.htmlAttributes = htmlAttributes;
            return GenerateInit(view, initFunction);
        }

        #region private methods

        private static IHtmlContent Generate(string id, string diagramViewId, IDictionary<string, object> htmlAttributes)
        {
            Ruler view = new Ruler(id, diagramViewId);
            view.htmlAttributes = htmlAttributes;
            return Generate(view);
        }

        /// <summary>
        /// htmlAttributes is assigned even when null, which replaces any attributes already set on
        /// the view. Render treats null as no extra attributes.
        /// </summary>
        private static IHtmlContent Generate(Ruler view, IDictionary<string,object> htmlAttributes)
        {
            view.htmlAttributes = htmlAttributes;
            return Generate(view);

        }

        /// <summary>
        /// Init's script comes before the Render markup. It only defines the named function and
        /// never calls it, so the caller must invoke it after the element exists. Init also emits
        /// the script reference when AddScriptReferences is set.
        /// </summary>
        private static IHtmlContent GenerateInit(Ruler view, string initFunction)
        {
            var sb = new StringBuilder();
            sb.Append(view.Init(initFunction));
            sb.Append(view.Render());
            return new HtmlString(sb.ToString());
        }

        #endregion

        #region public method

        /// <summary>
        /// Generates the HTML markup for the Ruler control.
        /// </summary>
        public static IHtmlContent Generate(Ruler view)
        {
            var sb = new StringBuilder();
            sb.Append(view.Render());
            // The library reference comes before the inline script. The create call still waits
            // for window load, so the library is available by the time it runs.
            if (view.AddScriptReferences)
            {
                sb.Append(view.RenderScriptReference());
            }
            sb.Append("<script type=\"text/javascript\">");
            sb.Append("window.addEventListener('load', function(){");
            // This id must match the div id written by Render, or getElementById returns null.
            sb.Append(string.Format("var Ruler = IxvoTran.Diagramming.Ruler.create(document.getElementById('{0}'));", view.Id));
            // The "_PostData" name must match the hidden input written by Render and the form key
            // that Ruler.FromRequest reads back.
            sb.Append(string.Format("Ruler.registerForSubmit('{0}');", view.Id + "_PostData"));
            // data-json holds SaveToJson output, HTML-attribute-encoded in Render. getAttribute
            // returns the decoded JSON text.
            sb.Append("Ruler.fromJson(Ruler.element.getAttribute('data-json')); });");
            sb.Append("</script>");
            return new HtmlString(sb.ToString());
        }

        #endregion
    }
}
