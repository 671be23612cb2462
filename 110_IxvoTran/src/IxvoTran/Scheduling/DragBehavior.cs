namespace IxvoTran.Scheduling
{
  /// <summary>
  /// Enumerates the available drag behaviors of the calendar control.
  /// </summary>
  public enum DragBehavior
  {
    /// <summary>
    /// Nothing is 0, the default value of a DragBehavior field.
    /// </summary>
    Nothing,
    Select,
    Scroll,
    ScrollOnly,
    CreateItem
  }
}
