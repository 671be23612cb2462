namespace IxvoTran.Mapping.WebForms
{
  /// <summary>
  /// Defines a base class for layers in a slippy map.
  /// </summary>
  public class SlippyLayer
  {
    /// <summary>
    /// Initializes a SlippyLayer object.
    /// </summary>
    public SlippyLayer() { }

    /// <summary>
    /// Initializes a SlippyLayer object.
    /// </summary>
    /// <param name="id"></param>
    public SlippyLayer(string id)
    {
      // A null id passed here replaces the "" default. There is no setter, so the id is fixed
      // after construction.
      this.id = id;
    }

    /// <summary>
    /// This defaults to an empty string, so layers built without an id all share "". Uniqueness is
    /// up to the caller.
    /// </summary>
    private string id = "";
    /// <summary>
    /// Gets the layer unique identifier. Must be unique for the Map.
    /// </summary>
    public string Id
    {
      get { return id; }
    }
  }
}
