using System.Linq;

namespace IxvoTran.Scheduling
{
  /// <summary>
  /// Specifies the available formats of the minutes custom date format.
  /// </summary>
  /// <remarks><para>Use the formats to show minutes with leading zero, withot leading zero or separate them with 
  /// colons from the other date time parts in the current culture of the control.</para></remarks>
  public enum MinuteFormat
  {
    /// <summary>
    /// Indicates a minute format has not been specified.
    /// </summary>
    Unspecified=-1,
    /// <summary>
    /// The minutes are formatted without leading zero.
    /// </summary>
    NoLeadingZero,
    /// <summary>
    /// The minutes are formatted with leading zero.
    /// </summary>
    LeadingZero,
    /// <summary>
    /// The minutes are formatted with the separated with colons of the culture specified in current culture.
    /// </summary>
    Colons,
    /// <summary>
    /// Hidden comes after Colons, so its integer value is 3; inserting members before it changes
    /// that value.
    /// </summary>
    Hidden
  }
}
