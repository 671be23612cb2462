using System;
using System.Web.Script.Serialization;

namespace IxvoTran.Diagramming.WebForms
{
  /// <summary>
  /// Holds information about custom serialization of 
  /// shapes.
  /// </summary>
  public class SerializationEventArgs : EventArgs
  {
    /// <summary>
    /// Stays null when the parameterless constructor is used, until Serializer is set.
    /// </summary>
    JavaScriptSerializer jsonSerializer;

    /// <summary>
    /// Initializes a new instance of SerializationEventArgs
    ///  class with the specified JSON serializer.
    /// </summary>
    public SerializationEventArgs(
      JavaScriptSerializer serializer)
    {
      Serializer = serializer;
    }

    /// <summary>
    /// Initializes a new instance of SerializationEventArgs class.
    /// </summary>
    public SerializationEventArgs()
    {

    }

    /// <summary>
    /// Gets or sets the JSON serializer used for the control serialization.
    /// All X-Serializers, which override this method should
    /// register the same converters but with the provided serializer.
    /// </summary>
    public JavaScriptSerializer Serializer
    {
      get { return jsonSerializer; }
      set { jsonSerializer = value; }
    }
  }
}
