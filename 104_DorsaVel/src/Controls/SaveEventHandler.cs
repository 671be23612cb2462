namespace DorsaVel.Controls
{
  /// <summary>
  /// Manejador de los eventos de salvar
  /// </summary>
  public delegate void SaveEventHandler(object sender, SaveEventArgs e);
}
