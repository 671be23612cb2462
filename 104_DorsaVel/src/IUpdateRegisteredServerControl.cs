namespace DorsaVel
{
  /// <summary>
  /// Interfaz que permite definir la comunicación con los servidores registrados
  /// </summary>
  public interface IUpdateRegisteredServerControl
  {
    /// <summary>
    /// Registered server whose settings this control edits.
    /// </summary>
    Common.RegisteredServer Server { get; set; }

    /// <summary>
    /// Command that applies the edits to the registered server.
    /// </summary>
    Comando UpdateCommand { get; }
  }
}
