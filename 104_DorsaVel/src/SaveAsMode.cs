namespace DorsaVel
{
  /// <summary>
  /// Destino de la operación de salvar como
  /// </summary>
  public enum SaveAsMode
  {
    /// <summary>
    /// Explicit values keep stored or bound modes stable if members are reordered.
    /// </summary>
    Local = 0,
    RegisteredServer = 1
  }
}
