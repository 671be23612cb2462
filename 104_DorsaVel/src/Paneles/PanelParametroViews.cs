namespace DorsaVel.Paneles
{
/// <summary>
/// Enumeradores del Panel Parámetro
/// </summary>
public enum PanelParametroViews
{
  /// <summary>
  /// Ordena la secuencia de asistentes en el panel del parámetro
  /// </summary>
  Constant = 0,
  /// <summary>
  /// Explicit values keep the order of the parameter wizard pages fixed.
  /// </summary>
  Expression = 1,
  BusinessItem = 2
}
}
