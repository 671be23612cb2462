using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;

using IxvoTran.Drawing;
using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming.Mvc
{
  /// <summary>
  /// Custom JavaScript converter for the <see cref="FreeFormNode"/> class.
  /// </summary>
  public class FreeFormNodeConverter : DiagramNodeConverter
  {
    DiagramView view;
    /// <summary>
    /// Constructs an instance of the FreeFormNodeConverter class.
    /// </summary>
    /// <param name="view">A DiagramView instance.</param>
    public FreeFormNodeConverter(DiagramView view) : base(view)
    { this.view = view; }

    /// <summary>
    /// Gets a top-level sequence of supported custom types. Since this sequence
    /// is hierarchical, you may specify some of the nodes only as derived type.
    /// </summary>
    public override IEnumerable<System.Type> SupportedTypes
    {
      get { return new List<System.Type>(new System.Type[] { typeof(FreeFormNode) }); }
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
      FreeFormNode node = (FreeFormNode)Activator.CreateInstance(type);

      // Points are set before the shared node properties are applied; DeserializeNode runs after
      // this step.
      if (dictionary.ContainsKey("gd") && dictionary["gd"] != null)
      {
        node.Points = dictionary["gd"].ToString().ParsePoints();
      }

      StreamingContextUtils.DeserializeNode(node, dictionary, serializer, view);

      if (dictionary.ContainsKey("cd") && dictionary["cd"] != null)
      {
        node.Closed = (bool)dictionary["cd"];
      }

      if (dictionary.ContainsKey("t") && dictionary["t"] != null)
      {
        node.Text = dictionary["t"].ToString();
      }

      if (dictionary.ContainsKey("ds") && dictionary["ds"] != null)
      {
        ((DiagramItem)node).Style = serializer.Deserialize<ShapeNodeStyle>(serializer.Serialize(dictionary["ds"]));
      }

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
      IDictionary<string, object> dict = base.Serialize(obj, serializer);

      FreeFormNode node = (FreeFormNode)obj;

      // Points go out as a single string, read back by ParsePoints in Deserialize.
      dict.Add("gd", node.Points.ToPointsString());
      dict.Add("cd", node.Closed);
      dict.Add("t", node.Text);

      return dict;
    }
    #endregion
  }
}
