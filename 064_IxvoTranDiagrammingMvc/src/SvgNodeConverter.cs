/*
 * Converts SvgNode objects to and from JSON dictionaries. SVG content can travel in one of several
 * forms. Deserialize checks them in a fixed order: a resource tag under NodeContentUrlTag handed
 * to the view, then base64 markup under "csr" parsed into new SvgContent, then a URL under "su".
 * Serialize writes "su" when SvgUrl is set. Otherwise it writes the markup's position in
 * view.svgExportConstants under "sgr", or the base64 markup under "csr". Shape, text, image,
 * alignment and style keys are applied only when present and non-null, and further resource tags
 * go to the view at the end.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Xml;

using IxvoTran.Drawing;
using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming.Mvc
{
  /// <summary>
  /// Custom JavaScript converter for the <see cref="SvgNode"/> class.
  /// </summary>
  public class SvgNodeConverter : DiagramNodeConverter
  {
    /// <summary>
    /// May be null; a null view disables the tag callbacks and makes Serialize embed markup under
    /// "csr" instead of an index.
    /// </summary>
    DiagramView view;

    /// <summary>
    /// Constructs an instance of the SvgNodeConverter class.
    /// </summary>
    /// <param name="view">A DiagramView instance.</param>
    public SvgNodeConverter(DiagramView view) : base(view)
    { this.view = view; }

    /// <summary>
    /// Gets a top-level sequence of supported custom types. Since this sequence
    /// is hierarchical, you may specify some of the nodes only as derived type.
    /// </summary>
    public override IEnumerable<System.Type> SupportedTypes
    {
      get { return new List<System.Type>(new System.Type[] { typeof(SvgNode) }); }
    }

    /// <summary>
    /// Deserializes the specified dictionary to an object.
    /// </summary>
    /// <param name="dictionary">The dictionary.</param>
    /// <param name="type">The type of object to deserialize.</param>
    /// <param name="serializer">The serializer being used.</param>
    /// <returns>
    /// The deserialized object.
    /// </returns>
    #region Deserialize
    public override object Deserialize(IDictionary<string, object> dictionary, System.Type type, JavaScriptSerializer serializer)
    {
      // The cast requires SvgNode or a subclass, and Activator needs a public parameterless
      // constructor.
      SvgNode node = (SvgNode)Activator.CreateInstance(type);

      StreamingContextUtils.DeserializeNode(node, dictionary, serializer, view);

      // This branch wins whenever the tag key holds a value, even with no view. In that case
      // nothing is loaded, and "csr" and "su" are ignored.
      if (dictionary.ContainsKey(StringConstants.NodeContentUrlTag) &&
        dictionary[StringConstants.NodeContentUrlTag] != null)
      {
        if (view != null)
        {
          //import->assign resource
          view.OnLocalResourceCreateTag(node, StringConstants.NodeContentUrlTag,
            (int)dictionary[StringConstants.NodeContentUrlTag]);
        }
      }
      else if (dictionary.ContainsKey("csr") && dictionary["csr"] != null)
      {
        node.Content = new IxvoTran.Svg.SvgContent();
        XmlDocument document = new XmlDocument();
        // With no resolver, XmlDocument does not fetch external resources such as DTDs while
        // loading the markup.
        document.XmlResolver = null;
        // Base64Decode reverses the Base64Encode applied in Serialize, giving back the original
        // OuterXml text.
        document.LoadXml(dictionary["csr"].ToString().Base64Decode());
        // Content must exist before Parse fills it from the loaded document.
        node.Content.Parse(document);
      }
      else if (dictionary.ContainsKey("su") && dictionary["su"] != null)
      {
        node.SvgUrl = dictionary["su"].ToString();
      }

      if (dictionary.ContainsKey("s") && dictionary["s"] != null)
      {
        // The shape is looked up by its id string, which matches the node.Shape.Id value that
        // Serialize writes.
        node.Shape = Shape.FromId(dictionary["s"].ToString());
      }

      if (dictionary.ContainsKey("rt") && dictionary["rt"] != null)
      {
        node.RotateText = (bool)dictionary["rt"];
      }

      if (dictionary.ContainsKey("t") && dictionary["t"] != null)
      {
        node.Text = dictionary["t"].ToString();
      }

      if (dictionary.ContainsKey("tr") && dictionary["tr"] != null)
      {
        node.Transparent = (bool)dictionary["tr"];
      }

      if (dictionary.ContainsKey("i") && dictionary["i"] != null)
      {
        node.ImageUrl = dictionary["i"].ToString();
      }

      if (dictionary.ContainsKey("ia") && dictionary["ia"] != null)
      {
        node.ImageAlign = (ImageAlign)dictionary["ia"];
      }

      if (dictionary.ContainsKey("ri") && dictionary["ri"] != null)
      {
        node.RotateImage = (bool)dictionary["ri"];
      }

      if (dictionary.ContainsKey("fta") && dictionary["fta"] != null)
      {
        node.TextFormat.Alignment = (System.Drawing.StringAlignment)dictionary["fta"];
      }

      if (dictionary.ContainsKey("ftl") && dictionary["ftl"] != null)
      {
        node.TextFormat.LineAlignment = (System.Drawing.StringAlignment)dictionary["ftl"];
      }

      if (dictionary.ContainsKey("sns") && dictionary["sns"] != null)
      {
        // Unlike the other node converters, the style is read here from "sns" as a ShapeNodeStyle,
        // via a JSON round trip.
        node.Style = serializer.Deserialize<ShapeNodeStyle>(serializer.Serialize(dictionary["sns"]));
      }

      if (dictionary.ContainsKey("ca") && dictionary["ca"] != null)
      {
        node.ContentAlign = (ImageAlign)dictionary["ca"];
      }

      // Tags are forwarded only after every property has been set; each value must be an int.
      if (view != null)
      {
        if (dictionary.ContainsKey(StringConstants.DiagramItemTag))
        {
          //import->assign resource
          view.OnLocalResourceCreateTag(node, StringConstants.DiagramItemTag,
            (int)dictionary[StringConstants.DiagramItemTag]);
        }

        if (dictionary.ContainsKey(StringConstants.NodeShapeTag))
        {
          //import->assign resource
          view.OnLocalResourceCreateTag(node, StringConstants.NodeShapeTag,
            (int)dictionary[StringConstants.NodeShapeTag]);
        }
      }

      return node;
    }
    #endregion
    /// <summary>
    /// Serializes the specified object to a dictionary.
    /// </summary>
    /// <param name="obj">The object to serialize.</param>
    /// <param name="serializer">The serializer being used.</param>
    /// <returns>
    /// The serialized object.
    /// </returns>
    #region Serialize
    public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
    {
      // Keys added below must not already exist in the base dictionary, or Add throws.
      IDictionary<string, object> dict = base.Serialize(obj, serializer);

      SvgNode node = (SvgNode)obj;

      // A URL takes precedence, and no markup is written when one is set.
      if (!string.IsNullOrEmpty(node.SvgUrl))
      {
        dict.Add("su", node.SvgUrl);
      }
      else
      {
        // With neither a URL nor parsed content, no SVG entry is written at all.
        if (node.Content != null && node.Content.SvgElement != null)
        {
          if (view != null && view.svgExportConstants != null)
          {
            // Stores only the position of this markup's OuterXml in the view's export list, not
            // the markup itself.
            dict.Add("sgr", view.svgExportConstants.IndexOf(node.Content.SvgElement.OuterXml));
          }
          else
          {
            // Base64 keeps the markup a plain JSON string; Deserialize decodes it from the same
            // "csr" key.
            dict.Add("csr", node.Content.SvgElement.OuterXml.Base64Encode());
          }
        }
      }

      // Reads Shape.Id, so node.Shape must not be null at this point.
      dict.Add("s", node.Shape.Id);
      dict.Add("i", node.ImageUrl);
      dict.Add("t", node.Text);
      dict.Add("fta", node.TextFormat.Alignment);
      dict.Add("ftl", node.TextFormat.LineAlignment);
      dict.Add("tr", node.Transparent);
      dict.Add("ia", node.ImageAlign);
      dict.Add("rt", node.RotateText);
      dict.Add("ri", node.RotateImage);
      dict.Add("ca", node.ContentAlign);

      return dict;
    }
    #endregion
  }
}
