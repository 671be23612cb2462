/*
 * Converts ContainerNode objects to and from the short-keyed dictionaries that
 * JavaScriptSerializer turns into JSON. Serialize starts from the base DiagramNodeConverter
 * dictionary and adds entries for the caption, margin, child permissions, folding and shape.
 * Deserialize creates the node from the requested type and lets
 * StreamingContextUtils.DeserializeNode fill the shared node fields. It then applies each
 * container key only when that key is present and non-null, so a missing key leaves the node's own
 * default. When a DiagramView was supplied, resource tags found in the dictionary are passed to it
 * after all properties are set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Web.Script.Serialization;

using IxvoTran.Drawing;
using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming.Mvc
{
  /// <summary>
  /// Custom JavaScript converter for the <see cref="ContainerNode"/> class.
  /// </summary>
  public class ContainerNodeConverter : DiagramNodeConverter
  {
    /// <summary>
    /// Kept for Deserialize and also passed to the base. It may be null; in that case the
    /// resource-tag callbacks are skipped and DeserializeNode receives null.
    /// </summary>
    DiagramView view;
    /// <summary>
    /// Constructs an instance of the ContainerNodeConverter class.
    /// </summary>
    /// <param name="view">A DiagramView instance.</param>
    public ContainerNodeConverter(DiagramView view) : base(view)
    { this.view = view; }

    /// <summary>
    /// Gets a top-level sequence of supported custom types. Since this sequence
    /// is hierarchical, you may specify some of the nodes only as derived type.
    /// </summary>
    public override IEnumerable<System.Type> SupportedTypes
    {
      // A new single-entry list is built on every call.
      get { return new List<System.Type>(new System.Type[] { typeof(ContainerNode) }); }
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
      // Registered before any value is read, so the nested Serialize and Deserialize round trips
      // below run with this converter available.
      serializer.RegisterConverters(new JavaScriptConverter[] { new LinearGradientConverter() });

      // The type comes from the serializer and must be ContainerNode or derived from it, or the
      // cast throws. Activator also needs a public parameterless constructor.
      ContainerNode node = (ContainerNode)Activator.CreateInstance(type);

      // Shared fields are read first. Container keys applied afterwards therefore win if they set
      // the same properties.
      StreamingContextUtils.DeserializeNode(node, dictionary, serializer, view);

      if (dictionary.ContainsKey("ct") && dictionary["ct"] != null)
      {
        node.Caption = dictionary["ct"].ToString();
      }

      if (dictionary.ContainsKey("cht") && dictionary["cht"] != null)
      {
        // Convert.ToSingle with the invariant culture accepts whatever numeric type the JSON
        // parser produced; for example, an integer 5 becomes 5f.
        node.CaptionHeight = Convert.ToSingle(dictionary["cht"], CultureInfo.InvariantCulture);
      }

      if (dictionary.ContainsKey("cb") && dictionary["cb"] != null)
      {
        // FromSurrogate rebuilds the brush from its JSON form using the same serializer.
        node.CaptionBackBrush = StreamingContextUtils.FromSurrogate(serializer, dictionary["cb"]);
      }

      if (dictionary.ContainsKey("fca") && dictionary["fca"] != null)
      {
        node.CaptionFormat.Alignment = (StringAlignment)dictionary["fca"];
      }

      if (dictionary.ContainsKey("fcla") && dictionary["fcla"] != null)
      {
        node.CaptionFormat.LineAlignment = (StringAlignment)dictionary["fcla"];
      }

      if (dictionary.ContainsKey("m") && dictionary["m"] != null)
      {
        node.Margin = Convert.ToSingle(dictionary["m"], CultureInfo.InvariantCulture);
      }

      if (dictionary.ContainsKey("cc") && dictionary["cc"] != null)
      {
        node.ClipChildren = (bool)dictionary["cc"];
      }

      if (dictionary.ContainsKey("aac") && dictionary["aac"] != null)
      {
        node.AllowAddChildren = (bool)dictionary["aac"];
      }

      if (dictionary.ContainsKey("arc") && dictionary["arc"] != null)
      {
        node.AllowRemoveChildren = (bool)dictionary["arc"];
      }

      if (dictionary.ContainsKey("f") && dictionary["f"] != null)
      {
        node.Foldable = (bool)dictionary["f"];
      }

      if (dictionary.ContainsKey("fo") && dictionary["fo"] != null)
      {
        node.Folded = (bool)dictionary["fo"];
      }

      if (dictionary.ContainsKey("usz") && dictionary["usz"] != null)
      {
        // The nested value is written back to JSON text and read again as a SizeF, which turns a
        // loose dictionary into the typed struct; "ds" and "bs" use the same round trip.
        node.UnfoldedSize = serializer.Deserialize<SizeF>(serializer.Serialize(dictionary["usz"]));
      }

      if (dictionary.ContainsKey("fis") && dictionary["fis"] != null)
      {
        node.FoldIconSize = Convert.ToSingle(dictionary["fis"], CultureInfo.InvariantCulture);
      }

      // The style is set through the DiagramItem view of the node and is read as a
      // ContainerNodeStyle.
      if (dictionary.ContainsKey("ds") && dictionary["ds"] != null)
      {
        ((DiagramItem)node).Style = serializer.Deserialize<ContainerNodeStyle>(serializer.Serialize(dictionary["ds"]));
      }

      // Bounds are applied after the style, with both SetBounds flags false.
      if (dictionary.ContainsKey("bs") && dictionary["bs"] != null)
      {
        ((DiagramNode)node).SetBounds(serializer.Deserialize<RectangleF>(serializer.Serialize(dictionary["bs"])), false, false);
      }

      if (dictionary.ContainsKey("s") && dictionary["s"] != null)
      {
        node.Shape = (SimpleShape)dictionary["s"];
      }

      // Tags are handled last, once every property is on the node; each tag value is cast to int.
      if (view != null)
      {
        if (dictionary.ContainsKey(StringConstants.NodeCaptionBackTag))
        {
          view.OnLocalResourceCreateTag(node, StringConstants.NodeCaptionBackTag,
            (int)dictionary[StringConstants.NodeCaptionBackTag]);
        }

        if (dictionary.ContainsKey(StringConstants.NodeShapeTag))
        {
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
      serializer.RegisterConverters(new JavaScriptConverter[] { new LinearGradientConverter() });

      // The base dictionary already holds the common node entries. IDictionary.Add throws
      // ArgumentException on a duplicate key, so the keys added here must not clash with them.
      IDictionary<string, object> dict = base.Serialize(obj, serializer);

      ContainerNode node = (ContainerNode)obj;

      dict.Add("ct", node.Caption);
      dict.Add("cht", node.CaptionHeight);
      // The brush is stored as an object and left for the serializer's registered converters to
      // write; Deserialize reads it back through FromSurrogate.
      dict.Add("cb", node.CaptionBackBrush);
      dict.Add("fca", node.CaptionFormat.Alignment);
      dict.Add("fcla", node.CaptionFormat.LineAlignment);
      dict.Add("m", node.Margin);
      dict.Add("cc", node.ClipChildren);
      dict.Add("aac", node.AllowAddChildren);
      dict.Add("arc", node.AllowRemoveChildren);
      dict.Add("f", node.Foldable);
      dict.Add("fo", node.Folded);
      // Stored as a SizeF, which Deserialize restores through its serialize-then-deserialize round
      // trip.
      dict.Add("usz", node.UnfoldedSize);
      dict.Add("fis", node.FoldIconSize);
      // Written as the enum value; Deserialize casts "s" back to SimpleShape.
      dict.Add("s", node.Shape);

      return dict;
    }
    #endregion
  }
}
