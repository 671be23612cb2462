namespace IxvoTran.Mapping.WebForms
{
  /// <summary>
  /// Defines a marker drawn on the slippy map.
  /// </summary>
  public class SlippyMarker : SlippyDecoration
  {
    /// <summary>
    /// Initializes a SlippyMarker instance.
    /// </summary>
    public SlippyMarker() { }

    /// <summary>
    /// Initializes a SlippyMarker instance.
    /// </summary>
    /// <param name="location"></param>
    public SlippyMarker(LatLong location)
      : base(location)
    { }

    /// <summary>
    /// This stays null unless it is set, because neither constructor assigns it.
    /// </summary>
    private string imageSrc;
    /// <summary>
    /// Gets or sets the URL of the marker image. Can be null.
    /// </summary>
    public string ImageSrc
    {
      get { return imageSrc; }
      set { imageSrc = value; }
    }
  }
}
