/*
 * Offers the same HtmlHelper overload set for the Palette control that OverviewExtensions gives
 * Overview, without a diagram view id. Overloads either build a new Palette from an id or reuse a
 * given one, and assign the attributes to AdditionalAttributes, replacing earlier ones. Generate
 * writes Palette.Render's markup, optional library references from IncludeJsLibs, and a
 * window-load script that creates the client palette. RenderInit instead puts Palette.Init's
 * output ahead of the markup for the page to run. PaletteTagHelper calls Generate directly.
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
   public static class PaletteExtensions
   {
      /// <summary>
      /// Renders Palette tag. 
      /// </summary>
      public static IHtmlContent Palette(
         this IHtmlHelper helper, string id)
      {
         return Render(id);
      }

      /// <summary>
      /// Renders Palette tag. 
      /// </summary>
      public static IHtmlContent Palette(
         this IHtmlHelper helper, string id, object htmlAttributes)
      {
         IDictionary<string, object> attributes =
            HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes);

         return Render(id, attributes);
      }

      /// <summary>
      /// Renders Palette tag. 
      /// </summary>
      public static IHtmlContent Palette(
         this IHtmlHelper helper, string id, IDictionary<string, object> htmlAttributes)
      {
         return Render(id, htmlAttributes);
      }

      /// <summary>
      /// Renders Palette tag. 
      /// </summary>
      public static IHtmlContent Palette(
         this IHtmlHelper helper, Palette view)
      {
          return Render(view, null);
      }

      /// <summary>
      /// Renders Palette tag. 
      /// </summary>
      public static IHtmlContent Palette(
         this IHtmlHelper helper, Palette view, object htmlAttributes)
      {
          IDictionary<string, object> attributes =
             HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes);

          return Render(view, attributes);
      }

      /// <summary>
      /// Renders Palette tag. 
      /// </summary>
      public static IHtmlContent Palette(
         this IHtmlHelper helper, Palette view, IDictionary<string, object> htmlAttributes)
      {
         return Render(view, htmlAttributes);
      }

      /// <summary>
      /// Renders Palette tag and initializes it. 
      /// </summary>
      public static IHtmlContent Palette(
         this IHtmlHelper helper, string id, string initFunction)
      {
          // Two string arguments select this overload rather than the one taking object
          // htmlAttributes, so the second string is taken as an init function name.
          Palette view = new Palette(id);
          return RenderInit(view, initFunction);
      }

      /// <summary>
      /// Renders Palette tag and initializes it. 
      /// </summary>
      public static IHtmlContent Palette(
         this IHtmlHelper helper, string id, string initFunction, object htmlAttributes)
      {
          Palette view = new Palette(id);
          view.AdditionalAttributes = HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes);

          return RenderInit(view, initFunction);
      }

      /// <summary>
      /// Renders Palette tag and initializes it. 
      /// </summary>
      public static IHtmlContent Palette(
         this IHtmlHelper helper, string id, string initFunction, IDictionary<string, object> htmlAttributes)
      {
          Palette view = new Palette(id);
          view.AdditionalAttributes = htmlAttributes;

          return RenderInit(view, initFunction);
      }

      /// <summary>
      /// Renders Palette tag and initializes it. 
      /// </summary>
      public static IHtmlContent Palette(
         this IHtmlHelper helper, Palette view, string initFunction)
      {
          // A string second argument selects this overload over the one taking object
          // htmlAttributes.
          return RenderInit(view, initFunction);
      }

      /// <summary>
      /// Renders Palette tag and initializes it. 
      /// </summary>
      public static IHtmlContent Palette(
         this IHtmlHelper helper, Palette view, string initFunction, object htmlAttributes)
      {
          // Replaces any attributes already set on the view.
          view.AdditionalAttributes = HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes);

          return RenderInit(view, initFunction);
      }

      /// <summary>
      /// Renders Palette tag and initializes it. 
      /// </summary>
      public static IHtmlContent Palette(
         this IHtmlHelper helper, Palette view, string initFunction, IDictionary<string, object> htmlAttributes)
      {
          view.AdditionalAttributes = htmlAttributes;

          return RenderInit(view, initFunction);
      }

      private static IHtmlContent Render(string id)
      {
         return Render(id, null);
      }

      private static IHtmlContent Render(string id, IDictionary<string, object> htmlAttributes)
      {
         // The object initializer assigns AdditionalAttributes right after construction, null
         // included.
         return Generate(new Palette(id){AdditionalAttributes = htmlAttributes});
      }

      private static IHtmlContent Render(Palette view, IDictionary<string, object> htmlAttributes)
      {
         // Assigns even when null, so the single-argument view overload clears attributes already
         // on the view.
         view.AdditionalAttributes = htmlAttributes;

         return PaletteExtensions.Generate(view);
      }

      private static IHtmlContent RenderInit(Palette view, string initFunction)
      {
         // Palette.Init's output comes before the markup and is not called here, so the page must
         // invoke the named function after the element exists.
         StringBuilder sb = new StringBuilder();
         sb.Append(view.Init(initFunction));
         sb.Append(view.Render());

         return new HtmlString(sb.ToString());
      }

      public static IHtmlContent Generate(Palette view)
      {
         StringBuilder sb = new StringBuilder();
         sb.Append(view.Render());

         // When enabled, the library references sit after the markup but before the inline script.
         if (view.AddScriptReferences)
            sb.Append(view.IncludeJsLibs());

         sb.Append("<script type=\"text/javascript\">");

         sb.Append("window.addEventListener('load', function(){");
         // The script finds the palette element by view.Id at window load.
         sb.Append(String.Format("var element = document.getElementById('{0}');", view.Id));
         // The element's inline width and height are read before create and written back after it,
         // so the rendered sizes survive whatever create does to the element. style.width reads
         // only inline styles, so a size set only in a stylesheet gives an empty string here.
         sb.Append(String.Format("var w = element.style.width; var h = element.style.height;"));

         sb.Append(String.Format("var palette = IxvoTran.Diagramming.Controls.Palette.create(element);"));
         sb.Append(String.Format("palette.element.style.width = w;palette.element.style.height = h;"));
         // Registers the "{Id}_PostData" field name, the same convention Overview uses, then loads
         // settings from the element's data-json.
         sb.Append(String.Format("palette.registerForSubmit('{0}');", view.Id + "_PostData"));
         sb.Append("palette.fromJson(palette.element.getAttribute('data-json')); });");
         sb.Append("</script>");

         return new HtmlString(sb.ToString());
      }
   }
}
