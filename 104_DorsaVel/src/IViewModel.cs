namespace DorsaVel
{
/// <summary>
/// Implementa mecanismos de carga y salvar desde persistencia
/// </summary>
public interface IViewModel
{
  /// <summary>
  /// Definir la función responsable de la carga del modelo
  /// </summary>
  void LoadModel();


  /// <summary>
  /// Definir la función responsable de la salvar del modelo
  /// </summary>
  void SaveModel();
}
}
