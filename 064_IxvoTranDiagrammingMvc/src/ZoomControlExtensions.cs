using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace IxvoTran.Diagramming.Mvc
{
  /// <summary>
  /// Overloads without initFunction go through Generate and start the control on window load.
  /// Overloads with initFunction emit Init output and leave starting the control to the page. The
  /// helper argument is never used.
  /// </summary>
  public static class ZoomControlExtensions
  {
    /// <summary>
    /// Generates a ZoomControl client element
    /// </summary>
    /// <param name="helper">HtmlHelper to provide Context</param>
    /// <param name="id">The id of the element</param>
    /// <param name="diagramViewId">The id of the diagram view</param>
    /// <returns>IHtmlString to the client site</returns>
    public static IHtmlContent ZoomControl(this IHtmlHelper helper, string id, string diagramViewId)
    {
      return ZoomControlHelper(id, diagramViewId, null);
    }

    /// <summary>
    /// Generates a ZoomControl client element
    /// </summary>
    /// <param name="helper">HtmlHelper to provide Context</param>
    /// <param name="id">The id of the element</param>
    /// <param name="diagramViewId">The id of the diagram view</param>
    /// <param name="htmlAttributes">HTML Attributes</param>
    /// <returns>IHtmlString to the client site</returns>
    public static IHtmlContent ZoomControl(this IHtmlHelper helper, string id, string diagramViewId,
      object htmlAttributes)
    {
      // Properties of the anonymous object become attribute names, with underscores turned into
      // hyphens. For example, data_role renders as data-role.
      return ZoomControlHelper(id, diagramViewId, HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
    }

    /// <summary>
    /// Generates a ZoomControl client element
    /// </summary>
    /// <param name="helper">HtmlHelper to provide Context</param>
    /// <param name="id">The id of the element</param>
    /// <param name="diagramViewId">The id of the diagram view</param>
    /// <param name="htmlAttributes">HTML Attributes</param>
    /// <returns>IHtmlString to the client site</returns>
    public static IHtmlContent ZoomControl(this IHtmlHelper helper, string id, string diagramViewId,
      IDictionary<string, object> htmlAttributes)
    {
      return ZoomControlHelper(id, diagramViewId, htmlAttributes);
    }

    /// <summary>
    /// Generates a ZoomControl client element
    /// </summary>
    /// <param name="helper">HtmlHelper to provide Context</param>
    /// <param name="control">ZoomControl instance to generate</param>
    /// <returns>IHtmlString to the client site</returns>
    public static IHtmlContent ZoomControl(this IHtmlHelper helper, IxvoTran.Diagramming.Mvc.ZoomControl control)
    {
        // The cast selects the dictionary overload. A bare null would match both private helpers
        // and would not compile.
        return ZoomControlHelper(control, (IDictionary<string, object>)null);
    }

    /// <summary>
    /// Generates a ZoomControl client element
    /// </summary>
    /// <param name="helper">HtmlHelper to provide Context</param>
    /// <param name="control">ZoomControl instance to generate</param>
    /// <param name="htmlAttributes">HTML Attributes</param>
    /// <returns>IHtmlString to the client site</returns>
    public static IHtmlContent ZoomControl(this IHtmlHelper helper, IxvoTran.Diagramming.Mvc.ZoomControl control, object htmlAttributes)
    {
      return ZoomControlHelper(control, HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
    }

    /// <summary>
    /// Generates a ZoomControl client element
    /// </summary>
    /// <param name="helper">HtmlHelper to provide Context</param>
    /// <param name="control">ZoomControl instance to generate</param>
    /// <param name="htmlAttributes">HTML Attributes</param>
    /// <returns>IHtmlString to the client site</returns>
    public static IHtmlContent ZoomControl(this IHtmlHelper helper, IxvoTran.Diagramming.Mvc.ZoomControl control,
      IDictionary<string, object> htmlAttributes)
    {
      return ZoomControlHelper(control, htmlAttributes);
    }

    /// <summary>
    /// Generates a ZoomControl client element
    /// </summary>
    /// <param name="helper">HtmlHelper to provide Context</param>
    /// <param name="id">The id of the element</param>
    /// <param name="diagramViewId">The id of the diagram view</param>
    /// <param name="initFunction">Initialization function</param>
    /// <returns>IHtmlString to the client site</returns>
    public static IHtmlContent ZoomControl(this IHtmlHelper helper, string id, string diagramViewId,
      string initFunction)
    {
        ZoomControl control = new ZoomControl(id, diagramViewId);
        return ZoomControlHelper(control, initFunction);
    }

    /// <summary>
    /// Generates a ZoomControl client element
    /// </summary>
    /// <param name="helper">HtmlHelper to provide Context</param>
    /// <param name="id">The id of the element</param>
    /// <param name="diagramViewId">The id of the diagram view</param>
    /// <param name="initFunction">Initialization function</param>
    /// <param name="htmlAttributes">HTML Attributes</param>
    /// <returns>IHtmlString to the client site</returns>
    public static IHtmlContent ZoomControl(this IHtmlHelper helper, string id, string diagramViewId,
      string initFunction, object htmlAttributes)
    {
        var control = new ZoomControl(id, diagramViewId);        
        // Attributes are set on the new control before calling the helper, since the initFunction
        // path takes no attributes of its own.
        control.InputAttributes = HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes);
      return ZoomControlHelper(control, initFunction);
    }

    /// <summary>
    /// Generates a ZoomControl client element
    /// </summary>
    /// <param name="helper">HtmlHelper to provide Context</param>
    /// <param name="id">The id of the element</param>
    /// <param name="diagramViewId">The id of the diagram view</param>
    /// <param name="initFunction">Initialization function</param>
    /// <param name="htmlAttributes">HTML Attributes</param>
    /// <returns>IHtmlString to the client site</returns>
    public static IHtmlContent ZoomControl(this IHtmlHelper helper, string id, string diagramViewId,
      string initFunction, IDictionary<string, object> htmlAttributes)
    {
        var control = new ZoomControl(id, diagramViewId);
        control.InputAttributes = htmlAttributes;      
        return ZoomControlHelper(control, initFunction);
    }    

    /// <summary>
    /// Generates a ZoomControl client element
    /// </summary>
    /// <param name="helper">HtmlHelper to provide Context</param>
    /// <param name="control">ZoomControl instance to generate</param>
    /// <param name="initFunction">Initialization function</param>
    /// <returns>IHtmlString to the client site</returns>
    public static IHtmlContent ZoomControl(this IHtmlHelper helper, IxvoTran.Diagramming.Mvc.ZoomControl control,
      string initFunction)
    {
      return ZoomControlHelper(control, initFunction);
    }

    /// <summary>
    /// Generates a ZoomControl client element
    /// </summary>
    /// <param name="helper">HtmlHelper to provide Context</param>
    /// <param name="control">ZoomControl instance to generate</param>
    /// <param name="initFunction">Initialization function</param>
    /// <param name="htmlAttributes">HTML Attributes</param>
    /// <returns>IHtmlString to the client site</returns>
    public static IHtmlContent ZoomControl(this IHtmlHelper helper, IxvoTran.Diagramming.Mvc.ZoomControl control,
      string initFunction, object htmlAttributes)
    {
        // This overwrites the attributes of the caller's control instance. They persist if the
        // same instance is rendered again.
        control.InputAttributes = HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes);
      return ZoomControlHelper(control, initFunction);
    }

    /// <summary>
    /// Generates a ZoomControl client element
    /// </summary>
    /// <param name="helper">HtmlHelper to provide Context</param>
    /// <param name="control">ZoomControl instance to generate</param>
    /// <param name="initFunction">Initialization function</param>
    /// <param name="htmlAttributes">HTML Attributes</param>
    /// <returns>IHtmlString to the client site</returns>
    public static IHtmlContent ZoomControl(this IHtmlHelper helper, IxvoTran.Diagramming.Mvc.ZoomControl control,
      string initFunction, IDictionary<string, object> htmlAttributes)
    {
        control.InputAttributes = htmlAttributes;
      return ZoomControlHelper(control, initFunction);
    }  

    private static IHtmlContent ZoomControlHelper(string id, string diagramViewId,
      IDictionary<string, object> htmlAttributes)
    {
        var control = new ZoomControl(id, diagramViewId);
        control.InputAttributes = htmlAttributes;         
        return Generate(control);
    }

    /// <summary>
    /// Replaces any attributes already on the control, including with null from the overload that
    /// takes no attributes.
    /// </summary>
    private static IHtmlContent ZoomControlHelper(ZoomControl control, IDictionary<string, object> htmlAttributes)
    {        
        control.InputAttributes = htmlAttributes;  
        return Generate(control);
    }

    private static IHtmlContent ZoomControlHelper(ZoomControl control, string initFunction)
    {      
      // Init output comes before the element, and no load handler is added. The init function must
      // run after both exist.
      StringBuilder sb = new StringBuilder();
      sb.Append(control.Init(initFunction));
      sb.Append(control.Render());
      return new HtmlString(sb.ToString());
    }

    /// <summary>
    /// Generates the HTML for the given <paramref name="control" /> instance.
    /// </summary>
    /// <param name="control"><see cref="ZoomControl" /> instance</param>
    /// <returns>An HTML string representing the <paramref name="control" />.</returns>
    public static IHtmlContent Generate(ZoomControl control)
    {
        // Element markup comes first so that getElementById finds it when the load handler runs.
        StringBuilder sb = new StringBuilder();      
      sb.Append(control.Render());
      // References come before the inline script. Deferring to the load event also lets them
      // finish loading before create is called.
      if (control.AddScriptReferences)
        sb.Append(control.GetScriptReferences());
      sb.Append("<script type=\"text/javascript\">");      
      sb.Append("window.addEventListener('load', function(){");
      sb.Append(String.Format("var control = IxvoTran.Controls.ZoomControl.create(document.getElementById('{0}'));", control.Id));
      // Uses the same "_PostData" naming as the diagram view. For id "zoom", the field is
      // "zoom_PostData".
      sb.Append(String.Format("control.registerForSubmit('{0}');", control.Id + "_PostData"));
      // The canvas is sized to its parent's bounds before init, so the parent must already have a
      // laid-out size at load time.
      sb.Append("var bounds = IxvoTran.Controls.DomUtils.getBounds(control.element.parentNode);");
      sb.Append("control.element.width = bounds.width;");
      sb.Append("control.element.height = bounds.height;");
      sb.Append("control.init();");
      // State is applied last, after init, from the element's data-json attribute.
      sb.Append("control.fromJson(control.element.getAttribute('data-json'));");
      sb.Append("});");
      sb.Append("</script>");
        return new HtmlString(sb.ToString());
    }
  }
}
