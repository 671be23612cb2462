namespace DorsaVel.Paneles
{
  /// <summary>
  /// Define las vistas que se puede cargar en panel
  /// </summary>
  public enum VistasEditorSql
  {
    /// <summary>
    /// Muestra los comandos en SydadexSql de un proyecto
    /// </summary>
    SydadexSql,
    /// <summary>
    /// Muestra los comandos en Sql de un proyecto
    /// </summary>
    Sql,
    /// <summary>
    /// Muestra un diagrama de instancias de un proyecto
    /// </summary>
    Diagram
  }
}
