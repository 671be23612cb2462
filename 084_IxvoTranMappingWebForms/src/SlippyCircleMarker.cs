namespace IxvoTran.Mapping.WebForms
{
  /// <summary>
  /// Defines a circle marker on a slippy map.
  /// </summary>
  public class SlippyCircleMarker : SlippyDecoration
  {
    /// <summary>
    /// Initializes a SlippyCircleMarker instance.
    /// </summary>
    public SlippyCircleMarker() { }

    /// <summary>
    /// Initializes a SlippyCircleMarker instance.
    /// </summary>
    /// <param name="location">The point where the circle marker is attached to.</param>
    /// <param name="radius">The circle marker radius.</param>
    public SlippyCircleMarker(LatLong location, int radius)
      : base(location)
    {
      // The parameterless constructor leaves Radius at 0. The value is not validated, so zero or
      // negative radii are accepted.
      Radius = radius;
    }
    
    private int radius;
    /// <summary>
    /// Gets or sets the radius of the circle marker.
    /// </summary>
    public int Radius
    {
      get { return radius; }
      set { radius = value; }
    }
  }
}
