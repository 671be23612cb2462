/*
 * Razor tag helper that renders a palette through PaletteExtensions.Generate. It takes the Palette
 * from the Component attribute or builds one from Id, and applies an optional style override.
 */
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Razor.TagHelpers;
using IxvoTran.Diagramming.Mvc.Controls;
using System;
using System.Collections.Generic;
using System.Web;


namespace IxvoTran.Diagramming.Mvc
{
   /// <summary>
   /// Renders &lt;ixvotran-palette&gt; as the palette markup and script. Setting TagName to empty
   /// drops the wrapper element.
   /// </summary>
   [HtmlTargetElement("ixvotran-palette")]
   public class PaletteTagHelper : TagHelper
   {
      private string id;
      private string style;
      private Palette component;

      public override void Process(TagHelperContext context, TagHelperOutput output)
      {
         // Id is ignored when Component is given.
         Palette overview = (this.Component == null) ? new Palette(this.Id) : this.Component;

         if (!String.IsNullOrEmpty(this.Style)){
            // The attributes are copied before style is set, so the dictionary the Palette held
            // before is not changed, although the Palette now holds the copy. Style replaces any
            // existing style entry.
            overview.AdditionalAttributes = overview.AdditionalAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(overview.AdditionalAttributes);
            overview.AdditionalAttributes["style"] = this.Style;
         }

         // Generate's output already contains the element and script, so the output is that
         // content alone.
         output.TagName = "";
         output.Content.SetHtmlContent(PaletteExtensions.Generate(overview));
      }

      public string Id
      {
         get { return id; }
         set { id = value; }
      }
      public Palette Component
      {
         get { return component; }
         set { component = value; }
      }
      public string Style
      {
         get { return style; }
         set { style = value; }
      }
   }
}
