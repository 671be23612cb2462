/*
 * Converts layers to and from JSON dictionaries. On the way in, it chooses the layer kind by the
 * requested target type; on the way out, by the runtime type. Map layers carry a URL template and
 * an HTML-encoded attribution. Decoration layers carry their visibility and a list of decorations,
 * and each decoration is rebuilt through a serialize/deserialize round trip.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Script.Serialization;
using System.Collections;

namespace IxvoTran.Mapping.WebForms
{
  public class SlippyLayerConverter : JavaScriptConverter
  {
    public SlippyLayerConverter()
    {
    }

    public override IEnumerable<Type> SupportedTypes
    {
      get
      {
        return new List<Type>(new Type[] {
          typeof(SlippyLayer) });
      }
    }

    public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
    {
      // Dispatch uses the exact requested type, not a key in the dictionary. Any other type,
      // including SlippyLayer itself, returns null.
      if (type == typeof(SlippyMapLayer))
      {
        return new SlippyMapLayer(dictionary["id"].ToString())
        {
          UrlTemplate = dictionary["urlTemplate"].ToString(),
          Attribution = HttpUtility.HtmlDecode(dictionary["htmlAttribution"].ToString())
        };
      }
      else if(type == typeof(SlippyDecorationLayer))
      {
        SlippyDecorationLayer layer = new SlippyDecorationLayer(dictionary["id"].ToString());
        // The value must cast to ArrayList. A missing key throws KeyNotFoundException, and a null
        // value makes the loop throw.
        foreach(object obj in (ArrayList)dictionary["decorations"])
        {
          SlippyDecoration deco = serializer.Deserialize<SlippyDecoration>(serializer.Serialize(obj));
          layer.Decorations.Add(deco);
        }
        layer.Visible = (bool)dictionary["visible"];
        return layer;
      }
      return null;
    }

    public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
    {
      IDictionary<string, object> dictionary = new Dictionary<string, object>();
      SlippyLayer layer = (SlippyLayer)obj;
      dictionary.Add("id", layer.Id);
      if (layer is SlippyMapLayer)
      {
        SlippyMapLayer sml = (SlippyMapLayer)layer;
        dictionary.Add("urlTemplate", sml.UrlTemplate);
        dictionary.Add("htmlAttribution", HttpUtility.HtmlEncode(sml.Attribution));
      }
      else {
        // Any layer that is not a map layer is cast here, so a different subtype would throw
        // InvalidCastException.
        SlippyDecorationLayer sdl = (SlippyDecorationLayer)layer;
        dictionary.Add("decorations", sdl.Decorations);
        dictionary.Add("visible", sdl.Visible);
      }

      return dictionary;
    }
  }
}
