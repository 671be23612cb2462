namespace DorsaVel.Reports
{
  /// <summary>
  /// Vistas que puede mostrar la aplicación
  /// </summary>
  public enum CubePropertiesView
  {
    /// <summary>
    /// Explicit values identify each cube properties page; Properties is the default.
    /// </summary>
    Properties = 0,
    SQL = 1,
    Diagram = 2
  }
}
