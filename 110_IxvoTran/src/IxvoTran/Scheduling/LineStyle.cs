using IxvoTran.Drawing;

namespace IxvoTran.Scheduling
{
  /// <summary>
  /// Specifies the available styles of a line.
  /// </summary>
  public enum LineStyle
  {
    /// <summary>
    /// Indicates a line style has not been specified.
    /// </summary>
    Unspecified = -1,
    /// <summary>
    /// The line is not visible.    
    /// </summary>
    Invisible = 0,
    /// <summary>
    /// A dotted line.
    /// </summary>
    Dotted,
    /// <summary>
    /// A solid line.
    /// </summary>
    Solid    
  }
}
