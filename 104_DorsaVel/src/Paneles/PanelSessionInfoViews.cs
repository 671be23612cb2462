namespace DorsaVel.Paneles
{
/// <summary>
/// Lista de vistas que puede mostrar el PanelSessionInfo
/// </summary>
public enum PanelSessionInfoViews
{
  /// <summary>
  /// Only view so far; explicit zero keeps it the default value.
  /// </summary>
  Logs = 0
}
}
