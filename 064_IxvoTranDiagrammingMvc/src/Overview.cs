/*
 * Builds the server-side model of a diagram overview control, turns it into HTML and JavaScript
 * for a page, and rebuilds it from posted form data. Settings live in private fields, exposed
 * through properties and chainable Set methods. ToJson serializes them, and Render embeds that
 * JSON in a canvas's data-json attribute next to a hidden input named from the id plus
 * "_PostData". Init, or the helper classes, emit script that creates the client object on that
 * canvas and registers that field. On postback, FromRequest reads the same field, and
 * LoadSettingsFromJson copies any keys present back onto a new instance. Width and height are not
 * in the JSON; they only shape the default inline style.
 */
using IxvoTran.Json;
using System;
using System.Text;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Http;
using System.Web;
using System.Globalization;
using Microsoft.Maui.Graphics;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace IxvoTran.Diagramming.Mvc
{
   public class Overview
   {
      /// <summary>
      /// Extra attributes for the wrapper div, set by the HtmlHelper extensions; while null,
      /// RenderAttributes creates an empty dictionary and stores it here.
      /// </summary>
      private IDictionary<string, object> htmlAttributes;
      private string id;
      private string diagramViewId;
      /// <summary>
      /// Pixel sizes used only for the default inline style in RenderAttributes; no property sets
      /// them, so a caller changes the size by putting a width or height in the style attribute.
      /// </summary>
      private int width = 160;
      private int height = 160;
      private bool enabled = true;
      /// <summary>
      /// Not initialized, so it starts at the enum's zero value unless it is set or loaded from
      /// JSON.
      /// </summary>
      private ScaleMode scaleMode;
      private float scaleFactor = 30;
      private bool allowZoom = false;
      private float autoScrollAmount = 0;
      private float minVisibleFontSize = 0;
      private Color backColor = Colors.Silver;
      private Color dimColor = Color.FromRgba(100, 100, 120, 80);
      /// <summary>
      /// Script path that RenderScriptReferences writes when AddScriptReferences is true.
      /// </summary>
      private string clientScriptLocation = "/js/IxvoTran.Diagramming.js";
      private bool addScriptReferences = false;
      /// <summary>
      /// Sent to the client by ToJson under "controlLoadedScript"; set here through the
      /// ControlLoadedScript method.
      /// </summary>
      internal string controlLoadedScript = "";


      public Overview()
         : this(null, null)
      {
      }

      public Overview(string id)
         : this(id, null)
      {
      }


      /// <summary>
      /// Both other constructors chain here with null for what they omit; a null id gives empty id
      /// strings in the markup and script, because String.Format renders null as empty and null +
      /// "_PostData" is just "_PostData".
      /// </summary>
      public Overview(string id, string diagramViewId)
      {
         this.id = id;
         this.diagramViewId = diagramViewId;
         this.width = 160;
         this.height = 160;
         this.dimColor = Color.FromRgba(100, 100, 120, 80);
         this.backColor = Colors.Silver;
      }

      /// <summary>
      /// Retrieves Overview from server request. 
      /// </summary>
      public static Overview FromRequest(string id, HttpRequest request)
      {
         // Matches the name of the hidden input that Render writes and the field name passed to
         // registerForSubmit in the generated script.
         string postData = id + "_PostData";

         // request.Form is read only after HasFormContentType is true. If the field is missing or
         // empty, the result is a default instance with only the id set, and its diagram view id
         // stays null.
         if (request.HasFormContentType && !String.IsNullOrEmpty((string)request.Form[postData]))
            return FromJson(id, (string)request.Form[postData]);
         else
            return new Overview(id);
      }

      /// <summary>
      /// Builds the wrapper div's attributes as ' name="value"' pairs. If no style entry exists, an
      /// empty one is added to the stored dictionary, so the div always gets a width and height.
      /// </summary>
      private string RenderAttributes()
      {
         StringBuilder writer = new StringBuilder();

         if (htmlAttributes == null)
         {
            htmlAttributes = new Dictionary<string, object>();
         }

         if (!htmlAttributes.ContainsKey("style"))
         {
            htmlAttributes.Add("style", "");
         }

         if (htmlAttributes != null)
         {
            foreach (KeyValuePair<string, object> item in htmlAttributes)
            {
               string name = item.Key;
               string value = Convert.ToString(item.Value, CultureInfo.InvariantCulture);

               // Default sizes are appended only when the text "width" or "height" appears nowhere
               // in the style, so "max-width" alone also suppresses the default. Example:
               // "color:red" becomes "color:red;width:160px;;height:160px;", then after the ";;"
               // pass "color:red;width:160px;height:160px;". An empty style ends as
               // ";width:160px;height:160px;".
               if (String.Equals(name, "style"))
               {
                  // apply default styles
                  if (value.IndexOf("width") == -1)
                     value = value + String.Format(";width:{0}px;", width.ToString());
                  if (value.IndexOf("height") == -1)
                     value = value + String.Format(";height:{0}px;", height.ToString());

                  // normalize semicolons
                  value = value.Replace(";;", ";");
               }

               // Empty values are dropped, and an "id" entry is never written, so the div carries
               // no id; the control id goes on the canvas in Render. Values are HTML-attribute
               // encoded, and names are written as given.
               if (!String.IsNullOrEmpty(value))
               {
                  if (!String.Equals(name, "id"))
                  {
                     value = HttpUtility.HtmlAttributeEncode(value);

                     writer.Append(' ').Append(name).Append("=\"").Append(value).Append('"');
                  }
               }
            }
         }

         return writer.ToString();
      }

      /// <summary>
      /// Writes the hidden post-data input, then the wrapper div, then a canvas whose id is the
      /// control id and whose data-json holds the encoded ToJson output. It contains no script, so
      /// Init or OverviewExtensions.Generate must supply the client create call.
      /// </summary>
      public string Render()
      {
         StringBuilder sb = new StringBuilder();
         sb.Append(String.Format("<input type='hidden' id='{0}' name='{0}'>", id + "_PostData"));
         sb.Append(String.Format("<div {0}>", RenderAttributes()));
         sb.Append(String.Format("<canvas id='{0}' data-json='{1}'>", id, HttpUtility.HtmlAttributeEncode(ToJson())));
         sb.Append("</canvas></div>");

         return sb.ToString();
      }

      /// <summary>
      /// Only defines a global function with the given name; nothing runs until the page calls it.
      /// The function looks the canvas up by id at call time, so it must be called after the Render
      /// markup is in the document. The optional script reference is written ahead of the inline
      /// script.
      /// </summary>
      public string Init(string functionName)
      {
         StringBuilder sb = new StringBuilder();

         if (addScriptReferences)
            sb.Append(RenderScriptReferences());

         sb.Append("<script type=\"text/javascript\">");

         sb.Append(String.Format("function {0}() ", functionName));
         sb.Append("{");
         // Order: create the client control on the canvas, register the hidden field, then load
         // settings from the same data-json attribute that Render wrote.
         sb.Append(String.Format("var overview = IxvoTran.Diagramming.Overview.create(document.getElementById('{0}'));", this.id));
         sb.Append(String.Format("overview.registerForSubmit('{0}');", this.Id + "_PostData"));
         sb.Append("overview.fromJson(overview.element.getAttribute('data-json')); }");
         
         sb.Append("</script>");
         return sb.ToString();
      }

      internal string RenderScriptReferences()
      {
         StringBuilder sb = new StringBuilder();
         sb.Append(String.Format("<script src='{0}' type='text/javascript'></script>", ClientScriptLocation));

         return sb.ToString();
      }

      /// <summary>
      /// Sets control properties from a JSON string.
      /// </summary>
      public static Overview FromJson(string json)
      {
         Overview result = new Overview();
         result.LoadSettingsFromJson(json);

         return result;
      }

      /// <summary>
      /// Sets control properties from a JSON string.
      /// </summary>
      public static Overview FromJson(string id, string json)
      {
         Overview result = new Overview(id);
         result.LoadSettingsFromJson(json);

         return result;
      }

      /// <summary>
      /// Reads control properties from a JSON string.
      /// </summary>
      public void LoadFromJson(string json)
      {
         LoadSettingsFromJson(json);
      }

      /// <summary>
      /// Reads control properties from a JSON string.
      /// </summary>
      internal void LoadSettingsFromJson(string json)
      {
         // Null or empty input leaves every setting unchanged. Each key is optional and applied
         // only when GetValue finds it, so {"allowZoom":true} changes AllowZoom alone. Width,
         // height and controlLoadedScript are not read here.
         if (!String.IsNullOrEmpty(json))
         {
            JsonContext context = new JsonContext();
            JsonObject jo = context.Parse(json);

            if (jo.GetValue("enabled") != null)
            {
               this.Enabled = (bool)jo["enabled"];
            }

            if (jo.GetValue("scaleMode") != null)
            {
               // The enum and the two colors go through JsonContext readers, matching WriteEnum
               // and WriteColor in ToJson.
               this.ScaleMode = (ScaleMode)context.ReadEnum(jo["scaleMode"]);
            }

            if (jo.GetValue("scaleFactor") != null)
            {
               this.ScaleFactor = (float)jo["scaleFactor"];
            }

            if (jo.GetValue("allowZoom") != null)
            {
               this.AllowZoom = (bool)jo["allowZoom"];
            }

            if (jo.GetValue("autoScrollAmount") != null)
            {
               this.AutoScrollAmount = (float)jo["autoScrollAmount"];
            }

            if (jo.GetValue("diagramView") != null)
            {
               this.DiagramView = jo["diagramView"].ToString();
            }

            if (jo.GetValue("backColor") != null)
            {
               this.BackColor = context.ReadColor(jo["backColor"]);
            }

            if (jo.GetValue("dimColor") != null)
            {
               this.DimColor = context.ReadColor(jo["dimColor"]);
            }

            if (jo.GetValue("minVisibleFontSize") != null)
            {
               this.MinVisibleFontSize = (float)jo["minVisibleFontSize"];
            }
         }
      }

      /// <summary>
      /// Writes value of control properties in JSON format.
      /// </summary>
      public static string ToJson(Overview view)
      {
         return view.ToJson();
      }

      /// <summary>
      /// Writes value of control properties in JSON format.
      /// </summary>
      public string SaveToJson()
      {
         return this.ToJson();
      }

      /// <summary>
      /// Writes value of control properties in JSON format.
      /// </summary>
      internal string ToJson()
      {
         // Writes every setting except width, height and the attribute dictionary, using the key
         // names LoadSettingsFromJson reads, plus controlLoadedScript. The enum and colors use the
         // JsonContext writers. Render encodes this string into data-json.
         JsonContext context = new JsonContext();
         JsonObject jo = new JsonObject();

         jo.Add("enabled", Enabled);
         jo.Add("scaleMode", context.WriteEnum(ScaleMode));
         jo.Add("scaleFactor", ScaleFactor);
         jo.Add("allowZoom", AllowZoom);
         jo.Add("autoScrollAmount", AutoScrollAmount);
         jo.Add("diagramView", DiagramView);
         jo.Add("backColor", context.WriteColor(BackColor));
         jo.Add("dimColor", context.WriteColor(DimColor));
         jo.Add("minVisibleFontSize", MinVisibleFontSize);
         jo.Add("controlLoadedScript", controlLoadedScript);

         return context.Serialize(jo);
      }


      /// <summary>
      /// Serves as the canvas id, the base of the "_PostData" field name and the element the client
      /// script looks up.
      /// </summary>
      public string Id
      {
         get { return id; }
         set { id = value; }
      }

      public bool Enabled
      {
         get { return enabled; }
         set { enabled = value; }
      }

      public ScaleMode ScaleMode
      {
         get { return scaleMode; }
         set { scaleMode = value; }
      }

      public float ScaleFactor
      {
         get { return scaleFactor; }
         set { scaleFactor = value; }
      }

      public bool AllowZoom
      {
         get { return allowZoom; }
         set { allowZoom = value; }
      }

      public float AutoScrollAmount
      {
         get { return autoScrollAmount; }
         set { autoScrollAmount = value; }
      }

      public float MinVisibleFontSize
      {
         get { return minVisibleFontSize; }
         set { minVisibleFontSize = value; }
      }

      /// <summary>
      /// Backed by the diagramViewId field; written to and read from JSON under "diagramView".
      /// </summary>
      public string DiagramView
      {
         get { return diagramViewId; }
         set { diagramViewId = value; }
      }

      public Color BackColor
      {
         get { return backColor; }
         set { backColor = value; }
      }

      public Color DimColor
      {
         get { return dimColor; }
         set { dimColor = value; }
      }

      public string ClientScriptLocation
      {
         get { return clientScriptLocation; }
         set { clientScriptLocation = value; }
      }

      /// <summary>
      /// When true, Init and OverviewExtensions.Generate also emit a script tag for
      /// ClientScriptLocation.
      /// </summary>
      public bool AddScriptReferences
      {
         get { return addScriptReferences; }
         set { addScriptReferences = value; }
      }

      /// <summary>
      /// Each OverviewExtensions overload assigns this, null included, replacing any earlier value.
      /// </summary>
      internal IDictionary<string, object> HtmlAttributes
      {
         get { return htmlAttributes; }
         set { htmlAttributes = value; }
      }

      /// <summary>
      /// Each Set method stores its value and returns this instance, so calls chain, e.g. new
      /// Overview(id).SetAllowZoom(true).SetScaleFactor(50).
      /// </summary>
      public Overview SetEnabled(bool value)
      {
         this.enabled = value;
         return this;
      }

      public Overview SetScaleMode(ScaleMode value)
      {
         this.scaleMode = value;
         return this;
      }

      public Overview SetScaleFactor(float value)
      {
         this.scaleFactor = value;
         return this;
      }

      public Overview SetAllowZoom(bool value)
      {
         this.allowZoom = value;
         return this;
      }

      /// <summary>
      /// Takes an int and widens it to the float field, so a fractional amount can only be set
      /// through the AutoScrollAmount property.
      /// </summary>
      public Overview SetAutoScrollAmount(int value)
      {
         this.autoScrollAmount = value;
         return this;
      }

      public Overview SetMinVisibleFontSize(float value)
      {
         this.minVisibleFontSize = value;
         return this;
      }

      public Overview SetDiagramView(string value)
      {
         this.diagramViewId = value;
         return this;
      }

      public Overview SetBackColor(Color value)
      {
         this.backColor = value;
         return this;
      }

      public Overview SetDimColor(Color value)
      {
         this.dimColor = value;
         return this;
      }

      public Overview SetAddScriptReferences(bool value)
      {
         this.addScriptReferences = value;
         return this;
      }
      
      /// <summary>
      /// Chainable setter for the script text that ToJson sends to the client under
      /// controlLoadedScript.
      /// </summary>
      public Overview ControlLoadedScript(string value)
      {
         this.controlLoadedScript = value;
         return this;
      }

   }

}
