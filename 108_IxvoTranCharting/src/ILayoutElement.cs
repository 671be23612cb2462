/// <summary>
/// Defines an element that participates in a one-dimensional layout.
/// </summary>
internal interface ILayoutElement
{
    /// <summary>
    /// Gets the measured size of the element, if any.
    /// </summary>
    double? MeasuredSize();

    /// <summary>
    /// Gets whether the size of the element is relative.
    /// </summary>
    bool RelativeSize();

    /// <summary>
    /// Sets the position of the element.
    /// </summary>
    void SetPos(double position);
}
