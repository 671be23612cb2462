/*
 * Adds Razor HtmlHelper overloads that render an Overview control. Overloads taking an id and
 * diagram view id build a new Overview, while those taking an existing instance reuse it. Both
 * kinds assign the given attributes to HtmlAttributes, replacing any set before, null included.
 * Calls without an init function end in Generate, which outputs the markup and a script that
 * creates the client control on window load. Calls with one go through RenderInit, which outputs a
 * named init function the page must call itself.
 */
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Mvc.Rendering;
using IxvoTran.Diagramming.Mvc.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text;
using System.Web;


namespace IxvoTran.Diagramming.Mvc
{
   public static class OverviewExtensions
   {
      /// <summary>
      /// Renders Overview tag. 
      /// </summary>
      public static IHtmlContent Overview(
         this IHtmlHelper helper, string id, string diagramViewId)
      {
         return Render(id, diagramViewId, null);
      }

      /// <summary>
      /// Renders Overview tag. 
      /// </summary>
      public static IHtmlContent Overview(
         this IHtmlHelper helper, string id, string diagramViewId, object htmlAttributes)
      {
         // An anonymous object such as new { style = "border:1px solid gray" } becomes a
         // dictionary, with underscores in property names turned into hyphens.
         IDictionary<string, object> attributes =
            HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes);

         return Render(id, diagramViewId, attributes);
      }

      /// <summary>
      /// Renders Overview tag. 
      /// </summary>
      public static IHtmlContent Overview(
         this IHtmlHelper helper, string id, string diagramViewId, IDictionary<string, object> htmlAttributes)
      {
         return Render(id, diagramViewId, htmlAttributes);
      }

      /// <summary>
      /// Renders Overview tag. 
      /// </summary>
      public static IHtmlContent Overview(
         this IHtmlHelper helper, Overview view)
      {
          return Render(view, null);
      }

      /// <summary>
      /// Renders Overview tag. 
      /// </summary>
      public static IHtmlContent Overview(
         this IHtmlHelper helper, Overview view, object htmlAttributes)
      {
          IDictionary<string, object> attributes =
             HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes);

          return Render(view, attributes);
      }

      /// <summary>
      /// Renders Overview tag. 
      /// </summary>
      public static IHtmlContent Overview(
         this IHtmlHelper helper, Overview view, IDictionary<string, object> htmlAttributes)
      {
         return Render(view, htmlAttributes);
      }

      /// <summary>
      /// Renders Overview tag and initializes it. 
      /// </summary>
      public static IHtmlContent Overview(
         this IHtmlHelper helper, string id, string diagramViewId, string initFunction)
      {
          // With three string arguments, C# picks this overload over the one taking object
          // htmlAttributes, so the third string is always treated as an init function name.
          Overview view = new Overview(id, diagramViewId);
          return RenderInit(view, initFunction);
      }

      /// <summary>
      /// Renders Overview tag and initializes it. 
      /// </summary>
      public static IHtmlContent Overview(
         this IHtmlHelper helper, string id, string diagramViewId, string initFunction, object htmlAttributes)
      {
          Overview view = new Overview(id, diagramViewId);
          view.HtmlAttributes = HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes);

          return RenderInit(view, initFunction);
      }

      /// <summary>
      /// Renders Overview tag and initializes it. 
      /// </summary>
      public static IHtmlContent Overview(
         this IHtmlHelper helper, string id, string diagramViewId, string initFunction, IDictionary<string, object> htmlAttributes)
      {
          Overview view = new Overview(id, diagramViewId);
          view.HtmlAttributes = htmlAttributes;

          return RenderInit(view, initFunction);
      }

      /// <summary>
      /// Renders Overview tag and initializes it. 
      /// </summary>
      public static IHtmlContent Overview(
         this IHtmlHelper helper, Overview view, string initFunction)
      {
          // A string second argument selects this overload over the one taking object
          // htmlAttributes.
          return RenderInit(view, initFunction);
      }

      /// <summary>
      /// Renders Overview tag and initializes it. 
      /// </summary>
      public static IHtmlContent Overview(
         this IHtmlHelper helper, Overview view, string initFunction, object htmlAttributes)
      {
          // Replaces any attributes already set on the view.
          view.HtmlAttributes = HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes);

          return RenderInit(view, initFunction);
      }

      /// <summary>
      /// Renders Overview tag and initializes it. 
      /// </summary>
      public static IHtmlContent Overview(
         this IHtmlHelper helper, Overview view, string initFunction, IDictionary<string, object> htmlAttributes)
      {
          view.HtmlAttributes = htmlAttributes;

          return RenderInit(view, initFunction);
      }

      private static IHtmlContent Render(string id, string diagramViewId, IDictionary<string, object> htmlAttributes)
      {
          Overview overview = new Overview(id, diagramViewId);
          overview.HtmlAttributes = htmlAttributes;

          return Generate(overview);
      }

      /// <summary>
      /// Assigns the attributes even when null, so the single-argument view overload clears
      /// attributes the caller set on the view.
      /// </summary>
      private static IHtmlContent Render(Overview view, IDictionary<string, object> htmlAttributes)
      {
          view.HtmlAttributes = htmlAttributes;

          return OverviewExtensions.Generate(view);
      }

      /// <summary>
      /// Puts Init's function before the markup; nothing calls it here, so the page must invoke it
      /// by name once the canvas exists.
      /// </summary>
      private static IHtmlContent RenderInit(Overview view, string initFunction)
      {
          StringBuilder sb = new StringBuilder();
          sb.Append(view.Init(initFunction));
          sb.Append(view.Render());

          return new HtmlString(sb.ToString());
      }

      /// <summary>
      /// Emits the markup, then the optional library reference, then an inline script that runs on
      /// window load, by which time the canvas and any referenced script are loaded. It runs the
      /// same create, register and fromJson sequence as Init, but without a named function.
      /// </summary>
      public static IHtmlContent Generate(Overview view)
      {
          StringBuilder sb = new StringBuilder();
          sb.Append(view.Render());

          if (view.AddScriptReferences)
             sb.Append(view.RenderScriptReferences());

          sb.Append("<script type=\"text/javascript\">");
          sb.Append("window.addEventListener('load', function(){");
          sb.Append(String.Format("var overview = IxvoTran.Diagramming.Overview.create(document.getElementById('{0}'));", view.Id));
          sb.Append(String.Format("overview.registerForSubmit('{0}');", view.Id + "_PostData"));
          sb.Append("overview.fromJson(overview.element.getAttribute('data-json')); });");
          sb.Append("</script>");

          return new HtmlString(sb.ToString());
      }

   }
}
