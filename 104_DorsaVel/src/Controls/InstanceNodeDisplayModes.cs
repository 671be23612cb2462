namespace DorsaVel.Controls
{
/// <summary>
/// Node Editor view
/// </summary>
public enum InstanceNodeDisplayModes
{
  /// <summary>
  /// Show all properties in the first level
  /// </summary>
  AllProperties = 0,

  /// <summary>
  /// Show only the content property as first level
  /// </summary>
  OnlyContentProperty = 1,

  /// <summary>
  /// Perform the group by content property and then show all properties in the second level
  /// </summary>
  AllButContentProperty = 2
}
}
