using System;

using IxvoTran.Drawing;

using Xamarin.Forms;

namespace IxvoTran.Scheduling {
  /// <summary>
  /// Provides data for custom drawing events.
  /// </summary>
  public sealed class DrawEventArgs : EventArgs {
    /// <summary>
    /// Forwards with isShadow set to false, so callers that predate shadow drawing get ordinary
    /// element drawing.
    /// </summary>
    internal DrawEventArgs(
      CustomDrawElements element,
      Style style,
      Rectangle bounds,
      string text,
      IGraphics graphics,
      int index,
      DateTime date,
      TimeSpan start,
      TimeSpan end,
      Item item,
      Resource resource) : this(
        element, style, bounds, text, graphics, index, date, start, end, item, resource, false) { }

    internal DrawEventArgs(
      CustomDrawElements element,
      Style style,
      Rectangle bounds,
      string text,
      IGraphics graphics,
      int index,
      DateTime date,
      TimeSpan start,
      TimeSpan end,
      Item item,
      Resource resource,
      bool isShadow) {

      Element = element;
      Style = style;
      Bounds = bounds;
      Text = text;
      Graphics = graphics;
      Index = index;
      Date = date;
      StartTime = start;
      EndTime = end;
      Item = item;
      Resource = resource;
      // Every new instance starts unhandled; a handler sets Handled to true to claim the drawing
      // of this element.
      Handled = false;
      IsShadow = isShadow;
    }

    #region Public Properties

    /// <summary>
    /// Gets an enumeration value that identifies the element being drawn.
    /// </summary>
    public CustomDrawElements Element { get; private set; }

    /// <summary>
    /// Gets a style set that is the target of the event.
    /// </summary>
    public Style Style { get; private set; }

    /// <summary>
    /// Gets the bounding rectangle of the element being drawn.
    /// </summary>
    public Rectangle Bounds { get; private set; }

    /// <summary>
    /// Gets the text of a time header.
    /// </summary>
    public string Text { get; private set; }

    /// <summary>
    /// The drawing surface for this element; handlers that render custom content draw through it
    /// within Bounds.
    /// </summary>
    public IGraphics Graphics { get; private set; }

    /// <summary>
    /// Gets the index of the time header.
    /// </summary>
    public int Index { get; private set; }

    /// <summary>
    /// Gets the date of the source item or day.
    /// </summary>
    public DateTime Date { get; private set; }

    /// <summary>
    /// Gets the start time of the source item.
    /// </summary>
    public TimeSpan StartTime { get; private set; }

    /// <summary>
    /// Gets the end time of the source item.
    /// </summary>
    public TimeSpan EndTime { get; private set; }

    /// <summary>
    /// Gets the source item.
    /// </summary>
    public Item Item { get; private set; }

    /// <summary>
    /// Gets the source resource.
    /// </summary>
    public Resource Resource { get; private set; }

    /// <summary>
    /// Gets or sets a value indicating whether the event has been handled.
    /// </summary>
    public bool Handled { get; set; }

    /// <summary>
    /// True when this call draws the shadow of the element rather than the element itself, so a
    /// handler can treat the two passes differently.
    /// </summary>
    public bool IsShadow { get; private set; }

    #endregion
  }
}
