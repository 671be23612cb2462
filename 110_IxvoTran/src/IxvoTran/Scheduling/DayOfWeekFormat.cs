namespace IxvoTran.Scheduling
{
  /// <summary>
  /// Enumerates the available formats for displaying the day of the week.
  /// </summary>
  public enum DayOfWeekFormat
  {
    /// <summary>
    /// Indicates a format has not been specified. In this case, a default format is used.
    /// </summary>
    Unspecified=-1,
    /// <summary>
    /// Display the day of the week as a single letter.
    /// </summary>
    SingleLetter,
    /// <summary>
    /// Display the day of the week as two or three letters.
    /// </summary>
    Abbreviated,
    /// <summary>
    /// Display the day of the week as its full name.
    /// </summary>
    Full
  }
}
