namespace IxvoTran.Mapping.WebForms
{
  /// <summary>
  /// Defines a text bubble on the slippy map.
  /// </summary>
  public class SlippyBubble : SlippyDecoration
  {
    /// <summary>
    /// Initializes a SlippyBubble instance.
    /// </summary>
    public SlippyBubble()
    {
      // The base constructor runs first, then both bubble constructors turn Multiline on by
      // default.
      Multiline = true;
    }

    /// <summary>
    /// Initializes a SlippyBubble instance.
    /// </summary>
    /// <param name="location"></param>
    public SlippyBubble(LatLong location)
      :base(location)
    {
      Multiline = true;
    }

    private bool multiline;
    /// <summary>
    /// Gets or sets whether the bubble should accept multiple lines of text.
    /// </summary>
    public bool Multiline
    {
      get { return multiline; }
      set { multiline = value; }
    }
  }
}
