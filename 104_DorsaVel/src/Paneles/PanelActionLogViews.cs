namespace DorsaVel.Paneles
{
/// <summary>
/// Cada una de las páginas que puede mostrar el PanelActionLog
/// </summary>
public enum PanelActionLogViews
{
  /// <summary>
  /// Página con todos los mensajes
  /// Display with all the messages
  /// </summary>
  Messages = 0,

  /// <summary>
  /// Página con los mensajes de tipo SydadexSQL
  /// Display with SQLSydadex messages only
  /// </summary>
  SydadexSql = 1,

  /// <summary>
  /// Página con los mensajes de tipo SQL
  /// Display with SQL messages only
  /// </summary>
  Sql = 2,
}
}
