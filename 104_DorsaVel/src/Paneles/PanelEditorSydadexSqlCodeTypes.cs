namespace DorsaVel.Paneles
{
  /// <summary>
  /// Define los tipos de código que el editor sabe mostrar
  /// </summary>
  public enum PanelEditorSydadexSqlCodeTypes
  {
    /// <summary>
    /// No hay nada
    /// </summary>
    None,

    /// <summary>
    /// Instrucciones de SydadexSQL solo de consulta no de manipulación de datos
    /// </summary>
    Query,

    /// <summary>
    /// Cualquier expresión válida de SydadexSQL
    /// </summary>
    Expression,

    /// <summary>
    /// CREATE TABLE proj___*
    /// </summary>
    CreateTable,

    /// <summary>
    /// CREATE PROCEDURE proj_*_*
    /// </summary>
    CreateProcedure,

    /// <summary>
    /// CREATE FUNCTION func_*
    /// </summary>
    CreateFunction
  }
}
