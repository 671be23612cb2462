namespace IxvoTran.Mapping.WebForms
{
  /// <summary>
  /// Defines a SlippyLayer that loads background tiles from
  /// a tile server.
  /// </summary>
  public class SlippyMapLayer : SlippyLayer
  {
    /// <summary>
    /// Initializes a SlippyMapLayer object.
    /// </summary>
    public SlippyMapLayer()
    {
    }

    /// <summary>
    /// Initializes a SlippyMapLayer object.
    /// </summary>
    /// <param name="id"></param>
    public SlippyMapLayer(string id)
      : base(id)
    {
    }

    /// <summary>
    /// This is not validated. It stays null until set.
    /// </summary>
    private string urlTemplate;
    /// <summary>
    /// Gets or sets the layer URL template.
    /// </summary>
    public string UrlTemplate
    {
      get { return urlTemplate; }
      set { urlTemplate = value; }
    }

    /// <summary>
    /// This is not validated. It stays null until set.
    /// </summary>
    private string attribution;
    /// <summary>
    /// Specifies the attribution text for the layer.
    /// </summary>
    public string Attribution
    {
      get { return attribution; }
      set { attribution = value; }
    }
  }
}
