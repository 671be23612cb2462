using IxvoTran.Drawing;

namespace IxvoTran.Scheduling
{
  /// <summary>
  /// Defines a type of the glass effect that can be applied to the 
  /// elements of the calendar control.
  /// </summary>
  public enum GlassEffectType
  {
    /// <summary>
    /// An accentuated glass effect type.
    /// </summary>
    Type1,
    /// <summary>
    /// An accentuated glass effect type.
    /// </summary>
    Type2,
    /// <summary>
    /// An smooth glass effect type.
    /// </summary>
    Type3,
    /// <summary>
    /// An smooth glass effect type.
    /// </summary>
    Type4
  }
}
