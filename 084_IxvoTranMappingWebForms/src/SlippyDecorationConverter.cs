/*
 * Maps decoration objects to and from the dictionaries that JavaScriptSerializer reads and writes
 * as JSON. Serialize writes the runtime type's full name under "type", then the common fields and
 * at most one subtype-specific field. Deserialize picks the subtype from that name. It copies back
 * each key that is present and non-null, and leaves any other property at the new object's
 * default. Text is HTML-encoded on the way out and decoded on the way in.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Script.Serialization;
using System.Drawing;
using System.Globalization;

namespace IxvoTran.Mapping.WebForms
{
  public class SlippyDecorationConverter : JavaScriptConverter
  {
    public SlippyDecorationConverter()
    {
    }

    /// <summary>
    /// Only SlippyDecoration is listed here, and the serializer uses this list to decide which
    /// types it hands to this converter.
    /// </summary>
    public override IEnumerable<Type> SupportedTypes
    {
      get
      {
        return new List<Type>(new Type[] {
          typeof(SlippyDecoration) });
      }
    }

    public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
    {
      // A missing "type" key throws KeyNotFoundException. The match is a case-insensitive
      // substring test on the name.
      string objType = dictionary["type"].ToString();
      // Circle markers are tested before plain markers because any name containing "circlemarker"
      // also contains "marker". Swapping the two branches would deserialize circle markers as
      // plain markers.
      if (objType.ToLower().IndexOf("circlemarker") > -1)
      {
        SlippyCircleMarker deco = new SlippyCircleMarker();
        if (dictionary.ContainsKey("location"))
        {
          // The raw location value is serialized back to JSON and then deserialized as LatLong.
          // This round trip turns the untyped dictionary into the typed value.
          if (dictionary["location"] != null)
            deco.Location = serializer.Deserialize<LatLong>(serializer.Serialize(dictionary["location"]));
        }
        if (dictionary.ContainsKey("radius"))
        {
          // Convert.ToInt32 accepts the numeric value the serializer produced. A fractional radius
          // is rounded to even, so 4.5 becomes 4.
          if (dictionary["radius"] != null)
            deco.Radius = Convert.ToInt32(dictionary["radius"], CultureInfo.InvariantCulture);
        }
        if (dictionary.ContainsKey("offset"))
        {
          if (dictionary["offset"] != null)
          {
            PointF ptf = serializer.Deserialize<PointF>(serializer.Serialize(dictionary["offset"]));
            // The offset is read as floats and truncated toward zero, so {X: 2.7, Y: -1.5} becomes
            // (2, -1).
            deco.Offset = new System.Drawing.Point((int)ptf.X, (int)ptf.Y);
          }
        }
        if (dictionary.ContainsKey("visible"))
        {
          // The cast throws InvalidCastException when the JSON value is not a boolean, for example
          // the string "true".
          if (dictionary["visible"] != null)
            deco.Visible = (bool)dictionary["visible"];
        }
        if (dictionary.ContainsKey("text"))
        {
          // Decoding mirrors the HtmlEncode in Serialize, so "a &amp; b" becomes "a & b".
          if (dictionary["text"] != null)
            deco.Text = HttpUtility.HtmlDecode(dictionary["text"].ToString());
        }
        if (dictionary.ContainsKey("id"))
        {
          if (dictionary["id"] != null)
            deco.Id = dictionary["id"].ToString();
        }
        if (dictionary.ContainsKey("cssClass"))
        {
          if (dictionary["cssClass"] != null)
            deco.CssClass = dictionary["cssClass"].ToString();
        }
        if (dictionary.ContainsKey("data"))
        {
          // Data is stored as whatever object the serializer gave, such as a dictionary or a list,
          // with no conversion.
          if (dictionary["data"] != null)
            deco.Data = dictionary["data"];
        }

        return deco;
      }
      else if (objType.ToLower().IndexOf("marker") > -1)
      {
        SlippyMarker deco = new SlippyMarker();
        if (dictionary.ContainsKey("location"))
        {
          if (dictionary["location"] != null)
            deco.Location = serializer.Deserialize<LatLong>(serializer.Serialize(dictionary["location"]));
        }
        if (dictionary.ContainsKey("offset"))
        {
          if (dictionary["offset"] != null)
          {
            PointF ptf = serializer.Deserialize<PointF>(serializer.Serialize(dictionary["offset"]));
            deco.Offset = new System.Drawing.Point((int)ptf.X, (int)ptf.Y);
          }
        }
        if (dictionary.ContainsKey("visible"))
        {
          if (dictionary["visible"] != null)
            deco.Visible = (bool)dictionary["visible"];
        }
        if (dictionary.ContainsKey("imageSrc"))
        {
          if (dictionary["imageSrc"] != null)
            deco.ImageSrc = dictionary["imageSrc"].ToString();
        }
        if (dictionary.ContainsKey("text"))
        {
          if (dictionary["text"] != null)
            deco.Text = HttpUtility.HtmlDecode(dictionary["text"].ToString());
        }
        if (dictionary.ContainsKey("id"))
        {
          if (dictionary["id"] != null)
            deco.Id = dictionary["id"].ToString();
        }
        if (dictionary.ContainsKey("cssClass"))
        {
          if (dictionary["cssClass"] != null)
            deco.CssClass = dictionary["cssClass"].ToString();
        }
        if (dictionary.ContainsKey("data"))
        {
          if (dictionary["data"] != null)
            deco.Data = dictionary["data"];
        }
        return deco;
      }
      else if (objType.ToLower().IndexOf("bubble") > -1)
      {
        SlippyBubble deco = new SlippyBubble();
        if (dictionary.ContainsKey("location"))
        {
          if (dictionary["location"] != null)
            deco.Location = serializer.Deserialize<LatLong>(serializer.Serialize(dictionary["location"]));
        }
        if (dictionary.ContainsKey("offset"))
        {
          if (dictionary["offset"] != null)
          {
            PointF ptf = serializer.Deserialize<PointF>(serializer.Serialize(dictionary["offset"]));
            deco.Offset = new System.Drawing.Point((int)ptf.X, (int)ptf.Y);
          }
        }
        if (dictionary.ContainsKey("visible"))
        {
          if (dictionary["visible"] != null)
            deco.Visible = (bool)dictionary["visible"];
        }
        if (dictionary.ContainsKey("text"))
        {
          if (dictionary["text"] != null)
            deco.Text = HttpUtility.HtmlDecode(dictionary["text"].ToString());
        }
        if (dictionary.ContainsKey("multiline"))
        {
          if (dictionary["multiline"] != null)
            deco.Multiline = (bool)dictionary["multiline"];
        }
        if (dictionary.ContainsKey("id"))
        {
          if (dictionary["id"] != null)
            deco.Id = dictionary["id"].ToString();
        }
        if (dictionary.ContainsKey("cssClass"))
        {
          if (dictionary["cssClass"] != null)
            deco.CssClass = dictionary["cssClass"].ToString();
        }
        if (dictionary.ContainsKey("data"))
        {
          if (dictionary["data"] != null)
            deco.Data = dictionary["data"];
        }
        return deco;
      }
      // A type name that matches none of the three substrings yields null rather than an
      // exception.
      return null;
    }

    public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
    {
      IDictionary<string, object> dictionary = new Dictionary<string, object>();
      SlippyDecoration deco = (SlippyDecoration)obj;
      // Deserialize later matches against this full type name by substring.
      dictionary.Add("type", deco.GetType().FullName);
      dictionary.Add("location", deco.Location);
      dictionary.Add("offset", deco.Offset);
      dictionary.Add("visible", deco.Visible);
      dictionary.Add("cssClass", deco.CssClass);
      // Text is encoded here so that HTML-sensitive characters travel as entities. Deserialize
      // decodes them.
      dictionary.Add("text", HttpUtility.HtmlEncode(deco.Text));
      dictionary.Add("id", deco.Id);
      dictionary.Add("data", deco.Data);

      // The first matching branch wins, so at most one subtype key is added. A decoration of none
      // of these types gets only the common keys.
      if (deco is SlippyCircleMarker)
      {
        dictionary.Add("radius", ((SlippyCircleMarker)deco).Radius);
      }
      else if (deco is SlippyMarker)
      {
        dictionary.Add("imageSrc", ((SlippyMarker)deco).ImageSrc);
      }
      else if (deco is SlippyBubble)
      {
        dictionary.Add("multiline", ((SlippyBubble)deco).Multiline);
      }
      return dictionary;
    }
  }
}
