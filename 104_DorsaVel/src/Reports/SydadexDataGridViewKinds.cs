namespace DorsaVel.Reports
{
/// <summary>
/// Different visualization types for this panel
/// </summary>
public enum SydadexDataGridViewKinds
{
  /// <summary>
  /// Visualization kinds a panel can switch between; Table is the default value.
  /// </summary>
  Table,
  Card,
  Hierarchical
}
}
