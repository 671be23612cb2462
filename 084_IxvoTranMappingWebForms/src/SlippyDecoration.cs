namespace IxvoTran.Mapping.WebForms
{
  using System.Drawing;

  /// <summary>
  /// Defines a basic decoration element shown on a slippy map.
  /// </summary>
  public class SlippyDecoration
  {
    /// <summary>
    /// Initializes a SlippyDecoration object.
    /// </summary>
    public SlippyDecoration()
    {
      // The location-based constructor chains here, so every decoration starts out visible, with
      // no offset and an empty, non-null Text.
      Visible = true;
      Offset = new Point(0, 0);
      Text = "";
    }

    /// <summary>
    /// Initializes a SlippyDecoration object with the specified location.
    /// </summary>
    /// <param name="location">Initial decoration location.</param>
    public SlippyDecoration(LatLong location)
      : this()
    {
      Location = location;
    }

    private LatLong location;
    /// <summary>
    /// Gets or sets the latitude and longitude of the decoration.
    /// </summary>
    public LatLong Location
    {
      get { return location; }
      set { location = value; }
    }

    /// <summary>
    /// The offset is in screen units, not degrees, so the displacement stays the same at every zoom
    /// level.
    /// </summary>
    private Point offset;
    /// <summary>
    /// Gets or sets an additional screen displacement of the decoration
    /// from the location point.
    /// </summary>
    public Point Offset
    {
      get { return offset; }
      set { offset = value; }
    }

    private bool visible;
    /// <summary>
    /// Gets or sets whether the decoration is visible.
    /// </summary>
    public bool Visible
    {
      get { return visible; }
      set { visible = value; }
    }

    private string cssClass;
    /// <summary>
    /// Specifies the name of a CSS class to be applied to the decoration.
    /// </summary>
    public string CssClass
    {
      get { return cssClass; }
      set { cssClass = value; }
    }

    private string text;
    /// <summary>
    /// Gets or sets the decoration label or bubble text.
    /// </summary>
    public string Text
    {
      get { return text; }
      set { text = value; }
    }
    private string id;

    /// <summary>
    /// Gets or sets the decoration unique identifier.
    /// </summary>
    public string Id
    {
      // Nothing here enforces uniqueness. Duplicate ids can coexist in a layer's Decorations list.
      get { return id; }
      set { id = value; }
    }
    /// <summary>
    /// This is stored as-is for caller use and is not read by anything shown here.
    /// </summary>
    private object data;

    /// <summary>
    /// Allows storing more data in the decoration.
    /// </summary>
    public object Data
    {
      get { return data; }
      set { data = value; }
    }
  }
}
